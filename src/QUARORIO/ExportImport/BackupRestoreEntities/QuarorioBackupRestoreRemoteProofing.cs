/*
 * Backs up and restores the remote-proofing settings as a single RemoteProofing XML element.
 * Backup creates that root in _xmlDocument and lets the default remote wizard settings write onto
 * it. It then adds one group each for email, FTP download, hot folder, sending and import handling
 * through CreateXmlNode, and finally rewrites the three folder-path nodes. Restore finds
 * EnvironmentBackup/RemoteProofing and runs its XML through RestoreArchivedFiles. It reloads the
 * result into _xmlDocument, and the Restore*DB helpers read it back and push values into the
 * settings objects in a fixed order. _xmlDocument is the shared state: every Create* and Restore*
 * helper works on whatever Backup or Restore last loaded into it. RestoreFolders is a separate
 * entry point that handles archived folders under the same element.
 */
using QUARORIO.BasicTools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreRemoteProofing : QuarorioBaseBackupRestoreTask
    {
        /// <summary>
        /// Working document shared by the Create* helpers during backup and by the Restore*DB
        /// helpers during restore; each Backup or Restore call replaces it.
        /// </summary>
        private XmlDocument _xmlDocument;

        public QuarorioBackupRestoreRemoteProofing(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = Resources.SysBcpRst_RemoteProofing_task_name;
        }

        public override XmlDocument Backup()
        {
            BackupRestoreJobStartedEventArgs backupJobStartedEventArgs = new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID);
            OnBackupStarted(backupJobStartedEventArgs);

            List<string> exceptionsList = new List<string>();
            _xmlDocument = new XmlDocument();
            XmlNode rootNode = _xmlDocument.CreateElement("RemoteProofing");
            _xmlDocument.AppendChild(rootNode);
            // The wizard settings write onto the root; the groups added afterwards are located
            // through _xmlDocument.DocumentElement rather than through this variable.
            rootNode = _cpSystem.DefaultRemoteCaliWizardSettings.SetXmlNode(rootNode);
            // Progress is reported at fixed points (33, 66, 100) rather than per setting.
            CalculateProgress(0, 100, 33);

            CreateEmailSettingsXml();
            CreateDownloadFtpSettingsXml();
            CalculateProgress(0, 100, 66);

            CreateHotFolderSettingsXml();
            CreateSendingProofJobsSettings();
            CreateImportJobHandlingSettingsXml();

            CalculateProgress(0, 100, 100);

            // This must run after all groups exist, because it finds the folder nodes by path;
            // called earlier, each lookup would return null.
            UpdateFolderPathNodes();

            LogSuccess(Resources.SysBcpRst_RemoteProofing_Bcp_success_msg);
            _logItem.TaskResult = CheckLogItemFinalResult();

            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnBackupFinished(backupJobFinishedEventArgs);

            return _xmlDocument;
        }

        public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            // Without a RemoteProofing element the list of unrestorable folders is left unchanged.
            XmlNode rootRestoreNode = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/RemoteProofing");
            if (rootRestoreNode != null)
            {
                RestoreArchivedFolders(rootRestoreNode, unrestorableFoldersNodeList);
            }
        }

        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> exceptionsList = new List<string>();
            bool successfulRestore = restoreXmlDoc != null;
            if (successfulRestore)
            {
                XmlNode rootNode = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/RemoteProofing");

                if (rootNode != null)
                {
                    string strRemoteProofingRuleSets = string.Empty;
                    // The archive step's result replaces successfulRestore; only when it succeeds
                    // is the returned XML loaded and applied.
                    successfulRestore = RestoreArchivedFiles(rootNode.OuterXml, out strRemoteProofingRuleSets);
                    if (successfulRestore)
                    {
                        _xmlDocument = new XmlDocument();
                        _xmlDocument.LoadXml(strRemoteProofingRuleSets);
                        CalculateProgress(0, 100, 10);
                        // The helpers run in this order, each reading from _xmlDocument, with
                        // progress at 10, 30, 50, 70 and 90 between them.
                        RestoreEmailSettingsDB();
                        CalculateProgress(0, 100, 30);
                        RestoreDownloadFtpSettingsDB();
                        CalculateProgress(0, 100, 50);
                        RestoreHotFolderSettingsDB();
                        CalculateProgress(0, 100, 70);
                        RestoreSendingProofJobsSettingsDB();
                        CalculateProgress(0, 100, 90);
                        RestoreImportJobHandlingDB();
                    }
                }
                LogSuccess(Resources.SysBcpRst_RemoteProofing_Rst_success_msg);
            }
            else
            {
                // This branch is reached only for a null document; a missing RemoteProofing
                // element still goes to the success log above.
                LogError(Resources.SysBcpRst_RemoteProofing_Rst_failed_msg);
            }

            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);

            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnRestoreFinished(backupJobFinishedEventArgs);
            return successfulRestore;
        }

        private void CreateEmailSettingsXml()
        {
            string parentNodeName = "EmailSettings";

            CreateXmlNode(parentNodeName, "SenderEmailAddress", _cpSystem.CP05EmailSettings.SenderEmailAddress);
            CreateXmlNode(parentNodeName, "Password", _cpSystem.CP05EmailSettings.Password);
            // Invariant culture keeps the number format matching the invariant int.Parse in
            // RestoreEmailSettingsDB.
            CreateXmlNode(parentNodeName, "SmtpPort", _cpSystem.CP05EmailSettings.SmtpPort.ToString(CultureInfo.InvariantCulture));
            CreateXmlNode(parentNodeName, "SmtpServer", _cpSystem.CP05EmailSettings.SmtpServer);
            CreateXmlNode(parentNodeName, "UserName", _cpSystem.CP05EmailSettings.UserName);
            // bool.ToString writes True or False, which bool.Parse reads back on restore.
            CreateXmlNode(parentNodeName, "UseSSL", _cpSystem.CP05EmailSettings.UseSSL.ToString(CultureInfo.InvariantCulture));
        }

        private void CreateDownloadFtpSettingsXml()
        {
            string parentNodeName = "DownloadFtpSettings";
            ICP05ReceivingProofJobsSettings receivingProofJobsSettings = _cpSystem.CP05ReceivingProofJobsSettings;
            CreateXmlNode(parentNodeName, "FtpDownloadServerUrl", receivingProofJobsSettings.FtpDownloadServerUrl);
            CreateXmlNode(parentNodeName, "FtpDownloadPort", receivingProofJobsSettings.FtpDownloadPort.ToString(NumberFormatInfo.InvariantInfo));
            CreateXmlNode(parentNodeName, "FtpDownloadTargetDir", receivingProofJobsSettings.FtpDownloadTargetDir);
            CreateXmlNode(parentNodeName, "FtpDownloadUserName", receivingProofJobsSettings.FtpDownloadUserName);
            CreateXmlNode(parentNodeName, "FtpDownloadPassword", receivingProofJobsSettings.FtpDownloadPassword);
            CreateXmlNode(parentNodeName, "FtpDownloadNumberOfRetries", receivingProofJobsSettings.FtpDownloadNumberOfRetries.ToString(NumberFormatInfo.InvariantInfo));
            // FullName stores the absolute directory path; an unset folder is written empty.
            CreateXmlNode(parentNodeName, "FtpDownloadHotFolderPath", receivingProofJobsSettings.FtpDownloadHotFolderPath?.FullName);
            CreateXmlNode(parentNodeName, "FtpDeleteJobAfterDownload", receivingProofJobsSettings.FtpDeleteJobAfterDownload.ToString(CultureInfo.InvariantCulture));
            // The value of AutomatedJobImportFromFtp is stored under the element name
            // FtpDownloadStartService, and restore passes it back as the first argument of
            // UpdateJobImportFtpSettings.
            CreateXmlNode(parentNodeName, "FtpDownloadStartService", receivingProofJobsSettings.AutomatedJobImportFromFtp.ToString(CultureInfo.InvariantCulture));
        }

        private void CreateHotFolderSettingsXml()
        {
            string parentNodeName = "HotFolderSettings";

            CreateXmlNode(parentNodeName, "ImportWithHotFolder", _cpSystem.CP05ReceivingProofJobsSettings.ImportJobWithHotFolder.ToString(CultureInfo.InvariantCulture));
            // An unset folder gives null, which ends up as an empty element; restore turns empty
            // text back into a null DirectoryInfo.
            CreateXmlNode(parentNodeName, "HotFolderPath", _cpSystem.CP05ReceivingProofJobsSettings.ImportHotFolderPath?.FullName);
            CreateXmlNode(parentNodeName, "DefaultBackupFolderPath", _cpSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath?.FullName);
        }

        private void CreateSendingProofJobsSettings()
        {
            string parentNodeName = "SendingProofJobsSettings";

            CreateXmlNode(parentNodeName, "EmailAddress", _cpSystem.CP05SendingProofJobsSettings.EmailAddress);
        }

        private void CreateImportJobHandlingSettingsXml()
        {
            string parentNodeName = "ImportJobHandlingSettings";
            // The enum is written by name without a culture; RestoreImportJobHandlingDB reads it
            // back with a case-insensitive Enum.Parse.
            CreateXmlNode(parentNodeName, "ImportBigPaperSizeJob", _cpSystem.CP05ReceivingProofJobsSettings.ImportJobsWithBigPaperSize.ToString());
            CreateXmlNode(parentNodeName, "PutImportedRemoteProofJobsOnHeld", _cpSystem.CP05ReceivingProofJobsSettings.PutImportedRemoteProofJobsOnHeld.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds one child element with the given text under a group element of the root, creating
        /// the group on first use. The six EmailSettings calls therefore produce one EmailSettings
        /// element with six children. The root must already exist on _xmlDocument.
        /// </summary>
        private void CreateXmlNode(string parentNodeName, string nodeName, string value)
        {
            XmlNode parentNode = null;
            XmlNode childNode = null;

            if (_xmlDocument.DocumentElement.SelectSingleNode(parentNodeName) == null)
            {
                parentNode = _xmlDocument.CreateElement(parentNodeName);
                _xmlDocument.DocumentElement.AppendChild(parentNode);
            }

            // Selecting again covers both cases, a group just created above and one created by an
            // earlier call.
            parentNode = _xmlDocument.DocumentElement.SelectSingleNode(parentNodeName);
            childNode = _xmlDocument.CreateElement(nodeName);
            childNode.InnerText = value;
            parentNode.AppendChild(childNode);
        }

        private void UpdateFolderPathNodes()
        {
            // Paths start at RemoteProofing because they are evaluated from the document node, not
            // from the root element.
            string ftpDownloadHotFolderPathNodePath = "RemoteProofing/DownloadFtpSettings/FtpDownloadHotFolderPath";
            XmlNode ftpDownloadHotFolderNode = _xmlDocument.SelectSingleNode(ftpDownloadHotFolderPathNodePath);
            UpdateFilePathForSingleNode(_xmlDocument, ftpDownloadHotFolderNode, false, true);

            string hotFolderPathNodePath = "RemoteProofing/HotFolderSettings/HotFolderPath";
            XmlNode hotFolderPathNode = _xmlDocument.SelectSingleNode(hotFolderPathNodePath);
            UpdateFilePathForSingleNode(_xmlDocument, hotFolderPathNode, false, true);

            string defaultBackupFolderPathNodePath = "RemoteProofing/HotFolderSettings/DefaultBackupFolderPath";
            XmlNode defaultBackupFolderPathNode = _xmlDocument.SelectSingleNode(defaultBackupFolderPathNodePath);
            UpdateFilePathForSingleNode(_xmlDocument, defaultBackupFolderPathNode, false, true);
        }

        private void RestoreEmailSettingsDB()
        {
            // Every EmailSettings child is required: if one is missing, SelectSingleNode returns
            // null and reading InnerText throws.
            string smtpServer = _xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/SmtpServer").InnerText;
            string username = _xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/UserName").InnerText;
            string password = _xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/Password").InnerText;
            string senderEmail = _xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/SenderEmailAddress").InnerText;
            // int.Parse throws on empty or non-numeric text, so an empty SmtpPort element stops
            // the restore with an exception.
            int smtpPort = int.Parse(_xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/SmtpPort").InnerText, NumberFormatInfo.InvariantInfo);
            bool useSsl = bool.Parse(_xmlDocument.DocumentElement.SelectSingleNode("EmailSettings/UseSSL").InnerText);

            _cpSystem.CP05EmailSettings.UpdateCP05EmailSettings(smtpServer, username, password, senderEmail, smtpPort, useSsl);
        }

        private void RestoreDownloadFtpSettingsDB()
        {
            XmlNode downloadFtpSettingNode = _xmlDocument.DocumentElement.SelectSingleNode("DownloadFtpSettings");
            // DownloadFtpSettings is optional; when absent, defaults are applied instead: service
            // off, empty server and credentials, port 21, zero retries, no delete, and a
            // DownloadedFilesFromFtp folder under the suite's application data path.
            if (downloadFtpSettingNode != null)
            {
                string ftpDownloadServerUrl = downloadFtpSettingNode.SelectSingleNode("FtpDownloadServerUrl").InnerText;
                int ftpDownloadPort = int.Parse(downloadFtpSettingNode.SelectSingleNode("FtpDownloadPort").InnerText, NumberFormatInfo.InvariantInfo);
                string ftpDownloadTargetDir = downloadFtpSettingNode.SelectSingleNode("FtpDownloadTargetDir").InnerText;
                string ftpDownloadUserName = downloadFtpSettingNode.SelectSingleNode("FtpDownloadUserName").InnerText;
                string ftpDownloadPassword = downloadFtpSettingNode.SelectSingleNode("FtpDownloadPassword").InnerText;
                int ftpDownloadNumberOfRetries = int.Parse(downloadFtpSettingNode.SelectSingleNode("FtpDownloadNumberOfRetries").InnerText, NumberFormatInfo.InvariantInfo);
                string ftpDownloadHotFolder = downloadFtpSettingNode.SelectSingleNode("FtpDownloadHotFolderPath").InnerText;
                // Empty text becomes a null folder, the reverse of the ?.FullName written at
                // backup.
                DirectoryInfo ftpDownloadHotFolderPath = ftpDownloadHotFolder.Length == 0 ? null : new DirectoryInfo(ftpDownloadHotFolder);
                bool ftpDownloadStartService = bool.Parse(downloadFtpSettingNode.SelectSingleNode("FtpDownloadStartService").InnerText);
                bool ftpDeleteJobAfterDownload = bool.Parse(downloadFtpSettingNode.SelectSingleNode("FtpDeleteJobAfterDownload").InnerText);

                _cpSystem.CP05ReceivingProofJobsSettings.UpdateJobImportFtpSettings(ftpDownloadStartService, ftpDownloadServerUrl, ftpDownloadPort, ftpDownloadUserName, ftpDownloadPassword, ftpDownloadNumberOfRetries, ftpDownloadTargetDir, ftpDownloadHotFolderPath, ftpDeleteJobAfterDownload);
            }
            else
            {
                _cpSystem.CP05ReceivingProofJobsSettings.UpdateJobImportFtpSettings(false, string.Empty, 21, string.Empty, string.Empty, 0,
                                                                                string.Empty, new DirectoryInfo(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "DownloadedFilesFromFtp")), false);
            }
        }

        private void RestoreHotFolderSettingsDB()
        {
            // ImportWithHotFolder and HotFolderPath are required here, and both are applied
            // together in the first update call.
            bool importWithHotFolder = bool.Parse(_xmlDocument.DocumentElement.SelectSingleNode("HotFolderSettings/ImportWithHotFolder").InnerText);
            string hotFolder = _xmlDocument.DocumentElement.SelectSingleNode("HotFolderSettings/HotFolderPath").InnerText;
            DirectoryInfo hotFolderPath = hotFolder.Length == 0 ? null : new DirectoryInfo(hotFolder);
            _cpSystem.CP05ReceivingProofJobsSettings.UpdateHotfolderSettings(importWithHotFolder, hotFolderPath);

            XmlNode defaultBackupFolder = _xmlDocument.DocumentElement.SelectSingleNode("HotFolderSettings/DefaultBackupFolderPath");
            // DefaultBackupFolderPath is optional: when missing or empty, the second update is not
            // called and the current default backup folder is left as it is.
            if (defaultBackupFolder != null && !string.IsNullOrEmpty(defaultBackupFolder.InnerText))
            {
                DirectoryInfo defaultBackupFolderPath = new DirectoryInfo(defaultBackupFolder.InnerText);
                _cpSystem.CP05ReceivingProofJobsSettings.UpdateHotfolderSettings(defaultBackupFolderPath);
            }
        }

        private void RestoreSendingProofJobsSettingsDB()
        {
            string emailAddress = _xmlDocument.DocumentElement.SelectSingleNode("SendingProofJobsSettings/EmailAddress").InnerText;
            _cpSystem.CP05SendingProofJobsSettings.UpdateReceivingEmailNotificationsFromRemoteSites(emailAddress);
        }

        private void RestoreImportJobHandlingDB()
        {
            XmlNode field = _xmlDocument.DocumentElement.SelectSingleNode("ImportJobHandlingSettings/ImportBigPaperSizeJob");
            // ImportBigPaperSizeJob is required, and a name that matches no enum member makes
            // Enum.Parse throw.
            ImportBigPaperSizeJobHandlings importBigPaperSizeJobHandlings = (ImportBigPaperSizeJobHandlings)System.Enum.Parse(typeof(ImportBigPaperSizeJobHandlings), field.InnerText, true);

            // PutImportedRemoteProofJobsOnHeld is optional and defaults to false when the element
            // is absent.
            bool putImportedRemoteProofJobsOnHeld = false;
            XmlNode field1 = _xmlDocument.DocumentElement.SelectSingleNode("ImportJobHandlingSettings/PutImportedRemoteProofJobsOnHeld");
            if (field1 != null)
            {
                putImportedRemoteProofJobsOnHeld = bool.Parse(field1.InnerText);
            }

            _cpSystem.CP05ReceivingProofJobsSettings.UpdateImportJobHandling(importBigPaperSizeJobHandlings, putImportedRemoteProofJobsOnHeld);
        }
    }
}
