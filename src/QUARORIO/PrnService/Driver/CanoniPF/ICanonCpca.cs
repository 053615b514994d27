/*
 * Declares an image encoder backed by a native object. GetUnmanaged returns that object as a
 * pointer. StartImage, WriteData and EndImage pass back bytes through ref arrays, which they may
 * replace. Owners must dispose it because it implements IDisposable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonCpca
    // ========================================================================

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ICanonCpcaUnmanaged
    {
        /// <summary>
        /// This field only sets the struct's size to 8 bytes; the native layout stays opaque here.
        /// </summary>
        private long unused_CC3CACC5_E580_4CDF_AE65_D6D51D568D39;
    }

    public interface ICanonCpca : IDisposable
    {
        // functions
        unsafe ICanonCpcaUnmanaged* GetUnmanaged();

        [return: MarshalAs(UnmanagedType.U1)]
        bool StartImage(ref byte[] outData);
        void WriteData(byte[] inData,
                        ref byte[] outData);
        [return: MarshalAs(UnmanagedType.U1)]
        bool EndImage(ref byte[] outData);
    }
}
