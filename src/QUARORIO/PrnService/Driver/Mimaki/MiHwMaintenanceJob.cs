/*
 * Maintenance operations for this printer: each action returns without doing anything, and
 * IsCompleted always reports true, so any maintenance call finishes at once.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Mimaki;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    class MiHwMaintenanceJob : HwMaintenanceBase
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
            get
            {
                return true;
            }
        }
    }
}
