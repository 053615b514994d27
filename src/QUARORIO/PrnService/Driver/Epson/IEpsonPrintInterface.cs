using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    // ========================================================================
    // INTEROFACE IEpsonPrintInterface
    // ========================================================================

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct EpsonPrintInterfaceUnmanaged
    {
        /// <summary>
        /// Opaque eight-byte placeholder; only its address is passed on.
        /// </summary>
        private long _storage;
    }

    /// <summary>
    /// Managed face of the Epson print job sender (HT/HTM/HTM2 connections).
    /// </summary>
    public interface IEpsonPrintInterface : IDisposable
    {
        unsafe EpsonPrintInterfaceUnmanaged* GetUnmanaged();

        [return: MarshalAs(UnmanagedType.U1)]
        bool StartJob();
        [return: MarshalAs(UnmanagedType.U1)]
        bool StartPage();
        [return: MarshalAs(UnmanagedType.U1)]
        bool EndPage([MarshalAs(UnmanagedType.U1)] bool normal);
        [return: MarshalAs(UnmanagedType.U1)]
        bool EndJob();

        /// <summary>
        /// Sends raw printer commands as they are.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool SendBytes(byte[] data);
    }
}
