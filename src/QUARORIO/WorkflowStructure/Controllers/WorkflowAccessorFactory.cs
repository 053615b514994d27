/*
 * Returns a new WorkflowAccessor on each call, typed as IWorkflowAccessor.
 */
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.WorkflowStructure.Controllers
{
    public class WorkflowAccessorFactory
    {
        public static IWorkflowAccessor CreateWorkflowAccessor()
        {
            return new WorkflowAccessor();
        }
    }
}
