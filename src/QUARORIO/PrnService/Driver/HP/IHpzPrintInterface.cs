using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.HP
{
    // ========================================================================
    // INTEROFACE IHpzPrintInterface
    // ========================================================================

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct HpPrintInterfaceUnmanaged
    {
        /// <summary>
        /// Opaque eight-byte placeholder; only its address is passed on.
        /// </summary>
        private long _storage;
    }

    /// <summary>
    /// Managed face of the HP job packer that writes the print job for the printer.
    /// </summary>
    public interface IHpzPrintInterface : IDisposable
    {
        unsafe HpPrintInterfaceUnmanaged* GetUnmanaged();

        [return: MarshalAs(UnmanagedType.U1)]
        bool StartJob();
        [return: MarshalAs(UnmanagedType.U1)]
        bool StartPage();
        [return: MarshalAs(UnmanagedType.U1)]
        bool EndPage([MarshalAs(UnmanagedType.U1)] bool normal);
        [return: MarshalAs(UnmanagedType.U1)]
        bool EndJob();
        [return: MarshalAs(UnmanagedType.U1)]
        bool CancelJob();

        /// <summary>
        /// The status text is handed in by reference and filled by the packer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetJobStatus(ref string status);
    }
}
