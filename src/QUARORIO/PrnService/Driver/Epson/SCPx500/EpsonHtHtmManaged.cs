/*
 * Holds a pointer to a native print interface, which is set only through the private constructor
 * and read through GetUnmanaged; Dispose and the finalizer both lead to CleanUp.
 */
#region Usings

using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using QUARORIO.PrnService.Driver.Epson.UnManaged;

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
            // The pointer is stored as given, with no null check, so GetUnmanaged can return null.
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
            // This stops the finalizer from calling CleanUp again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
