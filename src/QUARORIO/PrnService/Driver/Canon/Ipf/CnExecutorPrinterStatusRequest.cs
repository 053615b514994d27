/*
 * Publishes the printer state read by CnHwPrinterStatusRequest in a CnPrinterStatus response.
 * InitStatus seeds the state with the Idle default so the response has a value before the first
 * poll. Each StatusChanged callback then copies the latest state and top common status code.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorPrinterStatusRequest : CnExecutorStatusRequest
    {
        public CnExecutorPrinterStatusRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new CnPrinterStatus();
        }

        /// <summary>
        /// Uses the same Idle value the hardware request starts with, so the response and the
        /// hardware state agree before any read.
        /// </summary>
        protected override void InitStatus()
        {
            (action.Response.Current as CnPrinterStatus).PrinterStatus = CnHwPrinterStatusRequest.DefaultState;
        }
    
        /// <summary>
        /// Copies the state the hardware request last read into the response.
        /// </summary>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            CnPrinterStatus status = action.Response.Current as CnPrinterStatus;
            CnHwPrinterStatusRequest hwStatus = sender as CnHwPrinterStatusRequest;

            // State and top common status code are copied together so both describe the same poll.
            status.PrinterStatus = hwStatus.PrinterStatus;
            status.PrinterTopCommonStatusCode = hwStatus.PrinterTopCommonStatusCode;
        }
    }
}
