// Stand-in for the RoyT.TimePicker library, which is not served here: a time of day in 12-hour form.
namespace RoyT.TimePicker
{
    public enum Meridiem
    {
        AM,
        PM
    }

    public class AnalogueTime
    {
        public AnalogueTime(int hour, int minute, Meridiem meridiem)
        {
            Hour = hour;
            Minute = minute;
            Meridiem = meridiem;
        }

        /// <summary>
        /// The hour on the clock face, 1 to 12
        /// </summary>
        public int Hour { get; private set; }

        public int Minute { get; private set; }

        public Meridiem Meridiem { get; private set; }
    }
}
