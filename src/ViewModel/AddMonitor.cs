/*
 * Backs the add-monitor dialog: the constructor reads the monitor name length limit from the
 * database, and Save validates the proposed name, creates the monitor and signals each outcome
 * through a notification.
 */
using System;
using System.Windows.Input;

namespace AlteNex.ViewModel
{
	public class AddMonitor : ViewModelBase
    {
		public ICommand SaveCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }
		public string ProposedName { get; set; }
		public int MaxFieldLength { get; private set; }

		public AddMonitor()
        {
			SaveCommand = new RelayCommand(OnSave);
			CancelCommand = new RelayCommand(OnCancel);
			// The database model is disposed before the constructor returns; OnSave creates its
			// own fresh one.
			using(Model.IPrineviaDatabase database = Model.PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				MaxFieldLength = database.ReadMonitorFieldSize();
			}
        }

		private void OnCancel()
		{
			OnVMNotification(EventArgs.MessageAction.AddMonitorClose);
		}

		private void OnSave()
        {
			using (Model.IPrineviaDatabase database = Model.PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				if (string.IsNullOrEmpty(ProposedName))
				{
					OnVMNotification(EventArgs.MessageAction.AddMonitorEmptyString);
					return;
				}

				// Names containing a single or double quote are rejected before any database
				// lookup.
				if (ProposedName.Contains("'") || ProposedName.Contains("\""))
				{
					OnVMNotification(EventArgs.MessageAction.AddMonitorInvalidValues);
					return;
				}

				// A non-empty id means the name is already taken. The name is then cleared, and
				// PropertyChanged is raised by hand because the auto-property raises nothing.
				if (!(string.IsNullOrEmpty(database.ReadMonitorId(ProposedName)))) // A monitor with the same name already exists
				{
					OnVMNotification(EventArgs.MessageAction.AddMonitorDuplicate);
					ProposedName = string.Empty;
					OnPropertyChanged("ProposedName");
					return;
				}

				// The close notification is sent only after the monitor has been created; every
				// failed check returns early and leaves the dialog open.
				database.CreateMonitor(ProposedName);

				OnVMNotification(EventArgs.MessageAction.AddMonitorClose);
			}
        }
    }
}
