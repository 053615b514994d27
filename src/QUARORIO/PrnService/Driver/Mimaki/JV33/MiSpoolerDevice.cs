/*
 * Spooler path for the JV33. It uses the same executor factory and print job as the USB device and
 * creates new ink-set and status objects per request. Paper requests and any other request type
 * get null.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using QUARORIO.PrnService.Driver.Spooler;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;

	internal class MiSpoolerDevice : SpoolerDevice
	{
		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new MiExecutionFactory();
		}

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new MiJvHwPrintJob();
		}

		protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
		{
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
			{
				return new SpoolerInkStatus();
			}
			else if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
			{
				return new SpoolerPrintStatus();
			}

			return null;
		}
	}
}
