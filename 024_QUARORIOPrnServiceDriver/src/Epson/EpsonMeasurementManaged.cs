using System;
using quarorio.PixelLib;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    public partial class EpsonMeasurementManaged : IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// Deterministic cleanup.
        /// </summary>
        /// <param name="manual">Managed called from Dispose method (true-not by destructor).</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool manual)
        {
            // Native measurement resources are released on both the Dispose and the finalizer
            // path.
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
            // Suppresses finalization after explicit cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Member Variables

        protected unsafe EpsonMeasurementUnmanaged* _epMeasure;


        #endregion

        #region EpsonMeasurementManaged Members

        /// <summary>
        /// Returns the raw pointer without transferring ownership.
        /// </summary>
        public unsafe EpsonMeasurementUnmanaged* GetUnmanaged()
        {
            return _epMeasure;
        }

        #endregion
    }
}
