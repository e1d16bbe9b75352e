/*
 * Runs a command reached through a source property path when the bound object raises KeyDown with
 * exactly the configured key combination. The event name, source path and optional parameter
 * getter go to the base class, which does the wiring, and this type adds only the key filter.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    internal class KeyDownBindingWithCommandPath : EventBindingWithCommandPath<KeyEventArgs>
    {
        #region Constants

        private const string KeyDownEventName = "KeyDown";

        #endregion

        #region Fields

        private Keys mKeyData;

        #endregion

        #region Constructors

        public KeyDownBindingWithCommandPath(
            object objectWithEvent, 
            Keys keyData, 
            object sourceObject, 
            string sourcePropertyPathToCommand, 
            Func<object> commandParameterGetter = null)
            : base(
                objectWithEvent, 
                KeyDownEventName, 
                sourceObject, 
                sourcePropertyPathToCommand, 
                commandParameterGetter)
        {
            if (objectWithEvent == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => objectWithEvent));

            if (sourceObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourceObject));

            if (sourcePropertyPathToCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourcePropertyPathToCommand));

            mKeyData = keyData;
        }

        #endregion

        #region Overrides of EventBindingWithCommandPath<KeyEventArgs>

        protected override bool IsCommandToBeCalled(object sender, KeyEventArgs eventArgs)
        {
            // KeyData includes the modifier flags, so this equality test is exact. For example,
            // Keys.Control | Keys.S matches Ctrl+S but not Ctrl+Shift+S, and Keys.S alone does not
            // match Ctrl+S.
            return eventArgs.KeyData == mKeyData;
        }

        #endregion
    }
}
