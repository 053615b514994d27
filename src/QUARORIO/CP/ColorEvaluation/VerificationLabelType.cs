/*
 * Serializable enum of verification label kinds. Reordering or inserting members changes their
 * numeric values, which serialized data stores.
 */
using System;

namespace QUARORIO.CP.ColorEvaluation
{
    [Serializable]
    public enum VerificationLabelType
    {
        Process,
        SpotStripFulltone,
        SpotIterationFulltone,
        SpotIterationGradient,
        MultiColorICC,
        MxN,
        ConventionalNoVerification,
        HeadersOnly,
        SpotcolorCalibration,
        IrregularPatches,
        EvaluationOverview
    }
}
