/*
 * Extends the measure step factory with a method that builds a visual validation step from a file
 * name.
 */
using System;

using QUARORIO.CP.Printer;

namespace QUARORIO.Shared.Measurement
{
    public interface IVisualValidationStepFactory : IMeasureStepFactory
    {
        #region Methods

        IVisualValidationStep CreateVisualValidationStep(String fileName);

        #endregion
    }
}
