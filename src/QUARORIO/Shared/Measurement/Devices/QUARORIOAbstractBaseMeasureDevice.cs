using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Base of the chart devices that measure a whole page in one run (iSis, FD-9): Measure starts
    /// a background worker that calls MeasurementWorkerDoWork of the device; Cancel asks the
    /// worker to stop and the device to give up.
    /// </summary>
    public abstract class QUARORIOAbstractBaseMeasureDevice : QUARORIOBaseMeasureDevice
    {
        /// <summary>
        /// Lines shown in the device information box: name, serial number, physical filter,
        /// (free), result options.
        /// </summary>
        private const int DeviceInformationLines = 5;

        protected IUserInterface _userInterface;
        protected IChartPage _page;

        private BackgroundWorker _measurementWorker;
        private readonly List<string> _deviceInformation = new List<string>();
        private Collection<string> _spectrumChannelKeys;

        protected QUARORIOAbstractBaseMeasureDevice(MeasurementConstants.ColorSpace resultType)
        {
            ColorSpace = resultType;
            for (int i = 0; i < DeviceInformationLines; i++)
            {
                _deviceInformation.Add(string.Empty);
            }
        }

        #region Properties

        /// <summary>
        /// Colour space of the results the device delivers.
        /// </summary>
        public MeasurementConstants.ColorSpace ColorSpace { get; set; }

        public MeasurementConstants.Observer Observer { get; set; }

        /// <summary>
        /// Number of spectral channels the device delivers per patch.
        /// </summary>
        protected abstract int SpectrumSize { get; }

        /// <summary>
        /// Keys "0" … SpectrumSize-1, one per spectral channel.
        /// </summary>
        protected ReadOnlyCollection<string> SpectrumChannelKeys
        {
            get
            {
                if (_spectrumChannelKeys == null)
                {
                    _spectrumChannelKeys = new Collection<string>();
                    for (int i = 0; i < SpectrumSize; ++i)
                    {
                        _spectrumChannelKeys.Add(Convert.ToString(i, NumberFormatInfo.InvariantInfo));
                    }
                }
                return new ReadOnlyCollection<string>(_spectrumChannelKeys);
            }
        }

        public override List<string> DeviceInformation
        {
            get { return _deviceInformation; }
        }

        /// <summary>
        /// The device itself is shown in the property grid; the information lines are refreshed
        /// first.
        /// </summary>
        public override object PropertyObject
        {
            get
            {
                _deviceInformation[0] = Name;
                SetDeviceMeasureControlInfo();
                return this;
            }
        }

        public override UserControl MaintenanceControl
        {
            get { return null; }
        }

        /// <summary>
        /// These devices measure whole chart pages only.
        /// </summary>
        public override bool CanSingleMeasure
        {
            get { return false; }
        }

        public override bool CanManuallyCalibrate
        {
            get { return false; }
        }

        public override bool CanReCalibrateDuringMeasurement
        {
            get { return false; }
        }

        #endregion

        #region Abstract members of the devices

        /// <summary>
        /// Called when the user interface asks the running measurement to stop at once.
        /// </summary>
        public abstract void AbortRequest();

        /// <summary>
        /// The measurement itself; runs on the worker thread and checks bw.CancellationPending.
        /// </summary>
        protected abstract void MeasurementWorkerDoWork(BackgroundWorker bw);

        /// <summary>
        /// Stops the device (chart out, head home); false when the device did not answer.
        /// </summary>
        protected abstract bool CancelDevice();

        protected abstract MeasurementConstants.Illumination GetIllumination();

        /// <summary>
        /// Fills DeviceInformation.
        /// </summary>
        protected abstract void SetDeviceMeasureControlInfo();

        #endregion

        #region QUARORIOBaseMeasureDevice

        public override bool IsChartValid(IChart chart)
        {
            if (chart == null || chart.Pages == null || chart.Pages.Count == 0)
            {
                return false;
            }
            foreach (IChartPage page in chart.Pages)
            {
                if (page == null || page.Patches == null || page.Patches.Count == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public override void Measure(IChartPage page, IUserInterface userInterface)
        {
            _page = page;
            _userInterface = userInterface;
            _page.Illumination = GetIllumination();
            _page.Observer = Observer;
            SetDeviceMeasureControlInfo();

            _measurementWorker = new BackgroundWorker();
            _measurementWorker.WorkerSupportsCancellation = true;
            _measurementWorker.DoWork += (sender, e) => MeasurementWorkerDoWork((BackgroundWorker)sender);
            _measurementWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Single patches cannot be measured (CanSingleMeasure is false).
        /// </summary>
        public override void Measure(List<IChartPatch> patches, IUserInterface userInterface)
        {
            throw new NotSupportedException(Name);
        }

        /// <summary>
        /// These devices calibrate themselves at the start of each measurement.
        /// </summary>
        public override void Calibrate(IUserInterface userInterface)
        {
            throw new NotSupportedException(Name);
        }

        public override void Cancel()
        {
            if (_measurementWorker != null && _measurementWorker.IsBusy)
            {
                _measurementWorker.CancelAsync();
            }
            CancelDevice();
        }

        /// <summary>
        /// The colours are created by MeasurementWorkerDoWork as the patches are read.
        /// </summary>
        protected override void CreateMeasureColor()
        {
        }

        #endregion

        /// <summary>
        /// The text to show for a device value; "not available" for an empty one.
        /// </summary>
        protected static string GetDeviceInfoString(string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                return info;
            }
            return QUARORIODeviceResource.MeasureControl_InfoNotAvailable;
        }
    }
}
