/*
 * Polls the ink set through the shared status server, with an UpdateInterval of 60000. InkSet
 * stays null until the first update succeeds.
 */
using System.Collections.Generic;

using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiHwInkSetStatusRequest : HwStatusRequest
    {
        private const int _updateInterval = 60000;
        private List<IInkStatus> _inkSet;

        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        public List<IInkStatus> InkSet
        {
            get
            {
                return _inkSet;
            }

            set
            {
                _inkSet = value;
            }
        }

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            var miStatusServer = (ExecutingOn as MiHwDevice).GetStatusServer(ExecutionContext);

            miStatusServer.ReadStatus();

            // Stores the server's list reference as is; the executor later copies it into response
            // objects.
            InkSet = miStatusServer.InkStatus.InkList;

            return true;
        }

    }
}
