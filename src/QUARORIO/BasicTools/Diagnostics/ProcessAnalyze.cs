namespace QUARORIO.BasicTools.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Provides methods to trace current static and working resources of all running
    /// color product processes.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ProcessAnalyze
    {
        #region Fields

        private const bool DEBUG_TRACE_PROCESS_THREAD_INFO = false;

        // none of the following values should ever be reached
        private const long WorkflowMaxAllowedWorkingSet = 1000000000;       // 1GB
        private const long JobTicketMaxAllowedWorkingSet = 1000000000;      // 1GB
        private const long ColorProofMaxAllowedWorkingSet = 1000000000;     // 1GB
        private const long HotfolderMigrationMaxAllowedWorkingSet = 1000000000; // 1GB
        private const long RipMaxAllowedWorkingSet = 250000000;             // 250MB
        private const long OtherProcessAllowedWorkingSet = 250000000;       // 250MB
        // The following values shouldn't be reached in 32 Bit systems since the Gui of ColorProof crashes when they are reached
        private const long ColorProofCriticalWorkingSet = 600000000; // 600MB
        private const long ColorProofCriticalGDIHandleCount = 5000;

        // If the below 2 values are exceeded, GDI+ methods will throw "OutOfMemoryException", even if physical memory
        // may not be close to being full.
        private const int MaxAllowedGDIHandleCount = 4000;
        private const int AllowedHandleCount = 4000;

        /// <summary>
        /// When true, every analysis reports all limits as reached, so low-resource handling can be
        /// tried out.
        /// </summary>
        private const bool SimulateLowResources = false;

        /// <summary>
        /// Cached after the first successful lookup; when the lookup fails it stays null and the
        /// check is retried next time.
        /// </summary>
        private static bool? s_inDesignMode;
        #endregion

        public static bool HasCriticalWorkingSetReached(ColorProofProductProcess process)
        {
            long workingSet = 0;
            bool workingSetLimitReached = false;
            int handleCount = 0;
            bool handleCountReached = false;
            int gdiCount = 0;
            bool gdiCountLimitReached = false;

            ColorProofProductProcess colorProofProcess = 
                AnalyzeCurrentProcess(ref workingSet, 
                                      ref workingSetLimitReached, 
                                      ref handleCount,
                                      ref handleCountReached,
                                      ref gdiCount,
                                      ref gdiCountLimitReached);
            // A process that is not one of the known products (Any) is checked too, so the
            // critical limits apply to every caller whose kind matches or is unknown.
            return ((colorProofProcess == process || colorProofProcess == ColorProofProductProcess.Any) &&
                    (workingSet > ColorProofCriticalWorkingSet || 
                     gdiCount > ColorProofCriticalGDIHandleCount)); 
        }

        /// <summary>
        /// Helper method that returns all processes as string that are currently active on the system.
        /// This method can be used for debugging purporses only. The shown information is over all processes 
        /// and not only related to the color products.
        /// </summary>
        /// <param name="sb">StringBuilder to return result to.</param>
        public static void AnalyzeCurrentProcesses(StringBuilder sb)
        {
            try
            {
                sb.AppendLine(string.Empty);
                sb.AppendLine("All current processes");
                Process[] processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; i++)
                {
                    // Each process is disposed after use, including those skipped by the checks
                    // below, so their handles are not held until finalization.
                    using (Process process = processes[i])
                    {
                        if (process == null)
                        {
                            continue;
                        }

                        // Id 0 is the System Idle process, which has no readable details.
                        if (process.Id == 0)
                        {
                            continue;
                        }

                        try
                        {
                            sb.AppendLine(string.Format("WorkingSet: {0}\t Handle: {1} \tProcess: {2}",
                                                        process.WorkingSet64,
                                                        process.HandleCount,
                                                        process.ProcessName));
                        }
                        catch (Exception exc)
                        {
                            // A process that exits or denies access is logged and skipped, so the
                            // listing continues.
                            System.Diagnostics.Trace.WriteLine(string.Format("Process {0} {1} analyzation caused Exception: {2} {3}",
                                                                    i,
                                                                    process.ProcessName,
                                                                    exc.GetType(),
                                                                    exc.Message));
                            continue;
                        }                            
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Helper method that can be used to iterate over all color product processes.
        /// </summary>
        /// <param name="colorProofWorkingSet">Working set of the ColorProof process if found.</param>
        /// <param name="colorProofWorkingSetLimitReached">Reached limit of ColorProof used resources</param>
        /// <param name="workflowWorkingSet">Working set of the Workflow process if found.</param>
        /// <param name="workflowWorkingSetLimitReached">Reached limit of Workflow used resources</param>
        /// <param name="jobTicketWorkingSet">Working set of the Jobticket process if found.</param>
        /// <param name="jobTicketWorkingSetLimitReached">Reached limit of JobTicket used resources</param>
        /// <returns>True if all processes could be analyzed, false otherwise.</returns>
        public static bool AnalyzeColorProductProcessesWorkingSetRessources(ref long colorProofWorkingSet,
                                                                    ref bool colorProofWorkingSetLimitReached, 
                                                                    ref long workflowWorkingSet, 
                                                                    ref bool workflowWorkingSetLimitReached,
                                                                    ref long jobTicketWorkingSet,
                                                                    ref bool jobTicketWorkingSetLimitReached)
        {            
            try
            {
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    if (process == null)
                    {
                        continue;
                    }

                    if (process.Id == 0)
                    {
                        continue;
                    }

                    try
                    {
                        string name = process.ProcessName.ToLower();

                        // Only names containing these words are matched, case-insensitively; if
                        // several processes match, the last one found sets the values. Values for
                        // products not found are left unchanged.
                        if (name.Contains(ColorProofProductProcess.ColorProof.ToString().ToLower()))
                        {
                            colorProofWorkingSet = process.WorkingSet64;
                            colorProofWorkingSetLimitReached = (colorProofWorkingSet > ColorProofMaxAllowedWorkingSet);
                        }
                        else if (name.Contains(ColorProofProductProcess.Workflow.ToString().ToLower()))
                        {
                            workflowWorkingSet = process.WorkingSet64;
                            workflowWorkingSetLimitReached = (workflowWorkingSet > WorkflowMaxAllowedWorkingSet);
                        }
                        else if (name.Contains(ColorProofProductProcess.JobTicket.ToString().ToLower()))
                        {
                            jobTicketWorkingSet = process.WorkingSet64;
                            jobTicketWorkingSetLimitReached = (jobTicketWorkingSet > JobTicketMaxAllowedWorkingSet);
                        }
                    }
                    catch
                    {
                        // Any process that cannot be read aborts the scan with false, and values
                        // already set are kept.
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static TimeSpan TimeSinceStartup
        {
            get
            {
                // TickCount wraps after about 24.9 days of uptime and is then negative, so this
                // span turns negative too.
                return TimeSpan.FromMilliseconds(Environment.TickCount);
            }
        }

        /// <summary>
        /// Helper method that can be used to detect the current color product process.
        /// </summary>
        /// <returns>The current color product process. Value is ColorProofProductProcess.Any otherwise.</returns>
        public static ColorProofProductProcess AnalyzeCurrentProcess()
        {
            ColorProofProductProcess process = ColorProofProductProcess.Any;

            // Matching here ignores case, unlike the overload below, which compares names
            // case-sensitively.
            using (Process remoteProcess = Process.GetCurrentProcess())
            {
                using (ProcessModule module = remoteProcess.MainModule)
                {
                    string name = module.ModuleName.ToLower();

                    if (name.Contains("workflow"))
                    {
                        process = ColorProofProductProcess.Workflow;
                    }
                    else if (name.Contains("colorproof"))
                    {
                        process = ColorProofProductProcess.ColorProof;
                    }
                    else if (name.Contains("jobticket"))
                    {
                        process = ColorProofProductProcess.JobTicket;
                    }
                    else if (name.Contains("rip"))
                    {
                        process = ColorProofProductProcess.Rip;
                    }
                    else if(name.Contains("hotfoldermigration"))
                    {
                        process = ColorProofProductProcess.HotfolderMigration;
                    }
                    else
                    {
                        process = ColorProofProductProcess.Any;
                    }
                }
            }
            return process;
        }

        public static void GetProcessInfo(out string processName, out int processId, out DateTime processStartTime)
        {
            using (Process remoteProcess = Process.GetCurrentProcess())
            {
                using (ProcessModule module = remoteProcess.MainModule)
                {
                    processName = Path.GetFileNameWithoutExtension(module.ModuleName).ToLower();
                    processId = remoteProcess.Id;
                    processStartTime = remoteProcess.StartTime;
                }
            }
        }

        /// <summary>
        /// Helper method that can be used to retrieve current static and working resources of the calling 
        /// process. Furthermore the current color product process will be returned.
        /// </summary>
        /// <param name="workingSet">The working set value of the calling process as long.</param>
        /// <param name="workingSetLimitReached">True if the maximum working set is reached, false otherwise.</param>
        /// <param name="handleCount">The handle count of the calling process as int.</param>
        /// <param name="handleCountReached">True if the maximum handle count is reached, false otherwise.</param>
        /// <param name="gdiCount">The gdi count of the calling process as int.</param>
        /// <param name="gdiCountLimitReached">True if the maximum gdi count is reached, false otherwise.</param>
        /// <returns>The current color product process. Value is ColorProofProductProcess.Any otherwise.</returns>
        public static ColorProofProductProcess AnalyzeCurrentProcess(ref long workingSet,        
                                                                     ref bool workingSetLimitReached,
                                                                     ref int handleCount,
                                                                     ref bool handleCountReached,
                                                                     ref int gdiCount,
                                                                     ref bool gdiCountLimitReached)
        {

            try
            {
                // Outputs are reset first, so a failure below returns Any with zero counts and no
                // limits reached.
                workingSet = 0;
                workingSetLimitReached = false;
                handleCount = 0;
                handleCountReached = false;
                gdiCount = 0;
                gdiCountLimitReached = false;

                if(SimulateLowResources)
                {
                    AnalyzeCurrentProcessSimulateLowResources(ref workingSet,
                                                              ref workingSetLimitReached,
                                                              ref handleCount,
                                                              ref handleCountReached,
                                                              ref gdiCount,
                                                              ref gdiCountLimitReached);
                    return ColorProofProductProcess.Any;
                }

                ColorProofProductProcess process = ColorProofProductProcess.Any;

                using (Process remoteProcess = Process.GetCurrentProcess())
                {
                    // Count of GDI objects (flag 0) held by this process.
                    gdiCount = GetGDIObjects(remoteProcess);
                    gdiCountLimitReached = (gdiCount > MaxAllowedGDIHandleCount);

                    handleCount = remoteProcess.HandleCount;
                    handleCountReached = (handleCount > AllowedHandleCount);

                    string name;
                    using (ProcessModule module = remoteProcess.MainModule)
                    {
                        name = module.ModuleName;
                    }

                    long value = remoteProcess.WorkingSet64;

                    workingSet = value;

                    bool limitReached = false;
                    // Checks are case-sensitive and the order matters: a name containing both
                    // "Workflow" and "ColorProof" counts as Workflow.
                    if (name.Contains("Workflow"))
                    {
                        limitReached = (value > WorkflowMaxAllowedWorkingSet);
                        process = ColorProofProductProcess.Workflow;
                    }
                    else if (name.Contains("ColorProof"))
                    {
                        limitReached = (value > ColorProofMaxAllowedWorkingSet);
                        process = ColorProofProductProcess.ColorProof;
                    }
                    else if (name.Contains("JobTicket"))
                    {
                        limitReached = (value > JobTicketMaxAllowedWorkingSet);
                        process = ColorProofProductProcess.JobTicket;
                    }
                    else if (name.Contains("Rip"))
                    {
                        limitReached = (value > RipMaxAllowedWorkingSet);
                        process = ColorProofProductProcess.Rip;
                    }
                    else if (name.Contains("HotfolderMigration"))
                    {
                        limitReached = (value > HotfolderMigrationMaxAllowedWorkingSet);
                        process = ColorProofProductProcess.HotfolderMigration;
                    }
                    else
                    {
                        limitReached = (value > OtherProcessAllowedWorkingSet);
                        process = ColorProofProductProcess.Any;
                    }
                    workingSetLimitReached = limitReached;
                }

                return process;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                return ColorProofProductProcess.Any;
            }
        }

        public static ColorProofProductProcess AnalyzeCurrentProcessSimulateLowResources(
                                                                     ref long workingSet,
                                                                     ref bool workingSetLimitReached,
                                                                     ref int handleCount,
                                                                     ref bool handleCountReached,
                                                                     ref int gdiCount,
                                                                     ref bool gdiCountLimitReached)
        {
            workingSet = 100;
            workingSetLimitReached = true;
            handleCount = 100;
            handleCountReached = true;
            gdiCount = 100;
            gdiCountLimitReached = true;
            return ColorProofProductProcess.Any;
        }

        /// <summary>
        /// Helper method that returns true if called from a debugger enviroment, false otherwise,
        /// </summary>
        public static bool IsInDesignMode
        {
            get
            {
                if (s_inDesignMode == null)
                {
                    try
                    {
                        using (Process remoteProcess = Process.GetCurrentProcess())
                        {
                            s_inDesignMode = (remoteProcess.ProcessName == "devenv"); // Visual Studio Enviroment
                        }
                    }
                    catch
                    {
                        // The failure is not cached, so later reads try the lookup again.
                        return false;
                    }
                }

                return (bool)s_inDesignMode;
            }
        }

        /// <summary>
        /// Helper method that returns all logical disk drives that are currently available on the system and
        /// containing the current running directory (Environment.CurrentDirectory).
        /// </summary>
        /// <returns>List of DriveInfo objects.</returns>
        public static List<DriveInfo> AnalyzeDriveFreeSpace()
        {
            // Available ready DriveTypes.Fixed drives
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            // Current root directory
            string rootDir = Path.GetPathRoot(Environment.CurrentDirectory);

            List<DriveInfo> drives = new List<DriveInfo>();

            foreach(DriveInfo d in allDrives)
            {
                // Only ready fixed drives whose name contains the root of the current directory
                // are kept; with a UNC current directory no local drive usually matches.
                if(d.IsReady && (d.DriveType == System.IO.DriveType.Fixed) && d.Name.Contains(rootDir))
                {
                    drives.Add(d);
                }
            }

            return drives;
        }
        #region Methods

        private static int GetGDIObjects(Process currentProcess)
        {
            IntPtr handle = currentProcess.Handle;
            // Zero is returned when no handle is available, which never crosses a limit.
            if(handle != IntPtr.Zero)
            {
                return Win32.Wrappers.Win32APIUser32.GetGuiResources(handle, 0);
            }

            return 0;
        }
        #endregion
    }
}
