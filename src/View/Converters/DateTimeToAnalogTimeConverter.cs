/*
 * Converts between DateTime and the time picker's AnalogueTime by delegating to Helpers in each
 * direction, and returns null whenever the value's type or the requested target type does not
 * match.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using RoyT.TimePicker;
using AlteNex.Model;

namespace AlteNex.View.Converters
{
	public class DateTimeToAnalogTimeConverter : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both checks must pass, so a binding whose target type is anything other than
			// AnalogueTime gets null even for a valid DateTime.
			if (value is DateTime && targetType == typeof(AnalogueTime))
			{
				return Helpers.DateTimeToAnalogueTime((DateTime)value);
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is AnalogueTime && targetType == typeof(DateTime))
			{
				return Helpers.AnalogueTimeToDateTime((AnalogueTime)value);
			}

			return null;
		}
	}
}
