using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace QUARORIO.Tools.InvokeCheck
{
    /// <summary>
    /// Waits briefly for a control's handle before reading InvokeRequired, because that property
    /// reports false until a handle exists.
    /// </summary>
    public class InvokeCheck
    {
        /// <summary>
        /// Checks If Control.InvokeRequired has actually updated after calling IsHandleCreated.
        /// 
        /// Quote from MSDN http://msdn.microsoft.com/en-us/library/ms171728(v=vs.80).aspx:
        /// 
        /// "The InvokeRequired property may return false until a window handle is created for the control."
        /// </summary>
        /// <param name="host">
        /// The control that has been created.
        /// </param>
        /// <param name="count">
        /// The number of attempts to test InvokeRequired before giving up.
        /// </param>
        /// <returns>
        /// Returns null if the Control.IsHandleCreated has not been called before the number of attempts has been reached.
        /// 
        /// Otherwise the value of Control.InvokeRequired for a created Control.
        /// </returns>
        public static System.Nullable<bool> InvokeRequiredShort(Control host)
        {
            return InvokeRequired(host, 2);
        }
        public static System.Nullable<bool> InvokeRequiredLong(Control host)
        {
            return InvokeRequired(host, 10);
        }

        /// <summary>
        /// Polls every 50 ms, and the first check counts as an attempt: count 2 gives at most one
        /// 50 ms wait before returning null, count 10 at most nine waits (450 ms). A count of 1 or
        /// less returns null on the first pass without a handle.
        /// </summary>
        public static System.Nullable<bool> InvokeRequired(Control host, int count)
        {
            int invokeCheckAttempts = count;

            // This only waits; the loop never creates the handle, so it must be created on another
            // thread for the wait to end early.
            while (!host.IsHandleCreated)
            {
                if(--invokeCheckAttempts <= 0)
                {
                    return null;
                }

                Trace.WriteLine(@"§§§ Handle is not created " + invokeCheckAttempts.ToString() + @" §§§ " + host.Name);
                Thread.Sleep(50);
            }

            return host.InvokeRequired;
        }

    }   //CLASS_END::InvokeCheck
}
