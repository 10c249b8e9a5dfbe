using AlteNex.Model;
using AlteNex.Properties;
using AlteNex.ViewModel.EventArgs;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Input;

namespace AlteNex.ViewModel
{
	/// <summary>
	/// Reads a file line by line into the UI layer and either rejects each reading or adds
	/// it to the database. A reading whose date/time already exists in the database is flagged
	/// as a possible duplicate and is not saved by the continue or save all commands.
	/// </summary>
	public class ImportEngine : ViewModelBase, IDisposable
	{
		#region Instance Variables
		int _firstDataRow;
		int _datetimeColumn;
		int _valueColumn;
		int? _unitsColumn;
		int? _monitorColumn;
		string[] _separator;
		BackgroundWorker Worker;
		DatabaseEntryCollection ExistingEntries;
		StreamReader _ImportFile;
		#endregion

		#region Properties
		public String FileName { get; private set; }

		public Boolean IgnoreDuplicates { get; set; }

		public Boolean CalculateStatistics { get; set; }

		public Int32 CurrentLineNumber { get; set; }

		public String CurrentLineContent { get; set; }

		public String CurrentDateTime { get; set; }

		public String CurrentValue { get; set; }

		public String CurrentUnits { get; set; }

		public String CurrentMonitor { get; set; }

		public Boolean PossibleDuplicate { get; set; }


		/// <summary>
		/// Save the current reading unless it is a possible duplicate, then move to the next one
		/// </summary>
		public ICommand ContinueCommand { get; set; }

		/// <summary>
		/// Save the current reading and move to the next one
		/// </summary>
		public ICommand SaveAndNextCommand { get; private set; }

		/// <summary>
		/// Skip this reading
		/// </summary>
		public ICommand SkipAndNextCommand { get; private set; }

		/// <summary>
		/// Save the current reading and all others that follow to new readings
		/// </summary>
		public ICommand SaveAllCommand { get; private set; }

		/// <summary>
		/// Ask the main window to abort the import
		/// </summary>
		public ICommand AbortCommand { get; private set; }

		#endregion Properties

		#region Private Methods
		string ReadNextLine(StreamReader file)
		{
			String Result;
			// a blank line is passed over: only the end of the file ends the import
			do
			{
				CurrentLineNumber++;
				Result = file.ReadLine();
			} while (Result != null && Result.Length == 0);
			return Result;
		}

		/// <summary>
		/// Process current line from streamreader and put into
		/// current variables
		/// </summary>
		/// <param name="lineContent">Content of current line</param>
		/// <param name="separator"></param>
		/// <param name="dtColumn">which column has date/time in it?</param>
		/// <param name="valueColumn">which column has value in it?</param>
		/// <param name="unitsColumn">which column has the units in it (if any)</param>
		/// <param name="monitorColumn">which column has the monitor in it (if any)</param>
		private void ParseEntry(string lineContent, string[] separator, int dtColumn, int valueColumn, int? unitsColumn, int? monitorColumn)
		{
			string[] rowEntries = lineContent.Split(separator, StringSplitOptions.None);

			// Just throw something if we don't even have enough cells to process!!!
			if (2 > rowEntries.Length)
				throw new ArgumentOutOfRangeException("Overall column count");

			// DateTime must be present AND valid
			DateTime dt;
			if ((dtColumn < rowEntries.Length) && (DateTime.TryParse(rowEntries[dtColumn], out dt)))
				CurrentDateTime = dt.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture);
			else
				throw new ArgumentOutOfRangeException("Date Column");

			PossibleDuplicate = (null != ExistingEntries.Find(dt));

			// Check value is present and valid
			double value;
			if ((valueColumn < rowEntries.Length) && (double.TryParse(rowEntries[valueColumn], NumberStyles.Float | NumberStyles.AllowThousands, Helpers.NumberCulture(separator[0]), out value)))
				CurrentValue = value.ToString(CultureInfo.InvariantCulture);
			else
				throw new ArgumentOutOfRangeException("Value column");

			String units = String.Empty;
			// Check units field( unitsColumn) is present and valid
			if (null != unitsColumn)
			{
				// Units should be in the right column and should match one of only two values
				if (unitsColumn < rowEntries.Length)
				{
					units = rowEntries[unitsColumn.Value];
					if (0 == String.Compare(units, Settings.Default.DefaultUnits, StringComparison.InvariantCultureIgnoreCase))
						CurrentUnits = Settings.Default.DefaultUnits;
					else if (0 == String.Compare(units, Settings.Default.AlternateUnits, StringComparison.InvariantCultureIgnoreCase))
						CurrentUnits = Settings.Default.AlternateUnits;
					else
						throw new ArgumentOutOfRangeException("Units column");
				}
				else	// If we are in a position where we don't have a units column, but the specify one for a cell that's a problem
					throw new ArgumentOutOfRangeException("Units column");
			}
			else
			{
				// We can fall back here to the default units
				CurrentUnits = Settings.Default.DefaultUnits;
			}

