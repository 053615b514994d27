using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using quarorio.PixelLib; 

namespace QUARORIO.PrnService.Driver.Epson
{
    /// <summary>
    /// A class to represent the Epson raster byte stream.
    /// </summary>
    public class EpR2PlRasterManagedDotProof : EpR2PlRasterManaged
    {
        #region Constructor

        /// <summary>
        /// Containing the pattern.
        /// </summary>
        /// <param name="raster"></param>
        /// <param name="imageParams"></param>
        /// <param name="printMode"></param>
        /// <param name="channels"></param>
        public unsafe EpR2PlRasterManagedDotProof
        (
            ExecutionContextDual ctx,
            IDualStream stream,
            IRasterObj raster,
            IImageInfo imageParams,
            ICapPrintmode printMode,
            ICapChannelCount channels,
            IPattern pattern
        ) : base(ctx, stream, raster, imageParams, printMode, channels)
        {
            // If the constructor fails, the caller never gets an object to dispose, so the base is
            // disposed here and the exception is rethrown.
            try
            {
                // Borrows the pointer from the pattern holder; the holder must outlive this
                // object. A null pattern leaves the field null.
                _pattern = pattern == null ? null : pattern.PatternHolder.Patternizer;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Pattern to connects us with the cmf's DotProof knowledge.
        /// </summary>
        private unsafe DotProofPattern* _pattern = null;

        #endregion
    }
}
