/*
 * Binds a calibration-set page to an Epson printer by giving it its own copy of a print mode that
 * carries the page's bidirectional setting. The mode is the one already on the page, or else the
 * printer's default for the paper, or else the first mode listed for that paper. Nothing changes
 * when there is no paper, the paper is not EpPaper, or no mode can be found.
 */
namespace QUARORIO.PrnShared.Epson.SCPx500.CpAction
{
    using System.Linq;
    using System.Xml.Serialization;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.CPTypes.Printer;
    using Capabilities;
    using QUARORIO.PrnShared.Printer;

    public class EpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        /// <summary>
        /// Public field that defaults to ON; it is copied onto the print mode only inside
        /// MeetPrinter, so a change made after that call has no effect until MeetPrinter runs
        /// again.
        /// </summary>
        public BiDirection BiDirection = BiDirection.ON;

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            // The base call runs first, so the checks below see _paper and _printmode as the base
            // leaves them.
            base.MeetPrinter(printer);

            if (_paper == null)
                return;

            if (!(_paper is EpPaper))
                return;

            EpPrintMode pm = null;

            if (_printmode == null)
            {
                var p = printer.GetPrintingCapabilities() as EpPrinting;
                // set default mode for this paper
                pm = p.GetDefaultSettings(_paper);
                if (pm == null)
                {
                    pm = p.GetPrintmodes(_paper).FirstOrDefault() as EpPrintMode;
                }
            }
            else
            {
                // A print mode of another class becomes null through the as-cast, and the method
                // then returns with the page unchanged.
                pm = _printmode as EpPrintMode;
            }

            if (pm == null)
                return;

            // clone printmode to prevent caching in printmodes from printer
            var newPrintmode = (EpPrintMode)pm.Clone();
            newPrintmode.BiDir = BiDirection;

            // Storing the clone means a later call takes the else branch and clones this copy, so
            // BiDir is set again on a page-owned object each time.
            _printmode = newPrintmode;
        }
    }
}
