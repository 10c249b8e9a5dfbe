namespace AlteNex.Model
{
    using System;
    using System.Collections.Generic;

    public class DatabaseEntryCollection : List<DatabaseEntry>
    {
        /// <summary>
        ///     The entry with the given timestamp, or null
        /// </summary>
        public DatabaseEntry Find(DateTime timestamp)
        {
            return Find(entry => entry.Timestamp == timestamp);
        }
    }
}
