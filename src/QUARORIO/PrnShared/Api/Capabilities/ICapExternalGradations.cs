/*
 * Returns the list of external gradation files that apply to a given proof type.
 */
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapExternalGradations
  {
    List<ICapGradation> GetExternalGradations(ProofType proofType);
  }
}
