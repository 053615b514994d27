/*
 * An observer that has Register and Unregister plus WriteJobAccounting2DB, and ComVisible(false)
 * hides both the delegate and the interface from COM.
 */
using System.Runtime.InteropServices;
using QUARORIO.CP.Logger;

namespace QUARORIO.CP.Tools
{
    [ComVisible(false)]
    public delegate void JobAccountingDataAvailableDelegate();

    [ComVisible(false)]
    public interface IJobAccountingObserver
    {
        void Register();

        void Unregister();
        void WriteJobAccounting2DB();
    }
}
