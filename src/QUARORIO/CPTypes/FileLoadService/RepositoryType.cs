/*
 * Repository kind, FTP or file, with FTP as the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum RepositoryType
    {
        FTP,
        File
    }
}
