/*
 * Exception for state transition errors; it carries only the message passed to
 * ApplicationException.
 */
using System;

namespace QUARORIO.PrnShared.Common.CpAction
{
    class StateTransitionException : ApplicationException
    {
        public StateTransitionException(string message)
            : base(message)
        {
        }
    }
}
