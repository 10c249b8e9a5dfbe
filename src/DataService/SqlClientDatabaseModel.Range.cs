/*
 * Gives the readings in a closed time range by filtering and sorting the result of the class's
 * other ReadDatabaseEntries overload.
 */
namespace AlteNex.DataService
{
    using System;
    using System.Linq;

    using AlteNex.Model;

    public partial class SqlClientDatabaseModel
    {
        /// <summary>
        ///     The readings from minimumTime to maximumTime, both included, oldest first
        /// </summary>
        public DatabaseEntryCollection ReadDatabaseEntries(DateTime minimumTime, DateTime maximumTime)
        {
            var entries = new DatabaseEntryCollection();
            // The bounds are reapplied here whatever the other overload returns; if minimumTime is
            // later than maximumTime the result is empty rather than an error.
            entries.AddRange(
                this.ReadDatabaseEntries(minimumTime, null)
                    .Where(entry => entry.Timestamp >= minimumTime && entry.Timestamp <= maximumTime)
                    .OrderBy(entry => entry.Timestamp));
            return entries;
        }
    }
}
