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
        }

        [Fact]
        public void SilentCreatesADatabaseThatPassesTheCheckAndRemoveDeletesIt()
        {
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.True(File.Exists(DbFile(".db")));
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.Equal(0, Run("check", "-name", _name));
            Assert.Equal(0, Run("remove", "-name", _name));
            Assert.False(File.Exists(DbFile(".db")));
        }

        [Fact]
        public void BackupAndRestoreBringTheDatabaseBack()
        {
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False"));
            Assert.Equal(0, Run("backup", "-name", _name));
            Assert.True(File.Exists(DbFile(".dbl")));
            File.Delete(DbFile(".db"));
            Assert.Equal(0, Run("restore", "-name", _name, "-b"));
            Assert.True(File.Exists(DbFile(".db")));
            Assert.Equal(0, Run("check", "-name", _name));
        }
    }
}
