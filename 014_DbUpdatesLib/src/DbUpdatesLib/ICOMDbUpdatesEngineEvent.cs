using System.Runtime.InteropServices;

namespace DbUpdatesLib
{
    /// <summary>
    /// Event source interface of COMDbUpdatesEngine: OnChange(table name, updates XML).
    /// </summary>
    [Guid("7B2F4D8E-1A3C-4F5B-8E6D-2C9A0B1D3E42")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICOMDbUpdatesEngineEvent
    {
        [DispId(1)]
        void OnChange(string sender, string args);
    }
}
