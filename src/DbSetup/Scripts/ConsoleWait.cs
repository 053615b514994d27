using System;
using System.IO;

using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Wait until the enter key was pressed.
	/// </summary>
	internal class ConsoleWait : ISriptMethodExecution
	{
		/// <summary>
		/// Wait until the enter key was pressed.
		/// <param name="theScript">The script.</param>
		/// </summary>
		public bool Execute(Script theScript, SetupStatus status)
		{
			// A zero-size stdin stream equals Stream.Null when input is redirected or absent, so a
			// non-interactive run never blocks.
			bool isOutputRedirected = Console.OpenStandardInput(0) == Stream.Null;

			if (!isOutputRedirected)
			{
				Console.Read();
			}

			return true;
		}
	}
}
