namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// State of a job ticket as reported to the GalvaFen service.
    /// </summary>
    public enum CzJobTicketState
    {
        Incoming,
        IncomingSleep,
        Processing,
        Processed,
        Archived,
        Error,
        WaitForApproval,
        DownloadErrors,
        ValidationError,
        ProcessingError,
        CommandFailed
    }
}
