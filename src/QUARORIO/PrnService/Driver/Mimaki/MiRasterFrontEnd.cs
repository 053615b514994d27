using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mimaki.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// This is base class for all raster front-end creators for Mimaki printers
    /// </summary>
    internal abstract class MiRasterFrontEnd : RasterFrontEnd
    {
        #region Constructors
        public MiRasterFrontEnd(IRasterObj rasterObj) : base(rasterObj)
        {
        }

        public MiRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern)
        {
        }
        #endregion

        #region Overwritten Methods
        /// <summary>
        /// Creates a raster stream to communicate with raster
        /// </summary>
        public override Raster2PrnLanguageFrontend Create(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The "as" cast yields null when the settings are not Mimaki-specific, so the channel
            // mask step is skipped instead of throwing.
            var miCpPrintJobPageCaliHwSettings = caliSettings as IMiCpPrintJobPageCaliHwSettings;

            // The raster is built first and the mask applied afterwards, so a subclass that throws
            // here never reaches SetChannelMask.
            var raster = CreateRasterManaged(ctx, stream, imageInfo, caliSettings);

            if (miCpPrintJobPageCaliHwSettings != null)
            {
                // The selected colour mode's mask is applied on every call, overriding whatever
                // mask the raster was created with.
                raster.SetChannelMask(miCpPrintJobPageCaliHwSettings.ColorMode.ChannelMask);
            }

            return raster;
        }

        /// <summary>
        /// Creates a new Instance of MiR2PlRasterManaged.
        /// </summary>
        public abstract MiR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings);
        #endregion
    }

    /// <summary>
    /// This is front-end creator (for managed implementation) for dotproof rasters for Mimaki printers
    /// </summary>
    internal class MiDotProofRasterFrontEnd : MiRasterFrontEnd
    {
        #region Constructors
        public MiDotProofRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern) { }
        #endregion

        #region Overwritten Methods
        /// <summary>
        /// Creates a raster stream to communicate with raster
        /// </summary>
        public override MiR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The pattern's output colour count must equal the page's output channel count; the
            // check runs before the raster is constructed, so a mismatch leaves no half-built
            // raster behind.
            if (caliSettings.ChannelCount.OutputChannels != _pattern.PatternHolder.GetOutColorCount())
            {
                var message = @"Wrong patterns! [in MiDotProofRasterFrontEnd] Source Channels: Image Outchannels ({0}) !=  Output Patterns Channels ({1})";
                var e = new ProcessingException(string.Format(message, caliSettings.ChannelCount.OutputChannels, _pattern.PatternHolder.GetOutColorCount()));
                throw e;
            }

            // Print mode and channel count are taken from the same settings that passed the
            // pattern check above.
            return new MiR2PlRasterManagedDotProof(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, _pattern);
        }
        #endregion
    }
}
