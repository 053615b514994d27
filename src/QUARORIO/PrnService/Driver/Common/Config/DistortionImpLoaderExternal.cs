/*
 * Turns tokenized configuration lines into distortion entries: a line whose first token is
 * "distortion", in any letter case, supplies two numbers for AddDistortion, and other lines are
 * ignored.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Uitls;
using System;
using System.Globalization;

namespace QUARORIO.PrnService.Driver.Common.Config
{
  public class DistortionImpLoaderExternal : DistortionLoaderExternal
  {

    public DistortionImpLoaderExternal(ICapExternalDistortions distortions, ProofType proofType)
      : base(distortions, proofType)
    {
    }

    protected override void ParseValues(string[] tokens)
    {
      if (!tokens[0].ToLower().Equals("distortion"))
        return;
      // Invariant culture makes "1.5" parse as one and a half under any machine locale; fewer than
      // three tokens throws IndexOutOfRangeException.
      float result1 = ((IConvertible) tokens[1]).ToSingle((IFormatProvider) CultureInfo.InvariantCulture.NumberFormat);
      float result2 = ((IConvertible) tokens[2]).ToSingle((IFormatProvider) CultureInfo.InvariantCulture.NumberFormat);
      this.AddDistortion(result1, result2);
    }

  }
}
