/*
 * Maintenance actions for this printer family. Most of them send one command through SendCmd,
 * built by EpCommands.GetCmdBytes from an EpScsCommands value. HeadAlign sends nothing, and
 * IsCompleted reports true unconditionally. WriteIcc instead goes through the executing device's
 * dashboard and returns silently when none is available.
 */
using BasicTools.Logging;
using QUARORIO.PrnShared.Api.CpAction;

using QUARORIO.PrnShared.Epson.EMX;
using System.Threading;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpHwMaintenanceJob : EpHwMaintenanceBase
    {
        public override void NozzleCheck()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NozzlePattern, true));
        }

        public override void HeadClean()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NormalClean, true));
        }

        public void HeadClean9100()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.Clean9100, true));
        }
        
        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.TestPatternPrint, true));
        }

        public override bool IsCompleted
        {
            // No status is polled here, so any caller waiting on completion sees it at once.
            get { return true; }
        }

        public void HeadCleanMedium()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.MediumClean, true));
        }

        public void HeadCleanStrong()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.StrongClean, true));
        }

        public void InkCirculation()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.InkCirculation, true));
        }

        public void PreHeating()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.PreHeating, true));
        }

        public void AutoNozzleCheck()
        {
            SendCmd(EpCommands.GetCmdBytes(EpScsCommands.AutoNozzleCheck, true));
        }

        public void WriteIcc(int bankNo, int pmi, string iccProfilePath)
        {
            // A direct cast is used, so ExecutingOn must be this namespace's EpHwDevice or an
            // InvalidCastException is thrown. The dashboard is null when the context is cancelled
            // or the device is not reachable over TCP.
            var dashboard = ((EpHwDevice)ExecutingOn).GetDashboard(ExecutionContext);
            if (dashboard == null)
                return;

            dashboard.WriteIccProfile(bankNo, pmi, iccProfilePath);
        }
    }
}
