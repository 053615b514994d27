using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Base of an update source (files, FTP, OpenColor server, GalvaFen container server): runs a
    /// search or an install as one operation that can be cancelled, and reports progress to the
    /// status bar. A source that only provides downloads finds and installs nothing itself.
    /// </summary>
    public abstract class FileLoadServiceStrategyBase<T> : FileLoadServiceBase<T>, IFileLoadServiceStrategy
        where T : FileLoadServiceStrategyBase<T>
    {
        protected FileLoadServiceStrategyBase(IFileLoadServiceEnv env) : base(env)
        {
        }

        public event EventHandler<StatusBarDownloadProgressChangedEventArgs> StatusBarChanged;

        public bool UpdateInProgress { get; set; }

        public bool CancelInProgress { get; set; }

        /// <summary>
        /// True once Cancel was called for the running operation.
        /// </summary>
        protected bool IsCanceled
        {
            get { return CancelInProgress; }
        }

        /// <summary>
        /// Begins an operation: clears an earlier cancel request.
        /// </summary>
        public void Start()
        {
            CancelInProgress = false;
        }

        public virtual void Cancel()
        {
            CancelInProgress = true;
        }

        protected void OnStatusChanged(StatusBarDownloadProgressChangedEventArgs e)
        {
            StatusBarChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Stores the found items in the update item pool, so they are offered until installed.
        /// </summary>
        protected void SyncUpdateEntityPool(List<SelectUpdatesDialogItem> items)
        {
            foreach (var item in items)
                _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(item);
        }

        /// <summary>
        /// The source used when none is given; none by default.
        /// </summary>
        public virtual string GetDefaultSource()
        {
            return string.Empty;
        }

        protected virtual bool IsSourceValid()
        {
            return true;
        }

        protected virtual bool IsSourceValid(string sourcePath)
        {
            return IsSourceValid();
        }

        protected virtual SearchForUpdateResult SearchForUpdatesIntern(EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            return new SearchForUpdateResult(string.Empty) { ActionResult = ActionResult.NothingFound };
        }

        protected virtual SearchForUpdateResult SearchForUpdatesIntern(string sourcePath, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            return SearchForUpdatesIntern(progressHandler);
        }

        /// <summary>
        /// Installs the items and returns a message for the user; empty when there is nothing to say.
        /// </summary>
        protected virtual string InstallUpdatesIntern(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            return string.Empty;
        }

        public SearchForUpdateResult SearchForUpdates(string sourcePath, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            if (string.IsNullOrEmpty(sourcePath))
                sourcePath = GetDefaultSource();
            if (!IsSourceValid(sourcePath))
                return new SearchForUpdateResult(string.Empty) { ActionResult = ActionResult.NothingFound };

            UpdateInProgress = true;
            try
            {
                var result = SearchForUpdatesIntern(sourcePath, progressHandler);
                if (IsCanceled)
                    result.ActionResult = ActionResult.Cancel;
                return result;
            }
            finally
            {
                UpdateInProgress = false;
            }
        }

        public string InstallUpdates(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            UpdateInProgress = true;
            try
            {
                return InstallUpdatesIntern(data, progressHandler);
            }
            finally
            {
                UpdateInProgress = false;
            }
        }

        /// <summary>
        /// Searches the source and installs everything found that is new or an update.
        /// </summary>
        public void AutoSearchAndInstall(string sourcePath)
        {
            Start();
            var result = SearchForUpdates(sourcePath, delegate { });
            if (IsCanceled || result.Items == null)
                return;
            var items = result.Items.FindAll(i => i.UpdateType == EntityUpdateType.New || i.UpdateType == EntityUpdateType.Update);
            if (items.Count > 0)
            {
                string message = InstallUpdates(items, delegate { });
                TraceIf(!string.IsNullOrEmpty(message), BasicTools.Logging.TraceLevels.Info, message);
            }
        }
    }
}
