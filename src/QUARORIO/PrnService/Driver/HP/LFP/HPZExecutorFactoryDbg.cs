/*
 * Maps printer status requests and print jobs to HP executors. Each status executor builds an
 * empty response in CreateStatus. It then fills that response in OnStatusChanged, using the
 * hardware status request that raised the event as the sender. The printer status executor copies
 * state, error, ink levels and paper size from an HPZHwPrinterStatusRequest. The ink set executor
 * copies only the ink list, from an HPZHwInkSetStatusRequest.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HPZExecutorFactory : ExecutorFactoryBase
    {
        /// <summary>
        /// The concrete request class picks the executor, and any request type not listed here
        /// yields null.
        /// </summary>
        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            if (job is PrnShared.Printer.PrinterRequestStatus)
            {
                return new HPZExecutorPrinterStatusRequest(job);
            }
            if (job is PrnShared.Printer.PrinterRequestInkSet)
            {
                return new HPZExecutorInkSetStatusRequest(job);
            }
            if (job is PrnShared.Printer.PrinterRequestInfo)
            {
                return new HPZExecutorPrinterInfoRequest(job);
            }
            if (job is PrnShared.Printer.PrinterRequestPaper)
            {
                return new HPZExecutorPaperStatusRequest(job);
            }
            return null;
        }

        /// <summary>
        /// Every print job, whatever its kind, gets an HpExecutorPrintJob.
        /// </summary>
        protected override IActionExecutor CreatePrintJobExecutor(IcpPrintJob job)
        {
            return new HpExecutorPrintJob(job);
        }
    }

    class HPZExecutorPrinterStatusRequest : ExecutorStatusRequestBase
    {
        public HPZExecutorPrinterStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        /// <summary>
        /// The response is marked Ready up front only for spooler connections. For any other
        /// connection type it stays as constructed until OnStatusChanged fills it from hardware.
        /// </summary>
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            var response = new PrnShared.HP.HPPrinterStatus();
            if (action.Printer.ConnectionSettings.ConnectionType == PrnShared.Common.Capabilities.ConnectionFactory.SpoolerConnection)
            {
                response.Status = (int)PrnShared.Printer.PrinterStatus.States.Ready;
            }
            return response;
        }

        /// <summary>
        /// Fills the response created by CreateStatus. It returns without changes if the current
        /// response is not an HPPrinterStatus or the sender is not an HPZHwPrinterStatusRequest,
        /// for example when another request type raised the event.
        /// </summary>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var response = action.Response.Current as PrnShared.HP.HPPrinterStatus;
            var hwStatus = sender as HPZHwPrinterStatusRequest;
            if (response == null || hwStatus == null)
            {
                return;
            }
            response.Status = hwStatus.PrinterStatus;
            response.Error = hwStatus.PrinterError;

            var inkStatus = new PrnShared.Printer.PrinterStatusInkSet();
            // ConvertAll builds a new list, so each hardware ink entry becomes a new
            // PrinterInkStatus with the same color and level.
            inkStatus.InkSetStatus = hwStatus.InkSet.ConvertAll<PrnShared.Api.Printer.IInkStatus>(ink => new PrnShared.Printer.PrinterInkStatus(ink.Color, ink.Level));
            response.InkStatus = inkStatus;


            var paperStatus = new PrnShared.Printer.PrinterStatusPaper();
            // PaperLength from hardware becomes the response's PaperSizeHeight, and PaperWidth
            // becomes PaperSizeWidth.
            paperStatus.PaperSizeWidth = hwStatus.PaperWidth;
            paperStatus.PaperSizeHeight = hwStatus.PaperLength;
            response.PaperStatus = paperStatus;
        }
    }

    class HPZExecutorInkSetStatusRequest : ExecutorStatusRequestBase
    {
        public HPZExecutorInkSetStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrnShared.Printer.PrinterStatusInkSet();
        }

        /// <summary>
        /// Replaces the ink list of the current PrinterStatusInkSet response with converted entries
        /// from the sending HPZHwInkSetStatusRequest.
        /// </summary>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var response = action.Response.Current as PrnShared.Printer.PrinterStatusInkSet;
            var hwStatus = sender as HPZHwInkSetStatusRequest;
            response.InkSetStatus = hwStatus.InkSet.ConvertAll<PrnShared.Api.Printer.IInkStatus>(ink => new PrnShared.Printer.PrinterInkStatus(ink.Color, ink.Level));
        }
    }

    class HPZExecutorPrinterInfoRequest : ExecutorStatusRequestBase
    {
        public HPZExecutorPrinterInfoRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrnShared.Printer.PrinterStatusInfo();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var response = action.Response.Current;
        }
    }

    class HPZExecutorPaperStatusRequest : ExecutorStatusRequestBase
    {
        public HPZExecutorPaperStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrnShared.Printer.PrinterStatusPaper();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var response = action.Response.Current;
        }
    }
}
