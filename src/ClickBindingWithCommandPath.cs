/*
 * Adds an enabled state to the event-to-command binding. Whenever the path resolves, the command
 * property changes or resolution fails, the current command is observed again, and each
 * CanExecuteChanged it raises writes CanExecute into the item's Enabled property by reflection.
 * Unsubscribing from the path also drops the command's handler, so a detached binding leaves
 * Enabled as it last was.
 */
using System;
using System.Reflection;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Runs the command at the source path on every click, and keeps the item's Enabled equal to
    /// the command's CanExecute, read again whenever the command raises CanExecuteChanged.
    /// </summary>
    internal class ClickBindingWithCommandPath : EventBindingWithCommandPath<EventArgs>
    {
        #region Constants

        private const string EnabledPropertyName = "Enabled";

        #endregion

        #region Fields

        private readonly PropertyInfo mEnabledPropertyInfo;

        /// <summary>
        /// Kept so that the handler is removed from the same command it was added to.
        /// </summary>
        private readonly EventHandler mCanExecuteChangedHandler;
        private ICommand mObservedCommand;

        #endregion

        #region Constructors

        public ClickBindingWithCommandPath(
            object objWithClickEvent,
            object source,
            string sourcePropertyPathToCommand,
            Func<object> commandParameterGetter,
            string eventName)
            : base(objWithClickEvent, eventName, source, sourcePropertyPathToCommand, commandParameterGetter)
        {
            // Looked up once here, so an item without an Enabled property fails when it is bound
            // rather than on the first update.
            mEnabledPropertyInfo = GetPropertyInfoOrThrow(
                objWithClickEvent,
                EnabledPropertyName,
                ExceptionTexts.CouldNotResolveTargetPropertyForBinding);
            mCanExecuteChangedHandler = (s, e) => UpdateEnabled();
        }

        #endregion

        #region Overrides

        protected override bool IsCommandToBeCalled(object sender, EventArgs eventArgs)
        {
            // Every click qualifies; the base class skips the call when there is no command.
            return true;
        }

        protected override void OnSourcePathFullyResolved()
        {
            base.OnSourcePathFullyResolved();
            // The base sets Command first, so it must run before ObserveCommand reads it.
            ObserveCommand();
        }

        protected override void OnSourcePropertyChanged()
        {
            base.OnSourcePropertyChanged();
            ObserveCommand();
        }

        /// <summary>
        /// Does not call the base, whose version is empty. Command is already null here, because
        /// RefreshBinding unsubscribes before it resolves.
        /// </summary>
        protected override void OnSourcePathCouldNotBeFullyResolved()
        {
            // There is no command, so the item is disabled
            ObserveCommand();
        }

        protected override void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
            base.OnSourcePathObjectChangeNotificationsUnsubscribed();
            StopObservingCommand();
        }

        #endregion

        #region Private methods

        private void ObserveCommand()
        {
            // Drops the previous command's handler first, so a replaced command can no longer
            // change Enabled.
            StopObservingCommand();

            mObservedCommand = Command;
            if (mObservedCommand != null)
                mObservedCommand.CanExecuteChanged += mCanExecuteChangedHandler;

            UpdateEnabled();
        }

        private void StopObservingCommand()
        {
            if (mObservedCommand != null)
                mObservedCommand.CanExecuteChanged -= mCanExecuteChangedHandler;

            mObservedCommand = null;
        }

        private void UpdateEnabled()
        {
            // CanExecute is read with the current parameter each time. No command yields false: a
            // path whose intermediate object is null disables the item.
            var canExecute = Command != null && Command.CanExecute(GetCommandParameter());
            mEnabledPropertyInfo.SetValue(ObjectWithEvent, canExecute, null);
        }

        #endregion
    }
}
