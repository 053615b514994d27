using System;
using System.Data.SQLite;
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
            // The base rows of the create step: length units and the printer types, in millimetres.
            using (var connection = new SQLiteConnection("Data Source=" + DbFile(".db")))
            {
                connection.Open();
                Assert.Equal(87L, new SQLiteCommand("SELECT COUNT(*) FROM PrinterType JOIN Unit ON Unit.ID = PrinterType.Unit WHERE LengthSign = 'mm'", connection).ExecuteScalar());
                Assert.Equal("EpsonStylusPro4900", new SQLiteCommand("SELECT Name FROM PrinterType WHERE ID = 'f5cc1a73-25dc-4b47-a36a-36e0430a3037'", connection).ExecuteScalar());
                Assert.Equal("CanoniPF6300", new SQLiteCommand("SELECT Name FROM PrinterType WHERE ID = '5dd09988-3a4d-447b-a8c2-19c9cceaf644'", connection).ExecuteScalar());
                Assert.Equal(2L, new SQLiteCommand("SELECT COUNT(*) FROM Unit WHERE LengthSign IN ('mm', 'inch')", connection).ExecuteScalar());
            }
            SQLiteConnection.ClearAllPools();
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
