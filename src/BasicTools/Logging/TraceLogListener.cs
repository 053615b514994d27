/*
 * A TraceListener that sends every Write and WriteLine call to LogFileWriter, passing the thread
 * argument ColorProofProductThread.Any.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BasicTools.Logging
{
	[ComVisible(false)]
	internal class TraceLogListener : TraceListener
	{
		public override void Write(string message)
		{
			LogFileWriter.Write(message, ColorProofProductThread.Any);
		}

		public override void WriteLine(string message)
		{
			LogFileWriter.WriteLine(message, ColorProofProductThread.Any);
		}
	}
}
