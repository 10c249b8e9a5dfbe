/*
 * Presents one reading for viewing or editing and turns the view model's outcome messages into
 * message boxes and window closes. A successful save or delete confirms and closes the window. A
 * failure warns and leaves the window open, so the user can try again. Closing an AddMonitor
 * window opened from here makes the view model reload its lists, so entries made there can appear
 * in this window.
 */
using System;
using System.Windows;
using AlteNex.View.Converters;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class ReadingDetails
    {
        public ReadingDetails()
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
                case MessageAction.DetailsWindowClose:
                    Close();
                    break;
                case MessageAction.DetailsWindowAddMonitor:
                    var window = new AddMonitor();
                    // Each AddMonitor window gets its own Closed handler, and nothing limits how
                    // many can be open at once.
                    window.Closed += EntityWindowClosed;
                    window.Show();
                    break;
                case MessageAction.DetailsWindowSaveSuccess:
                    MessageBox.Show("The reading was saved successfully.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                    break;
                case MessageAction.DetailsWindowSaveFail:
                    MessageBox.Show("There was a problem saving the reading",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.DetailsWindowDeleteSuccess:
                    MessageBox.Show("The reading was deleted successfully.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                    break;
                case MessageAction.DetailsWindowDeleteFail:
                    MessageBox.Show("There was a problem deleting the reading",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.DetailsWindowInvalidDateTime:
                    // The converter turns the configured minimum and maximum entry times into text
                    // for the warning.
                    var converter = new DateTimeToStringConverter();
                    MessageBox.Show("Please ensure that the date/time you enter is within the bounds of the system." + Environment.NewLine + Environment.NewLine +
                                    "The bounds of the system are " + converter.Convert(Properties.Settings.Default.MinimumEntryTime) + " and " +
                                    converter.Convert(Properties.Settings.Default.MaximumEntryTime) + ",",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes the reading to the view model as its string form, or null when none is given. The
        /// list window calls this before Show, so the view model is set up before the window loads.
        /// </summary>
        public void Initialize(object reading)
        {
            var viewModel = DataContext as ViewModel.ReadingDetails;
            viewModel.Initialize(reading == null ? null : reading.ToString());
        }

        private void EntityWindowClosed(object sender, EventArgs e)
        {
            // Reloads the view model's lists after an AddMonitor window closes. Nothing happens if
            // the DataContext is not a ReadingDetails view model.
            var vm = DataContext as ViewModel.ReadingDetails;
            if(vm != null)
                vm.UpdateLists();
        }
        
        private void ClockfaceClick(object sender, RoutedEventArgs e)
        {
            // The popup has StaysOpen set to false, so it closes again when the user clicks
            // outside it.
            TimePopup.IsOpen = true;
        }
    }
}
