/*
 * Holds one row returned by ReadAllUnits, filled by property name.
 */
namespace AlteNex.DataService
{
    public class ReadAllUnits_Result
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public double ConversionFactor { get; set; }
    }
}
