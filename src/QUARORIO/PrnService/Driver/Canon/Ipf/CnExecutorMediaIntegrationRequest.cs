/*
 * Turns a media-integration hardware read into a CnMediaIntegration response. CreateStatus
 * supplies the empty response object. Each StatusChanged callback from the hardware request copies
 * the integration status. It then derives the custom papers by comparing the printer's media list
 * with the papers in the printer's printing capabilities.
 */
using System;
using System.Collections.Generic;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorMediaIntegrationRequest : CnExecutorStatusRequest
    {
        public CnExecutorMediaIntegrationRequest(IcpStatusRequest action) : base(action) { }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx) {
            return new CnMediaIntegration();
        }

        /// <summary>
        /// A printer paper counts as custom when no library paper has its MediaIdEx as PaperTypeEx
        /// but some library paper matches its ParentMediaIdEx; that parent is attached to the new
        /// CnPaper. Example: MediaIdEx 900 with ParentMediaIdEx 12, and a library holding 12 but
        /// not 900, gives one custom paper whose parent is 12. Papers found directly, or without a
        /// known parent, are skipped.
        /// </summary>
        private List<CnPaper> FilterCustomPapers(List<ICanonMediaInformation> printerPapers, ICapPaper[] mediaLibPapers)
        {
            List<CnPaper> customPapers = new List<CnPaper>();
            // A null printer list gives an empty list, so the response never receives null from
            // this method.
            if (printerPapers == null)
                return customPapers;

             printerPapers.ForEach(printerPaper =>{
                 ICapPaper foundPaper = Array.Find(mediaLibPapers, x => (x as CnPaper).PaperTypeEx == printerPaper.MediaIdEx);

                 //if found paper is null PaperTypeEx of Printer is different from PaperTypeEx of MediaLib-> possibly customPaper
                 ICapPaper parentPaper = Array.Find(mediaLibPapers, x => (x as CnPaper).PaperTypeEx == printerPaper.ParentMediaIdEx);

                 if (foundPaper == null && parentPaper != null) {
                     customPapers.Add(new CnPaper(printerPaper.MediaId, printerPaper.MediaIdEx, printerPaper.Name, parentPaper as CnPaper));
                 }
             });
            return customPapers;
        }
    
        /// <summary>
        /// Copies the integration result into the response, with the printer papers that the
        /// media library does not know as custom papers.
        /// </summary>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            CnMediaIntegration status = action.Response.Current as CnMediaIntegration;
            CnHwMediaIntegrationRequest hwStatus = sender as CnHwMediaIntegrationRequest;

            status.MediaStatus = hwStatus.IntegrationStatus;
            // The library side is read from the printer's capabilities on every callback, so the
            // result follows whatever papers the capabilities hold at that moment.
            status.CustomPapers = FilterCustomPapers(hwStatus.PrinterMediaList, Action.Printer.GetPrintingCapabilities().Papers);
        }
    }
}
