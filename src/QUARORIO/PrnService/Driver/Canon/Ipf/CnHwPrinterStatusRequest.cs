/*
 * Polls the printer state every ten seconds and sorts it into three groups. Idle, Processing and
 * Paused count as ready and idle; Processing_Cancel and Busy count as ready but not idle. Every
 * other state counts as not ready. The top common status code from the same read is kept as well.
 */
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwPrinterStatusRequest : CnHwStatusRequest ,IHwPrinterStatusRequest
    {
        /// <summary>
        /// 1000 * 10 = 10000 ms, ten seconds between polls.
        /// </summary>
        private const int STATUS_UPDATE_TIME_MS = (1000 * 10);

        /// <summary>
        /// Starts as Idle, matching DefaultState, so before the first read the device counts as
        /// ready and idle.
        /// </summary>
        private CanonPrinterState _printerStatus = CanonPrinterState.Idle;
        private int _topCommonStatusCode;

        public static int DefaultState {
            get { return (int)CanonPrinterState.Idle; }
        }

        public bool IsReadyAndIdle {
            get { return _printerStatus == CanonPrinterState.Idle
                        || _printerStatus == CanonPrinterState.Processing
                        || _printerStatus == CanonPrinterState.Paused; }
        }

        public bool IsReadyAndNotIdle {
            get { return _printerStatus == CanonPrinterState.Processing_Cancel
                        || _printerStatus == CanonPrinterState.Busy; }
        }

        /// <summary>
        /// Any state outside the five listed above falls here.
        /// </summary>
        public bool IsNotReady {
            get { return !IsReadyAndIdle && !IsReadyAndNotIdle; }
        }

        public int PrinterStatus {
            get { return (int)_printerStatus; }
        }

        public int PrinterTopCommonStatusCode {
            get { return _topCommonStatusCode; }
        }

        protected override int UpdateInterval { get { return STATUS_UPDATE_TIME_MS; } }

        protected override bool DoUpdateStatus() {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled()) {
                return false;
            }
            ICanonStatusServer statusServer = GetStatusServer();
            // State and TopCommonStatusCode are taken from the server after ReadPrinterState, and
            // the poll then reports a change.
            statusServer.ReadPrinterState(ExecutionContext);
            _printerStatus = statusServer.State;
            _topCommonStatusCode = statusServer.TopCommonStatusCode;
            return true;
        }
    }
}
