using System;

namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// This exception can be catched at client side for checking
    /// whether the execution on the service was cancelled
    /// </summary>
    public class ServiceSideCancelException : ApplicationException
    {
        /// <summary>
        /// Instantiates ServiceSideCancelException
        /// </summary>
        public ServiceSideCancelException()
            : base("Execution cancelled on the server")
        {

        }

    } // end class
}
