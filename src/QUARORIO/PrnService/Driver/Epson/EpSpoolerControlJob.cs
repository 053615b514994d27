/*
 * Provides the spooler control job for Epson printers. It routes both watching of print jobs and
 * cancellation through an EpControlToPrintLink, handing the link the base-class spooler method as
 * a delegate.
 */
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.SCPx500;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Epson;

namespace QUARORIO.PrnService.Driver.Epson
{
    /// <summary>
    /// Uses the same cancel forwarding as EpHwControlJob via EpControlToPrintLink.
    /// </summary>
    class EpSpoolerControlJob : Spooler.SpoolerControlJob
    {
        public override void WatchPrintJobs(IEnumerable<IHwJob> hwJobs)
        {
            _link.WatchPrintJobs(hwJobs, base.WatchPrintJobs);
        }

        public override void CancelJob()
        {
            _link.CancelJob(base.CancelJob);
        }

        /// <summary>
        /// Each control job gets its own link, created with the object, so the jobs it watches and
        /// its cancel requests go through the same instance.
        /// </summary>
        readonly EpControlToPrintLink _link = new EpControlToPrintLink();
    }
}
