/*
 * Disposable factory contract that gives access to a raster object and its front end, and lets
 * callers set pixels per line from image info.
 */
using System;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Api
{
    interface IRasterFactory : IDisposable
    {
        IRasterObj Raster { get; }
        IRasterFrontEnd FrontEnd { get; }
        void SetPixelPerLine(IImageInfo imageInfo);
    }
}
