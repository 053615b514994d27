/*
 * Wires the update subsystem to an ICPSystem and serves as the environment object handed to the
 * file load service, the activation logic and the upload controller. Most properties forward to
 * pools, database access and services of the stored system, so they work only once Init,
 * InitActivation or InitSimple has set it. Init builds its collaborators in a fixed order and then
 * makes sure the repository folder exists. GetNewEntitiesForUpdate compares entity installation
 * versions with a version read from the info table. It activates the spot color details that
 * qualify and returns the IDs of the standard details that qualify.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP
{
    public class EntityUpdateSystem : IFileLoadServiceEnv, IFileLoadServiceAmazonS3Env, IFileLoadServiceOpenColorEnv, IEntityUpdate
    {
        private IOpenColorService _openColorService = null;


        public IOpenColorService OpenColorService
        {
            get { return _openColorService; }
        }


        private EntityActivation _activation = null;


        public IEntityActivation Activation
        {
            get { return _activation; }
        }


        /// <summary>
        /// This and every other property that reads _system throws NullReferenceException if it is
        /// read before _system is set.
        /// </summary>
        public ICPSystemDefaults SystemDefaults
        {
            get { return _system.SystemDefaults; }
        }


        private global::CPTools.Updates.FileLoadService _fileLoadService = null;


        public IFileLoadService FileLoadService
        {
            get 
            {
                if (_fileLoadService == null)
                {
                    throw new NullReferenceException();
                }
                return _fileLoadService; 
            }
        }


        private Updates.Upload.UploadController _uploadController = null;

        public QUARORIO.CPTypes.Interfaces.EntityUpdateSystem.IUploadController UploadController
        {
            get { return _uploadController; }
        }

        public QUARORIO.CPTypes.Interfaces.EntityUpdateSystem.IEntityChangeController EntityChangeController
        {
            get { throw new NullReferenceException();}
        }

        private SystemUpdate _systemUpdate = null;
        public SystemUpdate SystemUpdate
        {
            get { return _systemUpdate; }
        }


        public IPrinterPool PrinterPool
        {
            get { return _system.SystemPools.PrinterPool; }
        }


        public IPrinterTypePool PrinterTypePool
        {
            get { return _system.SystemPools.PrinterTypePool; }
        }


        public IPaperPool PaperPool
        {
            get { return _system.SystemPools.PaperPool; }
        }


        public IStandardPool StdPool
        {
            get { return _system.SystemPools.StdPool; }
        }


        public IDbCommon DbCommon
        {
            get { return _system.SystemDB.DBCommon; }
        }


        public ISpotColorPool SpotPool
        {
            get { return _system.SystemPools.SpotColorPool; }
        }


        public ICaliContainerPool CaliPool
        {
            get { return _system.SystemPools.CaliContainers; }
        }


        private IEntityUpdateItemPool _entityUpdateItemPool = null;
        public IEntityUpdateItemPool EntityUpdateItemPool
        {
            get { return _entityUpdateItemPool; }
        }
        /// <summary>
        /// Shared by all forwarding properties; each of the three init methods sets it.
        /// </summary>
        private ICPSystem _system = null;

        public IPrinterProfileAccess ProfileAccess
        {
            get { return _system.Interop.HFTools.ProfileAccess; }
        }


        public IExportImportEngine ExportImportEngine
        {
            get { return _system.ExportImportEngine; }
        }


        public IUpdatesCollector UpdateCollector
        {
            get { return _system.UpdatesCollector; }
        }


        /// <summary>
        /// Resolved on every read, not cached.
        /// </summary>
        public string AppDataPath
        {
            get
            {
                return BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite();
            }
        }


        public IJobTreeAccessor JobTreeAccessor
        {
            get { return _system.JobAccessor; }
        }


        public ICPAmazonS3 AmazonS3Profile
        {
            get { return _system.AmazonService.AmazonS3Profile; }
        }


        public EntityUpdateSystem()
        {
            // Created here rather than in Init, so InitActivation can hand it to EntityActivation
            // before Init initializes it.
            _fileLoadService = new global::CPTools.Updates.FileLoadService();
        }


        public void Init(ICPSystem system)
        {
            // Set first because InitActivation, the file load service and the upload controller
            // read it, either directly or through this object's properties.
            _system = system;

            InitActivation(system);

            // Receives this object as its environment, so it can reach the pools and services
            // exposed here.
            _fileLoadService.Init(this);

            _systemUpdate = new SystemUpdate(system, this);
            _openColorService = system.OpenColorService;
            _uploadController = new Updates.Upload.UploadController();
            // The pool and engine arguments come from the forwarding properties, so _system must
            // already be set; each Init call creates a new container server system.
            _uploadController.Init(PaperPool, StdPool, SpotPool, CaliPool, ExportImportEngine, new global::CPTools.Updates.CzContainerServerSystem());

            // Runs last because it reads the info table through _system and may create a directory
            // on disk.
            InitRepository();
        }


        public void InitActivation(ICPSystem system)
        {
            _system = system;
            // The item pool is built over the entity update item table of the system database.
            _entityUpdateItemPool = new global::CPTools.Pools.Pools.EntityUpdateItemPool(system.SystemDB.Entities.DbEntityUpdateItem);

            // Receives the file load service created in the constructor, which Init initializes
            // only after this call.
            _activation = new EntityActivation(system, this._fileLoadService);
        }


        public void InitSimple(ICPSystem system)
        {
            // Only sets the system; activation, the item pool, the upload controller and the
            // system update are not created by this call.
            _system = system;
        }


        public void Close()
        {
        }


        public string GetRepositoryFolderPath()
        {
            string strVal;

            // Try to get if stored in the database first
            _system.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFileUpdateSourceFolder", out strVal);

            // A missing or empty stored value falls back to the default path.
            if (!string.IsNullOrEmpty(strVal))
            {
                return strVal;
            }

            // Not yet configured - Return the default local repository
            return _system.SystemDefaults.DefaultRepositoryPath;
        }


        /// <summary>
        /// Activates newly installed spot color details and returns the IDs of newly installed standard details (since last update package install)
        /// </summary>
        public List<Guid> GetNewEntitiesForUpdate()
        {
            string infoStr = string.Empty;
            _system.SystemPools.InfoTablePool.ReadInfo("VersionInfo", "NotifyUserAbout", out infoStr);

            System.Version prevVersion = null;
            // A missing or unparsable stored version yields an empty list, and nothing is
            // activated.
            if (!System.Version.TryParse(infoStr, out prevVersion))
            {
                GenericTrace.StaticTrace("Update", TraceLevels.Error, "Unable to Version notification: " + infoStr);
                
                return new List<Guid>();
            }

            if (_system.SystemDB.Entities.DbInfo.DbVersion <= prevVersion)
            {
                GenericTrace.StaticTrace("Update", TraceLevels.Error, "Version notification is newer than database version.");
                return new List<Guid>();
            }
            
            System.Version entityVersion = prevVersion.Revision > 0
                ? new System.Version(prevVersion.Major, prevVersion.Minor, prevVersion.Build, prevVersion.Revision - 1)
                : (prevVersion.Revision == 0 ? new System.Version(prevVersion.Major, prevVersion.Minor, prevVersion.Build) : prevVersion);
            // Fetched once and reused by both the spot color filter and the standard filter.
            List<CaliContainer> activatedCalis = _system.SystemPools.CaliContainers.GetActivatedCalisets();

            // Spot color details are activated as a side effect before standards are examined, so
            // they stay activated even if the method later returns an empty list; activation goes
            // through _system.EntityUpdate.
            _system.SystemPools.SpotColorPool.GetDeactivatedDetailIDs()
                .ConvertAll(id => _system.SystemPools.SpotColorPool.GetDetail(id))
                .FindAll(d => IsNewEntity(d.InstallationVersion, entityVersion))
                .FindAll(d => DetailHaveActivatedCali(d.CaliContainerIDs, activatedCalis, true))
                .ForEach(d => _system.EntityUpdate.Activation.Activate(d));

            IEnumerable<QUARORIO.CP.Standard.Standard> stds = _system.SystemPools.StdPool.GetStandardsForInstalledPrinters();
            

            if(stds == null)
            {
                GenericTrace.StaticTrace("Update", TraceLevels.Error, "Standards for installed printers not found.");
                return new List<Guid>();
            }

            List<QUARORIO.CP.Standard.Standard> stdsList = stds.ToList();
            List<QUARORIO.CP.Standard.StandardDetail> stdDetailsList = new List<QUARORIO.CP.Standard.StandardDetail>();

            stdsList.ForEach(s =>
                {
                    // Gathers the deactivated details of each standard for installed printers; one
                    // detail can appear under several standards.
                    stdDetailsList.AddRange(s.GetDeactivatedDetails());
                }
            );

            // Removes repeated details by the element type's equality before the version and
            // container filters run.
            stdDetailsList = stdDetailsList.Distinct().ToList();
            stdDetailsList = stdDetailsList.FindAll(d => IsNewEntity(d.InstallationVersion, entityVersion));
            stdDetailsList = stdDetailsList.FindAll(d => DetailHaveActivatedCali(d.CaliContainerIDs, activatedCalis, true));

            // Logs at error level when nothing qualifies, but still returns the empty list.
            GenericTrace.StaticTraceIf(stdDetailsList.Count == 0,
                                       "Update",
                                       TraceLevels.Error,
                                       "New Standdard Updates not found.");

            return stdDetailsList.ConvertAll(d => d.ID);
        }


        #region Privates

        /// <summary>
        /// Initializes the repository directory if it doesn't exists.
        /// </summary>
        private void InitRepository()
        {
            // Uses the same database-first lookup as GetRepositoryFolderPath; CreateDirectory also
            // creates any missing parent folders.
            string repositoryPath = GetRepositoryFolderPath();
            if (!Directory.Exists(repositoryPath))
            {
                Directory.CreateDirectory(repositoryPath);
            }
        }


        /// <summary>
        /// Checks if the installation version of an entity is newer than the given version.
        /// </summary>
        /// <param name="installationVersion">entity installation version </param>
        /// <param name="prevVersion">version to compare against</param>
        /// <returns>true if the entity installation version is greater than prevVersion; false otherwise.</returns>
        private bool IsNewEntity(string installationVersion, Version prevVersion)
        {
            // An empty value or "0" means no installation version, so such an entity is never new.
            if (string.IsNullOrEmpty(installationVersion) ||
                (installationVersion == "0"))
            {
                return false;
            }

            Version entityVersion = null;
            if (!Version.TryParse(installationVersion, out entityVersion))
            {
                return false;
            }

            return prevVersion < entityVersion;
        }


        /// <summary>
        /// Checks if any of these cali containers are activated.
        /// </summary>
        private bool DetailHaveActivatedCali(List<Guid> caliContainerIDs, List<CaliContainer> activatedCalis, bool checkForPrinterType)
        {
            // Returns at the first ID that matches an activated container. With
            // checkForPrinterType, that container's printer-type check alone decides the result
            // and later IDs are not examined. An empty ID list gives false.
            foreach (Guid ID in caliContainerIDs)
            {
                foreach (CaliContainer cali in activatedCalis)
                {
                    if (cali.ID == ID)
                    {
                        if (checkForPrinterType)
                        {
                            return CheckForSupportedPrinterType(cali.GetSupportedPrinterTypes());
                        }

                        return true;
                    }
                }
            }

            return false;
        }


        private bool CheckForSupportedPrinterType(List<Guid> suppportedPrinterTypeIDs)
        {
            // True if at least one non-development printer type ID from the spot color pool is in
            // the supported list; an empty supported list gives false.
            foreach (Guid ptID in _system.SystemPools.SpotColorPool.GetAllNonDevelopmentPrinterTypeIDs())
            {
                if (suppportedPrinterTypeIDs.Contains(ptID))
                {
                    return true;
                }
            }

            return false;
        }
    }

    #endregion
}
