/*
 * Declares an observer with paired Register and Unregister calls, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.CP
{
    [ComVisible(false)]
    public interface IJobStateObserver4JobFileWatcher
    {
        void Register();
        void Unregister();
    }
}
