using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.BackupRestore;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Base of the backup/restore tasks of one kind of entity: the task log, the progress and
    /// result events, and the handling of the file and folder paths in the backup XML. File paths
    /// are stored with the acronym of the system folder they lie in (OriginalFilePath), so a
    /// restore on another system puts them back into its own folders.
    /// </summary>
    public abstract class QuarorioBaseBackupRestoreTask : IBackupRestoreTask
    {
        private const string AttributeArchiveFile = "ArchiveFile";
        private const string AttributeIsFolder = "IsFolder";

        protected readonly ICPSystem _cpSystem;
        protected readonly IRemovedEntitiesHandler _removedEntitiesHandler;
        protected BackupRestoreLogItem _logItem;

        protected QuarorioBaseBackupRestoreTask(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
        {
            _cpSystem = cpSystem;
            _removedEntitiesHandler = removedEntitiesHandler;
            _logItem = new BackupRestoreLogItem(Guid.NewGuid());
        }

        /// <summary>
        /// Folder where the backup file has been unpacked; the archived files of the backup are
        /// taken from there on restore.
        /// </summary>
        public string ArchiveDirectory { get; set; }

        public event EventHandler<BackupRestoreJobStartedEventArgs> BackupStarted;
        public event EventHandler<BackupRestoreJobFinishedEventArgs> BackupFinished;
        public event EventHandler<BackupRestoreJobFinishedEventArgs> RestoreFinished;
        public event EventHandler<QuarorioExportImportShowOverwriteDlgEventArgs> ShowOverwriteDlg;
        public event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;

        public abstract XmlDocument Backup();

        public abstract bool Restore(XmlDocument restoreXmlDoc);

        /// <summary>Creates the folders that the restored entities use; only entities with folder paths override it.</summary>
        public virtual void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
        }

        #region Events raising

        protected void OnBackupStarted(BackupRestoreJobStartedEventArgs e)
        {
            EventHandler<BackupRestoreJobStartedEventArgs> handler = BackupStarted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnBackupFinished(BackupRestoreJobFinishedEventArgs e)
        {
            EventHandler<BackupRestoreJobFinishedEventArgs> handler = BackupFinished;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnRestoreFinished(BackupRestoreJobFinishedEventArgs e)
        {
            EventHandler<BackupRestoreJobFinishedEventArgs> handler = RestoreFinished;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Reports percent of the part of the task that runs from start to end (both in percent).</summary>
        protected void CalculateProgress(double start, double end, double percent)
        {
            EventHandler<QuarorioExportImportProgressChangedEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new QuarorioExportImportProgressChangedEventArgs((int)Math.Round(start + (end - start) * percent / 100.0)));
            }
        }

        /// <summary>Reports the progress after item index (from 0) of count items.</summary>
        protected void CalculateProgress(double start, double end, int count, int index)
        {
            CalculateProgress(start, end, count > 0 ? (index + 1) * 100.0 / count : 100.0);
        }

        #endregion

        #region Log

        protected void LogSuccess(string message)
        {
            _logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success), message));
        }

        protected void LogWarning(string message)
        {
            _logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.UnspecWarning), message));
        }

        protected void LogError(string message)
        {
            _logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.UnknownError), message));
        }

        /// <summary>The result of the task: an error if any message is one, else a warning if any is one, else success.</summary>
        protected IQuarorioResult CheckLogItemFinalResult()
        {
            if (_logItem.LogMessages.Any(m => m.Type != null && m.Type.IsError))
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.UnknownError);
            }
            if (_logItem.LogMessages.Any(m => m.Type != null && m.Type.IsWarning))
            {
                return new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.SucceededWithWarning);
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        #endregion

        #region Paths

        /// <summary>Replaces the program's data folder at the start of path with its acronym.</summary>
        protected string ReplaceBaseDirWithAcronym(string path)
        {
            return ReplaceDirWithAcronym(path, CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon), QuarorioExportImportConstants.BaseDirAcronym);
        }

        /// <summary>Replaces the proof control data folder at the start of path with its acronym.</summary>
        protected string ReplaceProofControlDirWithAcronym(string path)
        {
            return ReplaceDirWithAcronym(path, CommonHelpers.CommonHelpers.ReadProofControlDataDir(_cpSystem.SystemDB.DBCommon), QuarorioExportImportConstants.ProofControlStandardsDirAcronym);
        }

        /// <summary>Records originalFilePath (a path with acronym) as the original path of node.</summary>
        protected void AddOriginalFilePathAttribute(XmlDocument xmlDoc, XmlNode node, string originalFilePath)
        {
            if (node == null)
            {
                return;
            }
            SetAttribute(xmlDoc, node, CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString(), originalFilePath);
        }

        /// <summary>
        /// Prepares the path in node for the backup: a file is archived where isArchive is set
        /// and it exists (else the missing file is logged), a folder is only marked as one; both
        /// keep their path with acronym as original path.
        /// </summary>
        protected void UpdateFilePathForSingleNode(XmlDocument xmlDoc, XmlNode node, bool isArchive, bool isFolder = false)
        {
            if (node == null || string.IsNullOrEmpty(node.InnerText))
            {
                return;
            }

            string originalPath = ReplaceBaseDirWithAcronym(node.InnerText);
            if (isFolder)
            {
                CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, node, true);
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, node, false, _cpSystem.PathTranslator);
            }
            else
            {
                bool fileExists = File.Exists(node.InnerText);
                if (isArchive && !fileExists)
                {
                    LogWarning(string.Format(Localized.Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, _logItem.TaskName, node.Name, node.InnerText));
                }
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, node, isArchive && fileExists, _cpSystem.PathTranslator);
            }

            AddOriginalFilePathAttribute(xmlDoc, node, originalPath);
        }

        /// <summary>
        /// Puts the archived files of the XML back at their original place on this system and
        /// writes their paths into the XML. False where a file could not be put back.
        /// </summary>
        protected bool RestoreArchivedFiles(string xml, out string newXml)
        {
            return RestoreArchivedFiles(xml, null, out newXml);
        }

        /// <summary>
        /// Same as above; the nodes that correctFilePathsNodesList (paths relative to the root)
        /// selects also get their original path on this system when they are not archived.
        /// </summary>
        protected bool RestoreArchivedFiles(string xml, List<string> correctFilePathsNodesList, out string newXml)
        {
            newXml = xml;
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }

            bool result = true;
            foreach (XmlNode node in doc.SelectNodes("//*[@" + QuarorioExportImportConstants.AttributeArchived + "]").Cast<XmlNode>().ToList())
            {
                bool archived;
                if (!bool.TryParse(node.Attributes[QuarorioExportImportConstants.AttributeArchived].Value, out archived) || !archived || string.IsNullOrEmpty(node.InnerText))
                {
                    continue;
                }

                string target = GetOriginalPath(node);
                if (!RestoreFile(node, target))
                {
                    LogError(string.Format(Localized.Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, _logItem.TaskName, node.Name, target));
                    result = false;
                    continue;
                }
                node.InnerText = target;
            }

            if (correctFilePathsNodesList != null)
            {
                foreach (string xpath in correctFilePathsNodesList)
                {
                    foreach (XmlNode node in doc.DocumentElement.SelectNodes(xpath))
                    {
                        string target = GetOriginalPath(node);
                        if (!string.IsNullOrEmpty(target) && File.Exists(target))
                        {
                            node.InnerText = target;
                        }
                    }
                }
            }

            newXml = doc.DocumentElement.OuterXml;
            return result;
        }

        /// <summary>
        /// Gives the folder nodes under root their original path on this system and creates the
        /// folders; the ones that cannot be created are added to unrestorableFoldersNodeList.
        /// </summary>
        protected void RestoreArchivedFolders(XmlNode root, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            if (root == null)
            {
                return;
            }

            foreach (XmlNode node in root.SelectNodes(".//*[@" + AttributeIsFolder + "]"))
            {
                bool isFolder;
                if (!bool.TryParse(node.Attributes[AttributeIsFolder].Value, out isFolder) || !isFolder)
                {
                    continue;
                }

                string path = GetOriginalPath(node);
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }

                node.InnerText = path;
                if (!CommonHelpers.CommonHelpers.RestoreFolder(new DirectoryInfo(path)))
                {
                    unrestorableFoldersNodeList.Add(new UnrestorablePathNodeItem(node, true));
                }
            }
        }

        #endregion

        #region Helpers

        private string GetOriginalPath(XmlNode node)
        {
            XmlAttribute original = node.Attributes[CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString()];
            string path = original != null && !string.IsNullOrEmpty(original.Value) ? original.Value : node.InnerText;

            if (path.StartsWith(QuarorioExportImportConstants.ProofControlStandardsDirAcronym, StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(CommonHelpers.CommonHelpers.ReadProofControlDataDir(_cpSystem.SystemDB.DBCommon), path.Substring(QuarorioExportImportConstants.ProofControlStandardsDirAcronym.Length));
            }
            return CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(path, _cpSystem.SystemDB.DBCommon);
        }

        /// <summary>The file is there already, or is copied from the unpacked backup.</summary>
        private bool RestoreFile(XmlNode node, string target)
        {
            if (File.Exists(target))
            {
                return true;
            }
            if (string.IsNullOrEmpty(ArchiveDirectory))
            {
                return false;
            }

            XmlAttribute archiveFile = node.Attributes[AttributeArchiveFile];
            string source = Path.Combine(ArchiveDirectory, archiveFile != null ? archiveFile.Value : Path.GetFileName(target));
            if (!File.Exists(source))
            {
                return false;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(source, target);
                return true;
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }
        }

        private static string ReplaceDirWithAcronym(string path, string directory, string acronym)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(directory))
            {
                return path;
            }

            string prefix = directory.TrimEnd('\\', '/');
            if (path.StartsWith(prefix + "\\", StringComparison.OrdinalIgnoreCase) || path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase))
            {
                return acronym + path.Substring(prefix.Length + 1);
            }
            return path;
        }

        private static void SetAttribute(XmlDocument xmlDoc, XmlNode node, string name, string value)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                attribute = (node.OwnerDocument ?? xmlDoc).CreateAttribute(name);
                node.Attributes.Append(attribute);
            }
            attribute.Value = value;
        }

        #endregion
    }
}
