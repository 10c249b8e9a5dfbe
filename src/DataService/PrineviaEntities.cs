/*
 * Exposes the database's stored functions as C# methods on an Entity Framework DbContext, which
 * takes its connection from the configured connection string named PrineviaEntities. Each wrapper
 * turns its arguments into ObjectParameters and passes them, with the function name, to
 * ObjectContext.ExecuteFunction. A null argument becomes a parameter that carries only its type.
 * Row-reading methods return an ObjectResult of the matching _Result class, and the rest return
 * the int from ExecuteFunction. Outputs come back through ObjectParameter arguments that the
 * caller creates and reads after the call.
 */
namespace AlteNex.DataService
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    public class PrineviaEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look the string up in the application
        /// configuration, so a missing entry fails instead of being taken as a database name.
        /// </summary>
        public PrineviaEntities()
            : base("name=PrineviaEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Entity Framework from building a model from classes by
            // convention, so the context works only with the model its connection string
            // describes.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// noEntries, mean and standardDeviation are passed through as they are, so the caller
        /// builds each ObjectParameter with the name and type the function expects and reads its
        /// Value once this returns.
        /// </summary>
        public virtual int CalculateStatistics(Nullable<int> startEntryId, Nullable<int> noPreviousDays, ObjectParameter noEntries, ObjectParameter mean, ObjectParameter standardDeviation)
        {
            // When startEntryId is null, the parameter is built from the type alone, so the
            // function still gets a typed parameter with a null value; for example,
            // CalculateStatistics(null, 7, ...) sends StartEntryId as a null int and
            // NoPreviousDays as 7.
            var startEntryIdParameter = startEntryId.HasValue ?
                new ObjectParameter("StartEntryId", startEntryId) :
                new ObjectParameter("StartEntryId", typeof(int));
    
            var noPreviousDaysParameter = noPreviousDays.HasValue ?
                new ObjectParameter("NoPreviousDays", noPreviousDays) :
                new ObjectParameter("NoPreviousDays", typeof(int));
    
            // The non-generic ExecuteFunction returns the number of rows affected, and that count
            // is handed straight back to the caller.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CalculateStatistics", startEntryIdParameter, noPreviousDaysParameter, noEntries, mean, standardDeviation);
        }
    
        /// <summary>
        /// Every input is nullable, and each follows the same pattern as the other wrappers, so any
        /// mix of known and null values reaches the function with its declared type.
        /// </summary>
        public virtual int CreateAverage(Nullable<int> readingId, Nullable<int> noSourceEntries, Nullable<double> averageValue, Nullable<double> standardDeviation)
        {
            // The name strings sent here must match the function's parameter names in the model
            // exactly; this one is spelled ReadingID, while the other wrappers use ReadingId.
            var readingIdParameter = readingId.HasValue ?
                new ObjectParameter("ReadingID", readingId) :
                new ObjectParameter("ReadingID", typeof(int));
    
            var noSourceEntriesParameter = noSourceEntries.HasValue ?
                new ObjectParameter("NoSourceEntries", noSourceEntries) :
                new ObjectParameter("NoSourceEntries", typeof(int));
    
            var averageValueParameter = averageValue.HasValue ?
                new ObjectParameter("AverageValue", averageValue) :
                new ObjectParameter("AverageValue", typeof(double));
    
            var standardDeviationParameter = standardDeviation.HasValue ?
                new ObjectParameter("StandardDeviation", standardDeviation) :
                new ObjectParameter("StandardDeviation", typeof(double));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CreateAverage", readingIdParameter, noSourceEntriesParameter, averageValueParameter, standardDeviationParameter);
        }
    
        /// <summary>
        /// units and monitor are passed as text, and their names are resolved by the function
        /// rather than here.
        /// </summary>
        public virtual int CreateReading(Nullable<System.DateTime> readingTime, Nullable<double> value, string units, string monitor, Nullable<int> noDaysForAverage)
        {
            var readingTimeParameter = readingTime.HasValue ?
                new ObjectParameter("readingTime", readingTime) :
                new ObjectParameter("readingTime", typeof(System.DateTime));
    
            var valueParameter = value.HasValue ?
                new ObjectParameter("value", value) :
                new ObjectParameter("value", typeof(double));
    
            // The test is only against null, so an empty string is sent as an empty value, not as
            // a null.
            var unitsParameter = units != null ?
                new ObjectParameter("units", units) :
                new ObjectParameter("units", typeof(string));
    
            var monitorParameter = monitor != null ?
                new ObjectParameter("monitor", monitor) :
                new ObjectParameter("monitor", typeof(string));
    
            var noDaysForAverageParameter = noDaysForAverage.HasValue ?
                new ObjectParameter("noDaysForAverage", noDaysForAverage) :
                new ObjectParameter("noDaysForAverage", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CreateReading", readingTimeParameter, valueParameter, unitsParameter, monitorParameter, noDaysForAverageParameter);
        }
    
        /// <summary>
        /// Takes a single key; a null readingId is sent as a typed null int, and the returned int
        /// is the affected-row count.
        /// </summary>
        public virtual int DeleteAverage(Nullable<int> readingId)
        {
            var readingIdParameter = readingId.HasValue ?
                new ObjectParameter("ReadingId", readingId) :
                new ObjectParameter("ReadingId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteAverage", readingIdParameter);
        }
    
        /// <summary>
        /// Takes no parameters; its only output is the affected-row count from ExecuteFunction.
        /// </summary>
        public virtual int DeleteOrphanedStatistics()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteOrphanedStatistics");
        }
    
        /// <summary>
        /// Follows the same single-key pattern as DeleteAverage, but calls the DeleteReading
        /// function.
        /// </summary>
        public virtual int DeleteReading(Nullable<int> readingId)
        {
            var readingIdParameter = readingId.HasValue ?
                new ObjectParameter("ReadingId", readingId) :
                new ObjectParameter("ReadingId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteReading", readingIdParameter);
        }
    
        /// <summary>
        /// The generic ExecuteFunction maps each returned row onto ReadAllUnits_Result by property
        /// name, and the ObjectResult it gives back can be enumerated only once.
        /// </summary>
        public virtual ObjectResult<ReadAllUnits_Result> ReadAllUnits()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadAllUnits_Result>("ReadAllUnits");
        }
    
        /// <summary>
        /// Its only input is maxLength, which the caller creates; the value the function sets is
        /// read from maxLength.Value after the call.
        /// </summary>
        public virtual int ReadMaxMonitorLength(ObjectParameter maxLength)
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ReadMaxMonitorLength", maxLength);
        }
    
        /// <summary>
        /// monitorName goes in as a typed string, which is null when the argument is null; id is
        /// the caller's ObjectParameter, which carries the function's result back.
        /// </summary>
        public virtual int ReadMonitor(string monitorName, ObjectParameter id)
        {
            var monitorNameParameter = monitorName != null ?
                new ObjectParameter("monitorName", monitorName) :
                new ObjectParameter("monitorName", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ReadMonitor", monitorNameParameter, id);
        }

         /// <summary>
         /// A null name is still sent as a string-typed parameter, so the function, not this
         /// method, decides what a null name returns.
         /// </summary>
         public virtual ObjectResult<ReadMonitors_Result> ReadMonitors(string name)
        {
            var nameParameter = name != null ?
                new ObjectParameter("name", name) :
                new ObjectParameter("name", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadMonitors_Result>("ReadMonitors", nameParameter);
        }
    
        /// <summary>
        /// Returns the rows for one Id as ReadReading_Result objects; a null id is sent as a typed
        /// null int.
        /// </summary>
        public virtual ObjectResult<ReadReading_Result> ReadReading(Nullable<int> id)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadReading_Result>("ReadReading", idParameter);
        }
    
        /// <summary>
        /// Looks rows up by a single DateTime; a null timestamp is passed as a DateTime-typed null.
        /// </summary>
        public virtual ObjectResult<ReadReadingByTime_Result> ReadReadingByTime(Nullable<System.DateTime> timestamp)
        {
            var timestampParameter = timestamp.HasValue ?
                new ObjectParameter("Timestamp", timestamp) :
                new ObjectParameter("Timestamp", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadReadingByTime_Result>("ReadReadingByTime", timestampParameter);
        }
    
        /// <summary>
        /// startTime and maxRows are passed in that order; either one may be null, and each is then
        /// sent as a typed null.
        /// </summary>
        public virtual ObjectResult<ReadReadings_Result> ReadReadings(Nullable<System.DateTime> startTime, Nullable<int> maxRows)
        {
            var startTimeParameter = startTime.HasValue ?
                new ObjectParameter("startTime", startTime) :
                new ObjectParameter("startTime", typeof(System.DateTime));
    
            var maxRowsParameter = maxRows.HasValue ?
                new ObjectParameter("maxRows", maxRows) :
                new ObjectParameter("maxRows", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadReadings_Result>("ReadReadings", startTimeParameter, maxRowsParameter);
        }
    
        /// <summary>
        /// The element type is a nullable int, so a NULL that the function returns becomes null
        /// instead of failing to convert; callers take the single value from the sequence.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> ReadReadingsCount()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("ReadReadingsCount");
        }
    
        /// <summary>
        /// Sends one input and two outputs; after the call, id.Value and conversionFactor.Value
        /// hold whatever the function set.
        /// </summary>
        public virtual int ReadUnitDetails(string unitName, ObjectParameter id, ObjectParameter conversionFactor)
        {
            var unitNameParameter = unitName != null ?
                new ObjectParameter("unitName", unitName) :
                new ObjectParameter("unitName", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ReadUnitDetails", unitNameParameter, id, conversionFactor);
        }
    
        /// <summary>
        /// Takes no input and maps its rows onto ReadWidowReadings_Result, which has no statistics
        /// columns.
        /// </summary>
        public virtual ObjectResult<ReadWidowReadings_Result> ReadWidowReadings()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReadWidowReadings_Result>("ReadWidowReadings");
        }
    
        /// <summary>
        /// Takes the same value fields as CreateAverage plus averageId, and uses ReadingId where
        /// CreateAverage uses ReadingID.
        /// </summary>
        public virtual int UpdateAverage(Nullable<int> averageId, Nullable<int> readingId, Nullable<int> noSourceEntries, Nullable<double> averageValue, Nullable<double> standardDeviation)
        {
            var averageIdParameter = averageId.HasValue ?
                new ObjectParameter("AverageId", averageId) :
                new ObjectParameter("AverageId", typeof(int));
    
            var readingIdParameter = readingId.HasValue ?
                new ObjectParameter("ReadingId", readingId) :
                new ObjectParameter("ReadingId", typeof(int));
    
            var noSourceEntriesParameter = noSourceEntries.HasValue ?
                new ObjectParameter("NoSourceEntries", noSourceEntries) :
                new ObjectParameter("NoSourceEntries", typeof(int));
    
            var averageValueParameter = averageValue.HasValue ?
                new ObjectParameter("AverageValue", averageValue) :
                new ObjectParameter("AverageValue", typeof(double));
    
            var standardDeviationParameter = standardDeviation.HasValue ?
                new ObjectParameter("StandardDeviation", standardDeviation) :
                new ObjectParameter("StandardDeviation", typeof(double));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateAverage", averageIdParameter, readingIdParameter, noSourceEntriesParameter, averageValueParameter, standardDeviationParameter);
        }
    
        /// <summary>
        /// Takes the same five fields as CreateReading, in the same order, plus readingId first;
        /// all six parameter names are lower-camel-case.
        /// </summary>
        public virtual int UpdateReading(Nullable<int> readingId, Nullable<System.DateTime> readingTime, Nullable<double> value, string units, string monitor, Nullable<int> noDaysForAverage)
        {
            var readingIdParameter = readingId.HasValue ?
                new ObjectParameter("readingId", readingId) :
                new ObjectParameter("readingId", typeof(int));
    
            var readingTimeParameter = readingTime.HasValue ?
                new ObjectParameter("readingTime", readingTime) :
                new ObjectParameter("readingTime", typeof(System.DateTime));
    
            var valueParameter = value.HasValue ?
                new ObjectParameter("value", value) :
                new ObjectParameter("value", typeof(double));
    
            var unitsParameter = units != null ?
                new ObjectParameter("units", units) :
                new ObjectParameter("units", typeof(string));
    
            var monitorParameter = monitor != null ?
                new ObjectParameter("monitor", monitor) :
                new ObjectParameter("monitor", typeof(string));
    
            var noDaysForAverageParameter = noDaysForAverage.HasValue ?
                new ObjectParameter("noDaysForAverage", noDaysForAverage) :
                new ObjectParameter("noDaysForAverage", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateReading", readingIdParameter, readingTimeParameter, valueParameter, unitsParameter, monitorParameter, noDaysForAverageParameter);
        }
    }
}
