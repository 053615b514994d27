/*
 * After the raster is stored, every XML part added to _rasterXml is composed under a
 * RasterGradation root and passed to InitRaster, so parts must be added before SetRasterLib runs.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.CPInterop.RasterLib;


namespace QUARORIO.PrnService.Driver.Common.Config
{
	/// <summary>
	/// Summary description for RasterWithGradationBuilder.
	/// </summary>
	public abstract class RasterWithGradationBuilder : RasterBuilder
	{
	    protected XmlComposer _rasterXml = new XmlComposer("RasterGradation");


		protected override void SetRasterLib(RasterLib rasterLib)
		{
			base.SetRasterLib(rasterLib);

			var gradationXml = _rasterXml.ToXml(); 
			_raster.InitRaster(gradationXml);
		}
    }
}
