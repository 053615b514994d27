/*
 * Maps printer actions to HP executors. Status requests are dispatched on their concrete request
 * type to one of four executor classes, and every print job gets an HpExecutorPrintJob. Each
 * status executor creates an empty response in CreateStatus. In OnStatusChanged it reads that
 * response back through action.Response.Current and fills it from the sender, which is expected to
 * be the matching hardware request object.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
	/// <summary>
	/// Creates an executors for globally supported actions
	/// </summary>
	class HpExecutorFactory : ExecutorFactoryBase
	{
		#region Methods

		/// <summary>
		/// Tests the request's runtime type against the four known request classes in order and
		/// returns the executor for the first match; a request of any other type yields null.
		/// </summary>
		protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
		{
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
				return new HpExecutorPrinterStatusRequest(job);
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
				return new HpExecutorInkSetStatusRequest(job);
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestInfo)
				return new HpExecutorPrinterInfoRequest(job);
            if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
                return new HpExecutorPaperStatusRequest(job);

			return null;
		}

		protected override IActionExecutor CreatePrintJobExecutor(IcpPrintJob job)
		{
			return new HpExecutorPrintJob(job);
		}

		#endregion Methods
	}

	class HpExecutorPrinterStatusRequest : ExecutorStatusRequestBase
	{
		public HpExecutorPrinterStatusRequest(IcpStatusRequest action)
			: base(action)
		{
		}

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new QUARORIO.PrnShared.HP.L25500.HpPrinterStatusRequest();
		}

		protected override void OnStatusChanged(object sender, EventArgs e)
		{
			// Both casts use as, so the response must be the HpPrinterStatusRequest made by
			// CreateStatus and the sender must be an HpHwPrinterStatusRequest; the status is then
			// written through the PrinterStatus view of the response.
			PrnShared.HP.L25500.HpPrinterStatusRequest printerStatusRequest = action.Response.Current as PrnShared.HP.L25500.HpPrinterStatusRequest;
			HpHwPrinterStatusRequest hwStatusRequest = sender as HpHwPrinterStatusRequest;

			((QUARORIO.PrnShared.Printer.PrinterStatus)printerStatusRequest).Status = hwStatusRequest.PrinterStatus;
		}
	}


	class HpExecutorInkSetStatusRequest : ExecutorStatusRequestBase
	{
		public HpExecutorInkSetStatusRequest(IcpStatusRequest action)
			: base(action)
		{
		}

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new QUARORIO.PrnShared.Printer.PrinterStatusInkSet();
		}

		protected override void OnStatusChanged(object sender, EventArgs e)
		{
			QUARORIO.PrnShared.Printer.PrinterStatusInkSet inkSetStatusResult = action.Response.Current as QUARORIO.PrnShared.Printer.PrinterStatusInkSet;
			HpHwInkSetStatusRequest hwInkSetStatusRequest = sender as HpHwInkSetStatusRequest;

			// ConvertAll builds a new list with one PrinterInkStatus per hardware ink entry,
			// copying only Color and Level, so the response holds its own objects rather than the
			// hardware ones.
			inkSetStatusResult.InkSetStatus = hwInkSetStatusRequest.InkSet.ConvertAll<IInkStatus>(
						(IInkStatus ink) => { return new QUARORIO.PrnShared.Printer.PrinterInkStatus(ink.Color, ink.Level); });

		}
	}

	class HpExecutorPrinterInfoRequest : ExecutorStatusRequestBase
	{
		public HpExecutorPrinterInfoRequest(IcpStatusRequest action)
			: base(action)
		{
		}

		protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
		{
			return new QUARORIO.PrnShared.Printer.PrinterStatusInfo();
		}

		/// <summary>
		/// Info requests take nothing from the status change; the response keeps whatever
		/// PrinterStatusInfo holds after construction.
		/// </summary>
		protected override void OnStatusChanged(object sender, EventArgs e)
		{ }
	}

    class HpExecutorPaperStatusRequest : ExecutorStatusRequestBase
    {
        public HpExecutorPaperStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new QUARORIO.PrnShared.Printer.PrinterStatusPaper();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            QUARORIO.PrnShared.Printer.PrinterStatusPaper paperStatusResult = action.Response.Current as QUARORIO.PrnShared.Printer.PrinterStatusPaper;
            HpHwPaperStatusRequest hwPaperStatusRequest = sender as HpHwPaperStatusRequest;

            // Only the paper width is carried from the hardware request into the response.
            paperStatusResult.PaperSizeWidth = hwPaperStatusRequest.PaperWidth;
        }
    }
}
