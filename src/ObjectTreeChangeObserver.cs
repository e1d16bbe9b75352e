using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Collections.Specialized;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Provides an action upon any (known) change of an object tree, whereas an object tree is considered to be the subscribed object (tree root object) and all objects
    /// which can be directly or indirectly reached via its properties.
    /// </summary>
    public class ObjectTreeChangeObserver
    {
        /// <summary>
        /// The root is kept so every change can rebuild the whole subscription set from scratch.
        /// </summary>
        private readonly object mRootObject;
        private readonly Action<string> mActionUponChange;
        /// <summary>
        /// Each entry pairs an object with the exact handler attached to it, so the same delegate
        /// instance can be removed later.
        /// </summary>
        private readonly List<Tuple<object, PropertyChangedEventHandler>> mAllObservedObjects;
        private readonly List<Tuple<object, NotifyCollectionChangedEventHandler>> mAllObservedCollections;
        private readonly List<Tuple<object, ListChangedEventHandler>> mAllObservedBindingLists;
        /// <summary>
        /// Guards against cycles and shared references: an object reachable by several paths is
        /// subscribed once, under the first path found.
        /// </summary>
        private readonly HashSet<object> mObservedObjects;
        private readonly Dictionary<Type, Type> mFinalTypes;

        /// <summary>
        /// Constructor.<br/>
        /// An action containing the property path of the object which changed is delegated to the given upon change delegate on later change of one of the objects
        /// provided in the object tree. The object tree is determined by the given root object and objects provided by its properties on runtime of the constructor.<br/>
        /// Therefore objects which are assigned on later change are not part of the oberver and won't be observered. To include all assigned objects recreate an observer.
        /// </summary>
        /// <param name="rootObject">root object of an object tree</param>
        /// <param name="actionUponChange">delegate which receives the name of the property path which changed if any observed object changes</param>
        /// <param name="finalTypes">Objects of those types are not observered</param>
        public ObjectTreeChangeObserver(object rootObject, Action<string> actionUponChange, IEnumerable<System.Type> finalTypes = null)
        {
            if (rootObject == null)
            {
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => rootObject));
            }

            if (actionUponChange == null)
            {
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => actionUponChange));
            }

            mAllObservedObjects = new List<Tuple<object, PropertyChangedEventHandler>>();
            mAllObservedCollections = new List<Tuple<object, NotifyCollectionChangedEventHandler>>();
            mAllObservedBindingLists = new List<Tuple<object, ListChangedEventHandler>>();
            mObservedObjects = new HashSet<object>();
            mRootObject = rootObject;
            mActionUponChange = actionUponChange;
            // ToDictionary throws on a duplicate type in finalTypes; a null list means no types
            // are excluded.
            mFinalTypes = (finalTypes ?? Enumerable.Empty<System.Type>()).ToDictionary(type => type);
            SubscribeAll();
        }

        #region Activate and Deactivate

        /// <summary>
        /// Refreshs current observation of object tree - may be neccessary for unknown change.
        /// </summary>
        public void Refresh()
        {
            UnsubscribeAll();
            SubscribeAll();
        }

        /// <summary>
        /// Deactivates current observation of object tree.
        /// </summary>
        public void Deactivate()
        {
            UnsubscribeAll();
        }

        /// <summary>
        /// Activates observation of object tree.
        /// </summary>
        public void Activate()
        {
            Refresh();
        }

        #endregion

        #region Subscribe active

        private void SubscribeAll()
        {
            SubscribeObjectTree(mRootObject, string.Empty);
        }

        private void SubscribeObjectTree(object currentObject, string pathToObject)
        {
            // A null property value ends this branch, and an object already visited is skipped so
            // cyclic graphs terminate.
            if (currentObject == null || mObservedObjects.Contains(currentObject))
            {
                return;
            }

            // Only the exact runtime type is matched, so subclasses of a final type are still
            // walked.
            if(mFinalTypes.ContainsKey(currentObject.GetType()))
            {
                return;
            }

            // Marked as visited before recursing, which is what stops a self-referencing object
            // from recursing forever.
            mObservedObjects.Add(currentObject);

            // Objects that raise no change notification are not walked further, so their
            // properties are never observed even if those could notify.
            if(!TrySubscribeToChanges(currentObject, pathToObject))
            {
                return;
            }

            HandleProperties(currentObject, pathToObject);
        }

        private bool TrySubscribeToChanges(object currentObject, string pathToObject)
        {
            // Collection checks come before INotifyPropertyChanged, so a collection that also
            // notifies property changes reports only "[]" paths and its own properties are not
            // walked.
            if (currentObject is INotifyCollectionChanged
                && currentObject is System.Collections.IEnumerable)
            {
                SubscribeCollectionChanged((INotifyCollectionChanged)currentObject, pathToObject);
                // All items share the path with a "[]" suffix, e.g. "Items[]", so the index of the
                // changed item is not reported.
                SubscribeToEachItem((System.Collections.IEnumerable)currentObject, pathToObject + "[]");
            }

            else if ((currentObject is IBindingList))
            {
                SubscribeBindingListChanged((IBindingList)currentObject, pathToObject);
                // Every IBindingList is also IEnumerable, so this cast cannot fail.
                SubscribeToEachItem((System.Collections.IEnumerable)currentObject, pathToObject + "[]");
            }

            else if (currentObject is INotifyPropertyChanged)
            {
                SubscribeObjectChanged((INotifyPropertyChanged)currentObject, pathToObject);
            }

            else
            {
                return false;
            }

            return true;
        }

        private void HandleProperties(object currentObject, string pathToObject)
        {
            Type objectType = currentObject.GetType();
            var properties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var property in properties)
            {
                // Indexed properties need arguments that cannot be supplied here, so they are
                // skipped.
                if (property.GetIndexParameters().Length != 0)
                {
                    continue; // Cannot handle indexers
                }

                object propertyObject;
                try
                {
                    // Getters may throw; such a property is skipped rather than aborting the whole
                    // walk.
                    propertyObject = property.GetValue(currentObject, null);
                }
                catch (System.Exception)
                {
                    continue;
                }

                // TrimStart removes the leading dot for root properties, e.g. "" + ".Name" becomes
                // "Name".
                SubscribeObjectTree(propertyObject, (pathToObject + "." + property.Name).TrimStart('.'));
            }
        }

        private void SubscribeToEachItem(System.Collections.IEnumerable itemsInCollection, string pathToObject)
        {
            foreach (var item in itemsInCollection)
            {
                SubscribeObjectTree(item, pathToObject);
            }
        }

        private void SubscribeNoChanges(object currentObject)
        {
            mAllObservedObjects.Add(Tuple.Create<object, PropertyChangedEventHandler>(currentObject, null));
        }
        private void SubscribeBindingListChanged(IBindingList bindingList, string pathToObject)
        {
            ListChangedEventHandler listChanged = null;
            listChanged = (s, e) =>
                {
                    // Unsubscribing first means a callback that changes the tree again does not
                    // re-enter through stale handlers; resubscribing afterwards picks up newly
                    // assigned objects.
                    UnsubscribeAll();
                    mActionUponChange(pathToObject + "[]");
                    SubscribeAll();
                };
            bindingList.ListChanged += listChanged;

            mAllObservedBindingLists.Add(
                Tuple.Create<object, ListChangedEventHandler>(bindingList, listChanged));
        }

        private void SubscribeCollectionChanged(INotifyCollectionChanged currentObject, string pathToObject)
		{
			NotifyCollectionChangedEventHandler collectionChanged = null;
			collectionChanged = (s, e) =>
				{
					UnsubscribeAll();
					mActionUponChange(pathToObject + "[]");
					SubscribeAll();
				};
			currentObject.CollectionChanged += collectionChanged;

			mAllObservedCollections.Add(
				Tuple.Create<object, NotifyCollectionChangedEventHandler>(currentObject, collectionChanged));
		}

		private void SubscribeObjectChanged(INotifyPropertyChanged currentObject, string pathToObject)
		{
			PropertyChangedEventHandler objectPropertyChanged = null;
			objectPropertyChanged = (s, e) =>
				{
					// The full rebuild after the callback makes objects replaced by this change
					// part of the observed tree.
					UnsubscribeAll();
					// Example: a change of "City" on the object at "Address" reports
					// "Address.City".
					mActionUponChange((pathToObject + "." + e.PropertyName).TrimStart('.'));
					SubscribeAll();
				};
			currentObject.PropertyChanged += objectPropertyChanged;

			mAllObservedObjects.Add(
				Tuple.Create<object, PropertyChangedEventHandler>(currentObject, objectPropertyChanged));
		}

		#endregion

		#region Unsubscribe all

		private void UnsubscribeAll()
		{
            foreach(var observableObject in mAllObservedObjects)
            {
                // Entries added by SubscribeNoChanges carry a null handler and have nothing to
                // detach.
                if(observableObject.Item2 != null)
                {
                    ((INotifyPropertyChanged)observableObject.Item1).PropertyChanged -= observableObject.Item2;
                }
            }
			mAllObservedObjects.Clear();

			foreach (var observableCollection in mAllObservedCollections)
			{
                if (observableCollection.Item2 != null)
                {
                    ((INotifyCollectionChanged)observableCollection.Item1).CollectionChanged -= observableCollection.Item2;
                }
			}
			mAllObservedCollections.Clear();

            foreach (var bindingList in mAllObservedBindingLists)
            {
                if (bindingList.Item2 != null)
                {
                    ((IBindingList)bindingList.Item1).ListChanged -= bindingList.Item2;
                }
            }
            mAllObservedBindingLists.Clear();

            // Cleared last so the next SubscribeAll walks the tree from an empty visited set.
            mObservedObjects.Clear();
		}

		#endregion
	}
}
