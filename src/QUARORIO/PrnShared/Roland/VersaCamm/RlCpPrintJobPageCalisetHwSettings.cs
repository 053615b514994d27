/*
 * Calibration print request that adjusts its paper and print mode when it meets a printer. The
 * paper is replaced with a clone carrying the advanced paper's heater and dryer strings. The print
 * mode is replaced with a clone carrying the request's overprint, scan speed and bidirectional
 * settings. With no print mode set, the first mode that the printer's printing capabilities offer
 * for the paper is used.
 */
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;
using QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesXi;
using QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesProofJetF780;
using QUARORIO.PrnShared.Printer;
using RlPaper = QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPaper;
using RlPrintMode = QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Roland Versacamm calibration print request object
    /// Applies the heater settings of the advanced paper and the print mode settings of the request
    ///</summary>
    public class RlCpPrintJobPageCalisetHwSettings : RlCpPrintJobPageCalisetHwSettingsBase
    {
        public RlColorModeEnum ColorMode;

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            // Without paper, or with paper outside RlPaperBase, the method returns after the base
            // step and changes nothing.
            if (_paper == null)
            {
                return;
            }

            if (!(_paper is RlPaperBase))
            {
                return;
            }

            if (_advancedPaper is RlVsCpAdvancedPaper)
            {
                var vsPaper = _advancedPaper as RlVsCpAdvancedPaper;
                // Heater and dryer are written to the clone, taken from the advanced paper's
                // string forms. For example, print heater Off and dryer at 45 degrees give Heater
                // "OFF" and Dryer "45".
                var newPaper = (((RlPaper)_paper).Clone() as RlPaper);

                newPaper.Heater = vsPaper.PrintHeaterStr;
                newPaper.Dryer = vsPaper.DryerStr;

                _paper = newPaper;
            }
            
            RlPrintMode origpm = null;

            if (_printmode == null)
            {
                // Only three capability types are recognized. Any other leaves origpm null, so the
                // method returns with the print mode still unset.
                var printingCap = printer.GetPrintingCapabilities();
                if (printingCap is RlPrinting)
                {
                    origpm = (printingCap as RlPrinting).GetPrintmodes(_paper).FirstOrDefault() as RlPrintMode;
                }
                else if (printingCap is RlPrintingVersaCammXi)
                {
                    origpm = (printingCap as RlPrintingVersaCammXi).GetPrintmodes(_paper).FirstOrDefault() as RlPrintMode;
                }
                else if (printingCap is RlPrintingProofJetF780)
                {
                    origpm = (printingCap as RlPrintingProofJetF780).GetPrintmodes(_paper).FirstOrDefault() as RlPrintMode;
                }

            }
            else
            {

                origpm = _printmode as RlPrintMode;
            }

            if (origpm == null)
            {
                return;
            }

            // Overprint, ScanSpeed and BiDirection come from this request and replace the chosen
            // mode's values on the clone.
            var newpm = (RlPrintMode)origpm.Clone();
            newpm.Overprint = Overprint;
            newpm.ScanSpeed = ScanSpeed;
            newpm.BiDir = BiDirection;
            _printmode = newpm;
        }
    }
}
