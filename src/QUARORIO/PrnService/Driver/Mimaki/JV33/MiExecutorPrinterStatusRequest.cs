/*
 * Four Mimaki executors each pair a response, created empty by CreateStatus, with a hardware
 * request whose change events fill it. The printer status executor copies status and error code,
 * and the ink-set executor copies ink levels per color. The printer-info executor adds nothing to
 * its empty response. Each handler gets the response's current value and the sender through
 * as-casts, so mismatched types lead to a null reference.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using QUARORIO.PrnService.Driver.Printer;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Printer;

	class MiExecutorPrinterStatusRequest : ExecutorStatusRequestBase
	{
		public MiExecutorPrinterStatusRequest(IcpStatusRequest action)
			: base(action)
		{

		}

		override protected IcpResponse CreateStatus(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return new QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest();
		}

		/// <summary>
		/// Copies the status and error code the hardware request last read into the response.
		/// </summary>
		protected override void OnStatusChanged(object sender, System.EventArgs e)
		{
			QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest status = action.Response.Current as QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest;
			MiHwPrinterStatusRequest hwStatus = sender as MiHwPrinterStatusRequest;

			status.Status = hwStatus.PrinterStatus;
			status.ErrorCode = hwStatus.ErrorStatus;
		}
	}

	class MiExecutorInkSetStatusRequest : ExecutorStatusRequestBase
	{
		public MiExecutorInkSetStatusRequest(IcpStatusRequest action)
			: base(action)
		{

		}

		override protected IcpResponse CreateStatus(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return new PrinterStatusInkSet();
		}


		override protected void OnStatusChanged(object sender, System.EventArgs e)
		{
			PrinterStatusInkSet printerStatusInkSet = this.action.Response.Current as PrinterStatusInkSet;
			MiHwInkSetStatusRequest hwStatus = sender as MiHwInkSetStatusRequest;

			// Builds a new list of new PrinterInkStatus objects from each hardware ink's color and
			// level, so the response does not hold the hardware request's own entries.
			printerStatusInkSet.InkSetStatus = hwStatus.InkSet.ConvertAll<QUARORIO.PrnShared.Api.Printer.IInkStatus>(delegate(QUARORIO.PrnShared.Api.Printer.IInkStatus ink)
			{
				return new QUARORIO.PrnShared.Printer.PrinterInkStatus(ink.Color, ink.Level);
			});
		}
	}


	internal class MiExecutorPrinterInfoRequest : ExecutorStatusRequestBase
	{
		public MiExecutorPrinterInfoRequest(IcpStatusRequest action)
			: base(action)
		{
		}

		override protected IcpResponse CreateStatus(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return new PrinterStatusInfo();
		}

		/// <summary>
		/// Left empty, so the info response keeps whatever CreateStatus produced.
		/// </summary>
		override protected void OnStatusChanged(object sender, System.EventArgs e)
		{
		}
	}
}
