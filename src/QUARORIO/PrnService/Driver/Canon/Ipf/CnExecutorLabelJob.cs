/*
 * Runs Canon label jobs and overrides only the wait for the printer to finish.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
	using QUARORIO.PrnService.Driver.Common;
	using QUARORIO.PrnShared;

	internal class CnExecutorLabelJob : ExecutorForLabelJobBase
	{
		public CnExecutorLabelJob(IcpPrintJob action, ExecutionContextDual context)
			:
			base (action, context)
		{
		}

		#region Label print work methods

		protected override void WaitForPrinterReady()
		{
			var waitForProcessing = _labelJobPrintMaxWaitTimeSeconds;
			var processingHasStarted = false;
			bool isReady;

			// Polls once a second. It waits for the printer to go not-ready, meaning processing
			// has started, and then to become ready again. If it never goes not-ready, it runs the
			// full limit; a limit of 3 sleeps at most three times, and a do-while always runs at
			// least once.
			do
			{
				Sleep(1000);
				isReady = _hwControlJob.IsReady();
				if (!processingHasStarted)
				{
					if (!isReady)
					{
						processingHasStarted = true;
					}
				}

				if (processingHasStarted && isReady)
				{
					break;
				}
			} while (--waitForProcessing > 0);
		}

		#endregion
	}
}
