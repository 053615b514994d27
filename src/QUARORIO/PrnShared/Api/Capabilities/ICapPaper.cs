using System;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// A supported paper, identified by Guid.
  /// </summary>
  public interface ICapPaper
  {
    /// <summary>
    /// Guid of the paper this capability describes
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Name of the paper
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Lets matte papers pick matching gradations.
    /// </summary>
    bool Matte { get; }
  }
}
