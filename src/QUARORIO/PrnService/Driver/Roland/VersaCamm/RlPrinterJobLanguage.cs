/*
 * Adds device-specific PJL settings to the job header: heater temperature from the paper, and step
 * feed, scan interval and drying time from the print mode. A drying feed is added only when the
 * hardware page settings are RlCpPrintJobPageHwSettings.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Roland.VersaCamm;

namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    internal class RlPrinterJobLanguage : RlPrinterJobLanguageBase
    {
        protected override void FillSpecificData(int uvLampIrradiation)
        {
            // The casts expect the job's paper and print mode to be these types; any other type
            // gives null, and the following line then throws.
            var paper = _paper as PrnShared.Roland.VersaCamm.Capabilities.RlPaper;

            Header.AddCommand("@PJL SET HEATERTEMPERATURE={0}\n", paper.HeaterTemperature);

            var mode = _printMode as PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode;

            Header.AddCommand("@PJL SET STEPFEED={0}\n", mode.StepFeed);
            Header.AddCommand("@PJL SET SCANINTERVAL={0}\n", mode.ScanInterval.ToString());
            Header.AddCommand("@PJL SET DRYINGTIME={0}\n", mode.DryingTime.ToString());
            
            if (_hwPage is RlCpPrintJobPageHwSettings)
            {
                var settings = _hwPage as RlCpPrintJobPageHwSettings;
                Header.AddCommand("@PJL SET DRYINGFEED={0}\n", settings.DryingFeedSettings);
            }
        }
    }
}
