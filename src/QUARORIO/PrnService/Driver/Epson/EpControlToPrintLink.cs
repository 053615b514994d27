/*
 * Records the last cancelable hardware job among the jobs being watched, so that a later cancel
 * stops that job before the caller's own cancel logic runs. Both methods end by calling the base
 * delegate they are given.
 */
using QUARORIO.PrnService.Driver.Epson.SCPx500;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCS;
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpControlToPrintLink
    {
        public void WatchPrintJobs(
            IEnumerable<IHwJob> hwJobs,
            Action<IEnumerable<IHwJob>> baseMethod)
        {
            foreach (var i in hwJobs)
            {
                if (i is IEpHwCancelableJob c)
                {
                    _cancelableJob = c;
                }
            }
            baseMethod(hwJobs);
        }

        public void CancelJob(Action baseMethod)
        {
            _cancelableJob?.Cancel();
            baseMethod();
        }

        private IEpHwCancelableJob _cancelableJob;
    }
}
