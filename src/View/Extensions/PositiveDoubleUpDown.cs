using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace AlteNex.View.Extensions
{
    /// <summary> Derives from DoubleUpDown and implements remembering that last numeric value. 
    /// </summary>
    public class PositiveDoubleUpDown : DoubleUpDown
    {
        /// <summary> Confirms that the user has entered a positive numeric value. 
        /// </summary>
        private static bool IsValid(string entry)
        {
			return double.TryParse(entry, out double d) && d > 0.0;
		}

        /// <summary>
        /// Confirms that the user has entered only numeric values.
        /// </summary>
        private static readonly Regex DoubleOnly = new Regex(@"[0-9.]+");

        /// <summary>
        /// Represents the last value before gaining focus.
        /// </summary>
        private string ValueOnFocus = string.Empty;

        /// <summary>
        /// Instantiates the control.
        /// </summary>
        public PositiveDoubleUpDown()
        {
            PreviewTextInput += new TextCompositionEventHandler(PositiveDoubleUpDownEx_PreviewTextInput);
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
        private void PositiveDoubleUpDownEx_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !DoubleOnly.IsMatch(e.Text);
        }
    }
}
