/*
 * Starts, stops and clears out instances of a pool executable that sits beside the running
 * assembly. Started and ProcessId reflect the last successful Start. Stop kills the process if it
 * is still running, and KillAlreadyRunningPoolIfNecessary ends stray instances identified by the
 * modules they have loaded.
 */
namespace quarorio
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    class QUARORIOPoolExe
    {
        private Process _pool;
        private bool _started;
        private int _processId;

        public bool Started => _started;

        public int ProcessId => _processId;

        internal void Start()
        {
            // The path is built from the directory of the executing assembly, not the working
            // directory, so the executable must be installed next to it.
            string path = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, @"Pool.exe");

            if (File.Exists(path))
            {
                ProcessStartInfo startinf = new ProcessStartInfo(path);
                startinf.UseShellExecute = false;

                _pool = new Process();
                _pool.StartInfo = startinf;
                _started = false;
            }
            else
            {
                // A missing file is only reported to the user; Start returns without creating a
                // process and leaves Started as it was.
                MessageBox.Show(string.Format("Unable to start QUARORIO Service Pool from: \"{0}\".", path), "QUARORIO service error");
                return;
            }

            // If Process.Start throws, the exception leaves this method with Started still false.
            _pool.Start();
            _processId = _pool.Id;
            _started = true;
        }

        internal void Stop()
        {
            if (_pool != null && _pool.HasExited == false)
            {
                _pool.Kill();
            }

            // Started is cleared even when there was no process or it had already exited;
            // ProcessId keeps its last value.
            _started = false;
        }

        internal void KillAlreadyRunningPoolIfNecessary()
        {
            Process[] pools = Process.GetProcessesByName("pool");

            if (pools != null)
            {
                foreach (Process pool in pools)
                {
                    try
                    {
                        ProcessModuleCollection modules = pool.Modules;
                        int cpPool = 0;

                        foreach (ProcessModule module in modules)
                        {
                            // A process is killed only when both named modules are found in it,
                            // giving a count of 2; a process with just one of them counts 1 and is
                            // left running. Reading Modules or killing can throw, for example when
                            // access is denied, and such a process is skipped without notice.
                            if (module.ModuleName == "WorkflowStructure.dll" || module.ModuleName == "CPTypes.dll")
                            {
                                cpPool++;
                            }
                        }

                        if (cpPool == 2)
                        {
                            pool.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
