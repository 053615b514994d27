namespace QUARORIO.ColorProof.JobGridView
{
    /// <summary>
    /// Status of a job as the job grid shows it (the header status of a job). Every status the
    /// status icon map holds has the value of the <c>QUARORIO.CPTypes.PrintStatus</c> it stands for,
    /// so each print status a job takes (0-21) has its icon; the job grid's own statuses follow after them.
    /// </summary>
    public enum JobStatus
    {
        Queued = 12, // Nesting; swapped with WaitingForNesting, as the icon pool holds the waiting icon at 0 (Waiting)
        Ready = 1,
        Hold = 2,
        Processing = 3,
        Error = 4,
        Canceled = 5,
        Finished = 7,
        Preprocessing = 8,
        WaitingForUser = 9,
        InRip = 10,
        WaitingForNesting = 0,
        ImagesDeleted = 20,
        HoldForConfig = 21,
        PreprocessingHotfolders = 11, // Init
        Shipping = 13, // Drying
        ShippingQuarantined = 6, // WaitForFinish
        RipQueued = 15, // PrepareMeasuring
        Imported = 16, // InHistory, shown as Finished as its label is
        MissingPlugin = 17, // NestingCanceled
        ReadyWithErrors = 18, // NestingPrinted
        ReadyWithWarnings = 19, // NestingDeleted
        ProcessingWarningsOrErrors = 14, // Measuring
        JobPreflight_Failed = 31,
        JobPreflight_ProcessingPages_with_errors,
        JobPreparation_Failed
    }
}
