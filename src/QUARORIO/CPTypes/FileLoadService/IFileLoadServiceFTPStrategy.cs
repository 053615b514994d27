/*
 * FTP strategy that adds downloading an IDownloadable with progress events.
 */
using System;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IFileLoadServiceFTPStrategy : IFileLoadServiceStrategy
    {
        void Download(IDownloadable source, EventHandler<DownloadProgressChangedEventArgs> progressHandler);
    }
}
