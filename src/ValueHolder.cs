using System.Linq.Expressions;
using System.ComponentModel;

namespace Vector.WinFormsMvvm {
    /// <summary>
    /// An example of what an object needs to implement to be able to propagate binding updates from sources to targets.
    /// </summary>
    internal class ValueHolder : INotifyPropertyChanged {
        private object mValue;

        /// <summary>
        /// Raised only while IsNotificationActivated is true.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueHolder"/> class with notifications activated by default.
        /// </summary>
        public ValueHolder() {
            IsNotificationActivated = true;
        }

        /// <summary>
        /// The value of the class. This is where property change notification happens.
        /// </summary>
        public object Value {
            get {
                return mValue;
            }
            set {
                // The value is stored even when notifications are off, so a later read sees it
                // without anyone having been told.
                mValue = value;
                if (IsNotificationActivated)
                    NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Activates notifications for this class.
        /// </summary>
        public bool IsNotificationActivated { get; set; }

        /// <summary>
        /// Notifies binding framework of changes to the value property.
        /// </summary>
        private void NotifyPropertyChanged() {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(NameOfHelper.GetNameOf(() => Value)));
        }
    }
}
