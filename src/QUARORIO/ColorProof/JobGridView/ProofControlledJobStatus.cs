namespace QUARORIO.ColorProof.JobGridView
{
    /// <summary>
    /// Result of the proof control of a job, shown as an icon in the job grid. The values index the
    /// grid's proof control images, so they run from 0 without gaps.
    /// </summary>
    public enum ProofControlledJobStatus
    {
        ProofPassed = 0,
        ProofFailed = 1,
        ProofFailedWithCustomConstraints = 2,
        ProofFailedLogicalCondition = 3
    }
}
