namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// An option that extends the basic capabilities of a printer model, for example an ink set.
  /// </summary>
  public interface ICapOption
  {
  }
}
