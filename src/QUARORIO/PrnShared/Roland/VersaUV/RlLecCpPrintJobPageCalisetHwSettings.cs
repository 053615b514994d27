/*
 * Extends the LEJ page hardware settings. MeetPrinter runs the base setup, then caches the rotary
 * configurations when the printer's printing capabilities implement ICapPrintingRotary. Papers
 * pass through unchanged, and the square scale factors come from the current print mode's
 * resolutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaUV;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    public class RlLecCpPrintJobPageCalisetHwSettings : RlLejCpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Null until MeetPrinter meets a printer with rotary capabilities; a later non-rotary
        /// printer leaves the previous dictionary in place. XmlIgnore keeps it out of XML.
        /// </summary>
        protected Dictionary<string, RotaryConfig> _rotaryConfig;
        [XmlIgnore]
        public Dictionary<string, RotaryConfig> RotaryConfig
        {
            get { return _rotaryConfig; }
        }

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            ICapPrinting pc = printer.GetPrintingCapabilities();
            if (pc is ICapPrintingRotary)
            {
                _rotaryConfig = (pc as ICapPrintingRotary).GetRotaryConfigs();
            }
        }

        protected override RlPaperBase ModifyPaperProperties(RlPaperBase paper)
        {
            return paper;
        }

        /// <summary>
        /// Divides the horizontal resolution by the smaller of the two resolutions. For example,
        /// 720 horizontal by 1440 vertical gives 1 here and 2 for ScaleSquareYFactor. Without an
        /// Rl2PrintMode the factor is 1.
        /// </summary>
        public override double ScaleSquareXFactor
        {
            get
            {
                var rlPrintMode = _printmode as Rl2PrintMode;
                if (rlPrintMode != null)
                {
                    return (double)rlPrintMode.HorizontalResolution /
                        System.Math.Min(rlPrintMode.VerticalResolution, rlPrintMode.HorizontalResolution);
                }

                return 1;
            }
        }
        public override double ScaleSquareYFactor
        {
            get
            {
                var rlPrintMode = _printmode as Rl2PrintMode;
                if(rlPrintMode != null)
                {
                    return (double)rlPrintMode.VerticalResolution / 
                        System.Math.Min(rlPrintMode.VerticalResolution, rlPrintMode.HorizontalResolution);
                }

                return 1;
            }
        }
    }
}
