/*
 * Exposes the Container4IRaster rasterizer held by the implementing object.
 */
using QUARORIO.CPInterop.RasterLib;

namespace QUARORIO.PrnService.Driver.Api
{
    public interface IRasterObjContainer
    {
        Container4IRaster Rasterizer { get; }
    }
}
