/*
 * Tests ReadingList, which loads the readings when it is constructed and asks for the details
 * window through messages. It also builds point strings for graphs of values, averages and
 * standard deviations, scaled 0 to 1000 across and 500 down to 0.
 */
using System;
using System.Linq;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using Xunit;

namespace Prinevia.Tests
{
    public class ReadingListTests : TestDatabase
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 8, 0, 0);

        [Fact]
        public void RefreshListsAReadingAddedMeanwhile()
        {
            var readingList = new ReadingList();
            Assert.Empty(readingList.Readings);

            Add(Day, 120);
            // Construction loaded an empty database, so Refresh is needed to see the reading added
            // after it.
            readingList.Refresh();

            Assert.Equal(120, Assert.Single(readingList.Readings).Value);
        }

        [Fact]
        public void NewAndEditRaiseTheirMessages()
        {
            Add(Day, 120);
            var readingList = new ReadingList();
            var messages = Messages(readingList);

            readingList.EditReadingCommand.Execute(null);
            readingList.SelectedReading = readingList.Readings[0];
            readingList.EditReading();
            readingList.NewReadingCommand.Execute(null);

            Assert.Equal(
                new[] { MessageAction.MainWindowNoEntrySelected, MessageAction.MainWindowShowDetails, MessageAction.MainWindowShowDetails },
                messages.Select(m => m.Action).ToArray());
            // Edit passes the selected ReadingId as the argument, and New passes null.
            Assert.Equal(readingList.Readings[0].ReadingId, messages[1].Arguments);
            Assert.Null(messages[2].Arguments);
        }

        [Fact]
        public void GraphsRunOldestToNewestScaledAndLeaveOutReadingsWithoutStatistics()
        {
            Add(Day, 100, statistics: true);
            Add(Day.AddDays(1), 300);
            Add(Day.AddDays(2), 200, statistics: true);

            var readingList = new ReadingList();

            // Each graph scales to its own range. x runs from 0 at the first time to 1000 at the
            // last, and y from 500 at the minimum to 0 at the maximum, so 100, 300 and 200 give
            // 500, 0 and 250.
            Assert.Equal("0,500 500,0 1000,250", readingList.RawGraph.Points);
            Assert.Equal(100, readingList.RawGraph.MinimumValue);
            Assert.Equal(300, readingList.RawGraph.MaximumValue);
            Assert.Equal(Day.AddDays(2), readingList.RawGraph.LastTime);
            // averages 100 and 200; one reading alone has no standard deviation
            Assert.Equal("0,500 1000,0", readingList.AverageGraph.Points);
            // With one point, the minimum equals the maximum, and the point is drawn at x 0, y
            // 250.
            Assert.Equal("0,250", readingList.SDGraph.Points);
            Assert.Equal(Day.AddDays(2), readingList.SDGraph.FirstTime);
        }
    }
}
