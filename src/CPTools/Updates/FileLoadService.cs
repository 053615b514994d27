/*
 * Coordinates update handling over one shared environment object. Init builds a cleanup component,
 * a validator and three source services (file, OpenColor, FTP) from that environment, and the
 * read-only properties expose those services. Install filters the caller's selection. It hands
 * file and unknown-source items to the file service and database items to the OpenColor service,
 * starting each service before installing. LoadPendingEntityUpdateItems reads pending items from
 * the pool, prunes orphans and then validates what remains. Init must run before the other
 * instance members, since they read the fields it fills.
 */
namespace CPTools.Updates
{
    using CPTools.Pools.Updates;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.FileLoadService;
    using QUARORIO.CPTypes.Helpers;
    using QUARORIO.CPTypes.Interfaces.ExportImport;
    using QUARORIO.CPTypes.Interfaces.FileLoadService;
    using System.Collections.Generic;
    using System.IO;

    [BasicTools.Logging.Log("Update")]
    public class FileLoadService : BasicTools.TraceBase<FileLoadService>, IFileLoadService
    {
        /// <summary>
        /// Defines the file service
        /// </summary>
        private CPTools.Pools.Updates.FileLoadServiceFile _fileLoadServiceFile;

        /// <summary>
        /// Defines the openColor service client
        /// </summary>
        private FileLoadServiceOpenColor _fileLoadServiceOpenColor;

        /// <summary>
        /// Defines the FTP service
        /// </summary>
        private FileLoadServiceFTP _fileLoadServiceFTP;

        /// <summary>
        /// Defines the FileLoadServices cleanup component
        /// </summary>
        private FileLoadServiceItemCleanup _cleanup;

        /// <summary>
        /// Defines the ItemValidation component
        /// </summary>
        private UpdateValidation _itemValidation;

        /// <summary>
        /// Defines the FileLoadServiceEnv
        /// </summary>
        private IFileLoadServiceEnv _env;

        /// <summary>
        /// Gets or sets a value indicating whether IsScheduledSearchInProgress
        /// </summary>
        public bool IsScheduledSearchInProgress { get; set; }

        /// <summary>
        /// Init service
        /// </summary>
        /// <param name="fileLoadServiceEnv"></param>
        public void Init(QUARORIO.CPTypes.Interfaces.FileLoadService.IFileLoadServiceEnv fileLoadServiceEnv)
        {
            // _env is stored first because every component constructed below, and
            // RefreshFTPConnection, reads from it.
            _env = fileLoadServiceEnv;

            _cleanup = new FileLoadServiceItemCleanup(_env);
            _itemValidation = new UpdateValidation(_env);

            _fileLoadServiceFile = new CPTools.Pools.Updates.FileLoadServiceFile(_env);
            _fileLoadServiceFTP = new FileLoadServiceFTP(_env);
            _fileLoadServiceOpenColor = new FileLoadServiceOpenColor(_env);

            // This runs last so that the FTP service already exists when it is configured; with no
            // FTP address set, the FTP service is not initialised at all.
            RefreshFTPConnection();
        }

        /// <summary>
        /// Gets FTP
        /// </summary>
        public IFileLoadServiceFTPStrategy FTP
        {
            // Like the other two service properties, this returns null until Init has run.
            get { return _fileLoadServiceFTP; }
        }

        /// <summary>
        /// Gets FileService
        /// </summary>
        public IFileLoadServiceStrategy FileService
        {
            get { return _fileLoadServiceFile; }
        }

        /// <summary>
        /// Gets OpenColor
        /// </summary>
        public IFileLoadServiceStrategy OpenColor
        {
            get { return _fileLoadServiceOpenColor; }
        }

        /// <summary>
        /// ResolveFileReferences
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="progressHandler"></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool ResolveFileReferences(IList<IEntity> entities, System.EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // Null or empty input counts as success, so no search locations are built and no file
            // service is created.
            if (entities == null || entities.Count == 0)
            {
                return true;
            }

            // Each call builds its own file service instance instead of reusing
            // _fileLoadServiceFile.
            var fileLoadService = new CPTools.Pools.Updates.FileLoadServiceFile(_env);
            List<string> sourceLocations = new List<string>();
            sourceLocations.Add(_env.SystemDefaults.DefaultRepositoryPath);
            // The repository path always comes first, and the update-center folder is added only
            // when the two strings differ. Equal settings therefore give one search location,
            // while paths that differ only in letter case give two, because != compares exactly.
            if (_env.SystemDefaults.DefaultRepositoryPath != _env.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder)
            {
                sourceLocations.Add(_env.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder);
            }
            return fileLoadService.ResolveReferences(sourceLocations, entities, progressHandler);
        }

