/*
 * Takes measured values from a chart, a byte array or a MeasurementDataWrapper, and calculates
 * error, target and prelin part error values. The chart and calculation methods return a Boolean,
 * while the byte and wrapper overloads return an IQuarorioResult.
 */
using System;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Measurement;

namespace QUARORIO.Shared.Measurement
{
    public interface IProfileCalculations
    {
        #region Public Methods

        Boolean SetMeasuredValues(IChart chart);
        
        IQuarorioResult SetMeasuredValues(Byte[] data);

        IQuarorioResult SetMeasuredValues(MeasurementDataWrapper data);

        Boolean CalculateErrorValues();

        Boolean CalculateTargetValues();
        
        Boolean CalculatePrelinPartErrorValues(PreLinType desiredPrelinPart, Int32 nCount, t_labResult[] pResults);

        #endregion
    }
}
