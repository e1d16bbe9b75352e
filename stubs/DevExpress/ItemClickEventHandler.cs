// Stand-in for DevExpress: the handler type of BarButtonItem.ItemClick.
namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
