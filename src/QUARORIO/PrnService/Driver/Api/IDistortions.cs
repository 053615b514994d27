namespace QUARORIO.PrnService.Driver.Api
{
    /// <summary>
    /// Distortion table of a raster; written into the raster XML by the composer.
    /// </summary>
    public interface IDistortions : IXml
    {
    }
}
