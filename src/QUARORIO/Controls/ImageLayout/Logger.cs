/*
 * Routes messages and assertions to System.Diagnostics.Trace; defining TRACE keeps those calls
 * compiled in regardless of build settings.
 */
#define TRACE
using System.Diagnostics;
using System;
namespace QUARORIO.Controls.ImageLayout
{
	public static class Logger
	{
		public static void HandleException(Exception exc)
		{
			// A null exception is ignored, and only the message, not the stack trace, is logged.
			if ((exc != null))
			{
				Trace.TraceError(exc.Message);
			}
		}
		public static void TraceRuntimeInfo(string info)
		{
			Trace.TraceInformation(info);
		}
		public static void TraceRuntimeWarning(string warning)
		{
			Trace.TraceWarning(warning);
		}
		public static void TraceRuntimeError(string error)
		{
			Trace.TraceError(error);
		}
		public static void Assert(bool condition, string message)
		{
			Trace.Assert(condition, message);
		}
		public static void Assert(bool condition)
		{
			Trace.Assert(condition);
		}
	}

}
