/*
 * Drives the main window. View-model messages open or focus single-instance child windows, switch
 * which content panel is visible, or show notices. Each child window is tracked in a field that is
 * cleared when it closes. Closing the details, statistics or import window asks the view model to
 * refresh. The content panels are the GroupBoxes in the root panel: exactly one is visible at a
 * time, and all are sized to fill the space below the menu.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlteNex.View.Extensions;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public partial class ReadingList
    {
        /// <summary>
        /// Each field holds the one open instance of that child window, or null. The message
        /// handler checks it to choose between creating a window and activating the existing one.
        /// </summary>
        private Statistics StatisticsDialog;
        private ImportValidator ImportDialog;
        private ReadingDetails DetailsDialog;
        private ExportValidator ExportDialog;
        private About AboutDialog;

        public ReadingList()
        {
            InitializeComponent();
            // The startup panel and the sizes are set on Loaded and SizeChanged rather than in the
            // constructor, because ActualWidth and ActualHeight stay zero until layout has run.
            Loaded += ReadingList_Loaded;
            SizeChanged += Window_SizeChanged;
        }
        
        private void ReadingList_Loaded(object sender, RoutedEventArgs e)
        {
            // The application name from settings is placed in front of the XAML title, separated
            // by " - ".
            Title = Properties.Settings.Default.AppName + " - " + Title;

            // The window opens on the raw data grid, with the matching menu item checked so that
            // the menu and the panel agree.
            MenuItemViewRawData.IsChecked = true;
            ShowGroupBox("RawData");
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustGroupBoxSizes();
        }
        
        protected override void OnMessageReceived(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            switch (e.Action)
            {
                case MessageAction.MainWindowShowStatistics:
                    // Only one statistics window exists at a time, and a second request focuses it
                    // instead. The import, export and about cases follow the same pattern.
                    if (StatisticsDialog == null)
                    {
                        StatisticsDialog = new Statistics();
                        StatisticsDialog.Closed += OnStatisticsDialogClosed;
                        StatisticsDialog.Show();
                    }
                    else
                    {
                        StatisticsDialog.Activate();
                    }
                    break;
                case MessageAction.MainWindowShowImport:
                    if (ImportDialog == null)
                    {
                        ImportDialog = new ImportValidator();
                        ImportDialog.Closed += OnImportDialogClosed;
                        ImportDialog.Show();
                    }
                    else
                    {
                        ImportDialog.Activate();
                    }
                    break;
                case MessageAction.MainWindowShowExport:
                    if (ExportDialog == null)
                    {
                        ExportDialog = new ExportValidator();
                        ExportDialog.Closed += OnExportDialogClosed;
                        ExportDialog.Show();
                    }
                    else
                    {
                        ExportDialog.Activate();
                    }
                    break;
                case MessageAction.MainWindowShowAbout:
                    if (AboutDialog == null)
                    {
                        AboutDialog = new About();
                        AboutDialog.Closed += OnAboutDialogClosed;
                        AboutDialog.Show();
                    }
                    else
                    {
                        AboutDialog.Activate();
                    }
                    break;
                case MessageAction.MainWindowNoEntrySelected:
                    MessageBox.Show("No Reading was selected.",
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case MessageAction.MainWindowShowDetails:
                    // If a details window is already open, a request for a different reading only
                    // focuses that window. The reading in the new message's arguments is not used.
                    if (DetailsDialog == null)
                    {
                        DetailsDialog = new ReadingDetails();
                        DetailsDialog.Closed += OnDetailsDialogClosed;
                        // Initialize the window before showing it to trigger the load sequence
                        DetailsDialog.Initialize(e.Arguments);
                        DetailsDialog.Show();
                    }
                    else
                    {
                        DetailsDialog.Activate();
                    }
                    break;
                // Each view case checks its menu item and shows the GroupBox with the given name.
                // The name must match an x:Name in the XAML, ignoring case; otherwise every panel
                // is collapsed.
                case MessageAction.MainWindowViewRawDataGrid:
                    MenuItemViewRawData.IsChecked = true;
                    ShowGroupBox("RawData");
                    break;
                case MessageAction.MainWindowViewRawGraph:
                    MenuItemViewRawGraph.IsChecked = true;
                    ShowGroupBox("RawGraph");
                    break;
                case MessageAction.MainWindowViewAverageGraph:
                    MenuItemViewAverageGraph.IsChecked = true;
                    ShowGroupBox("AverageGraph");
                    break;
                case MessageAction.MainWindowViewStandardDeviationGraph:
                    MenuItemViewStandardDeviationGraph.IsChecked = true;
                    ShowGroupBox("SDGraph");
                    break;
                case MessageAction.MainWindowHelpGraphs:
                    // Help panels have no menu entry to check, so every menu item, nested ones
                    // included, is cleared and no view stays marked as current.
                    UnCheckMenuItems(MainMenu.Items);
                    ShowGroupBox("GraphsExplained");
                    break;
                case MessageAction.MainWindowHelpUnits:
                    UnCheckMenuItems(MainMenu.Items);
                    ShowGroupBox("UnitsExplained");
                    break;
                case MessageAction.MainWindowExitApplication:
                    Close();
                    break;
                case MessageAction.MainWindowImageSaved:
                    // The message arguments hold the saved file path, which is shown on its own
                    // line.
                    MessageBox.Show("Image saved as:" + Environment.NewLine + Environment.NewLine + e.Arguments,
                                    Properties.Settings.Default.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clearing the field lets the next details request open a new window for whatever reading
        /// is selected at that point.
        /// </summary>
        private void OnDetailsDialogClosed(object sender, EventArgs e)
        {
            DetailsDialog = null;
            // Refresh the data grid to show the changes made in the dialog
            var vm = DataContext as ViewModel.ReadingList;
            if (vm != null)
                vm.Refresh();
        }

        /// <summary>
        /// Forgets the window, then refreshes the list view model. The refresh is skipped if the
        /// DataContext is not a ReadingList view model.
        /// </summary>
        private void OnStatisticsDialogClosed(object sender, EventArgs e)
        {
            var vm = DataContext as ViewModel.ReadingList;
            StatisticsDialog = null;
            if (vm != null)
                vm.Refresh();
        }

        /// <summary>
        /// The refresh after import lets newly stored readings show in the list.
        /// </summary>
        private void OnImportDialogClosed(object sender, EventArgs e)
        {
            var vm = DataContext as ViewModel.ReadingList;
            ImportDialog = null;
            if (vm != null)
                vm.Refresh();
        }

        /// <summary>
        /// Closing the export or about window only resets its tracking field; no refresh is
        /// requested.
        /// </summary>
        private void OnExportDialogClosed(object sender, EventArgs e)
        {
            ExportDialog = null;
        }

        private void OnAboutDialogClosed(object sender, EventArgs e)
        {
            AboutDialog = null;
        }

        /// <summary>
        /// Assumes the window content is a Panel, which is the DockPanel in the XAML. Only its
        /// direct GroupBox children are changed; the menu is left alone. The name comparison
        /// ignores case, so "rawdata" matches RawData. Collapsed is used rather than Hidden, so
        /// hidden boxes take no layout space.
        /// </summary>
        private void ShowGroupBox(string groupBoxName)
        {
            var groupBoxes = ((Panel)Content).Children.Cast<FrameworkElement>().ToList().OfType<GroupBox>();
            foreach (var groupBox in groupBoxes)
            {
                if (string.Compare(groupBox.Name, groupBoxName, true) == 0)
                {
                    groupBox.Visibility = Visibility.Visible;
                }
                else
                {
                    groupBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Walks the menu tree depth first, unchecking every MenuItem and recursing into any that
        /// has children. Entries that are not MenuItems are skipped together with whatever they
        /// contain.
        /// </summary>
        private void UnCheckMenuItems(ItemCollection baseCollection)
        {
            foreach (var item in baseCollection)
            {
                var menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    menuItem.IsChecked = false;
                    if (menuItem.Items.Count > 0)
                    {
                        UnCheckMenuItems(menuItem.Items);
                    }
                }
            }
        }

        /// <summary>
        /// Gives every GroupBox the menu's width and the panel height minus the menu height. For
        /// example, a 600-high panel with a 20-high menu gives 580-high boxes. Collapsed boxes are
        /// sized too, so switching panels needs no resize.
        /// </summary>
        private void AdjustGroupBoxSizes()
        {
            foreach (var groupBox in ((Panel)Content).Children.Cast<UIElement>().OfType<GroupBox>())
            {
                groupBox.Width = MainMenu.ActualWidth;
                groupBox.Height = MainPanel.ActualHeight - MainMenu.ActualHeight;
            }
        }

        /// <summary>
        /// Each save handler pairs a graph data type and an image format with the GroupBox to
        /// render. Three graphs times four formats give the twelve handlers, which are wired from
        /// the XAML context menus.
        /// </summary>
        private void OnSaveRawGraphPng(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.UnprocessedData, PrineviaGlobal.ImageOutputType.Png, RawGraph);
        }

        private void OnSaveRawGraphGif(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.UnprocessedData, PrineviaGlobal.ImageOutputType.Gif, RawGraph);
        }

        private void OnSaveRawGraphJpeg(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.UnprocessedData, PrineviaGlobal.ImageOutputType.Jpeg, RawGraph);
        }

        private void OnSaveRawGraphBmp(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.UnprocessedData, PrineviaGlobal.ImageOutputType.Bitmap, RawGraph);
        }

        private void OnSaveAverageGraphPng(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.AveragedData, PrineviaGlobal.ImageOutputType.Png, AverageGraph);
        }

        private void OnSaveAverageGraphBmp(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.AveragedData, PrineviaGlobal.ImageOutputType.Bitmap, AverageGraph);
        }

        private void OnSaveAverageGraphGif(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.AveragedData, PrineviaGlobal.ImageOutputType.Gif, AverageGraph);
        }

        private void OnSaveAverageGraphJpeg(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.AveragedData, PrineviaGlobal.ImageOutputType.Jpeg, AverageGraph);
        }

        private void OnSaveStandardDeviationGraphPng(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.StandardDeviation, PrineviaGlobal.ImageOutputType.Png, SDGraph);
        }

        private void OnSaveStandardDeviationGraphBmp(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.StandardDeviation, PrineviaGlobal.ImageOutputType.Bitmap, SDGraph);
        }

        private void OnSaveStandardDeviationGraphGif(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.StandardDeviation, PrineviaGlobal.ImageOutputType.Gif, SDGraph);
        }

        private void OnSaveStandardDeviationGraphJpeg(object sender, RoutedEventArgs e)
        {
            OnSaveGraph(PrineviaGlobal.GraphDataType.StandardDeviation, PrineviaGlobal.ImageOutputType.Jpeg, SDGraph);
        }
        
        /// <summary>
        /// Hands the rendering and file writing to the view model. Nothing happens when the
        /// DataContext is not a ReadingList view model.
        /// </summary>
        private void OnSaveGraph(PrineviaGlobal.GraphDataType graphInputType,
            PrineviaGlobal.ImageOutputType output,
            FrameworkElement element)
        {
            var vm = DataContext as ViewModel.ReadingList;
            if (vm != null)
                vm.SaveGraphToImage(graphInputType, output, element);
        }
    }
}
