using System;

namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// This exception can be catched at client side for checking
    /// whether the execution on the service was finished properly
    /// </summary>
    public class ExecutionFailedException : ApplicationException
    {
        /// <summary>
        /// Instantiates ExecutionFailedException
        /// </summary>
        public ExecutionFailedException()
            : base("Execution failed on the server")
        {

        }

    } // end class
}
