/*
 * Describes one downloadable file patch: a repository location to fetch from and a target path
 * relative to a product root. The explicit IDownloadable members record the temporary local copy
 * and the download state, and Apply then moves that copy into place. Failures from either step are
 * folded into a single FailureReason. IncludesEffectOf lets callers tell when two patches write
 * the same target file. ProductContext is a plain name and version holder passed to Apply.
 */
using System;
using System.IO;

namespace QUARORIO.CPTypes.FileLoadService
{
    public class Patch :IPatch, IDownloadable
    {
        #region Members
        private string _targetLocation;
        private string _locationInRepository;
        private string _temporalLocation;
        private DownloadState _state;
        /// <summary>
        /// Set only by Apply when any step of its file move throws, and read by FailureReason after
        /// the download states.
        /// </summary>
        private bool _isFileOperationFailed;
        #endregion

        #region Constructors
        public Patch(string targetLocation, string locationInRepository)
        {
            _targetLocation = targetLocation;
            _locationInRepository = locationInRepository;
        }
        #endregion

        #region Properties
        public string TargetLocation 
        {
            get { return _targetLocation; }
            set { _targetLocation = value; }
        }

        public DownloadState Status
        {
            get { return _state; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Another patch is covered when it targets the same path compared case-insensitively, e.g.
        /// bin\App.dll and BIN\app.DLL; the same instance and non-Patch implementations give false.
        /// </summary>
        public virtual bool IncludesEffectOf(IPatch p)
        {
            if (p == (IPatch)this)
                return false;
            return (p is Patch)
                && String.Compare(((Patch)p).TargetLocation, TargetLocation, true) == 0;
        }

        void IDownloadable.SetState(DownloadState state)
        {
            _state = state;
        }

        /// <summary>
        /// Needs TemporalLocation set first; an unset source, a missing temp file or an existing
        /// file at dest makes the move throw, which is caught and recorded here instead of
        /// propagating.
        /// </summary>
        public void Apply(string productRootPath, ProductContext context)
        {
            try
            {
                string dest = Path.Combine(productRootPath, TargetLocation);
                string destDir = Path.GetDirectoryName(dest);
                if (!Directory.Exists(destDir))
                    Directory.CreateDirectory(destDir);
                File.Move(_temporalLocation, dest);
            }
            catch
            {
                _isFileOperationFailed = true;
            }
        }

        #endregion

        #region IDownloadable members
        public bool IsFailed
        {
            get { return FailureReason != WellKnownUpdateError.Ok; }
        }

        public WellKnownUpdateError FailureReason
        {
            get
            {
                // Checks run in priority order, so a server-side miss hides a download failure,
                // and either one hides a failed move.
                if (_state == DownloadState.MissingOnServer)
                    return WellKnownUpdateError.MissingOnServer;
                else if (_state == DownloadState.Failed)
                    return WellKnownUpdateError.DownloadFailed;
                else if (_isFileOperationFailed)
                    return WellKnownUpdateError.FileOperationFailed;
                return WellKnownUpdateError.Ok;
            }
        }

        public string LocationInRepository
        {
            get { return _locationInRepository; }
        }

        string IDownloadable.TemporalLocation
        {
            get { return _temporalLocation; }
            set { _temporalLocation = value; }
        }
        #endregion
    }

    public class ProductContext
    {
        public string Name { get; set; }
        public Version Version { get; set; }
    }
}
