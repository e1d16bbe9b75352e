// Stand-in for DevExpress: the arguments of BarButtonItem.ItemClick.
using System;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Arguments of a bar item's ItemClick event.
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
    }
}
