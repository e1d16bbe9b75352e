/*
 * Command contract pairing an execute action with a CanExecute test and an event to recheck it.
 */
using System;

namespace Vector.WinFormsMvvm {
    public interface ICommand
    {
        #region Methods

        bool CanExecute(Object parameter);
        void Execute(Object parameter);

        #endregion

        #region Events

        event EventHandler CanExecuteChanged;

        #endregion
    }
}
