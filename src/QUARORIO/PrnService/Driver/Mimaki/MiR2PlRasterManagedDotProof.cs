/*
 * Mimaki raster frontend for dot-proof output that also keeps the native patternizer taken from
 * the given pattern.
 */
using System;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mimaki;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Mimaki
{
	public class MiR2PlRasterManagedDotProof : MiR2PlRasterManaged
	{

		public unsafe MiR2PlRasterManagedDotProof(ExecutionContextDual ctx, IDualStream stream, IRasterObj raster, IImageInfo imageParams, ICapPrintmode printMode, ICapChannelCount channelCount, IPattern pattern)
			: base(ctx, stream, raster, imageParams, printMode, channelCount)
		{
			bool constructed = false;
			try
			{
				_pattern = pattern.PatternHolder.Patternizer;
				GC.KeepAlive(this);
				constructed = true;

			}
			finally
			{
                // If reading the patternizer throws, for example on a null pattern, the base
                // resources are disposed before the exception leaves the constructor.
                if (!constructed)
                {

					base.Dispose(true);

                }
            }
        }

		private unsafe quarorio.PixelLib.DotProofPattern* _pattern;
	}
}
