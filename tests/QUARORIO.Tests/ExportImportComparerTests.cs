using System.Collections.Generic;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // Import of filter templates and spot colours (ComparerFactory's comparers): an imported item is offered
    // as changed only when it differs from the installed one.
    public class ExportImportComparerTests
    {
        private static IFilterTemplate Template(params ulong[] checkSums)
        {
            var template = new FilterTemplate { Name = "Filter" };
            foreach (ulong checkSum in checkSums)
            {
                template.ICCProfileCollection.Add(new ICCProfileFilter { CheckSum = checkSum, ICCProfileFile = "profile" + checkSum + ".icc" });
            }
            return template;
        }

        [Fact]
        public void FilterTemplateWithTheSameProfilesInAnotherOrderIsEqual()
        {
            var comparer = ComparerFactory.Instance.CreateFilterTemplateFullComparer();
            IFilterTemplate installed = Template(1, 2);
            IFilterTemplate imported = Template(2, 1);
            imported.ID = installed.ID;

            Assert.Equal(0, comparer.CompareTo(installed, imported));
        }

        // An imported spot colour compared with no installed one is a difference (the comparison that lists the
        // differences says so too); two missing ones are equal.
        [Fact]
        public void SpotColorAgainstNoSpotColorIsADifference()
        {
            var comparer = ComparerFactory.Instance.CreateSpotColorVersion523Comparer();

            Assert.Equal(1, comparer.CompareTo(new QUARORIO.CP.SpotColors.SpotColor(), null));
            Assert.Equal(1, comparer.CompareTo(null, new QUARORIO.CP.SpotColors.SpotColor()));
            Assert.Equal(0, comparer.CompareTo(null, null));
        }
    }
}
