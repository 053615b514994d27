using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Update source in the file system: finds the files of the pending file updates in a folder
    /// and installs them by import.
    /// </summary>
    public class FileLoadServiceFile : FileLoadServiceStrategyBase<FileLoadServiceFile>, IFileLoadServiceFileStrategy
    {
        public FileLoadServiceFile(IFileLoadServiceEnv env) : base(env)
        {
        }

        public bool SkipAmazonS3CloudSource { get; set; }

        public override string GetDefaultSource()
        {
            return _env.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder;
        }

        protected override bool IsSourceValid(string sourcePath)
        {
            return !string.IsNullOrEmpty(sourcePath) && Directory.Exists(sourcePath);
        }

        /// <summary>
        /// Offers the pending file updates whose files are all found in the source folder.
        /// </summary>
        protected override SearchForUpdateResult SearchForUpdatesIntern(string sourcePath, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            var result = new SearchForUpdateResult(string.Empty);
            var pending = _env.EntityUpdateItemPool.GetPendingValidUpdates(UpdateDataType.File);
            for (int i = 0; i < pending.Count && !IsCanceled; i++)
            {
                if (Resolve(pending[i], new List<string> { sourcePath }))
                    result.Items.Add(pending[i]);
                progressHandler?.Invoke(this, new DownloadProgressChangedEventArgs((i + 1) * 100 / pending.Count));
            }
            result.ActionResult = result.Items.Count > 0 ? ActionResult.SomethingFound : ActionResult.NothingFound;
            return result;
        }

        protected override string InstallUpdatesIntern(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            double done = 0;
            new UpdateImportInstaller(_env).InstallImportItems(data, progressHandler, ref done, new List<SelectUpdatesDialogItem>(), data.Count);
            var failed = data.FindAll(i => i.UpdateType == EntityUpdateType.Error);
            return failed.Count == 0 ? string.Empty : string.Join(Environment.NewLine, failed.ConvertAll(i => i.EntityName + ": " + i.ErrorMessage));
        }

        /// <summary>
        /// Looks up the files of the entities' file updates in the source folders (in order) and
        /// stores the found paths; true when every file was found.
        /// </summary>
        public bool ResolveReferences(List<string> sourceLocations, IList<IEntity> entities, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            bool allFound = true;
            for (int i = 0; i < entities.Count; i++)
            {
                foreach (var item in _env.EntityUpdateItemPool.GetEntityUpdateItems(UpdateDataType.File, entities[i].ID))
                {
                    if (Resolve(item, sourceLocations))
                        _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(item);
                    else
                        allFound = false;
                }
                progressHandler?.Invoke(this, new DownloadProgressChangedEventArgs((i + 1) * 100 / entities.Count));
            }
            return allFound;
        }

        /// <summary>
        /// Replaces each referenced file that does not exist by the file of the same name found in
        /// a source folder; false when one is found nowhere.
        /// </summary>
        private static bool Resolve(SelectUpdatesDialogItem item, List<string> sourceLocations)
        {
            if (item.ReferencedFiles == null)
                return true;
            var resolved = new List<string>();
            foreach (string file in item.ReferencedFiles)
            {
                if (File.Exists(file))
                {
                    resolved.Add(file);
                    continue;
                }
                string found = null;
                foreach (string location in sourceLocations)
                {
                    if (string.IsNullOrEmpty(location))
                        continue;
                    string candidate = Path.Combine(location, Path.GetFileName(file));
                    if (File.Exists(candidate))
                    {
                        found = candidate;
                        break;
                    }
                }
                if (found == null)
                    return false;
                resolved.Add(found);
            }
            item.ReferencedFiles = resolved;
            return true;
        }
    }
}
