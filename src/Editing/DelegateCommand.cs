/*
 * Adapts plain delegates to WPF's ICommand. Execute runs the stored action and CanExecute asks an
 * optional predicate. CanExecuteChanged passes handlers straight to
 * CommandManager.RequerySuggested, so WPF's own command requery raises it and neither class raises
 * it itself.
 */
using System;
using System.Windows.Input;

namespace Sytazo.Windows.MathEditor.Editing
{
    internal class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        /// <summary>
        /// Optional predicate; when it is null, CanExecute returns true.
        /// </summary>
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action execute)
            : this(execute, null)
        { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this._executeMethod = execute;
            this._canExecuteMethod = canExecute;
        }

        public void Execute(object parameter)
        {
            // The command parameter is ignored; only the parameterless action runs.
            this._executeMethod();
        }

        public bool CanExecute(object parameter)
        {
            if (this._canExecuteMethod == null)
            {
                return true;
            }

            return this._canExecuteMethod();
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }

    /// <summary>
    /// Wraps an action that takes the command parameter, which may be null; the command can always
    /// execute.
    /// </summary>
    internal class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this._executeMethod = execute;
        }

        public void Execute(object parameter)
        {
            // The object parameter is cast directly to T, so a parameter of any other type throws
            // InvalidCastException.
            this._executeMethod((T) parameter);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }
}
