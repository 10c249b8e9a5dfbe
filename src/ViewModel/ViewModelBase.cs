/*
 * Base for view models: it raises PropertyChanged for data binding and a VMMessage event that
 * carries MessageEventArgs to the view, which acts on the message's Action. Each event is copied
 * to a local before the null check, so a handler removed in between does not cause a null call.
 * With no subscribers nothing is raised.
 */
namespace AlteNex.ViewModel
{
    using System.ComponentModel;

    using AlteNex.ViewModel.EventArgs;

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event MessageReceived VMMessage;

        /// <summary>
        ///     Raises PropertyChanged for each name in a comma-separated list; null means every property
        /// </summary>
        protected void OnPropertyChanged(string propertyNames)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }

            if (propertyNames == null)
            {
                handler(this, new PropertyChangedEventArgs(null));
                return;
            }

            // For example, "Readings, SelectedReading" raises two events, named Readings and
            // SelectedReading once the space is trimmed.
            foreach (string name in propertyNames.Split(','))
            {
                handler(this, new PropertyChangedEventArgs(name.Trim()));
            }
        }

        protected void OnVMNotification(MessageAction action)
        {
            OnVMNotification(new MessageEventArgs { Action = action });
        }

        protected void OnVMNotification(MessageEventArgs e)
        {
            MessageReceived handler = VMMessage;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
