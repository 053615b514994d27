using System.Runtime.InteropServices;

namespace DbUpdatesLib
{
    /// <summary>
    /// Dispatch interface of COMDbUpdatesEngine for COM clients.
    /// </summary>
    [Guid("3C1E6A55-6F0B-4E8B-9C51-0B7D7C2C4E11")]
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
