/*
 * Keeps a proof application running from the system tray: it launches that application, starts and
 * stops its background services, ends leftover processes under its install folder and keeps
 * database backups. When the form is first shown it hides itself and reads the application path
 * and database path. The icon animation timer then cycles the tray icon until the application
 * object reports its modules loaded. Once loaded, it applies the product branding and, when the
 * startup action asks for it, launches the application through the same handler the menu uses.
 * Launching goes through SrvStart, then KillAllQUARORIOServiceProcesses, then CreateAutoBackup,
 * then the application start. All process matching works on lower-cased full executable paths
 * collected by GetAllExecutables.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Threading;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes;
using QUARORIO.CPTools.ProductInfo;
using quarorio.Modules;


namespace quarorio
{
    internal partial class PropForm : Form
    {
        /// <summary>
        /// Startup action set in Form1_Shown. StartApp makes the animation tick launch the
        /// application once modules are loaded; Close makes Form1_Shown exit right away.
        /// </summary>
        private enum QuarorioAction
        {
            /// <summary>
            /// Default before Form1_Shown runs; with it the animation tick brands the tray but does
            /// not launch anything.
            /// </summary>
            No = 0,
            Close,
            StartApp
        }
        /// <summary>
        /// Frames cycled by _timer_animatedIcon_Tick while modules load; ApplyStartingInfo shows
        /// the frame at the current index.
        /// </summary>
        static private Icon[] _animatedIcon = new Icon[] 
	    {
		    Properties.Resources.Icon1,
		    Properties.Resources.Icon2,
		    Properties.Resources.Icon3,
		    Properties.Resources.Icon4,
		    Properties.Resources.Icon5,
		    Properties.Resources.Icon6,
		    Properties.Resources.Icon7
        };

        /// <summary>
        /// Index into _animatedIcon; starts at 0, so the loading state opens on the first frame.
        /// </summary>
        private int _currAnimatedIconIndex;
        /// <summary>
        /// Set by the Close menu path or by any close the user did not start; while it is false,
        /// Form1_FormClosing cancels the close and only hides the form.
        /// </summary>
        private bool _exit;
        /// <summary>
        /// Counts launch requests made while modules are still loading; AppStart resets it to 0.
        /// </summary>
        private int _impatienceCounter;
        /// <summary>
        /// Read by _timer_animatedIcon_Tick to decide whether to auto-launch after loading.
        /// </summary>
        private QuarorioAction _formAction;
        /// <summary>
        /// Source of module loading state, product info, database access and the actual application
        /// start; assigned only by the internal constructor.
        /// </summary>
        private readonly BraraNexProofApplication _braraNexProofApplication;

        /// <summary>
        /// Tray texts picked by ApplyProductInfo from the product id; the chosen text also feeds
        /// the launch menu item, the window title and balloon captions.
        /// </summary>
        private const string COLORPROOF_APP_STR = "QUARORIO ColorProof 5";
        private const string COLORPROOF_APP_UNKNOWN = "ColorProof 5";
        private const string DOTPROOF_APP_STR = "QUARORIO DotProof 5";
        private const string FLEXOPROOF_APP_STR = "QUARORIO FlexoProof 5";
        private const string PRIMOJET_APP_STR = "TALVOTO Primojet";
        private const string HP_APP_STR = "HP SmartStream Color Manager Proof Module";
        /// <summary>
        /// Used with "Proof" to recognise application windows by title; CP_STR is additionally
        /// matched against the process name in closeToolStripMenuItem_Click.
        /// </summary>
        private const string QUARORIO_STR = "QUARORIO";
        private const string CP_STR = "ColorProof";
        /// <summary>
        /// Inserted between the database name and the timestamp in automatic backup names.
        /// GetAutoBackupFilePaths matches on database name plus this marker, so manual backups,
        /// which lack it, are never counted by ShouldCreateNewBackup or pruned.
        /// </summary>
        private const string AutoBackupFilePathPart = "_AutoBackup_";
        /// <summary>
        /// File name handed to the about box's module check.
        /// </summary>
        private const string ABOUT_XML_STR = "aboutCP05.xml";
        private const string LOW_VERSION_STR = "0.0.0.0";

        /// <summary>
        /// Keys are lower-case file names because GetAllExecutables lower-cases every path. A null
        /// service name means the process is killed without a standby check.
        /// KillAllQUARORIOServiceProcesses ends only executables listed here.
        /// </summary>
        private static readonly Dictionary<string, string> s_serviceForProcess = new Dictionary<string, string>
        {
            { "quarorio.rip.manualnormalizer.exe", "QUARORIO.Rip.ManualNormalizer" },
            { "quarorio.rip.manualrip.exe", "QUARORIO.Rip.ManualRip" },
            { "quarorio.rip.service.exe", "QUARORIO.Rip.Service" },
            { "jobticket05.exe", "JobTicket05" },
            { "workflow.exe", "QUARORIO.Workflow.Service" },
            { "filegetparamcache.exe", "QUARORIO.FileGetParamCache.Service" },
            { "compdf2pixelservercp05.exe", null },
            { "quarorio.cutting.reader.service.exe", "QUARORIO.Cutting.Reader.Service" },
            { "quarorio.prnservice.exe", "QUARORIO.PrnService" }
        };

        /// <summary>
        /// P/Invoke helpers that read a process's full image path while asking only for limited
        /// query rights, which Windows grants for more processes than the access Process.MainModule
        /// needs.
        /// </summary>
        private static class NativeMethods
        {
            private enum ProcessAccessFlags : uint
            {
                /// <summary>
                /// Windows value of the limited-information query right.
                /// </summary>
                PROCESS_QUERY_LIMITED_INFORMATION = (0x00001000)
            }

            /// <summary>
            /// Fills lpExeName with the image path; size goes in as the buffer capacity in
            /// characters and comes back as the length written. Flag 0 requests the Win32 path
            /// form.
            /// </summary>
            [DllImport("kernel32.dll")]
            static extern bool QueryFullProcessImageName(
                 [In] IntPtr hprocess,
                 [In] int dwFlags,
                 [Out] System.Text.StringBuilder lpExeName,
                 ref int size
            );

            /// <summary>
            /// Returns IntPtr.Zero when the process cannot be opened with the requested rights.
            /// </summary>
            [DllImport("kernel32.dll")]
            static extern IntPtr OpenProcess(
             ProcessAccessFlags dwDesiredAccess,
             [MarshalAs(UnmanagedType.Bool)] bool bInheritHandle,
             int dwProcessId
            );

            /// <summary>
            /// Releases handles obtained from OpenProcess.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            static extern bool CloseHandle(IntPtr hHandle);

            /// <summary>
            /// Opens the process, copies its path into a 1024-character buffer and closes the
            /// handle in the finally block, so the handle is released on the return path too. When
            /// opening or querying fails it throws Win32Exception; GetAllExecutables swallows that,
            /// so such a process is simply left out of the snapshot.
            /// </summary>
            public static string GetExecutablePathAboveVista(Int32 ProcessId)
            {
                var buffer = new StringBuilder(1024);
                IntPtr hprocess = OpenProcess(ProcessAccessFlags.PROCESS_QUERY_LIMITED_INFORMATION,
                  false, ProcessId);
                if (hprocess != IntPtr.Zero)
                {
                    try
                    {
                        // Capacity is in characters, matching what QueryFullProcessImageName
                        // expects; the call overwrites size with the written length.
                        int size = buffer.Capacity;
                        if (QueryFullProcessImageName(hprocess, 0, buffer, ref size))
                        {
                            return buffer.ToString();
                        }
                    }
                    finally
                    {
                        CloseHandle(hprocess);
                    }
                }
                // Reached when OpenProcess returned no handle or the query returned false.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Pool service wrapper. Its Started flag drives menu enablement, the status label, and the
        /// stop and restart paths.
        /// </summary>
        private readonly QUARORIOPoolExe _quarorioPoolExe = new QUARORIOPoolExe();
        /// <summary>
        /// Started by SrvStart before the pool service.
        /// </summary>
        private readonly QUARORIOPrinterDiscoveryService _quarorioPrinterDiscoveryService = new QUARORIOPrinterDiscoveryService();
        private IContainer components;
        private NotifyIcon _notify;
        private ContextMenuStrip _menu;
        private ToolStripMenuItem startBraraNexProof06ToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem showToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private Label label1;
        private TextBox _textBoxApp;
        private Label label2;
        private TextBox _textBoxDatabase;
        private Button _buttonClose;
        private OpenFileDialog _dlg;
        private Label label3;
        private Label _srvStatus;
        /// <summary>
        /// Status poll: 500 ms interval, and _timer_Tick re-arms it only while the form is visible.
        /// </summary>
        private System.Windows.Forms.Timer _timer;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem startMonitorAutomaticalyToolStripMenuItem;
        private ToolStripMenuItem serviceToolStripMenuItem;
        private ToolStripMenuItem startToolStripMenuItem;
        private ToolStripMenuItem stopToolStripMenuItem;
        private ToolStripMenuItem restartToolStripMenuItem;
        private ToolStripMenuItem _serviceMonitorMenuItem;
        /// <summary>
        /// Enabled at design time with a 130 ms interval, so the tray animation runs from
        /// construction until modules load or an error stops it.
        /// </summary>
        private System.Windows.Forms.Timer _timer_animatedIcon;
        private ToolStripMenuItem databseToolStripMenuItem;
        private ToolStripMenuItem performBackupToolStripMenuItem;
        private ToolStripMenuItem versionInfoToolstripMenuItem;
        private ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// Sets the thread language and runs the namer, but does not call InitializeComponent, so
        /// no controls are built and _braraNexProofApplication stays null.
        /// </summary>
        public PropForm()
        {
            LanguageUtil.SetThreadLanguage();
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// constructor
        /// </summary>
        internal PropForm(BraraNexProofApplication theBraraNexProofApplication)
        {
            // Runs before InitializeComponent, so any thread culture it sets is already in effect
            // when ApplyResources loads the localized control texts.
            LanguageUtil.SetThreadLanguage();
            InitializeComponent();
            _braraNexProofApplication = theBraraNexProofApplication;
            // Runs after InitializeComponent so that the controls it is applied to already exist.
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }
        
        /// <summary>
        /// Refuses to exit while an application window is open. That means a process whose title
        /// contains QUARORIO_STR and "Proof" and whose name contains CP_STR, or one whose title
        /// contains PRIMOJET_APP_STR and whose main module major version is 5 or higher. Otherwise
        /// it stops services, ends processes under the application folder and exits.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Process p in Process.GetProcesses())
            {
                // Reading MainModule can throw for processes this user cannot inspect; the empty
                // catch skips those processes.
                try
                {
                    if ((p.MainWindowTitle.Contains(QUARORIO_STR) && p.MainWindowTitle.Contains("Proof") && p.ProcessName.Contains(CP_STR))
                        || (p.MainWindowTitle.Contains(PRIMOJET_APP_STR) && p.MainModule.FileVersionInfo.FileMajorPart >= 5)
                        )
                    {
                        // Returning here leaves services and processes untouched.
                        MessageBox.Show(this, string.Format(Properties.Resources.CloseCP, p.ProcessName), QUARORIO_STR);
                        return;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Ends listed service processes and stops the pool before anything else is killed.
            SrvStop();

            // Application.Exit raises FormClosing; with _exit true that handler lets the form
            // close instead of cancelling and hiding it.
            _exit = true;
            // Blocks the UI thread for three seconds between stopping the services and killing
            // whatever still runs under the application folder.
            Thread.Sleep(3000);
            try
            {
                // Any exception from KillProcesses is ignored so that Application.Exit is still
                // reached.
                KillProcesses();
            }
            catch (Exception)
            {
            }
            Application.Exit();
        }

        /// <summary>
        /// The designer sets Opacity to 0, so the first show is invisible. Here the form is hidden
        /// and opacity restored so a later Show displays it normally. Height is fixed and width may
        /// range from the design width up to twice the primary screen's working-area width.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            Visible = false;
            Opacity = 1;
            MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width *2, Height);
            MinimumSize = new Size(Width, Height);

            try
            {
                // Puts the tray into its loading look and removes the context menu;
                // ApplyProductInfo restores the menu once modules are loaded.
                ApplyStartingInfo();
                // Reads value Application under HKLM SOFTWARE\QUARORIO\System, or empty when it is
                // missing. An empty path disables launching in RefreshMenu and makes AppStart
                // return false.
                _textBoxApp.Text = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringLocalMachine("SOFTWARE\\QUARORIO\\System", "Application", string.Empty);
                _textBoxDatabase.Text = new QUARORIOConnectString().DatabasePath;
                _srvStatus.Text = Properties.Resources.PropForm_SystemMonitor_ServiceState_Unknown;
                RefreshMenu();
                // Tells _timer_animatedIcon_Tick to launch the application as soon as modules
                // finish loading.
                _formAction = QuarorioAction.StartApp;
                // Hides the Service submenu (start, stop, restart) from the tray menu.
                serviceToolStripMenuItem.Visible = false;
            }
            catch (SEHException)
            {
                // An SEHException anywhere in the setup above shows the LicNotFound message and
                // sets the Close action, which exits below.
                MessageBox.Show(Properties.Resources.LicNotFound);
                InitializeComponent();
                _formAction = QuarorioAction.Close;
            }

            // Application.Exit raises FormClosing with a non-user reason, which sets _exit, so the
            // form really closes.
            if (_formAction == QuarorioAction.Close)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// A close the user did not start (Application.Exit, shutdown) sets _exit and lets the form
        /// close; a user close only hides it. Before that, services are stopped whenever any window
        /// title contains QUARORIO_STR and "Proof". That includes a user close which is then
        /// cancelled.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                _exit = true;

            bool itsQuarorioWindow = false;
            foreach (Process process in Process.GetProcesses())
            {
                if (process.MainWindowTitle.Contains(QUARORIO_STR) && process.MainWindowTitle.Contains("Proof"))
                {
                    itsQuarorioWindow = true;
                    break;
                }
            }
            if (itsQuarorioWindow)
            {
                SrvStop();
            }

            if (_exit)
                return;

            // Cancelling keeps the tray process alive; the form can be reopened from the Show menu
            // item.
            Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Starts the status poll. _timer_Tick re-arms itself only while the form is visible, so
        /// polling ends when the form is hidden.
        /// </summary>
        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _timer.Start();
            Visible = true;
        }

        /// <summary>
        /// Only hides the form; the tray program and its services keep running.
        /// </summary>
        private void _buttonClose_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        /// <summary>
        /// Also called by a tray double-click and by the animation tick's auto-launch. If modules
        /// are loaded and not loading, it calls AppStart. If they are neither loading nor loaded,
        /// it does nothing. While they are loading, it shows a hint balloon instead.
        /// </summary>
        public void startBraraNexProof06ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_braraNexProofApplication.ModulesLoading == false)
            {
                try
                {
                    if (_braraNexProofApplication.ModulesLoaded)
                    {
                        AppStart();
                    }
                }
                catch (Exception ex)
                {
                    // A launch failure shows the message as an error balloon, stops the animation
                    // and applies the product branding, which also restores the tray menu.
                    string msg = ex.Message;
                    _notify.ShowBalloonTip(1000, Properties.Resources.ApplicationNameForDialogs, msg, ToolTipIcon.Error);
                    _timer_animatedIcon.Stop();
                    ApplyProductInfo();
                }

                // Returns so that the loading hint below is shown only while modules are loading.
                return;
            }

            // if module is in loading process
            string balloonTipText = Properties.Resources.LOADINGHINT;
            // The counter is incremented after the balloon. The first request sees 0 and gets the
            // generic hint; the second sees 1 and gets the name of the module currently loading,
            // if there is one.
            if (_impatienceCounter > 0)
            {
                // show name of curretn loading process to give feedback
                IGMGModule module = _braraNexProofApplication.GetCurrentLoadingModule();
                if (module != null)
                {
                    balloonTipText = string.Format(Properties.Resources.LOADINGHINT2, module.ServiceName);
                }
            }
            _notify.ShowBalloonTip(1000, Properties.Resources.ApplicationNameForDialogs, balloonTipText, ToolTipIcon.Info);
            _impatienceCounter++;
        }

        /// <summary>
        /// One-shot poll. It stops the timer, sets the label to Running or Stopped from the pool's
        /// Started flag, and restarts the timer only while the form is visible.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();

            string newStatus = Properties.Resources.PropForm_SystemMonitor_ServiceState_Unknown;
            if (_quarorioPoolExe != null)
            {
                if (_quarorioPoolExe.Started)
                {
                    newStatus = Properties.Resources.PropForm_SystemMonitor_ServiceState_Running;
                }
                else
                {
                    newStatus = Properties.Resources.PropForm_SystemMonitor_ServiceState_Stopped;
                }
            }

            _srvStatus.Text = newStatus;

            if (Visible)
            {
                _timer.Start();
            }
        }
       
        /// <summary>
        /// A double-click on the tray icon behaves like the launch menu item, including the loading
        /// hint.
        /// </summary>
        private void _notify_DoubleClick(object sender, EventArgs e)
        {
            startBraraNexProof06ToolStripMenuItem_Click(sender, e);
        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SrvStart();
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SrvStop();
        }

        /// <summary>
        /// When the pool is running, ends the listed service processes even if the main application
        /// runs, then stops the pool. In both cases it starts the pool again. Unlike SrvStart, it
        /// does not refresh the exchange database or start printer discovery.
        /// </summary>
        private void restartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_quarorioPoolExe.Started)
            {
                KillAllQUARORIOServiceProcesses(true);
                _quarorioPoolExe.Stop();
            }
            _quarorioPoolExe.Start();
        }

        /// <summary>
        /// Recomputes menu enablement each time the tray menu opens, because the pool state and
        /// database loading state change outside the menu.
        /// </summary>
        private void _menu_Opened(object sender, EventArgs e)
        {
            RefreshMenu();
        }

        /// <summary>
        /// Opens the modal service monitor only while the pool runs and the database is not
        /// loading; otherwise the click does nothing.
        /// </summary>
        private void OnServiceMonitorSelect(object sender, EventArgs e)
        {
            if (_quarorioPoolExe.Started && !_braraNexProofApplication.GMGDBConnect.IsLoading)
            {
                var monitor = new ServiceMonitor(_quarorioPoolExe);
                monitor.ShowDialog();
            }
        }

        /// <summary>
        /// The launch item is enabled only when both paths are non-empty and the application file
        /// exists. With the pool running, Start is disabled and Stop, Restart and Backup are
        /// enabled. With the pool stopped, Backup is enabled only while the database is not
        /// loading.
        /// </summary>
        private void RefreshMenu()
        {
            if ((_textBoxApp.Text == string.Empty) || (_textBoxDatabase.Text == string.Empty))
            {
                startBraraNexProof06ToolStripMenuItem.Enabled = false;
            }
            else if (!File.Exists(_textBoxApp.Text))
            {
                startBraraNexProof06ToolStripMenuItem.Enabled = false;
            }
            else
            {
                startBraraNexProof06ToolStripMenuItem.Enabled = true;
            }

            if (_quarorioPoolExe.Started)
            {
                startToolStripMenuItem.Enabled = false;
                stopToolStripMenuItem.Enabled = true;
                restartToolStripMenuItem.Enabled = true;
                performBackupToolStripMenuItem.Enabled = true;
            }
            else
            {
                startToolStripMenuItem.Enabled = true;
                stopToolStripMenuItem.Enabled = false;
                restartToolStripMenuItem.Enabled = false;
                performBackupToolStripMenuItem.Enabled = !_braraNexProofApplication.GMGDBConnect.IsLoading;
            }
        }

        /// <summary>
        /// Starts printer discovery if needed. When the DbService setting is on, it stops a running
        /// pool, rebuilds the exchange database copy under a progress form and writes the service
        /// info file. It then starts the pool if it is not running and reports whether it now runs.
        /// With DbService on, a running pool is therefore always restarted.
        /// </summary>
        private bool SrvStart()
        {
            if (!_quarorioPrinterDiscoveryService.Started)
            {
                _quarorioPrinterDiscoveryService.Start();
            }

            if (quarorio.Properties.Settings.Default.DbService)
            {
                // stop server before change the exchange database
                if (_quarorioPoolExe.Started)
                {
                    // Short pause before stopping the pool; the exchange database is replaced only
                    // while the pool is down.
                    System.Threading.Thread.Sleep(200);
                    _quarorioPoolExe.Stop();
                }
                using (ProgressForm progressForm = new ProgressForm())
                {
                    // update the exchange database 
                    string prelatedCopyMessages = string.Empty;
                    // Size limit passed straight to MakeDBCleanCopy; its unit is whatever that
                    // method expects.
                    double exchangeDbSizeLimit = quarorio.Properties.Settings.Default.DbExchangeSize;

                    // Fills prelatedCopyMessages by ref; the following call writes those messages
                    // into the service info file.
                    _braraNexProofApplication.GMGDBConnect.IDBConnectLoader.MakeDBCleanCopy(ref prelatedCopyMessages, progressForm, exchangeDbSizeLimit);

                    // create service info file with current application level info
                    _braraNexProofApplication.GMGDBConnect.IDBConnectLoader.WriteServiceDbInfo(prelatedCopyMessages);
                }
            }


            if (!_quarorioPoolExe.Started)
            {
                _quarorioPoolExe.Start();
            }

            // A false result stops AppStart before any process is killed or the application is
            // started.
            return _quarorioPoolExe.Started;
        }

        /// <summary>
        /// Does nothing when the pool is not started. Otherwise it ends listed service processes
        /// regardless of the main application, then stops the pool.
        /// </summary>
        private void SrvStop()
        {
            if (_quarorioPoolExe.Started)
            {
                KillAllQUARORIOServiceProcesses(true);
                _quarorioPoolExe.Stop();
            }
        }

        /// <summary>
        /// Start QUARORIO Colorproof on localhost
        /// </summary>
        private bool AppStart()
        {
            // Resets the counter so the next loading period starts again with the generic hint.
            _impatienceCounter = 0;

            // This also guards KillAllQUARORIOServiceProcesses, which reads the directory of this
            // path.
            if (_textBoxApp.Text == string.Empty)
            {
                return false;
            }

            // The launch handler discards this return value; failures surface only through the
            // status and menu state.
            if (!SrvStart())
            {
                return false;
            }

            // False means the application executable already runs from the application folder.
            // AppStart then returns without a backup or a second start, leaving the running
            // services and processes alone.
            if (!KillAllQUARORIOServiceProcesses())
            {
                return true;
            }

            // dirStr is used only by the Win32 error handler. For example, C:\App\colorProof.exe
            // gives C:\App plus a trailing backslash, which is appended when missing.
            FileInfo fi = new FileInfo(_textBoxApp.Text);
            string dirStr = fi.DirectoryName;
            if (!dirStr.EndsWith("\\"))
            {
                dirStr += "\\";
            }
            // Runs before the start; it catches and logs its own failures, so a backup problem
            // never blocks the launch.
            CreateAutoBackup();

            try
            {
                // The product id from the info library is passed along with the executable path.
                _braraNexProofApplication.Start(_textBoxApp.Text, _braraNexProofApplication.QUARORIOInflib.ProductID);
            }
            catch (Win32Exception w32Exc)
            {
                // The handler reports the Win32 failure and may open this form through
                // showToolStripMenuItem_Click.
                Win32ExceptionHandler win32ExceptionHandler = new Win32ExceptionHandler(this);

                win32ExceptionHandler.OpenPropertyMenu += showToolStripMenuItem_Click;
                win32ExceptionHandler.Handle(w32Exc, "colorProof.exe", dirStr);

            }
            catch (Exception exc)
            {
                string msg = string.Format(Properties.Resources.ERRORSTARTINGAPPLICATION, "colorProof.exe", exc.Message);
                MessageBox.Show(this, msg, Properties.Resources.ERRORMESSAGEBOXCAPTION, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // True even when the start threw, since the error has already been reported to the
            // user.
            return true;
        }

        /// <summary>
        /// Exclusion list for KillProcesses: null or empty paths and three helper executables are
        /// spared. The suffixes are lower case because GetAllExecutables lower-cases every path.
        /// </summary>
        private bool IsTask2BeKilled(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            if (filePath.EndsWith("cp_spotcoloreditor.exe"))
            {
                return false;
            }

            if (filePath.EndsWith("mxprofileeditor.exe"))
            {
                return false;
            }

            if (filePath.EndsWith("webservice.service.exe"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Kills every process whose lower-cased path contains the lower-cased application folder,
        /// except the paths IsTask2BeKilled spares and this tray program itself. Matching is by
        /// path because several products ship executables with the same names.
        /// </summary>
        private void KillProcesses()
        {
            string BraraNexProofActualFolder = Path.GetDirectoryName(_textBoxApp.Text).ToLower();

            // cause dotproof has many applications with same names, we kill regarding path, not the name
            Dictionary<Process, string> processes = GetAllExecutables();
            foreach (var item in processes)
            {
                try
                {
                    string itemPath = item.Value;
                    bool processUnderBraraNexProofActualFolder = (itemPath.Contains(BraraNexProofActualFolder));
                    if (processUnderBraraNexProofActualFolder && IsTask2BeKilled(itemPath))
                    {
                        // Keeps this tray program, and its debugging host, alive while everything
                        // else under the folder is ended.
                        if (!itemPath.Contains(@"quarorio.exe") && !itemPath.Contains(@"quarorio.vshost.exe"))
                        {
                            // Each kill sits in its own try, so a process that already exited or
                            // refuses access does not stop the loop.
                            item.Key.Kill();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// On Windows major version 6 and later it uses the limited-rights native query; older
        /// systems read Process.MainModule. Either path can throw, and GetAllExecutables handles
        /// that.
        /// </summary>
        static string GetExecutablePath(Process Process)
        {
            if (Environment.OSVersion.Version.Major >= 6)
            {
                return NativeMethods.GetExecutablePathAboveVista(Process.Id);
            }
            return Process.MainModule.FileName;
        }

        /// <summary>
        /// Unless ignoreColorProofProcess is set, finding colorproof.exe in the application folder
        /// or below returns false before anything is killed. Otherwise it ends each process below
        /// that folder whose file name is a key of s_serviceForProcess and is not reported in
        /// standby, then returns true. Here folder matching uses StartsWith on the directory,
        /// unlike the substring match in KillProcesses.
        /// </summary>
        private bool KillAllQUARORIOServiceProcesses(bool ignoreColorProofProcess = false)
        {
            string BraraNexProofActualFolder = Path.GetDirectoryName(_textBoxApp.Text).ToLower();
            // Lower-cased to compare with the lower-cased paths from GetAllExecutables.
            string colorProofExeName = "colorProof.exe".ToLower();

            // cause dotproof has many applications with same names, we kill regarding path, not the name
            Dictionary<Process, string> processes = GetAllExecutables();

            //if colorproof process is not to be ignored, check for its prescence first , and if his present , then return 
            if (!ignoreColorProofProcess)
            {
                foreach (var runingProcessPath in processes.Values)
                {
                    try
                    {
                        // Each path is checked in its own try, because Path methods throw on
                        // malformed paths; such entries are skipped.
                        if (Path.GetDirectoryName(runingProcessPath).StartsWith(BraraNexProofActualFolder) && Path.GetFileName(runingProcessPath) == colorProofExeName)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            //now check each running process and check if its equal,
            //then kill accoridng
            foreach (var processPair in processes)
            {
                try
                {
                    var processFilePath = processPair.Value;
                    bool processUnderBraraNexProofActualFolder = Path.GetDirectoryName(processFilePath).StartsWith(BraraNexProofActualFolder);

                    if (processUnderBraraNexProofActualFolder)
                    {
                        var fileName = Path.GetFileName(processFilePath);
                        string serviceName;
                        // File names that are not listed are left running.
                        if (s_serviceForProcess.TryGetValue(fileName, out serviceName))
                        {
                            bool inStandby1 = false;
                            try
                            {
                                if (!string.IsNullOrEmpty(serviceName))
                                {
                                    // Asks the service whether this process id is in standby,
                                    // passing 2000 as the wait. A failed query leaves inStandby1
                                    // false, so that process is killed.
                                    inStandby1 = QUARORIO.ServiceTools.Remoting.ServerMonitor.IsProcessInStandby(serviceName, processPair.Key.Id, 2000);
                                }
                            }
                            catch (Exception)
                            {
                            }

                            if (inStandby1 == false)
                            {
                                processPair.Key.Kill();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // True also when nothing matched or every kill failed.
            return true;
        }

        /// <summary>
        /// Snapshot of all processes whose path can be read, each mapped to its lower-cased full
        /// path. Processes that throw (access denied, already exited) or return an empty path are
        /// left out.
        /// </summary>
        private static Dictionary<Process, string> GetAllExecutables()
        {
            Process[] processes = Process.GetProcesses();
            var processNames = new Dictionary<Process, string>();

            foreach (Process p in processes)
            {
                try
                {
                    string processFilePath = GetExecutablePath(p);

                    if (!String.IsNullOrEmpty(processFilePath))
                    {
                        string processPath = processFilePath.ToLower();
                        processNames.Add(p, processPath);
                    }
                }
                catch (Win32Exception)
                {
                }
                catch (Exception)
                {
                }
            }
            return processNames;
        }

        /// <summary>
        /// Loading look: "starting" tooltip, the current animation frame, and no context menu, so
        /// right-clicking offers nothing until ApplyProductInfo runs.
        /// </summary>
        private void ApplyStartingInfo()
        {
                _notify.Text = Properties.Resources.STARTING;
                _notify.Icon = _animatedIcon[_currAnimatedIconIndex];
                _notify.ContextMenuStrip = null;
        }

        /// <summary>
        /// Maps the product id to a tray text, tray icon and launch-item image: 2, 3, 6 or 8 (same
        /// branch), 7, and everything else. It restores the context menu and builds the launch item
        /// text and window title from the chosen tray text.
        /// </summary>
        private void ApplyProductInfo()
        {
            int productID = 0;

            productID = this._braraNexProofApplication.QUARORIOInflib.ProductID;

            this._notify.ContextMenuStrip = _menu;
            switch (productID)
            {
                case 2: //Flexo
                    this._notify.Text = FLEXOPROOF_APP_STR;
                    this._notify.Icon = Properties.Resources.FlexoProofIcon;
                    this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.quarorio_icon_FlexoProof_32px;
                    break;
                case 3://Dot
                    this._notify.Text = DOTPROOF_APP_STR;
                    this._notify.Icon = Properties.Resources.DotProofIcon;
                    this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.quarorio_icon_DotProof_32px;
                    break;
                case 6://Primojet
                case 8:
                    this._notify.Text = PRIMOJET_APP_STR;
                    this._notify.Icon = Properties.Resources.DOT;
                    this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.DOT.ToBitmap();
                    break;
                case 7://HP
                    this._notify.Text = HP_APP_STR;
                    this._notify.Icon = Properties.Resources.ColorProofIcon;
                    this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.quarorio_icon_ColorProof_32px;
                    break;
                // Unknown ids use the default branch. It first tries Product\ColorProof.ico under
                // the program's base directory with the short name; if that icon cannot be loaded,
                // it falls back to the built-in icon and the full name.
                default:
                    this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.quarorio_icon_ColorProof_32px;
                    try
                    {
                        // AppDomain.BaseDirectory ends with a separator, so plain concatenation
                        // yields a valid path.
                        this._notify.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "Product\\ColorProof.ico");
                        this._notify.Text = COLORPROOF_APP_UNKNOWN;
                    }
                    catch (Exception)
                    {
                        this._notify.Icon = Properties.Resources.ColorProofIcon;
                        this._notify.Text = COLORPROOF_APP_STR;
                    }
                    break;
            }
            // Runs after the switch because every branch, including the fallback, has set
            // _notify.Text by now.
            this.startBraraNexProof06ToolStripMenuItem.Text = string.Format(quarorio.Properties.Resources.Start_App, this._notify.Text);
            this.Text = String.Format(Properties.Resources.App_System_Monitor, this._notify.Text);
            return;
        }

        /// <summary>
        /// Runs every 130 ms. It advances the frame, wrapping modulo the frame count, so with seven
        /// frames index 6 becomes 0. Once modules are loaded it brands the tray, shows a balloon,
        /// stops itself and auto-launches when _formAction is StartApp.
        /// </summary>
        private void _timer_animatedIcon_Tick(object sender, EventArgs e)
        {
            _currAnimatedIconIndex = (_currAnimatedIconIndex + 1) % _animatedIcon.Length;
            this._notify.Icon = _animatedIcon[_currAnimatedIconIndex];

            try
            {
                if (_braraNexProofApplication.ModulesLoaded == true)
                {
                    ApplyProductInfo();
                    string balloonText = String.Format(Properties.Resources.BALLLOONTEXT, this._notify.Text);
                    _notify.ShowBalloonTip(500, this._notify.Text, balloonText, ToolTipIcon.Info);
                    // Stopping here makes the branding and auto-launch happen only once.
                    _timer_animatedIcon.Stop();

                    if (_formAction == QuarorioAction.StartApp)
                    {
                        // Goes through the menu handler, so its loading check and error balloon
                        // also cover the auto-launch.
                        this.startBraraNexProof06ToolStripMenuItem_Click(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while checking modules or branding stops the animation and still
                // applies the branding, so the tray menu comes back.
                string msg = ex.Message;
                _notify.ShowBalloonTip(1000, Properties.Resources.ApplicationNameForDialogs, msg, ToolTipIcon.Error);
                _timer_animatedIcon.Stop();
                ApplyProductInfo();
            }
        }

        /// <summary>
        /// Manual backup failures are logged and shown; automatic backup failures are only logged.
        /// </summary>
        private void performBackupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateManualBackup();
            }
            catch (Exception ex)
            {
                BasicTools.Logging.Logging.LogException(ex);
                MessageBox.Show(this, Properties.Resources.ColorProofStartup_DatabaseBackupFailed, Properties.Resources.ERRORMESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a new automatic backup only when none exists or the newest one is more than 24
        /// hours old, then prunes the set to five. The name is the database name, the marker,
        /// year_month_day_hour_minute_second, '#', the database version and the extension dbb.
        /// </summary>
        private void CreateAutoBackup()
        {
            try
            {
                ConnectionStringBase connection = new QUARORIOConnectString();
                string dbFile = connection.DatabasePath;
                string dbFolder = Path.GetDirectoryName(dbFile);
                string dbName = Path.GetFileNameWithoutExtension(dbFile);
                List<string> availableDbBackupFilePaths = GetAutoBackupFilePaths(dbFolder, dbName);

                if (ShouldCreateNewBackup(availableDbBackupFilePaths))
                {
                    DateTime now = DateTime.Now;
                    string version = _braraNexProofApplication.GMGDBConnect.IDBConnectLoader.ReadDbVersion().ToString();
                    // Format slots: {7} database name, {9} marker, {0}-{5} the timestamp parts
                    // with two-digit padding from month on, {6} version, {8} extension.
                    string backupFile = Path.Combine(dbFolder, string.Format("{7}{9}{0}_{1:00}_{2:00}_{3:00}_{4:00}_{5:00}#{6}.{8}",
                    now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, version, dbName, "dbb", AutoBackupFilePathPart));
                    // The path is passed by ref, so the backup call can change it.
                    DbConnectionPoolManager.GetMaintenance(connection).BackupDatabase(ref backupFile);
                    // Pruning runs only after a successful backup, because an exception skips to
                    // the catch.
                    DeleteBackupsIfMoreThenFiveExists(dbFolder, dbName);
                }
            }
            catch (Exception ex)
            {
                BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Same naming as the automatic backup but without the marker, so these files are never
        /// counted by ShouldCreateNewBackup or deleted by pruning. Exceptions propagate to the menu
        /// handler.
        /// </summary>
        private void CreateManualBackup()
        {
            ConnectionStringBase connection = new QUARORIOConnectString();
            string dbFile = connection.DatabasePath;
            string dbFolder = Path.GetDirectoryName(dbFile);
            string dbName = Path.GetFileNameWithoutExtension(dbFile);
            DateTime now = DateTime.Now;
            string version = _braraNexProofApplication.GMGDBConnect.IDBConnectLoader.ReadDbVersion().ToString();
            string backupFile = Path.Combine(dbFolder, string.Format("{7}{0}_{1:00}_{2:00}_{3:00}_{4:00}_{5:00}#{6}.{8}",
                            now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, version, dbName, "dbb"));
            DbConnectionPoolManager.GetMaintenance(connection).BackupDatabase(ref backupFile);
        }

        /// <summary>
        /// Empty list means a backup is due. Otherwise it compares against the newest backup:
        /// written 25 hours ago gives 25 &gt; 24 and a new backup; 23 hours ago gives none.
        /// </summary>
        private bool ShouldCreateNewBackup(List<string> dbBackupFilePaths)
        {
            if (dbBackupFilePaths.Count == 0)
            {
                return true;
            }

            DateTime leastOldWriteTimeFromAllFiles = GetLeastOldWriteTimeFromAllBackupFiles(dbBackupFilePaths);

            if ((DateTime.Now - leastOldWriteTimeFromAllFiles).TotalHours > 24)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the latest LastWriteTime among the files, starting from DateTime.MinValue, which
        /// is also the result for an empty sequence.
        /// </summary>
        private DateTime GetLeastOldWriteTimeFromAllBackupFiles(IEnumerable<string> dbBackupFilePaths)
        {
            DateTime leastOldWriteTimeFromAllFiles = DateTime.MinValue;

            foreach (var dbBackupFilePath in dbBackupFilePaths)
            {
                FileInfo fi = new FileInfo(dbBackupFilePath);

                if (fi.LastWriteTime > leastOldWriteTimeFromAllFiles)
                {
                    leastOldWriteTimeFromAllFiles = fi.LastWriteTime;
                }
            }

            return leastOldWriteTimeFromAllFiles;
        }

        /// <summary>
        /// While more than five automatic backups exist, deletes the one with the earliest write
        /// time that lies before the current time, then re-lists the folder. Seven files take two
        /// passes and leave five.
        /// </summary>
        private void DeleteBackupsIfMoreThenFiveExists(string dbFolder, string dbName)
        {
            List<string> dbBackupFilePaths = GetAutoBackupFilePaths(dbFolder, dbName);

            while (dbBackupFilePaths.Count > 5)
            {
                DateTime oldestDate = DateTime.Now;
                string fileToDeletePath = string.Empty;

                foreach (var dbBackupFilePath in dbBackupFilePaths)
                {
                    FileInfo fi = new FileInfo(dbBackupFilePath);
                    if (fi.LastWriteTime < oldestDate)
                    {
                        oldestDate = fi.LastWriteTime;
                        fileToDeletePath = fi.FullName;
                    }
                }
                File.Delete(fileToDeletePath);
                dbBackupFilePaths = GetAutoBackupFilePaths(dbFolder, dbName);
            }
        }

        /// <summary>
        /// Non-recursive listing of the database folder. It keeps paths containing the database
        /// name immediately followed by the marker; the check is case-sensitive.
        /// </summary>
        private List<string> GetAutoBackupFilePaths(string dbFolder, string dbName)
        {
            return Directory.GetFiles(dbFolder).Where(x => x.Contains(string.Format("{0}{1}", dbName, AutoBackupFilePathPart))).ToList();
        }

        /// <summary>
        /// Opens the about box only when both the application object and its info library exist;
        /// otherwise it shows the unavailable message. The database version shown comes from
        /// ReadCpVersion, while backup names use ReadDbVersion.
        /// </summary>
        private void versionInfoToolstripMenuItem_Click(object sender, EventArgs e)
        {
            if (_braraNexProofApplication != null && _braraNexProofApplication.QUARORIOInflib != null)
            {
                AboutDlg.QUARORIOAboutBoxDlg aboutBox = new AboutDlg.QUARORIOAboutBoxDlg();

                aboutBox.Icon = this._braraNexProofApplication.QUARORIOInflib.ProductIcon;
                aboutBox.Caption = this._braraNexProofApplication.QUARORIOInflib.ProductCaption;
                aboutBox.ProductCopyright = this._braraNexProofApplication.QUARORIOInflib.ProductCopyright;
                aboutBox.TradeMarkText = this._braraNexProofApplication.QUARORIOInflib.ProductTradeMark;
                aboutBox.ProductIcon = this._braraNexProofApplication.QUARORIOInflib.ProductIcon.ToBitmap();
                aboutBox.CpuCapabilities = this._braraNexProofApplication.QUARORIOInflib.CpuCapabilities;
                aboutBox.AcknFile = this._braraNexProofApplication.QUARORIOInflib.OEMAcknoledgement;
                aboutBox.OEMPartner = this._braraNexProofApplication.QUARORIOInflib.OEMPartner;
                aboutBox.InfoText = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair,
                                                QUARORIO.Localized.Resources.Properties.Resources.About_SerialNumber,
                                                _braraNexProofApplication.QUARORIOInflib.SerialNumber);

                aboutBox.DbVersion = this._braraNexProofApplication.GMGDBConnect.IDBConnectLoader.ReadCpVersion().ToString();
                aboutBox.DbSource = GetDbSource();

                // The module check runs before the modal dialog is shown.
                aboutBox.StartModuleCheck(ABOUT_XML_STR);
                aboutBox.ShowDialog();
            }
            else
            {
                MessageBox.Show(quarorio.Properties.Resources.About_ProductInfoUnavailable);
            }
        }

        /// <summary>
        /// Reads DBInit under HKLM SOFTWARE\QUARORIO\System, splits it on ';' and returns the
        /// trimmed value of the first key equal to "Data Source", ignoring case and surrounding
        /// spaces. For example, "Provider=X; Data Source = db1 " yields "db1". It yields an empty
        /// string when the key is absent or anything throws.
        /// </summary>
        private string GetDbSource()
        {
            string result = string.Empty;

            try
            {
                string[] parts = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringLocalMachine("SOFTWARE\\QUARORIO\\System", 
                    "DBInit", string.Empty).Split(new char[] { ';' });
                if (parts != null)
                {
                    foreach (string part in parts)
                    {
                        // Splits at the first '=', so a value that itself contains '=' is kept
                        // whole.
                        int index = part.IndexOf('=');
                        if (index >= 0)
                        {
                            if (String.Compare(part.Substring(0, index).Trim(), "Data Source", true) == 0)
                            {
                                result = part.Substring(index + 1).Trim();
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

#region Windows-generated.

        /// <summary>
        /// The components container owns the tray icon, context menu and timers, so disposing it
        /// also removes the tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built tray icon, menu, controls and timers, with texts and layout from the
        /// form's resource file. The form starts at opacity 0 and outside the taskbar, with the
        /// icon animation timer already enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropForm));
            this._notify = new System.Windows.Forms.NotifyIcon(this.components);
            this._menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startBraraNexProof06ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.startMonitorAutomaticalyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.performBackupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._serviceMonitorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.versionInfoToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this._textBoxApp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._textBoxDatabase = new System.Windows.Forms.TextBox();
            this._buttonClose = new System.Windows.Forms.Button();
            this._dlg = new System.Windows.Forms.OpenFileDialog();
            this.label3 = new System.Windows.Forms.Label();
            this._srvStatus = new System.Windows.Forms.Label();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._timer_animatedIcon = new System.Windows.Forms.Timer(this.components);
            this._menu.SuspendLayout();
            this.SuspendLayout();
            //
            // _notify
            //
            this._notify.ContextMenuStrip = this._menu;
            resources.ApplyResources(this._notify, "_notify");
            this._notify.DoubleClick += new System.EventHandler(this._notify_DoubleClick);
            //
            // _menu
            //
            this._menu.BackColor = System.Drawing.Color.Transparent;
            this._menu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startBraraNexProof06ToolStripMenuItem,
            this.toolStripSeparator2,
            this.startMonitorAutomaticalyToolStripMenuItem,
            this.serviceToolStripMenuItem,
            this.databseToolStripMenuItem,
            this._serviceMonitorMenuItem,
            this.showToolStripMenuItem,
            this.toolStripSeparator3,
            this.versionInfoToolstripMenuItem,
            this.toolStripSeparator1,
            this.closeToolStripMenuItem});
            this._menu.Name = "_menu";
            resources.ApplyResources(this._menu, "_menu");
            this._menu.Opened += new System.EventHandler(this._menu_Opened);
            //
            // startBraraNexProof06ToolStripMenuItem
            //
            resources.ApplyResources(this.startBraraNexProof06ToolStripMenuItem, "startBraraNexProof06ToolStripMenuItem");
            this.startBraraNexProof06ToolStripMenuItem.Image = global::quarorio.Properties.Resources.quarorio_icon_ColorProof_32px;
            this.startBraraNexProof06ToolStripMenuItem.Name = "startBraraNexProof06ToolStripMenuItem";
            this.startBraraNexProof06ToolStripMenuItem.Click += new System.EventHandler(this.startBraraNexProof06ToolStripMenuItem_Click);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // startMonitorAutomaticalyToolStripMenuItem
            //
            this.startMonitorAutomaticalyToolStripMenuItem.Checked = true;
            this.startMonitorAutomaticalyToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.startMonitorAutomaticalyToolStripMenuItem, "startMonitorAutomaticalyToolStripMenuItem");
            this.startMonitorAutomaticalyToolStripMenuItem.Name = "startMonitorAutomaticalyToolStripMenuItem";
            //
            // serviceToolStripMenuItem
            //
            this.serviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.restartToolStripMenuItem});
            this.serviceToolStripMenuItem.Name = "serviceToolStripMenuItem";
            resources.ApplyResources(this.serviceToolStripMenuItem, "serviceToolStripMenuItem");
            //
            // startToolStripMenuItem
            //
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            resources.ApplyResources(this.startToolStripMenuItem, "startToolStripMenuItem");
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            //
            // stopToolStripMenuItem
            //
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            //
            // restartToolStripMenuItem
            //
            this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
            resources.ApplyResources(this.restartToolStripMenuItem, "restartToolStripMenuItem");
            this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click);
            //
            // databseToolStripMenuItem
            //
            this.databseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.performBackupToolStripMenuItem});
            this.databseToolStripMenuItem.Name = "databseToolStripMenuItem";
            resources.ApplyResources(this.databseToolStripMenuItem, "databseToolStripMenuItem");
            //
            // performBackupToolStripMenuItem
            //
            this.performBackupToolStripMenuItem.Name = "performBackupToolStripMenuItem";
            resources.ApplyResources(this.performBackupToolStripMenuItem, "performBackupToolStripMenuItem");
            this.performBackupToolStripMenuItem.Click += new System.EventHandler(this.performBackupToolStripMenuItem_Click);
            //
            // _serviceMonitorMenuItem
            //
            this._serviceMonitorMenuItem.Name = "_serviceMonitorMenuItem";
            resources.ApplyResources(this._serviceMonitorMenuItem, "_serviceMonitorMenuItem");
            this._serviceMonitorMenuItem.Click += new System.EventHandler(this.OnServiceMonitorSelect);
            //
            // showToolStripMenuItem
            //
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            resources.ApplyResources(this.showToolStripMenuItem, "showToolStripMenuItem");
            this.showToolStripMenuItem.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // versionInfoToolstripMenuItem
            //
            this.versionInfoToolstripMenuItem.Name = "versionInfoToolstripMenuItem";
            resources.ApplyResources(this.versionInfoToolstripMenuItem, "versionInfoToolstripMenuItem");
            this.versionInfoToolstripMenuItem.Click += new System.EventHandler(this.versionInfoToolstripMenuItem_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // closeToolStripMenuItem
            //
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // _textBoxApp
            //
            resources.ApplyResources(this._textBoxApp, "_textBoxApp");
            this._textBoxApp.Name = "_textBoxApp";
            this._textBoxApp.ReadOnly = true;
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // _textBoxDatabase
            //
            resources.ApplyResources(this._textBoxDatabase, "_textBoxDatabase");
            this._textBoxDatabase.Name = "_textBoxDatabase";
            this._textBoxDatabase.ReadOnly = true;
            //
            // _buttonClose
            //
            resources.ApplyResources(this._buttonClose, "_buttonClose");
            this._buttonClose.Name = "_buttonClose";
            this._buttonClose.UseVisualStyleBackColor = true;
            this._buttonClose.Click += new System.EventHandler(this._buttonClose_Click);
            //
            // _dlg
            //
            this._dlg.DefaultExt = "exe";
            this._dlg.FileName = "ColorProof";
            resources.ApplyResources(this._dlg, "_dlg");
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // _srvStatus
            //
            resources.ApplyResources(this._srvStatus, "_srvStatus");
            this._srvStatus.Name = "_srvStatus";
            //
            // _timer
            //
            this._timer.Interval = 500;
            this._timer.Tick += new System.EventHandler(this._timer_Tick);
            //
            // _timer_animatedIcon
            //
            this._timer_animatedIcon.Enabled = true;
            this._timer_animatedIcon.Interval = 130;
            this._timer_animatedIcon.Tick += new System.EventHandler(this._timer_animatedIcon_Tick);
            //
            // PropForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._srvStatus);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._buttonClose);
            this.Controls.Add(this._textBoxDatabase);
            this.Controls.Add(this._textBoxApp);
            this.Controls.Add(this.label2);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this._menu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

#endregion
    }
}
