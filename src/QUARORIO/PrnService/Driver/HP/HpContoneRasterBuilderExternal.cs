/*
 * Contone raster builder that builds its raster from the calibration settings at construction, by
 * calling the inherited CreateRaster.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common.Config;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpContoneRasterBuilderExternal : HpRgbRasterBuilder
    {
        #region Constructor - Destructor

        public HpContoneRasterBuilderExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CreateRaster(caliSettings);
		}

		#endregion
    }
}
