using System;
using System.Reflection;
using System.Linq.Expressions;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// A property binding which allows to bind any CLR objects of any source chain of properties via minimal
    /// but flexible syntax.
    /// </summary>
    internal class PropertyBindingWithPath : SourcePathBindingBase
    {
        #region Constants

        // Events
        private const string DisposedEventName = "Disposed";

        #endregion

        #region Fields

        // Binding dependencies
        private readonly IValueConverter mValueConverter;
        private readonly Func<object> mConverterParameterGetter;

        // Target and source property info
        private readonly PropertyInfo mTargetPropertyInfo;

        // Target information

        private readonly object mTargetObject;

        // Modus
        private readonly bool mBindSourceToTarget;
        private readonly bool mBindTargetToSource;
        /// <summary>
        /// Set for the "once per source path change" modes; the target then takes the source value
        /// only when the path resolves, not on later property changes.
        /// </summary>
        private readonly bool mDeactivateSourceToTargetAfterFirstSuccessPerPathChange;
        
        // Deferred update
        private readonly Timer mDeferredTargetUpdateTimer;

        private PropertyChangedHelper mTargetPropertyChangeHelper;

        private Action mDeferredActionToExecute;

        #endregion

        #region Constructors

        public PropertyBindingWithPath(
            object targetObject,
            string targetProperty,
            object sourceObject,
            string sourcePropertyPath,
            IValueConverter converter = null,
            Func<object> converterParameterGetter = null,
            BindingMode bindingMode = BindingMode.OneWay,
            int targetUpdateDelayInMilliseconds = 0) : base(sourceObject, sourcePropertyPath)
        {
            if (targetObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => targetObject));

            if (targetProperty == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => targetProperty));

            if (sourceObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourceObject));

            if (sourcePropertyPath == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => sourcePropertyPath));

            // Zero means immediate updates; any positive value creates a timer with that interval.
            if (targetUpdateDelayInMilliseconds < 0)
                throw new ArgumentOutOfRangeException(NameOfHelper.GetNameOf (() => targetUpdateDelayInMilliseconds));

            // Initialize information about target
            mTargetObject = targetObject;

            mTargetPropertyInfo = GetPropertyInfoOrThrow(
                targetObject,
                targetProperty,
                ExceptionTexts.CouldNotResolveTargetPropertyForBinding);

            // Initialize source to target update rules
            mBindSourceToTarget = 
                bindingMode == BindingMode.OneWay || 
                bindingMode == BindingMode.TwoWay || 
                bindingMode == BindingMode.OncePerSourcePathChange ||
                bindingMode == BindingMode.OncePerSourcePathChangeThenOneWayToSource;

            mBindTargetToSource = 
                bindingMode == BindingMode.TwoWay || 
                bindingMode == BindingMode.OneWayToSource ||
                bindingMode == BindingMode.OncePerSourcePathChangeThenOneWayToSource;

            mDeactivateSourceToTargetAfterFirstSuccessPerPathChange =
                bindingMode == BindingMode.OncePerSourcePathChange || 
                bindingMode == BindingMode.OncePerSourcePathChangeThenOneWayToSource;

            // Initialize converter and parameter getter
            mValueConverter = converter;
            mConverterParameterGetter = converterParameterGetter ?? (() => null);

            // Initialize deferred update
            if (targetUpdateDelayInMilliseconds > 0)
            {
                mDeferredTargetUpdateTimer = new Timer
                {
                    Interval = targetUpdateDelayInMilliseconds
                };
                // The timer is stopped first so each deferred action runs at most once per Start.
                mDeferredTargetUpdateTimer.Tick += (s, e) =>
                {
                    mDeferredTargetUpdateTimer.Stop();
                    (mDeferredActionToExecute ?? (() => { }))();
                };
            }

            // Activate binding
            SubscribeToTargetDisposedEventIfApplicable();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns type of the property to which the inited binding object is connected.
        ///</summary>
        ///<returns>
        /// A <see cref="System.Type"/> denoting type of the target property.
        ///</returns>
        public Type GetTargetPropertyType()
        {
            // Return the member info
            return mTargetPropertyInfo.PropertyType;
        }

        /// <summary>
        /// Returns a flag whether the target updates being deferred after source updates.
        /// </summary>
        /// <returns><c>true</c> if the target updates are being deferred, <c>false</c> if the updates are being execute immediately after the source updates.</returns>
        public bool IsTargetUpdateDeferred()
        {
            return mDeferredTargetUpdateTimer != null;
        }

        #endregion

        #region Overrides of SourcePathBindingBase

        /// <summary>
        /// The target listener is created only for modes that write back to the source.
        /// </summary>
        protected override void OnSourcePathFullyResolved()
        {
            // Check if the property supports notifications, but only if we need to handle target to source updates.
            if (mBindTargetToSource)
            {
                // Listen to changes of the target
                mTargetPropertyChangeHelper = new PropertyChangedHelper(
                    mTargetObject, 
                    mTargetPropertyInfo.Name, 
                    UpdateSource);
            }

            // Check if we should update the target with the value of the resolved source,
            // or if the target already has the correct value in case target to source updates are not used for the binding.
            if (mBindSourceToTarget)
            {
                UpdateTarget();
            }

            // In case we do not update the target to the source, we still need to make sure that the source is updated with the existing target value after resolving the source path.
            if (mBindTargetToSource && !mBindSourceToTarget)
            {
                // For OneWayToSource the source is first set from the current target value, since
                // no source-to-target update would run.
                UpdateSource();
            }
        }

        protected override void OnSourcePathCouldNotBeFullyResolved()
        {
            // Update the target with the default value, if applicable
            if (mBindSourceToTarget)
            {
                // When the path breaks, the target gets the default of its property type (zero,
                // false or null) instead of keeping the last value.
                SetTargetDefaultValue();
            }
        }

        protected override void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
            // Unsubscribe from target property change notifications
            UnsubscribeTargetPropertyChangeNotifications();
        }

        protected override void OnSourcePropertyChanged()
        {
            if (mBindSourceToTarget)
            {
                // Update the target if required in case the source changed and is resolved
                if (!mDeactivateSourceToTargetAfterFirstSuccessPerPathChange)
                {
                    UpdateTarget();
                }
            }
        }

        #endregion

        #region Private methods

        private void SubscribeToTargetDisposedEventIfApplicable()
        {
            // If the target is disposed then release all bindings as soon as possible
            TrySubscribeEvent(
                mTargetObject,
                DisposedEventName,
                (EventHandler)((s, e) => DetachBinding()));
        }

        private void UnsubscribeTargetPropertyChangeNotifications()
        {
            if (mTargetPropertyChangeHelper != null)
            {
                mTargetPropertyChangeHelper.TryUnsubscribe();
            }
        }

        #endregion

        #region Target and source update methods

        private void UpdateTarget()
        {
            // Read the new value from the source
            var newValue = GetSourcePathValue();

            // Get the converter parameter
            var converterParameter = mConverterParameterGetter();

            // Update the target with the new value
            if (IsTargetUpdateDeferred())
            {
                ExecuteDeferredCancelPreviouslyDeferred(() => ConvertAndAssignTargetValue(newValue, mValueConverter, converterParameter));
            }
            else
            {
                ConvertAndAssignTargetValue(newValue, mValueConverter, converterParameter);
            }
        }

        private void SetTargetDefaultValue()
        {
            // Get target property's default value
            var targetDefaultValue = GetDefaultValueForType(GetTargetPropertyType());

            // Update the target with the default value
            if (IsTargetUpdateDeferred())
            {
                ExecuteDeferredCancelPreviouslyDeferred(() => ConvertAndAssignTargetValue(targetDefaultValue, null, null));
            }
            else
            {
                ConvertAndAssignTargetValue(targetDefaultValue, null, null);
            }
        }

        private object GetDefaultValueForType(Type type)
        {
            return (type.IsValueType) ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Restarting the timer replaces any pending action, so only the last update within the
        /// interval is applied. With a 300 ms delay and updates at 0, 100 and 200 ms, only the one
        /// from 200 ms is applied, at about 500 ms.
        /// </summary>
        private void ExecuteDeferredCancelPreviouslyDeferred(Action deferredAction)
        {
            mDeferredTargetUpdateTimer.Stop();
            mDeferredActionToExecute = deferredAction;
            mDeferredTargetUpdateTimer.Start();
        }

        private void ConvertAndAssignTargetValue(
            object newRawValue,
            IValueConverter valueConverter,
            object converterParameter)
        {
            // Convert the value using the provided value converter, if it is available
            var convertedValue = newRawValue;
            if (valueConverter != null)
            {
                convertedValue = valueConverter.Convert(
                    newRawValue,
                    mTargetPropertyInfo.PropertyType,
                    converterParameter,
                    null);
            }

            // Check if the converted value is a special value that signals not to change the target and there is no need to process it further
            if (object.ReferenceEquals(DataBinding.DoNothing, convertedValue))
            {
                return;
            }

            // Set the converted value
            mTargetPropertyInfo.SetValue(mTargetObject, convertedValue, null);
        }

        private void UpdateSource()
        {
            // Get target property value only, to update the source
            var newValue = mTargetPropertyInfo.GetValue(mTargetObject, null);

            // Convert the value from the target back to the source type, if a converter is available
            if (mValueConverter != null)
            {
                // ConvertBack needs the source property type as the target type of the conversion.
                var sourcePropertyInfo = GetSourcePropertyInfo();
                
                newValue = mValueConverter.ConvertBack(newValue, sourcePropertyInfo.PropertyType, mConverterParameterGetter(), null);
            }

            // Check if the converted value is a special value that signals not to change the source
            if (object.ReferenceEquals(DataBinding.DoNothing, newValue))
            {
                return;
            }

            // Set the new value on the source
            SetSourcePathValue(newValue);
        }

        #endregion
    }
}
