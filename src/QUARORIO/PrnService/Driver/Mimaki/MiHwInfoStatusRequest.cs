/*
 * Polls the printer info value through the device's shared status server, with an UpdateInterval
 * of 60000. When the device is disconnected or the context is cancelled, DoUpdateStatus returns
 * false and PrinterInfo keeps its last value, 0 before any read.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiHwInfoStatusRequest : HwStatusRequest
    {

        private const int _updateInterval = 60000;

        private int _info;

        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }
        public int PrinterInfo
        {
            get { return _info; }
        }

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            // ExecutingOn must be a MiHwDevice; otherwise the as-cast yields null and this call
            // throws.
            var miStatusServer = (ExecutingOn as MiHwDevice).GetStatusServer(ExecutionContext);

            miStatusServer.ReadStatus();

            _info = miStatusServer.PrinterInfo;

            return true;
        }
    }
}
