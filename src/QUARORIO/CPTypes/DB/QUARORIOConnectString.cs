using System;
using System.IO;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// The connection string of the program's own database: the data source DbSetup wrote to DBInit
    /// (HKLM Software\QUARORIO\System), else the SQLite file colorProof.db in the QUARORIO folder of
    /// the common application data.
    /// </summary>
    public class QUARORIOConnectString : ConnectionStringBase
    {
        private const string DatabaseName = "colorProof.db";

        public QUARORIOConnectString()
            : base(DataSource() + "BusyTimeout=600;", DbProviderOption.SQLite, false)
        {
        }

        private static string DataSource()
        {
            string dbInit = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringLocalMachine(@"Software\QUARORIO\System", "DBInit", string.Empty);
            return string.IsNullOrEmpty(dbInit) ? "Data Source=" + DefaultDatabasePath() + ";" : dbInit.TrimEnd(';') + ";";
        }

        private static string DefaultDatabasePath()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QUARORIO");
            return Path.Combine(folder, DatabaseName);
        }
    }
}
