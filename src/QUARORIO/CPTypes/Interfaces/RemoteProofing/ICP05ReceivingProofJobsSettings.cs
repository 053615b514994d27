/*
 * Holds the settings for receiving proof jobs, either downloaded from an FTP server or picked up
 * from an import hotfolder. Update methods change related settings together. The FTP connection
 * group changes in one call, as do the hotfolder switch with its path, the backup folder, and the
 * handling of oversized paper with whether imported jobs are put on hold. Separate events are
 * declared for changes to the FTP import switch and to automated job import. One more event
 * signals a request to edit dongle serial numbers.
 */
using System;
using System.IO;
namespace QUARORIO.CPTypes.Interfaces.RemoteProofing
{
    public interface ICP05ReceivingProofJobsSettings
    {
        bool AutomatedJobImportFromFtp { get; set; }
        string FtpDownloadServerUrl { get; set; }
        int FtpDownloadPort { get; set; }
        string FtpDownloadUserName { get; set; }
        string FtpDownloadPassword { get; set; }
        int FtpDownloadNumberOfRetries { get; set; }
        string FtpDownloadTargetDir { get; set; }
        DirectoryInfo FtpDownloadHotFolderPath { get; set; }
        bool FtpDeleteJobAfterDownload { get; set; }

        /// <summary>
        /// Read-only, so the password and errors file paths of each hotfolder cannot be set through
        /// this interface.
        /// </summary>
        FileInfo FtpDownloadHotFolderPasswordFilePath { get; }
        FileInfo FtpDownloadHotFolderErrorsFilePath { get; }
        bool ImportJobWithHotFolder { get; set; }
        DirectoryInfo ImportHotFolderPath { get; set; }
        DirectoryInfo DefaultBackupFolderPath { get; set; }

        FileInfo ImportHotFolderPasswordFilePath { get; }
        FileInfo ImportHotFolderErrorsFilePath { get; }
        ImportBigPaperSizeJobHandlings ImportJobsWithBigPaperSize { get; set; }
        bool PutImportedRemoteProofJobsOnHeld { get; set; }


        event EventHandler<EventArgs>? DongleSerialNumbersEditInvoked;


        void Init();
        void UpdateJobImportFtpSettings(bool automatedJobImportFromFtp, string ftpDownloadServerUrl, int ftpDownloadPort, string ftpDownloadUserName, string ftpDownloadPassword, int ftpDownloadNumberOfRetries, string ftpDownloadTargetDir, DirectoryInfo ftpDownloadHotFolderPath, bool ftpDeleteJobAfterDownload);
        void UpdateJobImportFtpFunctionality(bool automatedJobImportFromFtp);
        void UpdateHotfolderSettings(bool importJobWithHotfolder, DirectoryInfo importHotfolderPath);
        void UpdateHotfolderSettings(DirectoryInfo defaultBackupFolderPath);
        void UpdateJobImportFunctionality(bool importJobWithHotfolder);
        void UpdateImportJobHandling(ImportBigPaperSizeJobHandlings importJobsWithBigPaperSize, bool putImportedRemoteProofJobsOnHeld);

        event EventHandler<EventArgs>? AutomatedJobImportFromFtpChanged;
        event EventHandler<EventArgs>? AutomatedJobImportChanged;
    }
}
