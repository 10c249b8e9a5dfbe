/*
 * Asks for the name of a new monitor. The view model closes the window once the monitor is saved
 * or the user cancels; an empty, invalid or duplicate name is warned about and the window stays open.
 */
using System;
using System.Windows;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class AddMonitor
    {
        public AddMonitor()
        {
            InitializeComponent();
        }

        protected override void OnMessageReceived(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            switch (e.Action)
            {
                case MessageAction.AddMonitorClose:
                    Close();
                    break;
                case MessageAction.AddMonitorEmptyString:
                    MessageBox.Show("Please enter a name for the monitor.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.AddMonitorInvalidValues:
                    MessageBox.Show("A monitor name may not contain quotation marks.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.AddMonitorDuplicate:
                    MessageBox.Show("A monitor with this name already exists.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
            }
        }
    }
}
