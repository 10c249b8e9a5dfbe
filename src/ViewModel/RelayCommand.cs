/*
 * Wraps a parameterless delegate as an ICommand that can always run: Execute ignores its
 * parameter, and CanExecuteChanged never fires because its handlers are discarded.
 */
namespace AlteNex.ViewModel
{
    using System;
    using System.Windows.Input;

    using AlteNex.ViewModel.Delegates;

    public class RelayCommand : ICommand
    {
        private readonly VoidVoid execute;

        public RelayCommand(VoidVoid execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
