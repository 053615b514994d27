/*
 * Runs single print jobs for Canon iPF printers. After the base class prepares linked maintenance,
 * it keeps a follow-up nozzle check only when at least one page uses roll media. When the check
 * stays due, the job is told not to cut and not to release its channel at job end.
 */
using System;
using System.Threading;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{

	internal class CanoniPFExecutorForSinglePrint : ExecutorForSinglePrintBase
	{
		private IHwPrinterStatusRequest _hwStatusRequest;

		public CanoniPFExecutorForSinglePrint(IcpPrintJob action, ExecutionContextDual context)
			:
			base (action, context)
		{
		}

		/// <summary>
		/// Created on first read from the printer's connection and cached, so later reads reuse the
		/// same request object.
		/// </summary>
		protected IHwPrinterStatusRequest HwStatus
		{
			get
			{
				if (_hwStatusRequest == null)
				{
					_hwStatusRequest = Action.Printer.ConnectedTo.CreateHwPrinterStatusRequest(ExecutionContext);
				}
				return _hwStatusRequest;
			}
		}


		protected override void PrepareLinkedMaintenance(IHwPrintJob hwPrint)
		{
			base.PrepareLinkedMaintenance(hwPrint);
			// A nozzle check set up by the base class is dropped when no page is on roll media.
			if (! Array.Exists<IcpPage>(Action.Pages, p => p.HwPageSettings.IsRoll))
			{
				NeedsNozzleCheckAfter = false;
			}
			if (NeedsNozzleCheckAfter)
			{
				// These are set only while a nozzle check is still due after the job.
				hwPrint.SupressCut = true;
				hwPrint.ReleaseChannelInEndJob = false;
			}
		}
	}
}
