/*
 * Tests that ObjectTreeChangeObserver reports changes anywhere under a root object as dotted
 * paths. Collection elements are shown as "[]". Reporting pauses between Deactivate and Activate.
 * The optional type list names types whose objects are not reported.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class ObjectTreeChangeObserverTests
    {
        /// <summary>
        /// A root with three kinds of branch: a nested view model, an ObservableCollection and a
        /// BindingList.
        /// </summary>
        public class Tree : ViewModelBase
        {
            public Tree()
            {
                Person = new TestPerson { Address = new TestAddress() };
                Items = new ObservableCollection<TestAddress> { new TestAddress() };
                Rows = new BindingList<TestAddress>();
            }

            public TestPerson Person { get; private set; }
            public ObservableCollection<TestAddress> Items { get; private set; }
            public BindingList<TestAddress> Rows { get; private set; }
        }

        [Fact]
        public void ReportsChangesWithTheirPath_UntilDeactivated()
        {
            var tree = new Tree();
            var paths = new List<string>();
            var observer = new ObjectTreeChangeObserver(tree, paths.Add);

            tree.Person.Address.City = "Oslo";
            tree.Items.Add(new TestAddress());
            tree.Items[1].City = "Rome";
            tree.Rows.Add(new TestAddress());

            // A replaced object is observed after the change that brought it in
            var newAddress = new TestAddress();
            tree.Person.Address = newAddress;
            // The new address's City is reported again as "Person.Address.City", so the observer
            // now follows the new object.
            newAddress.City = "Bern";

            observer.Deactivate();
            tree.Person.Name = "unseen";

            observer.Activate();
            tree.Person.Name = "seen";

            // Adding an element reports the collection path ("Items[]"), and a change inside an
            // element reports its property under it ("Items[].City").
            Assert.Equal(
                new[] { "Person.Address.City", "Items[]", "Items[].City", "Rows[]", "Person.Address", "Person.Address.City", "Person.Name" },
                paths);
        }

        [Fact]
        public void FinalTypesAreNotObserved()
        {
            var tree = new Tree();
            var paths = new List<string>();
            // TestPerson is listed as final, so changes to Person are not reported, while the
            // Items branch still is.
            new ObjectTreeChangeObserver(tree, paths.Add, new[] { typeof(TestPerson) });

            tree.Person.Name = "unseen";
            tree.Items[0].City = "seen";

            Assert.Equal(new[] { "Items[].City" }, paths);
        }
    }
}
