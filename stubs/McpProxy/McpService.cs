// Stand-in for the client of the multicolour profile (MCP / OpenColor) server that the program
// reaches over the network. The server is not part of this project, so this client never
// connects: it keeps its connection settings and reports that no project data is available.
using System;

namespace QUARORIO.McpProxy
{
    /// <summary>
    /// Reads ("dbReadInfo") or writes a value of the program's DbInfo table for the service
    /// (id, key, value); a read returns the value, a write null.
    /// </summary>
    public delegate string McpDbInfoAccess(string action, string id, string key, string token);

    public interface IMcpService
    {
        /// <summary>
        /// Whether the server speaks the second version of the open API.
        /// </summary>
        bool IsOpenAPIV2 { get; }

        /// <summary>
        /// The last change date of a project as the server reports it; "-" when it has none.
        /// </summary>
        string GetProjectLastChangeDate(Guid projectId);
    }

    public class McpService : IMcpService
    {
        // kept as given; this stand-in has no server to hand them to
        private readonly string _connection;
        private readonly long _lastSerial;
        private readonly McpDbInfoAccess _dbInfoAccess;

        public McpService(string connection)
            : this(connection, 0, null)
        {
        }

        public McpService(string connection, long lastSerial, McpDbInfoAccess dbInfoAccess)
        {
            _connection = connection;
            _lastSerial = lastSerial;
            _dbInfoAccess = dbInfoAccess;
        }

        /// <summary>
        /// No server is reached by this stand-in, so it never reports the second API version.
        /// </summary>
        public bool IsOpenAPIV2 => false;

        /// <summary>
        /// No server is reached by this stand-in, so no project has a change date.
        /// </summary>
        public string GetProjectLastChangeDate(Guid projectId)
        {
            return "-";
        }

        /// <summary>
        /// No server is reached by this stand-in, so the project query has no answer.
        /// </summary>
        public string GetProjects(string filter)
        {
            return string.Empty;
        }

        /// <summary>
        /// No server is reached by this stand-in, so a project has no colours.
        /// </summary>
        public Definitions.McpColors GetColors(Guid projectId)
        {
            return new Definitions.McpColors();
        }
    }
}
