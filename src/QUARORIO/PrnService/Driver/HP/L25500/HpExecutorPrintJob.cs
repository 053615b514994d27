/*
 * Print-job executor that passes the action straight to its base class and requires chain version
 * 1.
 */
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
    internal class HpExecutorPrintJob : ExecutorPrintJobBase
    {
        public HpExecutorPrintJob(IcpPrintJob action) : base(action)
        {
        }

        protected override int GetRequiredChainVersion()
        {
            return 1;
        }
    }
}
