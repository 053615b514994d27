/*
 * Runs one page through the Epson HTM interface and the raster converter. StartPage allocates the
 * job stream, builds an EpHtmSally over it and starts the native job and page. It then sets up the
 * raster factory and the front end and wires the front end to the native interface. EndPage closes
 * the page and the job together, so each page forms its own native job. DoDispose releases the
 * front end, the factory and the print interface, in that order.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
	#region HwLayerJob
	internal class EpHwLayerJob : HwLayerJobBase
	{
		protected IRasterFactory    _rasterFactory;
		protected Raster2PrnLanguageFrontend _r2pl;
		protected IEpPrintInterface _epPrint;

		public override RasterDataSinkContainer
		GetRasterDataSinkContainer()
		{
			// Only valid after StartPage has created _r2pl.
			return _r2pl.GetRasterDataSinkContainer();
		}

		public override void StartJob(IcpPrintJob job)
		{
			base.StartJob (job);
		}

		public override void StartPage(
			IcpPage page, IImageInfo imageInfo
		)
		{
			base.StartPage(page, imageInfo);
			byte[] hid = null;

			_stream = ExecutingOn.AllocJobStream (ExecutionContext);
			_epPrint = new EpHtmSally(_job, page, imageInfo, _stream, hid);

			// StartJob
			if (!_epPrint.StartJob()) {
				// A failed start is logged and raised as ProcessingException before any raster
				// setup happens.
				Logger.LogError("Epson StartJob fails.");
				throw new ProcessingException("Epson StartJob fails.");
			}

			// StartPage
			if (!_epPrint.StartPage()) {
				Logger.LogError("Epson StartPage fails.");
				throw new ProcessingException("Epson StartPage fails.");
			}

			// set up raster converter.
			var settings = page.HwPageSettings.HwCalisetSettings;
			_rasterFactory = CreateRasterFactory (settings, page.ProofStyle);
			// Pixels per line come from the image info and are set before the front end is created
			// from the factory.
			_rasterFactory.SetPixelPerLine(imageInfo);

			// The front end is then given the same native interface that just started the page, so
			// raster data goes into the open page.
			_r2pl = _rasterFactory.FrontEnd.Create (ExecutionContext, _stream, imageInfo, settings);
			(_r2pl as EpR2PlRasterManaged).SetPrintInterface(_epPrint.EpPrint);
		}

		public override void EndPage()
		{
			base.EndPage();

			// Skipped when StartPage never created the print interface.
			if (_epPrint != null) {
				// EndPage
				if (!_epPrint.EndPage(true)) {
					Logger.LogError("Epson EndPage fails.");
					throw new ProcessingException("Epson EndPage fails.");
				}

				// EndJob
				if (!_epPrint.EndJob()) {
					Logger.LogError("Epson EndJob fails.");
					throw new ProcessingException("Epson EndJob fails.");
				}
			}
		}

		public override void 
		EndJob()
		{
			base.EndJob();
		}

		/// <summary>
		/// Cancelling ends the page with normal set to false, then ends the job; a cancel before
		/// StartPage has nothing to end.
		/// </summary>
		public override void CancelJob()
		{
			base.CancelJob ();
			if (_epPrint == null) return;

			// EndPage
			if (!_epPrint.EndPage(false)) {
				Logger.LogError("Epson EndPage(CancelJob) fails.");
				throw new ProcessingException("Epson EndPage(CancelJob) fails.");
			}

			// EndJob
			if (!_epPrint.EndJob()) {
				Logger.LogError("Epson EndJob(CancelJob) fails.");
				throw new ProcessingException("Epson EndJob(CancelJob) fails.");
			}
		}

		/// <summary>
		/// Virtual so a subclass can supply a different raster factory.
		/// </summary>
		protected virtual IRasterFactory CreateRasterFactory
		(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
		{ 
			return new EpRasterFactory (caliSettings, proofType);
		}

		protected override void DoDispose(bool disposing)
		{
			// Each field is nulled after it is disposed, so a repeated call skips it.
			if (_r2pl != null) {
				_r2pl.Dispose();   _r2pl = null;
			}
			if (_rasterFactory != null) {
				_rasterFactory.Dispose();   _rasterFactory = null;
			}
			if (_epPrint != null) {
				_epPrint.Dispose();   _epPrint = null;
			}
			base.DoDispose (disposing);
		}
	}
	#endregion
}
