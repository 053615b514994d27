using QUARORIO.PrnService.Driver.Common;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using quarorio.PixelLib;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    public partial class HpMeasurementManaged : IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// Deterministic cleanup.
        /// </summary>
        /// <param name="manual">Managed called from Dispose method (true-not by destructor).</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool manual)
        {
            // Both paths release the native measurement object.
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

        protected unsafe HpMeasurementUnmanaged* _hpMeasure;


        #endregion

        #region HpMeasurementManaged Members

        /// <summary>
        /// Returns the pointer; it is invalid after Dispose.
        /// </summary>
        public unsafe HpMeasurementUnmanaged* GetUnmanaged()
        {
            return _hpMeasure;
        }

        #endregion
    }
}
