/*
 * Spooler-connected SCP5300 device that supplies the executor factory and layer job and builds a
 * new status request object on every call. Printer status requests get a spooler print status, and
 * dashboard requests get an event-less dashboard request.
 */
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
	#region SpoolerDevice
	internal class EpSpoolerDevice : SpoolerDevice
	{
		#region Overrides of SpoolerDevice

		protected override QUARORIO.PrnShared.Api.IExecutorFactory CreateExecutorFactory()
		{
			return new EpExecutorFactory();
		}

		protected override QUARORIO.PrnShared.Api.IHwPrintJob DoCreateHwPrintJob()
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

			// Any other request kind gets null.
			return null;
		}

		#endregion
	}
	#endregion
}
