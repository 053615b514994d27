using System.Collections.Generic;
using QUARORIO.BasicTools.Util;
using Xunit;

namespace QUARORIO.Tests
{
    // Spot colours of an iteration are listed in natural order (SpotColorItem, SpotColorIterationJobCreator).
    public class StringLogicalComparerTests
    {
        [Fact]
        public void NumbersSortByValueAndLettersIgnoreCase()
        {
            var names = new List<string> { "Pantone 10", "pantone 9", "Pantone 100", "" , null, "#Spot" };
            names.Sort(new StringLogicalComparer());
            Assert.Equal(new[] { null, "", "#Spot", "pantone 9", "Pantone 10", "Pantone 100" }, names);
        }
    }
}