			// Check monitor field( monitorColumn) is present
			if (null != monitorColumn)
			{
				// String should be in right column
				if (monitorColumn < rowEntries.Length)
					CurrentMonitor = rowEntries[monitorColumn.Value];
				else	// If we are in a position where we don't have a monitor column, but the specify one for a cell that's a problem
					throw new ArgumentOutOfRangeException("Monitor column");
			}
			else
				CurrentMonitor = Settings.Default.DefaultMonitor;
		}

		/// <summary>
		/// Create TextReader and loop by reading line until we are at desired line
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="numberOfRowsToIgnore"></param>
		/// <returns></returns>
		private StreamReader ReadPreamble(string fileName, int numberOfRowsToIgnore)
		{
			try
			{
				StreamReader result = new StreamReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				for (int i = 0; i < numberOfRowsToIgnore; ++i)
					result.ReadLine();
				return result;
			}
			catch
			{
				// If this fails, we are going to exit the import process anyway. 
				// so just make sure we notify the main window and return null explicitly
				// but the thing of real concern here is that an exception should not leave the VM layer

				OnVMNotification(MessageAction.ImportEngineCannotOpenFile);
				return null;
			}
		}

		/// <summary>
		/// Write the current reading to the database
		/// </summary>
		private void SaveReading()
		{
			int? no_of_days_average = null;

			// CalculateStatistics
			// is one of the properties of this ViewModel element just an option selectable from the UI
			// to calculate statistics or not.
			if (CalculateStatistics)
			{
				no_of_days_average = Settings.Default.NoDaysForAvg;
			}

			// Create a new database entity
			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				String monitorToUse = CurrentMonitor;
				if (0 == String.Compare(monitorToUse, Settings.Default.DefaultMonitor, StringComparison.InvariantCulture))
					monitorToUse = null;

				DateTime newDateTime = DateTime.Parse(CurrentDateTime, CultureInfo.InvariantCulture);
				double newValue = double.Parse(CurrentValue, CultureInfo.InvariantCulture);
				database.CreateDatabaseEntry(newDateTime, newValue, CurrentUnits, monitorToUse, no_of_days_average);
			}
		}


		/// <summary>
		/// Read and parse the next line of the file without saving the current reading
		/// </summary>
		private void OnSkipAndNextCommand()
		{
			CurrentLineContent = ReadNextLine(_ImportFile);
			if (!string.IsNullOrEmpty(CurrentLineContent))
			{
				try
				{
					ParseEntry(CurrentLineContent, _separator, _datetimeColumn, _valueColumn, _unitsColumn, _monitorColumn);
				}
				catch (Exception ex)
				{
					OnVMNotification(new MessageEventArgs { Action = MessageAction.ImportEngineMalformedFile, Ex = ex });
				}
			}
			else
			{
				OnVMNotification(MessageAction.ImportEngineEndOfFileReached);
			}
			this.OnPropertyChanged(null);
		}

		/// <summary>
		/// Save the next item immediately
		/// </summary>
		private void OnSaveAndNextCommand()
		{
			SaveReading();
			OnSkipAndNextCommand();
		}

		/// <summary>
		/// Save and read next line on background worker has completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// a confirmed abort ends the save all
			if (e.Cancelled)
				return;
			if (!PossibleDuplicate)
			{
				SaveReading();
			}
			CurrentLineContent = ReadNextLine(_ImportFile);
			if (!string.IsNullOrEmpty(CurrentLineContent))
			{
				try
				{
					ParseEntry(CurrentLineContent, _separator, _datetimeColumn, _valueColumn, _unitsColumn, _monitorColumn);
					OnPropertyChanged(null);
					Worker.RunWorkerAsync();
				}
				catch (Exception ex)
				{
					OnVMNotification(new MessageEventArgs { Action = MessageAction.ImportEngineMalformedFile, Ex = ex });
				}
			}
			else
			{
				OnVMNotification(MessageAction.ImportEngineEndOfFileReached);
			}
		}

		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			Thread.Sleep(200);
			e.Cancel = Worker.CancellationPending;
		}

		private void OnAbortCommand()
		{
			// just fire this - the main window handles the abort
			OnVMNotification(MessageAction.ImportEngineAbort);
		}

		private void OnContinueCommand()
		{
			if (PossibleDuplicate)
				OnSkipAndNextCommand();
			else
				OnSaveAndNextCommand();
		}

		private void OnSaveAllCommand()
		{
			try
			{
				Worker.RunWorkerAsync();
			}
			catch { }
		}

		public void ProcessAbortConfirmation(bool abort)
		{
			if (abort)
			{
				try
				{
					// Just ensure everything is cleaned up if we attempt an abort
					if (Worker.IsBusy)
						Worker.CancelAsync();
				}
				catch { }
				finally
				{
					OnVMNotification(MessageAction.ImportEngineClose);
				}
			}
		}
		#endregion Private Methods

		#region Constructor

		public ImportEngine()
		{
			// Make sure we wire up all the commands
			ContinueCommand = new RelayCommand(this.OnContinueCommand);
			SaveAndNextCommand = new RelayCommand(this.OnSaveAndNextCommand);
			SkipAndNextCommand = new RelayCommand(this.OnSkipAndNextCommand);
			SaveAllCommand = new RelayCommand(this.OnSaveAllCommand);
			AbortCommand = new RelayCommand(this.OnAbortCommand);

			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				ExistingEntries = database.ReadDatabaseEntries();
			}
			Worker = new BackgroundWorker { WorkerSupportsCancellation = true };
			Worker.DoWork += Worker_DoWork;
			Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
		}


		~ImportEngine()
		{
			if (null != _ImportFile)
			{
				try
				{
					_ImportFile.Close();
					_ImportFile.Dispose();
					// Make sure the background worker is finished
					if (Worker.IsBusy)
						Worker.CancelAsync();
					Worker.Dispose();
				}
				// Throw away anything here - nothing in here needs user notification
				catch { }
				finally
				{
					Dispose(false);
				}
				_ImportFile = null;
			}
		}

		#endregion Constructor

		#region Public Methods
		/// <summary>
		/// Take over the settings chosen in the set up window for the file to import
		/// </summary>
		/// <param name="idp"></param>
		public void SetInitialData(ImportDataPacket idp)
		{
			if (null == idp)
				throw new ArgumentNullException("idp");
			FileName = idp.FileName;
			IgnoreDuplicates = idp.IgnoreDuplicates;
			CalculateStatistics = idp.CalculateStatistics;
			_firstDataRow = idp.FirstDataRow;
			_datetimeColumn = idp.DateTimeColumn - 1;
			_valueColumn = idp.ValueColumn - 1;
			if (idp.UnitsColumn.HasValue)
				_unitsColumn = idp.UnitsColumn.Value - 1;
			else
				_unitsColumn = null;
			if (idp.MonitorColumn.HasValue)
				_monitorColumn = idp.MonitorColumn.Value - 1;
			else
				_monitorColumn = null;
			_separator = new string[] { idp.Separator };
		}

		public void StartReadingFile()
		{
			_ImportFile = ReadPreamble(FileName, _firstDataRow - 1);
			if (null == _ImportFile)
				return;
			CurrentLineNumber = _firstDataRow - 1;
			CurrentLineContent = ReadNextLine(_ImportFile);
			if (!string.IsNullOrEmpty(CurrentLineContent))
			{
				try
				{
					ParseEntry(CurrentLineContent, _separator, _datetimeColumn, _valueColumn, _unitsColumn, _monitorColumn);
					OnPropertyChanged(null);
				}
				catch (Exception ex)
				{
					OnVMNotification(new MessageEventArgs { Action = MessageAction.ImportEngineMalformedFile, Ex = ex });
				}
			}
			else
			{
				OnVMNotification(MessageAction.ImportEngineEndOfFileReached);
			}
		}

		#endregion Public Methods
		#region IDisposable Members
		// Implement IDisposable.
		// Do not make this method virtual.
		// A derived class should not be able to override this method.
		public void Dispose()
		{
			Dispose(true);
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the
		// runtime from inside the finalizer and you should not reference
		// other objects. Only unmanaged resources can be disposed.
		protected virtual void Dispose(bool disposing)
		{
			//Make sure we clean up after the (Background worker) class and more importantly make sure it doesn't end up doing anything when the main class has been
			// disposed - hence the null check
			if (null != Worker)
				Worker.Dispose();
			if (disposing && null != _ImportFile)
				_ImportFile.Dispose();
		}
		#endregion
	}
}
