// Stand-in for the colour lists of the multicolour profile (MCP / OpenColor) server client:
// the colours a server project can print, by how they match. The server is not part of this
// project; the stand-in client hands out empty lists.
using System.Collections.Generic;

namespace QUARORIO.McpProxy.Definitions
{
    /// <summary>
    /// A colour of a server project.
    /// </summary>
    public class McpColor
    {
        public McpColor(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The colours of a server project: exact matches, alternatives and raster fallbacks.
    /// </summary>
    public class McpColors
    {
        public McpColors()
        {
            ColorsExactMatch = new List<McpColor>();
            ColorsAlternative = new List<McpColor>();
            ColorsRasterFallback = new List<McpColor>();
        }

        public List<McpColor> ColorsExactMatch { get; private set; }

        public List<McpColor> ColorsAlternative { get; private set; }

        public List<McpColor> ColorsRasterFallback { get; private set; }

        /// <summary>
        /// True when the project has no colour at all.
        /// </summary>
        public bool IsEmpty
        {
            get { return ColorsExactMatch.Count == 0 && ColorsAlternative.Count == 0 && ColorsRasterFallback.Count == 0; }
        }
    }
}
