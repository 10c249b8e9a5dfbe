using AlteNex.Model;
using AlteNex.Properties;
using AlteNex.ViewModel.EventArgs;
using RoyT.TimePicker;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;

namespace AlteNex.ViewModel
{
	public class ReadingDetails : ViewModelBase
	{
		#region Instance Variables

		int? _readingId = null;
		double _readingValue;
		double? _readingAverage = null;
		bool _calculateStatistics = true;

		#endregion Instance Variables

		#region Properties

		public ReadOnlyCollection<string> PossibleUnits { get; private set; }

		public string SelectedUnits { get; set; }

		public ReadOnlyCollection<string> PossibleMonitors { get; private set; }

		public string SelectedMonitor { get; set; }

		public ICommand CloseCommand { get; set; }

		public ICommand SaveCommand { get; set; }

		public ICommand AddMonitorCommand { get; set; }

		public ICommand DeleteCommand { get; set; }

		public DateTime ReadingDate { get; set; }

		public DateTime MinimumReadingTime { get; set; }

		public DateTime MaximumReadingTime { get; set; }

		public ICommand SetUnitAsDefaultCommand { get; set; }

		public ICommand RemoveUnitAsDefaultCommand { get; set; }

		public ICommand SetMonitorAsDefaultCommand { get; set; }

		public ICommand RemoveMonitorAsDefaultCommand { get; set; }

		public double MinimumReadingValue { get; private set; }

		public double MaximumReadingValue { get; private set; }

		private AnalogueTime _readingTime;

		public bool OnCanDelete
		{
			get
			{
				return _readingId.HasValue;
			}
		}

		#endregion Properties

		#region Constructor

		public ReadingDetails()
		{
			// Wire up UI command handlers in the constructor for the DetailsWindow
			CloseCommand = new RelayCommand(this.OnClose);
			SaveCommand = new RelayCommand(this.OnSave);
			AddMonitorCommand = new RelayCommand(this.OnShowAddMonitor);
			DeleteCommand = new RelayCommand(this.OnDelete);
			SetUnitAsDefaultCommand = new RelayCommand(this.OnSetDefaultUnit);
			RemoveUnitAsDefaultCommand = new RelayCommand(this.OnWipeDefaultUnit);
			SetMonitorAsDefaultCommand = new RelayCommand(this.OnSetDefaultMonitor);
			RemoveMonitorAsDefaultCommand = new RelayCommand(this.OnWipeDefaultMonitor);

			// Set up data elements which don't require access to the lists and don't raise
			// errors if empty
			ReadingDate = DateTime.Now;
			_readingTime = Helpers.DateTimeToAnalogueTime(ReadingDate);
			MinimumReadingTime = Settings.Default.MinimumEntryTime;
			MaximumReadingTime = Settings.Default.MaximumEntryTime;
			MinimumReadingValue = Settings.Default.MinimumEntryValue;
			MaximumReadingValue = Settings.Default.MaximumEntryValue;
		}

		private static bool DateIsValid(DateTime timeToCheck)
		{
			Boolean Result = true;

			if (timeToCheck.Ticks < Settings.Default.MinimumEntryTime.Ticks)
			{
				Result = false;
			}
			
			if (timeToCheck.Ticks > Settings.Default.MaximumEntryTime.Ticks)
			{
				Result = false;
			}
			return Result;
		}

		#endregion Constructor

        #region UI events

        private void OnDelete()
		{
			if (OnCanDelete)
			{
				// Delete the database entity
				using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
				{
					bool result = database.DeleteDatabaseEntry(_readingId.Value.ToString(CultureInfo.InvariantCulture));
					if (result)
					{
						OnVMNotification(MessageAction.DetailsWindowDeleteSuccess);
					}
					else
					{
						OnVMNotification(MessageAction.DetailsWindowDeleteFail);
					}
				}
			}
		}

        /// <summary>
        /// This is the UI getter for the _readingId member
        /// </summary>
		public string ReadingId
		{
			get { return _readingId.ToString(); }
		}

        /// <summary>
        /// The reading value as shown in the UI, using the invariant culture
        /// </summary>
		public string ReadingValue
		{
			get { return _readingValue.ToString(CultureInfo.InvariantCulture); }
			set { _readingValue = Double.Parse(value, CultureInfo.InvariantCulture); }
		}

        /// <summary>
        /// Should the UI view the _calculateStatistics bool as true or false
        /// </summary>
		public bool HasAverage
		{
			get { return _calculateStatistics; }
			set { _calculateStatistics = value; }
		}

        /// <summary>
        /// Gets/sets the analogue time representing the time of this reading
        /// </summary>
		[System.CLSCompliant(false)]
		public AnalogueTime ReadingTime
		{
			get
			{
				return _readingTime;
			}
			set
			{
				_readingTime = value;
				OnPropertyChanged(null);
			}
		}

		/// <summary>
		/// The time of the reading as a short time string
		/// </summary>
		public string DisplayTime
		{
			get
			{
				return Helpers.AnalogueTimeToDateTime(_readingTime).ToShortTimeString();
			}
		}

		public bool ReadingIsAM
		{
			get
			{
				return Helpers.TimeIsInMorning(Helpers.AnalogueTimeToDateTime(_readingTime));
			}
			set
			{
				if (value)
					_readingTime = new AnalogueTime(_readingTime.Hour, _readingTime.Minute, Meridiem.AM);
				OnPropertyChanged(null);
			}
		}

