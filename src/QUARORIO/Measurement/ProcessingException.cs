using System;

namespace QUARORIO.Measurement
{
    /// <summary>
    /// A measurement step (printing, reading or converting a chart) failed.
    /// </summary>
    public class ProcessingException : ApplicationException
    {
        public ProcessingException(string message)
            : base(message)
        {
        }
    }
}
