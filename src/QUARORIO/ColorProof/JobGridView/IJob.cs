using System;
using System.Collections.Generic;

using QUARORIO.CPTypes;

namespace QUARORIO.ColorProof.JobGridView
{
  /// <summary>
  /// Contract for one job row in the job grid; the grid reads and writes its display state
  /// (collapsed, selected, hovered, alternate) through these members.
  /// </summary>
  public interface IJob
  {
    Guid ID { get; set; }
    Boolean Collapsed { get; set; }
    Boolean Selected { get; set; }
    Boolean IsHovered { get; set; }
    Boolean IsAlternate { get; set; }
    Int32 HeaderStatus { get; set; }
    Int32 HeaderProgress { get; set; }
    String HeaderMessage { get; set; }
    /// <summary>
    /// Getter only, so callers fill or empty this list in place rather than swap it.
    /// </summary>
    List<IJobItem> JobItems { get; }
    /// <summary>
    /// Plain int, so its range is not fixed by this contract.
    /// </summary>
    int ProofControlledJobEvaluationState { get; set; }

    /// <summary>
    /// Defines if a job is already exported
    /// </summary>
    Boolean IsExported { get; set; }

    /// <summary>
    /// Defines if a job is already imported
    /// </summary>
    Boolean IsImported { get; set; }

    /// <summary>
    /// Defines what type of job a job is
    /// </summary>
    JobType JobType { get; set; }
  }
}
