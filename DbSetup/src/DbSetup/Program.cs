/*
 * Runs the console setup when any command-line argument is given, otherwise the SetupDialog
 * window; either way an exception becomes exit code -1.
 */
using System;
using System.Windows.Forms;
using DbSetup.Cmd;

namespace DbSetup
{
	internal static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			int iReturn;
			if (args != null && args.Length > 0)
			{
				try
				{
					SetupConsole console = new SetupConsole();
					iReturn = console.Run(args);
				}
				catch (Exception)
				{
					iReturn = -1;
				}
			}
			else
			{
				try
				{
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new SetupDialog());
					iReturn = 0;
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, "");
					iReturn = -1;
				}
			}
			return iReturn;
		}
	}
}
