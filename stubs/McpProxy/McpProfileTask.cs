// Stand-in for the profile tasks of the multicolour profile (MCP / OpenColor) server client: a
// task asks the server to build a multicolour (or preview) profile for a project's colours and
// fetches the result. The server is not part of this project, so every server step of the
// stand-in fails and tells so in LastMessage.
using System;
using System.Collections.Generic;

namespace QUARORIO.McpProxy
{
    public class McpProfileTask
    {
        private const string NO_SERVER = "The multicolour profile server is not available.";

        private readonly McpService _service;
        private readonly Guid _projectId;

        public McpProfileTask(McpService service, Guid projectId, string name, bool forPreview)
        {
            _service = service;
            _projectId = projectId;
            Id = Guid.NewGuid();
            Name = name;
            ForPreview = forPreview;
            Images = new Dictionary<Guid, string>();
            LastMessage = string.Empty;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        public bool ForPreview { get; private set; }

        /// <summary>
        /// The images (id, name) the profile is made for.
        /// </summary>
        public Dictionary<Guid, string> Images { get; private set; }

        /// <summary>
        /// The last message of the server, or why the last step failed.
        /// </summary>
        public string LastMessage { get; protected set; }

        public bool CreatePreviewProfile()
        {
            LastMessage = NO_SERVER;
            return false;
        }

        public bool StartProfileCreation()
        {
            LastMessage = NO_SERVER;
            return false;
        }

        public bool GetProfileCreationStatus(ref string status, ref bool finished)
        {
            LastMessage = NO_SERVER;
            return false;
        }

        public bool FinishProfileCreation(string fileName)
        {
            LastMessage = NO_SERVER;
            return false;
        }

        /// <summary>
        /// The last change date of the project as the server reports it.
        /// </summary>
        public string GetProjectLastUpdate()
        {
            return _service.GetProjectLastChangeDate(_projectId);
        }
    }

    /// <summary>
    /// A task for the main program: the profile is made for the given ink names and output profile.
    /// </summary>
    public class CPMcpProfileTask : McpProfileTask
    {
        // kept as given; this stand-in has no server to hand them to
        private readonly string _outputProfile;
        private readonly bool _paperTintSimulation;
        private readonly bool _preserveColorOrder;
        private readonly IDictionary<string, string> _tags;

        public CPMcpProfileTask(McpService service, Guid projectId, List<string> colorNames, string outputProfile, string name, bool forPreview, bool paperTintSimulation, bool preserveColorOrder, IDictionary<string, string> tags)
            : base(service, projectId, name, forPreview)
        {
            ColorNames = colorNames;
            _outputProfile = outputProfile;
            _paperTintSimulation = paperTintSimulation;
            _preserveColorOrder = preserveColorOrder;
            _tags = tags;
        }

        /// <summary>
        /// The ink names the profile is made for.
        /// </summary>
        public List<string> ColorNames { get; private set; }
    }
}
