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

		/// <summary>
		/// Each request builds a fresh printer status response object.
		/// </summary>
		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new RlPrinterStatusRequest();
		}

		#endregion
	}
}
