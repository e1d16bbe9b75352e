/*
 * Wraps delegates as an ICommand: Execute runs the action and then asks CommandManager to requery
 * on the next idle, while CanExecuteChanged subscriptions are passed straight to
 * CommandManager.RequerySuggested instead of being kept on this instance.
 */
using System;
using System.Linq.Expressions;

namespace Vector.WinFormsMvvm {
    public class RelayCommand : ICommand {
        private Action<object> mExecuteHandler;
        private Predicate<object> mCanExecuteHandler;
        public RelayCommand(Action<object> execute) {
            if (execute == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => execute));

            mExecuteHandler = execute;
            // Without a predicate, CanExecute returns true for every parameter, null included.
            mCanExecuteHandler = (parameter) => true;
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute) {
            if (execute == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => execute));

            if (canExecute == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => canExecute));

            mExecuteHandler = execute;
            mCanExecuteHandler = canExecute;
        }

        public bool CanExecute(object parameter) {
            return mCanExecuteHandler.Invoke(parameter);
        }

        public void Execute(object parameter) {
            mExecuteHandler.Invoke(parameter);
            // This runs only after the action returns, so an action that throws schedules no
            // requery.
            CommandManager.SetRequeryOnNextIdle();
        }

        /// <summary>
        /// Handlers live on the static CommandManager.RequerySuggested, so this instance holds no
        /// handler list, and removing one needs the same delegate that was added.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            add {
                CommandManager.RequerySuggested += value;
            }
            remove {
                CommandManager.RequerySuggested -= value;
            }
        }

    }
}
