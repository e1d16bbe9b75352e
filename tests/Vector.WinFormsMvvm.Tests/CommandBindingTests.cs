/*
 * Tests the click and key bindings on a Button, a tool strip button, a menu item, DevExpress items
 * and a text box. The tests check that clicks pass the getter's parameter, that Enabled follows
 * CanExecute and a replaced command, that a path without a command disables the item, and that key
 * bindings fire only for the exact key data and stop after disposal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class CommandBindingTests
    {
        public class KeyTextBox : TextBox
        {
            /// <summary>
            /// Raises both key events for one combination, so a single press exercises the KeyDown
            /// and KeyUp bindings together.
            /// </summary>
            public void Press(Keys keyData)
            {
                OnKeyDown(new KeyEventArgs(keyData));
                OnKeyUp(new KeyEventArgs(keyData));
            }
        }

        [Fact]
        public void Click_RunsTheCommandWithTheParameter_ForEveryItemType()
        {
            var parameters = new List<object>();
            var person = new TestPerson { Command = new RelayCommand(parameters.Add) };
            var toolStripButton = new ToolStripButton();
            var menuItem = new MenuItem();
            var dxMenuItem = new DXMenuItem();
            var barButtonItem = new BarButtonItem();

            using (var form = new Form())
            {
                var button = new Button();
                form.Controls.Add(button);
                // A Button's PerformClick raises Click only when the button can be selected, which
                // needs it to be visible on a shown form.
                form.Show();

                DataBinding.BindClickToCommand(button, () => person.Command, () => "button");
                DataBinding.BindClickToCommand(toolStripButton, person, "Command", () => "toolStrip");
                DataBinding.BindClickToCommand(menuItem, () => person.Command, () => "menu");
                DataBinding.BindClickToCommand(dxMenuItem, person, "Command", () => "dx");
                DataBinding.BindClickToCommand(barButtonItem, () => person.Command, () => "bar");

                button.PerformClick();
                toolStripButton.PerformClick();
                menuItem.PerformClick();
                dxMenuItem.PerformClick();
                barButtonItem.PerformClick();
            }

            Assert.Equal(new object[] { "button", "toolStrip", "menu", "dx", "bar" }, parameters);
        }

        [Fact]
        public void Click_EnabledFollowsCanExecute_AndAReplacedCommand()
        {
            var runs = new List<string>();
            var person = new TestPerson();
            person.Command = new RelayCommand(p => runs.Add("first"), p => !string.IsNullOrEmpty(person.Name));
            using (var form = new Form())
            {
                var item = new Button();
                form.Controls.Add(item);
                form.Show();

                var binding = DataBinding.BindClickToCommand(item, () => person.Command);
                // Name is still empty, so CanExecute is false at bind time.
                Assert.False(item.Enabled);

                person.Name = "Ann";
                // Setting Name does not change Enabled at once; the requery arrives only when the
                // message pump goes idle.
                Assert.False(item.Enabled);
                MessagePump.Run();
                Assert.True(item.Enabled);
                item.PerformClick();

                person.Command = new RelayCommand(p => runs.Add("second"), p => false);
                // Replacing the command observes the new one at once, with no pump run, so its
                // false CanExecute shows immediately and the click below is ignored.
                Assert.False(item.Enabled);
                item.PerformClick();

                person.Command = null;
                item.PerformClick();

                person.Command = new RelayCommand(p => runs.Add("third"));
                Assert.True(item.Enabled);

                // Once detached, neither clicks nor requeries reach the binding
                binding.DetachBinding();
                person.Command = new RelayCommand(p => runs.Add("fourth"), p => false);
                CommandManager.SuggestRequery();
                item.PerformClick();
                // Enabled keeps the value from "third", because the detached binding neither reads
                // the new command nor reacts to the requery.
                Assert.True(item.Enabled);
            }

            // Only the first command ever ran: "second" refused, the null command did nothing,
            // "third" was never clicked, and "fourth" was never bound.
            Assert.Equal(new[] { "first" }, runs);
        }

        [Fact]
        public void Click_WithNoCommandAtThePath_DoesNothingAndDisables()
        {
            var person = new TestPerson { Command = new RelayCommand(p => { throw new InvalidOperationException(); }) };
            var item = new DXMenuItem();

            // The path does not reach a command, so the item starts disabled and its click never
            // reaches the throwing command.
            DataBinding.BindClickToCommand(item, person, "Address.Command");
            Assert.False(item.Enabled);
            item.PerformClick();

            // An unresolved path is tolerated, but an object without the event fails at bind time.
            Assert.Throws<ArgumentException>(() => DataBinding.BindKeyDownToCommand(new object(), Keys.A, person, "Command"));
        }

        [Fact]
        public void KeyDownAndKeyUp_RunTheCommandOnlyForTheExactKeyData()
        {
            var runs = new List<object>();
            var person = new TestPerson { Command = new RelayCommand(runs.Add) };
            var textBox = new KeyTextBox();

            DataBinding.BindKeyDownToCommand(textBox, Keys.Control | Keys.S, () => person.Command, () => "down");
            DataBinding.BindKeyUpToCommand(textBox, Keys.F5, person, "Command", () => "up");

            textBox.Press(Keys.S);
            textBox.Press(Keys.Control | Keys.S);
            textBox.Press(Keys.Control | Keys.F5);
            // Only Control+S reaches the KeyDown binding and only a bare F5 reaches the KeyUp
            // binding; a plain S and Control+F5 match neither.
            textBox.Press(Keys.F5);

            // Disposing the control detaches its bindings
            textBox.Dispose();
            // The Disposed handlers detached both bindings, so this F5 adds nothing.
            textBox.Press(Keys.F5);

            Assert.Equal(new object[] { "down", "up" }, runs);
        }
    }
}
