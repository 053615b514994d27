/*
 * Declares a COM-visible interface, exposed through IUnknown, whose Init, Execute and Exit methods
 * each return an int.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.Cz
{
    [ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown), GuidAttribute("d08d077d-3e89-4597-83e0-9a94404192c1")]
    public interface ICzPublisherCreator
    {
        int Init();
        int Execute();
        int Exit();
    }
}
