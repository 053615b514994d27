using System;
using System.Collections.Generic;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// The error values an iteration of a calibration reached, under the ids of the errors that
    /// were evaluated. Both collections can be replaced; they start empty.
    /// </summary>
    [Serializable]
    public class QUARORIOMeasureState : IMeasureState
    {
        public QUARORIOMeasureState()
        {
            ErrorIDs = new List<string>();
            ErrorValues = new Dictionary<string, double>();
        }

        public List<String> ErrorIDs { get; set; }

        public Dictionary<String, Double> ErrorValues { get; set; }

        public IMeasureState Clone()
        {
            QUARORIOMeasureState clone = new QUARORIOMeasureState();
            clone.ErrorIDs = ErrorIDs == null ? null : new List<string>(ErrorIDs);
            clone.ErrorValues = ErrorValues == null ? null : new Dictionary<string, double>(ErrorValues, ErrorValues.Comparer);
            return clone;
        }
    }
}
