/*
 * Holds one reading as plain settable properties with no checks: its value in two forms, an
 * optional average and standard deviation in two forms each, its units and monitor, and the count
 * of readings behind the average.
 */
namespace AlteNex.Model
{
    using System;

    public class DatabaseEntry
    {
        public string ReadingId { get; set; }

        public DateTime Timestamp { get; set; }

        public DateTime ReadingDate { get; set; }

        public DateTime ReadingTime { get; set; }

        public double Value { get; set; }

        public double ValueMgdl { get; set; }

        public double? Average { get; set; }

        public double? AverageMgdl { get; set; }

        public double? StandardDeviation { get; set; }

        public double? StandardDeviationMgdl { get; set; }

        public string Units { get; set; }

        public string Monitor { get; set; }

        public int NoReadingsForAverage { get; set; }
    }
}
