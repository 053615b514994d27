/*
 * Identifies a gradation file, together with its position and a matte flag.
 */
using QUARORIO.BasicTools.ExternalFiles;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapGradation
  {
    IExternalFileId Id { get; }
    int Position { get; }
    bool Matte { get; }
  }
}
