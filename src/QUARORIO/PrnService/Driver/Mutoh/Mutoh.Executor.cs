/*
 * Executors that carry out Mutoh maintenance, print and status-request actions on top of shared
 * executor base classes. The maintenance task runs a head clean between enqueue and dequeue calls
 * on the connected device. The print job copies non-square scale factors from the first page's
 * calibration settings into the job, and a nested cut-only executor feeds the first hardware job
 * of a layer job list to a host processing executor. Each status executor creates an empty
 * response in CreateStatus, then copies fields into it from the hardware request that raised the
 * change.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mutoh.VS628MP;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Mutoh;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using QUARORIO.PrnShared.Mutoh.CpAction;
using QUARORIO.PrnShared.Mutoh.VJ;
using QUARORIO.PrnShared.Printer;
using System;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    class MutohExecutorMaintenanceTask : ExecutorMaintenanceBase
    {
        /// <summary>
        /// Execution context being used by the executor.
        /// </summary>
        private ExecutionContextDual _context;

        public MutohExecutorMaintenanceTask(IcpAction action) : base(action)
        {
            // One context per task is shared by CreateHwMaintenance and by the enqueue/dequeue
            // pair, so all three calls receive the same object.
            _context = new ExecutionContextDual(null);
        }

        protected override void Execute()
        {
            // headClean is null when the action does not implement IHeadClean; it is still passed
            // on to HeadClean unchanged.
            IHeadClean headClean = action as IHeadClean;
            IHwMaintenance hwMain = action.Printer.ConnectedTo.CreateHwMaintenance(_context);
            // Only a MutohHwMaintenanceJob is acted on; any other maintenance object is created
            // and then left without a call.
            if (hwMain is MutohHwMaintenanceJob)
            {
                MutohHwMaintenanceJob mainJob = hwMain as MutohHwMaintenanceJob;
                // The clean runs between EnqueueExecution and DequeueExecution with the same
                // context and action; new steps belong between these two calls.
                this.action.Printer.ConnectedTo.EnqueueExecution(this._context, this.action);
                mainJob.HeadClean(headClean);
                this.action.Printer.ConnectedTo.DequeueExecution(this._context, this.action);
            }
        }
    }

    class MutohExecutorPrintJob : ExecutorPrintJobBase
    {
        public MutohExecutorPrintJob(IcpPrintJob action) : base(action)
        {
        }

        protected override ExecutorForSinglePrintBase CreateExecutorForSinglePrint()
        {
            return base.CreateExecutorForSinglePrint();
        }

        protected override void GetNonSquareScaleFactors()
        {
            try
            {
                // GetType equality matches only this exact printer class, not subclasses of it.
                if (ActionPrintJob.Printer.GetType() == typeof(MutohModel_628MPInstalledPrinter))
                {
                    // Both factors are rounded to two decimals before the test: 1.004 rounds to
                    // 1.00 and changes nothing, while 1.006 rounds to 1.01 and copies both X and
                    // Y, unrounded, into the job.
                    if (Math.Round(ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareXFactor, 2) != 1 ||
                        Math.Round(ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareYFactor, 2) != 1)
                    {
                        this.ActionPrintJob.NonSquareX = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareXFactor;
                        this.ActionPrintJob.NonSquareY = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareYFactor;

                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception, for example from a job without a first page, is logged here and
                // not rethrown.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Runs a single copy through the host processing path instead of the base print path.
        /// </summary>
        class MutohExecutorCutOnlyJob : ExecutorForSinglePrintBase
        {
            public MutohExecutorCutOnlyJob(IcpPrintJob action, ExecutionContextDual context) : base(action, context)
            {

            }

            protected override void DoPrintSingleCopy(bool dequeueAfterPrint)
            {
                try
                {
                    Common.HostRip.HostProcessingSimpleExecutor hwExec = new Common.HostRip.HostProcessingSimpleExecutor(this.Action, this.ExecutionContext);
                    using (Common.HostRip.HwLayerJobList hwCBL = new Common.HostRip.HwLayerJobList(this.Action, this.ExecutionContext))
                    {
                        ICountEnumerator<IHwPrintJob> enumerator = hwCBL.GetEnumerator() as ICountEnumerator<IHwPrintJob>;
                        // MoveNext is called once so that the enumerator stands on its first
                        // hardware job before MeetOutput receives it.
                        enumerator.MoveNext();
                        hwExec.MeetOutput(enumerator);
                        hwExec.Execute();
                        this.Sleep(0);
                    }
                }
                catch (CancellationException)
                {
                    // CancellationException is rethrown unchanged, and any other exception also
                    // leaves the method because no other catch exists.
                    throw;
                }
            }
        }
    }

    class MutohExecutorPrinterStatusRequest : ExecutorStatusRequestBase
    {
        public MutohExecutorPrinterStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            // The response type created here must match the as-cast in OnStatusChanged, which
            // fills it later.
            return new MutohPrinterStatusRequest();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            // Response.Current must be the object from CreateStatus and sender a
            // MutohHwPrinterStatusRequest; otherwise an as-cast gives null and the assignment
            // throws.
            MutohPrinterStatusRequest status = this.action.Response.Current as MutohPrinterStatusRequest;
            MutohHwPrinterStatusRequest hwStatus = sender as MutohHwPrinterStatusRequest;
            status.Status = hwStatus.PrinterStatus;
        }
    }

    class MutohExecutorInkSetStatusRequest : ExecutorStatusRequestBase
    {
        public MutohExecutorInkSetStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusInkSet();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            PrinterStatusInkSet status = this.action.Response.Current as PrinterStatusInkSet;
            MutohHwInkSetStatusRequest hwStatus = sender as MutohHwInkSetStatusRequest;
            // Each hardware ink entry becomes one PrinterInkStatus with its color and level, in
            // the same order.
            status.InkSetStatus = hwStatus.InkSet.ConvertAll<IInkStatus>(ink => new PrinterInkStatus(ink.Color, ink.Level));
        }
    }

    class MutohExecutorPaperStatusRequest : ExecutorStatusRequestBase
    {
        public MutohExecutorPaperStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusPaper();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            PrinterStatusPaper status = this.action.Response.Current as PrinterStatusPaper;
            MutohHwPaperStatusRequest hwStatus = sender as MutohHwPaperStatusRequest;
            // Width and length from the hardware map to PaperSizeWidth and PaperSizeHeight.
            status.PaperSizeWidth = hwStatus.PaperWidth;
            status.PaperSizeHeight = hwStatus.PaperLength;
        }
    }
}
