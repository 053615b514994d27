/*
 * Base for HP raster front ends. Create hands the whole request to the subclass's
 * CreateRasterManaged and returns the resulting HpzR2PlRasterManaged as a generic
 * Raster2PrnLanguageFrontend. Subclasses decide only how that converter is checked and built.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.HP.LFP;

namespace QUARORIO.PrnService.Driver.HP
{
    internal abstract class HpRasterFrontEnd : RasterFrontEnd
    {
        public abstract HpzR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings);

        public HpRasterFrontEnd(IRasterObj rasterObj) : base(rasterObj)
        {
        }

        public HpRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern)
        {
        }

        public override Raster2PrnLanguageFrontend Create(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            var printmode = caliSettings.Printmode;

            // Any exception from the subclass passes straight through. The dot-proof version, for
            // example, throws on mismatched channel counts, and then no front end is returned.
            HpzR2PlRasterManaged hpzR2PlRasterManaged = CreateRasterManaged(ctx, stream, imageInfo, caliSettings);

            return hpzR2PlRasterManaged;
        }
    }
}
