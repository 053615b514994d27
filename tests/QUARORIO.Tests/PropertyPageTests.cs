/*
 * Checks how QUARORIOPropertyPage turns properties marked with QUARORIODisplay into rows. An int
 * array must give one row per element. A Parent and Child that point at each other must still
 * produce the child's rows. The nested classes are only objects to show.
 */
using QUARORIO.Tools.Attributes;
using Xunit;

namespace QUARORIO.Tests
{
    // Property pages of the dialogs (QUARORIOPropertyPage): every marked property of the shown object gets a row.
    public class PropertyPageTests
    {
        public class Channels
        {
            [QUARORIODisplay("Levels", "Channels", "Ink levels")]
            public int[] Levels { get; set; }
        }

        public class Parent
        {
            [QUARORIODisplay("Name", "Parent", "Name")]
            public string Name { get; set; }

            [QUARORIODisplay("Child", "Parent", "Child")]
            public Child Child { get; set; }
        }

        public class Child
        {
            [QUARORIODisplay("Size", "Child", "Size")]
            public int Size { get; set; }

            [QUARORIODisplay("Parent", "Child", "Parent")]
            public Parent Parent { get; set; }
        }

        [Fact]
        public void IntegerArrayPropertyGetsOneRowPerElement()
        {
            var page = new QUARORIOPropertyPage(new object[] { new Channels { Levels = new[] { 10, 20 } } }, null, null, false);

            // The two elements 10 and 20 give two rows.
            Assert.Equal(2, page.GetProperties().Count);
        }

        [Fact]
        public void ChildHoldingItsParentIsShown()
        {
            var parent = new Parent { Name = "p" };
            // Child points back at parent, so walking the properties meets parent a second time.
            parent.Child = new Child { Size = 3, Parent = parent };

            var page = new QUARORIOPropertyPage(new object[] { parent }, null, null, false);

            // Finding Size shows that the child's rows were built despite the cycle.
            Assert.NotNull(page.GetProperties().Find("Size", false));
        }
    }
}
