/*
 * Print job whose raster data sink request always throws, so no raster output can go through it.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Spooler
{

    class SpoolerPrintJob : HwPrintJobBase
    {
        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
