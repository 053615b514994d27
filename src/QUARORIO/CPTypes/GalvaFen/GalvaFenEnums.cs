/*
 * Declares three enums for connection status, file transfer status and job ticket states, each
 * numbered implicitly from 0.
 */
namespace QUARORIO.CPTypes.GalvaFen
{
    /// <summary>
    /// Values are implicit, from 0 upward, so inserting a member shifts every later value.
    /// </summary>
    public enum GalvaFenConnectionState
    {
        /// <summary>
        /// Connected is 0, so an unassigned field of this type reads as Connected, not
        /// Disconnected.
        /// </summary>
        Connected,
        Disconnected,
        WrongUsername,
        WrongPassword,
        UnspecifiedError,
        Timeout,
        ConnectionFailed,
        UriAddressEmpty,
        UriAddressWrong,
        ServiceNotAvailable,
        DomainError,
        /// <summary>
        /// Numbering continues across the naming change, making EMAIL_UNAUTHENTICATED 11 and REBOOT
        /// 16.
        /// </summary>
        EMAIL_UNAUTHENTICATED,
        OPERATORID_EXISTS,
        ERROR,
        LOGIN,
        READY,
        REBOOT
    }

    public enum TransferState
    {
        /// <summary>
        /// NotDownloaded is 0 and thus the default for an unset TransferState.
        /// </summary>
        NotDownloaded,
        InProgress,
        DownloadFailed,
        DownloadComplete,
        /// <summary>
        /// Shared names carry different numbers across enums: Deleted is 4 here but 6 in
        /// JobTicketState, so convert between them by name, not by integer.
        /// </summary>
        Deleted,
        Cancelled
    }

    /// <summary>
    /// Created is 0, so a new ticket starts in this state without an explicit assignment.
    /// </summary>
    public enum JobTicketState
    {
        Created,
        Downloading,
        Waiting,
        Processing,
        Completed,
        Cancelled,
        Deleted,
        DownloadFailed,
        ValidationFailed,
        ProcessingError,
        CancelNotPossible,
        Validated,
        STATE_ERROR_UNKNOWN,
        STATE_ERROR_CREATED,
        STATE_READY,
        /// <summary>
        /// STATE_READY (14) and Ready (15) are distinct values.
        /// </summary>
        Ready,
        Incoming,
        IncomingSleep,
        Processed,
        Archived,
        Error,
        WaitForApproval,
        DownloadErrors,
        CommandFailed,
        FilesUploading,
        FilesUploaded,
        FilesError,
        AllProcessingDataDownloaded,
        ProcessingDataReceived,
        Contacting,
        ContainerDownloadFinished,
        ContainerValidationFinished,
        InstallingProcessingData,
        InstallingProcessingDataFinished,
        Aborted,
        Closed,
    }
}
