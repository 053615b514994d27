using System;
using quarorio.PixelLib;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson.HTM2Impl
{
    public partial class EpsonHtm2Managed : IEpsonPrintInterface
    {
        #region Member Variables

        /// <summary>
        /// Public and mutable; GetUnmanaged returns this same pointer.
        /// </summary>
        public unsafe EpsonPrintInterfaceUnmanaged* _epPrint;

        #endregion

        #region IEpsonPrintInterface Members
        
        #region IDisposable Members

        /// <summary>
        /// Deterministic cleanup.
        /// </summary>
        /// <param name="manual">Managed called from Dispose method (true-not by destructor).</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool manual)
        {
            // Both paths release native resources so finalization also frees them.
            if (manual)
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
            else
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
        }

        /// <summary>
        /// Deterministic cleanup the unmanaged part.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is suppressed after explicit cleanup so native resources are not
            // released twice.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IEpsonPrintInterface Members

        public virtual unsafe EpsonPrintInterfaceUnmanaged* GetUnmanaged()
        {
            return _epPrint;
        }

        #endregion

        #endregion

        #region Print data

        // The Epson print SDK that turns job XML and raster data into printer commands is not
        // present, so no native print interface exists (_epPrint stays null): a job cannot be
        // started and every step reports failure, which the callers turn into a failed job.

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartJob()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartPage()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndPage([MarshalAs(UnmanagedType.U1)] bool normal)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndJob()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SendBytes(byte[] data)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Nothing native was created, so releasing only clears the pointer.
        /// </summary>
        private unsafe void ReleaseUnmanaged()
        {
            _epPrint = null;
        }
    }
}
