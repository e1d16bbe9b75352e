/*
 * Tests that dropping data on a control runs a bound command. DropPanel fakes a drag by calling
 * the protected OnDragEnter, OnDragOver and OnDragDrop handlers directly. The tests then read the
 * effect the binding set on the event args, where None means the drop is refused. Files builds
 * file-drop data, and TextDropConverter turns dropped text into the command parameter. Each test
 * reads a panel's Handle, which creates its window handle, before dragging over it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class DropBindingTests
    {
        public class DropPanel : Panel
        {
            /// <summary>
            /// Drags the data over the panel with the given key state, drops it when asked, and
            /// gives the effect that the panel showed while dragging.
            /// </summary>
            public DragDropEffects Drag(IDataObject data, int keyState, bool drop)
            {
                // Enter and over each get their own args with every effect allowed, so the check
                // below shows the binding picks the same effect for the same data and keys on both
                // events.
                var enter = new DragEventArgs(data, keyState, 0, 0, DragDropEffects.All, DragDropEffects.All);
                OnDragEnter(enter);
                var over = new DragEventArgs(data, keyState, 0, 0, DragDropEffects.All, DragDropEffects.All);
                OnDragOver(over);
                Assert.Equal(enter.Effect, over.Effect);

                if (drop)
                {
                    // The drop allows only the effect chosen during drag-over, as a real drop
                    // would.
                    OnDragDrop(new DragEventArgs(data, keyState, 0, 0, DragDropEffects.All, over.Effect));
                    // Pumps messages after the drop so that anything queued on this thread by it
                    // has run before the caller asserts.
                    MessagePump.Run();
                }
                return over.Effect;
            }
        }

        public class TextDropConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // GetData gives null when the data holds no text, and the converter then returns
                // null. Otherwise it appends the parameter, so "note" with "!" gives "note!".
                var text = ((IDataObject)value).GetData(DataFormats.Text) as string;
                return text == null ? null : text + parameter;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The Ctrl bit of the key state passed in drag events, used here to choose the definition
        /// declared with DragAndDropKeyStates.CtrlKey.
        /// </summary>
        private const int CtrlKeyState = 8;

        private static IDataObject Files(params string[] fileNames)
        {
            var data = new DataObject();
            data.SetData(DataFormats.FileDrop, fileNames);
            return data;
        }

        [Fact]
        public void FilesDrop_RunsTheCommandOfTheDefinitionThatMatchesTheKeys()
        {
            var dropped = new List<string>();
            var person = new TestPerson { Command = new RelayCommand(p => dropped.Add("move " + string.Join(",", (string[])p))) };
            // The copy command can execute only when exactly one file is dropped.
            var copy = new TestPerson { Command = new RelayCommand(p => dropped.Add("copy " + string.Join(",", (string[])p)), p => ((string[])p).Length == 1) };
            var panel = new DropPanel();
            var handle = panel.Handle;

            // Two definitions on one panel: Move with no keys, taking its command from an
            // expression, and Copy with Ctrl, taking it from an object and a property name.
            var binding = DataBinding.BindFilesDropToCommands(panel, new[]
            {
                new DropBindingDefinition(DragDropEffects.Move, DragAndDropKeyStates.None, () => person.Command),
                new DropBindingDefinition(DragDropEffects.Copy, DragAndDropKeyStates.CtrlKey, copy, "Command")
            });

            var single = new DropPanel();
            handle = single.Handle;
            DataBinding.BindFilesDropToCommand(single, DragDropEffects.Link, person, "Command");
            // The single-definition binding answers Link even with Ctrl held and runs the move
            // command, which records "move z.txt" first.
            Assert.Equal(DragDropEffects.Link, single.Drag(Files("z.txt"), CtrlKeyState, true));

            Assert.Equal(DragDropEffects.Move, panel.Drag(Files("a.txt"), 0, true));
            Assert.Equal(DragDropEffects.Copy, panel.Drag(Files("b.txt"), CtrlKeyState, true));
            // Ctrl picks the Copy definition, but its command refuses two files, so the effect is
            // None and nothing is recorded.
            Assert.Equal(DragDropEffects.None, panel.Drag(Files("c.txt", "d.txt"), CtrlKeyState, true));
            Assert.Equal(DragDropEffects.None, panel.Drag(Files(), 0, true));
            Assert.Equal(DragDropEffects.None, panel.Drag(new DataObject(DataFormats.Text, "text"), 0, true));

            person.Command = null;
            // A null command gives None, even though the Move definition matches the keys.
            Assert.Equal(DragDropEffects.None, panel.Drag(Files("e.txt"), 0, true));

            binding.DetachBinding();
            person.Command = new RelayCommand(p => dropped.Add("detached"));
            // Once detached, the panel refuses the drop even though a new command is set.
            Assert.Equal(DragDropEffects.None, panel.Drag(Files("f.txt"), 0, true));

            Assert.Equal(new[] { "move z.txt", "move a.txt", "copy b.txt" }, dropped);
        }

        [Fact]
        public void ObjectsDrop_RunsTheCommandWithTheConvertedObject()
        {
            var dropped = new List<object>();
            var person = new TestPerson { Command = new RelayCommand(dropped.Add) };
            var panel = new DropPanel();
            var handle = panel.Handle;

            DataBinding.BindObjectsDropToCommand(panel, DragDropEffects.Link, () => person.Command, new TextDropConverter(), () => "!");

            Assert.Equal(DragDropEffects.Link, panel.Drag(new DataObject(DataFormats.Text, "note"), 0, true));
            Assert.Equal(DragDropEffects.None, panel.Drag(new DataObject(), 0, true));

            // Disposing the control detaches the binding
            panel.Dispose();
            // Drags without dropping, so only the enter and over handlers run on the disposed
            // panel.
            panel.Drag(new DataObject(DataFormats.Text, "late"), 0, false);

            Assert.Equal(new object[] { "note!" }, dropped);
        }
    }
}
