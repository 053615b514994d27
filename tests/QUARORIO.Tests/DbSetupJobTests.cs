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
            File.Delete(DbFile(".xml"));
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

        // -config FILE: the settings script that the user names runs instead of the default silent update.
        [Fact]
        public void SilentRunsTheNamedConfigFileInsteadOfTheUpdate()
        {
            File.WriteAllText(DbFile(".xml"), "<DBSetupSettings Name=\"Nothing\"><SqlCompactsAccounts><DBAccount Username=\"sa\" /></SqlCompactsAccounts><DBScripts /></DBSetupSettings>");
            Assert.Equal(0, Run("silent", "-p", "SQLite", "-name", _name, "-reg", "False", "-config=" + DbFile(".xml")));
            Assert.False(File.Exists(DbFile(".db")));
        }

        // A script's variable built from a setup variable follows that variable when the setup changes it.
        [Fact]
        public void ScriptVariableFollowsTheChangedSetupVariable()
        {
            var setup = new DbSetup.ScriptEngine.VariableManager();
            setup.StoreVariableValue("GMGVAR(DIR)", "a");
            var script = new DbSetup.ScriptEngine.VariableManager(setup, new[] { new DbSetup.XMLDBSetup.DBScriptVariable { Name = "GMGVAR(FILE)", Value = "GMGVAR(DIR)/x.db" } });
            Assert.Equal("a/x.db", script.GetVariableValue("GMGVAR(FILE)"));
            setup.StoreVariableValue("GMGVAR(DIR)", "b");
            Assert.Equal("b", setup.GetVariableValue("GMGVAR(DIR)"));
            Assert.Equal("b/x.db", script.GetVariableValue("GMGVAR(FILE)"));
        }
    }
}
