/*
 * Chooses what to export and where. The wait cursor is shown while the export runs; a completed
 * export closes the window, a start date after the end date and a file that cannot be written are warned about.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class ExportValidator
    {
        public ExportValidator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null message throws rather than being ignored. Every branch that finishes or stops the
        /// export sets Mouse.OverrideCursor back to null, because the override covers the whole
        /// application and the wait cursor would otherwise stay over every window.
        /// </summary>
        protected override void OnMessageReceived(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            switch (e.Action)
            {
                case MessageAction.AllWindowsLongRunningOperationStart:
                    Mouse.OverrideCursor = Cursors.Wait;
                    break;
                case MessageAction.ExportComplete:
                    // The cursor is reset before the message box, so the box does not appear under
                    // the wait cursor.
                    Mouse.OverrideCursor = null;
                    MessageBox.Show("The export is finished.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                    break;
                case MessageAction.AllWindowsLongRunningOperationEnd:
                    Mouse.OverrideCursor = null;
                    // Here the end message means the write failed: e.Ex must hold the exception,
                    // since its Message is read without a check, and the window stays open for
                    // another try.
                    MessageBox.Show("The file could not be written:" + Environment.NewLine + e.Ex.Message,
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case MessageAction.ExportDateError:
                    // A date error can arrive without a start message, and resetting an override
                    // that is already null does nothing.
                    Mouse.OverrideCursor = null;
                    MessageBox.Show("The start date must not be later than the end date.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
            }
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // ShowDialog returns a nullable bool; only true changes the file name, so cancelling
            // or closing the dialog keeps the text already in the box.
            if (saveFileDialog.ShowDialog() == true)
            {
                FileNameTextBox.Text = saveFileDialog.FileName;
            }
        }

        private void Delimiter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the XAML
            if (CustomDelimiterTextBox != null)
            {
                // The cast assumes the DataContext is a ViewModel.ExportValidator; while
                // UseCustomDelimiter is false the box is collapsed and takes no layout space.
                CustomDelimiterTextBox.Visibility =
                    ((ViewModel.ExportValidator)DataContext).UseCustomDelimiter ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
