using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using System.ComponentModel;
using QUARORIO.PrnShared.Common.Attributes;

namespace QUARORIO.PrnShared.Mimaki.Api
{
    /// <summary>
    /// Mimaki Calibration Headset Print Job Page interface describing properties that both the headset and the target have to comply with
    /// </summary>
    public interface IMiCpPrintJobPageCaliHwSettings : IcpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Gets the printmode capability color
        /// </summary>
        string ColorModeName { get; }

        /// <summary>
        /// Gets the printmode capability resolution
        /// </summary>
        int Resolution { get; set; }

        /// <summary>
        /// Gets the printmode capability pass
        /// </summary>
        byte Passes { get; set; }

        /// <summary>
        /// Gets or sets the high speed flag
        /// </summary>
        bool HighSpeed { get; set; }

        /// <summary>
        /// Gets or sets the calibration overprint
        /// </summary>
        [Category(Consts.General)]
        [DisplayName("Calibration Overprint mP")]
        [Description("Positive  value means to increase the paper feed amount / Negative values means to decrease")]
        sbyte Overprint { get; set; }

        /// <summary>
        /// Gets the color mode capability
        /// </summary>
        ICapColorMode ColorMode { get; }
    }
}
