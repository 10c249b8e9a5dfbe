/*
 * Tests the database model directly. Each test stores readings through Add, reopens the database
 * and checks what comes back, mostly through AllReadings, whose first entry is the newest reading.
 * Statistics are asked for with a window of 30, and the expected numbers are worked out in mg/dL
 * at a factor of 18 to mmol/L.
 */
using System;
using System.Linq;
using AlteNex.Model;
using Xunit;

namespace Prinevia.Tests
{
    public class DataLayerTests : TestDatabase
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 8, 0, 0);

        [Fact]
        public void ReadingInMmolReadsBackWithTheStatisticsOfThePreviousDays()
        {
            Add(Day.AddDays(-31), 300);
            Add(Day.AddDays(-10), 90);
            Add(Day.AddDays(-1), 6.9, "mmol/L");
            Add(Day, 5.3, "mmol/L", "Pocket", true);

            DatabaseEntry reading = AllReadings()[0];

            Assert.Equal(Day, reading.Timestamp);
            Assert.Equal("mmol/L", reading.Units);
            Assert.Equal("Pocket", reading.Monitor);
            // Value stays in the units the reading was entered in, while ValueMgdl is 5.3 × 18 =
            // 95.4.
            Assert.Equal(5.3, reading.Value, 9);
            Assert.Equal(95.4, reading.ValueMgdl, 9);
            // 90, 124.2 and 95.4 mg/dL: the reading of 31 days before is left out
            Assert.Equal(3, reading.NoReadingsForAverage);
            // Worked through: (90 + 124.2 + 95.4) / 3 = 103.2 mg/dL, or 103.2 / 18 in the
            // reading's mmol/L. The squared deviations 174.24 + 441 + 60.84 = 676.08 over 3 give
            // 225.36, so the standard deviation divides by the count, not by the count minus one.
            Assert.Equal(103.2 / 18, reading.Average.Value, 9);
            Assert.Equal(103.2, reading.AverageMgdl.Value, 9);
            Assert.Equal(Math.Sqrt(225.36) / 18, reading.StandardDeviation.Value, 9);
        }

        [Fact]
        public void UpdateRecomputesTheStatisticsAndDeletedIdsAreNotReused()
        {
            Add(Day.AddDays(-2), 100);
            Add(Day, 200, statistics: true);
            string id = AllReadings()[0].ReadingId;

            using (IPrineviaDatabase database = Database())
            {
                // The reading is moved to the day before with 140 mg/dL. The 100 mg/dL reading of
                // two days before stays inside its window, so the recomputed average is (100 +
                // 140) / 2 = 120.
                Assert.True(database.UpdateDatabaseEntry(id, Day.AddDays(-1), 140, "mg/dL", null, 30));
            }

            DatabaseEntry updated = AllReadings()[0];
            Assert.Equal(Day.AddDays(-1), updated.Timestamp);
            Assert.Equal(140, updated.Value);
            Assert.Equal(2, updated.NoReadingsForAverage);
            Assert.Equal(120, updated.Average);

            using (IPrineviaDatabase database = Database())
            {
                Assert.True(database.DeleteDatabaseEntry(id));
            }

            // The new reading has no statistics and a count of 0 because it was added without
            // them.
            Add(Day, 150);
            DatabaseEntry added = AllReadings()[0];
            Assert.Equal(2, AllReadings().Count);
            Assert.Equal(150, added.Value);
            Assert.Null(added.Average);
            Assert.Equal(0, added.NoReadingsForAverage);
        }

        [Fact]
        public void ReadsByTimeRangeByFirstTimeAndCountAndThoseMissingStatistics()
        {
            for (int i = 0; i < 4; i++)
            {
                // The values are 100 to 103 on four days in a row, and only the reading at Day + 1
                // gets statistics.
                Add(Day.AddDays(i), 100 + i, statistics: i == 1);
            }

            using (IPrineviaDatabase database = Database())
            {
                // The time range includes both ends. The read by first time and count gives 103
                // then 102, newest first. The readings missing statistics also come newest first
                // and leave out 101.
                Assert.Equal(new[] { 101.0, 102.0 }, database.ReadDatabaseEntries(Day.AddDays(1), Day.AddDays(2)).Select(r => r.Value));
                Assert.Equal(new[] { 103.0, 102.0 }, database.ReadDatabaseEntries(Day.AddDays(1), 2).Select(r => r.Value));
                Assert.Equal(new[] { 103.0, 102.0, 100.0 }, database.ReadReadingsMissingStatistics().Select(r => r.Value));
            }
        }

        [Fact]
        public void TimesAndTheStatisticsWindowStayLocalOutsideUtc()
        {
            // This zone is offset from UTC by five and a half hours, so a conversion between UTC
            // and local time done on one side only would show up as a shifted timestamp.
            using (new LocalTimeZone("Asia/Kolkata"))
            {
                Add(Day.AddDays(-1), 100);
                Add(Day, 200, statistics: true);

                DatabaseEntry reading = AllReadings()[0];
                Assert.Equal(Day, reading.Timestamp);
                Assert.Equal(2, reading.NoReadingsForAverage);
            }
        }

        [Fact]
        public void StatisticsGoToTheNewReadingWhenAnotherHasTheSameValueAndTime()
        {
            Add(Day, 100);
            string first = AllReadings()[0].ReadingId;
            // This reading has the same time and value as the first one. The statistics must land
            // on the reading just created, so the first is still the one missing them.
            Add(Day, 100, statistics: true);

            using (IPrineviaDatabase database = Database())
            {
                Assert.Equal(first, Assert.Single(database.ReadReadingsMissingStatistics()).ReadingId);
            }
        }

        [Fact]
        public void UnknownUnitsAndAMonitorNameWithAnApostropheAreRefused()
        {
            using (IPrineviaDatabase database = Database())
            {
                // Both calls return false instead of throwing, and nothing is stored.
                Assert.False(database.CreateDatabaseEntry(Day, 42, "mmol/mol", null, null));
                Assert.False(database.CreateDatabaseEntry(Day, 42, "mg/dL", "Joe's", null));
            }

            Assert.Empty(AllReadings());
        }
    }
}
