/*
 * Entry point for file loading, offering an FTP strategy, a file service strategy and an OpenColor
 * strategy. It resolves entity file references with progress events, lists pending update items
 * and installs a chosen list of them. It also refreshes the FTP connection and flags whether a
 * scheduled search is running.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IFileLoadService
    {
        IFileLoadServiceFTPStrategy FTP { get; }

        IFileLoadServiceStrategy FileService { get; }

        IFileLoadServiceStrategy OpenColor { get; }

        bool ResolveFileReferences(IList<IEntity> entities, EventHandler<DownloadProgressChangedEventArgs> progressHandler);

        List<SelectUpdatesDialogItem> LoadPendingEntityUpdateItems();

        void Install(List<SelectUpdatesDialogItem> data);

        void RefreshFTPConnection();

        bool IsScheduledSearchInProgress { get; set; }
    }
}
