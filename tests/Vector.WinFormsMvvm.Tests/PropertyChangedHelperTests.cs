/*
 * Tests that PropertyChangedHelper subscribes to the change events of one property on three kinds
 * of object and counts each callback. The kinds are controls, objects that notify property
 * changes, and objects with a plain "<name>Changed" event. It then checks that unsubscribing stops
 * the callbacks.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class PropertyChangedHelperTests
    {
        /// <summary>
        /// Has a ValueChanged event but no Value property, so the helper can only find the property
        /// by that event name.
        /// </summary>
        public class PlainObject
        {
            public event EventHandler ValueChanged;

            public void RaiseValueChanged()
            {
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void SubscribesToControlEvents_NotifyingObjects_AndPlainChangedEvents_ThenUnsubscribes()
        {
            var calls = 0;
            var textBox = new TextBox();
            var person = new TestPerson();
            var plain = new PlainObject();
            PropertyChangedHelper textHelper, nameHelper;

            Assert.True(PropertyChangedHelper.TrySubscribe(() => textBox.Text, () => calls++, out textHelper));
            Assert.True(PropertyChangedHelper.TrySubscribe(person, "Name", () => calls++, out nameHelper));
            var plainHelper = new PropertyChangedHelper(plain, "Value", () => calls++);
            // An object with no such event gives false.
            Assert.False(PropertyChangedHelper.TrySubscribe(new object(), "Value", () => calls++));

            textBox.Text = "a";
            // A change of another property of the same object is not counted.
            person.LastName = "other property";
            person.Name = "b";
            plain.RaiseValueChanged();
            // One call each for the text box, Name and the plain event.
            Assert.Equal(3, calls);

            Assert.True(textHelper.TryUnsubscribe());
            Assert.True(nameHelper.TryUnsubscribe());
            Assert.True(plainHelper.TryUnsubscribe());
            // A second unsubscribe from the same helper gives false.
            Assert.False(nameHelper.TryUnsubscribe());

            textBox.Text = "c";
            person.Name = "d";
            plain.RaiseValueChanged();
            Assert.Equal(3, calls);
        }
    }
}
