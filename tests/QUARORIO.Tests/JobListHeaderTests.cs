using System.Linq;
using System.Windows.Forms;
using QUARORIO.ColorProof.JobGridView;
using QUARORIO.CP.GUIElements.JobGridView;
using Xunit;

namespace QUARORIO.Tests
{
    // The job and history lists (JobListWorking) give their grid the localized resources, where every column header
    // of a job row is looked up as "JobListView_" + persistence id + "_" + header.
    public class JobListHeaderTests
    {
        [Fact]
        public void EveryColumnOfAJobRowHasItsOwnHeaderText()
        {
            using (var grid = new JobGridView())
            {
                grid.PersitanceID = "JobListView";
                grid.StringResourceManager = QUARORIO.Localized.Resources.Properties.Resources.ResourceManager;
                grid.InitializeColumns(new JobGridViewJobItem());

                string[] headers = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                Assert.Equal(11, headers.Length);
                Assert.DoesNotContain(headers, string.IsNullOrEmpty);
                Assert.Equal(headers.Length, headers.Distinct().Count());
            }
        }
    }
}
