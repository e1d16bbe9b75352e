/*
 * Combinable flags for modifier key states in drag and drop; None is zero, the others single bits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Forms;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    [Flags]
    public enum DragAndDropKeyStates { None = 0, ShiftKey = 4, CtrlKey = 8, AltKey = 32, Irrelevant = 2 }
}
