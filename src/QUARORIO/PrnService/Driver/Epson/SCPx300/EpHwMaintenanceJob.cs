/*
 * Maps the nozzle-check and head-clean requests to Epson command sequences with the auto-cut
 * argument set to true; head alignment and media feed adjustment do nothing.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    class EpHwMaintenanceJob : EpHwMaintenanceBase
    {
        #region public methods

        override
        public void NozzleCheck()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, true));
        }

        override
        public void HeadClean()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScpCommands.NormalClean, true));
        }

        /// <summary>
        /// Intentionally empty; no command is sent.
        /// </summary>
        override
        public void HeadAlign()
        {
        }

        override
        public void MediaFeedAmountAdjustment()
        {
        }
        #endregion
    }
}
