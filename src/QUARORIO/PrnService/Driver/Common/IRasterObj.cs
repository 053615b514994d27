namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// The configured rasterizer of a page and its pre-scale from processing to device resolution.
    /// </summary>
    public interface IRasterObj
    {
        object Raster { get; }

        int PreScaleX { get; }

        int PreScaleY { get; }
    }
}
