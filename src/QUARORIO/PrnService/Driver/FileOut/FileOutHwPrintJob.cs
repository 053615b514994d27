/*
 * File-output layer job that has no raster data sink container, returning null whenever the base
 * asks for one.
 */
using System.Drawing.Imaging;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.FileOut
{
    class FileOutHwPrintJob : HwLayerJobBase
    {
        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return null;
        }
    }
}
