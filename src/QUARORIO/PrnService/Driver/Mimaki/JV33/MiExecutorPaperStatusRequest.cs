/*
 * Executor for paper status. The response starts as an empty PrinterStatusPaper, and each hardware
 * status change copies the paper width from the MiHwPaperStatusRequest sender into it.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using QUARORIO.PrnService.Driver.Printer;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Printer;

	class MiExecutorPaperStatusRequest : ExecutorStatusRequestBase
	{
		public MiExecutorPaperStatusRequest(IcpStatusRequest action)
			: base(action)
		{

		}

		override protected IcpResponse CreateStatus(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return new PrinterStatusPaper();
		}


		override protected void OnStatusChanged(object sender, System.EventArgs e)
		{
			// If the response or sender is of another type, these as-casts give null and the
			// assignment below throws.
			PrinterStatusPaper printerStatusPaper = this.action.Response.Current as PrinterStatusPaper;
			MiHwPaperStatusRequest hwStatus = sender as MiHwPaperStatusRequest;
			printerStatusPaper.PaperSizeWidth = hwStatus.PaperWidth;
		}
	}
}
