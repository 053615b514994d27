/*
 * Sets the print mode for a calibration-set page after the base class has met the printer, and
 * stamps this object's BiDirection on it. It acts only when an EpPaper was given. A present
 * _printmode is used if it is an EpPrintMode. Otherwise the printer's default for the paper is
 * tried, then the first mode listed for that paper. If none results, _printmode stays as it was.
 */
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.SCP5300.Capabilities;
using QUARORIO.PrnShared.Printer;
using System.Linq;

namespace QUARORIO.PrnShared.Epson.SCP5300.CpAction
{
    public class EpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Copied onto the chosen print mode's BiDir at the end of MeetPrinter.
        /// </summary>
        public BiDirection BiDirection = BiDirection.ON;

        #region Overrides of CpPrintJobPageCalisetHwSettings

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            if (_paper == null)
            {
                return; // No need meeting if no paper input
            }

            if (!(_paper is EpPaper))
            {
                return; // No input of a DM60 paper
            }

            EpPrintMode newprintmode = null;
            // With no print mode chosen yet, one is taken from the printer's capabilities for the
            // given paper.
            if (_printmode == null)
            {
                var printconfig = printer.GetPrintingCapabilities() as EpPrinting;
                newprintmode = printconfig.GetDefaultSettings(_paper);
                if (newprintmode == null)
                {
                    newprintmode = printconfig.GetPrintmodes(_paper).FirstOrDefault() as EpPrintMode;
                }
            }
            else
            {
                // A mode of another type gives null here and ends the method below, leaving
                // _printmode unchanged.
                newprintmode = _printmode as EpPrintMode;
            }

            if (newprintmode == null)
            {
                return;
            }

            // BiDir is set on the Clone result, not on newprintmode, and that result then replaces
            // _printmode.
            var cloned = newprintmode.Clone();
            var oldPrintmode = (EpPrintMode)cloned;
            oldPrintmode.BiDir = BiDirection;
            _printmode = oldPrintmode;
        }

        #endregion
    }
}
