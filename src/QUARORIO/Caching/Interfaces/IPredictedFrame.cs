/*
 * Holds the most recently estimated frame, readable and replaceable.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface IPredictedFrame
    {
        IFrame LastEstimatedFrame { get; set; }
    }
}
