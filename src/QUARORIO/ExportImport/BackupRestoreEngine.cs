/*
 * Packs the environment's entities into one backup file and unpacks such a file to restore them.
 * Backup runs a fresh list of tasks in a fixed order, merges each task's XML under one root,
 * copies the files the XML marks as archived into a temporary work folder, and packs that folder.
 * Restore unpacks into a new work folder, lets every task restore its folders first and asks the
 * user for places it cannot make, then restores the entities in the same task order. Task events
 * are forwarded to the engine's own subscribers while a task runs, and finished jobs are gathered
 * into the shared log list. Init must run before either job, since every task is built with the
 * system it holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.BackupRestore;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.BackupRestoreEntities;
using QUARORIO.ExportImport.EndOfLifeHandling;
using QUARORIO.Shared.Tools.ExportImportTool;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Backs up the environment (every kind of entity, through its backup/restore task) into one
    /// backup file, and restores it. The backup file holds the backup XML (root EnvironmentBackup,
    /// one child per task) and the files the XML marks as archived.
    /// </summary>
    public class BackupRestoreEngine : IBackupRestoreEngine
    {
        private const string BackupXmlFileName = "EnvironmentBackup.xml";
        private const string ArchivedFilesFolderName = "ArchivedFiles";
        private const string AttributeArchiveFile = "ArchiveFile";

        /// <summary>
        /// Handed to every task that CreateTasks builds; null until Init is called.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Cleared at the start of each Backup and Restore and filled only by the task-finished
        /// handlers, so it holds the log of the latest job alone.
        /// </summary>
        private readonly List<BackupRestoreLogItem> _logItems = new List<BackupRestoreLogItem>();
        private readonly IExportImportEntityTool _exportImportTool = new ExportImportEntityTool();
        /// <summary>
        /// Volatile so that a cancel set on another thread is seen by the running loop at its next
        /// check.
        /// </summary>
        private volatile bool _cancelBackup;
        private volatile bool _cancelRestore;

        public List<BackupRestoreLogItem> LogItems
        {
            // Returns the live list rather than a copy, so it changes while a job runs.
            get { return _logItems; }
        }

        public event EventHandler<QuarorioExportImportProgressChangedEventArgs> ItemProgressChanged;
        public event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<BackupRestoreJobStartedEventArgs> BackupStarted;
        public event EventHandler<BackupRestoreJobFinishedEventArgs> BackupFinished;
        public event EventHandler<BackupRestoreJobFinishedEventArgs> RestoreFinished;
        public event EventHandler<QuarorioFolderPathsFixNeddedEventArgs> FolderPathsFixNedded;
        public event EventHandler<QuarorioExportImportShowOverwriteDlgEventArgs> ShowOverwriteDialogEvent;
        public event EventHandler<RestoreInterruptedEventArgs> RestoreInterrupted;
        public event EventHandler<EventArgs> RestoreCancelForbidden;

        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        /// <summary>
        /// The tasks in the order of restore: the entities others refer to come first.
        /// </summary>
        private List<QuarorioBaseBackupRestoreTask> CreateTasks()
        {
            // One handler is shared by all tasks of a single job, and each call gives a new one,
            // so backup and restore never share it.
            RemovedEntitiesHandler removedEntitiesHandler = new RemovedEntitiesHandler();
            return new List<QuarorioBaseBackupRestoreTask>
            {
                new QuarorioBackupRestoreMediaSizes(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreMedia(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreCaliSets(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreStandard(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreSpot(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreStrip(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestorePattern(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreNesting(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreLabelTemplates(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreFilterTemplate(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreChannelMappingsRuleSet(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreSmartHotfolderRuleSet(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreColorConversionPolicy(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreWorkflow(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreHotfolder(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestorePrinter(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreRemoteSites(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreRemoteProofing(_cpSystem, removedEntitiesHandler),
                new QuarorioBackupRestoreDiverse(_cpSystem, removedEntitiesHandler)
            };
        }

        /// <summary>Writes the backup file path; false where a task or the file failed.</summary>
        public bool Backup(string path)
        {
            // Reset first, so a cancel left over from an earlier run does not stop this one at
            // once.
            _cancelBackup = false;
            _logItems.Clear();
            string workDirectory = CreateTempDirectory();
            try
            {
                XmlDocument backupXml = new XmlDocument();
                // Task XML is imported under this single root, and the restore loads the same
                // shape back.
                backupXml.AppendChild(backupXml.CreateElement(CommonDefinitions.XmlNodes.XmlNodeNames.EnvironmentBackup.ToString()));

                List<QuarorioBaseBackupRestoreTask> tasks = CreateTasks();
                bool result = true;
                // Cancellation is checked only between tasks, so a running task always finishes
                // its own backup.
                for (int i = 0; i < tasks.Count && !_cancelBackup; i++)
                {
                    IBackupRestoreTask task = tasks[i];
                    // Attached before the call so that the events the task raises while it runs
                    // reach the engine and add its log item.
                    AttachTask(task);
                    try
                    {
                        XmlDocument taskXml = task.Backup();
                        if (taskXml != null && taskXml.DocumentElement != null)
                        {
                            // ImportNode is needed because a node from another XmlDocument cannot
                            // be appended here directly; a task that returns null or an empty
                            // document adds nothing.
                            backupXml.DocumentElement.AppendChild(backupXml.ImportNode(taskXml.DocumentElement, true));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                        // A failed task does not stop the loop; the others still back up, but the
                        // whole job then reports false.
                        result = false;
                    }
                    finally
                    {
                        // Detached in finally, so a task that throws leaves no handlers hooked to
                        // the engine.
                        DetachTask(task);
                    }
                    // The tasks fill the first 90 percent and packing the rest. With 19 tasks the
                    // first step reports 1 * 90 / 19 = 4 by integer division and the last 19 * 90
                    // / 19 = 90.
                    OnProgressChanged(ProgressChanged, (i + 1) * 90 / tasks.Count);
                }

                if (_cancelBackup)
                {
                    // A cancelled backup writes no file; the finally block still removes the work
                    // folder.
                    return false;
                }

                // Runs after every task has added its XML, so it sees all marked nodes, and before
                // the save, so the added attributes end up in the saved XML.
                ArchiveMarkedFiles(backupXml, workDirectory);
                backupXml.Save(Path.Combine(workDirectory, BackupXmlFileName));
                _exportImportTool.Pack(workDirectory, path, null);
                OnProgressChanged(ProgressChanged, 100);

                // A task can also fail without throwing: a log item whose result is an error makes
                // the job false too.
                return result && !_logItems.Any(item => item.TaskResult != null && item.TaskResult.IsError);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }
            finally
            {
                // Runs on every path, including cancel and failure, so no work folder is left
                // behind.
                DeleteDirectory(workDirectory);
            }
        }

        public void CancelBackup()
        {
            _cancelBackup = true;
        }

        /// <summary>
        /// Restores the backup file: first the folders the entities use (the user can give new
        /// places for the ones that cannot be made), then the entities.
        /// </summary>
        public bool Restore(FileInfo backupFilePath)
        {
            _cancelRestore = false;
            _logItems.Clear();
            string workDirectory = CreateTempDirectory();
            try
            {
                // A missing or broken backup file, or a missing backup XML in it, throws here or
                // at Load and ends in the catch below as an interrupted restore with an error.
                _exportImportTool.Unpack(backupFilePath.FullName, workDirectory, null);

                XmlDocument restoreXml = new XmlDocument();
                restoreXml.Load(Path.Combine(workDirectory, BackupXmlFileName));

                List<QuarorioBaseBackupRestoreTask> tasks = CreateTasks();
                // Set before any folder or entity restore, because the archived files written at
                // backup now lie in this unpacked folder.
                tasks.ForEach(task => task.ArchiveDirectory = workDirectory);

                List<UnrestorablePathNodeItem> unrestorableFolders = new List<UnrestorablePathNodeItem>();
                // Every task reports its folders before any entity is written, so the user is
                // asked once for all folders that cannot be made.
                tasks.ForEach(task => task.RestoreFolders(restoreXml, unrestorableFolders));

                if (unrestorableFolders.Count > 0 && !FixFolderPaths(unrestorableFolders))
                {
                    OnRestoreInterrupted(false, string.Empty);
                    return false;
                }

                // Entities are restored in the order CreateTasks gives, so those others refer to
                // are already there.
                bool result = true;
                for (int i = 0; i < tasks.Count; i++)
                {
                    // Checked before each task only; a task that has begun is never stopped, and
                    // the tasks already done stay restored.
                    if (_cancelRestore)
                    {
                        OnRestoreInterrupted(false, string.Empty);
                        return false;
                    }

                    IBackupRestoreTask task = tasks[i];
                    AttachTask(task);
                    try
                    {
                        // The &= keeps false once any task has failed, while the remaining tasks
                        // still run.
                        result &= task.Restore(restoreXml);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                        result = false;
                    }
                    finally
                    {
                        DetachTask(task);
                    }
                    // Restore has no final step, so the tasks share the whole range: with 19 tasks
                    // the first reports 5 and the last 100.
                    OnProgressChanged(ProgressChanged, (i + 1) * 100 / tasks.Count);
                }

                return result;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                // Only here is the interruption flagged as an error with a message; cancels and
                // refused folder fixes report it without one.
                OnRestoreInterrupted(true, ex.Message);
                return false;
            }
            finally
            {
                DeleteDirectory(workDirectory);
            }
        }

        /// <summary>
        /// Once the restore has begun to write entities it cannot be stopped half way.
        /// </summary>
        public void CancelRestore()
        {
            _cancelRestore = true;
            // The flag is set all the same; the event tells the caller that the stop only takes
            // effect between tasks.
            EventHandler<EventArgs> handler = RestoreCancelForbidden;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Asks for new places of the folders that cannot be made; false where the user cancels.</summary>
        private bool FixFolderPaths(List<UnrestorablePathNodeItem> unrestorableFolders)
        {
            // Old and new path both start as the stored path, so a handler that changes nothing
            // leaves each folder as it was.
            List<QuarorioUnrestorableFolderPathItem> items = unrestorableFolders
                .Select(item => new QuarorioUnrestorableFolderPathItem(item.FolderPathNode.InnerText, item.FolderPathNode.InnerText))
                .ToList();

            QuarorioFolderPathsFixNeddedEventArgs args = new QuarorioFolderPathsFixNeddedEventArgs(items);
            EventHandler<QuarorioFolderPathsFixNeddedEventArgs> handler = FolderPathsFixNedded;
            if (handler != null)
            {
                handler(this, args);
            }

            // With no handler attached nothing can set this, and the restore goes on with the
            // folders as they are.
            if (args.RestoreCancelled)
            {
                return false;
            }

            for (int i = 0; i < unrestorableFolders.Count; i++)
            {
                // Relies on the handler keeping the list's order and length, since items are
                // matched to the folders by index.
                string newPath = args.UnrestorableFolders[i].NewFolderPath;
                // A null or empty answer leaves that node's path unchanged and makes no folder.
                if (!string.IsNullOrEmpty(newPath))
                {
                    // The node's text takes the new path before the entities are restored, so the
                    // later restore can read it.
                    unrestorableFolders[i].FolderPathNode.InnerText = newPath;
                    CommonHelpers.CommonHelpers.RestoreFolder(new DirectoryInfo(newPath));
                }
            }
            return true;
        }

        private void AttachTask(IBackupRestoreTask task)
        {
            task.BackupStarted += Task_BackupStarted;
            task.BackupFinished += Task_BackupFinished;
            task.RestoreFinished += Task_RestoreFinished;
            task.ShowOverwriteDlg += Task_ShowOverwriteDlg;
            task.ProgressChanged += Task_ProgressChanged;
        }

        private void DetachTask(IBackupRestoreTask task)
        {
            task.BackupStarted -= Task_BackupStarted;
            task.BackupFinished -= Task_BackupFinished;
            task.RestoreFinished -= Task_RestoreFinished;
            task.ShowOverwriteDlg -= Task_ShowOverwriteDlg;
            task.ProgressChanged -= Task_ProgressChanged;
        }

        private void Task_BackupStarted(object sender, BackupRestoreJobStartedEventArgs e)
        {
            // The handler is copied to a local first, so a subscriber leaving between the null
            // check and the call cannot cause a null call; the engine becomes the sender.
            EventHandler<BackupRestoreJobStartedEventArgs> handler = BackupStarted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Task_BackupFinished(object sender, BackupRestoreJobFinishedEventArgs e)
        {
            // Every finished backup job lands in the log, and Backup reads it to decide its
            // result.
            _logItems.Add(e.LogItem);
            EventHandler<BackupRestoreJobFinishedEventArgs> handler = BackupFinished;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Task_RestoreFinished(object sender, BackupRestoreJobFinishedEventArgs e)
        {
            _logItems.Add(e.LogItem);
            EventHandler<BackupRestoreJobFinishedEventArgs> handler = RestoreFinished;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Task_ShowOverwriteDlg(object sender, QuarorioExportImportShowOverwriteDlgEventArgs e)
        {
            EventHandler<QuarorioExportImportShowOverwriteDlgEventArgs> handler = ShowOverwriteDialogEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Task_ProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            // A task's own progress goes to ItemProgressChanged and never to the overall
            // ProgressChanged.
            OnProgressChanged(ItemProgressChanged, e.Progress);
        }

        private void OnProgressChanged(EventHandler<QuarorioExportImportProgressChangedEventArgs> handler, int progress)
        {
            if (handler != null)
            {
                handler(this, new QuarorioExportImportProgressChangedEventArgs(progress));
            }
        }

        private void OnRestoreInterrupted(bool inError, string message)
        {
            EventHandler<RestoreInterruptedEventArgs> handler = RestoreInterrupted;
            if (handler != null)
            {
                handler(this, new RestoreInterruptedEventArgs(inError, message));
            }
        }

        /// <summary>
        /// Copies each existing file of a node marked as archived into the work folder and notes
        /// its place there in the node, so the restore finds it.
        /// </summary>
        private static void ArchiveMarkedFiles(XmlDocument backupXml, string workDirectory)
        {
            // Keyed by source path, ignoring case, so a file marked by several nodes is copied
            // only once and all of them point to the same copy.
            Dictionary<string, string> archived = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Selects every element anywhere in the document that has the archived attribute,
            // whatever its value.
            foreach (XmlNode node in backupXml.SelectNodes("//*[@" + QuarorioExportImportConstants.AttributeArchived + "]"))
            {
                bool isArchived;
                // Only a value that parses as true counts; any other text, false, or a path to a
                // file that no longer exists leaves the node without an archive name.
                if (!bool.TryParse(node.Attributes[QuarorioExportImportConstants.AttributeArchived].Value, out isArchived) || !isArchived || !File.Exists(node.InnerText))
                {
                    continue;
                }

                string archiveName;
                if (!archived.TryGetValue(node.InnerText, out archiveName))
                {
                    // Creating a folder that already exists does nothing, so this may run once per
                    // copied file.
                    Directory.CreateDirectory(Path.Combine(workDirectory, ArchivedFilesFolderName));
                    // The name is relative to the work folder and built from a new GUID, so two
                    // files of the same name from different folders never clash; the extension is
                    // kept.
                    archiveName = Path.Combine(ArchivedFilesFolderName, Guid.NewGuid().ToString("N") + Path.GetExtension(node.InnerText));
                    File.Copy(node.InnerText, Path.Combine(workDirectory, archiveName));
                    archived.Add(node.InnerText, archiveName);
                }

                XmlAttribute attribute = backupXml.CreateAttribute(AttributeArchiveFile);
                attribute.Value = archiveName;
                node.Attributes.Append(attribute);
            }
        }

        private static string CreateTempDirectory()
        {
            // Each job gets its own folder under one shared parent, so two jobs never use the same
            // work folder.
            string directory = Path.Combine(Path.GetTempPath(), "QUARORIO_BackupRestore", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        private static void DeleteDirectory(string directory)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
            catch (Exception ex)
            {
                // A failed cleanup is only logged, so it never changes the job's result or hides
                // the exception that ended it.
                Logging.LogException(ex);
            }
        }
    }
}
