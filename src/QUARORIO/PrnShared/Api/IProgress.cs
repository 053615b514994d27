namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// Progress of a job or stream: the current phase, the percentage within it (-1: none) and the
  /// message and repetition count of the phase.
  /// </summary>
  public interface IProgress<TPhase>
  {
    TPhase Phase { get; }

    int Percentage { get; }

    string PhasenMessage { get; }

    int PhasenRepetition { get; }

    int PhasenRepetitionsPlanned { get; }
  }
}
