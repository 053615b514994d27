/*
 * Exposes proof-control evaluation, report preview, report and label printing, and
 * calibration-verification checks through COM. Each call goes to an evaluator that
 * EvaluationFactory.Create picks from one of the XML strings passed in. Each public method gets an
 * evaluator, calls the same-named method on it, and disposes it afterwards if it implements
 * IDisposable. Exceptions are logged and reported as a false return rather than thrown to the
 * caller.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.Interfaces;

using BasicTools.Logging;

namespace QUARORIO.Evaluation
{
    [Guid("D5E12DFD-E084-470D-93C0-35058AD0A470")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ProofControlEvaluation : IProofControlEvaluation
    {
        /// <summary>
        /// Overwritten by DedicatedEvaluator on every call; the methods themselves work on the
        /// returned local value.
        /// </summary>
        private IProofControlEvaluation _evaluationStrategy;

        public ProofControlEvaluation()
        {
        }

        /// <summary>
        /// The evaluator is chosen from measurementXml; results, bitmap path and error text come
        /// back through the ref parameters.
        /// </summary>
        public bool Evaluate(string configurationXml, string stripDefinitionString, string proofControlStandardsXml, string measurementXml, ref string resultsXml, ref string bitmapFilePath, ref string errorMessage)
        {
            try
            {
                // Only Evaluate sets the thread language; the preview and print methods do not.
                QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();
                IProofControlEvaluation evaluator = DedicatedEvaluator(measurementXml);
                // 'as' yields null for evaluators that are not IDisposable, and a using block over
                // null skips disposal, so both kinds work.
                using (evaluator as IDisposable)
                    return evaluator.Evaluate(configurationXml, stripDefinitionString, proofControlStandardsXml, measurementXml, ref resultsXml, ref bitmapFilePath, ref errorMessage);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                // Unlike the other methods, this error is wrapped in a ProofControlData XML
                // fragment rather than given as the plain message.
                errorMessage = "<ProofControlData><Error><EvaluationError>" + ex.Message + "</EvaluationError></Error></ProofControlData>";
            }

            return false;
        }

        public bool CreateReportPreview(string evaluationResultsXml, string logoFilePath, out string previewHtmlFilePath, out string errorMessage)
        {
            // Set before the try so the preview path stays empty if the factory throws before the
            // evaluator assigns it.
            previewHtmlFilePath = string.Empty;
            errorMessage = string.Empty;

            try
            {
                // Here and in the print and calibration methods, the evaluator is chosen from the
                // evaluation results XML itself.
                IProofControlEvaluation evaluator = DedicatedEvaluator(evaluationResultsXml);
                using (evaluator as IDisposable)
                    return evaluator.CreateReportPreview(evaluationResultsXml, logoFilePath, out previewHtmlFilePath, out errorMessage);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                errorMessage = ex.Message;
            }

            return false;
        }

        public bool PrintReport(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;

                IProofControlEvaluation evaluator = DedicatedEvaluator(evaluationResultsXml);
                using (evaluator as IDisposable)
                    return evaluator.PrintReport(evaluationResultsXml, logoFilePath, spooler, out errorMessage);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                errorMessage = ex.Message;
            }

            return false;
        }

        public bool PrintLabel(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage)
        {
            try
            {
                errorMessage = string.Empty;

                IProofControlEvaluation evaluator = DedicatedEvaluator(evaluationResultsXml);
                using (evaluator as IDisposable)
                    return evaluator.PrintLabel(evaluationResultsXml, logoFilePath, spooler, out errorMessage);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                errorMessage = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// Answers false on any exception, the same as a result that is not a calibration
        /// verification.
        /// </summary>
        public virtual bool IsCalibrationVerification(string evaluationResultsXml)
        {
            try
            {
                IProofControlEvaluation evaluator = DedicatedEvaluator(evaluationResultsXml);
                using (evaluator as IDisposable)
                    return evaluator.IsCalibrationVerification(evaluationResultsXml);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return false;
        }

        private IProofControlEvaluation DedicatedEvaluator(string context)
        {
            return _evaluationStrategy = EvaluationFactory.Create(context);
        }
    }
}
