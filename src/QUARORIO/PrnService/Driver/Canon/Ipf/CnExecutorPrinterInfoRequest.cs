/*
 * Fills a CnPrinterInfo response with the model, serial number, version and library version
 * strings that CnHwPrinterInfoRequest last read. CreateStatus makes the empty response, and each
 * StatusChanged callback overwrites all four fields.
 */
using QUARORIO.PrnShared.Api;
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorPrinterInfoRequest : CnExecutorStatusRequest
    {
        public CnExecutorPrinterInfoRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx) {
            return new CnPrinterInfo();
        }
    
        /// <summary>
        /// Copies the device information the hardware request read into the response.
        /// </summary>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            CnPrinterInfo info = action.Response.Current as CnPrinterInfo;
            CnHwPrinterInfoRequest hwInfo = sender as CnHwPrinterInfoRequest;

            // The strings are copied as the hardware request holds them; they start empty there
            // and are replaced only by the status server's GetInfo call.
            info.PrinterModel = hwInfo.PrinterModel;
            info.SerialNo = hwInfo.SerialNo;
            info.Version = hwInfo.Version;
            info.LibVersion = hwInfo.LibVersion;
        }
    }
}
