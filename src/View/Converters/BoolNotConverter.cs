/*
 * Inverts a bound bool in both directions; ConvertBack simply calls Convert, because negation
 * undoes itself.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace AlteNex.View.Converters
{
	public class BoolNotConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null or non-bool value throws InvalidCastException from this unboxing cast.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}
	}
}
