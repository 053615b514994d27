/*
 * Names the file under the system path that holds saved strip changes.
 */
namespace QUARORIO.CP.ProofControlInline
{
    class ProofControlInlineConstants
    {
        public const string ProofControlInlinePausedWorkflowsFile = "ProofControlInlinePausedWorkflows.dat";
    }
}
