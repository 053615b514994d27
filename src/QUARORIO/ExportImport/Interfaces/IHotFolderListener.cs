/*
 * Service contract exposing a folder, a filter string, a settable SyncObject and a NewFileReceived
 * event.
 */
using System;
using System.IO;
using QUARORIO.ExportImport.EventArguments;

namespace QUARORIO.ExportImport.Interfaces
{
    public interface IHotFolderListener : IService
    {
        object SyncObject { get; set; }

        DirectoryInfo Folder { get; }

        string Filter { get; set; }

        event EventHandler<NewFileReceivedEventArgs> NewFileReceived;
    }
}
