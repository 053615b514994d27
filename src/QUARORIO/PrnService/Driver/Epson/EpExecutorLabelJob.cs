/*
 * Epson label-job executor that skips printing when the printer is connected through a spooler
 * device, and otherwise leaves each copy to the base executor.
 */
namespace QUARORIO.PrnService.Driver.Epson
{
    using System;
    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnService.Driver.Spooler;

    internal class EpExecutorLabelJob : ExecutorForLabelJobBase
    {
        public EpExecutorLabelJob(IcpPrintJob action, ExecutionContextDual context)
            : base(action, context)
        {
        }

        protected override void DoPrintSingleCopy(bool dequeueContextAfterPrint)
        {
            // The copy is dropped without any error here, and the dequeue flag never reaches the
            // base method.
            if (Action.Printer.ConnectedTo is SpoolerDevice)
            {
                return;
            }

            base.DoPrintSingleCopy(dequeueContextAfterPrint);
        }
    }
}
