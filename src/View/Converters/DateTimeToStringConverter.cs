/*
 * Formats a DateTime as the current culture's long date, a space, then its short time, and parses
 * such text back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlteNex.View.Converters
{
	[ValueConversion(typeof(DateTime), typeof(string))]
	public class DateTimeToStringConverter : IValueConverter
	{
		private const string _dateFormat = "D";
		private const string _timeFormat = "t";

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime dt = (DateTime)value;

			// The culture argument is ignored; CurrentCulture is used when formatting here and
			// when parsing in ConvertBack, so the two directions agree.
			return dt.ToString(_dateFormat, CultureInfo.CurrentCulture) + " " + dt.ToString(_timeFormat, CultureInfo.CurrentCulture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DateTime.Parse((string)value, CultureInfo.CurrentCulture);
		}

		public string Convert(DateTime value)
		{
			// The InvariantCulture passed here has no effect, since Convert always formats with
			// CurrentCulture.
			return this.Convert(value, typeof(DateTime), null, CultureInfo.InvariantCulture).ToString();
		}
	}
}
