/*
 * Tests that binding a form's open state to a view model expression shows the form while the
 * expression gives an object. When the expression gives null, the form is closed and disposed.
 */
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class FormOpenStateBindingTests
    {
        /// <summary>
        /// A field, so one binding reads its view model straight from a field instead of through a
        /// property path.
        /// </summary>
        private TestAddress mEditor = new TestAddress();

        [Fact]
        public void TheFormIsOpenWhileItsViewModelIsThere()
        {
            var shell = new TestPerson { Address = new TestAddress() };
            var form = new Form();

            DataBinding.BindFormOpenStateToViewModel(form, () => shell.Address);
            Assert.True(form.Visible);

            shell.Address = null;
            Assert.False(form.Visible);
            Assert.True(form.IsDisposed);

            var nextForm = new Form();
            // Binding while Address is null leaves the form hidden until a value arrives.
            DataBinding.BindFormOpenStateToViewModel(nextForm, () => shell.Address);
            shell.Address = new TestAddress();
            Assert.True(nextForm.Visible);

            using (var fieldForm = new Form())
            {
                DataBinding.BindFormOpenStateToViewModel(fieldForm, () => mEditor);
                Assert.True(fieldForm.Visible);
            }
            nextForm.Dispose();
        }

        [Fact]
        public void AFormThatWasNeverShownIsLeftAlone()
        {
            var shell = new TestPerson();
            var form = new Form();

            // Address is null, so the path stops early. Refreshing then neither shows a form that
            // was never shown nor disposes it.
            var binding = DataBinding.BindFormOpenStateToViewModel(form, () => shell.Address.City);
            binding.RefreshBinding();

            Assert.False(form.Visible);
            Assert.False(form.IsDisposed);
            form.Dispose();
        }
    }
}
