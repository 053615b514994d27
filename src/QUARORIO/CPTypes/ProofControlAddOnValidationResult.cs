/*
 * Which colors a proof control validation covers; only InGamutColors and AllColors carry labels,
 * and since InGamutColors is 0, a default value means in-gamut colors rather than None.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  public enum ProofControlAddOnValidationResult
  {
		[QUARORIOLabel("in gamut colors", SearchValue = "ProofControlAddOnValidationResult_InGamutColors", ResourceType = typeof(Resources))]
    InGamutColors,

    [QUARORIOLabel("all colors", SearchValue = "ProofControlAddOnValidationResult_AllColors", ResourceType = typeof(Resources))]
    AllColors,
		Invalid,
		OverallStatistics,
		WithinInkSetGamut,
		InGamutDeltaE,
		None,
  }
}
