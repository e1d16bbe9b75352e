/*
 * Binds a KeyUp event to a command and filters on the exact key combination. Path tracking,
 * subscription and execution all come from the generic event binding.
 */
using System;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Runs the bound command on KeyUp only when the full key data, modifiers included, equals
    /// the configured value.
    /// </summary>
    internal class KeyUpBindingWithCommandPath : EventBindingWithCommandPath<KeyEventArgs>
    {
        #region Constants

        private const string KeyUpEventName = "KeyUp";

        #endregion

        #region Fields

        private readonly Keys mKeyData;

        #endregion

        #region Constructors

        public KeyUpBindingWithCommandPath(
            object objectWithEvent,
            Keys keyData,
            object sourceObject,
            string sourcePropertyPathToCommand,
            Func<object> commandParameterGetter = null)
            : base(objectWithEvent, KeyUpEventName, sourceObject, sourcePropertyPathToCommand, commandParameterGetter)
        {
            mKeyData = keyData;
        }

        #endregion

        #region Overrides of EventBindingWithCommandPath<KeyEventArgs>

        protected override bool IsCommandToBeCalled(object sender, KeyEventArgs eventArgs)
        {
            // KeyData includes the modifiers. With F5 configured, Control+F5 gives F5|Control,
            // which does not match, while a bare F5 does.
            return eventArgs.KeyData == mKeyData;
        }

        #endregion
    }
}
