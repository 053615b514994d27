/*
 * Contract that builds a Raster2PrnLanguageFrontend from an execution context, an output stream,
 * image info and calibration hardware settings.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Api
{
    interface IRasterFrontEnd
    {
        Raster2PrnLanguageFrontend Create(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings);
    }
}
