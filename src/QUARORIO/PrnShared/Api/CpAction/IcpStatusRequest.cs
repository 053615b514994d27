namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// A status request action (ink, paper, printer info ...); its type selects the request.
  /// </summary>
  public interface IcpStatusRequest : IcpAction
  {
  }
}
