using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Mimaki;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    class MiExecutorPrinterStatusRequest : ExecutorStatusRequestBase
    {
        public MiExecutorPrinterStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        /// <summary>
        /// Returns a fresh printer status response for each request.
        /// </summary>
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new MiPrinterStatusRequest();
        }

      
    }
}
