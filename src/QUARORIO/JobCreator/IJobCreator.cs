/*
 * A COM interface with a fixed GUID, whose Init, Execute and Exit each return an int.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.JobCreator
{
    #region IJobCreator_Interface
    [Guid("72177279-6050-4b58-AE8B-ABFE03B7561D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IJobCreator
    {
        int Init();
        int Execute();
        int Exit();
    }
    #endregion
}
