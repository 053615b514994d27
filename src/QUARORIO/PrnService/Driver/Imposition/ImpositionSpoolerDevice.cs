/*
 * Spooler device for imposition printers. Print jobs become ImpositionHwPrintJob, and ink-set,
 * status and paper requests each get a new spooler status object per call. Any other request type
 * yields null.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
	using QUARORIO.PrnService.Driver.Spooler;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;

	class ImpositionSpoolerDevice : SpoolerDevice
	{

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new ImpositionHwPrintJob();
		}

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // The request type is tested in this order, and the first match wins.
            if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
            {
                return new SpoolerInkStatus();
            }
            else if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
            {
                return new SpoolerPrintStatus();
            }
            else if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
            {
                return new SpoolPaperTypeStatus();
            }

            return null;
        }
	}
}
