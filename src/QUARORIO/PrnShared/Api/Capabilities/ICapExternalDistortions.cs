/*
 * Looks up the external distortion file that applies to a given proof type.
 */
namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapExternalDistortions
  {
    ICapExternalFile GetExternalDistortion(ProofType proofType);
  }
}
