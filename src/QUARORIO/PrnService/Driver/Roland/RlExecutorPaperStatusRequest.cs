/*
 * Copies paper readings from the Roland hardware paper request into a PrinterStatusPaper response
 * each time the hardware reports a change.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlExecutorPaperStatusRequest : ExecutorStatusRequestBase
	{
		public RlExecutorPaperStatusRequest(IcpStatusRequest action)
			: base(action)
		{}

		#region ExecutorStatusRequestBase

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new PrinterStatusPaper();
		}
		protected override void OnStatusChanged(object sender, System.EventArgs e)
		{
			PrinterStatusPaper rlStatus = action.Response.Current as PrinterStatusPaper;
			RlHwPaperStatusRequest hwRequest = sender as RlHwPaperStatusRequest;
			// Paper width comes from the printable area width, and paper height from the remaining
			// media length last read. Table height is passed through unchanged.
			rlStatus.PaperSizeWidth = hwRequest.PaperWidth;
			rlStatus.PaperSizeHeight = hwRequest.PaperLength;
			rlStatus.TableHeight = hwRequest.TableHeight;
		}
		#endregion
	}
}
