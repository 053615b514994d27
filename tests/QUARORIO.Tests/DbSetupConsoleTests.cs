/*
 * Runs SetupConsole.Run with argument arrays and checks its exit code: 0 on success, -1 for
 * refused input. One test removes a fresh database and restores it from its backup, and another
 * calls the private Encode through reflection.
 */
using System.IO;
using System.Reflection;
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
            // Two commands together, or an unknown option, give -1.
            Assert.Equal(-1, new SetupConsole().Run(new[] { "show", "silent" }));
            Assert.Equal(-1, new SetupConsole().Run(new[] { "-nosuchoption" }));
        }

        [Fact]
        public void RemoveBacksUpTheDatabaseBeforeRemovingIt()
        {
            using (var db = new DbSetupDatabase("remove"))
            {
                // The backup path is the database path with a .dbl extension, e.g.
                // remove1a2b3c4d.db gives remove1a2b3c4d.dbl.
                string name = Path.GetFileNameWithoutExtension(db.File), backup = Path.ChangeExtension(db.File, ".dbl");
                Assert.Equal(0, new SetupConsole().Run(new[] { "remove", "-name", name }));
                Assert.False(File.Exists(db.File));
                Assert.True(File.Exists(backup));
                // -b restores from that backup, after which the backup is deleted and the database
                // file must exist again.
                Assert.Equal(0, new SetupConsole().Run(new[] { "restore", "-name", name, "-b" }));
                File.Delete(backup);
                Assert.True(File.Exists(db.File));
            }
        }

        // Encoding a file (the console's encode step) writes the ".upd" file beside it and ends with the success code.
        [Fact]
        public void EncodeWritesTheUpdateFileAndReturnsSuccess()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, "abc");
            try
            {
                // Invoke returns the exit code boxed as an object; Assert.Equal compares it by
                // Equals, so a boxed 0 passes.
                object code = typeof(SetupConsole).GetMethod("Encode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new SetupConsole(), new object[] { file });
                Assert.Equal(0, code);
                Assert.True(File.Exists(file + ".upd"));
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + ".upd");
            }
        }
    }
}
