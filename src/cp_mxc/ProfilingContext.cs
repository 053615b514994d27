/*
 * Carries per-call profiling state: a 16-byte-aligned native line buffer reused from line to line,
 * and a flag that switches printer linearisation on. Init must run with the line width before
 * GetLineBuffer returns a usable pointer. The buffer only grows, and Delete frees it on Dispose or
 * finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;


namespace cp_mxc
{
	[ComVisible(false)]
	internal class ProfilingContext : IDisposable
    {
        unsafe private ushort* pLineBuffer;
        /// <summary>
        /// Width in pixels that the current buffer was sized for, not a byte count.
        /// </summary>
        private uint lineBufferSize;
        public bool UsePrinterLin;

        private unsafe void Delete()
        {
            Module1._aligned_free((void*)pLineBuffer);

            pLineBuffer = null;
            lineBufferSize = 0;
        }

        public unsafe ProfilingContext()
        {
            this.UsePrinterLin = false;
            pLineBuffer = null;
            lineBufferSize = 0;
        }

        ~ProfilingContext()
        {
            Delete();
        }

        public unsafe void Init(uint pixelInLine)
        {
            ushort* currentBuffer;
            currentBuffer = this.pLineBuffer;
            // Reallocates only when there is no buffer yet or the line is wider than before;
            // narrower lines reuse the existing buffer, and old contents are not kept across a
            // reallocation.
            if ((currentBuffer == null) || (this.lineBufferSize < pixelInLine))
            {
                if (currentBuffer != null)
                {
                    Module1._aligned_free((void*)currentBuffer);
                }
                // 16 bytes per pixel, aligned to 16: a 1000-pixel line gets 16000 bytes, room for
                // eight ushort values per pixel.
                this.pLineBuffer = (ushort*)Module1._aligned_malloc((pixelInLine * 0x10), (ulong)0x10);
                this.lineBufferSize = pixelInLine;
                return;
            }
            return;
        }

        unsafe public ushort* GetLineBuffer()
        {
            // Null until Init has been called.
            return (pLineBuffer);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Delete();
                return;
            }
            this.Delete();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }



	}
}
