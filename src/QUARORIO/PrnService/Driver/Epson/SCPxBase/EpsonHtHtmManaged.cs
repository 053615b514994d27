using System;
using QUARORIO.PrnService.Driver.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson.SCPxBase
{
    public partial class EpsonHtHtmManaged : IEpsonPrintInterface
    {
        #region Constructor

        /// <summary>
        /// Private so that we only get offered an HTM connection.
        /// </summary>
        /// <param name="epPrint">Unmanaged print interface.</param>
        private unsafe EpsonHtHtmManaged(EpsonPrintInterfaceUnmanaged* epPrint)
        {
            // Stores the pointer as given; this wrapper releases it on Dispose.
            _epPrint = epPrint;
        }

        #endregion

        #region Private Member Variables

        private unsafe EpsonPrintInterfaceUnmanaged* _epPrint;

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
            // Same release on both paths, so a finalizer run still frees the native interface.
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
            // Suppresses finalization once cleanup has run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IEpsonPrintInterface Members

        /// <summary>
        /// Returns the raw pointer; it stays valid only until this object is disposed.
        /// </summary>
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

        #region Creation

        // Without the Epson print SDK no native print interface can be created for the stream, so
        // the wrapper holds none and reports every print step as failed.

        public static unsafe EpsonHtHtmManaged CreateHt(QUARORIO.PrnShared.Api.IDualStream stream, string xml)
        {
            return new EpsonHtHtmManaged((EpsonPrintInterfaceUnmanaged*)null);
        }

        public static unsafe EpsonHtHtmManaged CreateHtm(QUARORIO.PrnShared.Api.IDualStream stream, string xml, [MarshalAs(UnmanagedType.U1)] bool usingMeasurementProtocol)
        {
            return new EpsonHtHtmManaged((EpsonPrintInterfaceUnmanaged*)null);
        }

        public static unsafe EpsonHtHtmManaged CreateLayerHt(QUARORIO.PrnShared.Api.IDualStream stream, string documentContent)
        {
            return new EpsonHtHtmManaged((EpsonPrintInterfaceUnmanaged*)null);
        }

        #endregion
    }
}
