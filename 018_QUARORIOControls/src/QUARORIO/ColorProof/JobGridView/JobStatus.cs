namespace QUARORIO.ColorProof.JobGridView
{
    /// <summary>
    /// Status of a job as the job grid shows it (the header status of a job). Where a status is a
    /// print status as well, it has the value of <c>QUARORIO.CPTypes.PrintStatus</c>; the job grid's
    /// own statuses follow after them.
    /// </summary>
    public enum JobStatus
    {
        Queued = 0,
        Ready = 1,
        Hold = 2,
        Processing = 3,
        Error = 4,
        Canceled = 5,
        Finished = 7,
        Preprocessing = 8,
        WaitingForUser = 9,
        InRip = 10,
        WaitingForNesting = 12,
        ImagesDeleted = 20,
        HoldForConfig = 21,
        PreprocessingHotfolders,
        Shipping,
        ShippingQuarantined,
        RipQueued,
        Imported,
        MissingPlugin,
        ReadyWithErrors,
        ReadyWithWarnings,
        ProcessingWarningsOrErrors,
        JobPreflight_Failed,
        JobPreflight_ProcessingPages_with_errors,
        JobPreparation_Failed
    }
}
