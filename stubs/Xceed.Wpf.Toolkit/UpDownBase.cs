// Stand-in for the Extended WPF Toolkit's numeric up-down controls, which are not served here:
// plain text boxes that report every change of their text through OnTextChanged(oldValue, newValue)
// and keep the text that the override hands back to it.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public abstract class UpDownBase : TextBox
    {
        private string lastText = string.Empty;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Text != lastText)
            {
                OnTextChanged(lastText, Text);
            }
        }

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            lastText = newValue;
            if (Text != newValue)
            {
                Text = newValue;
            }
        }
    }

    public class DoubleUpDown : UpDownBase
    {
    }

    public class IntegerUpDown : UpDownBase
    {
    }
}
