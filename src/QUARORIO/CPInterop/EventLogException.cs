/*
 * Wraps an exception raised while calling a delegate, adding the delegate's method name and target
 * text to the inner message and keeping the inner exception as its cause.
 */
using System;
using System.Reflection;

namespace QUARORIO.CPInterop
{
    public class EventLogException : Exception
    {
        public EventLogException(Delegate sink, Exception ex)
            : base(ex.Message + " " + EventLogException.GetMessage(sink), ex)
        {
        }
        private static string GetMessage(System.Delegate sink)
        {
            string message = string.Empty;
            // Any exception thrown while reading the delegate, such as from Target.ToString, is
            // swallowed, and the text built so far is returned.
            try
            {
                if (sink != null && (MethodInfo)null != sink.Method && !string.IsNullOrEmpty(sink.Method.Name))
                {
                    message = " sink: method: " + sink.Method.Name;
                }
                else
                {
                    message = " sink: method: missed";
                }


                // A delegate to a static method has a null Target, so it is reported as "target
                // missed".
                if (sink != null && null != sink.Target)
                {
                    message = message + " sink: target " + sink.Target.ToString();
                }
                else
                {
                    message += " sink: target missed";
                }
            }
            catch (Exception)
            { }
            return message;
        }

    }
}
