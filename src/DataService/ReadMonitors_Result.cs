/*
 * Holds one row returned by ReadMonitors, filled by property name.
 */
namespace AlteNex.DataService
{
    public class ReadMonitors_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
