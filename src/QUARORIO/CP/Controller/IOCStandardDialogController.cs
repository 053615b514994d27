/*
 * Declares update calls for an Mcp database connection, its printing conditions and the selected
 * project. Three events signal changes to the connection string, the database and the project.
 */
using System;

namespace QUARORIO.CP.Controller
{
    public interface IOCStandardDialogController
    {
        Dialogs.MxnStandardPropertiesModel MxnStandardModel { get; }

        void UpdateMcpDatabaseConnectionString();
        void UpdateMcpDatabaseConnectionProperties();
        void UpdateMcpPrintingConditionsProperties();
        void UpdateSelectedOpenColorProject(Guid projectId);

        event EventHandler<EventArgs> McpConnectionStringChanged;
        event EventHandler<EventArgs> McpDatabaseChanged;
        event EventHandler<EventArgs> McpProjectChanged;
    }
}
