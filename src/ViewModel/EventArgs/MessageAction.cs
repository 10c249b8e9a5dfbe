namespace AlteNex.ViewModel.EventArgs
{
    public enum MessageAction
    {
        // All Windows

        #region Constants

        /// <summary>
        ///     Arguments: 1 strings
        ///     title,
        ///     1 Boolean
        ///     Show only Cancel & Close
        /// </summary>
        AllWindowsLongRunningOperationStart, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        AllWindowsLongRunningOperationEnd, 

        // Main Window
        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowExitApplication, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowHelpGraphs, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowHelpUnits, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowViewRawDataGrid, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowViewRawGraph, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowViewAverageGraph, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowViewStandardDeviationGraph, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowDetails, 

        // Windows with action on main only => no params, MessageBox
        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowNoEntrySelected, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowStatistics, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowImport, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowExport, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowAbout, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        MainWindowShowOptions, 

        /// <summary>
        ///     Arguments: FileName
        /// </summary>
        MainWindowImageSaved, 

        // StatisticsWindow
        /// <summary>
        ///     Arguments: none
        /// </summary>
        StatsWindowCalculationFailure, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        StatsWindowPersistFail, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        StatsWindowSaveAllComplete, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        StatsWindowClose, 

        // ImportWindow
        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportWindowLaunchImportEngine, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportWindowClose, 

        // ImportEngine
        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineEndOfFileReached, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineCannotOpenFile, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineMalformedFile, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineForceRefresh, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineAbort, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineClose, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        ImportEngineDisableUI, 

        // ReadingDetailsWindow
        /// <summary>
        ///     Arguments: none
        /// </summary>
        DetailsWindowClose, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        DetailsWindowInvalidDateTime, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowAddUnits, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowAddMonitor, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowSaveSuccess, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowSaveFail, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowDeleteSuccess, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        DetailsWindowDeleteFail, 

        // Add Monitor
        /// <summary>
        ///     Arguments: none
        /// </summary>
        AddMonitorClose, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        AddMonitorDuplicate, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        AddMonitorEmptyString, 

        /// <summary>
        ///     Arguments: none
        /// </summary>
        AddMonitorInvalidValues, 

        // ExportWindow
        /// <summary>
        ///     Arguments: none>
        /// </summary>
        ExportComplete, 

        /// <summary>
        ///     Arguments: none>
        /// </summary>
        ExportDateError, 

        // Help Window
        /// <summary>
        ///     Arguments: none>
        /// </summary>
        AboutWindowClose
        #endregion
    }
}
