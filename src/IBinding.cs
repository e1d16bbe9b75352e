/*
 * Lets callers refresh a binding or detach it through one interface.
 */
namespace Vector.WinFormsMvvm
{
    public interface IBinding{
        void RefreshBinding();
        void DetachBinding();
    }
}
