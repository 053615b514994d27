namespace QUARORIO.PrnService.Driver.Api
{
    /// <summary>
    /// Gradation curves of a raster; written into the raster XML by the composer.
    /// </summary>
    public interface IGradations : IXml
    {
    }
}
