using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// The command within the source is called in case an object is dropped at <see cref="Control"/>.
    /// </summary>
    internal class ObjectsDropBindingWithCommandPath : SourcePathBindingBase
    {
        #region Constants

        /// <summary>
        /// These names are passed to TrySubscribeEvent and TryUnsubscribeEvent as strings, so
        /// renaming an event on the target or provider is not caught at compile time.
        /// </summary>
        private const string DisposedEventName = "Disposed";
        private const string DragEnterEventName = "DragEnter";
        private const string DragOverEventName = "DragOver";
        private const string DragDropEventName = "DragDrop";

        // Shift, Ctrl and Alt bits of the drag event key state
        private const int AllDragAndDropKeyStates =
            (int)(DragAndDropKeyStates.ShiftKey | DragAndDropKeyStates.CtrlKey | DragAndDropKeyStates.AltKey);

        #endregion

        #region Fields

        private readonly Control mDropTarget;

        /// <summary>
        /// Applied to the drag event arguments only when the drop would be accepted; otherwise the
        /// effect stays none, as the shared AggregatedDropBindingEffectInitializer set it.
        /// </summary>
        private readonly DragDropEffects mDragAndDropEffect;
        private readonly DragAndDropKeyStates mKeyStates;
        private ICommand mCommand;

        /// <summary>
        /// The delegates are created once and kept so that unsubscribing passes the very instances
        /// that were subscribed; new instances would leave the old handlers attached.
        /// </summary>
        private readonly Delegate mDragEnterOrDragOverEventHandler;
        private readonly Delegate mDragDropEventHandler;

        private readonly IValueConverter mDropObjectConverter;
        private readonly Func<object> mDropObjectConverterParameterGetter;

        /// <summary>
        /// Either the supplied drop event provider or the target control itself; all drag events
        /// are looked up on this object by name.
        /// </summary>
        private readonly object mDropEventProvider;

        #endregion

        #region Constructors

        internal ObjectsDropBindingWithCommandPath(
            Control dropTargetControl,
            DragDropEffects dragAndDropEffect, 
            DragAndDropKeyStates keyStates,
            object sourceObject,
            string sourcePropertyPathToCommand,
            IValueConverter dropObjectConverter,
            Func<object> converterParameterGetter,
            IDropEventProvider optionalDropEventProvider = null) 
            : base(sourceObject, sourcePropertyPathToCommand)
        {
            if (dropTargetControl == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => dropTargetControl));

            if (sourceObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourceObject));

            if (sourcePropertyPathToCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourcePropertyPathToCommand));

            if (dropObjectConverter == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropObjectConverter));

            mDropTarget = dropTargetControl;

            mDragAndDropEffect = dragAndDropEffect;
            mKeyStates = keyStates;

            mDropObjectConverter = dropObjectConverter;
            // A missing parameter getter is replaced by one returning null, so the handlers can
            // always call it without a null check.
            mDropObjectConverterParameterGetter = converterParameterGetter ?? (() => null);

            mDragEnterOrDragOverEventHandler = new DragEventHandler(OnDragEnterOrDragOverEventRaised);
            mDragDropEventHandler = new DragEventHandler(OnDragDropEventRaised);

            mDropEventProvider = optionalDropEventProvider ?? (object)dropTargetControl;

            SubscribeToTargetDisposedEventIfApplicable();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Detaches drag handling whenever the source path stops resolving and clears the command,
        /// so a stale command from an old path is never executed.
        /// </summary>
        protected override void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
            TryUnsubscribeEvent(mDropEventProvider, DragEnterEventName, mDragEnterOrDragOverEventHandler);
            TryUnsubscribeEvent(mDropEventProvider, DragOverEventName, mDragEnterOrDragOverEventHandler);
            TryUnsubscribeEvent(mDropEventProvider, DragDropEventName, mDragDropEventHandler);

            mCommand = null;
        }

        /// <summary>
        /// Subscribes first and reads the command afterwards; until the command is read the
        /// handlers see null and accept nothing.
        /// </summary>
        protected override void OnSourcePathFullyResolved()
        {
            TrySubscribeEvent(mDropEventProvider, DragEnterEventName, mDragEnterOrDragOverEventHandler);
            TrySubscribeEvent(mDropEventProvider, DragOverEventName, mDragEnterOrDragOverEventHandler);
            TrySubscribeEvent(mDropEventProvider, DragDropEventName, mDragDropEventHandler);

            mCommand = GetSourcePathValue() as ICommand;
        }

        /// <summary>
        /// The command property may be replaced on the source; re-reading keeps the cached command
        /// current.
        /// </summary>
        protected override void OnSourcePropertyChanged()
        {
            mCommand = GetSourcePathValue() as ICommand;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Called for both DragEnter and DragOver, so acceptance is re-evaluated while keys change
        /// during the drag. The converter is called on every event; it must return null for data it
        /// cannot handle.
        /// </summary>
        private void OnDragEnterOrDragOverEventRaised(object sender, DragEventArgs eventArgs)
        {
            // Convert drop object
            var convertedDropObject = mDropObjectConverter.Convert(eventArgs.Data, null, mDropObjectConverterParameterGetter(), null);

            // Get current drag and drop key states
            var currentKeyStates = (DragAndDropKeyStates)(eventArgs.KeyState & AllDragAndDropKeyStates);

            // Check for command availability
            if (convertedDropObject != null && mCommand != null)
            {
                // Check for expected key states
                if (mKeyStates == DragAndDropKeyStates.Irrelevant || mKeyStates == currentKeyStates)
                {
                    // Check if we can execute the command with the converted argument
                    if (mCommand.CanExecute(convertedDropObject))
                    {
                        // Only here does the drop become allowed; a null converted object, missing
                        // command, key mismatch or failing CanExecute leaves the effect unchanged.
                        eventArgs.Effect = mDragAndDropEffect;
                    }
                }
            }
        }

        /// <summary>
        /// The command is checked again inside the posted call because it may change or be cleared
        /// before the posted action runs.
        /// </summary>
        private void OnDragDropEventRaised(object sender, DragEventArgs eventArgs)
        {
            // Convert drop object
            var dropObject = mDropObjectConverter.Convert(eventArgs.Data, null, mDropObjectConverterParameterGetter(), null);

            // Get current drag and drop key states
            var currentKeyStates = (DragAndDropKeyStates)(eventArgs.KeyState & AllDragAndDropKeyStates);

            // Check that there is a dropped object
            if (dropObject != null)
            {
                // Check for expected key states
                if (mKeyStates == DragAndDropKeyStates.Irrelevant || mKeyStates == currentKeyStates)
                {
                    // Make sure that the command execution happens on the UI thread asynchronously
                    mDropTarget.BeginInvoke(
                        (Action) (() =>
                                      {
                                          // Execute the command if it exists and can be executed with the converted parameter
                                          if (mCommand != null && mCommand.CanExecute(dropObject))
                                          {
                                              mCommand.Execute(dropObject);
                                          }
                                      }));
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Detaching on Disposed releases the source subscriptions held by this binding once the
        /// control is gone.
        /// </summary>
        private void SubscribeToTargetDisposedEventIfApplicable()
        {
            // If the drag target is disposed then release all bindings as soon as possible
            TrySubscribeEvent(
                mDropTarget,
                DisposedEventName,
                (EventHandler) ((s, e) => DetachBinding()));
        }

        #endregion
    }
}
