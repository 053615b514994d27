using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;

namespace QUARORIO.CPTypes.Interfaces.BackupRestore
{
    /// <summary>
    /// This interface describes the task specific 
    /// methods used for backup and restore
    /// </summary>
    public interface IBackupRestoreTask
    {
        /// <summary>
        /// Export Import Stripe restore.
        /// </summary>
        /// <param name="restoreXmlDoc">Xml Document for restore</param>
        bool Restore(XmlDocument restoreXmlDoc);

        /// <summary>
        /// Restoring user folder sharing.
        /// </summary>
        void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList);
// ReSharper disable once UnusedMethodReturnValue
        /// <summary>
        /// Export Import Stripe backup.
        /// </summary>
        /// <returns>XmlDocument that represent a backup it</returns>
        XmlDocument Backup();

        /// <summary>
        /// Raised when backup starts
        /// </summary>
        event EventHandler<BackupRestoreJobStartedEventArgs> BackupStarted;

        /// <summary>
        /// Raised when backup finishes
        /// </summary>
        event EventHandler<BackupRestoreJobFinishedEventArgs> BackupFinished;

        /// <summary>
        /// Raised then restore finishes
        /// </summary>
        event EventHandler<BackupRestoreJobFinishedEventArgs> RestoreFinished;

        /// <summary>
        /// Event occures when import overwrite dialig need to be shown.
        /// </summary>
        event EventHandler<QuarorioExportImportShowOverwriteDlgEventArgs> ShowOverwriteDlg;

        /// <summary>
        /// Raised to update a progress information
        /// </summary>
        event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;       
    }
}
