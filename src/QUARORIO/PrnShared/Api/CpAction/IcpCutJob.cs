/*
 * Describes a cutting job as path files, combined and reversed, plus device configuration lines
 * and cutting settings.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpCutJob
  {
    string CombinedPathFile { get; }

    string CombinedPathFileReverse { get; }

    string[] PathFiles { get; }

    string[] PathFilesReverse { get; }

    string[] DeviceConfiguration { get; }

    IcpCuttingSettings[] Settings { get; }
  }
}
