/*
 * Extends RlR2PlRasterManaged with a dot-proof pattern pointer, taken from the given pattern's
 * holder at construction.
 */
namespace QUARORIO.PrnService.Driver.Roland
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using PrnApi = QUARORIO.PrnShared.Api;

    public class RlR2PlRasterManagedDotProof : RlR2PlRasterManaged
    {
        private unsafe quarorio.PixelLib.DotProofPattern* _pattern;

        public unsafe RlR2PlRasterManagedDotProof(PrnApi.ExecutionContextDual ctx, PrnApi.IDualStream stream, IRasterObj raster, PrnApi.IImageInfo imageParams, PrnApi.Capabilities.ICapPrintmode printMode, PrnApi.Capabilities.ICapChannelCount channels, IPattern pattern)
            : base(ctx, stream, raster, imageParams, printMode, channels)
        {
            // The flag turns true only after the pattern pointer has been read. If reading it
            // throws, for instance on a null pattern, the finally block disposes the base object
            // before the exception leaves the constructor.
            bool disposingOnException = false;
            try
            {
                _pattern = pattern.PatternHolder.Patternizer;
                GC.KeepAlive(this);
                disposingOnException = true;
            }
            finally
            {
                if (!disposingOnException)
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
