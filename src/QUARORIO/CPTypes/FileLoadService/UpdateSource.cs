/*
 * Where an update comes from; Directory is the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum UpdateSource
    {
        Directory,
        FTP,
        OpenColor,
        File,
        Local,
        ColorServer
    }
}
