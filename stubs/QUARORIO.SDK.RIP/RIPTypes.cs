// Stand-in for the RIP engine SDK's types (QUARORIO.SDK.RIP.RIPTypes): the jobs, descriptions and
// interfaces through which the RIP service hands PDF/PostScript jobs to the native RIP engine
// ("Monza"). The native engine is not rebuilt; these are the plain types the RIP service uses.
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace QUARORIO.SDK.RIP.RIPTypes
{
    /// <summary>States and options of jobs and of the RIP server.</summary>
    public static class RIPTypesConstants
    {
        public enum JobMainState
        {
            Waiting,
            Active,
            Paused,
            PreFlight,
            Finished,
            Canceled
        }

        public enum JobSubState
        {
            Waiting,
            Inprogress,
            Ripping_Done,
            Ripping_Failed
        }

        public enum PagesToPrintOption
        {
            All,
            One,
            Custom
        }

        public enum QuarorioFontPolicy
        {
            SubstituteWithDefaultFont,
            NoSubstitutionIfDefaultFontDefined
        }

        public enum ServiceState
        {
            Stopped,
            Running,
            Terminated
        }
    }

    /// <summary>How a job is to be ripped.</summary>
    public interface IRipDescription
    {
        RIPTypesConstants.PagesToPrintOption PagesToPrintOption { get; }
        /// <summary>Zero-based indexes of the pages to rip.</summary>
        int[] PagesToPrintSequence { get; }
        string PagesToPrint { get; }
        /// <summary>Zero-based index of the page for PagesToPrintOption.One.</summary>
        int SingelPageIndex { get; }
        RIPTypesConstants.QuarorioFontPolicy FontPolicy { get; }
        string DefaultFontName { get; }
        int MaxWidth { get; }
        int MaxHeight { get; }
        double Resolution { get; }
        double ScaleFactor { get; }
    }

    public class RipDescription : IRipDescription
    {
        public RIPTypesConstants.PagesToPrintOption PagesToPrintOption { get; set; }
        public int[] PagesToPrintSequence { get; set; }
        public string PagesToPrint { get; set; }
        public int SingelPageIndex { get; set; }
        public RIPTypesConstants.QuarorioFontPolicy FontPolicy { get; set; }
        public string DefaultFontName { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public double Resolution { get; set; }
        public double ScaleFactor { get; set; }
    }

    /// <summary>One ripped separation file.</summary>
    public interface ISeparationDescription
    {
        string FileLocation { get; }
    }

    /// <summary>The files a ripped page consists of.</summary>
    public interface ISepFilesDescription
    {
        FileInfo FileLocation { get; }
        Collection<ISeparationDescription> Separations { get; }
    }

    public interface IRipJob
    {
        string JobId { get; }
        Guid ConnectedJobId { get; }
        RIPTypesConstants.JobMainState JobMainState { get; set; }
        RIPTypesConstants.JobSubState JobSubState { get; set; }
        bool RipSuccess { get; set; }
        string ErrorMessage { get; set; }
        byte[] Hash { get; }
        FileInfo InputPdfFileLocation { get; set; }
        FileInfo InputPSFileLocation { get; }
        DirectoryInfo TemporaryDirectory { get; }
        IRipDescription RipDescription { get; }
        Collection<ISepFilesDescription> SeparationFiles { get; }
    }

    public class RipJob : IRipJob
    {
        private readonly Collection<ISepFilesDescription> _separationFiles = new Collection<ISepFilesDescription>();

        public string JobId { get; set; }
        public Guid ConnectedJobId { get; set; }
        public RIPTypesConstants.JobMainState JobMainState { get; set; }
        public RIPTypesConstants.JobSubState JobSubState { get; set; }
        public bool RipSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public byte[] Hash { get; set; }
        public FileInfo InputPdfFileLocation { get; set; }
        public FileInfo InputPSFileLocation { get; set; }
        public DirectoryInfo TemporaryDirectory { get; set; }
        public IRipDescription RipDescription { get; set; }

        public Collection<ISepFilesDescription> SeparationFiles
        {
            get { return _separationFiles; }
        }
    }

    /// <summary>Settings of the RIP server.</summary>
    public class ServerDescription
    {
        /// <summary>The server terminates with AutoRestart after this many finished jobs; 0 never.</summary>
        public int RestartServiceOnJobsDone { get; set; }
        public DirectoryInfo DefaultFontDirectory { get; set; }
        public DirectoryInfo IccProfileFolder { get; set; }
    }

    /// <summary>
    /// The host's side of the RIP server: it holds the jobs to rip and learns of every change of a
    /// job's state.
    /// </summary>
    public interface IRipDataAccessor
    {
        ServerDescription ServerDescription { get; }
        ReadOnlyCollection<IRipJob> Jobs { get; }
        void AddNewJob(IRipJob[] jobs);
        void DeleteJob(IRipJob[] jobs);
        void JobStateChanged(IRipJob job);
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool autoRestart)
        {
            AutoRestart = autoRestart;
        }

        /// <summary>True when the server ended itself to be started again.</summary>
        public bool AutoRestart { get; private set; }
    }

    public interface IRipServer
    {
        event EventHandler<StateChangedEventArgs> StateChanged;
        RIPTypesConstants.ServiceState State { get; }
        IRipDataAccessor RipJobDataAccessor { get; }
        void StartService();
        void TerminateService();
        void CancelJob(IRipJob ripJob);
    }

    /// <summary>A cache of earlier results; GetFileCache fills the job on a hit.</summary>
    public interface IFileCache
    {
        bool GetFileCache(IRipJob ripJob);
        void SetFileCache(IRipJob ripJob);
    }
}
