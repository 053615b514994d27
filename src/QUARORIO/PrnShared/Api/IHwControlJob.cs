/*
 * Defines a hardware job that acts on other jobs. It exposes the affected print job, watching,
 * cancellation and state queries.
 */
using QUARORIO.PrnShared.Api.CpAction;
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Api
{

	public interface IHwControlJob : IHwJob, IDisposable
	{
		IcpAction AffectedPrintJob { get; set; }

		void WatchPrintJobs(IEnumerable<IHwJob> hwJobs);
		void CancelJob();
		bool IsPaused();
		bool IsCompleted();
		bool IsCancelling();
		bool IsReady();
		void WaitUntilCancellationFinished();
	}
}
