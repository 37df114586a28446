/*
 * Wraps an action and an optional predicate as a WPF command, where CanExecute asks the predicate
 * or allows execution when there is none. The command never raises its own change event: handlers
 * are attached to CommandManager.RequerySuggested, so WPF re-queries CanExecute whenever it
 * suggests a requery.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SyreRex.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action<Object> execute;
        readonly Predicate<Object> canExecute;

        public DelegateCommand(Action<Object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<Object> execute, Predicate<Object> canExecute)
        {
            // A null action is rejected up front, so Execute never has to check it, while a null
            // predicate is allowed and means always executable.
            if (execute is null) { throw new ArgumentNullException("execute"); }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute is null ? true : canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// An exception thrown by the action is shown to the user, so a failing callback does not
        /// fail silently.
        /// </summary>
        public void Execute(object parameter)
        {
            try
            {
                execute(parameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Foutmelding", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
