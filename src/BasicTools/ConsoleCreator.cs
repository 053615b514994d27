using System;
using System.IO;
using QUARORIO.Win32.Wrappers;

namespace BasicTools
{
	/// <summary>
	/// Gives a windowed program a console to write diagnostic output to.
	/// </summary>
	public static class ConsoleCreator
	{
		private static readonly object s_lock = new object();

		/// <summary>
		/// On Windows, opens a console window for the process if it has none and points
		/// Console.Out at it; elsewhere the process's standard output is used as it is.
		/// </summary>
		public static void CreateOut()
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return;
			lock (s_lock)
			{
				if (Win32APIKernel32.GetConsoleWindow() != IntPtr.Zero)
					return;
				if (!Win32APIKernel32.AllocConsole())
					return;
				StreamWriter writer = new StreamWriter(Console.OpenStandardOutput());
				writer.AutoFlush = true;
				Console.SetOut(writer);
			}
		}
	}
}
