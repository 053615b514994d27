using System;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// One iteration of a calibration: the measure step that was run, the state (error values)
    /// it reached, its number and when it started.
    /// </summary>
    [CLSCompliant(false)]
    public class QUARORIOMeasureAction : IMeasureAction
    {
        public IMeasureStep MeasureStep { get; set; }

        public IMeasureState MeasureState { get; set; }

        public Int32 Index { get; set; }

        public DateTime StartDate { get; set; }
    }
}
