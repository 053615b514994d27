/*
 * Forces a chosen bidirectional setting into the print mode of an SCPx300 calibration-set page.
 * MeetPrinter runs the base binding first, then takes the page's print mode or a default one for
 * the paper, and stores a clone of it with BiDir set to BiDirection.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using QUARORIO.PrnShared.Printer;
using System.Linq;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Epson.SCPx300.CpAction
{
    public class EpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Copied into BiDir on each MeetPrinter call that finds an EpPrintMode; it is ON unless a
        /// caller changes it.
        /// </summary>
        public BiDirection BiDirection = BiDirection.ON;

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            // With no paper, or with paper that is not the SCPx300 EpPaper type, only the base
            // binding applies.
            if (this._paper == null)
            {
                return;
            }

            if (!(this._paper is QUARORIO.PrnShared.Epson.SCPx300.Capabilities.EpPaper))
            {
                return;
            }


            EpPrintMode __epPrintMode;
            if (this._printmode == null)
            {
                EpPrinting __epPrintingCapabilities = printer.GetPrintingCapabilities() as EpPrinting;

                // With no print mode chosen, the paper's default is used, falling back to its
                // first print mode; an empty list leaves the print mode unset.
                __epPrintMode = __epPrintingCapabilities.GetDefaultSettings(this._paper);

                if (__epPrintMode == null)
                    __epPrintMode = (__epPrintingCapabilities.GetPrintmodes(this._paper)).FirstOrDefault() as EpPrintMode;
            }
            else
                __epPrintMode = this._printmode as EpPrintMode;
            // If no EpPrintMode was found, including when _printmode holds another type,
            // _printmode is left as it was.
            if (__epPrintMode == null)
                return;
            EpPrintMode epPrintMode = (EpPrintMode)__epPrintMode.Clone();
            epPrintMode.BiDir = this.BiDirection;

            this._printmode = epPrintMode;
        }
    }
}
