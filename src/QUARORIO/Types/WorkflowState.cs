/*
 * Values for IWorkflow.CurrentWorkflowState, implicitly numbered from Ready at 0 to Waiting at 17.
 */
namespace QUARORIO.Types
{
    public enum WorkflowState
    {
        Ready,
        Error,
        Hold,
        Process,
        Warn,
        New,
        Active,
        EditSourceSession,
        EditSourcePrinter,
        EditSourceAL,
        ReloadPrinter,
        Idle,
        Invalid,
        Paused,
        FailedOnHold,
        Normal,
        ProofsArrived,
        Waiting,
    }
}
