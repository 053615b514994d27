/*
 * Periodic request that stores the printer's operating state word and sorts it into ready and
 * idle, ready and not idle, or not ready by testing single bits.
 */
using System.Threading;
using QUARORIO.PrnService.Driver.Mutoh.Status;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    public class MutohHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        private const int _updateInterval = 6000;

        private const long PrinterPausedCanUnpauseWithPauseButton = 0x10000;
        private const long PrinterCompletingPhaseShift = 0x80000;
        private const long PrinterRemoteMaintenance = 0x8000000;
        private const long PrinterOperatingOnline = 0x10000000;
        private const long PrinterIdle = 0x20000000;
        private const long PrinterClosedCaseIsOpen = 0x40000000;

        private int _printerStatus;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as: Idle set, or completing-phase-shift
        /// set with the case-open bit clear. A state of 0x20000000 gives true, and 0x80000 |
        /// 0x40000000 gives false.
        /// </summary>
        public bool IsReadyAndIdle
        {
            get
            {
                return (PrinterStatus & PrinterIdle) == PrinterIdle ||
                       (PrinterStatus & PrinterCompletingPhaseShift) == PrinterCompletingPhaseShift &&
                       !((PrinterStatus & PrinterClosedCaseIsOpen) == PrinterClosedCaseIsOpen);
            }
        }

        public bool IsReadyAndNotIdle
        {
            get
            {
                // Any one of the online, remote maintenance or pause bits counts. A state such as
                // 0x30000000 satisfies both this and IsReadyAndIdle.
                return (PrinterStatus & PrinterOperatingOnline) == PrinterOperatingOnline ||
                       (PrinterStatus & PrinterRemoteMaintenance) == PrinterRemoteMaintenance ||
                       (PrinterStatus & PrinterPausedCanUnpauseWithPauseButton) == PrinterPausedCanUnpauseWithPauseButton; 
            }
        }

        /// <summary>
        /// True only when neither group matches, for example a state of 0.
        /// </summary>
        public bool IsNotReady
        {
            get
            {
                return !IsReadyAndIdle && !IsReadyAndNotIdle;
            }
        }

        protected override int UpdateInterval
        {
            get
            {
                return _updateInterval;
            }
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

        /// <summary>
        /// PrinterStatus keeps its last value when disconnected or cancelled.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            IMutohStatusServer statusServer = (ExecutingOn as MutohHwDevice).GetStatusServer(this.ExecutionContext);
            statusServer.ReadStatus();
            PrinterStatus = statusServer.OperatingState;

            return true;
        }
    }
}
