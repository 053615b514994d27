/*
 * Maintenance job for spooler-driven Canon devices in which every action does nothing, including
 * the HeadAlign overload and Calibration from ICnHwMaintenance.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Canon.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    public class CnSpoolMaintenanceJob : HwMaintenanceBase, ICnHwMaintenance
    {
        #region Overrides of HwMaintenanceBase
        public override void NozzleCheck()
        {
        }

        public override void HeadClean()
        {
        }

        public override void HeadAlign()
        {
        }

        public void HeadAlign(HeadAlignType mode)
        {
        }

        public void Calibration()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {            
        }
    		
		/// <summary>
		/// Always true, so anyone waiting on this job sees it finished at once.
		/// </summary>
		public override bool IsCompleted
		{
			get
			{
				return true;
			}
		}
        #endregion
    }
}
