#region Usings

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#endregion

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    public partial class EpsonHtm2Managed : IEpsonPrintInterface
    {
        #region Constructor

        /// <summary>
        /// Keeps the output stream and the HTM2 parameter XML of the job for the Epson print SDK;
        /// without the SDK no native print interface is created from them.
        /// </summary>
        public EpsonHtm2Managed(QUARORIO.PrnShared.Api.IDualStream stream, string xml)
        {
            _stream = stream;
            _xml = xml;
        }

        private readonly QUARORIO.PrnShared.Api.IDualStream _stream;
        private readonly string _xml;

        #endregion

        #region Unmanaged Wrapper

        public unsafe EpsonPrintInterfaceUnmanaged* _epPrint;

        public virtual unsafe EpsonPrintInterfaceUnmanaged* GetUnmanaged()
        {
            // Hands out the stored pointer unchanged.
            return _epPrint;
        }

        #endregion

        #region Destructors & IDispose Members

        ~EpsonHtm2Managed()
        {
            Dispose(false);
        }

        private void ReleaseOnFinalize()
        {
            CleanUp();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The same CleanUp runs whether this is called from Dispose or from the finalizer.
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
            // Stops the finalizer from calling Dispose(false) and running CleanUp again after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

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
        /// Nothing native was created, so cleaning up only clears the pointer.
        /// </summary>
        private unsafe void CleanUp()
        {
            _epPrint = null;
        }
    }
}
