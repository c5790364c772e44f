using System;
using System.Windows.Input;

namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// An MVVM command: runs an action, tells whether it may run, and raises CanExecuteChanged
    /// when ChangeCanExecute is called.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public Command(Action execute) : this(o => execute())
        {
        }

        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
        {
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A command whose parameter is handed to the action as T; a null parameter gives default(T).
    /// </summary>
    public class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute(o is T t ? t : default))
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute)
            : base(o => execute(o is T t ? t : default), o => canExecute(o is T t ? t : default))
        {
        }
    }
}
