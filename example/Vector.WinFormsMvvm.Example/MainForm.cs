/*
 * Builds a fixed layout of a name box, an Add button, a greeting label and a list, and wires each
 * one to the view model passed in; the form keeps no state of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm.Example
{
    /// <summary>
    /// The example's only form; everything it shows comes from its view model through DataBinding.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm(GreetingViewModel viewModel)
        {
            Text = "Vector.WinFormsMvvm example";
            ClientSize = new Size(320, 240);

            var nameTextBox = new TextBox { Location = new Point(12, 12), Width = 200 };
            var addButton = new Button { Location = new Point(220, 10), Width = 88, Text = "Add" };
            var greetingLabel = new Label { Location = new Point(12, 44), Width = 296 };
            var greetingsListBox = new ListBox { Location = new Point(12, 72), Size = new Size(296, 156) };
            Controls.AddRange(new Control[] { nameTextBox, addButton, greetingLabel, greetingsListBox });

            // Two-way, so typing writes Name, which in turn refreshes the greeting label bound
            // below; the one-way bindings only read from the view model.
            DataBinding.BindToPropertyPathTwoWay(() => nameTextBox.Text, () => viewModel.Name);
            DataBinding.BindToPropertyPathOneWay(() => greetingLabel.Text, () => viewModel.Greeting);
            DataBinding.BindToPropertyPathOneWay(() => greetingsListBox.DataSource, () => viewModel.Greetings);
            DataBinding.BindClickToCommand(addButton, () => viewModel.AddGreetingCommand);
        }
    }
}
