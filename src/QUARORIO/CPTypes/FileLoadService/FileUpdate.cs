using System;
using System.Collections.Generic;
using System.IO;

namespace QUARORIO.CPTypes.FileLoadService
{
    /// <summary>
    /// Eventargs for file update class.
    /// </summary>
    public class FileUpdateEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Result of the update
        /// </summary>
        public UpdateResult Result { get; set; }

        /// <summary>
        /// List with updated items
        /// </summary>
        public List<FileUpdateItem> UpdatedItems { get; set; }

        #endregion

    }

    /// <summary>
    /// File download item
    /// </summary>
    public class FileUpdateItem
    {
        /// <summary>
        /// Item id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Was selected for update
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Type of download
        /// </summary>
        public EntityType DownloadType { get; set; }

        /// <summary>
        /// FileSize is a long, so values above int.MaxValue fit.
        /// </summary>
        public string Name { get; set; }

        public DateTime CreationDate { get; set; }

        public long FileSize { get; set; }

        /// <summary>
        /// Type from where its downloaded
        /// </summary>
        public RepositoryType RepositoryType { get; set; }

        /// <summary>
        /// Location of download
        /// </summary>
        public string LocationInRepository { get; set; }

        /// <summary>
        /// Update type
        /// </summary>
        public UpdateType UpdateType { get; set; }
    }

    /// <summary>
    /// Progress status on download
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Progress percent
        /// </summary>
        public readonly int ProgressPercent;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="progressPercent"></param>
        public DownloadProgressChangedEventArgs(int progressPercent)
        {
            // The value is stored as given and not clamped to 0..100.
            ProgressPercent = progressPercent;
        }
    }

    /// <summary>
    /// Progress status on download with status information for display on status bar
    /// </summary>
    public class StatusBarDownloadProgressChangedEventArgs : DownloadProgressChangedEventArgs
    {
        /// <summary>
        /// Message
        /// </summary>
        public readonly string Message;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="message"></param>
        public StatusBarDownloadProgressChangedEventArgs(int progress, string message)
            : base(progress)
        {
            // The message is stored as given, and null is not replaced.
            Message = message;
        }
    }
}
