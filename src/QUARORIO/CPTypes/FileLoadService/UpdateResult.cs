/*
 * Result of an update run, including up to date and no internet connection.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum UpdateResult
    {
        Success,
        UpToDate,
        NoInternetConnection,
        Error
    }
}
