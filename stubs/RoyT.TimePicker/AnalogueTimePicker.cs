// Stand-in for the RoyT.TimePicker library's clock-face picker, which is not served here:
// a plain control choosing the hour (1 to 12) and the minute of an AnalogueTime; the meridiem is kept.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RoyT.TimePicker
{
    public class AnalogueTimePicker : StackPanel
    {
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(AnalogueTime), typeof(AnalogueTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimeChanged));

        private readonly ComboBox hourBox = new ComboBox { ItemsSource = Enumerable.Range(1, 12).ToList() };
        private readonly ComboBox minuteBox = new ComboBox { ItemsSource = Enumerable.Range(0, 60).ToList() };

        public AnalogueTimePicker()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(hourBox);
            Children.Add(new TextBlock { Text = ":" });
            Children.Add(minuteBox);
            hourBox.SelectionChanged += OnSelectionChanged;
            minuteBox.SelectionChanged += OnSelectionChanged;
        }

        public AnalogueTime Time
        {
            get { return (AnalogueTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (AnalogueTimePicker)d;
            var time = e.NewValue as AnalogueTime;
            if (time != null)
            {
                picker.hourBox.SelectedItem = time.Hour;
                picker.minuteBox.SelectedItem = time.Minute;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (hourBox.SelectedItem == null || minuteBox.SelectedItem == null)
            {
                return;
            }

            int hour = (int)hourBox.SelectedItem;
            int minute = (int)minuteBox.SelectedItem;
            AnalogueTime time = Time;
            if (time == null || time.Hour != hour || time.Minute != minute)
            {
                Time = new AnalogueTime(hour, minute, time == null ? Meridiem.AM : time.Meridiem);
            }
        }
    }
}
