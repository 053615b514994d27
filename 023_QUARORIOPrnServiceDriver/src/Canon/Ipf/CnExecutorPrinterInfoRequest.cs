using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    /// <summary>
    /// Executor for device information requests; only the response type differs from the base
    /// executor.
    /// </summary>
    class CnExecutorPrinterInfoRequest : CnExecutorStatusRequest
    {
        public CnExecutorPrinterInfoRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx) {
            return new CnPrinterInfo();
        }
    }
}