		public bool ReadingIsPM
		{
			get
			{
				return !Helpers.TimeIsInMorning(Helpers.AnalogueTimeToDateTime(_readingTime));
			}
			set
			{
				if (value)
					_readingTime = new AnalogueTime(_readingTime.Hour, _readingTime.Minute, Meridiem.PM);
				OnPropertyChanged(null);
			}
		}

        private void OnShowAddMonitor()
		{
			OnVMNotification(MessageAction.DetailsWindowAddMonitor);
		}

		private void OnSave()
		{
			// Get the current average creation settings - and if we have decided to create one, lock the existing setting in
			int? no_of_days_average = null;

			// CalculateStatistics
			// is one of the properties of this ViewModel element just an option selectable from the UI
			// to calculate statistics or not.
			if (_calculateStatistics)
				no_of_days_average = Settings.Default.NoDaysForAvg;

            // Set up a new local date/time value and check that against our max and min permitted local values
            DateTime newDateTime = new DateTime(ReadingDate.Year, ReadingDate.Month, ReadingDate.Day,
				Helpers.AnalogueTimeToDateTime(_readingTime).Hour, Helpers.AnalogueTimeToDateTime(_readingTime).Minute, 0);
			if (!DateIsValid(newDateTime))
			{
				OnVMNotification(MessageAction.DetailsWindowInvalidDateTime);
				return;
			}

            // Now do the insert or update
            bool writeResult;
			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				if (_readingId == null)
				{
					writeResult = database.CreateDatabaseEntry(newDateTime, _readingValue, SelectedUnits, SelectedMonitor, no_of_days_average);
				}
				else
				{
					writeResult = database.UpdateDatabaseEntry(ReadingId, newDateTime, _readingValue, SelectedUnits, SelectedMonitor, no_of_days_average);
				}
			}
			if (writeResult)
			{
				OnVMNotification(MessageAction.DetailsWindowSaveSuccess);
			}
			else
			{
				OnVMNotification(MessageAction.DetailsWindowSaveFail);
			}
		}

		private void OnClose()
		{
			OnVMNotification(MessageAction.DetailsWindowClose);
		}

		#endregion UI events

		#region functions

		/// <summary>
		/// Load the lists of units and monitors and, when editing, the existing reading
		/// </summary>
		/// <param name="proposedReadingId"></param>
		public void Initialize(string proposedReadingId = null)
		{
			// Read readingID if valid
			int tempRecordid = -1;
			if ((proposedReadingId != null) && (!string.IsNullOrEmpty(proposedReadingId)) && (int.TryParse(proposedReadingId, out tempRecordid)))
			{
				_readingId = tempRecordid;
				_calculateStatistics = _readingAverage.HasValue;
			}
			using(IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
                    ReadingDetailsParameters reading_details = database.ReadReadingDetails(proposedReadingId);
                    if (null != reading_details && null != reading_details.CurrentMonitors)
                    {
                        List<String> tempList = new List<String>();
                        foreach (String monitor in reading_details.CurrentMonitors) { tempList.Add(monitor); }
                        PossibleMonitors = new ReadOnlyCollection<String>(tempList);
                        if ((1 < PossibleMonitors.Count) && (null == _readingId)) // if we have more than one monitor, but aren't currently editing a reading, provide a default of the default monitor. this will be subject to later change
                        {
                            SelectedMonitor = PrineviaGlobal.UserPreferences.DefaultMonitor;
                        }
                    }
                    
                    if (null != reading_details && null != reading_details.CurrentUnits)
                    {
                        List<String> tempList = new List<String>();
                        foreach (String item in reading_details.CurrentUnits) { tempList.Add(item); }
                        PossibleUnits = new ReadOnlyCollection<string>(tempList);
                        if (null == _readingId && PossibleUnits.Count > 1)                        {

                            SelectedUnits = PrineviaGlobal.UserPreferences.DefaultUnits;
                            if (string.IsNullOrEmpty(SelectedUnits))
                                SelectedUnits = PossibleUnits[0];
                        }
                    }
               
                
                // Now sometimes we are only editing an existing reading
				if ((null != _readingId) && null != reading_details && reading_details.Reading != null)
				{
					ReadingDate = reading_details.Reading.ReadingDate;
					_readingTime = Helpers.DateTimeToAnalogueTime(reading_details.Reading.ReadingTime);
					_readingValue = reading_details.Reading.Value;
					SelectedUnits = reading_details.Reading.Units;
					SelectedMonitor = reading_details.Reading.Monitor;
					_readingAverage = reading_details.Reading.Average; // We want to keep this for checking we don't overwrite an existing "average" into null
					HasAverage = reading_details.Reading.Average.HasValue;
				}
            
			}
			OnPropertyChanged(null);
		}

		public void UpdateLists()
		{
			Initialize();
		}

		#endregion functions

		#region Command Handlers

		private void OnWipeDefaultUnit()
		{
			PrineviaGlobal.UserPreferences.DefaultUnits = String.Empty;
		}

		private void OnSetDefaultUnit()
		{
			if (!String.IsNullOrWhiteSpace(SelectedUnits))
				PrineviaGlobal.UserPreferences.DefaultUnits = SelectedUnits;
		}

		private void OnWipeDefaultMonitor()
		{
			PrineviaGlobal.UserPreferences.DefaultMonitor = String.Empty;
		}

		private void OnSetDefaultMonitor()
		{
			if (!String.IsNullOrWhiteSpace(SelectedMonitor))
				PrineviaGlobal.UserPreferences.DefaultMonitor = SelectedMonitor;
		}

		#endregion Command Handlers
	}
}
