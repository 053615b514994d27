/*
 * Polls paper size and print range from the shared status server, with an UpdateInterval of 60000.
 * Each successful DoUpdateStatus calls ReadStatus and then caches width, length, and the right and
 * left print ranges for readers. When the device is disconnected or cancelled, it returns false
 * without touching them, so the getters keep their previous values, 0 before any read.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiHwPaperStatusRequest : HwStatusRequest
    {

        private const int _updateInterval = 60000;

        private int _paperWidth;
        private int _paperLength;
        private int _rightPrintRange;
        private int _leftPrintRange;

        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }
        public int PaperWidth
        {
            get { return _paperWidth; }
        }
        public int PaperLength
        {
            get { return _paperLength; }
        }

        public int RightPrintRange
        {
            get { return _rightPrintRange; }
        }

        public int LeftPrintRange
        {
            get { return _leftPrintRange; }
        }

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            // Getting the server also repeats its connection setup while the device is connected.
            var miStatusServer = (ExecutingOn as MiHwDevice).GetStatusServer(ExecutionContext);

            miStatusServer.ReadStatus();

            // All four values come from the same ReadStatus call, so they describe a single
            // reading.
            _paperWidth = miStatusServer.PaperWidth;
            _paperLength = miStatusServer.PaperLength;
            _rightPrintRange = miStatusServer.RightPrintRange;
            _leftPrintRange = miStatusServer.LeftPrintRange;

            return true;
        }
    }
}
