/*
 * Drives an Epson print job page by page. StartPage allocates a job stream, wraps the vendor
 * interface in an EpPrintInterface, and starts a vendor job and page. It then builds a raster
 * factory and a front end that write to the same stream and gives the front end the vendor
 * interface. EndPage ends both the page and the vendor job, so each page is its own vendor job.
 * CancelJob does the same with an abnormal end, while StartJob and EndJob only defer to the base
 * class.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpHwPrintJob : HwLayerJobBase
    {
        protected IRasterFactory _rasterFactory;
        protected Raster2PrnLanguageFrontend _r2pl;
        protected EpPrintInterface _epPrint;

        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return _r2pl.GetRasterDataSinkContainer();
        }

        public override void StartJob(IcpPrintJob job)
        {
            base.StartJob(job);
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);

            // A new stream is taken for every page and shared by the vendor interface and the
            // raster front end.
            _stream = ExecutingOn.AllocJobStream(ExecutionContext);
           
            // No calibration bytes are supplied, so null is passed as the hid argument.
            byte[] HwCalisetSettings = null;

            _epPrint = new EpPrintInterface(_job, page, imageInfo, _stream, HwCalisetSettings);

            bool ret = _epPrint.StartJob();
            // A false result is logged and rethrown as ProcessingException, so no front end is
            // built for this page.
            if (!ret)
            {
                Logger.LogError("Epson StartJob fails.");
                throw new ProcessingException("Epson StartJob fails.");
            }

            ret = _epPrint.StartPage();
            if (!ret)
            {
                Logger.LogError("Epson StartPage fails.");
                throw new ProcessingException("Epson StartPage fails.");
            }

            IcpPrintJobPageCalisetHwSettings infoCaliset = page.HwPageSettings.HwCalisetSettings;

            // Built only after the vendor page has started, from the page's calibration settings
            // and proof style.
            _rasterFactory = CreateRasterFactory(infoCaliset, page.ProofStyle);

            _rasterFactory.SetPixelPerLine(imageInfo);

            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, infoCaliset) as Raster2PrnLanguageFrontend;

            (_r2pl as EpR2PlRasterManaged).SetPrintInterface(_epPrint.EpPrint);
        }

        public override void EndPage()
        {
            base.EndPage();

            // If StartPage never ran, _epPrint is null and only the base EndPage runs.
            if (_epPrint != null)
            {
                bool ret = _epPrint.EndPage(normal: true);
                if (!ret)
                {
                    Logger.LogError("Epson EndPage fails.");
                    throw new ProcessingException("Epson EndPage fails.");
                }

                ret = _epPrint.EndJob();
                if (!ret)
                {
                    Logger.LogError("Epson EndJob fails.");
                    throw new ProcessingException("Epson EndJob fails.");
                }
            }
        }

        public override void EndJob()
        {
            base.EndJob();
        }

        public override void CancelJob()
        {
            base.CancelJob();
            // Cancelling before any page started leaves nothing to end at the vendor level.
            if (_epPrint == null)
                return;

            // normal: false marks the page as ended abnormally, and EndJob still follows to close
            // the vendor job.
            bool ret = _epPrint.EndPage(normal: false);
            if (!ret)
            {
                Logger.LogError("Epson EndPage(CancelJob) fails.");
                throw new ProcessingException("Epson EndPage(CancelJob) fails.");
            }

            ret = _epPrint.EndJob();
            if (!ret)
            {
                Logger.LogError("Epson EndJob(CancelJob) fails.");
                throw new ProcessingException("Epson EndJob(CancelJob) fails.");
            }
        }

        /// <summary>
        /// Subclasses can override this to supply a different raster factory.
        /// </summary>
        protected virtual IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new EpRasterFactory(caliSettings, proofType);
        }

        protected override void DoDispose(bool disposing)
        {
            // Released in the order front end, factory, vendor interface. Each field is set to
            // null, so a second call skips them.
            if (_r2pl != null)
            {
                _r2pl.Dispose();
                _r2pl = null;
            }

            if (_rasterFactory != null)
            {
                _rasterFactory.Dispose();
                _rasterFactory = null;
            }

            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }            

            base.DoDispose(disposing);
        }
    }
}
