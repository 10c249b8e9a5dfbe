/*
 * Holds one row from ReadWidowReadings: the reading fields alone, without the statistics columns
 * of the other reading results.
 */
namespace AlteNex.DataService
{
    using System;
    
    public class ReadWidowReadings_Result
    {
        public int Id { get; set; }
        public System.DateTime Time { get; set; }
        public double Value { get; set; }
        public string Units { get; set; }
        public string Monitor { get; set; }
    }
}
