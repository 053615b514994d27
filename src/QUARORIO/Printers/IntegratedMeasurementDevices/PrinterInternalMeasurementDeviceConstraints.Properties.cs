using System.Runtime.InteropServices;
using QUARORIO.Geometrics;

namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    #region PrinterInternalMeasurementDeviceConstraints

    /// <summary>
    /// Both roll and sheet are supported by default, and both limit sets start default-constructed
    /// and are never null unless set to null.
    /// </summary>
    [ComVisible(false)]
    partial class PrinterInternalMeasurementDeviceConstraints : IPrinterInternalMeasurementDeviceConstraints
    {
        /// <summary>
        /// Gets or sets a value indicating whether internal measurement device supports sheet printing.
        /// </summary>
        /// <value><c>true</c> if [is sheet supported]; otherwise, <c>false</c>.</value>
        public bool SheetSupported { get { return _sheetSupported; } set { _sheetSupported = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether internal measurement device supports roll printing.
        /// </summary>
        /// <value><c>true</c> if [is roll supported]; otherwise, <c>false</c>.</value>
        public bool RollSupported { get { return _rollSupported; } set { _rollSupported = value; } }

        /// <summary>
        /// Gets or sets the limits of positioning the color proof on media. 
        /// The limits are described relative to the origin of the coordinate system of the used media.
        /// </summary>
        /// <value>The properties limitations of positiong the color proof on page.</value>
        public StripPositionLimits ProofJobLimits { get { return _proofJobLimits; } set { _proofJobLimits = value; } }

        /// <summary>
        /// Gets or sets the limits of positioning the calibration checkerboard on media. 
        /// The limits are described relative to the origin of the coordinate system of the used media.
        /// </summary>
        /// <value>The properties limitations of positiong the control checkerboard on page.</value>
        public StripPositionLimits CaliCheckJobLimits { get { return _caliCheckJobLimits; } set { _caliCheckJobLimits = value; } }
        #region IPrinterInteralMeasurementDeviceConstraints
        /// <summary>
        /// The interface returns the same instances as the public properties, so assigning or
        /// changing those also changes what the interface reports.
        /// </summary>
        IStripPositionLimits IPrinterInternalMeasurementDeviceConstraints.ProofJobLimits { get { return _proofJobLimits; } }
        IStripPositionLimits IPrinterInternalMeasurementDeviceConstraints.CaliCheckJobLimits { get { return _caliCheckJobLimits; } } 
        #endregion

        #region private
        bool _sheetSupported = true;
        bool _rollSupported = true;
        StripPositionLimits _proofJobLimits = new StripPositionLimits();
        StripPositionLimits _caliCheckJobLimits = new StripPositionLimits();    
        #endregion
    }

    #endregion
}
