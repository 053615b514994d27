/*
 * Tests the two start checks. Check looks for the exact marker argument. CheckFile accepts the
 * arguments only when every one of them is an existing job file, and then returns them as the job
 * list.
 */
using System.Collections.Generic;
using System.IO;
using QUARORIO.CP.StartupChecker;
using Xunit;

namespace QUARORIO.Tests
{
    // Program.Main starts the window only when its starter passed [42] or every argument is a job file.
    public class StartupCheckerTests
    {
        [Fact]
        public void StartMarkerMustMatchExactly()
        {
            // The marker is found in second place too, not only as the first argument.
            Assert.True(CheckStartedByQUARORIO_Exe.Check(new[] { "-x", "[42]" }));
            // The number without its brackets is not the marker.
            Assert.False(CheckStartedByQUARORIO_Exe.Check(new[] { "42" }));
            Assert.False(CheckStartedByQUARORIO_Exe.Check(new string[0]));
        }

        [Fact]
        public void JobFilesAreTakenOnlyWhenEveryArgumentIsAnExistingJob()
        {
            // A unique temporary file with the .job extension, created empty, so it exists when
            // CheckFile looks.
            string job = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".job");
            File.WriteAllText(job, "");
            try
            {
                List<string> jobs;
                Assert.True(CheckStartedByQUARORIO_Exe.CheckFile(new[] { job }, out jobs));
                Assert.Equal(new[] { job }, jobs);

                // A single argument that is not a job file rejects the whole list; the out list is
                // then null, not partly filled.
                Assert.False(CheckStartedByQUARORIO_Exe.CheckFile(new[] { job, "[42]" }, out jobs));
                Assert.Null(jobs);
            }
            finally
            {
                File.Delete(job);
            }
        }
    }
}
