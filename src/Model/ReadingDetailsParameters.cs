/*
 * Carries one reading with lists of monitor and unit names; the lists start empty and can be
 * filled but not replaced.
 */
namespace AlteNex.Model
{
    using System.Collections.Generic;

    public class ReadingDetailsParameters
    {
        public ReadingDetailsParameters()
        {
            CurrentMonitors = new List<string>();
            CurrentUnits = new List<string>();
        }

        public DatabaseEntry Reading { get; set; }

        public List<string> CurrentMonitors { get; private set; }

        public List<string> CurrentUnits { get; private set; }
    }
}
