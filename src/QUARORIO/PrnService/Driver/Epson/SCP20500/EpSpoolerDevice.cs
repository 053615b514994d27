/*
 * Spooler-connected SCP20500 device that reuses this family's executor factory and layer job. Each
 * status request gets a new object: a spooler print status, an event-less dashboard request, or
 * null for any other kind. Nothing is cached, unlike EpHwDevice.
 */
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
	#region SpoolerDevice
	internal class EpSpoolerDevice : SpoolerDevice
	{
		#region Overrides of SpoolerDevice

		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new EpExecutorFactory();
		}

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new EpHwLayerJob ();
		}

		protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
		{
			if (job is PrinterRequestStatus) {
				return new SpoolerPrintStatus ();
			}

			if (job is EpDashboardRequest) {
				return new EpSpoolerDashboardRequest ();
			}

			return null;
		}

		#endregion
	}
	#endregion
}
