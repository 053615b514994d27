/*
 * Calibration-set page settings for this model. After the base class has matched the printer,
 * MeetPrinter settles on a print mode for the page and applies this object's BiDirection to it.
 */
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.SCP20500.Capabilities;
using QUARORIO.PrnShared.Printer;
using System.Linq;

namespace QUARORIO.PrnShared.Epson.SCP20500.CpAction
{
    public class EpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Defaults to ON; MeetPrinter copies it into BiDir of the print mode it stores.
        /// </summary>
        public BiDirection BiDirection = BiDirection.ON;

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);
            // Without a paper, or with a paper that is not an EpPaper, _printmode is left as the
            // base class set it.
            if (_paper == null)
                return;

            Epson.SCP20500.Capabilities.EpPaper epPaper = _paper as Epson.SCP20500.Capabilities.EpPaper;
            if (epPaper == null)
                return;
            
            EpPrintMode pm;
            if (_printmode == null)
            {
                EpPrinting epPrintingCapabilities = printer.GetPrintingCapabilities() as EpPrinting;
                // Falls back to the paper's first print mode when no EpPrintMode default is found;
                // without any, the print mode is left unset.
                pm = epPrintingCapabilities.GetDefaultSettings(_paper);
                if (pm == null)
                    pm = epPrintingCapabilities.GetPrintmodes(_paper).FirstOrDefault() as EpPrintMode;
            }
            else
                pm = _printmode as EpPrintMode;
            if (pm == null)
                return;

            // The change is made on a clone, which then replaces _printmode, so the object pm
            // refers to keeps its own BiDir.
            EpPrintMode pm1 = (EpPrintMode)pm.Clone();
            pm1.BiDir = BiDirection;
            _printmode = pm1;
        }
    }
}
