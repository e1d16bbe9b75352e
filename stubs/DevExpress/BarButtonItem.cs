// Stand-in for DevExpress: only the members of BarButtonItem that Vector.WinFormsMvvm calls.
namespace DevExpress.XtraBars
{
    /// <summary>
    /// A bar button with an enable state and an ItemClick event.
    /// </summary>
    public class BarButtonItem
    {
        public BarButtonItem()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Raises ItemClick, as a user's click on the item would.
        /// </summary>
        public void PerformClick()
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs());
        }
    }
}
