/*
 * Builds a delimited text export of database entries and writes it to a file the user names. The
 * view binds the column toggles, a date range and a delimiter choice. OnExport turns the chosen
 * delimiter name into a character, reads the entries for the range and appends a header plus one
 * line per entry. It then writes the file. Start, error and completion are reported through
 * view-model notifications.
 */
using System.Windows.Input;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AlteNex.Model;

namespace AlteNex.ViewModel
{
	public class ExportValidator : ViewModelBase
	{
		private string _fileName;
		private bool _includePartialData;
		
		public bool IncludeMonitor { get; set; }
		public bool IncludeNumber { get; set; }
		public bool IncludeAverage { get; set; }
		public bool IncludeSD { get; set; }
		public bool IncludeHeader { get; set; }
		public bool IncludeAllData { get; set; }
		public string CustomDelimiter { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public DateTime MinimumAllowedDate { get; set; }
		public DateTime MaximumAllowedDate { get; set; }
		public string SelectedDelimiter { get; set; }
		/// <summary>
		/// These are display names from settings; SelectedDelimiter is compared against them, not
		/// against the delimiter characters themselves.
		/// </summary>
		public ReadOnlyCollection<string> PossibleDelimiters { get; set; }

		public bool IncludePartialData
		{
			set
			{
				_includePartialData = value;
				// A null property name raises change notification for every property, so all
				// bindings re-read their values.
				OnPropertyChanged(null);
			}
			get
			{
				return _includePartialData;

			}
		}

		public string FileName
		{
			set
			{
				_fileName = value;
				OnPropertyChanged(nameof(CanExport));
			}
			get
			{
				return _fileName;
			}
		}

		public ICommand ExportCommand { get; set; }

		public bool CanExport
		{
			get 
			{
				// A name counts as a path only if it contains a drive separator such as C:\; the
				// initial prompt text fails this test, so CanExport stays false until a path is
				// entered.
				return _fileName.Contains(":\\");
			}
		}

		public bool UseCustomDelimiter
		{
			get
			{
				// When true, OnExport uses the CustomDelimiter text exactly as typed.
				return (string.Compare(SelectedDelimiter, Properties.Settings.Default.CustomDelimiter, StringComparison.InvariantCulture) == 0);
			}
		}

		public ExportValidator()
		{
			IncludeAverage = true;
			IncludeHeader = true;
			IncludeMonitor = true;
			IncludeNumber = true;
			IncludeSD = true;
			IncludeAllData = true;
			_includePartialData = false;
			// Both dates start at today, so a partial export defaults to a single day.
			StartDate = EndDate = DateTime.Today;
			
			MinimumAllowedDate = Properties.Settings.Default.MinimumEntryTime;
			MaximumAllowedDate = Properties.Settings.Default.MaximumEntryTime;
			FileName = "Please enter the name of a file to which to export your data";

			// The list order is the order offered to the user, with comma selected by default.
			List<string> delimiters = new List<string> { Properties.Settings.Default.CommaDelimiter, Properties.Settings.Default.TabDelimiter, Properties.Settings.Default.CustomDelimiter };
			PossibleDelimiters = new ReadOnlyCollection<string>(delimiters);
			SelectedDelimiter = Properties.Settings.Default.CommaDelimiter;

			ExportCommand = new RelayCommand(OnExport);

		}

		#region Export Methods
		private void OnExport()
		{
			OnVMNotification(EventArgs.MessageAction.AllWindowsLongRunningOperationStart);

			DatabaseEntryCollection allEntries;
			string destinationText = string.Empty;
			string delimiter;

			// When partial data is off, the user's dates are overwritten with the full range from
			// settings, and these values stay on the properties afterwards.
			if (_includePartialData)
			{
				// If the start date is later than the end date, we have a problem. 
				if (StartDate.Date.Ticks > EndDate.Date.Ticks)
				{
					OnVMNotification(EventArgs.MessageAction.ExportDateError);
					return;
				}
			}
			else
			{
				// All dates are included
				StartDate = Properties.Settings.Default.MinimumEntryTime;
				EndDate = Properties.Settings.Default.MaximumEntryTime;
			}

			if (string.Compare(SelectedDelimiter, Properties.Settings.Default.CommaDelimiter, StringComparison.InvariantCulture) == 0)
				delimiter = ",";
			else if (string.Compare(SelectedDelimiter, Properties.Settings.Default.TabDelimiter, StringComparison.InvariantCulture) == 0)
				delimiter = "\t";
			else
				delimiter = CustomDelimiter;
			// Helpers picks the number formatting from the delimiter; it is used for every numeric
			// field below.
			CultureInfo numbers = Helpers.NumberCulture(delimiter);

			// Example: an EndDate on some day at 00:00 becomes the next day at 00:00 minus one
			// second, which is 23:59:59 on the end day.
			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				// the end date's readings are included, up to its last second
				allEntries = database.ReadDatabaseEntries(StartDate, EndDate.Date.AddDays(1).AddSeconds(-1));
			}

			// write the data into a string
			if (IncludeHeader)
			{
				// The header always has nine labels, each followed by the delimiter, so every line
				// ends with a trailing delimiter; the Include flags do not remove any header
				// labels.
				destinationText += Properties.Settings.Default.ExportTimeLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportValueLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportUnitsLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportNumbersLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportAverageLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportAverageUnitsLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportSDLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportSDUnitsLabel;
				destinationText += delimiter;
				destinationText += Properties.Settings.Default.ExportMonitorLabel;
				destinationText += delimiter;
				destinationText += Environment.NewLine;
			}

			foreach (DatabaseEntry dbe in allEntries)
			{
				// Timestamps use the configured format with the invariant culture, so they do not
				// vary with the user's locale.
				destinationText += dbe.Timestamp.ToString(Properties.Settings.Default.ExportTimeFormat, CultureInfo.InvariantCulture);
				destinationText += delimiter;
				destinationText += dbe.Value.ToString(numbers);
				destinationText += delimiter;
				destinationText += dbe.Units;
				destinationText += delimiter;

				// An excluded column still writes its delimiter, so each row keeps the header's
				// nine fields and the excluded ones are left empty.
				if (IncludeNumber)
					destinationText += dbe.NoReadingsForAverage.ToString();
				destinationText += delimiter;

				// Average and StandardDeviation are nullable; with ?. a null appends nothing,
				// which leaves the field empty.
				if (IncludeAverage)
					destinationText += dbe.Average?.ToString(numbers);
				destinationText += delimiter;

				// The units are repeated after the average and again after the standard deviation,
				// each controlled by its own Include flag.
				if (IncludeAverage)
					destinationText += dbe.Units;
				destinationText += delimiter;

				if (IncludeSD)
					destinationText += dbe.StandardDeviation?.ToString(numbers);
				destinationText += delimiter;

				if (IncludeSD)
					destinationText += dbe.Units;
				destinationText += delimiter;

				if (IncludeMonitor)
					destinationText += dbe.Monitor;
				destinationText += delimiter;

				destinationText += Environment.NewLine;
			}

			try
			{
				// WriteAllText replaces any existing file. On failure, the exception is sent with
				// the end-of-operation action and ExportComplete is not raised.
				File.WriteAllText(FileName, destinationText);
			}
			catch (Exception ex)
			{
				OnVMNotification(new EventArgs.MessageEventArgs { Action = EventArgs.MessageAction.AllWindowsLongRunningOperationEnd, Ex = ex });
				return;
			}

			OnVMNotification(EventArgs.MessageAction.ExportComplete);
		}

		#endregion
	}
}
