/*
 * Adapts the shared Roland raster factory by overriding its contone builder hook, while
 * construction and everything else are inherited unchanged.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Roland;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
  class RlRasterFactory : Roland.RlRasterFactory
  {
    public RlRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType) : base(caliSettings, proofType) {}
    
    /// <summary>
    /// Returns a new RlContoneRasterBuilder2D on every call, built from the settings argument
    /// rather than from any stored field.
    /// </summary>
    override protected IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
    {
      return new RlContoneRasterBuilder2D(caliSettings);
    }
  }
}
