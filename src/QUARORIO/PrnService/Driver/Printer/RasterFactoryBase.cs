using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Utils;
using System;

namespace QUARORIO.PrnService.Driver.Printer
{
    /// <summary>
    /// Builds the rasterizer, front end and pattern for one page, choosing dot proof or continuous
    /// tone once, in the constructor.
    /// </summary>
    abstract class RasterFactoryBase : IRasterFactory, IDisposable
    {
        protected IcpPrintJobPageCalisetHwSettings _caliSettings;
        private IRasterObjContainer _rasterObjContainer;
        private IPattern _pattern;
        private RasterObj _rasterObj;
        private IRasterFrontEnd _rasterFrontEnd;
        protected ProofType _proofType = ProofType.ContoneProof;

        /// <summary>
        /// Provide a configured continues tone processing rasterizer.
        /// </summary>
        /// <param name="caliSettings"></param>
        /// <returns>IRasterObjContainer object</returns>
        protected abstract IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings);

        /// <summary>
        /// Provide a configured dot proof processing rasterizer.
        /// </summary>
        /// <param name="caliSettings"></param>
        /// <returns>IRasterObjContainer object</returns>
        protected abstract IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings);

        /// <summary>
        /// Provide a configured continues tone rasterizer front end.
        /// </summary>
        /// <returns></returns>
        protected abstract IRasterFrontEnd CreateContoneRasterFrontEnd();


        /// <summary>
        /// Provide a configured dot proof rasterizer front end.
        /// </summary>
        /// <returns></returns>
        protected abstract IRasterFrontEnd CreateDotProofRasterFrontEnd();       

        /// <summary>
        /// Get a PLA pattern object
        /// </summary>
        public IPattern Pattern
        {
            get
            {
                return _pattern;
            }
        }

        /// <summary>
        /// Rasterizer object interfacing client.
        /// </summary>
        public IRasterObj Raster
        {
            get
            {
                return _rasterObj;
            }
        }
        
        /// <summary>
        /// Front end object interfacing client.
        /// </summary>
        public IRasterFrontEnd FrontEnd
        {
            get
            {
                return _rasterFrontEnd;
            }
        }

        /// <summary>
        /// Initializes a new instance of the RasterFactoryBase class.
        /// </summary>
        /// <param name="caliSettings"></param>
        /// <param name="proofType"></param>
        public RasterFactoryBase(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            // The proof type and settings must be set first, because DotProofMode and the Create
            // methods below read them.
            _proofType = proofType;
            _caliSettings = caliSettings;
            _pattern = CreatePattern();
            _rasterObjContainer = CreateRasterContainer();
            // The raster object needs the container, and the scale factor must be set before
            // SetPixelPerLine is called, or the width is multiplied by zero.
            _rasterObj = new RasterObj(_rasterObjContainer);
            _rasterFrontEnd = CreateRasterFrontEnd();
            SetScaleFactor(_rasterObj);
        }

        #region IDisposeable Members

        /// <summary>
        /// Dispose managed and unmanaged ressources.
        /// </summary>
        public virtual void Dispose()
        {
            // Only the pattern holder is released; in continuous tone mode the pattern is null and
            // nothing is done.
            if (_pattern != null && _pattern.PatternHolder != null)
            {
                _pattern.PatternHolder.Dispose();
                _pattern = null;
            }
        }

        #endregion

        #region IRasterFactory Members

        protected virtual bool DotProofMode
        {
            get
            {
                // A registry setting can force dot proof processing even for a continuous tone
                // job.
                return _proofType == ProofType.DotProof || RegistryConfig.IsDotProofCaliModeActive;
            }
        }

        /// <summary>
        /// Set a number of pixel per line before processing starts.
        /// </summary>
        /// <param name="imageInfo"></param>
        public void SetPixelPerLine(IImageInfo imageInfo)
        {
            CheckImageInfoParams(imageInfo);
            _rasterObj.SetWidth((uint)imageInfo.Width);
        }

        /// <summary>
        /// Provide an rasterizer object;
        /// </summary>
        /// <returns></returns>
        public virtual IRasterObjContainer CreateRasterContainer()
        {
            if (DotProofMode)
            {
                return CreateDotProofRasterBuilder(_caliSettings);
            }
            return CreateContoneRasterBuilder(_caliSettings);
        }

        /// <summary>
        /// Create a raster front end object;
        /// </summary>
        /// <returns></returns>
        protected virtual IRasterFrontEnd CreateRasterFrontEnd()
        {
            if (DotProofMode)
            {
                return CreateDotProofRasterFrontEnd();
            }
            return CreateContoneRasterFrontEnd();
        }

        /// <summary>
        /// Set a pre-scale factor. Pre-scale is a scale operation before rasterizing.
        /// </summary>
        /// <param name="rasterObj"></param>
        protected virtual void SetScaleFactor(RasterObj rasterObj)
        {
            var printMode = _caliSettings.Printmode;
            // Integer division of printer dpi by processing dpi rounded to the nearest integer,
            // e.g. 1440 / (int)(719.6 + 0.5) = 1440 / 720 = 2.
            rasterObj.PreScaleX = printMode.HorizontalResolution / (int)(printMode.ProcessingResolutionDpi(_proofType) + 0.5);
            rasterObj.PreScaleY = printMode.VerticalResolution / (int)(printMode.ProcessingResolutionDpi(_proofType) +0.5);
        }

        #endregion

        private void CheckImageInfoParams(IImageInfo imageInfo)
        {
            // Each channel is expected to hold 16 bits, e.g. 4 channels need 64 bits per pixel,
            // and the count must match the calibration set's input channels.
            if (imageInfo.Channels != imageInfo.BitsPerPixel / 16 || imageInfo.Channels != _caliSettings.ChannelCount.InputChannels)
            {
                throw new ProcessingException(String.Format("Wrong input format: C:{0} B:{1}", imageInfo.Channels, imageInfo.BitsPerPixel));
            }
        }

        protected virtual IPattern CreatePattern()
        {
            return DotProofMode ? new Patterns(_caliSettings.Printmode as QUARORIO.PrnShared.Printer.PrintMode) : null;
        }

        /// <summary>
        /// Helper class to access and extend Rasterobject.
        /// </summary>
        public class RasterObj: IRasterObj
        {
            IRasterObjContainer _rasterContainer;
            int _preScaleX;
            int _preScaleY;

            public RasterObj(IRasterObjContainer container)
            {
                _rasterContainer = container;
            }

            #region IRasterObj Members

            public object Raster
            {
                get { return _rasterContainer.Rasterizer.ComObject; }
            }

            public int PreScaleX
            {
                get
                {
                    return _preScaleX;
                }
                set
                {
                    _preScaleX = value;
                }
            }

            public int PreScaleY
            {
                get
                {
                    return _preScaleY;
                }
                set
                {
                    _preScaleY = value;
                }
            }

            public void SetWidth(uint width)
            {
                // The rasterizer is given the width after pre-scaling, e.g. 1000 pixels with
                // PreScaleX 2 gives 2000.
                _rasterContainer.Rasterizer.SetPixelPerLine(width * (uint)PreScaleX);
            }
            #endregion
        }
    }
}
