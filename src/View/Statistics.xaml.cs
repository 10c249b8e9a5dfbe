/*
 * Reports the statistics window's outcomes. The view model's messages become error or completion
 * boxes, a window close, or a wait cursor shown around long work. Every message that can end a
 * long operation, namely the end, persist-failure and save-all cases, resets the cursor to null.
 */
using System;
using System.Windows;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class Statistics
    {
        public Statistics()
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
                case MessageAction.StatsWindowCalculationFailure:
                    // This case leaves the cursor as it is, unlike the persist failure below.
                    MessageBox.Show("There was a problem calculating statistics for this reading",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case MessageAction.StatsWindowPersistFail:
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    MessageBox.Show("There was a problem writing statistics for this reading",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case MessageAction.StatsWindowClose:
                    Close();
                    break;
                case MessageAction.AllWindowsLongRunningOperationStart:
                    // OverrideCursor applies to all of the application's windows, not only this
                    // one.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    break;
                case MessageAction.AllWindowsLongRunningOperationEnd:
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    break;
                case MessageAction.StatsWindowSaveAllComplete:
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    MessageBox.Show("All done!",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                default:
                    break;
            }
        }
    }
}
