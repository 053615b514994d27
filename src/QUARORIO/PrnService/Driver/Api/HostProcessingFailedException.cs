/*
 * Exception type for a failed host processing step, always carrying the fixed message "Host
 * processing failed".
 */
using System;

namespace QUARORIO.PrnService.Driver.Api
{
    public class HostProcessingFailedException : ApplicationException
    {
        public HostProcessingFailedException()
            : base("Host processing failed")
        {
        }
    }
}
