/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction. Without a
 * predicate the command is always executable, and bound controls learn of a changed answer only
 * when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace BlitzFramework.Command
{
    /// <summary>
    /// A command that calls the given methods.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }

        /// <summary>
        /// Call this after any state the predicate reads has changed; the event is not tied to the
        /// command manager's automatic requery, so nothing else raises it.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
