using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    ///<summary>
    /// Roland VersaUV calibration print request: the print mode is the one of the paper for the
    /// requested colour mode and resolution, with the request's overprint, scan speed and direction.
    ///</summary>
    public class RlLejCpPrintJobPageCalisetHwSettings : RlCpPrintJobPageCalisetHwSettingsBase
    {
        public RlColorModeEnum ColorMode;

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            if (_paper == null)
            {
                return;
            }

            // Without a requested print mode the printer's default for colour mode and resolution
            // is taken, else the first mode of the paper.
            RlPrintModeBase origpm = _printmode as RlPrintModeBase;
            if (origpm == null)
            {
                IRlBasePrinting printing = printer.GetPrintingCapabilities() as IRlBasePrinting;
                if (printing == null)
                {
                    return;
                }
                origpm = printing.GetDefaultSettings(_paper, ColorMode, ResolutionId);
                if (origpm == null)
                {
                    var modes = printing.GetPrintmodes(_paper);
                    origpm = modes.Length > 0 ? modes[0] as RlPrintModeBase : null;
                }
                if (origpm == null)
                {
                    return;
                }
            }

            // A copy takes the request's values, so the printer's own print mode stays unchanged.
            var newpm = (RlPrintModeBase)origpm.Clone();
            newpm.Overprint = Overprint;
            newpm.ScanSpeed = ScanSpeed;
            newpm.BiDir = BiDirection;
            _printmode = newpm;
        }
    }
}
