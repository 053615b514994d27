/*
 * Fills the base distortion list from the external distortion file that the capabilities object
 * names for the given proof type, parsing it in the constructor.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.Shared.Tools;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.Config
{
  public class DistortionLoaderExternal : DistortionLoader
  {
    public DistortionLoaderExternal(ICapExternalDistortions distortions, ProofType proofType)
    {
      ICapExternalFile extFile = distortions.GetExternalDistortion(proofType);
      LoadExternalFile(ExternalFileReader.ReadFile(extFile.Id));
    }
  }
}
