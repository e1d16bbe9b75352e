using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm {
    public abstract class ViewModelBase : INotifyPropertyChanged {

        /// <summary>
        /// Event raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected void NotifyPropertyChanged(String propertyName) {
            // Asks for a requery of command enable states before subscribers are notified, so
            // commands depending on this property update too.
            CommandManager.SetRequeryOnNextIdle( );
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void NotifyPropertyChanged(Expression<Func<object>> propertyExpression) {
            // Resolves a name from an expression such as () => SomeProperty, avoiding string
            // literals.
            var propertyName = NameOfHelper.GetNameOf(propertyExpression);
            this.NotifyPropertyChanged(propertyName);
        }
    }
}
