using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace AlteNex.View.Extensions
{
	/// <summary> Derives from IntegerUpDown and implements remembering that last numeric value. 
	/// </summary>
	public class PositiveIntegerUpDown : IntegerUpDown
	{
		/// <summary> Confirms that the user has entered a positive integer value. 
		/// </summary>
		private static bool IsValid(string entry)
		{
			return int.TryParse(entry, out int d) && d > 0;
		}

		/// <summary>
		/// Confirms that the user has entered only numeric values.
		/// </summary>
		private static readonly Regex DigitsOnly = new Regex(@"[0-9]+");

		/// <summary>
		/// Represents the last value before gaining focus.
		/// </summary>
		private string ValueOnFocus = string.Empty;

		/// <summary>
		/// Instantiates the control.
		/// </summary>
		public PositiveIntegerUpDown()
		{
			PreviewTextInput += new TextCompositionEventHandler(PositiveIntegerUpDownEx_PreviewTextInput);
		}

		/// <summary>
		/// Determines if the control has valid text prior to passing focus.
		/// </summary>
		protected override void OnTextChanged(string oldValue, string newValue)
		{
			if (!IsValid(newValue))
				newValue = oldValue;

			base.OnTextChanged(oldValue, newValue);
		}

		/// <summary>
		/// Updates the remembered value every time the control gains focus.
		/// </summary>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			ValueOnFocus = Text;
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Reverts the value to the previous acceptable value if the control is invalid when it loses focus.
		/// </summary>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			if (!IsValid(Text))
				Text = ValueOnFocus;

			base.OnLostFocus(e);
		}

		/// <summary>
		/// Blocks invalid input characters and accepts all others.
		/// </summary>
		private void PositiveIntegerUpDownEx_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !DigitsOnly.IsMatch(e.Text);
		}
	}
}
