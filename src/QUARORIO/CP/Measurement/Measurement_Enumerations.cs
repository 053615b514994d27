using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Measurement
{
    /// <summary>
    /// The internal measurement device.
    /// </summary>
    public enum InternalMeasurementDevice
    {
        /// <summary>
        /// Unknown internal measurement device
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Epson XRite
        /// </summary>
        Epson_XRite,

        /// <summary>
        /// HP Gretag
        /// </summary>
        HP_Gretag,

        /// <summary>
        /// Canon XRite
        /// </summary>
        Canon_XRite
    }

    /// <summary>
    /// The internal measurement device - detail.
    /// </summary>
    public enum InternalMeasurementDeviceDetail
    {
        /// <summary>
        /// Unknown / undef.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The ILS-20
        /// </summary>
        ILS20,

        /// <summary>
        /// The ILS-30
        /// </summary>
        ILS30,
    }

    /// <summary>
    /// Basis for profile generation
    /// </summary>
    public enum ProfileBaseType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// MXN
        /// </summary>
        Mxn,

        /// <summary>
        /// MCICC
        /// </summary>
        MCICC,

        /// <summary>
        /// ICC
        /// </summary>
        ICC,


        /// <summary>
        /// MX
        /// </summary>
        MX
    };
}
