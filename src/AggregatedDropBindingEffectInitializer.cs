using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Helper class for UIElement.BindingDropEffect attached property to make it work on all Controls.
    /// <see cref="http://stackoverflow.com/questions/10407373/why-draghover-or-draghleave-is-not-working-when-items-are-dragged-over-listbox"/>
    /// </summary>
    internal class AggregatedDropBindingEffectInitializer : IDropEventProvider
    {
        #region Construction

        public AggregatedDropBindingEffectInitializer(Control originalEventSource)
        {
            // Initialize DragEnter event, in particular DragEventArgs.Effect, setting it to none
            originalEventSource.DragEnter += (s, e) =>
            {
                e.Effect = DragDropEffects.None;
                this.RaiseDragEnter(s, e);
            };

            // Initialize DragOver event, in particular DragEventArgs.Effect, setting it to none
            originalEventSource.DragOver += (s, e) =>
            {
                e.Effect = DragDropEffects.None;
                this.RaiseDragOver(s, e);
            };

            // Handle DragDrop event with aggregated events
            originalEventSource.DragDrop += this.RaiseDragDrop;
        }

        #endregion

        #region IDropEventProvider members

        public event DragEventHandler DragEnter;
        public event DragEventHandler DragOver;
        public event DragEventHandler DragDrop;

        private void RaiseDragOver(object sender, DragEventArgs eventArgs)
        {
            if (DragOver != null)
            {
                DragOver(sender, eventArgs);
            }
        }

        private void RaiseDragEnter(object sender, DragEventArgs eventArgs)
        {
            if (DragEnter != null)
            {
                DragEnter(sender, eventArgs);
            }
        }

        private void RaiseDragDrop(object sender, DragEventArgs eventArgs)
        {
            if (DragDrop != null)
            {
                DragDrop(sender, eventArgs);
            }
        }

        #endregion
    }
}
