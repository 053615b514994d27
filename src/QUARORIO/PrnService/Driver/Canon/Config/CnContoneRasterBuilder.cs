/*
 * Builds a contone raster from a page's calibration settings, using gradations and distortions
 * that are loaded externally rather than from built-in tables. The one-argument CreateRaster
 * builds both and passes them, with the settings, to the base CreateRaster. Gradations are loaded
 * for the contone proof type. Distortions come from the print mode cast to
 * ICapExternalDistortions, so a print mode that lacks that interface passes null to the distortion
 * loader.
 */
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using ProofType = QUARORIO.PrnShared.Api.Capabilities.ProofType;
using CCnSettings = QUARORIO.PrnShared.Api.Capabilities.ICapExternalDistortions;

namespace QUARORIO.PrnService.Driver.Canon.Config
{
  public class CnContoneRasterBuilder : ContoneRasterBuilder
  {
    public virtual void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings)
    {
      CreateRaster(
        caliSettings,
        CreateGradationsExternal(caliSettings, ProofType.ContoneProof),
        CreateDistortionsExternal(caliSettings.Printmode as CCnSettings));
    }

    protected virtual PrnService.Driver.Api.IGradations CreateGradationsExternal(
      IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
    {
      return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
    }

    protected virtual PrnService.Driver.Api.IDistortions CreateDistortionsExternal(
      CCnSettings distortions)
    {
      return new Distortions(new DistortionLoaderExternal(distortions, ProofType.ContoneProof));
    }
  }
}
