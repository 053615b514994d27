/*
 * Download state given to IDownloadable.SetState; None is the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum DownloadState
    {
        None,
        MissingOnServer,
        Done,
        Failed,
        NotChecked,
        Successful,
    }
}
