/*
 * Exception for processing failures whose message either comes from the caller, wraps a managed
 * exception, or is read from a native UnmanagedException pointer.
 */
using System;

using QUARORIO.Snippets;

namespace QUARORIO.PrnService.Driver.Common
{
    public class ProcessingException : ApplicationException
    {
        public ProcessingException(String message, Exception innerManaged)
            : base(message, innerManaged)
        {
        }

        /// <summary>
        /// Message is the native formatted text followed directly by suffix, with no separator
        /// added; inner must point to a live object.
        /// </summary>
        public unsafe ProcessingException(UnmanagedException* inner, String suffix) :
            base($"{new String(inner->GetFormattedMessage())}{suffix}")
        {
            GC.KeepAlive(this);
        }

        public unsafe ProcessingException(UnmanagedException* inner) :
            base(new String(inner->GetFormattedMessage()))
        {
            GC.KeepAlive(this);
        }

        public ProcessingException(String message)
            : base(message)
        {
        }

        public ProcessingException()
        {
        }
    }
}
