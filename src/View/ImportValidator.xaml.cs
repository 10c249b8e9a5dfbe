/*
 * Runs the import settings window. View-model messages either close it or open a single
 * import-engine window that is seeded with the current import settings. When the engine window
 * closes, this window closes as well, so control passes one way from here to the engine. The
 * custom-delimiter box is shown only while the custom delimiter is the selected one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class ImportValidator
    {
        /// <summary>
        /// Holds the open engine window, or null. At most one is kept, so a repeated launch message
        /// brings the existing window forward instead of creating another.
        /// </summary>
        private ImportEngine importEngineDialog;

        public ImportValidator()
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
                case MessageAction.ImportWindowLaunchImportEngine:
                    if (importEngineDialog == null)
                    {
                        importEngineDialog = new ImportEngine();
                        // The field is cleared before closing, so a later launch builds a fresh
                        // window instead of activating one that is already closed.
                        importEngineDialog.Closed += (d, o) =>
                        {
                            importEngineDialog = null;
                            Close();
                        };
                        var view = DataContext as ViewModel.ImportValidator;
                        var importEngineVm = importEngineDialog.DataContext as ViewModel.ImportEngine;
                        // The settings are passed before Show, so the engine view model already
                        // has them when its window loads.
                        importEngineVm.SetInitialData(view.ImportSettings);
                        importEngineDialog.Show();
                    }
                    else
                    {
                        importEngineDialog.Activate();
                    }
                    break;
                case MessageAction.ImportWindowClose:
                    Close();
                    break;
            }
        }

        private void BtnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog() { CheckFileExists = true };
            if (openFileDialog.ShowDialog() == true)
            {
                lblFileName.Text = openFileDialog.FileName;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the XAML,
            // before the text box later in the markup has been assigned. The null check skips that
            // early call.
            if (CustomDelimiterTextBox != null)
            {
                CustomDelimiterTextBox.Visibility =
                    (DataContext as ViewModel.ImportValidator).SelectedDelimeter == Properties.Settings.Default.CustomDelimiter
                        ? Visibility.Visible
                        : Visibility.Hidden;
            }
        }
    }
}
