/*
 * Drives the DbSetup command line through SetupConsole.Run and checks its exit codes. 0 means
 * success; -1 is returned for two commands at once or for an unknown option. Removing a database
 * must leave a .dbl backup beside it, and restoring from that backup must bring the file back.
 */
using System.IO;
using DbSetup.Cmd;
using Xunit;

namespace QUARORIO.Tests
{
    // DbSetup with arguments runs its console (Program.cs); the exit code tells the installer the result.
    [Collection("DbSetup")]
    public class DbSetupConsoleTests
    {
        [Fact]
        public void HelpExitsWithZeroAndTwoCommandsAreRefused()
        {
            Assert.Equal(0, new SetupConsole().Run(new[] { "-h" }));
            // Two commands in one call are refused rather than run one after the other.
            Assert.Equal(-1, new SetupConsole().Run(new[] { "show", "silent" }));
            Assert.Equal(-1, new SetupConsole().Run(new[] { "-nosuchoption" }));
        }

        [Fact]
        public void RemoveBacksUpTheDatabaseBeforeRemovingIt()
        {
            using (var db = new DbSetupDatabase("remove"))
            {
                // The console takes the database name without its extension; the backup is
                // expected as the same path with a .dbl extension.
                string name = Path.GetFileNameWithoutExtension(db.File), backup = Path.ChangeExtension(db.File, ".dbl");
                Assert.Equal(0, new SetupConsole().Run(new[] { "remove", "-name", name }));
                Assert.False(File.Exists(db.File));
                Assert.True(File.Exists(backup));
                // The backup is deleted right after the restore, so the test leaves no .dbl file
                // behind. The restored database is then still expected in place.
                Assert.Equal(0, new SetupConsole().Run(new[] { "restore", "-name", name, "-b" }));
                File.Delete(backup);
                Assert.True(File.Exists(db.File));
            }
        }
    }
}
