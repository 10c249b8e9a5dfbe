using AlteNex.Model;

namespace AlteNex.ViewModel
{
	/// <summary>
	/// A reading listed in the statistics window, with the state of its statistics
	/// </summary>
	public class StatisticsRow : ViewModelBase
	{
		private RowState _state;

		public StatisticsRow(DatabaseEntry reading)
		{
			Reading = reading;
		}

		public DatabaseEntry Reading { get; private set; }

		public RowState State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
				OnPropertyChanged(null);
			}
		}
	}
}
