/*
 * Writes one page to a UJF706 printer as a byte stream: a header from MiUjfPrinterJobLanguage,
 * then the raster data, then a page trailer. StartPage must run before GetRasterDataSinkContainer
 * or EndPage. It creates the raster factory, the job stream and the raster front end that those
 * members use.
 */
using System.IO;
using QUARORIO.CP;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Mimaki.UJF706.CpAction;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// Prints a page with a Mimaki UJF printer
    /// </summary>
    class MiUjfHwPrintJob : HwPrintJobBase
    {
        private MiUjfPrinterJobLanguage _printerLanguage = new MiUjfPrinterJobLanguage();

        private MiRasterFactory         _rasterFactory;
        private Raster2PrnLanguageFrontend _r2pl;

        #region HwPrintJobBase members
        /// <summary>
        /// Gets the RasterDataSinkContainer instance.
        /// </summary>
        /// <returns></returns>
        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return _r2pl.GetRasterDataSinkContainer();
        }
        /// <summary>
        /// Starts the page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="imageInfo">The image info.</param>
        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);

            byte[] outData = null;

            var calisetSettings = page.HwPageSettings.HwCalisetSettings;
            
            // The factory is rebuilt for each page from that page's caliset settings and proof
            // style. Its pixels per line are set before its raster is handed to the page header
            // code.
            _rasterFactory = new MiRasterFactory(calisetSettings, page.ProofStyle);
            
            _rasterFactory.SetPixelPerLine(imageInfo);

            _printerLanguage.StartPage(_job.JobName, page, imageInfo, _rasterFactory.Raster, ref outData);

            _stream = ExecutingOn.AllocJobStream(ExecutionContext);

            _stream.Write(outData, 0, outData.Length);

            // Created after the header is written and on the same stream, so the raster output
            // follows the header bytes.
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, calisetSettings);
        }

        /// <summary>
        /// Ends the page.
        /// </summary>
        public override void EndPage()
        {
            byte[] outData = null;
            
            _printerLanguage.EndPage(ref outData);

            _stream.Write(outData, 0, outData.Length);
        }
        #endregion // HwPrintJobBase members

        #region OO infrastructure
        /// <summary>
        /// The front end is released before the factory it came from, and both fields are nulled so
        /// a second dispose skips them.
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

            base.DoDispose(disposing);
        }
        #endregion OO infrastructure
    }
}
