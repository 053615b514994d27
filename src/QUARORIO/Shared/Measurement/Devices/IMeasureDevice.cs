using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement.Controls;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Disposable: whoever owns a device has to Dispose it.
    /// </summary>
    public interface IMeasureDevice : IDisposable
    {
        #region Public Properties

        String Name { get; set; }

        Object PropertyObject { get; }

        /// <summary>
        /// Capability flags that callers read before using the matching feature.
        /// </summary>
        Boolean SupportsAutomaticRemeasure { get; }

        Boolean CanSingleMeasure { get; }

        Boolean CanManuallyCalibrate { get; }

        Boolean CanReCalibrateDuringMeasurement { get; }

        Boolean IsColorTransformationStandardReadOnly { get; set; }

        /// <summary>
        /// Prviodes an instance of a user control which can be used to show device specific maintenance
        /// infomation
        /// </summary>
        UserControl MaintenanceControl { get; }

        List<String> DeviceInformation { get; }

        Bitmap DevicePicture { get; }

        /// <summary>
        /// Settable, unlike the capability flags above.
        /// </summary>
        bool UseUVCut { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Checks if a chart is valid for measurement
        /// </summary>
        Boolean IsChartValid(IChart chart);

        void Measure(IChartPage page, IUserInterface userInterface);
        /// <summary>
        /// Overload that measures only the given patches instead of a whole page.
        /// </summary>
        void Measure(List<IChartPatch> patches, IUserInterface userInterface);
        void Calibrate(IUserInterface userInterface);

        void Cancel();

        void Reset();

        #endregion
    }
}
