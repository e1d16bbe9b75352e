/*
 * Tests that NameOfHelper gives the member name from a lambda. It rejects any lambda that is not a
 * member access.
 */
using System;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class NameOfHelperTests
    {
        [Fact]
        public void GivesMemberNames_AndRejectsOtherExpressions()
        {
            var person = new TestPerson();

            Assert.Equal("Name", NameOfHelper.GetNameOf(() => person.Name));
            Assert.Equal("IsActive", NameOfHelper.GetNameOf(() => person.IsActive));

            // A method call is not a member access, so it throws with the message checked below.
            var exception = Assert.Throws<ArgumentException>(() => NameOfHelper.GetNameOf(() => person.ToString()));
            Assert.StartsWith("The expression used must be a member access expression, e.g. () => SomeProperty", exception.Message);
        }
    }
}
