// Stand-in for the RIP engine SDK's core (QUARORIO.SDK.RIP.RIPCore): the RIP server that rips the
// jobs its data accessor holds. The native RIP engine ("Monza") is not rebuilt: this server takes
// the jobs one after another, serves a job from the factory's file caches where they hold its
// result, and otherwise ends it as failed because no engine is present. Scheduling, cancelling,
// the state events and the restart after RestartServiceOnJobsDone jobs work as the service expects.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using QUARORIO.SDK.RIP.RIPTypes;

namespace QUARORIO.SDK.RIP.RIPCore
{
    /// <summary>Builds the server and the caches for the RIP engine.</summary>
    public interface IRipFactory
    {
        IFileCache GetPDF2PixelFileCache();
        IFileCache GetPS2PDFFileCache();
        IRipServer GetRipServer();
        ISystemFontNames GetSystemFontNames();
    }

    /// <summary>The factory the host sets before the server is asked for.</summary>
    public static class RipFactory
    {
        public static IRipFactory Factory { get; set; }

        public static IRipServer GetRipServer()
        {
            return Factory.GetRipServer();
        }
    }

    /// <summary>Picks the next job to rip.</summary>
    public interface IScheduler
    {
        IRipJob GetNextJob();
    }

    public class Scheduler : IScheduler
    {
        private readonly IRipDataAccessor _dataAccessor;
        private readonly bool _parallel;

        /// <param name="parallel">false: no job is handed out while another one is active</param>
        public Scheduler(IRipDataAccessor dataAccessor, bool parallel)
        {
            _dataAccessor = dataAccessor;
            _parallel = parallel;
        }

        /// <summary>The first waiting job in the order the jobs were added, or null.</summary>
        public IRipJob GetNextJob()
        {
            IRipJob next = null;
            foreach (IRipJob job in _dataAccessor.Jobs)
            {
                if (!_parallel && job.JobMainState == RIPTypesConstants.JobMainState.Active)
                {
                    return null;
                }

                if (next == null && job.JobMainState == RIPTypesConstants.JobMainState.Waiting)
                {
                    next = job;
                }
            }

            return next;
        }
    }

    public class RipServer : IRipServer, IDisposable
    {
        private const string NoEngineMessage = "No RIP engine is installed.";

        private readonly IRipDataAccessor _dataAccessor;
        private readonly IScheduler _scheduler;
        private readonly object _lock = new object();
        private RIPTypesConstants.ServiceState _state = RIPTypesConstants.ServiceState.Stopped;
        private Thread _worker;
        private volatile bool _stopRequested;
        private int _jobsDone;

