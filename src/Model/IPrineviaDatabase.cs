/*
 * Defines the storage contract for readings, their statistics, units and monitors. Reading ids
 * cross it as strings, and create, update and delete calls report success as a bool. It extends
 * IDisposable, so holders of an instance are expected to dispose it.
 */
namespace AlteNex.Model
{
    using System;

    public interface IPrineviaDatabase : IDisposable
    {
        #region Public Methods and Operators

        /// <summary>
        /// Both arguments default to null, so callers may omit either filter or both.
        /// </summary>
        DatabaseEntryCollection ReadDatabaseEntries(DateTime? firstEntryTime = null, int? entryCount = null);

        DatabaseEntryCollection ReadDatabaseEntries(DateTime minimumTime, DateTime maximumTime);

        int ReadReadingCount();

        DatabaseEntryCollection ReadReadingsMissingStatistics();

        /// <summary>
        /// On a bad id this throws, whereas CreateStatistics, UpdateDatabaseEntry and
        /// DeleteDatabaseEntry return false.
        /// </summary>
        void CalculateStatistics(
            string proposedReadingId, 
            int statsDays, 
            out int noEntries, 
            out double? averageValue, 
            out double? standardDeviation);

        bool CreateStatistics(
            string proposedReadingId, 
            int? numberOfReadings, 
            double? averageReading, 
            double? standardDeviation);

        bool CreateDatabaseEntry(
            DateTime timestamp, 
            double value, 
            string units, 
            string monitor, 
            int? daysToUseForStatsCalculation);

        bool UpdateDatabaseEntry(
            string proposedReadingId, 
            DateTime timestamp, 
            double value, 
            string units, 
            string monitor, 
            int? daysToUseForStatsCalculation);

        bool DeleteDatabaseEntry(string proposedReadingId);

        ReadingDetailsParameters ReadReadingDetails(string proposedReadingId);

        int ReadMonitorFieldSize();

        string ReadMonitorId(string name);

        void CreateMonitor(string name);

        #endregion
    }
}
