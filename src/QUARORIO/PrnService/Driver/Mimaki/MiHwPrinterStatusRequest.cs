/*
 * Polls printer state and error state from the shared status server, with an UpdateInterval of
 * 6000. The readiness flags of IHwPrinterStatusRequest are constants: IsReadyAndIdle is always
 * true and the other two are always false, whatever state was polled.
 */
using System.Collections.Concurrent;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        /// <summary>
        /// 6000 is a tenth of the 60000 used by the ink, paper and info requests, so this state
        /// refreshes ten times as often.
        /// </summary>
        private const int _updateInterval = 6000;

        private int _printerStatus;
        private int _errorStatus;

        /// <summary>
        /// Constant; it does not consult PrinterStatus or ErrorStatus.
        /// </summary>
        public bool IsReadyAndIdle
        {
            get { return true; }
        }
        public bool IsReadyAndNotIdle
        {
            get { return false; }
        }
        public bool IsNotReady
        {
            get { return false; }
        }

        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        public int PrinterStatus
        {
            get
            {
                return _printerStatus;
            }
            private set
            {
                _printerStatus = value;
            }
        }

        public int ErrorStatus
        {
            get
            {
                return _errorStatus;
            }
            private set
            {
                _errorStatus = value;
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

            // These are raw integers copied unchanged; the setters are private, so only this
            // method changes them.
            PrinterStatus = miStatusServer.PrinterState;
            ErrorStatus = miStatusServer.ErrorState;

            return true;
        }

    }
}
