namespace QUARORIO.PrnService.Driver.CanoniPF
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using Api = QUARORIO.PrnShared.Api;

    public partial class CanonIPFR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        protected ICanonCpca _cpca;

        protected System.ValueType _pIUnknRaster;

        protected unsafe ATL.HandleValue* _comPtrRaster;

        protected unsafe quarorio.PixelLib.DotProofPattern* _pattern;

        protected unsafe ATL.FormatPair* _patternHolder;
        
        protected Api.IImageInfo _imageParams;

        protected Api.Capabilities.ICapPrintmode _printMode;

        protected Api.Capabilities.ICapChannelCount _channels;

        protected int _preScaleX;

        protected int _preScaleY;
        
        void ReleaseNative()
        {
            DisposeNative();
        }
        
        /// <summary>
        /// Both branches release native state before base disposal, and base disposal runs even if
        /// that release throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
        /// Keeps the CPCA job wrapper the converted data goes through, the page's image
        /// description, print mode and channels, and the pre-scale of the rasterizer.
        /// </summary>
        public CanonIPFR2PlRasterManaged(Api.ExecutionContextDual ctx, Api.IDualStream stream, ICanonCpca cpca, IRasterObj raster, Api.IImageInfo imageParams, Api.Capabilities.ICapPrintmode printMode, Api.Capabilities.ICapChannelCount channels)
            : base(ctx, stream)
        {
            _cpca = cpca;
            _imageParams = imageParams;
            _printMode = printMode;
            _channels = channels;
            _preScaleX = raster.PreScaleX;
            _preScaleY = raster.PreScaleY;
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
