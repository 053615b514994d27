/*
 * Runs maintenance for HP large-format printers. Nozzle check and head clean each send one SCP
 * command, built by HpCommands, through SendCmd.
 */
namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HpHwMaintenanceJob : HpHwMaintenanceBase
    {
        public override void NozzleCheck()
        {
            SendCmd(HpCommands.GetCmdBytes(HpScpCommands.NozzlePattern, true));
        }

        public override void HeadClean()
        {
            SendCmd(HpCommands.GetCmdBytes(HpScpCommands.NormalClean, true));
        }

        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
        }
    }
}
