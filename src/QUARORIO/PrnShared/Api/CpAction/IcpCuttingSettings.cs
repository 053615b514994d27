namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Device specific settings of one cut; the printer's own settings type carries the values.
  /// </summary>
  public interface IcpCuttingSettings
  {
  }
}
