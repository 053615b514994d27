/*
 * Probes a server by connection string; the second method returns HttpStatusCode?, so the result
 * may be null.
 */
using System;
using System.Net;

namespace QUARORIO.ExportImport.Interfaces
{
    public interface IQuarorioExportImportOpenColorServerConnCheck
    {
        bool CheckOpenColorServerConnection(String databaseConnection);

        HttpStatusCode? CheckServerConnection(String databaseConnection);
    }
}
