/*
 * Answers ink-set status requests: CreateStatus supplies an empty PrinterStatusInkSet, and each
 * hardware status change refills its ink list.
 */
using System;

using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    class MiExecutorInkSetStatusRequest : ExecutorStatusRequestBase
    {
        public MiExecutorInkSetStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusInkSet();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var status = action.Response.Current as PrinterStatusInkSet;
            var hwStatus = sender as MiHwInkSetStatusRequest;
            // Builds a new list of PrinterInkStatus from each ink's color and level. If sender is
            // not a MiHwInkSetStatusRequest, the as-cast gives null and this line throws.
            status.InkSetStatus = hwStatus.InkSet.ConvertAll<IInkStatus>(ink => new PrinterInkStatus(ink.Color, ink.Level));
        }
    }
}
