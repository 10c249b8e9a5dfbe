/*
 * Tests Statistics, which lists the readings that have no stored statistics as rows, newest first.
 * Calculate works out the selected row's statistics and marks it Calculated. Save stores them and
 * marks it Persisted. SaveAll does this for every row.
 */
using System;
using System.Linq;
using AlteNex.Model;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using Xunit;

namespace Prinevia.Tests
{
    public class StatisticsTests : TestDatabase
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 8, 0, 0);

        [Fact]
        public void CalculateThenSavePersistsTheStatisticsOfTheSelectedReading()
        {
            // Forty days back falls outside the window of 30, so the 200 reading counts 100 and
            // 200 only: average 150, and a standard deviation of 50 when dividing by the count.
            // The 100 reading already has statistics, so it is not listed.
            Add(Day.AddDays(-40), 300);
            Add(Day.AddDays(-5), 100, statistics: true);
            Add(Day, 200);
            var statistics = new Statistics();
            var messages = Messages(statistics);

            Assert.Equal(new[] { 200.0, 300.0 }, statistics.Rows.Select(r => r.Reading.Value));
            StatisticsRow row = statistics.SelectedRow = statistics.Rows[0];
            statistics.CalculateCommand.Execute(null);

            Assert.Equal(RowState.Calculated, row.State);
            Assert.Equal(2, row.Reading.NoReadingsForAverage);
            Assert.Equal(150, row.Reading.Average);
            Assert.Equal(50, row.Reading.StandardDeviation);

            statistics.SaveCommand.Execute(null);

            Assert.Equal(RowState.Persisted, row.State);
            Assert.Empty(messages);
            DatabaseEntry saved = AllReadings()[0];
            Assert.Equal(150, saved.Average);
            Assert.Equal(2, saved.NoReadingsForAverage);
        }

        [Fact]
        public void SaveAllPersistsEveryListedReading()
        {
            Add(Day.AddDays(-1), 100);
            Add(Day, 200);
            var statistics = new Statistics();
            var messages = Messages(statistics);

            // Each reading's window covers only itself and earlier readings, so the older reading
            // averages 100 alone and the newer one (100 + 200) / 2 = 150.
            statistics.SaveAllCommand.Execute(null);

            Assert.Equal(
                new[] { MessageAction.AllWindowsLongRunningOperationStart, MessageAction.StatsWindowSaveAllComplete },
                messages.Select(m => m.Action).ToArray());
            Assert.All(statistics.Rows, r => Assert.Equal(RowState.Persisted, r.State));
            Assert.Equal(new double?[] { 150, 100 }, AllReadings().Select(r => r.Average));
            using (IPrineviaDatabase database = Database())
            {
                Assert.Empty(database.ReadReadingsMissingStatistics());
            }
        }

        [Fact]
        public void CalculateFailsForAReadingDeletedMeanwhile()
        {
            Add(Day, 200);
            var statistics = new Statistics();
            var messages = Messages(statistics);
            using (IPrineviaDatabase database = Database())
            {
                // The row still holds the reading after it is deleted from the database, so
                // Calculate finds nothing to work on.
                database.DeleteDatabaseEntry(statistics.Rows[0].Reading.ReadingId);
            }

            statistics.SelectedRow = statistics.Rows[0];
            statistics.CalculateCommand.Execute(null);

            Assert.Equal(MessageAction.StatsWindowCalculationFailure, Assert.Single(messages).Action);
            Assert.Equal(RowState.Undefined, statistics.Rows[0].State);
        }
    }
}
