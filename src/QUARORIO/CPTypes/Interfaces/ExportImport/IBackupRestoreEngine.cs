using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// This interface describes methods, properties and events that can be
    /// used for backup and restore operation over the database and folders
    /// </summary>
    public interface IBackupRestoreEngine
    {
        /// <summary>
        /// List of log item objects
        /// </summary>
        List<BackupRestoreLogItem> LogItems { get; }

        /// <summary>
        /// Backup action. This method is used to start backup proccesing of QUARORIO environment
        /// </summary>
        /// <param name="path">Backup file path from UI</param>
        bool Backup(String path);

        /// <summary>
        /// Cancel backup process of QUARORIO environment
        /// </summary>
        void CancelBackup();

        /// <summary>
        /// Restore process. This method is used to start restore proccesing of QUARORIO environment
        /// </summary>
        /// <param name="backupFilePath">Backup file path to restore</param>
        bool Restore(FileInfo backupFilePath);

        /// <summary>
        /// Cancel restore proccess of QUARORIO environment
        /// </summary>
        void CancelRestore();

        /// <summary>
        /// QUARORIO Backup/Restore environment initialization.
        /// This method must be called before Backup or Restore method.
        /// </summary>
        void Init(ICPSystem cpSystem);

        /// <summary>
        /// This event is used to notify that item progress is changed.
        /// </summary>
        event EventHandler<QuarorioExportImportProgressChangedEventArgs> ItemProgressChanged;

        /// <summary>
        /// This event is used to notify that progress is changed.
        /// </summary>
        event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// This event informs that backup started.
        /// </summary>
        event EventHandler<BackupRestoreJobStartedEventArgs> BackupStarted;

        /// <summary>
        /// This event informs that backup finish.
        /// </summary>
        event EventHandler<BackupRestoreJobFinishedEventArgs> BackupFinished;

        /// <summary>
        /// This event informs that restore finished.
        /// </summary>
        event EventHandler<BackupRestoreJobFinishedEventArgs> RestoreFinished;

        /// <summary>
        /// This event is used to know folder paths from the target quarorio installation (before import).
        /// Source installation folder paths may be different in some places (shared path, other installation drive)
        /// for target installation
        /// </summary>
        event EventHandler<QuarorioFolderPathsFixNeddedEventArgs> FolderPathsFixNedded;

        /// <summary>
        /// Event occures when import overwrite dialig need to be shown.
        /// </summary>
        event EventHandler<QuarorioExportImportShowOverwriteDlgEventArgs> ShowOverwriteDialogEvent;

        /// <summary>
        /// Event is fired when restore operation is interrupted
        /// </summary>
        event EventHandler<RestoreInterruptedEventArgs> RestoreInterrupted;

        /// <summary>
        /// Event is fired when restore operation can't be canceled
        /// </summary>
        event EventHandler<EventArgs> RestoreCancelForbidden;
    }
}
