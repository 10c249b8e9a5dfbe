/*
 * Maps the repository interface onto calls against a PrineviaEntities context. Every method opens
 * a fresh context in a using block, calls one or more of its function imports, and disposes the
 * context before returning, so no connection is kept between calls. Result rows are copied into
 * DatabaseEntry objects: integer ids become invariant-culture strings and text fields are trimmed,
 * while string ids coming in are parsed back to int before use. Replacing or removing a reading
 * always deletes its stored statistics first. The bool-returning create, update and delete methods
 * catch every exception and return false, whereas the other methods let exceptions reach the
 * caller, except for the database part of ReadReadingDetails.
 */
namespace AlteNex.DataService
{
    using System;
    using System.Data.Entity.Core.Objects;
    using System.Globalization;
    using System.Linq;

    using AlteNex.Model;

    public partial class SqlClientDatabaseModel : IDisposable, IPrineviaDatabase
    {
        #region Public Methods and Operators

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization. Dispose(bool) has an empty body
        /// here, because each method disposes its own context before it returns.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override point for derived classes; disposing is true when the call comes from
        /// Dispose(), and this body releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #region Central Repository

        /// <summary>
        /// Passes both filters to ReadReadings unchanged, and either may be null. It copies each
        /// row into a DatabaseEntry. The loop must finish inside the using block, because the
        /// ObjectResult is read lazily from the context that the block disposes.
        /// </summary>
        public DatabaseEntryCollection ReadDatabaseEntries(DateTime? firstEntryTime, int? entryCount)
        {
            using (var context = new PrineviaEntities())
            {
                ObjectResult<ReadReadings_Result> outs = context.ReadReadings(firstEntryTime, entryCount);
                var entries = new DatabaseEntryCollection();
                foreach (ReadReadings_Result entry in outs)
                {
                    // The Id becomes an invariant-culture string, for example 42 gives "42", so it
                    // parses back with int.TryParse in the update and delete methods. A null
                    // NoSourceEntries maps to 0.
                    var de = new DatabaseEntry
                                 {
                                     ReadingId = entry.Id.ToString(CultureInfo.InvariantCulture), 
                                     Timestamp = entry.Time, 
                                     Value = entry.Value, 
                                     Average = entry.Average, 
                                     StandardDeviation = entry.StandardDeviation, 
                                     Units = entry.Units.Trim(), 
                                     NoReadingsForAverage = entry.NoSourceEntries ?? 0
                                 };

                    // A null Monitor in the row becomes an empty string, so entries built here
                    // never carry a null monitor.
                    if (entry.Monitor != null)
                    {
                        de.Monitor = entry.Monitor.Trim();
                    }
                    else
                    {
                        de.Monitor = string.Empty;
                    }

                    entries.Add(de);
                }

                return entries;
            }
        }

