/*
 * Joins several source property paths into one target property through a multi-value converter,
 * using a value holder on each side as an intermediary. Each source path is bound to its own value
 * holder, and the target property is bound to a single target value holder. A change in any source
 * holder converts all source values and writes the result to the target holder. A change in the
 * target holder converts back and writes one value to each source holder. The binding mode decides
 * which of these two directions are active, and RefreshBinding re-reads the values in an order
 * that depends on that choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Bindings one or multiple sources to a target using a multi value converter, whereas the bind path to the sources and the target can be without restrictions.<br/>
    /// Use this class, if the binding capabilities of WPF, WinForms or UWP cannot handle the binding case.<br/>
    /// Examples are Commands, MultiCommands, Attached Properties.
    /// </summary>
    internal class MultiPropertyBindingWithPath : IBinding
    {
		#region Internal variables

		private readonly IMultiValueConverter mConverter;
        private readonly Func<object> mConverterParameterGetter;

        private readonly IList<PropertyBindingWithPath> mBindingsToSources;
		private readonly PropertyBindingWithPath mBindingToTarget;

		/// <summary>
		/// Kept in the same order as mBindingsToSources, index for index; ConvertCurrentValues and
		/// TargetValueHolder_PropertyChanged both rely on that pairing.
		/// </summary>
		private readonly IList<ValueHolder> mSourceValueHolders;
		private readonly ValueHolder mTargetValueHolder;

		private readonly bool mBindSourceToTarget;
		private readonly bool mBindTargetToSource;

		#endregion

		#region Constructor, Helpers

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="targetObject">target object</param>
        /// <param name="targetProperty">target property name</param>
        /// <param name="sourcesAndPropertyPaths">list of tuples of source objects and their corrosponding property path / complex property path</param>
        /// <param name="converter">multi value converter</param>
        /// <param name="converterParameterGetter">passes a parameter to the converter. Invoked on each convert call</param>
        /// <param name="bindingMode">cannot be OncePerSourcePathChange or OncePerSourcePathChangeThenOneWayToSource, otherwise ArgumentException.</param>
        public MultiPropertyBindingWithPath(object targetObject, string targetProperty, IEnumerable<Tuple<object, string>> sourcesAndPropertyPaths, IMultiValueConverter converter,
            Func<object> converterParameterGetter = null,
            BindingMode bindingMode = BindingMode.OneWay)
		{
			if (targetObject == null)
			{
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetObject));
			}

			if(targetProperty == null)
			{
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetProperty));
			}

            if(sourcesAndPropertyPaths == null)
            {
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndPropertyPaths));
            }

			if (converter == null)
			{
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => converter));
			}

            if (bindingMode == BindingMode.OncePerSourcePathChange || bindingMode == BindingMode.OncePerSourcePathChangeThenOneWayToSource)
            {
                throw new System.ArgumentException(); // This mode is not available for multi binding.
            }

			mConverter = converter;
			// Falls back to a getter returning null, so the converter calls can invoke the getter
			// without a null check.
			mConverterParameterGetter = converterParameterGetter ?? (() => null);

			// TwoWay sets both flags, OneWay sets only this one and OneWayToSource sets only
			// mBindTargetToSource; any other allowed mode leaves both false.
			mBindSourceToTarget = bindingMode == BindingMode.OneWay || bindingMode == BindingMode.TwoWay;
			mBindTargetToSource = bindingMode == BindingMode.TwoWay || bindingMode == BindingMode.OneWayToSource;

            mBindingsToSources = new List<PropertyBindingWithPath>();
            mSourceValueHolders = new List<ValueHolder>();
			mTargetValueHolder = new ValueHolder();

            InitSourceBindingsAndValueHolders(sourcesAndPropertyPaths, bindingMode);

			mBindingToTarget = new PropertyBindingWithPath(targetObject, targetProperty, mTargetValueHolder, NameOfHelper.GetNameOf(() => mTargetValueHolder.Value), null, null,
				bindingMode);

			// The target holder is observed only when target changes must flow back to the
			// sources, so ConvertBack is never called in the other modes.
			if (mBindTargetToSource)
			{
				ActivateTargetValueHolderChangeHandling();
			}
		}

		private void InitSourceBindingsAndValueHolders(IEnumerable<Tuple<object, string>> sourcesAndPropertyPaths, BindingMode bindingMode)
		{
            // Every source gets its own value holder and path binding; a null object or path
            // throws ArgumentException once earlier tuples are already registered.
            foreach(var sourceAndPropertyPath in sourcesAndPropertyPaths)
            {
                if(sourceAndPropertyPath.Item1 == null || sourceAndPropertyPath.Item2 == null)
                {
                    throw new ArgumentException(); // Items must not be null
                }

                var valueHolder = new ValueHolder();
                valueHolder.PropertyChanged += this.SourceValueHolder_PropertyChanged;
                mSourceValueHolders.Add(valueHolder);

                var pathBinding = new PropertyBindingWithPath(valueHolder, NameOfHelper.GetNameOf(() => valueHolder.Value), sourceAndPropertyPath.Item1, sourceAndPropertyPath.Item2,
                    null, null, bindingMode);

                mBindingsToSources.Add(pathBinding);
            }
		}

		private void ActivateTargetValueHolderChangeHandling()
		{
			mTargetValueHolder.PropertyChanged += this.TargetValueHolder_PropertyChanged;
		}

		private void DeactivateTargetValueHolderChangeHandling()
		{
			mTargetValueHolder.PropertyChanged -= this.TargetValueHolder_PropertyChanged;
		}

		#endregion

		#region Convert ValueHolder values

		private void SourceValueHolder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!mBindSourceToTarget)
			{
				return;
			}

			// Unsubscribing first stops the converted value written below from coming straight
			// back through ConvertBack; the finally block restores the subscription even if the
			// converter throws.
			DeactivateTargetValueHolderChangeHandling();

			try
			{
				mTargetValueHolder.Value = ConvertCurrentValues();
			}
			finally
			{
				if (mBindTargetToSource)
				{
					ActivateTargetValueHolderChangeHandling();
				}
			}
		}

		private object ConvertCurrentValues()
		{
            var sourceValues = mSourceValueHolders.Select(valueHolder => valueHolder.Value).ToArray();

            // We need to mask sourceValues , if the proper source path is not fully resolved. Value contained in valueHolder may be outdated if one leaf in the property path is null.
            for(int valueIndex = 0; valueIndex < sourceValues.Length; valueIndex++)
            {
                if(!mBindingsToSources[valueIndex].IsSourcePathFullyResolved())
                {
                    sourceValues[valueIndex] = null;
                }
            }

			// Culture is passed as null, and the parameter getter is invoked anew on every
			// conversion.
			return mConverter.Convert(sourceValues, mBindingToTarget.GetTargetPropertyType(), mConverterParameterGetter(), null);
		}

		private void TargetValueHolder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var sourceValues = ConvertBackTargetValue();

			// ConvertBack must return exactly one value per source; for example, with three
			// sources a result of length 2 or null throws InvalidOperationException.
			if (sourceValues == null || sourceValues.Length != mSourceValueHolders.Count)
			{
				throw new InvalidOperationException();
			}

			for (int sourceValueIndex = 0; sourceValueIndex < sourceValues.Length; sourceValueIndex++)
			{
				// Update sources
				mSourceValueHolders[sourceValueIndex].Value = sourceValues[sourceValueIndex];
			}
		}

		private object[] ConvertBackTargetValue()
		{
            // Each source binding's target is its value holder, so these are the types of the
            // holders' Value properties, in source order.
            var types = mBindingsToSources.Select(binding => binding.GetTargetPropertyType());
			return mConverter.ConvertBack(mTargetValueHolder.Value, types.ToArray(), mConverterParameterGetter(), null);
		}

		#endregion

		#region Refresh, Detach IBinding

		public void RefreshBinding()
		{
			// With notifications off, the target holder is reset to DataBinding.DoNothing without
			// raising any conversion.
			DeactivateAllNotifications();
			mTargetValueHolder.Value = DataBinding.DoNothing;

			// In modes that do not push sources to the target, notifications are turned back on
			// before the refreshes, so the target value read by the refresh can reach the sources
			// through ConvertBack.
			if (!mBindSourceToTarget)
			{
				ActivateAllNotifications();
			}

			mBindingToTarget.RefreshBinding();

            foreach(var bindingToSources in mBindingsToSources)
            {
			    bindingToSources.RefreshBinding();
            }

			// Here the bindings are refreshed silently, and a single conversion of all refreshed
			// source values is then written to the target holder.
			if (mBindSourceToTarget)
			{
				ActivateAllNotifications();
				mTargetValueHolder.Value = ConvertCurrentValues();
			}
		}

		private void DeactivateAllNotifications()
		{
			mTargetValueHolder.IsNotificationActivated = false;
			foreach (var valueHolder in mSourceValueHolders)
			{
				valueHolder.IsNotificationActivated = false;
			}
		}

		private void ActivateAllNotifications()
		{
			mTargetValueHolder.IsNotificationActivated = true;
			foreach (var valueHolder in mSourceValueHolders)
			{
				valueHolder.IsNotificationActivated = true;
			}
		}

		/// <summary>
		/// Only the path bindings are detached; the handlers on the value holders stay subscribed.
		/// </summary>
		public void DetachBinding()
		{
			mBindingToTarget.DetachBinding();
            foreach(var bindingsToSource in mBindingsToSources)
            {
                bindingsToSource.DetachBinding();
            }
		}

		#endregion
	}
}
