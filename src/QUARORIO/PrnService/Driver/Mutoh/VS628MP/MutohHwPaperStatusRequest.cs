/*
 * Periodic request that records the print area width and the remaining media reported by the Mutoh
 * status server.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    public class MutohHwPaperStatusRequest : HwStatusRequest
    {
        /// <summary>
        /// Shorter than the ink interval of 60000 and longer than the printer state interval of
        /// 6000.
        /// </summary>
        private const int _updateInterval = 10000;

        private int _paperWidth;
        private int _paperLength;

        protected override int UpdateInterval
        {
            get
            {
                return _updateInterval;
            }
        }

        public int PaperWidth
        {
            get
            {
                return _paperWidth;
            }
        }

        public int PaperLength
        {
            get
            {
                return _paperLength;
            }
        }

        /// <summary>
        /// When disconnected or cancelled, both values keep their previous reading, which is 0
        /// before the first successful update. PaperLength takes the remaining media value.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            Status.IMutohStatusServer statusServer = (ExecutingOn as MutohHwDevice).GetStatusServer(this.ExecutionContext);
            statusServer.ReadStatus();
            _paperWidth = statusServer.PrintAreaWidth;
            _paperLength = statusServer.RemainingMedia;

            return true;
        }
    }
}
