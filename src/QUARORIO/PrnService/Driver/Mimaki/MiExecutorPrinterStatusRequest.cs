/*
 * Answers printer status requests by filling a MiPrinterStatusRequest response from the hardware
 * poll's state and error values.
 */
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

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            // Returns a fresh response object, which OnStatusChanged later reaches through
            // action.Response.Current.
            return new MiPrinterStatusRequest();
        }

      

        /// <summary>
        /// Copies the status and error code the hardware request last read into the response.
        /// </summary>
        protected override void OnStatusChanged(object sender, System.EventArgs e)
        {
            // This is the same type CreateStatus returns. If the current response were another
            // type, the as-cast would give null.
            QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest status = action.Response.Current as QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest;
            MiHwPrinterStatusRequest hwStatus = sender as MiHwPrinterStatusRequest;

            // Both values are the raw integers read from the status server, passed through
            // unchanged.
            status.Status = hwStatus.PrinterStatus;
            status.ErrorCode = hwStatus.ErrorStatus;
        }
    }
}
