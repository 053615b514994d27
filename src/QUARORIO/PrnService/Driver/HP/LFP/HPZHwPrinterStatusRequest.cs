/*
 * Polls an HP device's status server, with UpdateInterval fixed at 6000. Each DoUpdateStatus call
 * refreshes the server and then caches the printer state, error, ink list, paper size, wiper count
 * and custom paper number in properties. The status executors read these properties when a change
 * is reported. The three readiness flags are derived only from the numeric PrinterStatus code.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HPZHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        const int _updateInterval = 6000;
        
        #region IHwPrinterStatusRequest Implementation

        /// <summary>
        /// Only the single code 4 counts as ready and idle.
        /// </summary>
        public bool IsReadyAndIdle { get { return (PrinterStatus == 4); } }

        /// <summary>
        /// Ready - Warning - Error - Busy - Idle My not be valid back info for all printer types!
        /// Fiery = PS_READY | PS_WARNING
        /// Rip = PS_READY | PS_BUSY but then r.Running = true
        /// Device = PS_READY | PS_BUSY but | r.Error =- PS_INTERVENTION
        /// </summary>
        public bool IsReadyAndNotIdle
        {
            get
            {
                // Any of these nine codes counts as ready but working. A code outside both sets
                // falls through to IsNotReady.
                return PrinterStatus == 2
                    || PrinterStatus == 3
                    || PrinterStatus == 6
                    || PrinterStatus == 7
                    || PrinterStatus == 11
                    || PrinterStatus == 12
                    || PrinterStatus == 14
                    || PrinterStatus == 15
                    || PrinterStatus == 18;
            }
        }

        /// <summary>
        /// True for every code not matched above. For example, the initial -1 before the first
        /// successful read gives IsNotReady true and both ready flags false.
        /// </summary>
        public bool IsNotReady
        {
            get { return !IsReadyAndIdle && !IsReadyAndNotIdle; }
        }
        #endregion
        
        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        #region Properties

        public List<IInkStatus> InkSet { get; set; }

        /// <summary>
        /// Stays -1 until a status has been read, so a fresh request reports not ready.
        /// </summary>
        public int PrinterStatus { get; private set; } = -1;

        public int PrinterError { get; private set; } = -1;

        public int PaperWidth { get; private set; } 

        public int PaperLength { get; private set; }

        public int RemainingWiper { get; private set; }

        public int CustomPaperNo { get; private set; }
        #endregion

        #region Protected Methodes

        public HPZHwPrinterStatusRequest()
        {
        }

        /// <summary>
        /// Returns false and leaves all cached values as they were when the device is disconnected
        /// or the execution context is cancelled. ExecutingOn must be an IHpDevice for the cast to
        /// succeed.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || this.ExecutionContext.IsCancelled())
            {
                return false;
            }

            var statusServer = ((IHpDevice) ExecutingOn).GetStatusServer(ExecutionContext);
            // ReadStatus must run before the properties are read, so the values below come from
            // this poll rather than an earlier one.
            statusServer.ReadStatus();

            PrinterStatus = (int)statusServer.PrinterState;

            // Any exception while copying returns false. Fields assigned before the failing read
            // keep their new values, so the cache can then mix this poll's readings with older
            // ones.
            try
            {
                PrinterStatus = (int)statusServer.PrinterState;
                PrinterError = (int)statusServer.PrinterError;
                InkSet = statusServer.InkStatus.InkList;
                PaperWidth = statusServer.PaperWidth;
                PaperLength = statusServer.PaperLength;
                RemainingWiper = statusServer.RemainingWiper;
                CustomPaperNo = statusServer.CustomPaperNo;
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
        #endregion
    }
}
