/*
 * Polls an Epson printer's status server and keeps the latest state, error, ink, paper, heater,
 * wiper and custom paper readings for callers. Readiness is derived from the numeric printer state
 * alone.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using System.Collections.Generic;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Epson.SCPx500;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnService.Driver.Epson.Status;

namespace QUARORIO.PrnService.Driver.Epson
{
    public class EpHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        const int _updateInterval = 6000 * 1;

        public bool IsReadyAndIdle => PrinterStatus == 4;

        public bool IsReadyAndNotIdle
            => PrinterStatus == 2
            || PrinterStatus == 3
            || PrinterStatus == 6
            || PrinterStatus == 7
            || PrinterStatus == 11
            || PrinterStatus == 12
            || PrinterStatus == 14
            || PrinterStatus == 15
            || PrinterStatus == 18;

        /// <summary>
        /// Any state other than 4 and the listed busy states, including the initial -1 before any
        /// read, counts as not ready.
        /// </summary>
        public bool IsNotReady => !IsReadyAndIdle && !IsReadyAndNotIdle;

        /// <summary>
        /// Printer state and error stay at -1 until the first successful update.
        /// </summary>
        public int PrinterStatus { get; private set; } = -1;
        public int PrinterError { get; private set; } = -1;
        public List<IInkStatus> InkSet { get; set; }
        public int PaperWidth { get; private set; }
        public int PaperLength { get; private set; }
        public List<EpStatusItemHeater> HeaterList { get; set; }
        public int RemainingWiper { get; private set; }
        public int CustomPaperNo { get; private set; }

        protected override bool DoUpdateStatus()
        {
            // Returning false here leaves every reading from the previous update in place.
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }
            var dev = (IEpDevice)ExecutingOn;
            var server = dev.GetStatusServer(ExecutionContext);
            server.ReadStatus();

            PrinterStatus = server.PrinterState;
            PrinterError = server.PrinterError;
            InkSet = server.InkStatus.InkList;
            // The printer type is compared by the runtime class name. For that one model the width
            // comes from the paper setting rather than from the reported paper width.
            if (dev.GetInstalledPrinterType() == "EpModelSCS9100InstalledPrinter")
            {
                PaperWidth = server.PaperSettingWidth;
            }
            else
            {
                PaperWidth = server.PaperWidth;
            }
            PaperLength = server.PaperLength;
            HeaterList = server.HeaterStatus.HeaterList;
            RemainingWiper = server.RemainingWiper;
            CustomPaperNo = server.CustomPaperNo;
            return true;
        }

        protected override int UpdateInterval => _updateInterval;
    }
}
