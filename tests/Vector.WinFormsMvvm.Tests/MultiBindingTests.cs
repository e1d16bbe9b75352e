/*
 * Tests bindings that join several source paths into one target through an IMultiValueConverter.
 * Depending on the mode, they also split the target back into the sources. FullNameConverter joins
 * with the parameter as separator and splits back into at most two parts.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Forms;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class MultiBindingTests
    {
        public class FullNameConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                return string.Join((string)parameter, values);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Splits at the first separator only: "Cy Rome" with " " gives "Cy" and "Rome".
                return ((string)value).Split(new[] { (string)parameter }, 2, StringSplitOptions.None);
            }
        }

        [Fact]
        public void SeveralSourcesJoinIntoOneTarget_AndSplitBack()
        {
            var person = new TestPerson { Name = "Ann", Address = new TestAddress { City = "Oslo" } };
            var textBox = new TextBox();
            var label = new Label();

            // Two sources joined by the separator " ", given as an expression.
            DataBinding.BindToPropertyPathsTwoWay(() => textBox.Text, new Expression<Func<object>>[] { () => person.Name, () => person.Address.City }, new FullNameConverter(), () => " ");
            // One source with an empty separator, so the label shows just the city.
            DataBinding.BindToPropertyPathsOneWay(label, "Text", new[] { Tuple.Create<object, string>(person, "Address.City") }, new FullNameConverter(), () => "");
            Assert.Equal("Ann Oslo", textBox.Text);

            person.Name = "Bob";
            Assert.Equal("Bob Oslo", textBox.Text);

            textBox.Text = "Cy Rome";
            Assert.Equal("Cy", person.Name);
            Assert.Equal("Rome", person.Address.City);
            // The label follows the city written back by the text box binding.
            Assert.Equal("Rome", label.Text);

            // A source whose path breaks gives null to the converter
            person.Address = null;
            // The broken path gives null, which joins as empty: "Cy" + " " + "" = "Cy ".
            Assert.Equal("Cy ", textBox.Text);
            Assert.Equal("", label.Text);
        }

        [Fact]
        public void OneWayToSource_SplitsTheTargetIntoTheSources_AtBindingTime()
        {
            var person = new TestPerson { Address = new TestAddress() };
            var textBox = new TextBox { Text = "Ann Oslo" };

            // Binding copies the target into the sources straight away, split at " ".
            DataBinding.BindToPropertyPathsOneWayToSource(textBox, "Text", new[] { Tuple.Create<object, string>(person, "Name"), Tuple.Create<object, string>(person.Address, "City") }, new FullNameConverter(), () => " ");
            Assert.Equal("Ann", person.Name);
            Assert.Equal("Oslo", person.Address.City);

            textBox.Text = "Bob Rome";
            Assert.Equal("Bob", person.Name);

            person.Name = "Cy";
            // A source change never reaches the target in this mode.
            Assert.Equal("Bob Rome", textBox.Text);
        }
    }
}
