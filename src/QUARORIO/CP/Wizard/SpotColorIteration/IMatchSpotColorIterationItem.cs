/*
 * Snapshot of one iteration cycle: its number, a finish flag, and spot counts in total, within
 * tolerance, and below two delta-E thresholds.
 */
namespace QUARORIO.CP.Wizard.SpotColorIteration
{
    public interface IMatchSpotColorIterationItem
    {
        bool IsFinish { get; }
        int Cycle { get; }

        #region Spot statistics
        int NumerOfSpots { get; }
        int NumberOfSpotsWithinTolerance { get; }
        int NumberOfSpotsLessThan5dE { get; }
        int NumberOfSpotsLessThan2dE { get; }
        #endregion
    }
}
