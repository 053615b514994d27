using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    /// <summary>
    /// Executor for printer state requests; the response object is a CnPrinterStatus, which
    /// InitStatus seeds with the idle state.
    /// </summary>
    class CnExecutorPrinterStatusRequest : CnExecutorStatusRequest
    {
        public CnExecutorPrinterStatusRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new CnPrinterStatus();
        }

        /// <summary>
        /// Seeds the response with the idle state so a caller sees a defined value before the first
        /// poll completes.
        /// </summary>
        protected override void InitStatus()
        {
            (action.Response.Current as CnPrinterStatus).PrinterStatus = CnHwPrinterStatusRequest.DefaultState;
        }
    }
}
