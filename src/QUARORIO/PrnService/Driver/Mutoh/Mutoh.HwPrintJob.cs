/*
 * Hardware layer job that turns each page into a Mutoh printer-language stream. StartPage checks
 * the job width against the printer's print area and builds a raster factory from the page
 * calibration settings. It then writes the language header to a newly allocated job stream and
 * creates the raster front end that writes raster data after it; EndPage appends the language
 * trailer. The job also copies its actual layer settings back into the print job, writes an abort
 * sequence on cancel and disposes the front end and raster factory.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Mutoh.VS628MP;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mutoh.CpAction;
using QUARORIO.PrnShared.Mutoh.VJ;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;
using System;
using System.IO;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    class MutohHwPrintJob : HwLayerJobBase
    {
        /// <summary>
        /// Created in StartPage; GetRasterDataSinkContainer reads it, so it needs StartPage to have
        /// run first.
        /// </summary>
        protected Raster2PrnLanguageFrontend _r2pl;
        /// <summary>
        /// Set in StartPage and reused by EndPage, so EndPage must follow StartPage on the same
        /// job.
        /// </summary>
        protected MutohPrinterJobLanguage _printerLanguage;
        protected IRasterFactory _rasterFactory;

        protected MutohPrinterJobLanguage CreateJobLanguage()
        {
            return new MutohPrinterJobLanguage();
        }

        protected IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new MutohRasterFactory(caliSettings, proofType);
        }

        public override void CancelJob()
        {
            // Before the first StartPage there is no stream, so cancel only logs and writes
            // nothing.
            if (this._stream == null)
            {
                Logger.LogMessage("Skip hardware cancellation: no stream created yet");
                return;
            }

            // 30000 bytes of 0x1B whose tail is overwritten by the abort command bytes: for a
            // 40-byte sequence, bytes 0 to 29959 stay 0x1B and 29960 to 29999 hold the commands. A
            // sequence longer than the buffer makes CopyTo throw.
            var safeBuffer = Array.ConvertAll(new byte[30000], elem => (byte)0x1B);

            var abortSequence = new MutohPrinterJobLanguage.MutohCommandList();
            abortSequence.AddCommand("\u001B%0B");
            abortSequence.AddCommand("\u001BE");
            abortSequence.AddCommand("\u001B%-12345X");
            abortSequence.AddCommand("@PJL RESET\n");
            abortSequence.AddCommand("@PJL ENTER LANGUAGE=RESET\n");

            var abortBytes = abortSequence.ToByteArray();

            abortBytes.CopyTo(safeBuffer, safeBuffer.Length - abortBytes.Length);

            ((Stream)_stream).Write(safeBuffer, 0, safeBuffer.Length);
        }

        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return this._r2pl.GetRasterDataSinkContainer();
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);
            // Runs before any stream is allocated, so a page that is too wide throws
            // ProcessingException without writing anything.
            CheckPageSize();

            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;
            _rasterFactory = CreateRasterFactory(caliSettings, page.ProofStyle);
            // The pixel width is set on the raster before the language object receives that
            // raster.
            _rasterFactory.SetPixelPerLine(imageInfo);

            // Filled by the language object through ref; the Write below expects a non-null array.
            byte[] languageString = null;
            _printerLanguage = CreateJobLanguage();
            _printerLanguage.StartPage(this._job, page, imageInfo, _rasterFactory.Raster, ref languageString);
            _stream = ExecutingOn.AllocJobStream(ExecutionContext);

            ((Stream)_stream).Write(languageString, 0, languageString.Length);
            // The front end writes to the same stream, after the header already written.
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, caliSettings);
        }

        public override void EndPage()
        {
            base.EndPage();
            byte[] languageString = null;
            // The trailer uses both the job and the current layer job and is written after the
            // base EndPage.
            _printerLanguage.EndPage(this._job, this._layerJob, ref languageString);
            ((Stream)_stream).Write(languageString, 0, languageString.Length);
        }

        protected void CheckPageSize()
        {
            if (!IsJobSizeWithinPaperSize(_page))
            {
                throw new ProcessingException(QUARORIO.PrnShared.Properties.Resources.ErrMsg_PaperSize_WrongPaperSize);
            }
        }

        public override void UpdateHwSettingsInJob(IcpPrintJob job)
        {
            base.UpdateHwSettingsInJob(job);
            // Without a layer job only the base update applies.
            if (this._layerJob == null)
            {
                return;
            }

            // Only the first page settings of the job receive these values; both sides must be the
            // Mutoh calibration type, or an as-cast gives null and the assignments throw.
            MutohVJCpPrintJobPageCalisetHwSettings targetCaliSettings = job.HwSettings.HwPageSettings[0].HwCalisetSettings as MutohVJCpPrintJobPageCalisetHwSettings;
            MutohVJCpPrintJobPageCalisetHwSettings actualCaliSettings = this._layerJob.HwCalisetSettings as MutohVJCpPrintJobPageCalisetHwSettings;
            
            targetCaliSettings.Overprint = actualCaliSettings.Overprint;
            targetCaliSettings.BiDirection = actualCaliSettings.BiDirection;
            targetCaliSettings.ScanSpeed = actualCaliSettings.ScanSpeed;
            targetCaliSettings.ResolutionId = actualCaliSettings.ResolutionId;

            MutohCpPrintJobPageHwSettingsBase targetHwSettings = job.HwSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase;
            MutohCpPrintJobPageHwSettingsBase actualHwSettings = this._layerJob.HwSettings as MutohCpPrintJobPageHwSettingsBase;
            // Only the last layer keeps its own ReturnToOrigin and AutoCut; every earlier layer is
            // forced to return to origin without cutting.
            if (this._layerJob.LastLayer)
            {
                targetHwSettings.ReturnToOrigin = actualHwSettings.ReturnToOrigin;
                targetHwSettings.AutoCut = actualHwSettings.AutoCut;
            }
            else
            {
                targetHwSettings.ReturnToOrigin = true;
                targetHwSettings.AutoCut = false;
            }
        }


        /// <summary>
        /// The front end is disposed before the raster factory, then base cleanup runs; nulling the
        /// fields makes a repeated call skip them.
        /// </summary>
        protected override void DoDispose(bool disposing)
        {
            if (this._r2pl != null)
            {
                this._r2pl.Dispose();
                this._r2pl = null;
            }
            if (_rasterFactory != null)
            {
                _rasterFactory.Dispose();
                _rasterFactory = null;
            }
            base.DoDispose(disposing);            
        }

        private bool IsJobSizeWithinPaperSize(IcpPage page)
        {
            MutohHwDevice device = ExecutingOn as MutohHwDevice;
            if (device == null)
            {
                // Devices that are not a MutohHwDevice skip the width check and always pass.
                return true;
            }

            int paperWidth = device.GetStatusServer(this.ExecutionContext).PrintAreaWidth;

            // Widths are truncated to int, and a positive JobSize width replaces the page size:
            // with print area 1600, Size.width 1620.7 and JobSize.width 1500 the job width is 1500
            // and fits, while JobSize.width 0 would give 1620 and fail.
            int pageWidth = (int)page.Size.width;
            if (page.JobSize != null && page.JobSize.width > 0)
            {
                pageWidth = (int)page.JobSize.width;
            }

            // A print area width of 0 or less fails for every page.
            return paperWidth > 0 && paperWidth >= pageWidth;
        }
    }
}
