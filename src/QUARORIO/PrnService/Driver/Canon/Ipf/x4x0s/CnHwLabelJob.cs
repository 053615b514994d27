/*
 * An x400 label job that rasterizes with the x300s 2D raster factory, built from the calibration
 * settings and the page's proof style.
 */
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnService.Driver.Canon.Ipf.x300s;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s
{
    class CnHwLabelJob : Ipf.x400.CnHwLabelJob
    {
        protected override CnRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, IcpPage page)
        {
            return new QUARORIO.PrnService.Driver.Canon.Ipf.x300s.CnRaster2DFactory(caliSettings, page.ProofStyle);
        }
    }
}
