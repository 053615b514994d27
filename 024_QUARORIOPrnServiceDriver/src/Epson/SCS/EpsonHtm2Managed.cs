#region Usings

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#endregion

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    public partial class EpsonHtm2Managed : IEpsonPrintInterface
    {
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
    }
}
