using System;
using System.Windows.Input;

namespace DlaNexo_WPF.ViewModels.Commands
{
    /// <summary>
    /// ICommand that runs the given action with the command parameter; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> akcja;

        public RelayCommand(Action<object> akcja)
        {
            this.akcja = akcja;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            akcja(parameter);
        }
    }
}
