/*
 * Base class for the windows. Once a window has loaded, it takes the DataContext as its view model
 * and subscribes OnMessageReceived to that view model's VMMessage event, so view models drive
 * windows through messages.
 */
using System.Windows;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.View
{
    public abstract class ViewBase : Window
    {
        protected abstract void OnMessageReceived(object sender, MessageEventArgs e);
        protected ViewModelBase MyVM { get; set; }

        protected ViewBase()
        {
            Loaded += ViewBase_Loaded;
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            MyVM = DataContext as ViewModelBase;
            if (MyVM != null)
                MyVM.VMMessage += OnMessageReceived;
        }
    }
}
