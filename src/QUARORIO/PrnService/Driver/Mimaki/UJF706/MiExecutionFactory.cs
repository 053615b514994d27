/*
 * Turns status request actions for the UJF706 into executors that fill the matching response
 * object. MiExecutionFactory picks an executor by the request's type, and each executor creates
 * its empty response in CreateStatus. When the hardware status request it listens to reports a
 * change, OnStatusChanged copies values from that sender into action.Response.Current. The printer
 * executor copies status and error code, the ink executor converts the ink list, and the info
 * executor's handler copies nothing.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// Handles PrinterRequestStatus with the Mimaki-specific MiPrinterStatusRequest response, which
    /// carries both a status and an ErrorCode.
    /// </summary>
    class MiExecutorPrinterStatusRequest : ExecutorStatusRequestBase
    {
        #region Constructors

        public MiExecutorPrinterStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        #endregion Constructors

        #region Abstract Properties

        /// <summary>
        /// Creates the status.
        /// </summary>
        /// <param name="ctx">The CTX.</param>
        /// <returns></returns>
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest();
        }

        #endregion Abstract Properties

        /// <summary>
        /// Copies the status and error code the hardware request last read into the response.
        /// </summary>
        protected override void OnStatusChanged(object sender, System.EventArgs e)
        {
            QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest status = action.Response.Current as QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest;
            // The sender is expected to be a MiHwPrinterStatusRequest, whose values DoUpdateStatus
            // last filled from MiStatusServer.
            MiHwPrinterStatusRequest hwStatus = sender as MiHwPrinterStatusRequest;

            status.Status = hwStatus.PrinterStatus;
            status.ErrorCode = hwStatus.ErrorStatus;
        }
    }

    class MiExecutorInkSetStatusRequest : ExecutorStatusRequestBase
    {
        #region Constructors

        public MiExecutorInkSetStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        #endregion Constructors

        #region Abstract Properties

        /// <summary>
        /// Creates the status.
        /// </summary>
        /// <param name="ctx">The CTX.</param>
        /// <returns></returns>
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusInkSet();
        }
        #region Event handling

        /// <summary>
        /// Called when [status changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnStatusChanged(object sender, System.EventArgs e)
        {
            PrinterStatusInkSet printer = action.Response.Current as PrinterStatusInkSet;
            MiHwInkSetStatusRequest ink = sender as MiHwInkSetStatusRequest;

            // Each hardware ink entry becomes a new PrinterInkStatus holding only its color and
            // level, so the response does not share objects with the hardware list. For a
            // MiStatusItemInk, a missing cartridge gives level -1 and an empty one gives 0.
            printer.InkSetStatus = ink.InkSet.ConvertAll<QUARORIO.PrnShared.Api.Printer.IInkStatus>(delegate(QUARORIO.PrnShared.Api.Printer.IInkStatus inkStatus)
            {
                return new PrinterInkStatus(inkStatus.Color, inkStatus.Level);
            });
        }

        #endregion

        #endregion Abstract Properties
    }

    /// <summary>
    /// Answers PrinterRequestInfo with a PrinterStatusInfo response.
    /// </summary>
    class MiExecutorPrinterInfoRequest : ExecutorStatusRequestBase
    {
        #region Constructors

        public MiExecutorPrinterInfoRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        #endregion Constructors

        #region Abstract Properties

        /// <summary>
        /// Creates the status.
        /// </summary>
        /// <param name="ctx">The CTX.</param>
        /// <returns></returns>
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new PrinterStatusInfo();
        }

        #region Event handling

        /// <summary>
        /// Called when [status changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnStatusChanged(object sender, System.EventArgs e)
        {
        }

        #endregion

        #endregion Abstract Properties
    }

    class MiExecutionFactory : ExecutorFactoryBase
    {
        #region ExecutorFactoryBase members

        /// <summary>
        /// The type checks run in the order ink set, status, info; any other status request type
        /// gets null instead of an executor.
        /// </summary>
        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            if (job is PrinterRequestInkSet)
            {
                return new MiExecutorInkSetStatusRequest(job);
            }
            else if (job is PrinterRequestStatus)
            {
                return new MiExecutorPrinterStatusRequest(job);
            }
            else if (job is PrinterRequestInfo)
            {
                return new MiExecutorPrinterInfoRequest(job);
            }
            else
            {
                return null;
            }
        }
        #endregion ExecutorFactoryBase members
    }
}
