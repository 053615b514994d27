using BasicTools.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.Caching
{
    /// <summary>
    /// Cache for workflows: Get loads a workflow from the database when it is not cached or has
    /// changed since the last round.
    /// </summary>
    public interface IWorkflowCache : IEntityCache<IWorkflow>
    {
    }
}