        /// <summary>
        /// Install
        /// </summary>
        /// <param name="selectDialogItems"></param>
        public void Install(List<SelectUpdatesDialogItem> selectDialogItems)
        {
            // FindAll returns a new list, so the caller's list stays untouched and unselected
            // items are dropped from every step below; a null argument throws here.
            selectDialogItems = selectDialogItems.FindAll(i => i.IsSelected);

            // Result holds the text returned by the last install that ran, and it is traced at
            // Info level only when non-empty.
            string Result = string.Empty;

            // Unknown-source items go to the file service together with File items; when no
            // selected item has either source, that service is neither started nor asked to
            // install.
            if (selectDialogItems.Exists(i => i.Source == UpdateDataType.File || i.Source == UpdateDataType.Unknown))
            {
                _fileLoadServiceFile.Start();
                // The empty handler discards progress notifications from the install.
                Result = _fileLoadServiceFile.InstallUpdates(selectDialogItems.FindAll(i => i.Source == UpdateDataType.File || i.Source == UpdateDataType.Unknown), (s, a) => { });
            }

            if (selectDialogItems.Exists(i => i.Source == UpdateDataType.Database))
            {
                _fileLoadServiceOpenColor.Start();
                Result = _fileLoadServiceOpenColor.InstallUpdates(selectDialogItems.FindAll(i => i.Source == UpdateDataType.Database), (s, a) => { });
            }

            TraceIf(!string.IsNullOrEmpty(Result), BasicTools.Logging.TraceLevels.Info, Result);
        }

        /// <summary>
        /// LoadPendingEntityUpdateItems
        /// </summary>
        /// <returns>The <see cref="List{SelectUpdatesDialogItem}"/></returns>
        public List<SelectUpdatesDialogItem> LoadPendingEntityUpdateItems()
        {
            var updates = _env.EntityUpdateItemPool.GetPendingEntityUpdateItems(true);

            // Orphans are removed from this same list as well as from the pool, so validation and
            // the caller see only the surviving items.
            _cleanup.DeleteOrphanedUpdates(updates);

            _itemValidation.ValidateFoundUpdates(updates);

            return updates;
        }

        /// <summary>
        /// RefreshFTPConnection
        /// </summary>
        public void RefreshFTPConnection()
        {
            var systemDefaults = _env.SystemDefaults;
            // Without an address, Init on the FTP service is skipped.
            if (!string.IsNullOrEmpty(_env.SystemDefaults.ColorProofUpdateCenterFTPAddress))
            {
                // The address, user name and password are joined with semicolons in that order:
                // address A, user U and password P give "A;U;P", and an empty user gives "A;;P".
                var ftpConnection = systemDefaults.ColorProofUpdateCenterFTPAddress + ";" +
                                     systemDefaults.ColorProofUpdateCenterFTPUsername + ";" + systemDefaults.ColorProofUpdateCenterFTPPassword;
                _fileLoadServiceFTP.Init(ftpConnection);
            }
        }

        /// <summary>
        /// Resursive function to mark all items to Import as true, when it is possible
        /// </summary>
        /// <param name="quarorioImportCompareResults"></param>
        private static void SetDoImportWherePossible(List<IQuarorioImportCompareResult> quarorioImportCompareResults)
        {
            // A null list ends the recursion, so items without detail differences are accepted.
            if (quarorioImportCompareResults == null)
            {
                return;
            }
            foreach (var quarorioImportCompareResult in quarorioImportCompareResults)
            {
                // DoImport is false when neither import nor activation is possible, or when import
                // is forbidden, which overrides both. For example, ImportPossible false,
                // ActivatePossible true and ImportForbidden false give true, while ImportForbidden
                // true always gives false.
                if ((!quarorioImportCompareResult.ImportPossible && !quarorioImportCompareResult.ActivatePossible) || quarorioImportCompareResult.ImportForbidden)
                {
                    quarorioImportCompareResult.DoImport = false;
                }
                else
                {
                    quarorioImportCompareResult.DoImport = true;
                }

                // The same rule is applied to each nested difference list regardless of the
                // parent's result, so a child can be marked for import under a parent that is not.
                SetDoImportWherePossible(quarorioImportCompareResult.DetailsDifferences);
            }
        }
    }
}
