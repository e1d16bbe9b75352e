using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Helper class that makes working with INotifyPropertyChanged and PropertyChange events easier.
    /// </summary>
    public class PropertyChangedHelper
    {
        /// <summary>
        /// Null until a subscription attempt; once set, it is the delegate each strategy wraps
        /// around when it builds its own handler.
        /// </summary>
        private Action mProvidedHandler;
        /// <summary>
        /// Non-null exactly while a subscription is active; TrySubscribe refuses a second
        /// subscription and TryUnsubscribe does nothing while this is null.
        /// </summary>
        private Delegate mCreatedHandler;

        /// <summary>
        /// Appended to the property name, so observing "Text" looks for an event named
        /// "TextChanged".
        /// </summary>
        private const string SpecificPropertyChangedEventSuffix = "Changed";

        /// <summary>
        /// Create a new PropertyChangedHelper for the obj's property without subscribing to any event yet.
        /// </summary>
        /// <remarks>The only reason to do this, is when you want to postpone the assignment of a handler.</remarks>
        /// <param name="obj">The object you are interested in</param>
        /// <param name="propertyName">The name of the property you are interested in</param>
        public PropertyChangedHelper(Object obj, String propertyName)
        {
            if (obj == null) throw new ArgumentNullException(NameOfHelper.GetNameOf(() => obj));
            if (propertyName == null) throw new ArgumentNullException(NameOfHelper.GetNameOf(() => propertyName));

            ObservedObject = obj;
            PropertyName = propertyName;

            mProvidedHandler = null;
            mCreatedHandler = null;
        }

        /// <summary>
        /// Create a new PropertyChangedHelper and attempt to subscribe to the obj's PropertyChanged event if it implements 
        /// INotifyPropertyChanged. Calls handler when the specified property changed.
        /// </summary>
        /// <param name="obj">The object you are interested in</param>
        /// <param name="propertyName">The name of the property you are interested in</param>
        /// <param name="handler">An handler that will get invoked when the property of interest changes</param>
        public PropertyChangedHelper(Object obj, String propertyName, Action handler)
            : this(obj, propertyName)
        {
            if (handler == null) throw new ArgumentNullException(NameOfHelper.GetNameOf(() => handler));

            TrySubscribe(handler);
        }

        /// <summary>
        /// The object being observed.
        /// </summary>
        public Object ObservedObject { get; private set; }

        /// <summary>
        /// The name of the property being observed.
        /// </summary>
        public String PropertyName { get; private set; }

        /// <summary>
        /// Attempts to listen for property changed events.
        /// </summary>
        /// <param name="handler">The action to carry out when the object's properties changed.</param>
        /// <returns>True if subscription succeeded, otherwise false.</returns>
        public bool TrySubscribe(Action handler)
        {
            if (handler == null) throw new ArgumentNullException(NameOfHelper.GetNameOf(() => handler));
            // An active subscription is never replaced; the caller must unsubscribe first, and the
            // new handler is ignored.
            if (mCreatedHandler != null) return false;

            // Stored before the strategies run because each one reads this field rather than
            // taking the handler as an argument.
            mProvidedHandler = handler;

            // Order matters: a Control is tried on its own "XxxChanged" event before
            // INotifyPropertyChanged, and the short-circuit stops at the first success so only one
            // event is ever hooked.
            return TrySubscribeToControlSpecificPropertyChangedEvent()
                || TrySubscribeToINotifyPropertyChanged()
                || TrySubscribeToSpecificPropertyChangedEvent();
        }

        /// <summary>
        /// Attempts to stop listening for property changed events.
        /// </summary>
        /// <returns>True if unsubbing succeeded, otherwise false.</returns>
        public bool TryUnsubscribe()
        {
            // Both fields must be set, so a helper built without a handler, or already
            // unsubscribed, reports false.
            if (mCreatedHandler == null || mProvidedHandler == null) return false;

            // Mirrors the subscribe order so the same event that was hooked is the one unhooked.
            return TryUnsubscribeFromControlSpecificPropertyChangedEvent()
                || TryUnsubscribeFromINotifyPropertyChanged()
                || TryUnsubscribeFromSpecificPropertyChangedEvent();
        }

        /// <summary>
        /// Attempts to listen for property changed events.
        /// </summary>
        /// <param name="obj">The object you are interested in</param>
        /// <param name="propertyName">The name of the property you are interested in</param>
        /// <param name="handler">The action to carry out when the object's properties changed.</param>
        /// <param name="propertyChangedHelper">The property changed helper including the handler in its internal state in case you want to remove the handler.</param>
        /// <returns>True if subscription succeeded, otherwise false.</returns>
        public static bool TrySubscribe(Object obj, String propertyName, Action handler,
                                        out PropertyChangedHelper propertyChangedHelper)
        {
            propertyChangedHelper = new PropertyChangedHelper(obj, propertyName);
            return propertyChangedHelper.TrySubscribe(handler);
        }

        /// <summary>
        /// Attempts to listen for property changed events.
        /// </summary>
        /// <param name="handler">The action to carry out when the object's properties changed.</param>
        /// <param name="objectAndProperty">An expression depicting the object and the name of the property you are interested in.</param>
        /// <param name="propertyChangedHelper">The property changed helper including the handler in its internal state in case you want to remove the handler.</param>
        /// <returns>True if subscription succeeded, otherwise false.</returns>
        public static bool TrySubscribe(Expression<Func<Object>> objectAndProperty, Action handler,
                                        out PropertyChangedHelper propertyChangedHelper)
        {
            // Item1 is the source object and Item2 the property name taken from the expression.
            var objAndProperty = DataBinding.GetSourceObjectAndPropertyNameFromSourcePathExpression(objectAndProperty);
            propertyChangedHelper = new PropertyChangedHelper(objAndProperty.Item1, objAndProperty.Item2);

            return propertyChangedHelper.TrySubscribe(handler);
        }

        /// <summary>
        /// Attempts to listen for property changed events.
        /// </summary>
        /// <remarks>TrySubscribe(obj, propertyName, action)
        ///          &lt;=&gt; 
        ///          var helper = new PropertyChangedHelper(obj, propertyName); 
        ///          helper.TrySubscribe(handler)
        /// </remarks>
        /// <param name="obj">The object you are interested in</param>
        /// <param name="propertyName">The name of the property you are interested in</param>
        /// <param name="handler">The action to carry out when the object's properties changed.</param>
        /// <returns>True if subscription succeeded, otherwise false.</returns>
        public static bool TrySubscribe(Object obj, String propertyName, Action handler)
        {
            // The helper is discarded, so a subscription made through this overload cannot be
            // undone later.
            PropertyChangedHelper didntcare;
            return TrySubscribe(obj, propertyName, handler, out didntcare);
        }

        /// <summary>
        /// Attempts to listen for property changed events.
        /// </summary>
        /// <remarks>TrySubscribe(obj, propertyName, action)
        ///          &lt;=&gt; 
        ///          var helper = new PropertyChangedHelper(obj, propertyName); 
        ///          helper.TrySubscribe(action)
        /// </remarks>
        /// <param name="handler">The action to carry out when the object's properties changed.</param>
        /// <param name="objectAndProperty">An expression depicting the object and the name of the property you are interested in.</param>
        /// <returns>True if subscription succeeded, otherwise false.</returns>
        public static bool TrySubscribe(Expression<Func<Object>> objectAndProperty, Action handler)
        {
            // The helper is discarded, so a subscription made through this overload cannot be
            // undone later.
            PropertyChangedHelper didntcare;
            return TrySubscribe(objectAndProperty, handler, out didntcare);
        }

        private bool TrySubscribeToINotifyPropertyChanged()
        {
            var observedObjectStronglyTyped = ObservedObject as INotifyPropertyChanged;
            if (observedObjectStronglyTyped != null)
            {
                mCreatedHandler = SubscribeToINotifyPropertyChanged(observedObjectStronglyTyped, PropertyName,
                                                                    mProvidedHandler);
                return true;
            }

            return false;
        }

        private
            static Delegate
            SubscribeToINotifyPropertyChanged(
            INotifyPropertyChanged obj, string propertyName,
            Action actionToExecuteOnPropertyChanged)
        {
            // The filter uses an exact, case-sensitive name match, so a notification with a null
            // or empty property name does not trigger the action.
            var createdEventHandler =
                new PropertyChangedEventHandler((s, e) =>
                {
                    if (string.Equals(e.PropertyName, propertyName, StringComparison.InvariantCulture))
                    {
                        actionToExecuteOnPropertyChanged.Invoke();
                    }
                });
            obj.PropertyChanged += createdEventHandler;

            return createdEventHandler;
        }

        private bool TrySubscribeToSpecificPropertyChangedEvent()
        {
            // Reached only when the object is neither a Control with a matching event nor
            // INotifyPropertyChanged.
            var foundEventInfo = GetClosestEventInfo(ObservedObject, PropertyName + SpecificPropertyChangedEventSuffix);
            if (foundEventInfo != null)
            {
                mCreatedHandler = SubscribeToEvent(ObservedObject, foundEventInfo, mProvidedHandler);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subscribes to a Control's specific PROPERTY_NAME+"Changed" event, if the observed object is a Control
        /// that declares one.
        /// </summary>
        private bool TrySubscribeToControlSpecificPropertyChangedEvent()
        {
            // Controls are checked here first because many of them expose "XxxChanged" events and
            // could also implement INotifyPropertyChanged.
            if (ObservedObject is Control)
            {
                var foundEventInfo = GetClosestEventInfo(ObservedObject, PropertyName + SpecificPropertyChangedEventSuffix);
                if (foundEventInfo != null)
                {
                    mCreatedHandler = SubscribeToEvent(ObservedObject, foundEventInfo, mProvidedHandler);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks from the runtime type up through its base types and returns the most derived
        /// public instance event with this name, or null if none exists.
        /// </summary>
        internal static EventInfo GetClosestEventInfo(Object obj, String eventName)
        {
            for (var currentType = obj.GetType();
                currentType != null;
                currentType = currentType.BaseType)
            {
                var foundEventInfo = currentType.GetEvent(eventName,
                                                          BindingFlags.DeclaredOnly | BindingFlags.Instance |
                                                          BindingFlags.Public);

                if (foundEventInfo != null)
                {
                    return foundEventInfo;
                }
            }

            return null;
        }

        private static Delegate SubscribeToEvent(Object obj, EventInfo eventInfo, Action handler)
        {
            // The (object, object) shape lets one dispatcher bind to any event handler type whose
            // parameters are reference types, such as EventHandler or PropertyChangedEventHandler;
            // the event arguments are dropped.
            var eventHandlerDispatcher = new Action<Object, Object>((s, e) => handler.Invoke());
            // Converts the dispatcher to the event's exact delegate type, because AddEventHandler
            // needs a delegate of that type.
            var createdEventHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, eventHandlerDispatcher.Target,
                                                              eventHandlerDispatcher.Method);

            eventInfo.AddEventHandler(obj, createdEventHandler);

            // Returned so the same instance can be removed later; a freshly built delegate would
            // not match.
            return createdEventHandler;
        }

        private bool TryUnsubscribeFromINotifyPropertyChanged()
        {
            if (mCreatedHandler == null)
                return false;

            var observedObjectStronglyTyped = ObservedObject as INotifyPropertyChanged;
            if (observedObjectStronglyTyped == null)
                return false;

            // Guards against trying to remove a handler that was attached to a named event rather
            // than to PropertyChanged.
            if (!(mCreatedHandler is PropertyChangedEventHandler))
                return false;

            UnsubscribeFromINotifyPropertyChanged(observedObjectStronglyTyped, (PropertyChangedEventHandler)mCreatedHandler);
            mCreatedHandler = null;
            return true;
        }

        private static void UnsubscribeFromINotifyPropertyChanged(INotifyPropertyChanged obj,
                                                                  PropertyChangedEventHandler
                                                                      handlerToUnsubscribe)
        {
            obj.PropertyChanged -= handlerToUnsubscribe;
        }

        private bool TryUnsubscribeFromSpecificPropertyChangedEvent()
        {
            // Only reached when the INotifyPropertyChanged path failed, so the stored handler
            // belongs to the named event found again here.
            var foundEventInfo = GetClosestEventInfo(ObservedObject, PropertyName + SpecificPropertyChangedEventSuffix);
            if (foundEventInfo != null)
            {
                UnsubscribeFromEvent(ObservedObject, foundEventInfo, mCreatedHandler);

                mCreatedHandler = null;
                return true;
            }

            return false;
        }

        private bool TryUnsubscribeFromControlSpecificPropertyChangedEvent()
        {
            if (ObservedObject is Control)
            {
                var foundEventInfo = GetClosestEventInfo(ObservedObject, PropertyName + SpecificPropertyChangedEventSuffix);
                if (foundEventInfo != null)
                {
                    UnsubscribeFromEvent(ObservedObject, foundEventInfo, mCreatedHandler);

                    mCreatedHandler = null;
                    return true;
                }
            }

            return false;
        }

        private static void UnsubscribeFromEvent(Object obj, EventInfo eventInfo, Delegate handlerToRemove)
        {
            eventInfo.RemoveEventHandler(obj, handlerToRemove);
        }
    }
}
