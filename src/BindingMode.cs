/*
 * Names binding modes, numbered from 1 so a zeroed value names none.
 */
using System.Linq.Expressions;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    internal enum BindingMode { OneWay = 1, TwoWay, OneWayToSource, OncePerSourcePathChange, OncePerSourcePathChangeThenOneWayToSource };
}
