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

        #region Device stand-in

        // The native measurement engine is not part of this build: no device is ever reached,
        // so the measurement reports itself unavailable and every device call reports failure.
        public HpMeasurementManaged(string printerIp, string installedPrinterType)
        {
            // Nothing to open: see above.
        }

        private unsafe void ReleaseUnmanaged()
        {
            _hpMeasure = null;
        }

        public bool IsMeasurementAvailable()
        {
            return false;
        }

        public void Cancel() { }
        public bool StartPrinting() { return false; }
        public bool EndPrinting() { return false; }
        public bool WaitForProcessEnd() { return false; }
        public bool SetMeasurement(string measurementSettingsXml) { return false; }
        public string TryGetMeasureResult(int measureIndex) { return null; }
        public int TryGetMeasureProgress() { return -1; }
        public bool IsProcessingCancelledOnPrinter() { return false; }

        #endregion
    }
}
