/*
 * Periodic status request that copies the printer's ink list from the Mutoh status server into
 * InkSet.
 */
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    public class MutohHwInkSetStatusRequest : HwStatusRequest
    {
        /// <summary>
        /// Refresh interval, ten times the 6000 used for printer state.
        /// </summary>
        private const int _updateInterval = 60000;

        private List<IInkStatus> _inkSet;

        protected override int UpdateInterval
        {
            get
            {
                return _updateInterval;
            }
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

        /// <summary>
        /// Returns false without touching InkSet when disconnected or cancelled, so the last list
        /// stays. Otherwise it reads fresh status and takes the server's list. ExecutingOn must be
        /// a MutohHwDevice.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            Status.IMutohStatusServer statusServer = (ExecutingOn as MutohHwDevice).GetStatusServer(this.ExecutionContext);
            statusServer.ReadStatus();
            InkSet = statusServer.InkStatus.InkList;

            return true;
        }
    }
}
