/*
 * Defines two managed raster-to-printer-language frontends that differ in the native converter
 * type and the Module1 functions they call. Each keeps the image description, print mode, channel
 * capability, pre-scale and an extra plane mode. InitUnmanagedR2PL passes these to the native
 * converter in one call and then sets the extra plane mode. CreateUnmanagedR2PL returns null, and
 * disposal drops the raster reference before passing on to the base class.
 */
namespace QUARORIO.PrnService.Driver.Roland
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using PrnApi = QUARORIO.PrnShared.Api;

    public partial class RlR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        protected unsafe ATL.HandleValue* _comPtrRaster;

        protected System.ValueType _pIUnknRaster;

        protected PrnApi.IImageInfo _imageParams;

        protected PrnApi.Capabilities.ICapPrintmode _printMode;

        protected PrnApi.Capabilities.ICapChannelCount _channels;

        /// <summary>
        /// Pre-scale factors are copied from the raster object at construction and stay 0 when none
        /// was given.
        /// </summary>
        protected int _preScaleX;

        protected int _preScaleY;

        /// <summary>
        /// This field is read only in InitUnmanagedR2PL, so AddExtraPlane must come before that
        /// call to take effect. Without it the field keeps its default value.
        /// </summary>
        protected ExtraPlaneMode _extraPlaneMode;

        private void ReleaseNative()
        {
            DisposeNative();
        }

        public void AddExtraPlane(ExtraPlaneMode mode)
        {
            _extraPlaneMode = mode;
        }

        protected virtual unsafe void InitUnmanagedR2PL(RlR2PlRaster* r2pl)
        {
            int outbitDepth = _printMode.OutputBitDepth;
            int outChannels = _channels.OutputChannels;
            int scaleY = _preScaleY;
            int scaleX = _preScaleX;
            int bitsPerPixel = _imageParams.BitsPerPixel;
            int channelCount = _imageParams.Channels;
            int widthInBytes = _imageParams.Width;
            // The arguments are passed by position: image width, channels and bits per pixel, then
            // pre-scale X and Y, then output channels and bit depth. Their order must match the
            // native parameters.
            Module1.InitRlR2PlRaster(r2pl, widthInBytes, channelCount, bitsPerPixel, scaleX, scaleY, outChannels, outbitDepth);
            // The managed mode is cast directly to the native RlExtraPlaneMode, so both enums must
            // share numeric values. It is applied after the init call.
            Module1.SetRlR2PlRasterExtraPlaneMode(r2pl, (RlExtraPlaneMode)_extraPlaneMode);
            // Keeps this object reachable until the native calls above have returned.
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end up in DisposeNative, since ReleaseNative only forwards to it, and
            // base.Dispose runs through finally even if that throws.
            if (disposing)
            {
                try
                {
                    ReleaseNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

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
        public RlR2PlRasterManaged(PrnApi.ExecutionContextDual ctx, PrnApi.IDualStream stream, IRasterObj raster, PrnApi.IImageInfo imageParams, PrnApi.Capabilities.ICapPrintmode printMode, PrnApi.Capabilities.ICapChannelCount channels)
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
        /// Nothing native was created (see CreateUnmanagedR2PL), so only the raster reference is
        /// dropped.
        /// </summary>
        private void DisposeNative()
        {
            _pIUnknRaster = null;
        }
    }

    public partial class RlR2PlRasterManaged2 : Raster2PrnLanguageFrontend
    {
        protected unsafe ATL.HandleValue* _comPtrRaster;

        protected System.ValueType _pIUnknRaster;

        protected PrnApi.IImageInfo _imageParams;

        protected PrnApi.Capabilities.ICapPrintmode _printMode;

        protected PrnApi.Capabilities.ICapChannelCount _channels;

        /// <summary>
        /// As in the first class, these are 0 when no raster object was given.
        /// </summary>
        protected int _preScaleX;

        protected int _preScaleY;

        /// <summary>
        /// Same rule as in RlR2PlRasterManaged: only InitUnmanagedR2PL reads it, so set it through
        /// AddExtraPlane first.
        /// </summary>
        protected ExtraPlaneMode _extraPlaneMode;

        private void ReleaseNative()
        {
            DisposeNative();
        }

        public void AddExtraPlane(ExtraPlaneMode mode)
        {
            _extraPlaneMode = mode;
        }

        protected virtual unsafe void InitUnmanagedR2PL(RlR2PlRaster2* r2pl)
        {
            int outbitDepth = _printMode.OutputBitDepth;
            int outChannels = _channels.OutputChannels;
            int scaleY = _preScaleY;
            int scaleX = _preScaleX;
            int bitsPerPixel = _imageParams.BitsPerPixel;
            int channelCount = _imageParams.Channels;
            int widthInBytes = _imageParams.Width;
            // Uses the same argument order as InitRlR2PlRaster, here against the RlR2PlRaster2
            // converter.
            Module1.InitRlR2PlRaster2(r2pl, widthInBytes, channelCount, bitsPerPixel, scaleX, scaleY, outChannels, outbitDepth);
            // Casts to the same native RlExtraPlaneMode enum as the first class and is applied
            // after the init call.
            Module1.SetRlR2PlRaster2ExtraPlaneMode(r2pl, (RlExtraPlaneMode)_extraPlaneMode);
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Unlike RlR2PlRasterManaged, both branches call DisposeNative directly; the effect is
            // the same.
            if (disposing)
            {
                try
                {
                    DisposeNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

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
        public RlR2PlRasterManaged2(PrnApi.ExecutionContextDual ctx, PrnApi.IDualStream stream, IRasterObj raster, PrnApi.IImageInfo imageParams, PrnApi.Capabilities.ICapPrintmode printMode, PrnApi.Capabilities.ICapChannelCount channels)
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
        /// Nothing native was created (see CreateUnmanagedR2PL), so only the raster reference is
        /// dropped.
        /// </summary>
        private void DisposeNative()
        {
            _pIUnknRaster = null;
        }
    }
}
