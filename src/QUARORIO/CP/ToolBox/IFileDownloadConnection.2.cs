/*
 * Collects file paths through Add, then StartDownload fetches them while ProgressChanged,
 * UIMessage and DownloadFinished report back; ModeOfStrings says whether the paths are relative or
 * absolute, alongside a SystemRoot.
 */
using System;
using QUARORIO.CP.ConsistencyCheck;

namespace QUARORIO.CP.ToolBox
{
    internal interface IFileDownloadConnection
    {
        FilePathMode ModeOfStrings
        {
            get;
            set;
        }

        string SystemRoot
        {
            get;
            set;
        }

        bool IsNeccessary
        {
            get;
        }

        bool Add(string filepathname);

        void StartDownload();

        event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        event EventHandler DownloadFinished;

        event EventHandler<MessageEventArgs> UIMessage;
    }
}
