using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Installs update items by importing their files with the export/import engine, one item after
    /// the other; each item's state is stored in the update item pool.
    /// </summary>
    public class UpdateImportInstaller : FileLoadServiceBase<UpdateImportInstaller>
    {
        private IExportImportTask _current;
        private volatile bool _canceled;

        public UpdateImportInstaller(IFileLoadServiceEnv env) : base(env)
        {
        }

        /// <summary>
        /// Stops before the next item; with abortRunningImport the running import is aborted too.
        /// </summary>
        public void Cancel(bool abortRunningImport)
        {
            _canceled = true;
            if (abortRunningImport)
                _current?.Abort();
        }

        /// <param name="sharedReferences">items that other pending items reference as well; they are imported as references</param>
        /// <param name="alreadyDone">items done so far, counted on per installed item</param>
        /// <param name="totalCount">all items of the run, for the progress in percent</param>
        public void InstallImportItems(List<SelectUpdatesDialogItem> items, EventHandler<DownloadProgressChangedEventArgs> progressHandler,
            ref double alreadyDone, List<SelectUpdatesDialogItem> sharedReferences, int totalCount)
        {
            foreach (var item in items)
            {
                if (_canceled)
                    break;

                string file = GetImportFile(item);
                IExportImportTask task = CreateImportTask(item.EntityType);
                if (task == null || file == null)
                {
                    item.ErrorMessage = "No importable file found for " + item.EntityName;
                    item.UpdateType = EntityUpdateType.Error;
                }
                else
                {
                    task.FileName = new FileInfo(file);
                    task.ImportAsReference = item.IsInstalledAsReference || (sharedReferences != null && sharedReferences.Contains(item));
                    _current = task;
                    bool imported;
                    try
                    {
                        imported = task.Import();
                    }
                    finally
                    {
                        _current = null;
                    }
                    if (imported)
                    {
                        item.InstallationState = InstallationState.Installed;
                    }
                    else
                    {
                        item.ErrorMessage = "Import failed: " + file;
                        item.UpdateType = EntityUpdateType.Error;
                    }
                }
                _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(item);

                alreadyDone++;
                progressHandler?.Invoke(this, new DownloadProgressChangedEventArgs((int)Math.Round(alreadyDone * 100 / Math.Max(1, totalCount))));
            }
        }

        private IExportImportTask CreateImportTask(EntityType type)
        {
            var engine = _env.ExportImportEngine;
            switch (type)
            {
                case EntityType.ProofStandard:
                case EntityType.StandardDetail:
                    return engine.CreateExportImportStandard();
                case EntityType.SpotColor:
                case EntityType.SpotColorDetail:
                    return engine.CreateExportImportSpot();
                case EntityType.Calibration:
                    return engine.CreateExportImportCaliSets();
                case EntityType.Media:
                    return engine.CreateExportImportMedia();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The item's first referenced file that exists, else the first file of its extracted folder.
        /// </summary>
        private static string GetImportFile(SelectUpdatesDialogItem item)
        {
            string file = item.ReferencedFiles?.FirstOrDefault(File.Exists);
            if (file == null && !string.IsNullOrEmpty(item.ExtractedFilesFolder) && Directory.Exists(item.ExtractedFilesFolder))
                file = Directory.GetFiles(item.ExtractedFilesFolder).FirstOrDefault();
            return file;
        }
    }
}
