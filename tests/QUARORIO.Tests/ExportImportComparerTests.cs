using System.Collections.Generic;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // Import of filter templates (ComparerFactory's filter template comparer): an imported template is offered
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
    }
}
