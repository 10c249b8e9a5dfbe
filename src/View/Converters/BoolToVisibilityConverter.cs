/*
 * Maps a bound bool to Visibility and back, treating anything other than a true bool as not shown.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace AlteNex.View.Converters
{
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null or non-bool input gives Hidden, which still keeps the element's layout space,
			// unlike Collapsed.
			return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both Hidden and Collapsed map back to false.
			return value is Visibility && (Visibility)value == Visibility.Visible;
		}
	}
}
