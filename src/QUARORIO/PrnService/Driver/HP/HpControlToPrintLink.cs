/*
 * Records the last job in the watched set that supports HP cancellation, then calls the supplied
 * base method. Cancelling first cancels that recorded job, if there is one, and then runs the base
 * cancel.
 */
namespace QUARORIO.PrnService.Driver.HP
{
	using System;
	using System.Collections.Generic;

	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnService.Driver.HP.LFP;

	class HpControlToPrintLink
	{
		private IHpHwCancelableJob _cancelableJob;

		public void WatchPrintJobs(IEnumerable<IHwJob> hwJobs, Action<IEnumerable<IHwJob>> baseMethod)
		{
			foreach (var hwJob in hwJobs)
			{
				var cancellableJob = hwJob as IHpHwCancelableJob;
				if (cancellableJob != null)
				{
					this._cancelableJob = cancellableJob ;
				}
			}

			baseMethod.Invoke(hwJobs);
		}

		public void CancelJob(Action baseMethod)
		{
			if (this._cancelableJob != null)
			{
				this._cancelableJob.Cancel();
			}

			baseMethod.Invoke();
		}

	}
}
