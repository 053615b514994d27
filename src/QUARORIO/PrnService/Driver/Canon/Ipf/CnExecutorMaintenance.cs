/*
 * Runs one printer maintenance action. Execute asks the device that the action's printer is
 * connected to for a hardware maintenance job, built with that device's execution context and used
 * as the Canon maintenance interface. It then calls the single job method that matches the
 * action's runtime type. Only the matched command is issued, and Execute returns without waiting
 * for the printer to finish.
 */
using System;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnService.Driver.Canon.Api;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorMaintenance : ServerExecutorBase
    {
        public CnExecutorMaintenance(IcpAction action) : base(action)
        {
        }

        /// <summary>
        /// The action type picks the maintenance command. Unrecognised action types do nothing.
        /// </summary>
        protected override void Execute()
        {
            // First, determine the concrete type of the command
            ICnHwMaintenance hwMaintenanceJob = action.Printer.ConnectedTo.
                CreateHwMaintenance(this.Action.Printer.ConnectedTo.DeviceExecutionContext) as ICnHwMaintenance;

            // Check the concrete maintenance command and execute it.
            if (this.Action is CnMaintenanceHeadClean)
            {
                hwMaintenanceJob.HeadClean();
            }
            else if (this.Action is CnMaintenanceHeadAlign)
            {
                 // Head alignment is the only command that takes an argument. The action is cast
                 // again to read its Mode, which the job uses to choose the alignment routine.
                 hwMaintenanceJob.HeadAlign((this.Action as CnMaintenanceHeadAlign).Mode);
            }
            else if (this.Action is CnMaintenanceNozzleCheck)
            {
                hwMaintenanceJob.NozzleCheck();
            }
            else if (this.Action is CnMaintenanceMediaFeedAmountAdjustment)
            {
                hwMaintenanceJob.MediaFeedAmountAdjustment();
            }
            else if (this.Action is CnMaintenanceCalibration)
            {
                hwMaintenanceJob.Calibration();
            }
        }
    }

}
