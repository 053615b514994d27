/*
 * Wraps an external file identifier so that capabilities can refer to files.
 */
using QUARORIO.BasicTools.ExternalFiles;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapExternalFile
  {
    IExternalFileId Id { get; }
  }
}
