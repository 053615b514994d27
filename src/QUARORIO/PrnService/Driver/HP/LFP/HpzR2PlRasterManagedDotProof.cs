using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using System;
using System.Runtime.ExceptionServices;
using quarorio.PixelLib; 

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// A class to represent the Hp raster byte stream.
    /// </summary>
    public class HpzR2PlRasterManagedDotProof : HpzR2PlRasterManaged
    {
        #region Constructor - Destructor

        /// <summary>
        /// Containing the pattern.
        /// </summary>
        /// <param name="raster"></param>
        /// <param name="imageParams"></param>
        /// <param name="printMode"></param>
        /// <param name="channels"></param>
        public unsafe HpzR2PlRasterManagedDotProof
        (
            ExecutionContextDual ctx,
            IDualStream stream,
            IRasterObj raster,
            IImageInfo imageParams,
            ICapPrintmode printMode,
            ICapChannelCount channels
        ) : base(ctx, stream, raster, imageParams, printMode, channels)
        {
            // On failure the base is disposed and the exception rethrown, because the caller gets
            // no object to dispose.
            try
            {
                _pattern = null;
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
        /// Pattern to connects us with the HP's DotProof knowledge.
        /// </summary>
        private unsafe DotProofPattern* _pattern = null;

        /// <summary>
        /// Destroys the kneaded native pattern.
        /// </summary>
        private unsafe void ReleaseUnmanaged()
        {
            // Frees and clears only when set, so repeated calls do nothing.
            DotProofPattern* pattern = _pattern;
            if (pattern != null)
            {
                Module1.DotProofPatternDtor(pattern);
                // The size must match the 16-byte pattern allocation.
                Module1.DeleteSized(pattern, 16ul);
                _pattern = null;
            }
        }

        #endregion

        #region R2PL Construction

        protected override unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL()
        {
            return null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">in managed state or not.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // This class's pattern is released before the base raster cleanup.
            if (disposing)
            {
                try
                {
                    // Unmanaged part
                    ReleaseUnmanaged();
                }
                finally
                {
                    // In finally so base cleanup still runs if the release here throws.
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
    }
}
