/*
 * Defines the operations of one update source: finding a default source, searching for and
 * installing updates with progress callbacks, reporting status-bar progress through an event, and
 * cancelling.
 */
using QUARORIO.BasicTypes;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IFileLoadServiceStrategy
    {
        string GetDefaultSource();

        void AutoSearchAndInstall(string sourcePath);

        SearchForUpdateResult SearchForUpdates(string sourcePath, EventHandler<DownloadProgressChangedEventArgs> progressHandler);

        /// <summary>
        /// Takes the same SelectUpdatesDialogItem list that IFileLoadService.Install receives, plus
        /// a progress handler.
        /// </summary>
        string InstallUpdates(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler);

        event EventHandler<StatusBarDownloadProgressChangedEventArgs> StatusBarChanged;

        /// <summary>
        /// Both flags are publicly settable, so callers can change them independently of Cancel.
        /// </summary>
        bool UpdateInProgress { get; set; }
        bool CancelInProgress { get; set; }
        void Cancel();
    }
}
