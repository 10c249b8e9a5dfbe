/*
 * Colors statistics rows by RowState: Calculated rows get magenta and every other state gets
 * black, while ConvertBack always yields Undefined.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace AlteNex.View.Converters
{
	public class RowStatisticsColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null value or one that is not a RowState throws from this cast.
			if ((ViewModel.RowState)value == ViewModel.RowState.Calculated)
				return Brushes.Magenta;
			else
				return Brushes.Black;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return ViewModel.RowState.Undefined;
		}
	}
}
