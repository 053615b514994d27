using QUARORIO.CPTypes.System;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.WorkflowStructure.Controllers
{
    /// <summary>
    /// Static factory so callers get an IWorkflowManager without referencing the concrete
    /// WorkflowManager type.
    /// </summary>
    public class WorkflowManagerFactory
    {
        /// <summary>
        /// Creates the workflow manager.
        /// </summary>
        /// <param name="cpSystem">The cp system.</param>
        public static IWorkflowManager CreateWorkflowManager(ICPSystem cpSystem)
        {
            return new WorkflowManager(cpSystem);
        }
    }
}
