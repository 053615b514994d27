using QUARORIO.PrnShared.Api;

using Types = QUARORIO.CPTypes.Printer;
using Capability = QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// Interface for settings using for connection
    /// </summary>
    public interface IConnectionSettings
    {
        /// <summary>
        /// Contains information about connection type to printer
        /// </summary>
        Capability.ICapConnection ConnectionType { get; }
    }
}
