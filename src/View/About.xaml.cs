/*
 * Shows the version and the licence text until the view model asks to close.
 */
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class About
    {
        public About()
        {
            InitializeComponent();
        }

        protected override void OnMessageReceived(object sender, MessageEventArgs e)
        {
            if (e != null && e.Action == MessageAction.AboutWindowClose)
            {
                Close();
            }
        }
    }
}
