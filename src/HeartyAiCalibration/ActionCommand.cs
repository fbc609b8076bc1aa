/*
 * Wraps a parameterless delegate as an ICommand that is always executable; Execute ignores its
 * parameter and simply runs the delegate.
 */
using System;
using System.Windows.Input;

namespace HeartyAiCalibration
{
    public class ActionCommand : ICommand
    {
        private readonly Action _action;

        public ActionCommand(Action action)
        {
            _action = action;
        }

        /// <summary>
        /// Handlers are dropped on subscribe, since CanExecute never changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public void Execute(object parameter)
        {
            _action();
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }


    }
}
