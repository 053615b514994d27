/*
 * Writes each imposition page, one StartPage/EndPage pair at a time, to a spooler through a
 * managed raster-to-printer-language converter. StartJob must come first: it captures the job
 * name, plus the spooler name and output ICC profile from the spooler connection settings. It also
 * fixes the input profile to a default CMYK profile under the suite's app data folder. StartPage
 * allocates the job stream and builds and starts the converter, EndPage ends it, and Dispose
 * releases it.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
	using System.IO;

	using QUARORIO.CP.Printer;
	using QUARORIO.PrnService.Driver.Common;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Common;
    
    internal class ImpositionHwPrintJob : HwPrintJobBase
    {
        private string _spoolerName;
        private string _jobName;
        private string _inputICCProfile;
        private string _outputICCProfile;

        /// <summary>
        /// Created in StartPage, so GetRasterDataSinkContainer and EndPage need a started page or
        /// they hit a null reference.
        /// </summary>
        private ImpositonR2PlRasterManaged _r2pl;
		

		public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return this._r2pl.GetRasterDataSinkContainer();
        }

        public override void StartJob(IcpPrintJob job)            
        {
            base.StartJob(job);

            this._jobName = job.JobName;

            SpoolerConnectionSettings spoolerConnnectionSetting = ((IcpAction)job).Printer.ConnectionSettings as SpoolerConnectionSettings;
            // Without spooler settings, the spooler name and both ICC paths stay null and are
            // passed to the converter as null.
            if (spoolerConnnectionSetting != null)
            {
                this._spoolerName = spoolerConnnectionSetting.Spooler;
                this._outputICCProfile = spoolerConnnectionSetting.PrinterICC;
                this._inputICCProfile = Path.Combine(QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_ICC", "Default CMYK.icm");               
            }
        }

        public override void StartPage(QUARORIO.PrnShared.Api.CpAction.IcpPage page, QUARORIO.PrnShared.Api.IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);
            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;
            QUARORIO.CP.Printer.PaperOrientation orientation = page.HwPageSettings.PaperOrientation;

            this._stream = this.ExecutingOn.AllocJobStream(this.ExecutionContext);
            // No raster object is supplied here, and landscape orientation is passed as a true
            // flag.
            _r2pl = new ImpositonR2PlRasterManaged(this.ExecutionContext, this._stream, (IRasterObj)null, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, orientation == PaperOrientation.Landscape, this._spoolerName, this._jobName, this._inputICCProfile, this._outputICCProfile);

            this._r2pl.StartJob();
        }
        
        public override void EndPage()
        {
            _r2pl.EndJob();
        }
        
        protected override void DoDispose(bool disposing)
        {
            if (this._r2pl != null)
            {
                this._r2pl.Dispose();
                this._r2pl = null;
            }
            base.DoDispose(disposing);
        }
    }
}
