using System.Collections.Generic;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// Filters the calibration sets offered to a dialog; IncludeCaliContainers names sets that are
    /// shown whatever the other criteria say.
    /// </summary>
    public interface ICaliContainerFilter
    {
        List<CaliContainer> IncludeCaliContainers { get; }

        /// <summary>
        /// Back to the default criteria: only activated sets, no free text, no type restriction.
        /// </summary>
        void Reset();

        /// <summary>
        /// Refills the filtered list from all sets.
        /// </summary>
        void Update();
    }
}
