/*
 * ICommand that forwards CanExecute and Execute to the two delegates given at construction, as the
 * view model's commands use it.
 */
using System;
using System.Windows.Input;

namespace Beldevex.Designer.MediaExplorer.model
{
    public class RelayCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public RelayCommand(Predicate<object> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        /// <summary>
        /// Subscribing hooks CommandManager.RequerySuggested, so WPF asks CanExecute again whenever
        /// it suggests a requery, such as after input or focus changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
