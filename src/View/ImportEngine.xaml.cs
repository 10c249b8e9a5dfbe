/*
 * Steps through the file to import. The settings are handed to the view model before Show, so the
 * reading starts once the window has loaded. The end of the file, a file that cannot be opened and
 * a confirmed abort close the window; a malformed line is reported and the window stays open, so
 * that the line can be skipped.
 */
using System;
using System.Windows;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class ImportEngine
    {
        public ImportEngine()
        {
            InitializeComponent();
            Loaded += (sender, e) => ((ViewModel.ImportEngine)DataContext).StartReadingFile();
        }

        protected override void OnMessageReceived(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            switch (e.Action)
            {
                case MessageAction.ImportEngineEndOfFileReached:
                    MessageBox.Show("The import is finished.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                    break;
                case MessageAction.ImportEngineCannotOpenFile:
                    MessageBox.Show("The file could not be opened.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    Close();
                    break;
                case MessageAction.ImportEngineMalformedFile:
                    var vm = (ViewModel.ImportEngine)DataContext;
                    MessageBox.Show("Line " + vm.CurrentLineNumber + " could not be read:" + Environment.NewLine + e.Ex.Message,
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.ImportEngineAbort:
                    MessageBoxResult answer = MessageBox.Show("Do you want to stop the import?",
                                    Properties.Settings.Default.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    ((ViewModel.ImportEngine)DataContext).ProcessAbortConfirmation(answer == MessageBoxResult.Yes);
                    break;
                case MessageAction.ImportEngineClose:
                    Close();
                    break;
            }
        }
    }
}
