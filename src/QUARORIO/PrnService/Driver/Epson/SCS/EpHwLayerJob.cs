/*
 * Prints one page as a layer. StartPage allocates a job stream, creates a print interface for the
 * page and opens job and page on it. It then builds a raster factory and a raster front end that
 * writes to that stream, and hands the front end the interface. EndPage and CancelJob close page
 * and job on the interface after the base step, and DoDispose releases the front end, factory and
 * interface before base cleanup.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    using Api = QUARORIO.PrnService.Driver.Api;

    internal class EpHwLayerJob : HwLayerJobBase
    {
        protected IRasterFactory _rasterFactory = null;
        protected Raster2PrnLanguageFrontend _r2pl = null;
		protected IEpPrintInterface _epPrint = null;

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
            // Each page gets a fresh stream. It must exist before CreateEpPrintInterface, which
            // passes _stream to the interface.
            _stream = ExecutingOn.AllocJobStream(ExecutionContext);

			// Create Epson Print Interface
			_epPrint = CreateEpPrintInterface(page, imageInfo);

			// Epson Start Job & Page
			if (_epPrint == null)
			{
				Logger.LogError("Epson Create interface fails");
				throw new ProcessingException("Epson Create interface fails");
			}
			if (_epPrint.StartJob() == false)
			{
				Logger.LogError("Epson StartJob fails.");
				throw new ProcessingException("Epson StartJob fails.");
			}
			if (_epPrint.StartPage() == false)
			{
				Logger.LogError("Epson StartPage fails.");
				throw new ProcessingException("Epson StartPage fails.");
			}

            var pageHwSettings = page.HwPageSettings.HwCalisetSettings;
            // prepare raster factory and raster destination
            _rasterFactory = CreateRasterFactory(pageHwSettings, page.ProofStyle);
            // The factory is given the image's line setup before its front end is created for the
            // stream.
            _rasterFactory.SetPixelPerLine(imageInfo);
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, pageHwSettings);

            (_r2pl as EpR2PlRasterManaged).SetPrintInterface(_epPrint.EpPrint);
		}


		private IEpPrintInterface CreateEpPrintInterface(IcpPage page, IImageInfo imageInfo)
		{
			byte[] dummyEmbeddedData = null;
			string printerName = string.Empty;
			// The printer name comes from the job's first page settings and is empty when there
			// are none. The cast throws if those settings are of another type.
			if (_job.HwSettings.HwPageSettings.Length > 0)
			{
				printerName = ((CpPrintJobPageHwSettings)_job.HwSettings.HwPageSettings[0]).PrinterName;
			}
			var printMode = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
			if (printMode == null)
			{
				return null;
			}

			bool useWriteWait = true;

			_epPrint = null;

			// EpHt is used only for the SC-S9100 with no proof style in a Quarorio print mode.
			// That branch passes the base fields _page and _imageInfo, not the parameters, so it
			// relies on base.StartPage having set them.
			if (printerName == "Epson SC-S9100" && _page.ProofStyle == QUARORIO.PrnShared.Api.Capabilities.ProofType.None && printMode.QuarorioPrintMode)
			{
				_epPrint = new EpHt(_job, _page, _imageInfo, _stream, useWriteWait, false, printerName);
			}
			else
			{
				// Every other combination uses EpHtm2 with no embedded data.
				_epPrint = new EpHtm2(_job, page, imageInfo, _stream, dummyEmbeddedData, printerName);
			}
			return _epPrint;
		}
		
		
		public override void EndPage()
        {
            base.EndPage();

			// Without an interface, for example when StartPage never ran, only the base step
			// happens. This path passes true for the flag that the cancel path clears.
			if (_epPrint != null)
			{
				if (_epPrint.EndPage(true) == false)
				{
					Logger.LogError("Epson EndPage fails.");
					throw new ProcessingException("Epson EndPage fails.");
				}

				if (_epPrint.EndJob() == false)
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

        /// <summary>
        /// The base cancel runs first. The interface is then closed without flushing, and failures
        /// still throw.
        /// </summary>
        public override void CancelJob()
        {
            base.CancelJob();

			if (_epPrint == null)
			{
				return;
			}

			// Inform Driver end page and End Job for parser processing end.
			if (_epPrint.EndPage(false) == false)	// FlushBufferReadSend : false
			{
				Logger.LogError("Epson EndPage(CancelJob) fails.");
				throw new ProcessingException("Epson EndPage(CancelJob) fails.");
			}
			if (_epPrint.EndJob() == false)
			{
				Logger.LogError("Epson EndJob(CancelJob) fails.");
				throw new ProcessingException("Epson EndJob(CancelJob) fails.");
			}
		}

        /// <summary>
        /// A derived job can override this to supply another raster factory.
        /// </summary>
        protected virtual IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new EpRasterFactory(caliSettings, proofType);
        }

        /// <summary>
        /// Release order is front end, factory, then print interface. Each is nulled, so a repeated
        /// call skips it.
        /// </summary>
        protected override void DoDispose(bool disposing)
        {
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
