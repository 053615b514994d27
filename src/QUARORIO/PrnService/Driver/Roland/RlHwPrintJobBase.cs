/*
 * Base for Roland print job layers. StartPage checks the page width against the device print area
 * and builds the raster factory and job language through the subclass hooks. It then writes the
 * page header to a freshly allocated job stream and creates the raster frontend on that stream.
 * GetRasterDataSinkContainer hands out the frontend's sink, so it needs StartPage first, as does
 * EndPage, which writes the page trailer. CancelJob writes a fixed-size buffer that ends with the
 * cancel and reset commands. UpdateHwSettingsInJob copies the settings of the layer being printed
 * back into the job.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using System.IO;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnService.Driver.Roland
{
    abstract class RlHwPrintJobBase : HwLayerJobBase
    {
        /// <summary>
        /// Rebuilt on each StartPage and disposed in DoDispose after the frontend.
        /// </summary>
        protected IRasterFactory _rasterFactory;
        protected Raster2PrnLanguageFrontend _r2pl;
        protected RlPrinterJobLanguageBase _printerLanguage;

        /// <summary>
        /// Called once per StartPage; the language object then produces that page's header and
        /// trailer.
        /// </summary>
        protected abstract RlPrinterJobLanguageBase CreateJobLanguage();
        protected abstract IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType);

        //*************************************************************
        #region Public Methods

        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return _r2pl.GetRasterDataSinkContainer();
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);
            // Runs before any stream is allocated, so an oversized page throws before any bytes
            // are written.
            CheckPageSize();

            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings as IcpPrintJobPageCalisetHwSettings;
            _rasterFactory = CreateRasterFactory(caliSettings, page.ProofStyle);
            _rasterFactory.SetPixelPerLine(imageInfo);

            Byte[] headerBytes = null;
            _printerLanguage = CreateJobLanguage();
            // The language fills headerBytes; the write below assumes it is not null afterwards.
            _printerLanguage.StartPage(_job, page, imageInfo, _rasterFactory.Raster, ref headerBytes);

            _stream = ExecutingOn.AllocJobStream(ExecutionContext);
            _stream.Write(headerBytes, 0, headerBytes.Length);

            // Raster2PrnCommand must be created after first byte to be written
            // since it initializes again the jobstream
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, caliSettings);
        }

        public override void EndPage()
        {
            base.EndPage();

            Byte[] headerBytes = null;
            // Uses the language created in StartPage and the current layer job to produce the
            // trailer bytes.
            _printerLanguage.EndPage(_job, _layerJob, ref headerBytes);
            _stream.Write(headerBytes, 0, headerBytes.Length);
        }

        public override void CancelJob()
        {
            // Without a stream no data has gone to the printer, so nothing is sent and only a log
            // entry is made.
            if (_stream == null)
            {
                Logger.LogMessage("Skip hardware cancellation: no stream created yet");
                return;
            }

            // 30000 bytes, every one set to 27, before the command bytes are placed at its end.
            Byte[] dummyBuffer = Array.ConvertAll((Byte[])Array.CreateInstance(typeof(Byte), 30000), elem => (Byte)27);

            Byte[] cancelBytes = new Byte[0];
            Byte[] resetBytes = new Byte[0];

            RlPrinterJobLanguageBase.CancelJob(ref cancelBytes);
            RlPrinterJobLanguageBase.ResetJob(ref resetBytes);

            // Cancel bytes sit right before the reset bytes at the very end; if cancel were 4
            // bytes and reset 3, cancel would start at index 29993 and reset at 29997, with all
            // earlier bytes left at 27.
            cancelBytes.CopyTo(dummyBuffer, dummyBuffer.Length - cancelBytes.Length - resetBytes.Length);
            resetBytes.CopyTo(dummyBuffer, dummyBuffer.Length - resetBytes.Length);

            _stream.Write(dummyBuffer, 0, dummyBuffer.Length);
        }

        protected void CheckPageSize()
        {
            if (!IsJobSizeWithinPaperSize(_page))
            {
                throw new ProcessingException(QUARORIO.PrnShared.Properties.Resources.ErrMsg_PaperSize_WrongPaperSize);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing beyond the base without a layer job. Only the first page's settings are
        /// updated. Layers before the last force ReturnToOrigin on and AutoCut off, so only the
        /// last layer keeps its own values.
        /// </summary>
        public override void UpdateHwSettingsInJob(IcpPrintJob job)
        {
            base.UpdateHwSettingsInJob(job);
            if (_layerJob == null)
                return;
            RlCpPrintJobPageCalisetHwSettingsBase targetSettings = job.HwSettings.HwPageSettings[0].HwCalisetSettings as RlCpPrintJobPageCalisetHwSettingsBase;
            RlCpPrintJobPageCalisetHwSettingsBase sourceSettings = _layerJob.HwCalisetSettings as RlCpPrintJobPageCalisetHwSettingsBase;
            targetSettings.Overprint = sourceSettings.Overprint;
            targetSettings.BiDirection = sourceSettings.BiDirection;
            targetSettings.ScanSpeed = sourceSettings.ScanSpeed;
            targetSettings.ResolutionId = sourceSettings.ResolutionId;

            RlCpPrintJobPageHwSettingsBase targetPageSettings = job.HwSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase;
            RlCpPrintJobPageHwSettingsBase sourcePageSettings = _layerJob.HwSettings as RlCpPrintJobPageHwSettingsBase;
            if (_layerJob.LastLayer)
            {
                targetPageSettings.ReturnToOrigin = sourcePageSettings.ReturnToOrigin;
                targetPageSettings.AutoCut = sourcePageSettings.AutoCut;
            }
            else
            {
                targetPageSettings.ReturnToOrigin = true;
                targetPageSettings.AutoCut = false;
            }
        }

        #region IDisposable Members
        /// <summary>
        /// The frontend is disposed before the raster factory, then the base class cleans up.
        /// </summary>
        protected override void DoDispose(Boolean disposing)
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

            base.DoDispose(disposing);
        }
        #endregion

        /// <summary>
        /// A device that is not an RlHwDeviceBase always passes. The job width is JobSize width
        /// when that is positive, else the page width, cut to an int. A print area of zero or less
        /// fails. Example: a print area of 1600 and a job width of 1620.5 gives 1620, which fails.
        /// </summary>
        private bool IsJobSizeWithinPaperSize(IcpPage page)
        {
            RlHwDeviceBase dev = ExecutingOn as RlHwDeviceBase;
            if (dev == null)
                return true;
            var status = dev.GetStatusServer(ExecutionContext);
            int paperWidth = status.PrintAreaWidth;
            int jobWidth = (int)page.Size.width;
            if (page.JobSize != null && page.JobSize.width > 0)
            {
                jobWidth = (int)page.JobSize.width;
            }
			if(paperWidth <= 0)
				return false;
            return paperWidth >= jobWidth;
        }
    }
}
