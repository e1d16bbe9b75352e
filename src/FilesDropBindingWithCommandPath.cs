using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// The command within the source is called in case files are dropped at <see cref="Control"/>.
    /// </summary>
    internal class FilesDropBindingWithCommandPath : SourcePathBindingBase
    {
        #region Constants

        /// <summary>
        /// These names are looked up by string on the target and provider, so renaming an event
        /// there is not caught at compile time.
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

        private readonly DragDropEffects mDragAndDropEffect;
        private readonly DragAndDropKeyStates mKeyStates;
        private ICommand mCommand;

        /// <summary>
        /// Kept as fields so unsubscribing passes the same delegate instances that were subscribed.
        /// </summary>
        private readonly Delegate mDragEnterOrDragOverEventHandler;
        private readonly Delegate mDragDropEventHandler;

        private readonly object mDropEventProvider;

        #endregion

        #region Constructors

        public FilesDropBindingWithCommandPath(
            Control dropTargetControl, 
            DragDropEffects dragAndDropEffect, 
            DragAndDropKeyStates keyStates, 
            object sourceObject, 
            string sourcePropertyPathToCommand,
            IDropEventProvider optionalDropEventProvider = null) 
            : base(sourceObject, sourcePropertyPathToCommand)
        {
            if (dropTargetControl == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => dropTargetControl));

            if (sourceObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourceObject));

            if (sourcePropertyPathToCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourcePropertyPathToCommand));

            mDropTarget = dropTargetControl;

            mDragAndDropEffect = dragAndDropEffect;
            mKeyStates = keyStates;

            mDragEnterOrDragOverEventHandler = new DragEventHandler(OnDragEnterOrDragOverEventRaised);
            mDragDropEventHandler = new DragEventHandler(OnDragDropEventRaised);

            mDropEventProvider = optionalDropEventProvider ?? (object)dropTargetControl;

            SubscribeToTargetDisposedEventIfApplicable();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs when the source path stops resolving; clearing the command prevents executing a
        /// command from a replaced path.
        /// </summary>
        protected override void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
            TryUnsubscribeEvent(mDropEventProvider, DragEnterEventName, mDragEnterOrDragOverEventHandler);
            TryUnsubscribeEvent(mDropEventProvider, DragOverEventName, mDragEnterOrDragOverEventHandler);
            TryUnsubscribeEvent(mDropEventProvider, DragDropEventName, mDragDropEventHandler);

            mCommand = null;
        }

        /// <summary>
        /// Handlers are attached before the command is read; until then they see a null command and
        /// reject the drag.
        /// </summary>
        protected override void OnSourcePathFullyResolved()
        {
            TrySubscribeEvent(mDropEventProvider, DragEnterEventName, mDragEnterOrDragOverEventHandler);
            TrySubscribeEvent(mDropEventProvider, DragOverEventName, mDragEnterOrDragOverEventHandler);
            TrySubscribeEvent(mDropEventProvider, DragDropEventName, mDragDropEventHandler);

            mCommand = GetSourcePathValue() as ICommand;
        }

        protected override void OnSourcePropertyChanged()
        {
            mCommand = GetSourcePathValue() as ICommand;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Only drags carrying at least one file name in the file drop format are accepted; an
        /// empty array counts as no files. The effect is not reset here: the shared
        /// <see cref="AggregatedDropBindingEffectInitializer"/> sets it to none before each event, so
        /// another definition on the same control can still accept the drag.
        /// </summary>
        private void OnDragEnterOrDragOverEventRaised(object sender, DragEventArgs eventArgs)
        {
            // Check that there are dropped files that we could actually handle
            string[] fileNames = eventArgs.Data.GetData(DataFormats.FileDrop) as string[];

            // Get current drag and drop key states
            var currentKeyStates = (DragAndDropKeyStates)(eventArgs.KeyState & AllDragAndDropKeyStates);

            // Check for expected size and command 
            if (fileNames != null && fileNames.Length > 0 && mCommand != null)
            {
                // Check for expected key states
                if (mKeyStates == DragAndDropKeyStates.Irrelevant || mKeyStates == currentKeyStates)
                {
                    // Check can execute
                    if (mCommand.CanExecute(fileNames))
                    {
                        eventArgs.Effect = mDragAndDropEffect;
                    }
                }
            }
        }

        /// <summary>
        /// The file list is captured now and passed to the posted action; the command itself is
        /// read again when the action runs.
        /// </summary>
        private void OnDragDropEventRaised(object sender, DragEventArgs eventArgs)
        {
            // Check that there are dropped files that we can actually handle
            string[] fileNames = eventArgs.Data.GetData(DataFormats.FileDrop) as string[];

            // Get current drag and drop key states
            var currentKeyStates = (DragAndDropKeyStates)(eventArgs.KeyState & AllDragAndDropKeyStates);

            // Means there were dropped files
            if (fileNames != null && fileNames.Length > 0)
            {
                // Check for expected key states
                if (mKeyStates == DragAndDropKeyStates.Irrelevant || mKeyStates == currentKeyStates)
                {
                    // Make sure that the command execution happens on the UI thread asynchronously
                    mDropTarget.BeginInvoke(
                        (Action)(() =>
                                     {
                                         // Execute the command if it exists and can be executed
                                         if (mCommand != null && mCommand.CanExecute(fileNames))
                                         {
                                             mCommand.Execute(fileNames);
                                         }
                                     }));
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Detaching on Disposed releases the source subscriptions held by this binding.
        /// </summary>
        private void SubscribeToTargetDisposedEventIfApplicable()
        {
            // If the drag target is disposed then release all bindings as soon as possible
            TrySubscribeEvent(
                mDropTarget,
                DisposedEventName,
                (EventHandler)((s, e) => DetachBinding()));
        }

        #endregion
    }
}
