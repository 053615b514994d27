using QUARORIO.CPTypes.Classes;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Minimal strip interface of CP05 XML Job strip extended by Profiles
  /// </summary>
  public interface IcpJobStrip
  {
    /// <summary>
    /// Strips together with the profiles and spot colours that apply to them.
    /// </summary>
    IcpStrip[] Strips { get; }
    string ContoneProfile { get;}
    string DotProofProfile { get;}
    string[] SpotColors { get; }
    IndexChannelDefinition IndexChannelDefinition { get; }
  }
}
