/*
 * Lists the readings that the database reports as missing statistics and lets the user calculate
 * and store them one row at a time or all at once. Each row's State moves from Undefined to
 * Calculated to Persisted, and saving an Undefined row calculates it first. Every database call
 * uses its own short-lived model. Failures are caught and turned into window messages instead of
 * exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlteNex.Model;
using AlteNex.Properties;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.ViewModel
{
	public class Statistics : ViewModelBase
	{
		public ObservableCollection<StatisticsRow> Rows { get; private set; }

		public StatisticsRow SelectedRow { get; set; }

		public ICommand CalculateCommand { get; private set; }
		public ICommand SaveCommand { get; private set; }
		public ICommand SaveAllCommand { get; private set; }
		public ICommand CloseCommand { get; private set; }

		public Statistics()
		{
			CalculateCommand = new RelayCommand(OnCalculate);
			SaveCommand = new RelayCommand(OnSave);
			SaveAllCommand = new RelayCommand(OnSaveAll);
			CloseCommand = new RelayCommand(() => OnVMNotification(MessageAction.StatsWindowClose));

			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				// Loaded once at construction; rows saved later stay in the list, marked
				// Persisted, and are not removed.
				Rows = new ObservableCollection<StatisticsRow>(database.ReadReadingsMissingStatistics().Select(r => new StatisticsRow(r)));
			}
		}

		private void OnCalculate()
		{
			if (SelectedRow != null)
				Calculate(SelectedRow);
		}

		private void OnSave()
		{
			if (SelectedRow != null)
				Save(SelectedRow);
		}

		private void OnSaveAll()
		{
			OnVMNotification(MessageAction.AllWindowsLongRunningOperationStart);
			// Persisted rows are skipped, so a second Save All after a partial failure carries on
			// with the rest; Calculated rows are saved without being recalculated.
			foreach (StatisticsRow row in Rows.Where(r => r.State != RowState.Persisted))
			{
				// Stops at the first failure, which has already sent its own message; End is then
				// sent in place of SaveAllComplete.
				if (!Save(row))
				{
					OnVMNotification(MessageAction.AllWindowsLongRunningOperationEnd);
					return;
				}
			}

			OnVMNotification(MessageAction.StatsWindowSaveAllComplete);
		}

		private bool Calculate(StatisticsRow row)
		{
			try
			{
				using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
				{
					// NoDaysForAvg from the settings is passed as the number of days. The results
					// are written into the reading itself, so a later Save stores them.
					database.CalculateStatistics(row.Reading.ReadingId, Settings.Default.NoDaysForAvg,
						out int noEntries, out double? average, out double? standardDeviation);
					row.Reading.NoReadingsForAverage = noEntries;
					row.Reading.Average = average;
					row.Reading.StandardDeviation = standardDeviation;
				}
			}
			catch (Exception)
			{
				// Any exception leaves the row's state and values unchanged, so an Undefined row
				// stays Undefined and Save will try to calculate it again.
				OnVMNotification(MessageAction.StatsWindowCalculationFailure);
				return false;
			}

			row.State = RowState.Calculated;
			return true;
		}

		/// <summary>
		/// Stores the row's statistics, calculating them first where that has not been done
		/// </summary>
		private bool Save(StatisticsRow row)
		{
			// A Calculated row keeps its values and is not recalculated; a failed calculation has
			// already sent its own message, so none is added here.
			if (row.State == RowState.Undefined && !Calculate(row))
				return false;

			bool saved;
			try
			{
				using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
				{
					saved = database.CreateStatistics(row.Reading.ReadingId, row.Reading.NoReadingsForAverage,
						row.Reading.Average, row.Reading.StandardDeviation);
				}
			}
			catch (Exception)
			{
				// An exception and a false return are treated alike, both ending in the
				// persist-failure message.
				saved = false;
			}

			if (!saved)
			{
				OnVMNotification(MessageAction.StatsWindowPersistFail);
				return false;
			}

			row.State = RowState.Persisted;
			return true;
		}
	}
}
