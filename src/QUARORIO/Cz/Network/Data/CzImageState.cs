namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// State of a GalvaFen image (one printed page) as reported to the service. The image table
    /// stores it as its name; both the life cycle states and the print states computed from a
    /// job's print status are stored there.
    /// </summary>
    public enum CzImageState
    {
        Created,
        NotStarted,
        InProgress,
        Ready,
        Editing,
        Completed,
        Deleted,
        DeletedByUser,
        ProcessingError,
        UNKNOWN,
        READY,
        WARNING,
        PRINT,
        STOP
    }
}
