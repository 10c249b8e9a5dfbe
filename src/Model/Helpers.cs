namespace AlteNex.Model
{
    using System;
    using System.Globalization;

    using RoyT.TimePicker;

    public static class Helpers
    {
        public static AnalogueTime DateTimeToAnalogueTime(DateTime time)
        {
            int hour = time.Hour % 12 == 0 ? 12 : time.Hour % 12;
            return new AnalogueTime(hour, time.Minute, TimeIsInMorning(time) ? Meridiem.AM : Meridiem.PM);
        }

        public static DateTime AnalogueTimeToDateTime(AnalogueTime time)
        {
            int hour = (time.Hour % 12) + (time.Meridiem == Meridiem.PM ? 12 : 0);
            return new DateTime(1, 1, 1, hour, time.Minute, 0);
        }

        public static bool TimeIsInMorning(DateTime time)
        {
            return time.Hour < 12;
        }

        /// <summary>
        ///     The culture of the numbers in a file with this delimiter: the current one, unless its decimal separator is part of
        ///     the delimiter and would split the numbers into columns
        /// </summary>
        public static CultureInfo NumberCulture(string delimiter)
        {
            bool splits = !string.IsNullOrEmpty(delimiter) && delimiter.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            return splits ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        }
    }
}
