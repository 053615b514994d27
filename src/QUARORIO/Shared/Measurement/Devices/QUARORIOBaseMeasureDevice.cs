/*
 * Defines the common base for measurement devices. Derived classes supply the device picture,
 * information lines, settings object, maintenance control, capability flags, chart validation, and
 * the measure, calibrate, cancel and reset operations. The base itself holds only the name, the
 * read-only flag for the colour transformation standard, and the UV-cut setting, each in a plain
 * backing field. It writes a verbose trace line on construction and on Dispose, and Dispose hands
 * cleanup to the DisposeInternal hook.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.Tools.Attributes;
using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices.Literals;
using System.Drawing;
using QUARORIO.Shared.Measurement.Controls;

namespace QUARORIO.Shared.Measurement.Devices
{
    public abstract class QUARORIOBaseMeasureDevice : 
        global::BasicTools.TraceBase<QUARORIOBaseMeasureDevice>, IMeasureDevice, IDisposable
    {
        public abstract Bitmap DevicePicture
        {
            get;
        }
      
        public abstract List<string> DeviceInformation
        {
            get;
        }

        public abstract object PropertyObject
        {
            get;
        }

        public abstract UserControl MaintenanceControl
        {
            get;
        }

        public abstract bool CanSingleMeasure
        {
            get;
        }

        public abstract bool CanManuallyCalibrate
        {
            get;
        }

        public abstract bool CanReCalibrateDuringMeasurement
        {
            get;
        }

        public abstract bool IsChartValid(IChart chart);

        public abstract void Measure(IChartPage page, IUserInterface userInterface);

        public abstract void Measure(List<IChartPatch> patches, IUserInterface userInterface);

        public abstract void Calibrate(IUserInterface userInterface);

        public abstract void Cancel();

        protected abstract void CreateMeasureColor();

        public abstract void Reset();

        // overriding this means that the measurement device does not fully execute its job by the end of IMeasureDevice.Measure(...)
        // and the TC should schedule the remeasurement job itself
        public virtual bool SupportsAutomaticRemeasure
        {
            get { return true; }
        }

        public QUARORIOBaseMeasureDevice()
        {
            Trace( TraceLevels.Verbose, "ctor" );
        }

        /// <summary>
        /// There is no guard against repeated calls, so every call to Dispose traces again and runs
        /// DisposeInternal again.
        /// </summary>
        public void Dispose()
        {
            Trace(TraceLevels.Verbose, "Dispose");

            DisposeInternal();
        }

        /// <summary>
        /// This is empty by default, so a derived class that holds resources must override it to
        /// release them.
        /// </summary>
        protected virtual void DisposeInternal()
        {
        }

        private string _name;
        /// <summary>
        /// The property is virtual so that a derived device can report a fixed name instead of the
        /// stored one.
        /// </summary>
        virtual public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private bool _isColorTransformationStandardReadOnly;
        virtual public bool IsColorTransformationStandardReadOnly
        {
            get { return _isColorTransformationStandardReadOnly; }
            set { _isColorTransformationStandardReadOnly = value; }
        }

        private bool _useUVCut;
        /// <summary>
        /// The attribute gives the display name, category and description, together with the keys
        /// used to find their resource texts, and puts the setting in the "Filter" group.
        /// </summary>
        [QUARORIODisplay(DisplayName = "Use UV-Cut", Category = "Device Settings",
        Description = "Indicates the device should use UV-Cut filter.", ResourceType = typeof(QUARORIODeviceResource),
        DisplayNameSearchValue = "UseUvCut", CategoryNameSearchValue = "DeviceSettings",
        DisplayDescriptionSearchValue = "UseUvCut2"), QUARORIOEnumGroup("Filter")]
        virtual public bool UseUVCut
        {
            get { return _useUVCut; }
            set { _useUVCut = value; }
        }
    }
}
