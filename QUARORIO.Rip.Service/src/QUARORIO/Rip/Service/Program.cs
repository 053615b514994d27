using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.ServiceTools;
using QUARORIO.ServiceTools.Remoting;
using QUARORIO.ServiceTools.Standalone;
using QUARORIO.BasicTools;

namespace QUARORIO.Rip.Service
{
	class Program
	{
		//-------------------------------------------------------------------------
		//	Class entry point
		//-------------------------------------------------------------------------
		[STAThread]
        [HandleProcessCorruptedStateExceptions]
		static void Main(string[] inArgs)
		{ 
			// Both handlers are attached before anything else runs, so failures during setup are
			// also logged.
			try
			{
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(OnCurrentDomainUnhandledException);

                Application.ThreadException +=
                    new ThreadExceptionEventHandler(OnApplicationThreadException);

				// Create instance of your remotable class
				IService service = new QuarorioRipService();

				// Create Remoting object that controls the service and handles multiple service invocations
				IServer server = null;

				// Create commandline registrar
				IRegistrar registrar = new ServiceTools.Standalone.Registrar();

				// Run initialization which will register ClientProxies of all possibly used Clients...
				CommandLineArguments args = CommandLineArguments.Process(inArgs, ref registrar);

				// ... after successful Client registration, client invocations can be received
				switch (args.Purpose)
				{
					// The purpose comes from the command line. An unrecognized option leaves
					// server null, so the process exits without serving.
					case CommandLineArguments.StartPurpose.Server:
						server = new StoppableServer(typeof(Program).Namespace, ref service, args);
						break;
					case CommandLineArguments.StartPurpose.Standalone:
						server = new ServiceTools.Standalone.Server(ref service, args);
						break;
					case CommandLineArguments.StartPurpose.Unknown:
						MessageBox.Show(Application.ExecutablePath + " Unrcognized startup option");
						break;
				}

				if (server != null)
				{
					// When AttachRipService is yes, true or 1 in any case, startup pauses on a
					// message box so a debugger can be attached to the printed process id.
					string strAttachToProcess = Environment.GetEnvironmentVariable("AttachRipService");
					if (!string.IsNullOrEmpty(strAttachToProcess))
					{
						strAttachToProcess = strAttachToProcess.ToLower();
						if (strAttachToProcess == "yes" || strAttachToProcess == "true" || strAttachToProcess == "1")
						{
							MessageBox.Show(string.Format("Attach to QUARORIO.Rip.Service process {0} now", Process.GetCurrentProcess().Id), "QUARORIO.Rip.Service");
						}
					}

					// initialize service
					if (!server.SetUp())
					{
						return;
					}

					// enter service loop and serve all validated incoming executions 
					// until server loop is broken
					try
					{
						server.Run();
					}
					finally
					{
						// WrapUp runs even when Run throws, so the service is always stopped on
						// the normal exit path.
						server.WrapUp();
					}
				}
			}
			catch (Exception ex)
			{
				//registering exception
				Logging.LogException(ex);
			}
		}

        /// <summary>
        /// Any unhandled exception on any thread is logged, and then the process is killed even if
        /// logging itself fails.
        /// </summary>
        public static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Logging.LogException((Exception)e.ExceptionObject);
            }
            finally
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Shows the error and lets the user choose. Abort, or an exception thrown before the user
        /// answers, exits the application; Retry and Ignore keep it running.
        /// </summary>
        public static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            DialogResult message = DialogResult.Abort;
            try
            {
                message = MessageBox.Show("application thread exception" + e.Exception.Message + e.Exception.StackTrace, "Application Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);

                Logging.LogException(e.Exception, ColorProofProductThread.CP2013);
            }
            finally
            {
                if (message == DialogResult.Abort) 
                {
                    Application.Exit();
                }
            }
        }
    
	}
}
