/*
 * Holds the settings for taking in remote proof jobs, both by FTP download and by an import hot
 * folder, and mirrors them to the database info table, one key per setting. The constructor loads
 * nothing; Init must be called to read stored values over the defaults. Each Update method sets
 * its properties and writes them immediately. The two switches for the import ways raise their
 * Changed event only when the flag actually changes. The password and error file paths are derived
 * from the hot folders on every read.
 */
using System;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// Settings for receiving remote proof jobs (FTP download and import hot folder), kept in the
    /// database info table.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CP05ReceivingProofJobsSettings : ICP05ReceivingProofJobsSettings
    {
        private const string DbInfoId = "CP05ReceivingProofJobsSettings";
        private const string PasswordFileName = "Passwords.txt";
        private const string ErrorsFileName = "Errors.txt";

        private readonly IDbCommon _dbCommon;

        public CP05ReceivingProofJobsSettings(IDbCommon dbCommon)
        {
            _dbCommon = dbCommon;
        }

        public event EventHandler<EventArgs> DongleSerialNumbersEditInvoked;
        public event EventHandler<EventArgs> AutomatedJobImportFromFtpChanged;
        public event EventHandler<EventArgs> AutomatedJobImportChanged;

        public bool AutomatedJobImportFromFtp { get; set; }
        public string FtpDownloadServerUrl { get; set; }
        /// <summary>
        /// Port 21 and three retries remain in effect while nothing is stored.
        /// </summary>
        public int FtpDownloadPort { get; set; } = 21;
        public string FtpDownloadUserName { get; set; }
        public string FtpDownloadPassword { get; set; }
        public int FtpDownloadNumberOfRetries { get; set; } = 3;
        public string FtpDownloadTargetDir { get; set; }
        public DirectoryInfo FtpDownloadHotFolderPath { get; set; }
        public bool FtpDeleteJobAfterDownload { get; set; }
        public bool ImportJobWithHotFolder { get; set; }
        public DirectoryInfo ImportHotFolderPath { get; set; }
        public DirectoryInfo DefaultBackupFolderPath { get; set; }
        public ImportBigPaperSizeJobHandlings ImportJobsWithBigPaperSize { get; set; }
        public bool PutImportedRemoteProofJobsOnHeld { get; set; }

        /// <summary>
        /// Derived on each read and null while the folder is null; a hot folder C:\Hot gives
        /// C:\Hot\Passwords.txt.
        /// </summary>
        public FileInfo FtpDownloadHotFolderPasswordFilePath => InFolder(FtpDownloadHotFolderPath, PasswordFileName);
        public FileInfo FtpDownloadHotFolderErrorsFilePath => InFolder(FtpDownloadHotFolderPath, ErrorsFileName);
        public FileInfo ImportHotFolderPasswordFilePath => InFolder(ImportHotFolderPath, PasswordFileName);
        public FileInfo ImportHotFolderErrorsFilePath => InFolder(ImportHotFolderPath, ErrorsFileName);


        /// <summary>
        /// Reads the stored settings; a value never stored keeps its default.
        /// </summary>
        public void Init()
        {
            // Each value falls back to what the property holds now, so keys never stored keep the
            // defaults.
            AutomatedJobImportFromFtp = ReadBool("AutomatedJobImportFromFtp", AutomatedJobImportFromFtp);
            FtpDownloadServerUrl = Read("FtpDownloadServerUrl") ?? FtpDownloadServerUrl;
            FtpDownloadPort = ReadInt("FtpDownloadPort", FtpDownloadPort);
            FtpDownloadUserName = Read("FtpDownloadUserName") ?? FtpDownloadUserName;
            FtpDownloadPassword = Read("FtpDownloadPassword") ?? FtpDownloadPassword;
            FtpDownloadNumberOfRetries = ReadInt("FtpDownloadNumberOfRetries", FtpDownloadNumberOfRetries);
            FtpDownloadTargetDir = Read("FtpDownloadTargetDir") ?? FtpDownloadTargetDir;
            // A folder stored as empty text reads as null here, and the current folder is kept.
            FtpDownloadHotFolderPath = ReadDir("FtpDownloadHotFolderPath") ?? FtpDownloadHotFolderPath;
            FtpDeleteJobAfterDownload = ReadBool("FtpDeleteJobAfterDownload", FtpDeleteJobAfterDownload);
            ImportJobWithHotFolder = ReadBool("ImportJobWithHotFolder", ImportJobWithHotFolder);
            ImportHotFolderPath = ReadDir("ImportHotFolderPath") ?? ImportHotFolderPath;
            DefaultBackupFolderPath = ReadDir("DefaultBackupFolderPath") ?? DefaultBackupFolderPath;
            // Reads the enum name written by UpdateImportJobHandling; an unknown name keeps the
            // current value.
            if (Enum.TryParse(Read("ImportJobsWithBigPaperSize"), out ImportBigPaperSizeJobHandlings handling))
                ImportJobsWithBigPaperSize = handling;
            PutImportedRemoteProofJobsOnHeld = ReadBool("PutImportedRemoteProofJobsOnHeld", PutImportedRemoteProofJobsOnHeld);
        }

        public void UpdateJobImportFtpSettings(bool automatedJobImportFromFtp, string ftpDownloadServerUrl, int ftpDownloadPort, string ftpDownloadUserName,
            string ftpDownloadPassword, int ftpDownloadNumberOfRetries, string ftpDownloadTargetDir, DirectoryInfo ftpDownloadHotFolderPath, bool ftpDeleteJobAfterDownload)
        {
            FtpDownloadServerUrl = ftpDownloadServerUrl;
            FtpDownloadPort = ftpDownloadPort;
            FtpDownloadUserName = ftpDownloadUserName;
            FtpDownloadPassword = ftpDownloadPassword;
            FtpDownloadNumberOfRetries = ftpDownloadNumberOfRetries;
            FtpDownloadTargetDir = ftpDownloadTargetDir;
            FtpDownloadHotFolderPath = ftpDownloadHotFolderPath;
            FtpDeleteJobAfterDownload = ftpDeleteJobAfterDownload;
            Write("FtpDownloadServerUrl", FtpDownloadServerUrl);
            Write("FtpDownloadPort", FtpDownloadPort.ToString());
            Write("FtpDownloadUserName", FtpDownloadUserName);
            Write("FtpDownloadPassword", FtpDownloadPassword);
            Write("FtpDownloadNumberOfRetries", FtpDownloadNumberOfRetries.ToString());
            Write("FtpDownloadTargetDir", FtpDownloadTargetDir);
            Write("FtpDownloadHotFolderPath", FtpDownloadHotFolderPath?.FullName);
            Write("FtpDeleteJobAfterDownload", FtpDeleteJobAfterDownload.ToString());
            // The on/off flag goes through UpdateJobImportFtpFunctionality, so its event fires
            // after all other values are saved.
            UpdateJobImportFtpFunctionality(automatedJobImportFromFtp);
        }

        public void UpdateJobImportFtpFunctionality(bool automatedJobImportFromFtp)
        {
            // Compared before assigning, so the event fires only on a real change; the flag is
            // written either way.
            bool changed = AutomatedJobImportFromFtp != automatedJobImportFromFtp;
            AutomatedJobImportFromFtp = automatedJobImportFromFtp;
            Write("AutomatedJobImportFromFtp", AutomatedJobImportFromFtp.ToString());
            if (changed)
                AutomatedJobImportFromFtpChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateHotfolderSettings(bool importJobWithHotfolder, DirectoryInfo importHotfolderPath)
        {
            ImportHotFolderPath = importHotfolderPath;
            Write("ImportHotFolderPath", ImportHotFolderPath?.FullName);
            UpdateJobImportFunctionality(importJobWithHotfolder);
        }

        /// <summary>
        /// Stores the backup folder only and raises no event.
        /// </summary>
        public void UpdateHotfolderSettings(DirectoryInfo defaultBackupFolderPath)
        {
            DefaultBackupFolderPath = defaultBackupFolderPath;
            Write("DefaultBackupFolderPath", DefaultBackupFolderPath?.FullName);
        }

        public void UpdateJobImportFunctionality(bool importJobWithHotfolder)
        {
            bool changed = ImportJobWithHotFolder != importJobWithHotfolder;
            ImportJobWithHotFolder = importJobWithHotfolder;
            Write("ImportJobWithHotFolder", ImportJobWithHotFolder.ToString());
            if (changed)
                AutomatedJobImportChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateImportJobHandling(ImportBigPaperSizeJobHandlings importJobsWithBigPaperSize, bool putImportedRemoteProofJobsOnHeld)
        {
            ImportJobsWithBigPaperSize = importJobsWithBigPaperSize;
            PutImportedRemoteProofJobsOnHeld = putImportedRemoteProofJobsOnHeld;
            // Written as enum names, which Init parses back.
            Write("ImportJobsWithBigPaperSize", ImportJobsWithBigPaperSize.ToString());
            Write("PutImportedRemoteProofJobsOnHeld", PutImportedRemoteProofJobsOnHeld.ToString());
        }

        private static FileInfo InFolder(DirectoryInfo folder, string fileName)
        {
            return folder == null ? null : new FileInfo(Path.Combine(folder.FullName, fileName));
        }

        private string Read(string key)
        {
            string value;
            // Null when there is no database object or the key was never stored.
            return _dbCommon != null && _dbCommon.ReadDbInfo(DbInfoId, key, out value) ? value : null;
        }

        private bool ReadBool(string key, bool defaultValue)
        {
            return bool.TryParse(Read(key), out bool value) ? value : defaultValue;
        }

        private int ReadInt(string key, int defaultValue)
        {
            return int.TryParse(Read(key), out int value) ? value : defaultValue;
        }

        private DirectoryInfo ReadDir(string key)
        {
            string path = Read(key);
            // Empty text counts as no folder.
            return string.IsNullOrEmpty(path) ? null : new DirectoryInfo(path);
        }

        private void Write(string key, string value)
        {
            // Null is written as empty text, which ReadDir later treats as no folder.
            _dbCommon?.WriteDbInfo(DbInfoId, key, value ?? string.Empty);
        }
    }
}
