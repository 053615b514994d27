using System;
using System.Drawing.Imaging;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Common;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// A class to represent the Hp raster byte stream.
    /// </summary>
    public partial class HpzR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        #region Public Methods

        /// <summary>
        /// Interface for API things utilizing 
        /// </summary>
        /// <param name="epPrintInterface"></param>
        public void SetPrintInterface(IHpzPrintInterface epPrintInterface)
        {
            // Stored only; replaces any earlier interface.
            _hpPrintInterface = epPrintInterface;
        }

        #endregion

        #region Protected Members

        protected unsafe ATL.HandleValue* _comPtrRaster = null;

        protected ValueType _pIUnknRaster = null;

        protected IImageInfo _imageParams;

        protected ICapPrintmode _printMode;

        protected ICapChannelCount _channels;

        /// <summary>
        /// Default prescale factors of 0.
        /// </summary>
        protected int _preScaleX = 0;

        protected int _preScaleY = 0;

        protected IHpzPrintInterface _hpPrintInterface;

        /// <summary>
        /// The dot proof pattern of the page (none for a contone page).
        /// </summary>
        protected IPattern _dotProofPattern;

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
            // Own native parts are released first, then the base frees the shared counterpart.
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
        public HpzR2PlRasterManaged(ExecutionContextDual ctx, IDualStream stream, IRasterObj raster, IImageInfo imageParams, ICapPrintmode printMode, ICapChannelCount channels)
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

        /// <summary>
        /// A dot proof page: print mode and channels come from the page's calibration settings, and
        /// the dot proof pattern stands in for a rasterizer (no pre-scale).
        /// </summary>
        public HpzR2PlRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageParams, QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
            : this(ctx, stream, null, imageParams, caliSettings.Printmode, caliSettings.ChannelCount)
        {
            _dotProofPattern = pattern;
        }
    }
}
