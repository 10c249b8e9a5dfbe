using System;
using System.Collections.Generic;
using System.Linq;

namespace AlteNex.Data
{
    /// <summary>
    /// Class for telling in memory database calculations from ones that use
    /// the database internal routines
    /// </summary>
    public class SqliteStatisticsList : List<double>
    {
        public void CalculateStatistics(out int numberOfEntries, out double? average, out double? standardDeviation)
        {
            // return here

            numberOfEntries = Count;

            // check for no work to do

            if (numberOfEntries == 0)
            {
                // return no work result and exit

                average = null;
                standardDeviation = null;
                return;
            }

            // calculate the average

            average = this.Average();

            // no stinking error living here!!

            standardDeviation = null;

            // check for enough elements

            if (this.Count > 1)
            {
                // statistical standard deviation - number minus average squared

                double work = 0.0;

                foreach (double reading in this)
                {
                    work += Math.Pow(reading - (double)average, 2.0);
                }

                double variance = work / this.Count;  // average value of reference minus individual point squared

                // variance is then standard error squared

                standardDeviation = Math.Sqrt(variance);
            }

        }

    }
}
