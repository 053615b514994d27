using System;
using System.Windows.Forms;

namespace QUARORIO.CP.Tools
{
    /// <summary>
    /// First access to the program's database: connection test, version and system rows, and
    /// the clean copy of an oversized database.
    /// </summary>
    public interface IDBConnectLoader
    {
        bool TestDbConnection();

        Version ReadCpVersion();

        Version ReadDbVersion();

        bool MakeDBCleanCopy(ref String infoXml, Form progress, double exchangeBorder);

        void WriteServiceDbInfo(string resXml);
    }
}
