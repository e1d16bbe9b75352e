/*
 * Tests that MvvmBindingList routes adding and cancelling new rows through its add and remove
 * commands. The command's CanExecute decides whether a row is added or removed.
 */
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class MvvmBindingListTests
    {
        [Fact]
        public void NewRowGoesThroughTheAddCommand_CancelledRowThroughTheRemoveCommand()
        {
            // Declared null first so the command lambdas can capture the list before it is built.
            MvvmBindingList<TestAddress> list = null;
            var removeAllowed = false;
            var addCommand = new RelayCommand(p => list.Add(new TestAddress { City = "new" }));
            var removeCommand = new RelayCommand(p => list.Remove((TestAddress)p), p => removeAllowed);
            list = new MvvmBindingList<TestAddress>(addCommand, removeCommand);

            var added = (TestAddress)list.AddNew();
            Assert.Equal("new", added.City);
            Assert.Same(added, list[0]);

            // The remove command refuses, so the row stays
            list.CancelNew(0);
            // CancelNew leaves the row in place when the remove command cannot execute.
            Assert.Single(list);

            removeAllowed = true;
            list.CancelNew(0);
            Assert.Empty(list);
        }

        [Fact]
        public void AddNew_GivesNullWhenTheAddCommandAddsNothing()
        {
            // The add command can never execute, so AddNew adds nothing and gives null.
            var list = new MvvmBindingList<TestAddress>(new RelayCommand(p => { }, p => false), new RelayCommand(p => { }));

            Assert.Null(list.AddNew());
            Assert.Empty(list);
        }
    }
}
