/*
 * Turns ink readings from the Roland hardware request into the service's ink-set response.
 * CreateStatus supplies an empty PrinterStatusInkSet, and each status-changed event refills it
 * from the sending hardware request.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlExecutorInkSetStatusRequest : ExecutorStatusRequestBase
	{
		public RlExecutorInkSetStatusRequest(IcpStatusRequest action)
			: base(action)
		{}

		#region ExecutorStatusRequestBase

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new PrinterStatusInkSet();
		}
		protected override void OnStatusChanged(object sender, System.EventArgs e)
		{
			PrinterStatusInkSet status = action.Response.Current as PrinterStatusInkSet;
			RlHwInkSetStatusRequest hwRequest = sender as RlHwInkSetStatusRequest;
			// Builds a new list of PrinterInkStatus copies that carry each ink's color and level.
			// It replaces the whole InkSetStatus rather than updating entries in place.
			status.InkSetStatus = hwRequest.InkSet.ConvertAll(
				delegate(IInkStatus ink)
				{
					return (IInkStatus)new PrinterInkStatus(ink.Color, ink.Level);
				});
		}
		#endregion
	}
}
