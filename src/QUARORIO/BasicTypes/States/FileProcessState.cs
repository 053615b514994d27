namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// Where a hotfolder file stands in its processing.
    /// </summary>
    public enum FileProcessState
    {
        Unrecognized,
        Processing,
        Recognized,
        Processed,
        InHotfolder,
        UnRecognized,
        Waiting,
        Predecessors,
        Pending,
        Found,
        UnrecognizedByUserWF,
        Failed
    }
}
