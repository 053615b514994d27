/*
 * Answers paper status requests with a PrinterStatusPaper that each hardware status change
 * refreshes.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    class MiExecutorPaperStatusRequest : ExecutorStatusRequestBase
    {
        public MiExecutorPaperStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusPaper();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var status = action.Response.Current as PrinterStatusPaper;
            var hwStatus = sender as MiHwPaperStatusRequest;

            // Only the width is copied; the length and print ranges that the hardware request also
            // reads are not carried over.
            status.PaperSizeWidth = hwStatus.PaperWidth;
        }
    }
}
