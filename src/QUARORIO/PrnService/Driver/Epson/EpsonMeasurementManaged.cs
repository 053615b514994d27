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

        #region Device stand-in

        // The native measurement engine is not part of this build: no device is ever reached,
        // so the measurement reports itself unavailable and every device call reports failure.
        public EpsonMeasurementManaged(string printerIp, string installedPrinterType)
        {
            // Nothing to open: see above.
        }

        private unsafe void ReleaseUnmanaged()
        {
            _epMeasure = null;
        }

        public bool IsMeasurementAvailable()
        {
            return false;
        }

        public bool IsDeviceReady() { return false; }
        public void Cancel() { }
        public bool WaitForProcessEnd() { return false; }
        public bool FinishPrinting() { return false; }
        public bool StartPrinting() { return false; }
        public bool EndPrinting() { return false; }
        public bool SetMeasurement(string measurementSettingsXml) { return false; }
        public string TryGetMeasureResult(int measureIndex) { return null; }
        public int TryGetMeasureProgress() { return -1; }
        public bool SetLabelOffset(int labelStartY) { return false; }
        public bool EndLabel() { return false; }
        public bool IsProcessingCancelledOnPrinter() { return false; }
        public bool BufferedSendData(byte[] bytes, int size) { return false; }

        #endregion
    }
}
