/*
 * Holds one row from ReadReadingByTime; NoSourceEntries, Average and StandardDeviation are
 * nullable, so rows with NULL in those columns still map.
 */
namespace AlteNex.DataService
{
    using System;
    
    public class ReadReadingByTime_Result
    {
        public int Id { get; set; }
        public System.DateTime Time { get; set; }
        public double Value { get; set; }
        public Nullable<int> NoSourceEntries { get; set; }
        public Nullable<double> Average { get; set; }
        public Nullable<double> StandardDeviation { get; set; }
        public string Units { get; set; }
        public string Monitor { get; set; }
    }
}