        /// <summary>
        /// Returns the first non-null value that ReadReadingsCount yields; for example, rows (null,
        /// 17) return 17. A null result, no rows, or only null rows all give 0.
        /// </summary>
        public int ReadReadingCount()
        {
            using (var context = new PrineviaEntities())
            {
                ObjectResult<int?> result = context.ReadReadingsCount();
                if (result != null)
                {
                    foreach (int? i in result)
                    {
                        if (i.HasValue)
                        {
                            return i.Value;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Copies only the id, time, value and units from each ReadWidowReadings row. Average,
        /// StandardDeviation, Monitor and NoReadingsForAverage are not set here.
        /// </summary>
        public DatabaseEntryCollection ReadReadingsMissingStatistics()
        {
            using (var context = new PrineviaEntities())
            {
                ObjectResult<ReadWidowReadings_Result> outs = context.ReadWidowReadings();
                var entries = new DatabaseEntryCollection();
                foreach (ReadWidowReadings_Result entry in outs)
                {
                    var de = new DatabaseEntry
                                 {
                                     ReadingId = entry.Id.ToString(CultureInfo.InvariantCulture), 
                                     Timestamp = entry.Time, 
                                     Value = entry.Value, 
                                     Units = entry.Units.Trim()
                                 };

                    entries.Add(de);
                }

                return entries;
            }
        }

        /// <summary>
        /// Validates the id, then runs CalculateStatistics with three output parameters and unpacks
        /// them into the out arguments. Unlike the bool methods it throws on a bad id, and it does
        /// not call CreateAverage.
        /// </summary>
        public void CalculateStatistics(
            string proposedReadingId, 
            int statsDays, 
            out int noEntries, 
            out double? averageValue, 
            out double? standardDeviation)
        {
            int readingId = -1;
            // Rejects null, empty or non-integer ids with ArgumentException; for example, "12"
            // passes as 12, while "12a" or "" throws before any context is opened.
            if (proposedReadingId == null || string.IsNullOrEmpty(proposedReadingId)
                || !int.TryParse(proposedReadingId, out readingId))
            {
                throw new ArgumentException(
                    "Invalid ReadingId '" + proposedReadingId + "' sent into Calculate Statistics");
            }

            using (var context = new PrineviaEntities())
            {
                var ne = new ObjectParameter("NoEntries", typeof(int));
                var mean = new ObjectParameter("Mean", typeof(double));
                var sd = new ObjectParameter("StandardDeviation", typeof(double));
                // The ObjectParameter values are filled in when the call returns. A database NULL
                // arrives as DBNull, so its type is checked before each cast.
                context.CalculateStatistics(readingId, statsDays, ne, mean, sd);
                // A NULL count maps to 0, while the mean and deviation below map to null instead.
                if (ne.Value.GetType() != typeof(DBNull))
                {
                    noEntries = (int)ne.Value;
                }
                else
                {
                    noEntries = 0;
                }

                if (mean.Value.GetType() != typeof(DBNull))
                {
                    averageValue = (double)mean.Value;
                }
                else
                {
                    averageValue = null;
                }

                if (sd.Value.GetType() != typeof(DBNull))
                {
                    standardDeviation = (double)sd.Value;
                }
                else
                {
                    standardDeviation = null;
                }
            }
        }

        /// <summary>
        /// Parses the id and stores the given statistics through CreateAverage, passing null values
        /// through as given. A non-numeric id raises ArgumentOutOfRangeException, which the catch
        /// turns into false, just as it does with any database error.
        /// </summary>
        public bool CreateStatistics(
            string proposedReadingId, 
            int? numberOfReadings, 
            double? averageReading, 
            double? standardDeviation)
        {
            try
            {
                int readingId;
                if (!int.TryParse(proposedReadingId, out readingId))
                {
                    throw new ArgumentOutOfRangeException("proposedReadingId");
                }

                using (var context = new PrineviaEntities())
                {
                    context.CreateAverage(readingId, numberOfReadings, averageReading, standardDeviation);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Hands every value, including a null days count, straight to CreateReading. It returns
        /// true if the call completed and false on any exception.
        /// </summary>
        public bool CreateDatabaseEntry(
            DateTime timestamp, 
            double value, 
            string units, 
            string monitor, 
            int? daysToUseForStatsCalculation)
        {
            try
            {
                using (var context = new PrineviaEntities())
                {
                    context.CreateReading(timestamp, value, units, monitor, daysToUseForStatsCalculation);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false for an id that does not parse as an int, and for any exception; otherwise
        /// it returns true. On one context it runs DeleteAverage, then UpdateReading with null for
        /// the days argument, then, only when days is given, CalculateStatistics and CreateAverage.
        /// No transaction is opened here, so if a later step throws, the earlier calls have already
        /// run by the time false is returned.
        /// </summary>
        public bool UpdateDatabaseEntry(
            string proposedReadingId, 
            DateTime timestamp, 
            double value, 
            string units, 
            string monitor, 
            int? daysToUseForStatsCalculation)
        {
            try
            {
                int? readingId = null;
                int oReadingId;
                // TryParse leaves readingId null for a null, empty or non-numeric id such as "x7",
                // which returns false without opening a context.
                if (int.TryParse(proposedReadingId, out oReadingId))
                {
                    readingId = oReadingId;
                }

                if (readingId != null)
                {
                    using (var context = new PrineviaEntities())
                    {
                        // back out the statistical calculation
                        context.DeleteAverage(readingId);

                        // Enter the values
                        context.UpdateReading(readingId, timestamp, value, units, monitor, null);

                        if (daysToUseForStatsCalculation != null)
                        {
                            // Recalculate -- If null then no stats so done!
                            var ne = new ObjectParameter("NoEntries", typeof(int));
                            var mean = new ObjectParameter("Mean", typeof(double));
                            var sd = new ObjectParameter("StandardDeviation", typeof(double));
                            context.CalculateStatistics(readingId, daysToUseForStatsCalculation, ne, mean, sd);

                            // The unpacking matches CalculateStatistics above, except that a NULL
                            // count stays null rather than 0 when it reaches CreateAverage.
                            int? noEntries = null;
                            double? averageValue = null;
                            double? standardDev = null;
                            if (ne.Value.GetType() != typeof(DBNull))
                            {
                                noEntries = (int)ne.Value;
                            }

                            if (mean.Value.GetType() != typeof(DBNull))
                            {
                                averageValue = (double)mean.Value;
                            }

                            if (sd.Value.GetType() != typeof(DBNull))
                            {
                                standardDev = (double)sd.Value;
                            }

                            context.CreateAverage(readingId, noEntries, averageValue, standardDev);
                        }
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the reading's statistics before the reading itself, on one context. It returns
        /// false for an unparsable id or any exception.
        /// </summary>
        public bool DeleteDatabaseEntry(string proposedReadingId)
        {
            try
            {
                int? readingId = null;
                int oReadingId;
                if (int.TryParse(proposedReadingId, out oReadingId))
                {
                    readingId = oReadingId;
                }

                if (readingId != null)
                {
                    using (var context = new PrineviaEntities())
                    {
                        // back out the statistical calculation
                        context.DeleteAverage(readingId);
                        context.DeleteReading(readingId);
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the data for a details view: one reading when an id is given, plus every unit
        /// description and monitor name. A null or empty id leaves readingId at -1, so Reading
        /// stays unset and only the two lists are filled. int.Parse runs before the try block, so a
        /// non-numeric id throws FormatException to the caller instead of returning null.
        /// </summary>
        public ReadingDetailsParameters ReadReadingDetails(string proposedReadingId)
        {
            int readingId = -1;
            if (proposedReadingId != null && !string.IsNullOrEmpty(proposedReadingId))
            {
                readingId = int.Parse(proposedReadingId, CultureInfo.InvariantCulture);
            }

            try
            {
                var details = new ReadingDetailsParameters();
                using (var context = new PrineviaEntities())
                {
                    if (readingId != -1)
                    {
                        ObjectResult<ReadReading_Result> singleReading = context.ReadReading(readingId);

                        // An id with no matching row still gets an empty DatabaseEntry. If several
                        // rows come back, the values of the last row win.
                        details.Reading = new DatabaseEntry();
                        foreach (ReadReading_Result reading in singleReading)
                        {
                            // Stores the caller's id string exactly as it was passed, not
                            // reformatted from the row.
                            details.Reading.ReadingId = proposedReadingId;
                            details.Reading.Timestamp = reading.Time;
                            details.Reading.Value = reading.Value;
                            details.Reading.Units = reading.Units.Trim();
                            if (reading.Monitor != null)
                            {
                                details.Reading.Monitor = reading.Monitor.Trim();
                            }
                            else
                            {
                                details.Reading.Monitor = string.Empty;
                            }

                            details.Reading.Average = reading.Average;
                            details.Reading.NoReadingsForAverage = reading.NoSourceEntries ?? 0;
                            details.Reading.StandardDeviation = reading.StandardDeviation;
                        }
                    }

                    // Read all units
                    ObjectResult<ReadAllUnits_Result> units = context.ReadAllUnits();
                    foreach (ReadAllUnits_Result unit in units)
                    {
                        details.CurrentUnits.Add(unit.Description.Trim());
                    }

                    // Read all monitors
                    ObjectResult<ReadMonitors_Result> monitors = context.ReadMonitors(null);
                    // ReadMonitors takes null as its name filter here, whereas ReadMonitorId
                    // passes a specific name.
                    foreach (ReadMonitors_Result monitor in monitors)
                    {
                        details.CurrentMonitors.Add(monitor.Name.Trim());
                    }
                }

                return details;
            }
            catch
            {
                // Any failure while reading returns null rather than a partly filled object.
                return null;
            }
        }

        /// <summary>
        /// Returns the MaxLength output parameter only when it comes back as a boxed int. A DBNull
        /// or any other type gives -1.
        /// </summary>
        public int ReadMonitorFieldSize()
        {
            using (var context = new PrineviaEntities())
            {
                var max = new ObjectParameter("MaxLength", typeof(int));
                context.ReadMaxMonitorLength(max);
                if (max.Value is int)
                {
                    return (int)max.Value;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Returns the Id of the first row that ReadMonitors yields for the name, as an
        /// invariant-culture string, or an empty string when no row comes back.
        /// </summary>
        public string ReadMonitorId(string name)
        {
            using (var context = new PrineviaEntities())
            {
                ReadMonitors_Result monitor = context.ReadMonitors(name).FirstOrDefault();
                if (monitor != null)
                {
                    return monitor.Id.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Calls ReadMonitor with the name and an Id output parameter, and does not return the Id.
        /// Exceptions reach the caller, unlike in the bool-returning create methods.
        /// </summary>
        public void CreateMonitor(string name)
        {
            using (var context = new PrineviaEntities())
            {
                var outputId = new ObjectParameter("Id", typeof(int));
                context.ReadMonitor(name, outputId);
            }
        }

        #endregion
        #endregion
    }
}
