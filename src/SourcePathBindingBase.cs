using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Follows a dot-separated property path such as "Customer.Address.City" from a source object.
    /// Every object on the path is observed: a change of an intermediate property resolves the path
    /// anew, a change of the last property is handed to <see cref="OnSourcePropertyChanged"/>.
    /// Nothing is subscribed before the first <see cref="RefreshBinding"/>.
    /// </summary>
    internal abstract class SourcePathBindingBase : IBinding
    {
        #region Fields

        private readonly object mSourceObject;
        private readonly string[] mSourcePropertyNames;

        /// <summary>
        /// One helper per object on the path, listening to the property that leads on.
        /// </summary>
        private readonly List<PropertyChangedHelper> mSourcePathObjectChangeHelpers;

        /// <summary>
        /// The object that holds the last property, and that property; both null while the path is
        /// not fully resolved.
        /// </summary>
        private object mSourcePropertyOwner;
        private PropertyInfo mSourcePropertyInfo;

        #endregion

        #region Constructors

        protected SourcePathBindingBase(object sourceObject, string sourcePropertyPath)
        {
            if (sourceObject == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourceObject));

            if (sourcePropertyPath == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPath));

            mSourcePropertyNames = sourcePropertyPath.Split('.');
            if (mSourcePropertyNames.Any(string.IsNullOrEmpty))
                throw new ArgumentException(ExceptionTexts.InvalidBindingPath, NameOfHelper.GetNameOf(() => sourcePropertyPath));

            mSourceObject = sourceObject;
            mSourcePathObjectChangeHelpers = new List<PropertyChangedHelper>();
        }

        #endregion

        #region IBinding implementation

        public void RefreshBinding()
        {
            UnsubscribeSourcePathObjectChangeNotifications();
            ResolveSourcePath();
        }

        public void DetachBinding()
        {
            UnsubscribeSourcePathObjectChangeNotifications();
        }

        #endregion

        #region Public methods

        public bool IsSourcePathFullyResolved()
        {
            return mSourcePropertyInfo != null;
        }

        #endregion

        #region Source path access

        /// <summary>
        /// The value of the last property on the path, or null while the path is not fully resolved.
        /// </summary>
        protected object GetSourcePathValue()
        {
            return IsSourcePathFullyResolved() ? mSourcePropertyInfo.GetValue(mSourcePropertyOwner, null) : null;
        }

        /// <summary>
        /// Sets the last property on the path; does nothing while the path is not fully resolved.
        /// </summary>
        protected void SetSourcePathValue(object value)
        {
            if (IsSourcePathFullyResolved())
                mSourcePropertyInfo.SetValue(mSourcePropertyOwner, value, null);
        }

        protected PropertyInfo GetSourcePropertyInfo()
        {
            return mSourcePropertyInfo;
        }

        #endregion

        #region Hooks

        protected virtual void OnSourcePathFullyResolved()
        {
        }

        protected virtual void OnSourcePathCouldNotBeFullyResolved()
        {
        }

        protected virtual void OnSourcePathObjectChangeNotificationsUnsubscribed()
        {
        }

        protected virtual void OnSourcePropertyChanged()
        {
        }

        #endregion

        #region Helpers for subclasses

        /// <summary>
        /// Adds the handler to the public instance event of that name; false where there is none.
        /// </summary>
        protected static bool TrySubscribeEvent(object obj, string eventName, Delegate handler)
        {
            var eventInfo = PropertyChangedHelper.GetClosestEventInfo(obj, eventName);
            if (eventInfo == null)
                return false;

            eventInfo.AddEventHandler(obj, handler);
            return true;
        }

        /// <summary>
        /// Removes the handler from the public instance event of that name; false where there is none.
        /// </summary>
        protected static bool TryUnsubscribeEvent(object obj, string eventName, Delegate handler)
        {
            var eventInfo = PropertyChangedHelper.GetClosestEventInfo(obj, eventName);
            if (eventInfo == null)
                return false;

            eventInfo.RemoveEventHandler(obj, handler);
            return true;
        }

        /// <summary>
        /// Finds the property as DataBinding does, most derived type first, public or not.
        /// </summary>
        protected static PropertyInfo GetPropertyInfoOrThrow(object obj, string propertyName, string exceptionText)
        {
            var propertyInfo = DataBinding.GetClosestPropertyInfo(obj, propertyName);
            if (propertyInfo == null)
                throw new ArgumentException(exceptionText);

            return propertyInfo;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks the path from the source object and observes each object on it. Stops at the first
        /// null object; a missing property throws.
        /// </summary>
        private void ResolveSourcePath()
        {
            var pathObject = mSourceObject;
            var lastIndex = mSourcePropertyNames.Length - 1;

            for (var index = 0; index < lastIndex; index++)
            {
                var propertyInfo = GetPropertyInfoOrThrow(
                    pathObject,
                    mSourcePropertyNames[index],
                    ExceptionTexts.CouldNotResolveSourcePropertyForBinding);

                // A replaced or cleared object on the path resolves the whole path anew.
                mSourcePathObjectChangeHelpers.Add(new PropertyChangedHelper(pathObject, propertyInfo.Name, RefreshBinding));

                pathObject = propertyInfo.GetValue(pathObject, null);
                if (pathObject == null)
                {
                    OnSourcePathCouldNotBeFullyResolved();
                    return;
                }
            }

            var sourcePropertyInfo = GetPropertyInfoOrThrow(
                pathObject,
                mSourcePropertyNames[lastIndex],
                ExceptionTexts.CouldNotResolveSourcePropertyForBinding);

            mSourcePathObjectChangeHelpers.Add(new PropertyChangedHelper(pathObject, sourcePropertyInfo.Name, OnSourcePropertyChanged));

            mSourcePropertyOwner = pathObject;
            mSourcePropertyInfo = sourcePropertyInfo;

            OnSourcePathFullyResolved();
        }

        private void UnsubscribeSourcePathObjectChangeNotifications()
        {
            foreach (var helper in mSourcePathObjectChangeHelpers)
            {
                helper.TryUnsubscribe();
            }
            mSourcePathObjectChangeHelpers.Clear();

            mSourcePropertyOwner = null;
            mSourcePropertyInfo = null;

            OnSourcePathObjectChangeNotificationsUnsubscribed();
        }

        #endregion
    }
}
