/*
 * Identifies an external file by an id that can be read as a Guid or a string.
 */
using System;

namespace QUARORIO.BasicTools.ExternalFiles
{
  public interface IExternalFileId
  {
    bool IsGuid { get; }
    Guid IdAsGuid { get; }
    string IdAsString { get; }
  }
}
