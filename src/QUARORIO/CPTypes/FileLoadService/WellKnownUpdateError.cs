/*
 * Reason given by IPatch.FailureReason; Ok is the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum WellKnownUpdateError
    {
        Ok,
        MissingOnServer,
        DownloadFailed,
        FileOperationFailed,
        Other,
        FileNotFound,
    }
}
