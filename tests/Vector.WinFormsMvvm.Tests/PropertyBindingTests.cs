/*
 * Tests single-path property bindings in every mode: one way, two way, one way to source and once
 * per source path change. The tests cover value maps and converters, delayed updates, detaching
 * and refreshing, and checks on paths. Bindings are made both from expressions and from objects
 * with dotted path strings. The rest of each test shows how later changes to either side spread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class PropertyBindingTests
    {
        public class ScaleConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Appends "x" and the parameter: "5" with 2 gives "5x2"; null stays null.
                return value == null ? null : ((string)value + "x" + parameter);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var text = (string)value;
                // Strips the suffix again: "7x3" with 3 cuts 1 + 1 characters to give "7". Text
                // without the suffix gives DataBinding.DoNothing, so the source is left alone.
                return text.EndsWith("x" + parameter) ? text.Substring(0, text.Length - 1 - parameter.ToString().Length) : DataBinding.DoNothing;
            }
        }

        /// <summary>
        /// Counts assignments so the delay test can tell how many times the binding wrote the
        /// target.
        /// </summary>
        public class TargetWithCount
        {
            private string mValue;

            public int Assignments { get; private set; }

            public string Value
            {
                get { return mValue; }
                set { mValue = value; Assignments++; }
            }
        }

        [Fact]
        public void OneWay_FollowsEveryObjectOnThePath()
        {
            var person = new TestPerson { Address = new TestAddress { City = "Oslo" } };
            var label = new Label();

            DataBinding.BindToPropertyPathOneWay(label, "Text", person, "Address.City");
            Assert.Equal("Oslo", label.Text);

            person.Address.City = "Rome";
            Assert.Equal("Rome", label.Text);

            var oldAddress = person.Address;
            // Replacing the middle object rebinds to the new address, and the old one is dropped
            // below.
            person.Address = new TestAddress { City = "Bern" };
            Assert.Equal("Bern", label.Text);

            // The replaced object is no longer followed
            oldAddress.City = "Lima";
            Assert.Equal("Bern", label.Text);

            person.Address = null;
            // Once the path breaks, the label text is cleared.
            Assert.Equal("", label.Text);
        }

        [Fact]
        public void OneWay_GivesAValueTypeTargetItsDefault_WhenThePathBreaks()
        {
            var person = new TestPerson { Address = new TestAddress { City = "on" } };
            var checkBox = new CheckBox();

            // The dictionary maps source values to target values, so "on" gives true.
            DataBinding.BindToPropertyPathOneWay(() => checkBox.Checked, () => person.Address.City, new Dictionary<string, bool> { { "on", true } });
            Assert.True(checkBox.Checked);

            person.Address = null;
            // A broken path gives the bool target its default, false.
            Assert.False(checkBox.Checked);
        }

        [Fact]
        public void TwoWay_WritesTargetChangesBack()
        {
            var person = new TestPerson { Name = "Ann" };
            var textBox = new TextBox();

            DataBinding.BindToPropertyPathTwoWay(() => textBox.Text, () => person.Name);
            Assert.Equal("Ann", textBox.Text);

            textBox.Text = "Bob";
            Assert.Equal("Bob", person.Name);

            person.Name = "Cy";
            Assert.Equal("Cy", textBox.Text);
        }

        [Fact]
        public void OneWayToSource_SetsTheSourceAtBindingTime_AndNeverTheTarget()
        {
            var person = new TestPerson { Name = "Ann" };
            var textBox = new TextBox { Text = "typed" };

            // Binding copies the target into the source at once, and from then on only target
            // changes flow.
            DataBinding.BindToPropertyPathOneWayToSource(textBox, "Text", person, "Name");
            Assert.Equal("typed", person.Name);

            textBox.Text = "more";
            Assert.Equal("more", person.Name);

            person.Name = "Cy";
            Assert.Equal("more", textBox.Text);
        }

        [Fact]
        public void OncePerSourcePathChange_TakesTheValueOnlyWhenThePathResolves()
        {
            var person = new TestPerson { Address = new TestAddress { City = "Oslo" } };
            var label = new Label();
            var textBox = new TextBox();

            DataBinding.BindToPropertyPathOncePerSourcePathChange(() => label.Text, () => person.Address.City);
            // The second binding takes the value the same way, then writes target changes back to
            // the source.
            DataBinding.BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource(textBox, "Text", person, "Address.City");
            Assert.Equal("Oslo", label.Text);
            Assert.Equal("Oslo", textBox.Text);

            person.Address.City = "Rome";
            // A change inside the same Address is not taken, since the path objects stayed the
            // same.
            Assert.Equal("Oslo", label.Text);
            Assert.Equal("Oslo", textBox.Text);

            person.Address = new TestAddress { City = "Bern" };
            // Replacing Address changes the path, so both targets take the new city.
            Assert.Equal("Bern", label.Text);
            Assert.Equal("Bern", textBox.Text);

            textBox.Text = "Lima";
            Assert.Equal("Lima", person.Address.City);
            // The label keeps "Bern", because the city changed inside the same address.
            Assert.Equal("Bern", label.Text);
        }

        [Fact]
        public void ValueMapAndConverter_ConvertBothWays()
        {
            var person = new TestPerson { IsActive = true, Name = "5" };
            var mapped = new TextBox();
            var converted = new TextBox();
            var parameter = 2;

            // The same dictionary serves both ways: "No" maps back to false.
            DataBinding.BindToPropertyPathTwoWay(mapped, "Text", person, "IsActive", new Dictionary<bool, string> { { true, "Yes" }, { false, "No" } });
            DataBinding.BindToPropertyPathTwoWay(() => converted.Text, () => person.Name, new ScaleConverter(), () => parameter);
            Assert.Equal("Yes", mapped.Text);
            Assert.Equal("5x2", converted.Text);

            mapped.Text = "No";
            Assert.False(person.IsActive);

            // The parameter expression is read when converting, so the new value 3 applies to the
            // next write-back.
            parameter = 3;
            converted.Text = "7x3";
            Assert.Equal("7", person.Name);

            // DoNothing from the converter leaves the source alone
            converted.Text = "8";
            Assert.Equal("7", person.Name);
        }

        [Fact]
        public void Delay_OnlyTheLastQuickChangeReachesTheTarget()
        {
            var person = new TestPerson { Name = "a" };
            var target = new TargetWithCount();

            // With a 100 ms delay, the three quick changes below leave the target untouched until
            // messages are pumped.
            DataBinding.BindToPropertyPathOneWay(target, "Value", person, "Name", targetUpdateDelayInMilliseconds: 100);
            person.Name = "b";
            person.Name = "c";
            person.Name = "d";
            Assert.Equal(0, target.Assignments);

            // Pumping for 400 ms lets the delay run out, and only the last value "d" is written,
            // once.
            MessagePump.Run(400);
            Assert.Equal(1, target.Assignments);
            Assert.Equal("d", target.Value);

            // A negative delay is refused.
            Assert.Throws<ArgumentOutOfRangeException>(
                () => DataBinding.BindToPropertyPathOneWay(target, "Value", person, "Name", targetUpdateDelayInMilliseconds: -1));
        }

        [Fact]
        public void DetachStopsUpdates_RefreshResumes_DisposingTheTargetDetaches()
        {
            var person = new TestPerson { Name = "Ann" };
            var label = new Label();
            var disposedLabel = new Label();

            var binding = DataBinding.BindToPropertyPathOneWay(label, "Text", person, "Name");
            DataBinding.BindToPropertyPathOneWay(disposedLabel, "Text", person, "Name");
            binding.DetachBinding();
            disposedLabel.Dispose();

            person.Name = "Bob";
            Assert.Equal("Ann", label.Text);
            // Disposing the target label also stops its updates.
            Assert.Equal("Ann", disposedLabel.Text);

            // Refreshing a detached binding reads the current source value into the target again.
            binding.RefreshBinding();
            Assert.Equal("Bob", label.Text);
        }

        [Fact]
        public void Paths_AreCheckedForEmptySegmentsAndMissingProperties()
        {
            var person = new TestPerson { Address = new TestAddress() };
            var label = new Label();

            // An empty path, an empty segment and a trailing dot are all refused before any
            // property lookup.
            foreach (var path in new[] { "", "Address..City", "Address." })
            {
                var invalid = Assert.Throws<ArgumentException>(() => DataBinding.BindToPropertyPathOneWay(label, "Text", person, path));
                Assert.StartsWith("Specified path not recognized as valid binding source or target object path", invalid.Message);
            }

            var missing = Assert.Throws<ArgumentException>(() => DataBinding.BindToPropertyPathOneWay(label, "Text", person, "Address.Street"));
            Assert.Equal("Could not resolve source property for binding from provided source expression", missing.Message);

            // The target property name is checked too.
            var missingTarget = Assert.Throws<ArgumentException>(() => DataBinding.BindToPropertyPathOneWay(label, "Caption", person, "Name"));
            Assert.Equal("Could not resolve target property for binding from provided target expression", missingTarget.Message);

            // A path that stops at a null object is not checked beyond it
            person.Address = null;
            // Address is null, so the missing Street beyond it is not checked and the label is
            // cleared.
            DataBinding.BindToPropertyPathOneWay(label, "Text", person, "Address.Street");
            Assert.Equal("", label.Text);
        }
    }
}
