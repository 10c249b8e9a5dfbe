/*
 * Backs the About window: it exposes the version number and license text from application settings
 * and a close command that raises a notification.
 */
using System;
using System.Windows.Input;
using AlteNex.Model;

namespace AlteNex.ViewModel
{
    public class About : ViewModelBase
    {
		public ICommand CloseCommand { get; private set; }
      
        public About()
        {
			CloseCommand = new RelayCommand(OnClose);
		}
        
		private void OnClose()
        {
            // Sends AboutWindowClose through the notification mechanism for the view to act on;
            // nothing is closed here.
            OnVMNotification(EventArgs.MessageAction.AboutWindowClose);
        }

        public static string VersionNumber
		{
			get
			{
				return Properties.Settings.Default.ApplicationVersionNumber;
			}
		}


		public static string LicenseText
		{
			get
			{
				return Properties.Settings.Default.ApplicationLicenseText;
			}
		}
    }
}
