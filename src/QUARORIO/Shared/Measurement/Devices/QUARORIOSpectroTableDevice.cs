/*
 * Runs an automatic chart reader through the SpectroTableDevices library on the measurement
 * background worker: it opens the device by model name, calibrates it, reads every patch of the
 * page in one call and stores Lab and spectrum on each patch. The open device lives in _device
 * only while the worker runs, so AbortRequest, CancelDevice and Reset can stop it from another
 * thread, and it is always disposed at the end. The serial number read during measurement feeds
 * the device information shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// An automatic chart reader (SpectroScan, Barbieri Spectro LFP, SpectroPad): the device
    /// library reads the whole page, calibrating first; each patch gets its Lab colour and its
    /// spectrum (380 to 730 nm, 36 values).
    /// </summary>
    public abstract class QUARORIOSpectroTableDevice : QUARORIOAbstractBaseMeasureDevice
    {
        /// <summary>
        /// The model string is what SpectroTableDevice.Open uses to pick the device, and it is also
        /// the default Name.
        /// </summary>
        private readonly string _model;
        private readonly Bitmap _picture;
        /// <summary>
        /// Set only during MeasurementWorkerDoWork and set back to null in its finally block.
        /// </summary>
        private SpectroTableDevices.SpectroTableDevice _device;
        /// <summary>
        /// Stays empty until a measurement has opened the device.
        /// </summary>
        private string _serialNumber = string.Empty;

        protected QUARORIOSpectroTableDevice(MeasurementConstants.ColorSpace resultType, string model, Bitmap picture)
            : base(resultType)
        {
            _model = model;
            _picture = picture;
            Name = model;
            Illumination = MeasurementConstants.Illumination.D50;
            Observer = MeasurementConstants.Observer.TwoDegree;
        }

        /// <summary>
        /// Defaults to D50; its name is passed to the device for the measurement and also shown in
        /// the device information.
        /// </summary>
        public MeasurementConstants.Illumination Illumination { get; set; }

        protected override int SpectrumSize
        {
            get { return 36; }
        }

        public override Bitmap DevicePicture
        {
            get { return _picture; }
        }

        protected override MeasurementConstants.Illumination GetIllumination()
        {
            return Illumination;
        }

        protected override void SetDeviceMeasureControlInfo()
        {
            // Fills the first three slots of DeviceInformation, so the base list must hold at
            // least three entries.
            DeviceInformation[0] = Name;
            DeviceInformation[1] = string.Format(QUARORIODeviceResource.MeasureControl_DeviceInfo_SerialNo, GetDeviceInfoString(_serialNumber));
            DeviceInformation[2] = string.Format(QUARORIODeviceResource.EyeOne_MeasureControl_DeviceInfo_Illumination + " {0}", Illumination);
        }

        public override void AbortRequest()
        {
            // Copied to a local first because the worker may set _device to null between the check
            // and the Abort call.
            SpectroTableDevices.SpectroTableDevice device = _device;
            if (device != null)
            {
                device.Abort();
            }
        }

        protected override bool CancelDevice()
        {
            AbortRequest();
            return true;
        }

        public override void Reset()
        {
            AbortRequest();
        }

        protected override void MeasurementWorkerDoWork(BackgroundWorker bw)
        {
            _userInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_StatusCheckingConnection, false);
            // Open returns null when no device of this model can be opened; that is reported as
            // not connected.
            _device = SpectroTableDevices.SpectroTableDevice.Open(_model);
            if (_device == null)
            {
                _userInterface.SetStatusMessage(QUARORIODeviceResource.MeasureControl_ErrorDeviceNotConnected, false);
                _userInterface.MeasurementCanceled();
                return;
            }

            try
            {
                _serialNumber = _device.SerialNumber;
                _userInterface.SetStatusMessage(QUARORIODeviceResource.StatusCalibrating, true);
                // A failed calibration and a cancel request during calibration end the same way,
                // with the measurement reported as failed.
                if (!_device.Calibrate() || bw.CancellationPending)
                {
                    _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusMeasurementFailed, false);
                    _userInterface.MeasurementCanceled();
                    return;
                }

                _userInterface.SetStatusMessage(QUARORIODeviceResource.Spectroscan_MeasureControl_StatusMessage_Measuring, true);
                double[][] lab;
                double[][] spectra;
                // All patches of the page are read in one call, whatever their Measured state.
                int count = _page.Patches.Count;
                // The result is used only if both arrays exist and hold exactly one entry per
                // patch; each Lab entry must have at least three values.
                if (!_device.Measure(count, Illumination.ToString(), (int)Observer, out lab, out spectra) || bw.CancellationPending
                    || lab == null || spectra == null || lab.Length != count || spectra.Length != count)
                {
                    _userInterface.SetStatusMessage(QUARORIODeviceResource.EyeOne_MeasureControl_StatusMeasurementFailed, false);
                    _userInterface.MeasurementCanceled();
                    return;
                }

                // Every patch gets a Lab colour and then a spectrum, and is marked measured, which
                // raises its change events.
                for (int i = 0; i < count; i++)
                {
                    _page.Patches[i].AddColor(new BraraNexLab(lab[i][0], lab[i][1], lab[i][2]));
                    _page.Patches[i].AddColor(new BraraNexSpectrum(spectra[i], SpectrumChannelKeys));
                    _page.Patches[i].Measured = true;
                }
                _userInterface.SetStatusMessage(QUARORIODeviceResource.StatusPageMeasuredOK, false);
                _userInterface.MeasurementFinished();
            }
            finally
            {
                // Runs after every path once the device is open, so the device is always disposed
                // and AbortRequest no longer reaches it.
                _device.Dispose();
                _device = null;
            }
        }
    }
}
