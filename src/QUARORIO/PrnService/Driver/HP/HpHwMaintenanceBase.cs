/*
 * Lets HP maintenance actions send one raw command buffer to their device through a plain
 * maintenance job stream, which is closed and disposed after a single write.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.HP.LFP;

namespace QUARORIO.PrnService.Driver.HP
{
    public abstract class HpHwMaintenanceBase : HwMaintenanceBase
    {
        protected void SendCmd(byte[] cmd)
        {
            var stream = (ExecutingOn as HpHwDevice).AllocMaintenanceJobStream(ExecutionContext);
            stream.Write(cmd, 0, cmd.Length);
            stream.Close();
            stream.Dispose();
        }
    }

}
