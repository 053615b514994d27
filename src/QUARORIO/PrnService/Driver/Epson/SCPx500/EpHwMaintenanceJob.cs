/*
 * Maintenance actions for this printer family: nozzle check and head cleaning each build a command
 * sequence with the second argument true and send it through SendCmd, while head alignment and
 * media feed adjustment do nothing.
 */
using QUARORIO.BasicTypes;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    internal class EpHwMaintenanceJob : EpHwMaintenanceBase
    {
        public override void NozzleCheck()
        {
			byte[] cmdByes = EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, true);
			SendCmd(cmdByes);
        }

        public override void HeadClean()
        {
			byte[] cmdByes = EpCommands.GetCmdBytes(EpScpCommands.NormalClean, true);
			SendCmd(cmdByes);
        }

        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
        }
    }
}
