/*
 * Converts the loaded-paper reading of CnHwPaperTypeRequest into a CnPaperStatus response. On each
 * status change it looks up the printer's paper type pair in the printing capabilities. The paper
 * is named from the match, or flagged as user defined when nothing matches.
 */
using System;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorPaperTypeRequest : CnExecutorStatusRequest
    {
        public CnExecutorPaperTypeRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx) {
            return new CnPaperStatus();
        }

        protected override void OnStatusChanged(object sender, EventArgs e) {
            CnPaperStatus status = action.Response.Current as CnPaperStatus;
            CnHwPaperTypeRequest hwPaperRequest = sender as CnHwPaperTypeRequest;

            // Until the hardware request has once found a tray in use, the response keeps whatever
            // paper status it already had.
            if (!hwPaperRequest.Available)
                return;

            //find the paper in the printing capabilities by paper type
            ICapPaper capPaper = Array.Find(Action.Printer.GetPrintingCapabilities().Papers,
                p => ((ICnPaper)p).PaperType == hwPaperRequest.PaperStatus.PaperType
                && ((ICnPaper)p).PaperTypeEx == hwPaperRequest.PaperStatus.PaperTypeEx);

            // The clone, not the hardware request's own object, goes into the response, since that
            // object is refilled on every poll.
            CnPrinterPaperStatus paperStatus = hwPaperRequest.PaperStatus.Clone();
            if (capPaper == null) {
                // A paper unknown to the capabilities gets an empty name and is marked user
                // defined.
                paperStatus.PaperName = string.Empty;
                paperStatus.UserDefined = true;
            }
            else {
                paperStatus.PaperName = capPaper.Name;
                paperStatus.UserDefined = false;
            }
            status.PaperStatus = paperStatus;
        }
    }
}
