/*
 * Wraps the Epson vendor print interface built by EpHtm2, passing each start and end call straight
 * through and returning its success flag.
 */
using System;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpPrintInterface : IDisposable
    {
        protected IEpsonPrintInterface _epPrint;

        /// <summary>
        /// The vendor interface is the one EpHtm2 builds for the page from the job setup; this wrapper
        /// keeps and disposes it.
        /// </summary>
        public EpPrintInterface(QUARORIO.PrnShared.Api.CpAction.IcpPrintJob job, QUARORIO.PrnShared.Api.CpAction.IcpPage page, QUARORIO.PrnShared.Api.IImageInfo imageInfo, QUARORIO.PrnShared.Api.IDualStream stream, byte[] hid)
        {
            // The printer name comes from the first entry of the job's page hardware settings,
            // which must be a CpPrintJobPageHwSettings. With no entries, the name is an empty
            // string.
            string printerName = job.HwSettings.HwPageSettings.Length > 0 ? ((QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageHwSettings)job.HwSettings.HwPageSettings[0]).PrinterName : string.Empty;
            // Only the EpPrint member of the EpHtm2 object is kept.
            _epPrint = new EpHtm2(job, page, imageInfo, stream, hid, printerName).EpPrint;
        }

        public bool StartJob()
        {
            return _epPrint.StartJob();
        }
        public bool StartPage()
        {
            return _epPrint.StartPage();
        }

        public bool EndPage(bool normal)
        {
            return _epPrint.EndPage(normal);
        }

        public bool EndJob()
        {
            return _epPrint.EndJob();
        }

        /// <summary>
        /// Exposes the same instance so the raster front end can drive it directly.
        /// </summary>
        public IEpsonPrintInterface EpPrint { get { return _epPrint; } }
      
        // impl IDisposable
        public void Dispose()
        {
            // The field is null-checked and then cleared, so repeated Dispose calls do nothing.
            // The pass-through methods must not be used afterwards.
            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }
        }
    }
}
