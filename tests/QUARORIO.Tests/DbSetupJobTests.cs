using System;
using System.IO;
using System.Windows.Forms;
using DbSetup.Cmd;
using Xunit;

namespace QUARORIO.Tests
{
    // DbSetup's console commands (SetupConsole) run the settings scripts built into the program on a
    // SQLite database in the program folder; -reg False keeps the registry untouched.
    [Collection("DbSetup")]
    public class DbSetupJobTests : IDisposable
    {
        private readonly string _name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private string DbFile(string extension) => Path.Combine(Application.StartupPath, _name + extension);

        private static int Run(params string[] args) => new SetupConsole().Run(args);

        public void Dispose()
        {
            File.Delete(DbFile(".db"));
            File.Delete(DbFile(".dbl"));
            File.Delete(DbFile("-saved.dbl"));
        }

        [Fact]
        public void SilentCreatesADatabaseThatPassesTheCheck()
        {
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.True(File.Exists(DbFile(".db")));
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.Equal(0, Run("check", "-name", _name));
        }

        // restore -file=FILE: the backup file that the user names.
        [Fact]
        public void BackupIsRestoredFromTheNamedFile()
        {
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.Equal(0, Run("backup", "-name", _name));
            File.Move(DbFile(".dbl"), DbFile("-saved.dbl"));
            File.Delete(DbFile(".db"));
            Assert.Equal(0, Run("restore", "-name", _name, "-file=" + DbFile("-saved.dbl")));
            Assert.True(File.Exists(DbFile(".db")));
            Assert.Equal(0, Run("check", "-name", _name));
        }
    }
}
