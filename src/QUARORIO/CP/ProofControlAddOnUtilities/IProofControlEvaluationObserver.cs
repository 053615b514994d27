namespace QUARORIO.CP.ProofControlAddOnUtilities
{
    /// <summary>
    /// Proof control evaluation observer interface.
    /// </summary>
    public interface IProofControlEvaluationObserver
    {
        /// <summary>
        /// Registers an instance of an IProofControlEvaluationObserver
        /// </summary>
        void Register();

        /// <summary>
        /// Unregisters an instance of an IProofControlEvaluationObserver
        /// </summary>
        void Unregister();
    }
}
