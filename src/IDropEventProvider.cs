/*
 * Exposes the Windows Forms drag-enter, drag-over and drop events for drop handling to subscribe.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    internal interface IDropEventProvider
    {
        event DragEventHandler DragEnter;
        event DragEventHandler DragOver;
        event DragEventHandler DragDrop;
    }
}
