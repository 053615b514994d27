/*
 * Adapts UJF-706 caliset hardware settings to a configured printer. After the base setup,
 * MeetPrinter chooses a print mode for the selected paper, clones it with this set's overprint,
 * passes and high-speed values, then picks a color mode the paper allows and stores it on the
 * clone.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using System;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Mimaki.Api;

namespace QUARORIO.PrnShared.Mimaki.UJF706.CpAction
{
    public class MiCpPrintJobPageCalisetHwSettings : MiCpPrintJobPageCalisetHwSettingsBase
    {
        [XmlIgnore]
        public override ICapExternalFile ConfigFile
        {
            get { return MiColorMode.ConfigFile; }
        }

        public MiUjfColorMode MiColorMode
        {
            get { return ColorMode as MiUjfColorMode; }
        }

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            if (_paper == null)
                return;

            //set print mode to default for selected media
            MiUjfPrinting printing = printer.GetPrintingCapabilities() as MiUjfPrinting;

            ICapPrintmode printmode = null;

            if (_printmode == null)
            {
                // Prefers a mode whose resolution, passes, high speed and overprint all match
                // these settings; otherwise the paper's first mode, or null when the paper has
                // none.
                printmode = printing.GetPrintMode(_paper, this);

                if (printmode == null)
                    printmode = printing.GetPrintmodes(_paper).FirstOrDefault() as MiUjfPrintMode;
            }
            else
                printmode = _printmode as MiUjfPrintMode;
            
            if (printmode == null)
                return;

            // clone printmode and assign overprint, pass and highspeed from common caliset settings
            MiUjfPrintMode printmodeClone = (MiUjfPrintMode)((ICloneable)printmode).Clone();
            printmodeClone.Overprint = this.Overprint;
            printmodeClone.Passes = this.Passes;
            printmodeClone.HighSpeedFlag = this.HighSpeed;

            _printmode = printmodeClone;

            // set colormode
            ICapColorMode[] colorModes = printing.GetColorModes(_paper);
            // An empty Id takes the paper's first color mode; otherwise the mode with this Id,
            // falling back to the first when the paper does not allow it. Both paths read element
            // 0, so the paper needs at least one color mode.
            if (Id == Guid.Empty)
                ColorMode = colorModes[0];
            else
                ColorMode = Array.Find(colorModes, cm => cm.Id == Id);


            // check if color mode is compatible with selected media(paper)
            if (ColorMode == null)
                ColorMode = colorModes[0];

            // Update color mode
            printmodeClone.ColorMode = ColorMode;
        }
    }
}
