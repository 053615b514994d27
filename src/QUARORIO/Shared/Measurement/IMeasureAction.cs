/*
 * Bundles a measure step with its measure state, an index and a start date; all four are settable.
 */
using System;

namespace QUARORIO.Shared.Measurement
{
    [CLSCompliant(false)]
    public interface IMeasureAction
    {
        IMeasureStep MeasureStep { get; set; }

        IMeasureState MeasureState { get; set; }

        Int32 Index { get; set; }

        DateTime StartDate { get; set; }
    }
}
