/*
 * Status requests for the HP printer that only check that the device is connected and the context
 * is not cancelled. None of them reads anything, so the values they report keep their initial
 * state. Readiness is fixed: the printer always reports ready and idle, never busy or not ready.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using System.Collections.Generic;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
    public class HpHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        const int _updateInterval = 6000 * 1;
        // private hp data
        int _printerStatus = 0;

        // implementation of IHwPrinterStatusRequest
        public bool IsReadyAndIdle => true;

        public bool IsReadyAndNotIdle => !IsReadyAndIdle;

        public bool IsNotReady => !IsReadyAndIdle && !IsReadyAndNotIdle;

        /// <summary>
        /// Returning false on disconnect or cancel and true otherwise is the whole update. The
        /// three request classes follow this same pattern and differ only in their update interval.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }            

            return true;
        }

        protected override int UpdateInterval => _updateInterval;
        public int PrinterStatus
        {
            get { return _printerStatus; }
            private set { _printerStatus = value; }
        }

    }

    public class HpHwInkSetStatusRequest : HwStatusRequest
    {
        /// <summary>
        /// 60 * 1000 * 1 is 60000, ten times the printer status interval and six times the paper
        /// interval.
        /// </summary>
        const int _updateInterval = 60 * 1000 * 1;

        public List<IInkStatus> InkSet { get; set; }

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            return true;
        }

        protected override int UpdateInterval => _updateInterval;

    }

    public class HpHwPaperStatusRequest : HwStatusRequest
    {
        const int _updateInterval = 10000; 

        // private hp data
        int _paperWidth;

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            return true;
        }

        protected override int UpdateInterval => _updateInterval;
        public int PaperWidth
        {
            get { return _paperWidth; }
        }

    }
}
