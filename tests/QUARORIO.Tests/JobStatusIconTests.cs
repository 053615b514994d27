using System.Drawing;
using System.Linq;
using System.Reflection;
using QUARORIO.ColorProof;
using QUARORIO.ColorProof.JobGridView;
using QUARORIO.CPTypes;
using Xunit;

namespace QUARORIO.Tests
{
    // The job and history lists draw a job's row with the icon its grid keys by the job's print status (JobListWorking
    // hands the grid its list source, which gives the icons); a status without a key leaves the row undrawn.
    public class JobStatusIconTests
    {
        [Fact]
        public void EveryPrintStatusOfAJobHasItsIconAndInHistoryShowsFinished()
        {
            using (var grid = new JobGridView())
            {
                grid.ListSource = new HistorySource(null, new StatusIconPool());

                Assert.All(Enumerable.Range(0, (int)PrintStatus.HeldWaitngForConfig + 1),
                    s => Assert.True(grid.StatusImages.ContainsKey(s), ((PrintStatus)s).ToString()));
                Assert.Same(grid.StatusImages[(int)PrintStatus.Finished], grid.StatusImages[(int)PrintStatus.InHistory]);
                // Waiting jobs and nesting jobs (12) show the waiting icon the pool holds for Waiting.
                Assert.NotNull(grid.StatusImages[(int)PrintStatus.Waiting]);
                Assert.Same(grid.StatusImages[(int)PrintStatus.Waiting], grid.StatusImages[(int)PrintStatus.Nesting]);
            }
        }

        // A job's header message row is drawn shortened to the row width; a message of one word wider than the row is
        // drawn as it is (clipped) instead of being lost.
        [Fact]
        public void HeaderMessageOfOneLongWordIsStillDrawn()
        {
            var harmonize = typeof(JobGridViewTemplateRow).GetMethod("HarmonizeStringWidthWithRowWidth", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var bitmap = new Bitmap(10, 10))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font("Verdana", 8))
            {
                string message = @"C:\Hotfolders\Input\Proof.pdf";
                Assert.Equal(message, harmonize.Invoke(new JobGridViewTemplateRow(), new object[] { graphics, message, 20, font }));
            }
        }
    }
}
