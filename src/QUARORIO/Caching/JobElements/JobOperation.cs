using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Base for the managers whose operations run as job element operations: it reports the
    /// progress of the running operation through its SetInfoDelegate, turns a cancel request into
    /// an OperationCanceledException and traces the outcome.
    /// </summary>
    [Log("Job")]
    public class JobOperation : TraceBase<JobOperation>
    {
        protected SetInfoDelegate _operationInfo;
        private string _operation = string.Empty;

        /// <summary>
        /// Starts an operation: remembers the progress callback and the operation name, takes the
        /// start node as root node and reports the start. A cancel request from the callback
        /// throws an OperationCanceledException.
        /// </summary>
        protected void CommonPreOperation(SetInfoDelegate method, ref IJobElement rootNode, IJobElement startNodeJobElement, ref bool operationWasCancelled, string operation)
        {
            _operationInfo = method;
            _operation = operation ?? string.Empty;
            rootNode = startNodeJobElement;
            operationWasCancelled = false;

            if (startNodeJobElement == null)
            {
                throw new ArgumentNullException("startNodeJobElement");
            }

            Trace(TraceLevels.Verbose, "Operation started: " + _operation);
            SetInfo(0.0, _operation, ref operationWasCancelled);
            if (operationWasCancelled)
            {
                throw new OperationCanceledException(_operation);
            }
        }

        /// <summary>
        /// Ends an operation: traces a result that did not succeed and reports completion.
        /// </summary>
        protected void CommonPostOperation(IQuarorioResult result)
        {
            if (result != null && !result.Succeeded)
            {
                Trace(result);
            }

            bool cancel = false;
            SetInfo(100.0, _operation, ref cancel);
            Trace(TraceLevels.Verbose, "Operation finished: " + _operation);
        }

        /// <summary>
        /// A cancelled operation is no failure: it is marked as cancelled and traced.
        /// </summary>
        protected void JobOperationCancelExceptionHandler(IJobElement rootNode, ref IJobElement startNodeJobElement, ref bool operationWasCancelled, OperationCanceledException ex)
        {
            operationWasCancelled = true;
            Trace(TraceLevels.Info, "Operation cancelled: " + _operation);
        }

        /// <summary>
        /// Any other exception of an operation is traced with the operation name; the start node
        /// is left as it is.
        /// </summary>
        protected void JobOperationExceptionHandler(IJobElement rootNode, ref IJobElement startNodeJobElement, ref bool operationWasCancelled, Exception ex)
        {
            Trace(ex, "Operation failed: " + _operation);
        }

        private void SetInfo(double progress, string info, ref bool cancel)
        {
            if (_operationInfo != null)
            {
                _operationInfo(progress, info, ref cancel);
            }
        }
    }
}
