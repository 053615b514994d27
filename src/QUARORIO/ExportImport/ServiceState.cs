/*
 * Lifecycle states for IService.State; Init is 0 and is the default.
 */
namespace QUARORIO.ExportImport
{
    public enum ServiceState
    {
        Init,
        Hold,
        Setup,
        Running,
        Error,
        ShutDown,
        Terminated
    }
}
