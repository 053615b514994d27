/*
 * Produces the iPF print data stream for a job. StartPage checks the page's print mode,
 * resolution, channel count and 16-bit depth, and refreshes the paper's media GUID from the
 * connected device. It then builds a CnGaro and a CnCpca and writes the CnCpca image start and the
 * CnGaro page start into a new job stream. Last, it creates the raster frontend that takes the
 * page's raster data. EndPage writes the CnGaro page end and the CnCpca image end, in that order,
 * and flushes. StartJob and EndJob bracket the job with HoldOnStart and HoldOnEnd.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnService.Driver.CanoniPF;

using QUARORIO.PrnShared.Printer;
using PrnRes = QUARORIO.PrnShared.Properties.Resources;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnHwPrintJob : HwPrintJobBase
    {
        /// <summary>
        /// Output from _garo always passes through _cpca.WriteData before it reaches the stream,
        /// while _cpca's own start and end image output is written directly.
        /// </summary>
        protected CnGaro _garo;
        protected CnCpca _cpca;

        /// <summary>
        /// Set only in StartPage, so GetRasterDataSinkContainer needs a started page.
        /// </summary>
        private Raster2PrnLanguageFrontend _r2pl;
        public override RasterDataSinkContainer GetRasterDataSinkContainer() {
            return _r2pl.GetRasterDataSinkContainer();
        }

        public override void StartJob(IcpPrintJob job) {
            // HoldOnStart runs before the base job start, just as HoldOnEnd runs before the base
            // job end.
            HoldOnStart();
            base.StartJob(job);
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo) {
            base.StartPage(page, imageInfo);

            // iPF related settings
            // paperSettings
            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;

            ICnPaper paper = caliSettings.Paper as ICnPaper;
            ICnPrintMode printMode = caliSettings.Printmode as ICnPrintMode;

            // Only the print mode type is checked here; a mode that is not ICnPrintMode stops the
            // page with a ProcessingException.
            if (printMode == null)
                throw new ProcessingException(
                    string.Format(PrnRes.ErrMsg_InvalidPrintMode, PrnRes.ErrMsg_Advise));

            ICnPrinting printing = _job.Printer.GetPrintingCapabilities() as ICnPrinting;
            ICnData table = printing.GetProcessingData(paper, printMode);
            ICapChannelCount channelCount = printMode.ChannelCount;

            // The required resolution depends on the page's proof style, so one print mode can
            // accept different job resolutions for different proof styles.
            if (_job.ProcessingResolutionDpi != printMode.ProcessingResolutionDpi(page.ProofStyle))
                throw new ProcessingException(
                    string.Format(PrnRes.ErrMsg_InvalidResolution, PrnRes.ErrMsg_Advise));

            // The image must carry exactly the number of input channels the print mode's channel
            // count expects.
            if (imageInfo.Channels != channelCount.InputChannels)
                throw new ProcessingException(
                    string.Format(PrnRes.ErrMsg_InvalidInputChannels, PrnRes.ErrMsg_Advise));

            // Each channel must be 16 bits: with 4 channels BitsPerPixel must be 64; 48 bits over
            // 4 channels gives 12 and is rejected.
            if (imageInfo.BitsPerPixel / imageInfo.Channels != 16)
                throw new ProcessingException(
                    string.Format(PrnRes.ErrMsg_InvalidBitDepth, PrnRes.ErrMsg_Advise));

            CnRasterFactory cnRasterFactory = CreateRasterFactory(caliSettings, page);
            cnRasterFactory.SetPixelPerLine(imageInfo);

            // Use min length of printer's paper size definitions for short pages.
            page.HwPageSettings.PaperSize.SetPageMinLength(printing.MinPaperLength);

            // The GUID is refreshed before the paper is handed to CreateGaro below.
            UpdateMediaGuid(paper, _job as CpPrintJobBase);

            CreateGaro(printMode, paper, page, table);

            // CreateCpca disposes the previous page's instance before making a new one.
            CreateCpca(_job, page);
            byte[] buffer = null;
            // StartImage fills the buffer that is written as the first data of the new stream.
            bool ok = _cpca.StartImage(ref buffer);
            if (!ok)
                throw new System.Exception("Cpca StartImage failed.");

            // A new job stream is allocated for every page.
            _stream = ExecutingOn.AllocJobStream(ExecutionContext);
            _stream.Write(buffer, 0, buffer.Length);

            byte[] bufinpB, bufoutB;
            bufinpB = bufoutB = null;
            // The CnGaro page start is wrapped by _cpca and follows the image start in the stream.
            _garo.StartImage(ref bufinpB);
            _cpca.WriteData(bufinpB, ref bufoutB);
            _stream.Write(bufoutB, 0, bufoutB.Length);

            // The previous page's frontend is disposed before a new one is bound to this page's
            // stream, _cpca and raster factory.
            if (_r2pl != null)
                _r2pl.Dispose();
            _r2pl = new CanonIPFR2PlRasterManaged(
                ExecutionContext, _stream, _cpca.Cpca, cnRasterFactory, imageInfo, printMode, channelCount);
        }

        /// <summary>
        /// The order is fixed: CnGaro page end wrapped by _cpca, then _cpca's image end, then
        /// flush, then the base EndPage.
        /// </summary>
        public override void EndPage() {
            byte[] bufinpA, bufinpB, bufoutA, bufoutB;
            bufinpA = bufinpB = bufoutA = bufoutB = null;

            _garo.EndPage(ref bufinpA);
            _cpca.WriteData(bufinpA, ref bufoutA);
            _stream.Write(bufoutA, 0, bufoutA.Length);

            _cpca.EndImage(ref bufinpB);
            _stream.Write(bufinpB, 0, bufinpB.Length);
            _stream.Flush();

            base.EndPage();
        }

        public override void EndJob() {
            HoldOnEnd();
            base.EndJob();
        }

        /// <summary>
        /// _cpca and _r2pl are released only on explicit disposal, and the fields are nulled.
        /// </summary>
        protected override void DoDispose(bool disposing) {
            if (disposing) {
                if (_cpca != null) {
                    _cpca.Dispose();
                    _cpca = null;
                }

                if (_r2pl != null) {
                    _r2pl.Dispose();
                    _r2pl = null;
                }
            }

            base.DoDispose(disposing);
        }

        // factory methods

        protected virtual CnRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, IcpPage page) {
            return new CnRasterFactory(caliSettings, page.ProofStyle);
        }

        protected virtual void CreateGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table) {
        _garo = DoCreateGaro(printMode, paper, page, table);
        }

        protected virtual CnGaro DoCreateGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table) {
        return new CnGaro(printMode, paper, page, table);
        }

        protected virtual void CreateCpca(IcpPrintJob job, IcpPage page) {
            if (_cpca != null)
                _cpca.Dispose();
            _cpca = DoCreateCpca(job, page);
            // SupressCut is passed to the new wrapper right after it is created, before StartImage
            // is called on it.
            _cpca.InitWrapper(SupressCut);
        }

        protected virtual CnCpca DoCreateCpca(IcpPrintJob job, IcpPage page) {
            return new CnCpca(job, page);
        }

        //Updates the paper in case of one or more devices of the same model are connected
        //otherwise the paper might be wrong because the wrong device was asked for correct media library
        protected void UpdateMediaGuid(ICnPaper paper, CpPrintJobBase printJob) {
            // When the job's printer is not connected to a CnHwDevice, the paper keeps its current
            // GUID.
            CnHwDevice device = printJob.Printer.ConnectedTo as CnHwDevice;
            if (device == null)
                return;

            ICanonMediaIntegration mediaService = device.GetMediaServer(ExecutionContext);

            var media = mediaService.GetMediaInformationList(ExecutionContext);
            if (media == null)
                return;

            // Matches the device's media entry by name against the job's paper name and takes the
            // first match; without a match the GUID is unchanged.
            ICanonMediaInformation mediaInformation = media.Find(m => m.Name == printJob.PaperName);
            if (mediaInformation != null) {
                paper.PaperGuid = mediaInformation.MediaGuid;
            }
        }
    }
}
