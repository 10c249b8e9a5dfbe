using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using AlteNex.Data;
using AlteNex.Model;

namespace AlteNex.DataService
{
    #region Database Actions
    /// <summary>
    /// A model that represents the concepts exposed by Prinevia.
    /// All data return values are reference type or bases types (int, string, datetime)
    /// 
    /// Future performance implications:
    /// As we are just opening and closing the db connection, we probably want to move some pieces into a more complicated singleton
    /// </summary>
    public class SqliteDatabaseModel : IDisposable, IPrineviaDatabase
    {
        #region Private Methods used for Database Interaction
        /// <summary>
        /// Converts a local DateTime into the UTC DateTime string that strftime('%s', ...) reads, using the configured SQLite date format;
        /// the times read back with 'localtime' are local again
        /// </summary>
        /// <param name="dt">DateTime to store</param>
        /// <returns>string for DataBase</returns>
        private static string DateToString(DateTime dt)
        {
            return dt.ToUniversalTime().ToString(Properties.Settings.Default.SQLiteDateFormat, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Converts Database String Dates of format 'yyyy-MM-dd HH:mm:ss' to DateTime Objects.
        /// </summary>
        /// <param name="datetime">String Database DateTime</param>
        /// <returns>DateTime read from the Data Base</returns>
        private static DateTime StringToDate(string datetime)
        {
            string[] splitter = datetime.Split('-', ' ', ':');

            // just make sure we don't accidentally die here:
            if (splitter.Length == 6)
            {
                // DateTime inputs.
                int YYYY, MM, DD, Hour, Minute, Second;
                YYYY = int.Parse(splitter[0], CultureInfo.InvariantCulture);
                MM = int.Parse(splitter[1], CultureInfo.InvariantCulture);
                DD = int.Parse(splitter[2], CultureInfo.InvariantCulture);
                Hour = int.Parse(splitter[3], CultureInfo.InvariantCulture);
                Minute = int.Parse(splitter[4], CultureInfo.InvariantCulture);
                Second = int.Parse(splitter[5], CultureInfo.InvariantCulture);

                return new DateTime(YYYY, MM, DD, Hour, Minute, Second);
            }
            else
            {
                throw new ArgumentOutOfRangeException("Could not parse '" + datetime + "'");
            }
        }

        /// <summary>
        /// private function to quickly validate whether this proposed String is a valid Prinevia Database entry
        /// </summary>
        /// <param name="proposedValue">String value proposed to be valid </param>
        /// <returns>the parsed value if the string is valid, otherwise null</returns>
        private static int? ValidateProposeValue(string proposedValue)
        {
            int result;

            if (proposedValue == null || string.IsNullOrEmpty(proposedValue) || !int.TryParse(proposedValue, out result))
            {
                return null;
            }
            else
            {
                return result;
            }
        }
        #endregion Private Methods used for Database Interaction

        #region CREATE actions
        /// <summary>
        /// Create a new Blood Glucose Entry
        /// </summary>
        /// <param name="timestamp">date and time of database entry in Local time</param>
        /// <param name="value">blood glucose in original units</param>
        /// <param name="units">original units</param>
        /// <param name="monitor">text description of the monitor used to create this entry</param>
        /// <param name="daysToUseForStatsCalculation">The number of days to use to calculate a statistical measure after making this entry</param>
        /// <returns>true if successful</returns>
        public bool CreateDatabaseEntry(DateTime timestamp, double value, string units, string monitor, int? daysToUseForStatsCalculation)
        {
            bool returnValue = true;

            int? unitId = ReadUnitId(units, out double? conversionFactor);

            // see it the database already has a good monitor entry
            int? monitorId = ValidateProposeValue(ReadMonitorId(monitor));

            // reject entries with empty or invalid units
            if (!unitId.HasValue || !conversionFactor.HasValue || conversionFactor.Value <= 0)
            {
                returnValue = false;
            }

            // attempt to create the monitor for the user - the only check at this point is for an empty name
            if (!monitorId.HasValue && !string.IsNullOrEmpty(monitor))
            {
                try
                {
                    CreateMonitor(monitor);
                }
                catch (ArgumentOutOfRangeException)
                {
                    returnValue = false;
                }
                monitorId = ValidateProposeValue(ReadMonitorId(monitor));
            }

            //create reading, and calculate statistics
            if (returnValue)
            {
                try
                {
                    //create the new entry

                    using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("INSERT INTO Reading (Time, Value_mgdl, UnitId, MonitorId)" +
                                                                                          " VALUES (strftime('%s', @ReadingTime), @ReadingValue, @ReadingUnitId, @ReadingMonitorId)"))
                    {
                        comm.Parameters.AddWithValue("@ReadingTime", DateToString(timestamp));
                        comm.Parameters.AddWithValue("@ReadingValue", value * conversionFactor.Value);
                        comm.Parameters.AddWithValue("@ReadingUnitId", unitId.Value);
                        comm.Parameters.AddWithValue("@ReadingMonitorId", monitorId.HasValue ? monitorId.Value : (object)null);
                        comm.ExecuteNonQuery();

                        // calculate a statistical measure - we will display what was read into the UI, we can use a derived value for statistics
                        if (daysToUseForStatsCalculation.HasValue)
                        {
                            //read reading Id
                            int readingId = (int)comm.Connection.LastInsertRowId;

                            //calculate statistics
                            CalculateStatistics(readingId.ToString(CultureInfo.InvariantCulture), daysToUseForStatsCalculation.Value, out int noEntries, out double? averageValue, out double? standardDeviation);

                            //store statistical calculation
                            returnValue = CreateStatistics(readingId.ToString(CultureInfo.InvariantCulture), noEntries, averageValue, standardDeviation);
                        }
                    }

                }
                catch
                {
                    // setting it false indicates that there was some problem invalidating the entry and statistics were not properly written, but that
                    // the entry may exist in the database - technically it would revert back to the original state - really no error condition
                    returnValue = false;
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Create a monitor entry in the Database.  
        /// This will simply return if there is a validly create monitor with the input name
        /// </summary>
        /// <param name="name">name of the monitor to create</param>
        /// <exception cref="ArgumentOutOfRangeException">if empty or null name proposed</exception>
        public void CreateMonitor(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Contains(@"'"))
            {
                throw new ArgumentOutOfRangeException(nameof(name));
            }

            if (!ValidateProposeValue(ReadMonitorId(name)).HasValue)
            {
                using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("INSERT INTO Monitor(Name) VALUES(@MonitorName)"))
                {
                    comm.Parameters.AddWithValue("@MonitorName", name);
                    comm.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Create an entry in the statistical measure table
        /// Replaces the value currently in the database.
        /// </summary>
        /// <param name="proposedReadingId">The reading Id that the statistics are for</param>
        /// <param name="numberOfReadings">The number of readings used in calculation</param>
        /// <param name="averageReading">The average value calculated</param>
        /// <param name="standardDeviation">The standard deviation calculated</param>
        public bool CreateStatistics(string proposedReadingId, int? numberOfReadings, double? averageReading, double? standardDeviation )
        {
            // validate entry
            int? readingId = ValidateProposeValue(proposedReadingId);
            bool result = false;

            if (readingId.HasValue)
            {

                //  deleting all entries for 1 reading
                result = DeleteStatsForReading(readingId.Value.ToString(CultureInfo.InvariantCulture));

                if (result)
                {
                    // reading calculation settings
                    ReadCalculationSettings(readingId.Value, out double unitConversionFactor);

                    try
                    {
                        // create the average
                        using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("INSERT INTO Average (RelatedReadingId, Created, NoSourceEntries, Average_mgdl, StandardDeviation_mgdl)" +
                                                                                              " VALUES (@RelatedReadingId, strftime('%s', 'now'), @NumberOfReadings, @Average, @StandardDeviation)"))
                        {
                            comm.Parameters.AddWithValue("@RelatedReadingId", readingId.Value);
                            comm.Parameters.AddWithValue("@NumberOfReadings", numberOfReadings.HasValue ? numberOfReadings.Value : (object)null);
                            comm.Parameters.AddWithValue("@Average", averageReading.HasValue ? (averageReading.Value * unitConversionFactor) : (object)null);
                            comm.Parameters.AddWithValue("@StandardDeviation", standardDeviation == null ? (object)null : (standardDeviation * unitConversionFactor));
                            comm.ExecuteNonQuery();
                            result = true;
                        }
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        #endregion  CREATE 

        #region DELETE actions
        /// <summary>
        /// Delete all the stats from a reading
        /// This we can use in a generic sense, because the proposedReadingId has to exist as source for the Average table
        /// that we check with the ValidateProposeValue function.
        /// </summary>
        /// <param name="proposedReadingId">The Id that we propose to be the primary key in the overal Readings table</param>
        private static bool DeleteStatsForReading(string proposedReadingId)
        {
            int? readingId = ValidateProposeValue(proposedReadingId);
            bool result = false;

            if (readingId.HasValue)
            {
                using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("DELETE FROM Average WHERE RelatedReadingId=@ReadingId"))
                {
                    try
                    {
                        comm.Parameters.AddWithValue("@ReadingId", readingId.Value.ToString(CultureInfo.InvariantCulture));
                        comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            return result;
        }



        /// <summary>
        /// Invalidate a Prinevia DataBase Entry
        /// </summary>
        /// <param name="proposedReadingId">a string value of the ID of the Blood Glucose reading.  This could be invalid, which would
        /// return a false if passed in.</param>
        public bool DeleteDatabaseEntry(string proposedReadingId)
        {
            int? readingId = ValidateProposeValue(proposedReadingId);

            bool result = false;
            try
            {

                // to delete the entry, all we have to do is delete the Reading table. 
                // We don't have to delete the monitor or Statistics table, because other readings may be using these tables.
                if (readingId.HasValue)
                {
                    using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("DELETE FROM Reading WHERE Id = @ReadingId"))
                    {
                        comm.Parameters.AddWithValue("@ReadingId", readingId.Value);
                        comm.ExecuteNonQuery();
                    }
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
        #endregion DELETE actions

        #region READ actions
        /// <summary>
        /// Read Prinevia Database, restricting the number of values returned
        /// </summary>
        /// <param name="firstEntryTime">optional parameter to specify the first entry read.  When not supplied, the minimum entry time is used</param>
        /// <param name="entryCount">the number of entries we wish to read</param>
        /// <returns>Prinevia Database Entries ordered by the Time (descending)</returns>
        public DatabaseEntryCollection ReadDatabaseEntries(DateTime? firstEntryTime, int? entryCount)
        {

            // create an arbitrary start date
            if (!firstEntryTime.HasValue)
            {
                firstEntryTime = Properties.Settings.Default.MinimumEntryTime; // this is to be very very sure that we get the first values encoded.
            }

            DatabaseEntryCollection resultList = new DatabaseEntryCollection();

            string entriesQuery = "SELECT Reading.Id";
            entriesQuery += ", datetime(Reading.Time, 'unixepoch', 'localtime') as 'Time'";
            entriesQuery += ", Reading.Value_mgdl as 'Value_mgdl'";
            entriesQuery += ", Reading.Value_mgdl / Unit.ConversionFactor as 'Value'";
            entriesQuery += ", Average.NoSourceEntries, Average.Average_mgdl / Unit.ConversionFactor as 'Average'";
            entriesQuery += ", Average_mgdl as 'Average_mgdl'";
            entriesQuery += ", Average.StandardDeviation_mgdl / Unit.ConversionFactor as 'StandardDeviation'";
            entriesQuery += ", Average.StandardDeviation_mgdl as 'StandardDeviation_mgdl'";
            entriesQuery += ", Unit.Name as 'Units'";
            entriesQuery += ", Monitor.Name as 'Monitor'";
            entriesQuery += " FROM Reading";
            entriesQuery += " INNER JOIN Unit ON Reading.UnitId = Unit.Id";
            entriesQuery += " LEFT JOIN Average ON Reading.Id = Average.RelatedReadingId";
            entriesQuery += " LEFT JOIN Monitor ON Reading.MonitorId = Monitor.Id";
            entriesQuery += " WHERE Reading.Time >= strftime('%s', @FirstEntryTime) ORDER BY Time DESC";
            if (entryCount.HasValue)
            {
                entriesQuery += " LIMIT " + entryCount.ToString();
            }

            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(entriesQuery))
            {
                comm.Parameters.AddWithValue("@FirstEntryTime", DateToString(firstEntryTime.Value));
                using SQLiteDataReader readResults = comm.ExecuteReader();

                if (readResults != null)
                {
                    while (readResults.Read())
                    {
                        DatabaseEntry newEntry = new DatabaseEntry
                        {
                            ReadingId = readResults["Id"].ToString(),
                            Timestamp = StringToDate(readResults["Time"].ToString()),
                            Units = readResults["Units"].ToString(),
                            Monitor = readResults["Monitor"].ToString()
                        };




                        if (double.TryParse(readResults["Value"].ToString(), out double readingValue))
                        {
                            newEntry.Value = readingValue;
                        }
                        else
                        {
                            throw new ArgumentException("Could not extract Value field");
                        }

                        if (double.TryParse(readResults["Value_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.ValueMgdl = readingValue;
                        }
                        else
                        {
                            throw new ArgumentException("Could not extract Value_mgdl field");
                        }

                        if (int.TryParse(readResults["NoSourceEntries"].ToString(), out int noSourceEntries))
                        {
                            newEntry.NoReadingsForAverage = noSourceEntries;
                        }
                        else
                        {
                            newEntry.NoReadingsForAverage = 0;
                        }

                        if (double.TryParse(readResults["Average"].ToString(), out readingValue))
                        {
                            newEntry.Average = readingValue;
                        }
                        else
                        {
                            newEntry.Average = null;
                        }
                        if (double.TryParse(readResults["Average_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.AverageMgdl = readingValue;
                        }
                        else
                        {
                            newEntry.AverageMgdl = null;
                        }                        
                        if (double.TryParse(readResults["StandardDeviation"].ToString(), out readingValue))
                        {
                            newEntry.StandardDeviation = readingValue;
                        }
                        else
                        {
                            newEntry.StandardDeviation = null;
                        }

                        if (double.TryParse(readResults["StandardDeviation_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.StandardDeviationMgdl = readingValue;
                        }
                        else
                        {
                            newEntry.StandardDeviationMgdl = null;
                        }

                        resultList.Add(newEntry);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Read a Date Range of Database
        /// 
        /// Note that minimumTime and maximumTime searching will be inclusive (e.g. DateSearch BETWEEN minimumTime AND maximumTime)
        /// </summary>
        /// <param name="minimumTime">earliest Date to include in search </param>
        /// <param name="maximumTime">latest date to include in search </param>
        public DatabaseEntryCollection ReadDatabaseEntries(DateTime minimumTime, DateTime maximumTime)
        {
            string entriesQuery =
                "SELECT Reading.Id"
                + ", datetime(Reading.Time, 'unixepoch', 'localtime') as 'Time'"
                + ", Reading.Value_mgdl as 'Value_mgdl'"
                + ", Reading.Value_mgdl / Unit.ConversionFactor as 'Value'"
                + ", Average.NoSourceEntries, Average.Average_mgdl / Unit.ConversionFactor as 'Average'"
                + ", Average_mgdl as 'Average_mgdl'"
                + ", Average.StandardDeviation_mgdl / Unit.ConversionFactor as 'StandardDeviation'"
                + ", Average.StandardDeviation_mgdl as 'StandardDeviation_mgdl'"
                + ", Unit.Name as 'Units'"
                + ", Monitor.Name as 'Monitor'"
                + " FROM Reading"
                + " INNER JOIN Unit ON Reading.UnitId = Unit.Id"
                + " LEFT JOIN Average ON Reading.Id = Average.RelatedReadingId"
                + " LEFT JOIN Monitor ON Reading.MonitorId = Monitor.Id"
                + " WHERE Reading.Time BETWEEN strftime('%s', @MinimumTime) AND strftime('%s', @MaximumTime)"
                + " ORDER BY Time ASC";

            DatabaseEntryCollection entries = new DatabaseEntryCollection();
            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(entriesQuery))
            {
                comm.Parameters.AddWithValue("@MinimumTime", DateToString(minimumTime));
                comm.Parameters.AddWithValue("@MaximumTime", DateToString(maximumTime));
                using SQLiteDataReader readResults = comm.ExecuteReader();

                if (readResults != null)
                {
                    while (readResults.Read())
                    {
                        DatabaseEntry newEntry = new DatabaseEntry
                        {
                            ReadingId = readResults["Id"].ToString(),
                            Timestamp = StringToDate(readResults["Time"].ToString()),
                            Units = readResults["Units"].ToString(),
                            Monitor = readResults["Monitor"].ToString()
                        };




                        if (double.TryParse(readResults["Value"].ToString(), out double readingValue))
                        {
                            newEntry.Value = readingValue;
                        }
                        else
                        {
                            throw new ArgumentException("Could not extract Value field");
                        }

                        if (double.TryParse(readResults["Value_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.ValueMgdl = readingValue;
                        }
                        else
                        {
                            throw new ArgumentException("Could not extract Value_mgdl field");
                        }

                        if (int.TryParse(readResults["NoSourceEntries"].ToString(), out int noSourceEntries))
                        {
                            newEntry.NoReadingsForAverage = noSourceEntries;
                        }
                        else
                        {
                            newEntry.NoReadingsForAverage = 0;
                        }

                        if (double.TryParse(readResults["Average"].ToString(), out readingValue))
                        {
                            newEntry.Average = readingValue;
                        }
                        else
                        {
                            newEntry.Average = null;
                        }
                        if (double.TryParse(readResults["Average_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.AverageMgdl = readingValue;
                        }
                        else
                        {
                            newEntry.AverageMgdl = null;
                        }
                        if (double.TryParse(readResults["StandardDeviation"].ToString(), out readingValue))
                        {
                            newEntry.StandardDeviation = readingValue;
                        }
                        else
                        {
                            newEntry.StandardDeviation = null;
                        }
                        if (double.TryParse(readResults["StandardDeviation_mgdl"].ToString(), out readingValue))
                        {
                            newEntry.StandardDeviationMgdl = readingValue;
                        }
                        else
                        {
                            newEntry.StandardDeviationMgdl = null;
                        }

                        entries.Add(newEntry);
                    }
                }
            }

            return entries;

        }


        /// <summary>
        /// Read the size of the monitor field in the overall reading table.
        /// This is used as a UI Input validator mainly.
        /// Currently hard-coded to 25.  This may be expanded when adding other database Support
        /// </summary>
        /// <returns>the size of a field as an integer</returns>
        public int ReadMonitorFieldSize()
        {
            return 25;
        }

        /// <summary>
        /// Read the number of Readings stored in the Prinevia Database
        /// </summary>
        /// <returns>the number of readings in the Database</returns>
        public int ReadReadingCount()
        {
            int readingCount = -1;

            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(@"Select COUNT(*) AS 'Count' FROM Reading"))
            {
                object readings = comm.ExecuteScalar();

                if (readings != null)
                {
                    readingCount = int.Parse(readings.ToString(), CultureInfo.InvariantCulture);
                }
            }

            return readingCount;
        }

        /// <summary>
        /// Read the details of a single reading entry
        /// </summary>
        /// <returns>Reading Details structure, or uninitialized variables if error occurs</returns>
        public ReadingDetailsParameters ReadReadingDetails(string proposedReadingId)
        {
            int? readingId = ValidateProposeValue(proposedReadingId);
            ReadingDetailsParameters parameters = new ReadingDetailsParameters();


            // read our existing Monitors and Units from the database in advance of requesting the reading details
            // we want to display all of the possible values as Picker items in the UI.
            parameters.CurrentMonitors.Clear();
            parameters.CurrentUnits.Clear();
            parameters.CurrentMonitors.AddRange(ReadAllMonitors());
            parameters.CurrentUnits.AddRange(ReadAllUnits());

            if (readingId.HasValue)
            {

                string logSelectString =
                    "SELECT"
                    + " datetime(Reading.Time, 'unixepoch', 'localtime') as 'Time'"
                    + ", Reading.Value_mgdl / Unit.ConversionFactor as 'Value'"
                    + ", Average.NoSourceEntries, Average.Average_mgdl / Unit.ConversionFactor as 'Average'"
                    + ", Average.StandardDeviation_mgdl / Unit.ConversionFactor as 'StandardDeviation'"
                    + ", Unit.Name as 'Units'"
                    + ", Monitor.Name as 'Monitor'"
                    + " FROM Reading"
                    + " INNER JOIN Unit ON Reading.UnitId = Unit.Id"
                    + " LEFT JOIN Average ON Reading.Id = Average.RelatedReadingId"
                    + " LEFT JOIN Monitor ON Reading.MonitorId = Monitor.Id"
                    + " WHERE Reading.Id = @ReadingId";

                using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(logSelectString))
                {
                    comm.Parameters.AddWithValue("@ReadingId", readingId.Value);
                    using SQLiteDataReader readResults = comm.ExecuteReader();

                    if (readResults != null && readResults.Read())
                    {

                        parameters.Reading = new DatabaseEntry
                        {
                            ReadingId = proposedReadingId,
                            Timestamp = StringToDate(readResults["Time"].ToString()),
                            Units = readResults["Units"].ToString(),
                            Monitor = readResults["Monitor"].ToString()
                        };


                        parameters.Reading.ReadingDate = new DateTime(parameters.Reading.Timestamp.Year,
                                                                      parameters.Reading.Timestamp.Month,
                                                                      parameters.Reading.Timestamp.Day);

                        parameters.Reading.ReadingTime = new DateTime(1, 1, 1,
                                                                      parameters.Reading.Timestamp.Hour,
                                                                      parameters.Reading.Timestamp.Minute, 0);

                        if (double.TryParse(readResults["Value"].ToString(), out double readingValue))
                        {
                            parameters.Reading.Value = readingValue;
                        }

                        if (int.TryParse(readResults["NoSourceEntries"].ToString(), out int noSourceEntries))
                        {
                            parameters.Reading.NoReadingsForAverage = noSourceEntries;
                        }
                        else
                        {
                            parameters.Reading.NoReadingsForAverage = 0;
                        }

                        if (double.TryParse(readResults["Average"].ToString(), out readingValue))
                        {
                            parameters.Reading.Average = readingValue;
                        }
                        else
                        {
                            parameters.Reading.Average = null;
                        }

                        if (double.TryParse(readResults["StandardDeviation"].ToString(), out readingValue))
                        {
                            parameters.Reading.StandardDeviation = readingValue;
                        }
                        else
                        {
                            parameters.Reading.StandardDeviation = null;
                        }
                    }
                }
            }


            return parameters;
        }

        /// <summary>
        /// Read Readings that do not have a corresponding statistical value
        /// </summary>
        public DatabaseEntryCollection ReadReadingsMissingStatistics()
        {
            string entriesQuery;

            DatabaseEntryCollection resultList = new DatabaseEntryCollection();

            try
            {
                entriesQuery =
                    "SELECT Reading.Id"
                    + ", datetime(Reading.Time, 'unixepoch', 'localtime') as 'Time'"
                    + ", Reading.Value_mgdl / Unit.ConversionFactor as 'Value'"
                    + ", Unit.Name as 'Units'"
                    + ", Monitor.Name as 'Monitor'"
                    + " FROM Reading"
                    + " INNER JOIN Unit ON Reading.UnitId = Unit.Id"
                    + " LEFT JOIN Monitor ON Reading.MonitorId = Monitor.Id"
                    + " WHERE Reading.Id NOT IN (SELECT RelatedReadingId FROM Average)"
                    + " ORDER BY Reading.Time DESC";

                using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(entriesQuery))
                {

                    using SQLiteDataReader readResults = comm.ExecuteReader();

                    if (readResults != null)
                    {
                        while (readResults.Read())
                        {
                            DatabaseEntry newEntry = new DatabaseEntry
                            {
                                ReadingId = readResults["Id"].ToString(),
                                Timestamp = StringToDate(readResults["Time"].ToString()),
                                Units = readResults["Units"].ToString(),
                                Monitor = readResults["Monitor"].ToString()
                            };


                            if (double.TryParse(readResults["Value"].ToString(), out double readingValue))
                            {
                                newEntry.Value = readingValue;
                            }
                            else
                            {
                                throw new ArgumentException("Could not extract Value field");
                            }

                            // no statistics needs to be read here, because these readings are missing/invalid stats in the database.
                            resultList.Add(newEntry);
                        }
                    }
                }
            }
            catch
            {
                // in this case, we really want to bail out - nothing will work on a corrupted database at this time.
                throw;
            }

            return resultList;
        }

        /// <summary>
        /// Read the Primary Key Id associated with a monitor name
        /// </summary>
        /// <param name="name">a string 25 characters</param>
        /// <returns>the id value of the monitor.  if the monitor does not exist, return an empty string</returns>
        public string ReadMonitorId(string name)
        {

            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("Select Id FROM Monitor WHERE Name = @MonitorName"))
            {
                comm.Parameters.AddWithValue("@MonitorName", name);
                object readResults = comm.ExecuteScalar();

                if (readResults != null)
                {
                    if (int.TryParse(readResults.ToString(), out int result))
                    {
                        return readResults.ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// Read the Primary Key Id associated with a Unit Name
        /// Only supports mg/dL and mmol/L at this time
        /// </summary>
        /// <param name="name">string name 25 chars long</param>
        /// <param name="conversionFactor">multiplying factor to read Units into the database</param>
        /// <returns>the id value or null if the value does not exist in the database or is invalid</returns>
        private static int? ReadUnitId(string name, out double? conversionFactor)
        {
            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("Select Id, ConversionFactor FROM Unit WHERE Name = @UnitName"))
            {
                comm.Parameters.AddWithValue("@UnitName", name);
                using SQLiteDataReader readResults = comm.ExecuteReader();

                if (readResults != null && readResults.Read())
                {
                    int? id;
                    double? conversionResult;

                    if (int.TryParse(readResults["Id"].ToString(), out int Idresult))
                    {
                        id = Idresult;
                    }
                    else
                    {
                        id = null;
                    }

                    if (double.TryParse(readResults["ConversionFactor"].ToString(), out double cfresult))
                    {
                        conversionResult = cfresult;
                    }
                    else
                    {
                        conversionResult = null;
                    }

                    conversionFactor = conversionResult;

                    return id;
                }

                conversionFactor = null;
                return null;
            }
        }

        #endregion READ actions

        #region UPDATE actions

        /// <summary>
        /// Update a single Prinevia Database Entry
        /// 
        /// We update the reading, then invalidate the statistical measure, create a new Monitor id if the proposed value is new, etc.
        /// 
        /// This simply calls the Create Database Entry and invalidate database entry functions to update the appropriate tables and does 
        /// not perform any UI transitions/refreshing
        /// </summary>
        /// <param name="proposedReadingId">Id of Reading being updated.  returns false if bogus</param>
        /// <param name="timestamp">new Timestamp, or existing timestamp if unchanged for the reading</param>
        /// <param name="value">Value input (Note: these are converted to mg/dL and Unit Id to make compatible with Linear Regression)</param>
        /// <param name="units">Original Value Units</param>
        /// <param name="monitor">The measurement device where the sample was obtained</param>
        /// <returns> true if succeeds. </returns>
        public bool UpdateDatabaseEntry(string proposedReadingId, DateTime timestamp, double value, string units, string monitor, int? daysToUseForStatsCalculation)
        {

            try
            {
                int? unitId = ReadUnitId(units, out double? conversionFactor);

                // see it the database already has a good monitor entry
                int? monitorId = ValidateProposeValue(ReadMonitorId(monitor));

                // attempt to create the monitor for the user - the only check at this point is for an empty name
                if (!monitorId.HasValue && !string.IsNullOrEmpty(monitor))
                {
                    CreateMonitor(monitor);
                    monitorId = ValidateProposeValue(ReadMonitorId(monitor));
                }


                // validate all of the parameters entered here
                if (!unitId.HasValue || !conversionFactor.HasValue)
                {
                    throw new ArgumentException("Could not read Unit Id in preparation for reading update");
                }

                int? readingId = ValidateProposeValue(proposedReadingId);

                if (readingId == null)
                {
                    throw new ArgumentException("Could not parse supplied Id '" + proposedReadingId + "'");
                }

                // create the updated reading entry
                using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("UPDATE Reading SET Time = strftime('%s', @ReadingTime), " +
                                                                                      "value_mgdl = @ReadingValue, UnitId = @ReadingUnitId, " +
                                                                                      "MonitorId = @ReadingMonitorId WHERE Id = @ReadingId"))
                {
                    comm.Parameters.AddWithValue("ReadingTime", DateToString(timestamp));
                    comm.Parameters.AddWithValue("@ReadingValue", value * conversionFactor);
                    comm.Parameters.AddWithValue("@ReadingUnitId", unitId.Value);
                    comm.Parameters.AddWithValue("@ReadingMonitorId", monitorId.HasValue ? monitorId.Value : (object)null);
                    comm.Parameters.AddWithValue("@ReadingId", readingId.Value);
                    comm.ExecuteNonQuery();
                }

                // delete the statistics from the database for this entry, because we don't know how much longer the Reading
                // we attempted the delete before the write operation - if there is an error - we recalc the whole thing
                DeleteStatsForReading(proposedReadingId);

                // calculate a statistical measure - we will display what was read into the UI, we can use a derived value for statistics
                if (daysToUseForStatsCalculation.HasValue)
                {
                    //calculate statistics
                    CalculateStatistics(readingId.Value.ToString(), daysToUseForStatsCalculation.Value, out int noEntries, out double? averageValue, out double? standardDeviation);

                    //store statistical calculation
                    return CreateStatistics(readingId.Value.ToString(), noEntries, averageValue, standardDeviation);

                }

                // successfully evaluated.
                return true;

            }
            catch
            {
                // only cause I don't know how to show feedback to the user at this point/time.
                return false;
            }
        }

        #endregion UPDATE actions

        #region Calculations
        public void CalculateStatistics(string proposedReadingId, int statsDays, out int noEntries, out double? averageValue, out double? standardDeviation)
        {
            int? readingId = ValidateProposeValue(proposedReadingId);

            if (!readingId.HasValue)
            {
                throw new ArgumentException("Invalid ReadingId '" + proposedReadingId + "' sent into CalculateStatistics");
            }

            DateTime readingCreationTime = ReadCalculationSettings(readingId.Value, out double unitConversionFactor);
            DateTime startDate = readingCreationTime.AddDays(-1 * statsDays);
            string entriesQuery =
                "SELECT Reading.Value_mgdl as 'Value'"
                + " FROM Reading"
                + " WHERE Reading.Time BETWEEN strftime('%s', @ReadingStartDate) AND strftime('%s', @ReadingEndDate)";

            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(entriesQuery))
            {
                comm.Parameters.AddWithValue("@ReadingStartDate", DateToString(startDate));
                comm.Parameters.AddWithValue("@ReadingEndDate", DateToString(readingCreationTime));
                using SQLiteDataReader readResults = comm.ExecuteReader();
                SqliteStatisticsList readingsList = new SqliteStatisticsList();

                if (readResults != null)
                {
                    while (readResults.Read())
                    {

                        if (double.TryParse(readResults["Value"].ToString(), out double readingValue))
                        {
                            readingsList.Add(readingValue);
                        }
                    }

                    readingsList.CalculateStatistics(out noEntries, out averageValue, out standardDeviation);

                    // convert the value from mg/dL to whatever units were used in the reading: this allows the statistics to record
                    // the value in units that the user understands and retains the benefit of recording in standard units in the 
                    // main reading table
                    if (averageValue.HasValue)
                    {
                        averageValue = averageValue.Value / unitConversionFactor;
                    }
                    if (standardDeviation.HasValue)
                    {
                        standardDeviation = standardDeviation.Value / unitConversionFactor;
                    }

                }
                else
                {
                    // we should always have some values supplied to averages and statistics

                    throw new ArgumentException("Error calculating Statistics");
                }
            }
        }
        #endregion Calculations
        #region Support functions
        /// <summary>
        /// Read the Statistical Calculation Settings
        /// </summary>
        /// <param name="proposedReadingId">valid Id of the reading</param>
        /// <param name="unitConversionFactor">the unit conversion factor</param>
        /// <returns>creation time of the reading, and will provide the unit conversion factor as an argument</returns>
        /// <exception cref="ArgumentException">Unit Conversion Factor is null or there is another error</exception>
        private static DateTime ReadCalculationSettings(int proposedReadingId, out double unitConversionFactor)
        {
            string entriesQuery =
                "select datetime(Reading.Time, 'unixepoch', 'localtime') as 'Time'"
                + ", Unit.ConversionFactor" +
                " FROM Reading" +
                " INNER JOIN Unit ON Reading.UnitId = Unit.Id" +
                " WHERE Reading.Id = @ReadingId";

            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand(entriesQuery))
            {
                comm.Parameters.AddWithValue("@ReadingId", proposedReadingId.ToString(CultureInfo.InvariantCulture));

                try
                {
                    using SQLiteDataReader readResults = comm.ExecuteReader();
                    if (readResults != null)
                    {
                        readResults.Read();
                        if (double.TryParse(readResults["ConversionFactor"].ToString(), out double conversionFactor))
                        {
                            unitConversionFactor = conversionFactor;
                        }
                        else
                        {
                            throw new ArgumentException("Could not read Unit Conversion Factor while trying to calculate statistics");
                        }
                    }
                    else
                    {
                        throw new ArgumentException("Could not read data for reading" + proposedReadingId.ToString(CultureInfo.InvariantCulture));
                    }

                    return StringToDate(readResults["Time"].ToString());
                }
                catch
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// Read all the Monitors from the Monitor Table
        /// </summary>
        private static List<string> ReadAllMonitors()
        {
            List<string> monitors = new List<string>();
            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("Select Name FROM Monitor ORDER BY Name"))
            {
                try
                {
                    using SQLiteDataReader readResults = comm.ExecuteReader();

                    if (readResults != null)
                    {
                        while (readResults.Read())
                        {
                            monitors.Add(readResults["Name"].ToString());
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }

            return monitors;
        }
        /// <summary>
        /// Read all the Units available from Prinevia.  
        /// 
        /// This only supports a few units - we need to perhaps add functionality to add arbitrary units and convert between them on the fly.
        /// (Not very difficult, since we already use a multiplier)
        /// </summary>
        private static List<string> ReadAllUnits()
        {
            List<string> units = new List<string>();
            using (SQLiteCommand comm = PrineviaSQLiteConnectionManager.CreateCommand("Select Name FROM Unit ORDER BY Name"))
            {

                using SQLiteDataReader readResults = comm.ExecuteReader();

                if (readResults != null)
                {
                    while (readResults.Read())
                    {
                        units.Add(readResults["Name"].ToString());
                    }
                }
            }

            return units;
        }

        #endregion Support functions


        #region IDispose functions
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion IDispose functions
    }

    #endregion Database Actions

}
