/*
 * Event data with no fields; it carries neither the changed value nor its condition.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class MeasurementConditionValueChangedEventArgs : EventArgs
    {
        public MeasurementConditionValueChangedEventArgs()
        {

        }
    }
}
