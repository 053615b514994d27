using System;

namespace QUARORIO.PrnService.Driver.Epson.Measurement
{
    /// <summary> 
    /// Measurement class
    /// </summary>
    public class EpsonMeasurement : IDisposable
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="printerIp">The printer ip.</param>
        /// <param name="installedPrinterType">Type of the installed printer.</param>
        /// <returns></returns>
        public static EpsonMeasurement GetInstance(string printerIp, string installedPrinterType)
        {
            // One shared instance per process, bound to a single printer address; the printer type
            // is only read when an instance is created, so a call with the same address but a
            // different type returns the existing instance unchanged.
            if (sMeasurement == null)
            {
                sMeasurement = new EpsonMeasurement(printerIp, installedPrinterType);
            }
            else if (printerIp != sMeasurement._printerIp)
            {
                // A different address tears down the current wrapper first, so any caller still
                // holding the old instance is left with a disposed managed object.
                DisposeInstance();
                sMeasurement = new EpsonMeasurement(printerIp, installedPrinterType);
            }
            return sMeasurement;
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public static void DisposeInstance()
        {
            if (sMeasurement != null)
            {
                sMeasurement.Dispose();
                // Clearing the field makes the next GetInstance build a fresh wrapper instead of
                // returning a disposed one.
                sMeasurement = null;
            }
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="printerIp"> printer ip </param>
        /// <param name="installedPrinterType">Type of the installed printer.</param>
        private EpsonMeasurement(string printerIp, string installedPrinterType)
        {
            _printerIp = printerIp;
            _measurement = new EpsonMeasurementManaged(printerIp, installedPrinterType);
        }

        /// <summary>
        /// Disposing through an instance does not clear the shared field, so GetInstance keeps
        /// returning this object; use DisposeInstance to drop it.
        /// </summary>
        public void Dispose()
        {
            if (_measurement != null)
            {
                _measurement.Dispose();
                // Nulling guards against double disposal; after this, every forwarding member
                // below throws NullReferenceException.
                _measurement = null;
            }
        }
        /// <summary>
        /// Checks if the printer supports measuring the media
        /// </summary>
        public Boolean IsMeasurementAvailable()
        {
            return _measurement.IsMeasurementAvailable();
        }

        public Boolean IsDeviceReady()
        {
            return _measurement.IsDeviceReady();
        }
        /// <summary>
        /// Stop printing job
        /// </summary>
        public void Cancel()
        {
            _measurement.Cancel();
        }

        /// <summary>
        /// Waits for process end.
        /// </summary>
        /// <returns></returns>
        public Boolean WaitForProcessEnd()
        {
            return _measurement.WaitForProcessEnd();
        }

        /// <summary>
        /// Finish printing job
        /// </summary>
        /// <returns></returns>
        public Boolean FinishPrinting()
        {
            return _measurement.FinishPrinting();
        }

        /// <summary>
        /// Set measurement parameters
        /// </summary>
        public Boolean SetMeasurement(String measurementSettingsXml)
        {
            return _measurement.SetMeasurement(measurementSettingsXml);
        }

        /// <summary>
        /// Try to get the measurement result
        /// </summary>
        /// <param name="measureIndex">Index of the current measurement</param>
        /// <returns> </returns>
        public String TryGetMeasureResult(int measureIndex)
        {
            // The index selects which measurement's result to read; its range is set by the
            // managed object.
            return _measurement.TryGetMeasureResult(measureIndex);
        }

        public int TryGetMeasureProgress()
        {
            return _measurement.TryGetMeasureProgress();
        }

        /// <summary>
        /// Sets the label offset.
        /// </summary>
        /// <param name="labelStartY">The label start Y.</param>
        /// <returns></returns>
        public Boolean SetLabelOffset(int labelStartY)
        {
            return _measurement.SetLabelOffset(labelStartY);
        }

        /// <summary>
        /// Ends the label.
        /// </summary>
        /// <returns></returns>
        public Boolean EndLabel()
        {
            return _measurement.EndLabel();
        }

        /// <summary>
        /// Determines whether [is processing cancelled on printer].
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [is processing cancelled on printer]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProcessingCancelledOnPrinter()
        {
            return _measurement.IsProcessingCancelledOnPrinter();
        }

        /// <summary>
        /// Forwards the buffer and its byte count unchanged; size is passed separately from the
        /// array length.
        /// </summary>
        public bool BufferedSendData(Byte[] bytes, int size)
        {
            return _measurement.BufferedSendData(bytes, size);

        }

        /// <summary>
        /// Exposes the managed object directly, bypassing the shared-instance lifetime; it becomes
        /// null after Dispose.
        /// </summary>
        public EpsonMeasurementManaged Measurement
        {
            get
            {
                return _measurement;
            }
        }

        private EpsonMeasurementManaged _measurement = null;
        private static EpsonMeasurement sMeasurement = null;
        /// <summary>
        /// Compared in GetInstance with plain string equality, so case or formatting differences in
        /// the address count as a different printer.
        /// </summary>
        private string _printerIp = string.Empty;
    }

}
