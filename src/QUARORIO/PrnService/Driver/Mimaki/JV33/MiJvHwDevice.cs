/*
 * Direct hardware device for the JV33, supplying the Mimaki executor factory, the JV print job,
 * maintenance and a generic control job. Status request objects are created lazily and cached in
 * fields, so repeated requests of one kind reuse a single instance. DoCreateHwPrinterStatusRequest
 * and the status branch of DoCreateHwStatusRequest share the printer-status field, so both return
 * the same object. Unsupported request types yield null.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using QUARORIO.PrnService.Driver.Printer;
	using QUARORIO.PrnShared.Api;

	class MiJvHwDevice : MiHwDevice
	{
		public override void Disconnect()
		{
			base.Disconnect();
			var connectionSettings = _printer.ConnectionSettings;
		}

		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new MiExecutionFactory();
		}

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new MiJvHwPrintJob();
		}

		protected override IHwMaintenance DoCreateHwMaintenance()
		{
			return new MiHwMaintenanceJob();
		}

		protected override IHwControlJob DoCreateHwControlJob()
		{
			return new HwControlJob();
		}

		protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
		{
			if (this._hwPrinterStatusRequest == null)
				this._hwPrinterStatusRequest = new MiHwPrinterStatusRequest();

			return _hwPrinterStatusRequest as IHwPrinterStatusRequest;
		}

		protected override IHwStatusRequest DoCreateHwStatusRequest(QUARORIO.PrnShared.Api.CpAction.IcpStatusRequest job)
		{
			// Request types are checked in the order status, ink set, paper, and the first match
			// wins.
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus )
			{
				if (this._hwPrinterStatusRequest == null)
					this._hwPrinterStatusRequest = new MiHwPrinterStatusRequest();

				return _hwPrinterStatusRequest;
			}
			else if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
			{
				if (this._hwInkSetStatusRequest == null)
					this._hwInkSetStatusRequest = new MiHwInkSetStatusRequest();

				return _hwInkSetStatusRequest;
			}
			else if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
			{
				if (this._hwPaperStatusRequest == null)
					this._hwPaperStatusRequest = new MiHwPaperStatusRequest();

				return _hwPaperStatusRequest;
			}

			return null;
		}


	}
}
