// Stand-in for DevExpress: only the members of DXMenuItem that Vector.WinFormsMvvm calls.
using System;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// A menu item with an enable state and a Click event.
    /// </summary>
    public class DXMenuItem
    {
        public DXMenuItem()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// Raises Click, as a user's click on the item would.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
