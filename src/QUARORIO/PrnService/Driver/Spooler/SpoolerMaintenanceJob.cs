/*
 * Maintenance whose operations do nothing and which always reports completion, so any maintenance
 * request finishes at once.
 */
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Spooler
{
    internal class SpoolerMaintenanceJob : HwMaintenanceBase
    {
        public override void NozzleCheck()
        {
        }

        public override void HeadClean()
        {
        }

        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
        }

        public override bool IsCompleted
        {
            get { return true; }
        }
    }
}
