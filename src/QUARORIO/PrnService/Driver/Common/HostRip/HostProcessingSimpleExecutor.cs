using System.Collections.Generic;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// Host processing for jobs without image data (cut-only jobs): no RIP chain runs; Execute runs
    /// the output job handed over by MeetOutput on the caller's thread, from StartJob to EndJob.
    /// </summary>
    internal class HostProcessingSimpleExecutor
    {
        private readonly IcpPrintJob _actionPrintJob;
        private readonly ExecutionContextDual _executionContext;
        private IEnumerator<IHwPrintJob> _jobEnumerator;

        public HostProcessingSimpleExecutor(IcpPrintJob action, ExecutionContextDual context)
        {
            _actionPrintJob = action;
            _executionContext = context;
        }

        /// <summary>
        /// The enumerator must already stand on the output job.
        /// </summary>
        public void MeetOutput(IEnumerator<IHwPrintJob> jobEnumerator)
        {
            _jobEnumerator = jobEnumerator;
        }

        public void Execute()
        {
            Logger.LogMessage("HostProcessingSimple started. Action ID = {0}.", _actionPrintJob.Ticket.Current.ID);
            IHwPrintJob jobOnOutput = _jobEnumerator.Current;
            _executionContext.CheckForCancel();
            jobOnOutput.UpdateHwSettingsInJob(_actionPrintJob);
            jobOnOutput.StartJob(_actionPrintJob);
            _executionContext.CheckForCancel();
            jobOnOutput.EndJob();
            Logger.LogMessage("HostProcessingSimple ended. Action ID = {0}.", _actionPrintJob.Ticket.Current.ID);
        }
    }
}
