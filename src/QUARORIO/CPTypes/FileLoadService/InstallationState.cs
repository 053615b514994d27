/*
 * Installation states; Pending is the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum InstallationState
    {
        Pending, Installed,
        NotReady,
        NotInstalled,
        AvailableForInstallation,
        Needed,
    }
}
