using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Interfaces
{
    // NOTE: The IProofControlEvaluationA interface is identical to IProofControlEvaluation, 
    // only the GUID is different. This is required to support the C/C++ SDK.
    // The GUID value below has to be kept in sync with the QUARORIO.GalvaFen.Common.Interfaces.IProofControlEvaluationA
    [Guid("25D39982-8EA2-4225-9A7A-19064BAF3F18")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IProofControlEvaluation
    {
        /// <summary>
        /// resultsXml, bitmapFilePath and errorMessage are ref, so callers must initialise them
        /// before calling.
        /// </summary>
        bool Evaluate(string configurationXml, string stripDefinitionString, string proofControlStandardsXml, string measurementXml, ref string resultsXml, ref string bitmapFilePath, ref string errorMessage);

        bool CreateReportPreview(string evaluationResultsXml, string logoFilePath, out string previewHtmlFilePath, out string errorMessage);

        bool PrintReport(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage);

        bool PrintLabel(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage);

        /// <summary>
        /// Native clients call these methods through vtable order; add new methods after this one
        /// and never reorder.
        /// </summary>
        bool IsCalibrationVerification(string evaluationResultsXml);
    }
}
