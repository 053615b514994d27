/*
 * Answers printer-status requests for Roland devices with an RlPrinterStatusRequest response. The
 * response is refilled from the hardware status request whenever that request reports a change.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlExecutorPrinterStatusRequest : ExecutorStatusRequestBase
	{
		public RlExecutorPrinterStatusRequest(IcpStatusRequest action)
			: base(action)
		{}

		#region ExecutorStatusRequestBase

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new RlPrinterStatusRequest();
		}

		#endregion

		/// <summary>
		/// Copies the status and rotary state the hardware request last read into the response.
		/// </summary>
		protected override void OnStatusChanged(object sender, System.EventArgs e)
		{
			QUARORIO.PrnShared.Printer.PrinterStatus status = action.Response.Current as QUARORIO.PrnShared.Printer.PrinterStatus;
			RlHwPrinterStatusRequest hwStatus = sender as RlHwPrinterStatusRequest;

			// Status receives the raw operating-state word. The response is cast back to
			// RlPrinterStatusRequest to store the rotary state, which holds because CreateStatus
			// created that type.
			status.Status = hwStatus.PrinterStatus;
			((RlPrinterStatusRequest)status).RotaryStatus = hwStatus.RotaryStatus;
		}
	}
}
