/*
 * Maintenance base for Epson devices: SendCmd writes a whole command buffer to a fresh maintenance
 * job stream from the executing device, then closes and disposes that stream.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Epson
{
    public abstract class EpHwMaintenanceBase : HwMaintenanceBase
    {
        protected void SendCmd(byte[] cmd)
        {
            System.IO.Stream stream = (ExecutingOn as EpHwDevice).AllocMaintenanceJobStream(ExecutionContext);
            stream.Write(cmd, 0, cmd.Length);
            stream.Close();
            stream.Dispose();
        }

    }
}
