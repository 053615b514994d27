using System.Runtime.InteropServices;

namespace DbUpdatesLib
{
    /// <summary>
    /// Dispatch interface of COMDbUpdatesEngine for COM clients.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICOMDbUpdatesEngine
    {
        [DispId(1)]
        bool LogInForUpdates(string tableNameStr);
        [DispId(2)]
        bool LogOutFromUpdates(string tableNameStr);
        [DispId(3)]
        bool Stop();
    }
}
