/*
 * Collects and validates the settings for importing a delimited file and packs them into an
 * ImportDataPacket. Each row and column field is bound as text. Its setter parses the text into a
 * matching int, stores 0 when parsing fails and raises a change for FieldsAreValid. FieldsAreValid
 * checks the file and the parsed numbers. ImportSettings turns the current state into a packet
 * holding the actual separator character. The import command sends a launch notification, then a
 * close notification, but only when the fields are valid.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;

namespace AlteNex.ViewModel
{
	/// <summary>
	/// Row and column numbers carry the parsed values that FieldsAreValid checks against
	/// 1..MaximumImportInput; a null UnitsColumn or MonitorColumn means that column was left blank.
	/// </summary>
	public class ImportDataPacket
	{
		public string FileName { set; get; }
		public int FirstDataRow { set; get; }
		public int DateTimeColumn { set; get; }
		public int ValueColumn { set; get; }
		public string Separator { set; get; }
		public int? UnitsColumn { set; get; }
		public int? MonitorColumn { set; get; }
		public bool IgnoreDuplicates { set; get; }
		public bool CalculateStatistics { set; get; }
	}

	public class ImportValidator : ViewModelBase
	{
		#region Private Fields

		private string _selectedDelimeter;
		private string _fileName;
		/// <summary>
		/// Each text field has a string copy that keeps the raw text for the binding and an int
		/// copy for validation; a failed parse stores 0, which the range checks reject.
		/// </summary>
		private string _firstDataRowString;
		private int _firstDataRowInt;
		private string _dateTimeColumnString;
		private int _dateTimeColumnInt;
		private string _valueColumnString;
		private int _valueColumnInt;
		private string _unitColumnString;
		private int _unitColumnInt;
		private string _monitorColumnString;
		private int _monitorColumnInt;
		private string _customDelimiter;

		#endregion

		#region Public Properties

		private ObservableCollection<string> _PossibleDelimiters;
		public ObservableCollection<string> PossibleDelimiters
		{
			get
			{
				return _PossibleDelimiters;
			}
		}

		public ICommand ImportCommand { get; private set;}

		public bool IgnoreDuplicates { get; set; }

		public bool CalculateStatistics { get; set; }

		public string CustomDelimiter
		{
			set
			{
				_customDelimiter = value;
				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _customDelimiter;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// This method is the public constructor required for XAML
		/// </summary>
		public ImportValidator()
		{
			_PossibleDelimiters = new ObservableCollection<string>();
			// The assignment inside Add makes comma both the first list entry and the initial
			// selection; it writes the field directly, so no notification fires.
			_PossibleDelimiters.Add (_selectedDelimeter = Properties.Settings.Default.CommaDelimiter);
			_PossibleDelimiters.Add (Properties.Settings.Default.TabDelimiter);
			_PossibleDelimiters.Add (Properties.Settings.Default.CustomDelimiter);

			// These go through the setters, so the int copies are parsed here as well; the units
			// and monitor columns stay null, meaning absent.
			FirstDataRow = "1";
			DateTimeColumn = "1";
			ValueColumn = "1";
			// The prompt text is not an existing file, so FieldsAreValid is false until a real
			// file is chosen.
			FileName = "Please select the file to import.";
			IgnoreDuplicates = true;
			CalculateStatistics = true;

			ImportCommand = new RelayCommand(OnImportCommand);
		}

		#endregion

		#region Shown Properties

		public string FileName {
			set
			{
				_fileName = value;
				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _fileName;
			}
		}

		public string FirstDataRow {
			set
			{
				_firstDataRowString = value;

				// Example: "12" stores 12, while "abc", "" or "99999999999" (too large for int)
				// store 0.
				if (!int.TryParse (_firstDataRowString, out _firstDataRowInt))
					_firstDataRowInt = 0;
				
				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _firstDataRowString;
			}
		}

		public string DateTimeColumn {
			set
			{
				_dateTimeColumnString = value;

				if (!int.TryParse (_dateTimeColumnString, out _dateTimeColumnInt))
					_dateTimeColumnInt = 0;

				OnPropertyChanged(nameof(FieldsAreValid));

			}
			get
			{
				return _dateTimeColumnString;
			}
		}

		public string ValueColumn
		{
			set
			{
				_valueColumnString = value;

				if (!int.TryParse (_valueColumnString, out _valueColumnInt))
					_valueColumnInt = 0;

				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _valueColumnString;
			}
		}

		public string UnitsColumn
		{
			set
			{
				_unitColumnString = value;

				if (!int.TryParse (_unitColumnString, out _unitColumnInt))
					_unitColumnInt = 0;

				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _unitColumnString;
			}
		}

		public string MonitorColumn
		{
			set
			{
				_monitorColumnString = value;

				if (!int.TryParse (_monitorColumnString, out _monitorColumnInt))
					_monitorColumnInt = 0;

				OnPropertyChanged(nameof(FieldsAreValid));
			}
			get
			{
				return _monitorColumnString;
			}
		}

		public bool UseCustomDelimiter
		{
			get
			{
				// True only when the selected display name equals the custom entry from settings.
				return (string.Compare (Properties.Settings.Default.CustomDelimiter, _selectedDelimeter, StringComparison.InvariantCulture) == 0);
			}
		}

		public string SelectedDelimeter 
		{
			set
			{
				_selectedDelimeter = value;
				OnPropertyChanged("UseCustomDelimiter, FieldsAreValid");
			}
			get
			{
				return _selectedDelimeter;
			}
		}

		public bool FieldsAreValid
		{
			get
			{
				// The maximum actual entry string must be longer thant the MaximumImportInput value in the settings so that entering overly large numbers generates an error
				// by virtue of the fact that they cannot fit into an integer, which means that TryParse will fail and return zero, which is an invalid return

				// File must exist
				if (!File.Exists (_fileName))
					return false;

				// First data row must be greater than zero
				if (1 > _firstDataRowInt || Properties.Settings.Default.MaximumImportInput < _firstDataRowInt)
					return false;

				// Datetime column must be greater than zero
				if (1 > _dateTimeColumnInt || Properties.Settings.Default.MaximumImportInput < _dateTimeColumnInt)
					return false;

				// Value column must be greater than zero
				if (1 > _valueColumnInt || Properties.Settings.Default.MaximumImportInput < _valueColumnInt)
					return false;

				// units and monitor columns, where given, must be greater than zero
				if (!string.IsNullOrEmpty(_unitColumnString) && (1 > _unitColumnInt || Properties.Settings.Default.MaximumImportInput < _unitColumnInt))
					return false;

				// Example: "0" fails this check, while a blank field skips the check and becomes
				// null in ImportSettings.
				if (!string.IsNullOrEmpty(_monitorColumnString) && (1 > _monitorColumnInt || Properties.Settings.Default.MaximumImportInput < _monitorColumnInt))
					return false;

				// datetime and value columns must contain different values
				if (_dateTimeColumnInt == _valueColumnInt)
					return false;

				// if a custom delimiter is selected, the delimiter must not be empty
				if (UseCustomDelimiter && string.IsNullOrEmpty(CustomDelimiter))
					return false;

				// wow, all systems are go
				return true;

			}
		}

		#endregion

		private void OnImportCommand()
		{
			// Validity is checked again at execution; when it fails, the command does nothing and
			// sends no notification.
			if (FieldsAreValid)
			{
				// The launch notification is sent before the close notification.
				OnVMNotification(EventArgs.MessageAction.ImportWindowLaunchImportEngine);
				OnVMNotification(EventArgs.MessageAction.ImportEngineClose);
			}
		}

		public ImportDataPacket ImportSettings
		{
			get
			{
				// A new packet is built from the current fields on every read, and FieldsAreValid
				// is not checked here.
				ImportDataPacket returnMe = new ImportDataPacket
				{ 
					FileName = _fileName,
					FirstDataRow = _firstDataRowInt,
					DateTimeColumn = _dateTimeColumnInt,
					ValueColumn = _valueColumnInt,
					IgnoreDuplicates = IgnoreDuplicates,
					CalculateStatistics = CalculateStatistics
				};

				// Maps the selected display name to the real separator; the custom text is used as
				// typed and may be several characters long, and an unknown name throws.
				if (Properties.Settings.Default.CommaDelimiter == _selectedDelimeter)
					returnMe.Separator = ",";
				else if (Properties.Settings.Default.TabDelimiter == _selectedDelimeter)
					returnMe.Separator = "\t";
				else if (Properties.Settings.Default.CustomDelimiter == _selectedDelimeter)
					returnMe.Separator = CustomDelimiter;
				else
					throw new ArgumentOutOfRangeException("Delimiter");

				// The presence of text decides the outcome: blank text gives null, and otherwise
				// the parsed int is used, which is 0 for non-numeric text.
				if (!string.IsNullOrEmpty(_unitColumnString))
					returnMe.UnitsColumn = _unitColumnInt;
				else
					returnMe.UnitsColumn = null;

				if (!string.IsNullOrEmpty(_monitorColumnString))
					returnMe.MonitorColumn = _monitorColumnInt;
				else
					returnMe.MonitorColumn = null;
				
				
				return returnMe;
			}
		}
	}
}
