using System;
using System.Drawing.Imaging;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Common;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnService.Driver.Epson
{
    /// <summary>
    /// A class to represent the Epson raster byte stream.
    /// </summary>
    public partial class EpR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        #region Public Methods

        /// <summary>
        /// Interface for API things utilizing 
        /// </summary>
        /// <param name="epPrintInterface"></param>
        public void SetPrintInterface(IEpsonPrintInterface epPrintInterface)
        {
            // Stored only; it replaces any earlier interface, and passing null is accepted.
            _epPrintInterface = epPrintInterface;
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Native handle for the raster; null until set up elsewhere.
        /// </summary>
        protected unsafe ATL.HandleValue* _comPtrRaster = null;

        protected ValueType _pIUnknRaster = null;

        protected IImageInfo _imageParams;

        protected ICapPrintmode _printMode;

        protected ICapChannelCount _channels;

        /// <summary>
        /// Prescale factors default to 0 and are passed unchanged to the native init.
        /// </summary>
        protected int _preScaleX = 0;

        protected int _preScaleY = 0;

        protected IEpsonPrintInterface _epPrintInterface;

        /// <summary>
        /// Allow descendants to initialize the unmanaged instance differently. Exceptions pass through.
        /// </summary>
        protected virtual unsafe void InitUnmanagedR2PL(EpR2PlRaster* r2pl)
        {
            // All values are read from the capability objects, which must be set before this runs
            // or a null reference is raised.
            int width = _imageParams.Width;
            int srcInkCount = _imageParams.Channels;
            int srcBitsPerPixel = _imageParams.BitsPerPixel;
            int dstInkCount = _channels.OutputChannels;
            int dstBitsPerPixel = _printMode.OutputBitDepth;
            int preScaleFactorX = _preScaleX;
            int preScaleFactorY = _preScaleY;
            // The argument order is width, source inks and bits, prescale X and Y, then
            // destination inks and bits; the native side depends on this order.
            Module1.InitEpR2PlRaster(r2pl, width, srcInkCount, srcBitsPerPixel, preScaleFactorX, preScaleFactorY, dstInkCount, dstBitsPerPixel);
        }

        #endregion

        #region Temporary Methods

        #region IDisposable Members

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">in managed state or not.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Own native parts are released first, then the base class frees the shared native
            // counterpart.
            if (disposing)
            {
                try
                {
                    // Unmanaged part
                    ReleaseUnmanaged();
                }
                finally
                {
                    // In finally so the base cleanup runs even when the release here throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Unmanaged part
                    ReleaseUnmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion

        #endregion

        #region R2PL Construction

        /// <summary>
        /// The native raster-to-printer-language converter is not present here, so no unmanaged
        /// counterpart is created.
        /// </summary>
        protected override unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL()
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Keeps the page's image description, print mode and channels, and the pre-scale of the
        /// rasterizer (none without a raster object).
        /// </summary>
        public EpR2PlRasterManaged(ExecutionContextDual ctx, IDualStream stream, IRasterObj raster, IImageInfo imageParams, ICapPrintmode printMode, ICapChannelCount channels)
            : base(ctx, stream)
        {
            _imageParams = imageParams;
            _printMode = printMode;
            _channels = channels;
            if (raster != null)
            {
                _preScaleX = raster.PreScaleX;
                _preScaleY = raster.PreScaleY;
            }
        }
    }
}