        public RipServer(IRipDataAccessor dataAccessor, IScheduler scheduler)
        {
            _dataAccessor = dataAccessor;
            _scheduler = scheduler;
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public RIPTypesConstants.ServiceState State
        {
            get { return _state; }
        }

        public IRipDataAccessor RipJobDataAccessor
        {
            get { return _dataAccessor; }
        }

        public void StartService()
        {
            lock (_lock)
            {
                if (_state == RIPTypesConstants.ServiceState.Running)
                {
                    return;
                }

                _stopRequested = false;
                _jobsDone = 0;
                _worker = new Thread(Work) { IsBackground = true, Name = "RipServer" };
                _state = RIPTypesConstants.ServiceState.Running;
                _worker.Start();
            }

            OnStateChanged(false);
        }

        public void TerminateService()
        {
            Terminate(false);
        }

        /// <summary>A waiting or active job is ended as canceled.</summary>
        public void CancelJob(IRipJob ripJob)
        {
            lock (_lock)
            {
                if (ripJob.JobMainState == RIPTypesConstants.JobMainState.Finished
                    || ripJob.JobMainState == RIPTypesConstants.JobMainState.Canceled)
                {
                    return;
                }

                ripJob.JobMainState = RIPTypesConstants.JobMainState.Canceled;
                ripJob.RipSuccess = false;
            }

            _dataAccessor.JobStateChanged(ripJob);
        }

        public void Dispose()
        {
            _stopRequested = true;
            Thread worker = _worker;
            if (worker != null && worker != Thread.CurrentThread)
            {
                worker.Join(2000);
            }
        }

        private void Terminate(bool autoRestart)
        {
            lock (_lock)
            {
                if (_state != RIPTypesConstants.ServiceState.Running)
                {
                    return;
                }

                _stopRequested = true;
                _state = RIPTypesConstants.ServiceState.Terminated;
            }

            Thread worker = _worker;
            if (worker != null && worker != Thread.CurrentThread)
            {
                worker.Join(2000);
            }

            OnStateChanged(autoRestart);
        }

        private void OnStateChanged(bool autoRestart)
        {
            EventHandler<StateChangedEventArgs> handler = StateChanged;
            if (handler != null)
            {
                handler(this, new StateChangedEventArgs(autoRestart));
            }
        }

        private void Work()
        {
            while (!_stopRequested)
            {
                IRipJob job;
                lock (_lock)
                {
                    job = _scheduler.GetNextJob();
                    if (job != null)
                    {
                        job.JobMainState = RIPTypesConstants.JobMainState.Active;
                        job.JobSubState = RIPTypesConstants.JobSubState.Inprogress;
                    }
                }

                if (job == null)
                {
                    Thread.Sleep(500);
                    continue;
                }

                _dataAccessor.JobStateChanged(job);
                Rip(job);

                if (job.JobMainState != RIPTypesConstants.JobMainState.Canceled)
                {
                    _dataAccessor.JobStateChanged(job);
                }

                _jobsDone++;
                int restartAfter = _dataAccessor.ServerDescription.RestartServiceOnJobsDone;
                if (restartAfter > 0 && _jobsDone >= restartAfter)
                {
                    Terminate(true);
                }
            }
        }

        /// <summary>
        /// A PostScript input is first looked up in the PS-to-PDF cache, then the page result in
        /// the PDF-to-pixel cache; without a cached result the job fails, as no engine is present.
        /// </summary>
        private void Rip(IRipJob job)
        {
            IRipFactory factory = RipFactory.Factory;
            try
            {
                if (factory != null && job.InputPSFileLocation != null && job.InputPdfFileLocation == null)
                {
                    factory.GetPS2PDFFileCache().GetFileCache(job);
                }

                if (factory != null && factory.GetPDF2PixelFileCache().GetFileCache(job))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                job.ErrorMessage = ex.Message;
            }

            lock (_lock)
            {
                if (job.JobMainState == RIPTypesConstants.JobMainState.Canceled)
                {
                    return;
                }

                job.JobMainState = RIPTypesConstants.JobMainState.Finished;
                job.JobSubState = RIPTypesConstants.JobSubState.Ripping_Failed;
                job.RipSuccess = false;
                if (string.IsNullOrEmpty(job.ErrorMessage))
                {
                    job.ErrorMessage = NoEngineMessage;
                }
            }
        }
    }

    /// <summary>The names of the fonts the engine can use.</summary>
    public interface ISystemFontNames
    {
        ReadOnlyCollection<string> Names { get; }
    }

    public class SystemFontNames : ISystemFontNames
    {
        private static readonly string[] FontPatterns = { "*.ttf", "*.ttc", "*.otf", "*.pfb", "*.pfm" };

        private readonly ReadOnlyCollection<string> _names;

        private SystemFontNames(List<string> names)
        {
            _names = new ReadOnlyCollection<string>(names);
        }

        public ReadOnlyCollection<string> Names
        {
            get { return _names; }
        }

        /// <summary>The font file names (without extension) in the directory, each once.</summary>
        public static ISystemFontNames GetSystemFontNames(string fontDirectory)
        {
            List<string> names = new List<string>();
            if (Directory.Exists(fontDirectory))
            {
                foreach (string pattern in FontPatterns)
                {
                    foreach (string file in Directory.GetFiles(fontDirectory, pattern))
                    {
                        string name = Path.GetFileNameWithoutExtension(file);
                        if (!names.Contains(name))
                        {
                            names.Add(name);
                        }
                    }
                }
            }

            return new SystemFontNames(names);
        }
    }

    public static class RipUtility
    {
        /// <summary>
        /// The zero-based page sequence as the GUI shows it: one-based, runs joined, e.g.
        /// {0,1,2,4} gives "1-3,5". Null or empty gives "".
        /// </summary>
        public static string GetGuiPagesToPrint(int[] pagesToPrintSequence)
        {
            StringBuilder pages = new StringBuilder();
            if (pagesToPrintSequence == null)
            {
                return string.Empty;
            }

            int i = 0;
            while (i < pagesToPrintSequence.Length)
            {
                int first = pagesToPrintSequence[i];
                int last = first;
                while (i + 1 < pagesToPrintSequence.Length && pagesToPrintSequence[i + 1] == last + 1)
                {
                    last = pagesToPrintSequence[++i];
                }

                if (pages.Length > 0)
                {
                    pages.Append(',');
                }

                pages.Append((first + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (last != first)
                {
                    pages.Append('-').Append((last + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                i++;
            }

            return pages.ToString();
        }
    }
}
