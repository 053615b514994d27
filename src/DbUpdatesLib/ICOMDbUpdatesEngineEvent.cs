using System.Runtime.InteropServices;

namespace DbUpdatesLib
{
    /// <summary>
    /// Event source interface of COMDbUpdatesEngine: OnChange(table name, updates XML).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICOMDbUpdatesEngineEvent
    {
        [DispId(1)]
        void OnChange(string sender, string args);
    }
}
