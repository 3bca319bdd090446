using System;
using System.Windows.Input;

namespace DpackCollector.Models.Commands
{
    /// <summary>
    /// A command that runs a delegate. The optional predicate comes first; without it the command can
    /// always run. Buttons bound to it are re-queried whenever WPF suggests it (input, focus), so they
    /// enable as the values the predicate reads change.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }

        public RelayCommand(Predicate<object> canExecute, Action<object> execute) : base(canExecute, execute)
        {
        }
    }

    /// <summary>
    /// The typed form of <see cref="RelayCommand"/>: the command parameter is passed on as T.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Predicate<T> _canExecute;
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute) : this(null, execute)
        {
        }

        public RelayCommand(Predicate<T> canExecute, Action<T> execute)
        {
            if (execute == null) { throw new ArgumentNullException("execute"); }
            _canExecute = canExecute;
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
