/*
 * Static factory methods, each wrapping the given ICPSystem in a new visitor and returning it as
 * an IVisitorLauncher over workflow elements, so callers can start a traversal without naming the
 * concrete visitor class.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.Controllers
{
    public class WorkflowVisitorFactory
    {
        public static IVisitorLauncher<IWorkflowElement> GetWorkflowColorProcessVisitor(ICPSystem cpSystem)
        {
            return new WorkflowColorProcessVisitor(cpSystem);
        }

        public static IVisitorLauncher<IWorkflowElement> GetWorkflowRipVistor(ICPSystem cpSystem)
        {
            return new WorkflowRipVisitor(cpSystem);
        }

        public static IVisitorLauncher<IWorkflowElement> GetWorkflowBackgroundChannelVisitor(ICPSystem cpSystem)
        {
            return new WorkflowBackgroundChannelVisitor(cpSystem);
        }
    }
}
