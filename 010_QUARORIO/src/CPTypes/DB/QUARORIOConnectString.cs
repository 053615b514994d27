using System;
using System.IO;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// The connection string of the program's own database: the SQLite file colorProof.db in the
    /// QUARORIO folder of the common application data.
    /// </summary>
    public class QUARORIOConnectString : ConnectionStringBase
    {
        private const string DatabaseName = "colorProof.db";

        public QUARORIOConnectString()
            : base("Data Source=" + DefaultDatabasePath() + ";BusyTimeout=600;", DbProviderOption.SQLite, false)
        {
        }

        private static string DefaultDatabasePath()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QUARORIO");
            return Path.Combine(folder, DatabaseName);
        }
    }
}
