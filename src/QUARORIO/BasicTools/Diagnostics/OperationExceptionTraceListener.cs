using System;
using System.Diagnostics;

namespace QUARORIO.BasicTools.Diagnostics
{
    /// <summary>
    /// Writes the failures of long operations into the product log: trace lines starting with
    /// "OperationException" carry the failure text after that prefix.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OperationExceptionTraceListener : TraceListener
    {
        public const string OPERATION_EXCEPTION_PREFIX = "OperationException";

        public OperationExceptionTraceListener(string name) : base(name)
        {
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            if (message == null || !message.StartsWith(OPERATION_EXCEPTION_PREFIX, StringComparison.Ordinal))
            {
                return;
            }

            global::BasicTools.Logging.Logging.LogMessage(OPERATION_EXCEPTION_PREFIX + ": " + message.Substring(OPERATION_EXCEPTION_PREFIX.Length));
        }
    }
}
