// Stand-in for the native half of the printer wrappers: memory comes from the process heap; the
// printer-side engine pieces are not present here, so they report that nothing was done.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.SCS;

/// <summary>
/// The native half of the printer wrappers (memory, execution context, logger and the Epson
/// dashboard).
/// </summary>
internal static unsafe class NativeMethods
{
    // Layout of the execution context block: the cancel flag, then the cancel event handle.
    private const int CancelledOffset = 0;
    private const int EventOffset = 8;

    internal static void* OperatorNew(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void OperatorDelete(void* memory, ulong size)
    {
        if (memory != null)
        {
            Marshal.FreeHGlobal((IntPtr)memory);
        }
    }

    internal static void FreeMemory(sbyte* memory)
    {
        OperatorDelete(memory, 0ul);
    }

    internal static void ReleaseNativeBlock(ATL.NativeBlock8C* block)
    {
        OperatorDelete(block, 8ul);
    }

    internal static ExecutionContextUnmanaged* ConstructExecutionContext(ExecutionContextUnmanaged* memory, void* cancelEvent, char* name, int ownsName)
    {
        *(int*)((byte*)memory + CancelledOffset) = 0;
        *(IntPtr*)((byte*)memory + EventOffset) = (IntPtr)cancelEvent;
        return memory;
    }

    internal static bool IsExecutionCancelled(ExecutionContextUnmanaged* context)
    {
        return Volatile.Read(ref *(int*)((byte*)context + CancelledOffset)) != 0;
    }

    /// <summary>
    /// Sets the cancel flag and signals the cancel event, so waiters on CancelEvent wake up.
    /// </summary>
    internal static void RequestExecutionCancel(ExecutionContextUnmanaged* context)
    {
        Volatile.Write(ref *(int*)((byte*)context + CancelledOffset), 1);
        SignalEvent(*(IntPtr*)((byte*)context + EventOffset), true);
    }

    internal static void ResetExecutionCancel(ExecutionContextUnmanaged* context)
    {
        Volatile.Write(ref *(int*)((byte*)context + CancelledOffset), 0);
        SignalEvent(*(IntPtr*)((byte*)context + EventOffset), false);
    }

    private static void SignalEvent(IntPtr handle, bool set)
    {
        if (handle == IntPtr.Zero)
        {
            return;
        }
        using (ManualResetEvent cancelEvent = new ManualResetEvent(false))
        {
            // The handle stays owned by the caller's event; this wrapper only borrows it.
            cancelEvent.SafeWaitHandle = new SafeWaitHandle(handle, false);
            if (set)
            {
                cancelEvent.Set();
            }
            else
            {
                cancelEvent.Reset();
            }
        }
    }

    /// <summary>
    /// No native logger is registered here.
    /// </summary>
    internal static IUnmanagedLogger* GetLogger()
    {
        return null;
    }

    internal static void ReleaseLogger()
    {
    }

    /// <summary>
    /// The native streams publish no progress object here.
    /// </summary>
    internal static IProgressUnmanaged* GetProgress(IHolderProgressUnmanaged* holder)
    {
        return null;
    }

    internal static int GetProgressPhase(IProgressUnmanaged* progress)
    {
        return *(int*)progress;
    }

    internal static int GetProgressPercentage(IProgressUnmanaged* progress)
    {
        return *((int*)progress + 1);
    }

    /// <summary>
    /// The Epson dashboard library is not present: no profile is written.
    /// </summary>
    internal static bool WriteIccProfile(EpDashboardUnmanaged* dashboard, int bankNo, int pmi, sbyte* iccProfilePath)
    {
        return false;
    }

    internal static void DestroyDashboard(EpDashboardUnmanaged* dashboard)
    {
        OperatorDelete(dashboard, 8ul);
    }
}
