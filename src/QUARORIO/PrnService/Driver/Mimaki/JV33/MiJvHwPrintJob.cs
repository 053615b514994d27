/*
 * Writes a JV33 page as header bytes from MiJvPrinterJobLanguage, then raster data through a front
 * end created by MiRasterFactory, then trailer bytes. StartPage must run before
 * GetRasterDataSinkContainer and EndPage, because it creates the front end and the job stream.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using System.IO;

	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Printer;
	using QUARORIO.PrnService.Driver.Common;

	internal class MiJvHwPrintJob : HwPrintJobBase
	{
		public override QUARORIO.PrnShared.Api.RasterDataSinkContainer GetRasterDataSinkContainer()
		{
			return this._r2pl.GetRasterDataSinkContainer();
		}

		private MiJvPrinterJobLanguage _printerLanguage = new MiJvPrinterJobLanguage();
		private MiRasterFactory _rasterFactory;
		private Raster2PrnLanguageFrontend _r2pl;

		public override void StartPage(IcpPage page, QUARORIO.PrnShared.Api.IImageInfo imageInfo)
		{
			base.StartPage(page, imageInfo);

			byte[] pageAttributeData = null;
			IcpPrintJobPageCalisetHwSettings hwSetting = page.HwPageSettings.HwCalisetSettings;
			QUARORIO.PrnShared.Api.Capabilities.ICapPrintmode capPrintMode = hwSetting.Printmode;
			QUARORIO.PrnShared.Api.Capabilities.ICapPaper capPaper = hwSetting.Paper;
			_rasterFactory = new MiRasterFactory(hwSetting, page.ProofStyle);

			// Pixels per line are set before the language builds the header, which reads the
			// factory's raster object.
			_rasterFactory.SetPixelPerLine(imageInfo);
			_printerLanguage.StartPage(this._job.JobName, page, imageInfo, this._rasterFactory.Raster, ref pageAttributeData);
			this._stream = ExecutingOn.AllocJobStream(this.ExecutionContext);
			this._stream.Write(pageAttributeData, 0, pageAttributeData.Length);
			// The front end is created after the header is written, so its output follows the
			// header in the same stream.
			_r2pl = _rasterFactory.FrontEnd.Create(this.ExecutionContext, this._stream, imageInfo, hwSetting);
		}

		public override void EndPage()
		{
			byte[] pageAttributeData = null;
			this._printerLanguage.EndPage(ref pageAttributeData);
			this._stream.Write(pageAttributeData, 0, pageAttributeData.Length);
		}

		protected override void DoDispose(bool disposing)
		{
			if (this._r2pl != null)
			{
				this._r2pl.Dispose();
				this._r2pl = null;
			}
			if (this._rasterFactory != null)
			{
				// Disposed after the front end it created.
				this._rasterFactory.Dispose();
				this._rasterFactory = null;
			}
			base.DoDispose(disposing);
		}
	}
}
