#region Usings

using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;


#endregion

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    public partial class EpsonHtHtmManaged: IEpsonPrintInterface
    {
        //fields 
        private unsafe EpsonPrintInterfaceUnmanaged *_epPrint;

        #region Constructors

        private unsafe EpsonHtHtmManaged(EpsonPrintInterfaceUnmanaged *epPrint)
        {
            // The pointer is stored as given, with no null check.
            _epPrint = epPrint;
        }

        public virtual unsafe EpsonPrintInterfaceUnmanaged *GetUnmanaged()
        {
            return _epPrint;
        }

        ~EpsonHtHtmManaged()
        {
            Dispose(false);
        }

        #endregion

        #region Methods

        private void ReleaseOnFinalize()
        {
            CleanUp();
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches call CleanUp, so explicit disposal and finalization release the same
            // way.
            if (disposing)
            {
                CleanUp();
                return;
            }
            CleanUp();
        }
        public void Dispose()
        {
            Dispose(true);
            // Needed after Dispose(true): without it the finalizer would later call Dispose(false)
            // and run CleanUp a second time.
            GC.SuppressFinalize(this);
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
        private unsafe void CleanUp()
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

        #endregion
    }
}
