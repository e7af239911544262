// Stands in for Prism's DelegateCommand, with only the members that Logversation calls.
namespace Prism.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Both commands ignore CanExecuteChanged subscriptions, unlike Prism, whose
    /// RaiseCanExecuteChanged calls the added handlers.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action ExecuteMethod;

        public DelegateCommand(Action executeMethod)
        {
            ExecuteMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ExecuteMethod();
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> ExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            ExecuteMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ExecuteMethod((T)parameter);
        }
    }
}
