/*
 * Tests that ViewViewModelFactory builds a view model and then a view from it through the two
 * delegates it was given. It also refuses a null factory delegate.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class ViewViewModelFactoryTests
    {
        [Fact]
        public void CreatesTheViewAndItsViewModel_AndRefusesAMissingFactory()
        {
            // The type arguments are the delegate types: the view factory takes the view model,
            // and the view model factory takes nothing.
            var factory = new ViewViewModelFactory<Func<TestPerson, Control>, Func<TestPerson>>(
                viewModel => new Label { Text = viewModel.Name },
                () => new TestPerson { Name = "Ann" });

            var view = factory.CreateView(factory.CreateViewModel());

            Assert.Equal("Ann", view.Text);
            // A null view model factory throws ArgumentNullException at construction.
            Assert.Throws<ArgumentNullException>(
                () => new ViewViewModelFactory<Func<Control>, Func<TestPerson>>(() => new Label(), null));
        }
    }
}
