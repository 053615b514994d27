/*
 * Builds Epson printer status responses. The base executor gets an empty EpPrinterStatus from
 * CreateStatus, and each status-change event from the hardware request copies state, error, ink
 * levels, paper size and extra readings into that response.
 */
using System;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpExecutorPrinterStatusRequest : ExecutorStatusRequestBase
    {
        public EpExecutorPrinterStatusRequest(IcpStatusRequest action) : base(action)
        {
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new EpPrinterStatus();
        }
        
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            // Both casts use as, so an event whose response or sender has another type is ignored
            // and the status is left unchanged.
            EpPrinterStatus status = action.Response.Current as EpPrinterStatus;
            EpHwPrinterStatusRequest request = sender as EpHwPrinterStatusRequest;
            if (status == null || request == null)
            {
                return;
            }
            status.Status = request.PrinterStatus;
            status.Error = request.PrinterError;

            PrinterStatusInkSet iss = new PrinterStatusInkSet();
            // Each ink reading is rebuilt as a PrinterInkStatus with its color and level, and each
            // event replaces the whole ink set.
            iss.InkSetStatus = request.InkSet.ConvertAll<IInkStatus>(ink =>
                new PrinterInkStatus(ink.Color, ink.Level));
            status.InkStatus = iss;

            PrinterStatusPaper ps = new PrinterStatusPaper();
            ps.PaperSizeWidth = request.PaperWidth;
            ps.PaperSizeHeight = request.PaperLength;
            status.PaperStatus = ps;
            EpPrinterStatusExtra es = new EpPrinterStatusExtra();
            es.RemainingWiper = request.RemainingWiper;
            es.HeaterStatus = request.HeaterList;
            es.CustomPaperNo = request.CustomPaperNo;
            status.ExtraStatus = es;
        }
    }
}
