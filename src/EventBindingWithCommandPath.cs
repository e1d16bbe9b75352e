using System;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Runs the command found at the source path when the named event of an object fires and
    /// <see cref="IsCommandToBeCalled"/> agrees. The event is listened to only while the path
    /// resolves; with no command at the path an event does nothing.
    /// </summary>
    internal abstract class EventBindingWithCommandPath<TEventArgs> : SourcePathBindingBase
        where TEventArgs : EventArgs
    {
        #region Constants

        private const string DisposedEventName = "Disposed";

        #endregion

        #region Fields

        private readonly string mEventName;
        private readonly Func<object> mCommandParameterGetter;

        /// <summary>
        /// Of the event's own delegate type, kept so that unsubscribing removes this very instance.
        /// </summary>
        private readonly Delegate mEventHandler;

        #endregion

        #region Constructors

        protected EventBindingWithCommandPath(
            object objectWithEvent,
            string eventName,
            object sourceObject,
            string sourcePropertyPathToCommand,
            Func<object> commandParameterGetter = null)
            : base(sourceObject, sourcePropertyPathToCommand)
        {
            if (objectWithEvent == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objectWithEvent));

            if (eventName == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => eventName));

            var eventInfo = PropertyChangedHelper.GetClosestEventInfo(objectWithEvent, eventName);
            if (eventInfo == null)
                throw new ArgumentException(ExceptionTexts.EventMissing, NameOfHelper.GetNameOf(() => eventName));

            ObjectWithEvent = objectWithEvent;
            mEventName = eventName;
            mCommandParameterGetter = commandParameterGetter ?? (() => null);

            // (object, TEventArgs) binds to any handler type whose arguments derive from TEventArgs,
            // such as EventHandler, KeyEventHandler or ItemClickEventHandler.
            var eventHandlerDispatcher = new Action<object, TEventArgs>(OnEventRaised);
            mEventHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, eventHandlerDispatcher.Method);

            // If the object with the event is disposed then release the binding
            TrySubscribeEvent(ObjectWithEvent, DisposedEventName, (EventHandler)((s, e) => DetachBinding()));
        }

        #endregion

        #region Properties

        protected object ObjectWithEvent { get; private set; }

        /// <summary>
        /// The command read from the source path; null while there is none.
        /// </summary>
        protected ICommand Command { get; private set; }

        #endregion

        #region Protected methods

        protected object GetCommandParameter()
        {
            return mCommandParameterGetter();
        }

        #endregion

        #region Abstract members

        protected abstract bool IsCommandToBeCalled(object sender, TEventArgs eventArgs);

        #endregion

        #region Overrides of SourcePathBindingBase

        protected override void OnSourcePathFullyResolved()
        {
            TrySubscribeEvent(ObjectWithEvent, mEventName, mEventHandler);
            Command = GetSourcePathValue() as ICommand;
        }

        protected override void OnSourcePropertyChanged()
        {
            Command = GetSourcePathValue() as ICommand;
        }

        protected override void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
            TryUnsubscribeEvent(ObjectWithEvent, mEventName, mEventHandler);
            Command = null;
        }

        #endregion

        #region Event handling

        private void OnEventRaised(object sender, TEventArgs eventArgs)
        {
            if (Command != null && IsCommandToBeCalled(sender, eventArgs))
            {
                CommandHelpers.ExecuteCommandIfCanExecuteTrue(Command, mCommandParameterGetter);
            }
        }

        #endregion
    }
}
