/*
 * Starts the application: an optional pause for a debugger, then language and palette setup, then
 * a start check that either shows a hint and quits or lets start-up go on. A named system mutex
 * tells whether another instance is running. If one is, that instance's main window is brought
 * forward, any requests read from the arguments are sent to it over named pipes, and this process
 * exits. Otherwise the exception and assembly-load handlers are hooked, the splash and product
 * check run, and the main form is initialised. Trace listeners move from splash progress to the
 * form's status strip, the message loop runs, and the listeners and the mutex are released when
 * the form closes.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.StartupChecker;
using QUARORIO.CP.NamedPipe;
using QUARORIO.CP.Properties;

namespace QUARORIO.CP
{
	/// <summary>
	/// Holds process-wide state: the two exit flags set by the exception handlers and _system,
	/// which the domain exception handler uses during shutdown.
	/// </summary>
	static class Program
	{
        // The running instance is this program under its own process name (the built exe's name).
        private static readonly String PROCESS_NAME_STR = Process.GetCurrentProcess().ProcessName;
        private const String GUI_MAIN_THREAD_STR = "GUI Main Thread";
        private const String PRODUCT_INFO_IS_NULL_STR = "product info is null";
        /// <summary>
        /// Shared mutex name: whichever process holds this mutex is the running instance, so both
        /// mutex checks in Main must use this same value.
        /// </summary>
        private const String APP_MUTEX_STR = "{F49E7B17-C35C-4927-8001-E119CFA23474}";
        
        /// <summary>
        /// Set to true by the matching exception handler before it reports the error; nothing in
        /// this class resets them.
        /// </summary>
        public static bool _applicationExitRequestByAppDomainExceptionHandler = false;
        public static bool _applicationExitRequestByThreadExceptionHandler = false;
        /// <summary>
        /// Read by OnCurrentDomainUnhandledException to deactivate the system; it is not assigned
        /// in this class, so that call has its own try.
        /// </summary>
        public static CPSystem _system;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Setting this variable to yes, true or 1, in any letter case, stops start-up on a
            // message box so a debugger can attach first.
            String attachNStr = Environment.GetEnvironmentVariable("AttachColorProof");
            if (!String.IsNullOrEmpty(attachNStr))
            {
                attachNStr = attachNStr.ToLower();
                if (attachNStr == "yes" || attachNStr == "true" || attachNStr == "1")
                {
                    MessageBox.Show("Attach to ColorProof process now", 
                                    Localized.Resources.Properties.Resources.General_Title);
                }
            }

            // The language is chosen before the start hint, splash and main form load their
            // localized text.
            Interop.ChooseLngLib.ChooseLanguageClass language = 
                new Interop.ChooseLngLib.ChooseLanguageClass();
            language.SetNewLanguage();

            // Set Current product palett
            global::CPTools.ProductInfo.Boundaries.ProductPalette.Initialize(
                (global::CPTools.ProductInfo.Boundaries.ProductPalettes)Properties.Settings.Default.ColorPalette);

            List<String> requestedNamedPipes;
            // CheckFile reports whether the arguments carry requests to be passed on over named
            // pipes and returns them; a start with such requests goes on even when Check rejects
            // the arguments.
            bool hasToSendNamedPipes = CheckStartedByQUARORIO_Exe.CheckFile(args, out requestedNamedPipes);
            if (!CheckStartedByQUARORIO_Exe.Check(args) && !hasToSendNamedPipes)
            {
                // Neither check passed, so the hint is shown modally and the program ends without
                // starting.
                StartupChecker.StartByQUARORIO_ExeHint startHint = new StartByQUARORIO_ExeHint();
                startHint.ShowDialog();
                return;
            }

            if (hasToSendNamedPipes)
            {
                // Waits up to 500 ms for the instance mutex; failing to get it means another
                // process holds it.
                System.Threading.Mutex mutex = new System.Threading.Mutex(false, APP_MUTEX_STR);
                // When the mutex is acquired, no instance is running: it is released again and
                // start-up continues on the main path, whose window imports the requests once shown.
                if (!mutex.WaitOne(500, false))
                {
                    // Processes are found by this program's process name; the first one with a
                    // main window is restored and brought forward, then every request is sent as
                    // long as any process was found.
                    Process[] procs = Process.GetProcessesByName(PROCESS_NAME_STR);
                    if (procs != null && procs.Length > 0)
                    {
                        for (int i = 0; i < procs.Length; i++)
                        {
                            IntPtr mainWindowHandle = procs[i].MainWindowHandle;
                            if (mainWindowHandle != IntPtr.Zero)
                            {
                                global::BasicTools.NativeOSCalls.ShowWindow(mainWindowHandle, 9);
                                global::BasicTools.NativeOSCalls.SetForegroundWindow(mainWindowHandle);
                                break;
                            }
                        }

                        foreach (String request in requestedNamedPipes)
                        {
                            NamedPipeClient.SendMessage(request);
                        }
                    }

                    // In this case this process never builds its own UI, even when no process of
                    // that name was found.
                    return;
                }

                // Released at once so that, for the run, only the mainMutex acquisition below
                // holds it.
                mutex.ReleaseMutex();
            }

            // Hooked before the second instance check and the splash, so errors from here on are
            // logged and reported.
            AppDomain.CurrentDomain.UnhandledException +=
                OnCurrentDomainUnhandledException;
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnApplicationThreadException);

            Application.SetCompatibleTextRenderingDefault(false);

            // Second single-instance check: a start that finds another instance only brings that
            // instance's window forward and exits.
            System.Threading.Mutex mainMutex = new System.Threading.Mutex(false, APP_MUTEX_STR);
            if (!mainMutex.WaitOne(500, false))
            {
                Process[] procs = Process.GetProcessesByName(PROCESS_NAME_STR);
                if (procs != null && procs.Length > 0)
                {
                    for (int i = 0; i < procs.Length; i++)
                    {
                        IntPtr mainWindowHandle = procs[i].MainWindowHandle;
                        if (mainWindowHandle != IntPtr.Zero)
                        {
                            global::BasicTools.NativeOSCalls.ShowWindow(mainWindowHandle, 9);
                            global::BasicTools.NativeOSCalls.SetForegroundWindow(mainWindowHandle);
                            return;
                        }
                    }
                }

                return;
            }

            CPTypes.ProductInfo.IMainProductInfo pInfo = CPToolsFactory.CreateMainProductInfo();
            ShowSplash(pInfo, args);
            try
            {
                if (!pInfo.BeginFirstCheck())
                    return;
            }
            catch (Exception)
            {
                return;
            }


            System.Threading.Thread.CurrentThread.Name = GUI_MAIN_THREAD_STR;
            // A progress listener with no controls is used during initialisation; once the form
            // exists it is replaced by one bound to the form's status strip.
            BasicTools.Diagnostics.OperationProgressTraceListener operationProgressSplashInitTrace =
              new BasicTools.Diagnostics.OperationProgressTraceListener("OperationProgress");

            Trace.Listeners.Add(operationProgressSplashInitTrace);

            Trace.WriteLine("OperationProgress" + Resources.workflow_activate?.ToString(), Localized.Resources.Properties.Resources.OperationProgress_DeleteFiles);

            if (pInfo == null) throw new NullReferenceException(PRODUCT_INFO_IS_NULL_STR);
            CPTypes.LanguageUtil.SetThreadLanguage();
            SetTraceListeners();

            AppForm appForm = new AppForm();

            // If Init returns false, Main returns before the message loop starts.
            if (!appForm.Init(args, pInfo)) return;

            // The requests of this start reach the window the same way as those of a later start.
            if (hasToSendNamedPipes)
                appForm.Shown += delegate { foreach (String request in requestedNamedPipes) NamedPipeClient.SendMessage(request); };

            // Swaps listeners: the start-up progress listener is removed, and an exception
            // listener and a status-strip progress listener are added for the run; both are
            // removed after Application.Run returns.
            Trace.Listeners.Remove(operationProgressSplashInitTrace);
            BasicTools.Diagnostics.OperationExceptionTraceListener operationExceptionTrace = new BasicTools.Diagnostics.OperationExceptionTraceListener(
                "OperationException");

            Trace.Listeners.Add(operationExceptionTrace);
            BasicTools.Diagnostics.OperationProgressTraceListener operationProgressTrace =
              new BasicTools.Diagnostics.OperationProgressTraceListener(appForm.MainFormStatusStrip,
                                                         appForm.MainFormStatusStripLabel);

            Trace.Listeners.Add(operationProgressTrace);
            // Blocks until the main form closes.
            Application.Run(appForm);

            Trace.Listeners.Remove(operationExceptionTrace);
            Trace.Listeners.Remove(operationProgressTrace);

            CloseTraceListeners();
            // Releasing the mutex lets a later start become the running instance.
            mainMutex.ReleaseMutex();
        }

        /// <summary>
        /// Both handlers are detached first, so an error raised while reporting doesn't re-enter
        /// them. The splash is then closed, the flag set, the exception logged and an error box
        /// shown. Whatever fails in the try, including the cast, the finally block still tries to
        /// deactivate the system and then exit, and it swallows each failure so one failing step
        /// doesn't stop the other.
        /// </summary>
        public static void OnCurrentDomainUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException -=
                                OnCurrentDomainUnhandledException;
                Application.ThreadException -=
                                new System.Threading.ThreadExceptionEventHandler(OnApplicationThreadException);
                Controls.SplashScreen.CloseForm();
                _applicationExitRequestByAppDomainExceptionHandler = true;

                global::BasicTools.Logging.Logging.LogException((Exception)e.ExceptionObject);
                MessageBox.Show(Localized.Resources.Properties.Resources.ErrMsg_UnhandledException, Localized.Resources.Properties.Resources.General_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    _system.DeactivateColorProofSystem();
                }
                catch
                {}
                try
                {
                    Application.Exit();
                }
                catch
                {}
            }
        }

        /// <summary>
        /// Does the same detach, splash close, flag, log and message as the domain handler, but
        /// swallows every failure and neither deactivates nor exits. With both handlers detached,
        /// later thread exceptions no longer reach this method.
        /// </summary>
        public static void OnApplicationThreadException(Object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException -=
                                OnCurrentDomainUnhandledException;
                Application.ThreadException -=
                                new System.Threading.ThreadExceptionEventHandler(OnApplicationThreadException);
                Controls.SplashScreen.CloseForm();
                _applicationExitRequestByThreadExceptionHandler = true;

                global::BasicTools.Logging.Logging.LogException((Exception)e.Exception);
                MessageBox.Show(Localized.Resources.Properties.Resources.ErrMsg_UnhandledException, Localized.Resources.Properties.Resources.General_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch { }
        }

        /// <summary>
        /// Only writes a trace line. An assembly counts as generated when it is an AssemblyBuilder,
        /// is dynamic, or has no file location.
        /// </summary>
        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if(args.LoadedAssembly is System.Reflection.Emit.AssemblyBuilder || 
                args.LoadedAssembly.IsDynamic || 
                String.IsNullOrEmpty(args.LoadedAssembly.Location))
            {
                Trace.WriteLine("Dynamically generated assembly loaded. Caused probably by missing pregenerated XML serializer");
            }
        }

        static void ShowSplash(CPTypes.ProductInfo.IProductInfo pInfo, string[] commandLineArgs)
        {
            // pageID defaults to 0. The first argument starting with "[P]" supplies it from the
            // one character after the prefix, so "[P]2x" gives 2, while a non-digit makes TryParse
            // set 0, and later arguments are ignored.
            int pageID = 0;
            foreach (string arg in commandLineArgs)
            {
                if (arg.StartsWith("[P]"))
                {
                    int.TryParse(arg.Substring(3, 1), out pageID);
                    break;
                }
            }

            Controls.SplashScreen.SetBitmap(pInfo.GetProductSplash(pageID));
            Controls.SplashScreen.SetCopyrightString(pInfo.GetProductCopyrightString(pageID));
            Controls.SplashScreen.ShowSplashScreen();
        }

	    /// <summary>
	    /// Empty; Main calls it after the message loop ends, and calls SetTraceListeners before the
	    /// form is created.
	    /// </summary>
	    static void CloseTraceListeners()
		{
		}

	    static void SetTraceListeners()
		{
		}
	}
}
