/*
 * Uploads a user's custom standards or spot sets, with the calibration sets and media they
 * reference, in stages driven by ICzContainerServerUpload events. A Start method resets state,
 * gathers non-built-in ids and asks for a credential check, and the owner-id callback then checks
 * detail ownership and sends validation containers. The mark-for-upload callback replaces that
 * list with the server's list, checks the remaining references, exports each requested item to a
 * temp file and sends the list with a reference graph. Once finish events match that list, owners
 * and versions are written back to the pools and UploadFinished fires. Errors raise
 * UploadErrorOccured, and temp files are deleted first either way.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.BasicTools.Util;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.GalvaFen.DTO;
using System.IO;
using QUARORIO.CPTypes.ExportImport;
using CPTools.Pools.Updates;

namespace QUARORIO.CP.Updates.Upload
{
    /// <summary>
    /// One instance holds the state of one upload at a time. Each Start call runs InitState and
    /// replaces every list and map, so starting a second upload while one is still running discards
    /// the first one's selection and progress.
    /// </summary>
    public class UploadController : IUploadController
    {
        #region Fields
        /// <summary>
        /// The pools and the export engine are set only in Init. Every lookup by id and every final
        /// write-back of owner and version goes through these four pools.
        /// </summary>
        private IPaperPool _paperPool;
        private IStandardPool _stdPool;
        private ISpotColorPool _spotPool;
        private ICaliContainerPool _caliPool;
        private IExportImportEngine _exportImportEngine;
        /// <summary>
        /// The server-upload object. Its events carry the upload forward after the Start methods
        /// return: owner-id confirmed, mark-for-upload confirmed, progress and finish, plus the
        /// error and credential events.
        /// </summary>
        private ICzContainerServerUpload _czContainerServerSystem;

        /// <summary>
        /// This is set by the Start method and chooses the standard or spot branch in every switch
        /// below. Any other value matches no case, so only media and calibration sets would be
        /// handled.
        /// </summary>
        private GUIControlingType _uploadType;

        /// <summary>
        /// These are the ids gathered by the Start methods, without built-in items. The media and
        /// calibration lists skip ids already present. A detail id listed twice in the input is
        /// added twice, and each standard or spot id appears once because it comes from a
        /// dictionary key.
        /// </summary>
        private List<Guid> _selectedCustomMedias;
        private List<Guid> _selectedCustomCaliContainers;
        private List<Guid> _selectedCustomStandardDetails;
        private List<Guid> _selectedCustomSpotDetails;
        private List<Guid> _selectedCustomStandards;
        private List<Guid> _selectedCustomSpots;

        /// <summary>
        /// This holds child-to-parent edges built in phase 1 and sent in phase 2. The list object
        /// also serves as its own lock.
        /// </summary>
        private List<GraphItem> _graphItems;
        /// <summary>
        /// In phase 1 this holds containers built locally for validation. In phase 2 it is replaced
        /// by the server's list, and every later lookup searches that list by ContainerId. The
        /// current list object is also the lock for itself and for the compression map.
        /// </summary>
        private List<DTOGalvaFenContainer> _markedForUpload;
        /// <summary>
        /// The upload map is keyed by the container's own ID, and the compression map by
        /// ContainerId, the entity id. Values run from 0 to 100 and are summed to compute the
        /// progress bar.
        /// </summary>
        private Dictionary<Guid, int> _owerallUploadProgress;
        private Dictionary<Guid, int> _owerallCompressionProgress;

        /// <summary>
        /// This counts UploadFinished events from the server. It starts at 0 in InitState and is
        /// compared with the size of the server-confirmed list.
        /// </summary>
        private int _finishedUploads;

        /// <summary>
        /// The credentials are kept from the Start call so that the later server calls in phase 1
        /// and phase 2 can send them again.
        /// </summary>
        private string _uploadUserName;
        private string _uploadPassword;

        /// <summary>
        /// Empty means no export error. It is set by the DoExport handlers and reset only by
        /// InitState, so after one failed pass every later compress step of the same upload also
        /// throws.
        /// </summary>
        private string _exportErrorMessage;

        /// <summary>
        /// This stays Guid.Empty until the owner-id callback sets it. From then on it is the id
        /// written onto unowned items and compared against in every ownership check.
        /// </summary>
        private Guid _uploadingAccountOwnerId;
        private string _accountName;
        #endregion

        #region Events && Handlers

        /// <summary>
        /// Raised with true and true when the server confirms the owner id, or with the server's
        /// flags when it reports wrong credentials.
        /// </summary>
        public event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;

        private void OnCredentialValidated(bool isUsernameValid, bool isPasswordValid)
        {
            if (CredentialValidated != null)
            {
                CredentialValidated(this, new UploadCredentialValidationEventArgs(isUsernameValid, isPasswordValid));
            }
        }

        /// <summary>
        /// Subscribers get the ids per type that the server requested and that were then uploaded,
        /// as built by GetUploadStatistics.
        /// </summary>
        public event EventHandler<UploadResultEventArgs> UploadFinished;
        private void OnUploadFinished(Dictionary<GUIControlingType, List<Guid>> uploadedContent)
        {
            // Temp files are removed before subscribers hear about the result, on both success and
            // error.
            DoCleanupOfTempFiles();
            if (UploadFinished != null)
            {
                UploadFinished(this, new UploadResultEventArgs(uploadedContent));
            }
        }

        /// <summary>
        /// Progress is reported as an int from 0 to 100: compression fills the first 20 and
        /// transfer the remaining 80.
        /// </summary>
        public event EventHandler<DownloadProgressChangedEventArgs> UploadProgressChanged;
        private void OnUploadProgressChanged(int progress)
        {
            if (UploadProgressChanged != null)
            {
                UploadProgressChanged(this, new DownloadProgressChangedEventArgs(progress));
            }
        }

        /// <summary>
        /// This event covers ownership mismatches, export errors and the server's failure, error
        /// and validation-error events, always after temp files are removed.
        /// </summary>
        public event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;
        private void OnUploadErrorOccured(string errorMessage)
        {
            DoCleanupOfTempFiles();
            if (UploadErrorOccured != null)
            {
                UploadErrorOccured(this, new UploadErrorOccuredEventArgs(errorMessage));
            }
        }
        #endregion

        #region IUploadController Members
        /// <summary>
        /// Init must be called before either Start method, because the Start methods use the pools
        /// and the server object directly. Each call subscribes all eight server handlers again,
        /// and nothing in this class unsubscribes them.
        /// </summary>
        public void Init(IPaperPool paperPool, IStandardPool stdPool, ISpotColorPool spotPool,
            ICaliContainerPool caliPool, IExportImportEngine exportImportEngine, 
            ICzContainerServerUpload iCzContainerServerSystem)
        {
            _paperPool = paperPool;
            _stdPool = stdPool;
            _spotPool = spotPool;
            _caliPool = caliPool;
            _exportImportEngine = exportImportEngine;
            _czContainerServerSystem = iCzContainerServerSystem;
            // State is initialised before the handlers are attached, so the lists already exist if
            // a server event arrives right away.
            InitState();

            // The handlers form the event chain: credential wrong ends the attempt, owner-id
            // confirmed runs phase 1, mark-for-upload confirmed runs phase 2, progress and
            // finished track the transfer, and the three failure events lead to
            // UploadErrorOccured.
            _czContainerServerSystem.UploadErrorOccured += new EventHandler<UploadErrorOccuredEventArgs>(_czContainerServerSystem_UploadErrorOccured);
            _czContainerServerSystem.UploadServerValidationErrors += new EventHandler<UploadErrorOccuredEventArgs>(_czContainerServerSystem_UploadServerValidationErrors);
            _czContainerServerSystem.UploadProgressChanged += new EventHandler<UploadProgressChangedEventArgs>(_czContainerServerSystem_UploadProgressChanged);
            _czContainerServerSystem.UploadFailed += new EventHandler<UploadFailedEventArgs>(_czContainerServerSystem_UploadFailed);
            _czContainerServerSystem.UploadFinished += new EventHandler<UploadFinishedEventArgs>(_czContainerServerSystem_UploadFinished);
            _czContainerServerSystem.UploadOwnerIdConfirmed += new EventHandler<UploadOwnerIdConfirmedEventArgs>(_czContainerServerSystem_UploadOwnerIdConfirmed);
            _czContainerServerSystem.UploadMarkForUploadConfirmed += new EventHandler<UploadMarkForUploadConfirmedEventArgs>(_czContainerServerSystem_UploadMarkForUploadConfirmed);
            _czContainerServerSystem.UploadCredentialWrong += new EventHandler<UploadCredentialValidationEventArgs>(_czContainerServerSystem_UploadCredentialWrong);
        }

        /// <summary>
        /// Keys are standard ids and values are the detail ids chosen under them. Items from the
        /// built-in QUARORIO creator are left out, but the calibration sets and media they
        /// reference are still collected. The actual work continues in the server's owner-id or
        /// credential-wrong callback.
        /// </summary>
        public void StartStandardUpload(string username, string password, Dictionary<Guid, List<Guid>> standardIds)
        {
            // All selection and progress state is reset first, so each upload starts from empty
            // lists and a zero finish count.
            InitState();
            _uploadType = GUIControlingType.standard;
            _uploadUserName = username;
            _uploadPassword = password;
            // Each key is a standard and each value lists its chosen details. Details are handled
            // first, so a built-in standard still contributes its custom details and their
            // references.
            foreach (Guid stdId in standardIds.Keys)
            {
                foreach (Guid stdDetailId in standardIds[stdId])
                {
                    // Every detail's calibration sets are walked, built-in or not. A built-in
                    // detail can therefore still bring custom calibration sets and media into the
                    // upload.
                    var stdDetail = _stdPool.GetStandardDetail(stdDetailId);
                    if (!stdDetail.IsQUARORIO)
                    {
                        _selectedCustomStandardDetails.Add(stdDetail.ID);
                    }

                    foreach (var caliId in stdDetail.CaliContainerIDs)
                    {
                        AddCaliContainerToSelection(caliId);
                    }
                }

                var standard = _stdPool.GetStandard(stdId);
                // Only a standard whose creator differs from the built-in creator id is uploaded
                // as its own item. Its details were added independently above.
                if (standard.Creator != Standard.Standard.QUARORIOCreatorID)
                {
                    _selectedCustomStandards.Add(standard.ID);
                }
            }

            // The credential check returns nothing here. The outcome arrives later as
            // UploadOwnerIdConfirmed or UploadCredentialWrong.
            _czContainerServerSystem.CheckUploadCredentials(username, password);
        }

        /// <summary>
        /// This works the same way as StartStandardUpload for spot sets. Details are filtered by
        /// IsQUARORIO and sets by SpotColor.QUARORIOCreatorID. For example, a set with one built-in
        /// and one custom detail adds only the custom detail, but the calibration sets of both.
        /// </summary>
        public void StartSpotUpload(string username, string password, Dictionary<Guid, List<Guid>> spotIds)
        {
            InitState();
            _uploadType = GUIControlingType.spotColor;
            _uploadUserName = username;
            _uploadPassword = password;

            // Keys are spot set ids and values are the chosen detail ids under each set.
            foreach (Guid stdId in spotIds.Keys)
            {
                foreach (Guid stdDetailId in spotIds[stdId])
                {
                    var stdDetail = _spotPool.GetDetail(stdDetailId);
                    if (!stdDetail.IsQUARORIO)
                    {
                        _selectedCustomSpotDetails.Add(stdDetail.ID);
                    }

                    foreach (var caliId in stdDetail.CaliContainerIDs)
                    {
                        AddCaliContainerToSelection(caliId);
                    }
                }

                var spotColor = _spotPool.GetSpotColor(stdId);
                if (spotColor.Creator != SpotColor.QUARORIOCreatorID)
                {
                    _selectedCustomSpots.Add(spotColor.ID);
                }
            }

            // As with standards, the rest of the work happens in the server callbacks, and the
            // caller learns the outcome only through this class's events.
            _czContainerServerSystem.CheckUploadCredentials(username, password);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// New objects are created instead of clearing the old ones, so snapshots already handed to
        /// the server keep their contents. _uploadType is not reset here, and each Start method
        /// sets it right after this call.
        /// </summary>
        private void InitState()
        {
            // The credentials are cleared here and set again by the Start method right after
            // InitState.
            _uploadUserName = string.Empty;
            _uploadPassword = string.Empty;
            _exportErrorMessage = string.Empty;
            _markedForUpload = new List<DTOGalvaFenContainer>();
            _graphItems = new List<GraphItem>();
            _owerallUploadProgress = new Dictionary<Guid, int>();
            _owerallCompressionProgress = new Dictionary<Guid, int>();
            _finishedUploads = 0;
            _uploadingAccountOwnerId = Guid.Empty;
            _accountName = string.Empty;

            _selectedCustomMedias = new List<Guid>();
            _selectedCustomCaliContainers = new List<Guid>();
            _selectedCustomStandardDetails = new List<Guid>();
            _selectedCustomSpotDetails = new List<Guid>();
            _selectedCustomSpots = new List<Guid>();
            _selectedCustomStandards = new List<Guid>();
        }

        /// <summary>
        /// A calibration set is skipped if it is built-in or already present. Its media are still
        /// walked every time, and AddMediaToSelection removes duplicates.
        /// </summary>
        private void AddCaliContainerToSelection(Guid caliId)
        {
            // The calibration set is looked up for every reference, so both its built-in flag and
            // its media list are read even when the set is already selected.
            CaliContainer cali = _caliPool.Get(caliId);
            if (!cali.IsQUARORIOCaliContainer && !_selectedCustomCaliContainers.Contains(caliId))
            {
                _selectedCustomCaliContainers.Add(caliId);
            }

            foreach (Guid mediaID in cali.GetSupportedPaperTypes())
            {
                AddMediaToSelection(mediaID);
            }
        }

        /// <summary>
        /// Media are filtered by PaperTypeClass.QuarorioCreatorID instead of an IsQUARORIO flag,
        /// and each id enters the list at most once.
        /// </summary>
        private void AddMediaToSelection(Guid mediaID)
        {
            var media = _paperPool.GetPaperType(mediaID);
             // The Contains check keeps media shared by several calibration sets from being listed
             // twice.
             if (media.Creator != PaperTypeClass.QuarorioCreatorID && !_selectedCustomMedias.Contains(mediaID))
            {
                _selectedCustomMedias.Add(mediaID);
            }
        }

        /// <summary>
        /// Wrong credentials only forward the server's two flags. No error event is raised and no
        /// temp files exist yet, and the gathered state remains until the next Start call.
        /// </summary>
        void _czContainerServerSystem_UploadCredentialWrong(object sender, UploadCredentialValidationEventArgs e)
        {
            OnCredentialValidated(e.IsUsernameValid, e.IsPasswordValid);
        }



        #region Phase 1 - Send Entity Guids
        /// <summary>
        /// Phase 1 handler. The owner id and account name must be stored before ValidateOwnerId
        /// runs and before containers are built, because both compare against
        /// _uploadingAccountOwnerId.
        /// </summary>
        void _czContainerServerSystem_UploadOwnerIdConfirmed(object sender, UploadOwnerIdConfirmedEventArgs e)
        {
            // The server accepting the owner id also means the credentials were valid, so both
            // flags are reported as true before the ownership checks run.
            OnCredentialValidated(true, true);
            _uploadingAccountOwnerId = e.OwnerId;
            _accountName = e.AccountName;
            try
            {
                ValidateOwnerId();
                // This fills _markedForUpload with one container per selected item and builds the
                // reference graph. The graph is sent only in phase 2.
                FillMarkForUploadsAndObjectGraph();
                List<DTOGalvaFenContainer> validationList;
                lock (_markedForUpload)
                {
                    // The list is copied under the lock so that the server system gets a snapshot.
                    // Later the list can be replaced or changed while the server still works on
                    // it.
                    validationList = new List<DTOGalvaFenContainer>(_markedForUpload);
                }
                // Each container carries the next version and a checksum of the current data. The
                // flow continues when the server raises UploadMarkForUploadConfirmed.
                _czContainerServerSystem.StartContainersUpload(validationList, _uploadUserName, _uploadPassword);
            }
            catch (OwnerIdWrongException ex)
            {
                // An ownership mismatch becomes an UploadErrorOccured event with the localized
                // message, and nothing is sent to the server.
                OnUploadErrorOccured(ex.Message);
                return;
            }
        }

        /// <summary>
        /// The first ownership pass covers only the selected details. Sets, calibration sets and
        /// media are checked in phase 2, and only those the server still wants.
        /// </summary>
        private void ValidateOwnerId()
        {
            switch (_uploadType)
            {
                case GUIControlingType.standard:
                    CheckOwnerIdForStandardsDetails();
                    break;
                case GUIControlingType.spotColor:
                    CheckOwnerIdForSpotDetails();
                    break;
            }
        }

        private void CheckOwnerIdForStandardsDetails()
        {
            // The first detail with a foreign creator throws, so later details are not checked and
            // the whole upload stops.
            foreach (Guid detailId in _selectedCustomStandardDetails)
            {
                CheckOwnerIdOfStandardDetail(detailId);
            }
        }

        private void CheckOwnerIdForSpotDetails()
        {
            foreach (Guid detailId in _selectedCustomSpotDetails)
            {
                CheckOwnerIdOfSpotDetail(detailId);
            }
        }

        private void CheckOwnerIdOfSpotDetail(Guid spotDetailId)
        {
            var detail = _spotPool.GetDetail(spotDetailId);
            // Guid.Empty means no owner yet, and such items are taken by the uploading account.
            // Any other creator must equal the logged-in account. Otherwise the whole upload stops
            // before anything is sent.
            if (detail.Creator != Guid.Empty && detail.Creator != _uploadingAccountOwnerId)
            {
                // The message names the type and the detail as parent name, colon and version. A
                // set named "A" with version "2" gives "A: 2".
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrong,
                    Localized.Resources.Properties.Resources.SpotSet, detail.ParentSpotColor.Name + ": " +  detail.Version));
            }
        }

        /// <summary>
        /// This applies the same rule as for spot details: an empty creator or the uploading
        /// account passes, and any other creator throws.
        /// </summary>
        private void CheckOwnerIdOfStandardDetail(Guid standardDetail)
        {
            var detail = _stdPool.GetStandardDetail(standardDetail);
            if (detail.Creator != Guid.Empty && detail.Creator != _uploadingAccountOwnerId)
            {
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrong,
                    Localized.Resources.Properties.Resources.Standard, detail.ParentStandard.Name + ": " + detail.Version));
            }
        }

        /// <summary>
        /// Media and calibration sets go first, then details, then sets. Each Parallel.ForEach
        /// finishes before the next starts, but the order inside a group is not fixed because items
        /// are added from parallel threads.
        /// </summary>
        private void FillMarkForUploadsAndObjectGraph()
        {
            AddMediaForUpload();
            AddCaliSetForUpload();
            switch (_uploadType)
            {
                case GUIControlingType.standard:
                    // Only the detail loops add graph edges. The sets and the references get
                    // containers but no edges of their own.
                    AddStandardDetailForUpload();
                    AddStandardForUpload();
                    break;
                case GUIControlingType.spotColor:
                    AddSpotDetailForUpload();
                    AddSpotForUpload();
                    break;
            }
        }

        private void AddMediaForUpload()
        {
            // The containers are built in parallel, and only the add to the shared list is locked.
            Parallel.ForEach(_selectedCustomMedias, mediaID =>
            {
                PaperTypeClass media = _paperPool.GetPaperType(mediaID);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(media);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(PaperTypeClass media)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            // ID is a new guid for this upload attempt, while ContainerId is the entity id.
            // Lookups by entity id use ContainerId, and upload progress is keyed by ID.
            container.ID = Guid.NewGuid();
            container.ContainerId = media.ID;
            container.Name = media.Name;
            // The server gets the next version: installed version + 1, with null or empty counting
            // as 0. "3" becomes "4", empty becomes "1". A non-numeric value makes Int32.Parse
            // throw, and phase 1 does not catch that exception.
            int version = !String.IsNullOrEmpty(media.InstallationVersion) ? Int32.Parse(media.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            // The checksum covers the media exactly as it is now in the pool, before any owner or
            // version stamping. Phase 2 replaces it for requested items.
            container.Checksum = CreateMediaChecksum(media);
            return container;
        }

        /// <summary>
        /// Built-in calibration sets never reach this list, because AddCaliContainerToSelection
        /// filtered them.
        /// </summary>
        private void AddCaliSetForUpload()
        {
            Parallel.ForEach(_selectedCustomCaliContainers, caliId =>
            {
                CaliContainer cali = _caliPool.Get(caliId);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(cali);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(CaliContainer cali)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            container.ID = Guid.NewGuid();
            container.ContainerId = cali.ID;
            container.Name = cali.Name;
            int version = !String.IsNullOrEmpty(cali.InstallationVersion) ? Int32.Parse(cali.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            // This checksum is taken over the calibration set's XML as stored, and phase 2
            // replaces it with one taken from the stamped export copy.
            container.Checksum = CreateCaliChecksum(cali);
            return container;
        }

        /// <summary>
        /// Only standards not created by the built-in creator are in this list, so each gets its
        /// own container separate from its details.
        /// </summary>
        private void AddStandardForUpload()
        {
            Parallel.ForEach(_selectedCustomStandards, standardId =>
            {
                Standard.Standard standard = _stdPool.GetStandard(standardId);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(standard);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(Standard.Standard std)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            container.ID = Guid.NewGuid();
            container.ContainerId = std.ID;
            container.Name = std.Name;
            int version = !String.IsNullOrEmpty(std.InstallationVersion) ? Int32.Parse(std.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            List<Standard.Standard> temp = new List<Standard.Standard>();
            // The checksum is taken from a restricted copy with its details cleared, so it covers
            // the standard alone and not its details. The export path in
            // CreateStandardCopyForExport also clears details.
            temp.Add(_stdPool.GetRestrictedStandardCopy(std.ID, Guid.NewGuid(), true));
            temp[0].ClearDetails(_caliPool);
            container.Checksum = CreateStandardChecksum(temp);
            return container;
        }

        /// <summary>
        /// Unlike the set loops, each detail adds both a container and its graph edges in the same
        /// parallel step.
        /// </summary>
        private void AddStandardDetailForUpload()
        {
            Parallel.ForEach(_selectedCustomStandardDetails, standardDetailId =>
            {
                Standard.StandardDetail detail = _stdPool.GetStandardDetail(standardDetailId);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(detail);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
                // This adds to the reference graph sent with the upload: paper to calibration set,
                // calibration set to detail, the detail as root with an empty parent, and the
                // parent standard or spot below the detail.
                AddItemsInReferencesTreeIncludingQUARORIORefs(detail);
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(Standard.StandardDetail detail)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            container.ID = Guid.NewGuid();
            container.ContainerId = detail.ID;
            // For a parent standard named "A" and detail version "3", the name is "A: 3".
            container.Name = detail.ParentStandard.Name + ": " + detail.Version;
            int version = !String.IsNullOrEmpty(detail.InstallationVersion) ? Int32.Parse(detail.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            List<Standard.Standard> temp = new List<Standard.Standard>();
            // The copy of the parent standard is requested with this detail's id, and
            // CreateStandardChecksum hashes only the first standard in the list.
            temp.Add(_stdPool.GetRestrictedStandardCopy(detail.ParentStandard.ID, detail.ID, true));
            container.Checksum = CreateStandardChecksum(temp);
            return container;
        }

        /// <summary>
        /// This is the spot counterpart of AddStandardDetailForUpload, with one container and the
        /// graph edges per selected spot detail.
        /// </summary>
        private void AddSpotDetailForUpload()
        {
            Parallel.ForEach(_selectedCustomSpotDetails, spotDetailId =>
            {
                SpotColorDetail detail = _spotPool.GetDetail(spotDetailId);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(detail);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
                AddItemsInReferencesTreeIncludingQUARORIORefs(detail);
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(SpotColorDetail detail)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            container.ID = Guid.NewGuid();
            container.ContainerId = detail.ID;
            container.Name = detail.ParentSpotColor.Name + ": " + detail.Version;
            int version = !String.IsNullOrEmpty(detail.InstallationVersion) ? Int32.Parse(detail.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            List<SpotColor> temp = new List<SpotColor>();
            // The parent spot set is copied with this detail's id, and only the first set's XML is
            // hashed.
            temp.Add(_spotPool.GetSpotColorCopy(detail.ParentSpotColor.ID, detail.ID, true));
            container.Checksum = CreateSpotChecksum(temp);
            return container;
        }

        /// <summary>
        /// Only spot sets not created by the built-in creator are in this list.
        /// </summary>
        private void AddSpotForUpload()
        {
            Parallel.ForEach(_selectedCustomSpots, spotId =>
            {
                SpotColor spot = _spotPool.GetSpotColor(spotId);
                DTOGalvaFenContainer containerForValidation = CreateContainerForValidation(spot);
                lock (_markedForUpload)
                {
                    _markedForUpload.Add(containerForValidation);
                }
            });
        }

        private DTOGalvaFenContainer CreateContainerForValidation(SpotColor spot)
        {
            DTOGalvaFenContainer container = new DTOGalvaFenContainer();
            container.ID = Guid.NewGuid();
            container.ContainerId = spot.ID;
            container.Name = spot.Name;
            int version = !String.IsNullOrEmpty(spot.InstallationVersion) ? Int32.Parse(spot.InstallationVersion) : 0;
            version++;
            container.Version = version.ToString();
            List<SpotColor> temp = new List<SpotColor>();
            // Guid.Empty as the detail id, followed by ClearDetails, gives a spot set without
            // details. Its checksum then covers only the set itself.
            temp.Add(_spotPool.GetSpotColorCopy(spot.ID, Guid.Empty, true));
            temp[0].ClearDetails();
            container.Checksum = CreateSpotChecksum(temp);
            return container;
        }

        /// <summary>
        /// Edges are Id to ParentId pairs. For detail D with calibration set C supporting papers P1
        /// and P2, the list gains (P1,C), (P2,C), (C,D), (D,Empty) and (D.ParentID,D). Built-in
        /// calibration sets and media are included. When several details share a set, the same
        /// edges are added again.
        /// </summary>
        private void AddItemsInReferencesTreeIncludingQUARORIORefs(IDetail detail)
        {
            // The whole method runs under one lock, so parallel detail loops never write to the
            // list at the same time and each detail's edges stay together.
            lock (_graphItems)
            {
                foreach (Guid caliId in detail.CaliContainerIDs)
                {
                    CaliContainer cali = _caliPool.Get(caliId);
                    foreach (Guid paperId in cali.GetSupportedPaperTypes())
                    {
                        // The result is discarded, so this call acts only as a lookup of the paper
                        // type.
                        _paperPool.GetPaperType(paperId);
                        // A new edge is created for every paper of every referenced calibration
                        // set, whether or not the paper was selected for upload.
                        GraphItem caliItem = new GraphItem();
                        caliItem.Id = paperId;
                        caliItem.ParentId = caliId;
                        _graphItems.Add(caliItem);
                    }
                    GraphItem ngItem = new GraphItem();
                    ngItem.Id = caliId;
                    ngItem.ParentId = detail.ID;
                    _graphItems.Add(ngItem);
                }
                // The detail is the root of its own subtree, marked by a Guid.Empty parent.
                GraphItem detailItem = new GraphItem();
                detailItem.Id = detail.ID;
                detailItem.ParentId = Guid.Empty;
                _graphItems.Add(detailItem);
                // The parent set is recorded under its detail, the reverse of the usual direction,
                // so the graph links each detail to the set it belongs to.
                GraphItem parentItem = new GraphItem();
                parentItem.Id = detail.ParentID;
                parentItem.ParentId = detail.ID;
                _graphItems.Add(parentItem);
            }
        }
        #endregion

        #region Phase 2 - Start Upload

        /// <summary>
        /// Phase 2 handler. The order is fixed: replace the list, seed the progress maps from it,
        /// check ownership of the remaining references, export and re-checksum, then send snapshots
        /// of the list and the graph.
        /// </summary>
        void _czContainerServerSystem_UploadMarkForUploadConfirmed(object sender, UploadMarkForUploadConfirmedEventArgs e)
        {
            try
            {
                lock (_markedForUpload)
                {
                    // The server's reply replaces the local list. From here on, "marked for
                    // upload" means only what the server still needs, and every later
                    // GetDTOGalvaFenContainer lookup filters by it. Items already on the server are
                    // skipped for export, ownership stamping and statistics.
                    _markedForUpload = e.MarkedForUpload;
                }
                // This must follow the replacement so that the progress maps cover only the
                // containers the server requested. The compression progress divides by the upload
                // map's size.
                InitUploadProgress();
                switch (_uploadType)
                {
                    case GUIControlingType.standard:
                        // The ownership check runs before any export, so a foreign reference stops
                        // the upload before a temp file is written.
                        CheckOwnerIdForStandardReferencesNotFoundOnServer();
                        CreateContainersForStandardsAndReferences();
                        break;
                    case GUIControlingType.spotColor:
                        CheckOwnerIdForSpotReferencesNotFoundOnServer();
                        CreateContainersForSpotsAndReferences();
                        break;
                }
                // This copy is taken after the compress steps, so it carries the checksums
                // recomputed from the export copies.
                List<DTOGalvaFenContainer> uploadList;
                lock (_markedForUpload)
                {
                    uploadList = new List<DTOGalvaFenContainer>(_markedForUpload);
                }
                List<GraphItem> itemList;
                lock (_graphItems)
                {
                    itemList = new List<GraphItem>(_graphItems);
                }
                // The owner id is sent together with the containers and the graph. Transfer
                // progress and finish events follow from the server.
                _czContainerServerSystem.SendUploadValidationPassed(uploadList, itemList, _uploadingAccountOwnerId, _uploadUserName, _uploadPassword);
            }
            catch (OwnerIdWrongException ex)
            {
                // Ownership and export failures both end phase 2 through UploadErrorOccured, which
                // first deletes any temp files already written.
                OnUploadErrorOccured(ex.Message);
                return;
            }
            catch (ExportException ex)
            {
                OnUploadErrorOccured(ex.Message);
                return;
            }            
        }

        /// <summary>
        /// Both maps start empty from InitState, and ContainsKey skips repeats. With three
        /// requested containers, each map gets three entries at 0, unless two containers share a
        /// ContainerId.
        /// </summary>
        private void InitUploadProgress()
        {
            lock (_markedForUpload)
            {
                foreach (DTOGalvaFenContainer dtoContainer in _markedForUpload)
                {
                    if (!_owerallUploadProgress.ContainsKey(dtoContainer.ID))
                    {
                        _owerallUploadProgress.Add(dtoContainer.ID, 0);
                    }

                    if (!_owerallCompressionProgress.ContainsKey(dtoContainer.ContainerId))
                    {
                        _owerallCompressionProgress.Add(dtoContainer.ContainerId, 0);
                    }
                }
            }
        }

        /// <summary>
        /// The second ownership pass covers referenced items, and only those the server still
        /// wants. Items already on the server are not checked.
        /// </summary>
        private void CheckOwnerIdForSpotReferencesNotFoundOnServer()
        {
            foreach (Guid mediaId in _selectedCustomMedias)
            {
                if (IsMarkedForUpload(mediaId))
                {
                    CheckOwnerIdOfMedia(mediaId);
                }
            }
            foreach (Guid caliId in _selectedCustomCaliContainers)
            {
                if (IsMarkedForUpload(caliId))
                {
                    CheckOwnerIdOfCaliContainer(caliId);
                }
            }
            foreach (Guid spot in _selectedCustomSpots)
            {
                if (IsMarkedForUpload(spot))
                {
                    CheckOwnerIdOfSpot(spot);
                }
            }
        }

        /// <summary>
        /// This is the standard counterpart of the spot reference pass. Details are not checked
        /// again here because phase 1 already checked all of them.
        /// </summary>
        private void CheckOwnerIdForStandardReferencesNotFoundOnServer()
        {
            foreach (Guid mediaId in _selectedCustomMedias)
            {
                if (IsMarkedForUpload(mediaId))
                {
                    CheckOwnerIdOfMedia(mediaId);
                }
            }
            foreach (Guid caliId in _selectedCustomCaliContainers)
            {
                if (IsMarkedForUpload(caliId))
                {
                    CheckOwnerIdOfCaliContainer(caliId);
                }
            }
            // Standard sets are checked only if the server requested them, using the reference
            // message instead of the detail message.
            foreach (Guid std in _selectedCustomStandards)
            {
                if (IsMarkedForUpload(std))
                {
                    CheckOwnerIdOfStandard(std);
                }
            }
        }

        /// <summary>
        /// The lookup is by entity id, so it works for any type of item, not only media.
        /// </summary>
        private bool IsMarkedForUpload(Guid mediaId)
        {
            return GetDTOGalvaFenContainer(mediaId) != null;
        }

        /// <summary>
        /// This is a linear scan under the lock for the first container whose ContainerId matches,
        /// and it returns null when none does. It is called once per selected id in several loops,
        /// so each of those loops costs selections times containers.
        /// </summary>
        private DTOGalvaFenContainer GetDTOGalvaFenContainer(Guid containerId)
        {
            lock (_markedForUpload)
            {
                DTOGalvaFenContainer temp = null;
                foreach (DTOGalvaFenContainer dtoContainer in _markedForUpload)
                {
                    if (dtoContainer.ContainerId == containerId)
                    {
                        temp = dtoContainer;
                        break;
                    }
                }
                return temp;
            }
        }

        /// <summary>
        /// Built-in calibration sets never reach this check. Any other set passes only if it is
        /// unowned or owned by the uploading account.
        /// </summary>
        private void CheckOwnerIdOfCaliContainer(Guid caliContainerId)
        {
            CaliContainer container = _caliPool.Get(caliContainerId);
            if (container.Creator != Guid.Empty && container.Creator != _uploadingAccountOwnerId)
            {
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrongForReference,
                    Localized.Resources.Properties.Resources.CalibrationSet1, container.Name));
            }
        }

        private void CheckOwnerIdOfMedia(Guid mediaId)
        {
            PaperTypeClass media = _paperPool.GetPaperType(mediaId);
            // Unlike the other types, media created by AssemblyCreatorID pass as well as unowned
            // media.
            if (media.Creator != Guid.Empty && media.Creator != PaperTypeClass.AssemblyCreatorID && media.Creator != _uploadingAccountOwnerId)
            {
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrongForReference,
                    Localized.Resources.Properties.Resources.Paper, media.Name));
            }
        }

        /// <summary>
        /// A selected standard fails only when it has an owner other than the uploading account.
        /// </summary>
        private void CheckOwnerIdOfStandard(Guid standardId)
        {
            Standard.Standard standard = _stdPool.GetStandard(standardId);
            if (standard.Creator != Guid.Empty && standard.Creator != _uploadingAccountOwnerId)
            {
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrongForReference,
                    Localized.Resources.Properties.Resources.Standard, standard.Name));
            }
        }

        /// <summary>
        /// The same rule applies to spot sets, reported with the SpotSet label and the set's name.
        /// </summary>
        private void CheckOwnerIdOfSpot(Guid spotId)
        {
            SpotColor spot = _spotPool.GetSpotColor(spotId);
            if (spot.Creator != Guid.Empty && spot.Creator != _uploadingAccountOwnerId)
            {
                throw new OwnerIdWrongException(string.Format(Localized.Resources.Properties.Resources.UpdateCenter_UploadController_OwnerIdWrongForReference,
                    Localized.Resources.Properties.Resources.SpotSet, spot.Name));
            }
        }

        /// <summary>
        /// The four export passes run one after another. Each throws ExportException at its end if
        /// any error was recorded, so the passes after the first failing one never run.
        /// </summary>
        private void CreateContainersForStandardsAndReferences()
        {
            CompressMedias();
            CompressCaliContainers();
            CompressStandardDetails();
            CompressStandards();
        }

        /// <summary>
        /// The passes run in the same order as for standards, with spot details and spot sets in
        /// place of the standard passes.
        /// </summary>
        private void CreateContainersForSpotsAndReferences()
        {
            CompressMedias();
            CompressCaliContainers();
            CompressSpotDetails();
            CompressSpots();
            
        }

        private void CompressStandards()
        {
            Parallel.ForEach(_selectedCustomStandards, standardId =>
            {
                // A null result means the server did not request this standard, so no file is
                // written and no progress is counted.
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(standardId);
                if (container != null)
                {
                    List<Standard.Standard> exportedStandards = CreateStandardCopyForExport(standardId);
                    CreateStandardExportFile(exportedStandards, standardId);
                    // The checksum is recomputed from the exported copy, which now carries the
                    // stamped owner and the bumped version. It replaces the phase 1 checksum that
                    // the server first compared.
                    container.Checksum = CreateStandardChecksum(exportedStandards);
                    CompressionProgressChanged(standardId);
                }
            });
            // Export errors are collected during the parallel loop and thrown once it ends.
            // ExportException is caught in the phase 2 handler, which reports the error and cleans
            // up temp files.
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        /// <summary>
        /// Owner and version are set on the object returned by GetStandardCopy. The pool's standard
        /// is written only after the upload finishes. An installed version of "2" becomes "3" here,
        /// the same value phase 1 sent.
        /// </summary>
        private List<Standard.Standard> CreateStandardCopyForExport(Guid standardId)
        {
            List<Standard.Standard> exportStandards = new List<Standard.Standard>();
            Standard.Standard exportStandard = _stdPool.GetStandardCopy(standardId, true);
            exportStandard.ClearDetails(_caliPool);
            // A standard with a foreign owner has already failed the phase 2 check, so at this
            // point the creator is either empty or the uploader's own id.
            if (exportStandard.Creator == Guid.Empty)
            {
                exportStandard.Creator = _uploadingAccountOwnerId;
                exportStandard.AccountName = _accountName;
            }
            int version = !String.IsNullOrEmpty(exportStandard.InstallationVersion) ? Int32.Parse(exportStandard.InstallationVersion) : 0;
            version++;
            exportStandard.InstallationVersion = version.ToString();
            exportStandards.Add(exportStandard);
            return exportStandards;
        }

        /// <summary>
        /// The spot sets that the server requested are exported, re-checksummed and counted for
        /// progress, and errors are thrown after the loop.
        /// </summary>
        private void CompressSpots()
        {
            Parallel.ForEach(_selectedCustomSpots, spotId =>
            {
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(spotId);

                if (container != null)
                {
                    List<SpotColor> exportedSpotColors = CreateSpotColorCopyForExport(spotId);
                    CreateSpotExportFile(exportedSpotColors, spotId);
                    container.Checksum = CreateSpotChecksum(exportedSpotColors);
                    CompressionProgressChanged(spotId);
                }
            });
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        /// <summary>
        /// This is the spot counterpart of CreateStandardCopyForExport. The owner is stamped only
        /// when the creator is empty, and the version goes up by one on the copy.
        /// </summary>
        private List<SpotColor> CreateSpotColorCopyForExport(Guid spotId)
        {
            List<SpotColor> exportSpots = new List<SpotColor>();
            // As in the phase 1 checksum path, Guid.Empty as the detail id followed by
            // ClearDetails gives a set without details.
            SpotColor exportSpot = _spotPool.GetSpotColorCopy(spotId, Guid.Empty, true);
            exportSpot.ClearDetails();
            if (exportSpot.Creator == Guid.Empty)
            {
                exportSpot.Creator = _uploadingAccountOwnerId;
                exportSpot.AccountName = _accountName;
            }
            int version = !String.IsNullOrEmpty(exportSpot.InstallationVersion) ? Int32.Parse(exportSpot.InstallationVersion) : 0;
            version++;
            exportSpot.InstallationVersion = version.ToString();
            exportSpots.Add(exportSpot);
            return exportSpots;
        }

        /// <summary>
        /// Each exported spot detail file is named after the detail id, so it cannot clash with its
        /// parent set's file.
        /// </summary>
        private void CompressSpotDetails()
        {
            Parallel.ForEach(_selectedCustomSpotDetails, spotDetailId =>
            {
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(spotDetailId);

                if (container != null)
                {
                    List<SpotColor> exportedSpotColors = CreateSpotColorDetailCopyForExport(spotDetailId);
                    CreateSpotExportFile(exportedSpotColors, spotDetailId);
                    container.Checksum = CreateSpotChecksum(exportedSpotColors);
                    CompressionProgressChanged(spotDetailId);
                }
            });
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        private List<SpotColor> CreateSpotColorDetailCopyForExport(Guid spotDetailId)
        {
            List<SpotColor> exportSpots = new List<SpotColor>();
            // The pooled detail is read only to find its parent id. All changes go to the copy.
            SpotColorDetail spotDetail = _spotPool.GetDetail(spotDetailId);
            exportSpots.Add(_spotPool.GetSpotColorCopy(spotDetail.ParentSpotColor.ID, spotDetailId, true));
            // The parent standard or spot travels inside the detail file. Its owner and version
            // are bumped only when the server also asked for the parent itself, so they match the
            // parent's own upload.
            if (GetDTOGalvaFenContainer(spotDetail.ParentSpotColor.ID) != null)
            {
                if (exportSpots[0].Creator == Guid.Empty)
                {
                    exportSpots[0].Creator = _uploadingAccountOwnerId;
                    exportSpots[0].AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(exportSpots[0].InstallationVersion) ? Int32.Parse(exportSpots[0].InstallationVersion) : 0;
                version++;
                exportSpots[0].InstallationVersion = version.ToString();
            }
            // The detail's owner and version are always stamped on the exported copy. The pooled
            // detail is only updated after every upload has finished.
            if (exportSpots[0].GetFirstDetail().Creator == Guid.Empty)
            {
                exportSpots[0].GetFirstDetail().Creator = _uploadingAccountOwnerId;
                exportSpots[0].GetFirstDetail().AccountName = _accountName;
            }
            int version1 = !String.IsNullOrEmpty(exportSpots[0].GetFirstDetail().InstallationVersion) ? Int32.Parse(exportSpots[0].GetFirstDetail().InstallationVersion) : 0;
            version1++;
            exportSpots[0].GetFirstDetail().InstallationVersion = version1.ToString();
            return exportSpots;
        }
        
        /// <summary>
        /// Requested standard details are exported one file per detail id, and their checksums are
        /// recomputed from the stamped copies.
        /// </summary>
        private void CompressStandardDetails()
        {
            Parallel.ForEach(_selectedCustomStandardDetails, standardDetail =>
            {
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(standardDetail);

                if (container != null)
                {
                    List<Standard.Standard> exportedStandards = CreateStandardDetailForExport(standardDetail);
                    CreateStandardExportFile(exportedStandards, standardDetail);
                    container.Checksum = CreateStandardChecksum(exportedStandards);
                    CompressionProgressChanged(standardDetail);
                }
            });
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        /// <summary>
        /// The parent standard is copied with this detail's id, and the changes apply only to that
        /// copy and its first detail.
        /// </summary>
        private List<Standard.Standard> CreateStandardDetailForExport(Guid standardDetail)
        {
            List<Standard.Standard> exportStandards = new List<Standard.Standard>();
            Standard.StandardDetail detail = _stdPool.GetStandardDetail(standardDetail);
            exportStandards.Add(_stdPool.GetRestrictedStandardCopy(detail.ParentStandard.ID, standardDetail, true));
            // The parent is stamped only if the server also requested it, so a parent that is
            // already on the server keeps its own owner and version inside the detail file.
            if (GetDTOGalvaFenContainer(detail.ParentStandard.ID) != null)
            {
                if (exportStandards[0].Creator == Guid.Empty)
                {
                    exportStandards[0].Creator = _uploadingAccountOwnerId;
                    exportStandards[0].AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(exportStandards[0].InstallationVersion) ? Int32.Parse(exportStandards[0].InstallationVersion) : 0;
                version++;
                exportStandards[0].InstallationVersion = version.ToString();
            }
            // The detail is stamped whatever happens to the parent, and GetFirstDetail is expected
            // to be this detail within the copy.
            if (exportStandards[0].GetFirstDetail().Creator == Guid.Empty)
            {
                exportStandards[0].GetFirstDetail().Creator = _uploadingAccountOwnerId;
                exportStandards[0].GetFirstDetail().AccountName = _accountName;
            }
            int version1 = !String.IsNullOrEmpty(exportStandards[0].GetFirstDetail().InstallationVersion) ? Int32.Parse(exportStandards[0].GetFirstDetail().InstallationVersion) : 0;
            version1++;
            exportStandards[0].GetFirstDetail().InstallationVersion = version1.ToString();
            return exportStandards;
        }

        /// <summary>
        /// Calibration sets that the server requested are exported and re-checksummed here. The
        /// checksum uses the stamped export object.
        /// </summary>
        private void CompressCaliContainers()
        {
            Parallel.ForEach(_selectedCustomCaliContainers, caliContainerId =>
            {
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(caliContainerId);

                if (container != null)
                {
                    CaliContainer exportedCaliContainer = CreateCaliCopyForExport(caliContainerId);
                    CreateCaliExportFile(exportedCaliContainer);
                    container.Checksum = CreateCaliChecksum(exportedCaliContainer);
                    CompressionProgressChanged(caliContainerId);
                }
            });
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        private CaliContainer CreateCaliCopyForExport(Guid caliContainerId)
        {
            // The export object is built with the CaliContainer constructor from the pooled set.
            // Owner and version are changed on that object, and the pool is updated only after the
            // upload finishes.
            CaliContainer exportCaliContainer = new CaliContainer(_caliPool.Get(caliContainerId));
            // As with the other types, an existing owner is kept, and only an empty creator takes
            // the uploading account.
            if (exportCaliContainer.Creator == Guid.Empty)
            {
                exportCaliContainer.Creator = _uploadingAccountOwnerId;
                exportCaliContainer.AccountName = _accountName;
            }
            int version = !String.IsNullOrEmpty(exportCaliContainer.InstallationVersion) ? Int32.Parse(exportCaliContainer.InstallationVersion) : 0;
            version++;
            exportCaliContainer.InstallationVersion = version.ToString();
            return exportCaliContainer;
        }

        private void CompressMedias()
        {
            Parallel.ForEach(_selectedCustomMedias, mediaId =>
            {
                DTOGalvaFenContainer container = GetDTOGalvaFenContainer(mediaId);

                if (container != null)
                {
                    PaperTypeClass media = _paperPool.GetPaperType(mediaId);
                    // The pooled media object is changed in place just for export and checksum,
                    // then its three fields are put back. Between these lines other threads
                    // reading the same pool object can see the temporary owner and version. The
                    // restore is skipped if export or checksum throws.
                    string bufferInstallationVersion = media.InstallationVersion;
                    string bufferAccountName = media.AccountName;
                    Guid bufferCreator = media.Creator;
                    // AssemblyCreatorID is treated like an unowned item here. This mirrors
                    // CheckOwnerIdOfMedia and SetOwnerIdToMediaAndIcrementVersion, which also
                    // accept that creator.
                    if (media.Creator == Guid.Empty || media.Creator == PaperTypeClass.AssemblyCreatorID)
                    {
                        media.Creator = _uploadingAccountOwnerId;
                        media.AccountName = _accountName;
                    }
                    int version = !String.IsNullOrEmpty(media.InstallationVersion) ? Int32.Parse(media.InstallationVersion) : 0;
                    version++;
                    media.InstallationVersion = version.ToString();
                    CreateMediaExportFile(media);
                    container.Checksum = CreateMediaChecksum(media);
                    media.Creator = bufferCreator;
                    media.AccountName = bufferAccountName;
                    media.InstallationVersion = bufferInstallationVersion;
                    CompressionProgressChanged(mediaId);
                }
            });
            if (!string.IsNullOrEmpty(_exportErrorMessage))
            {
                throw new ExportException(_exportErrorMessage);
            }
        }

        /// <summary>
        /// The file is named after the given id plus ".spot": the detail id for detail files and
        /// the set id for set files.
        /// </summary>
        private void CreateSpotExportFile(List<SpotColor> spotColors, Guid name)
        {
            IExportImportSpot exportSpots = _exportImportEngine.CreateExportImportSpot();
            exportSpots.CP05Version = _exportImportEngine.CP05Version;
            exportSpots.SpotColors = spotColors;
            // UploadFolderManager supplies the full local path, and DoExport derives the output
            // folder from it.
            string fullPath = UploadFolderManager.CreateLocalFilePath(name.ToString() + ".spot");
            DoExport(exportSpots, fullPath);
        }

        /// <summary>
        /// Only the first set is hashed, and every caller in this class passes a one-item list.
        /// </summary>
        private string CreateSpotChecksum(List<SpotColor> spotColors)
        {
            string xml = spotColors[0].GetXML(Guid.Empty);
            return ChecksumUtil.GetChecksumForString(xml);
        }

        /// <summary>
        /// The media is exported under its own id with ".media", using the engine's CP05Version.
        /// </summary>
        private void CreateMediaExportFile(PaperTypeClass media)
        {
            IExportImportMedia mediaToExport = _exportImportEngine.CreateExportImportMedia();
            mediaToExport.CP05Version = _exportImportEngine.CP05Version;
            mediaToExport.Media = media;
            string fullPath = UploadFolderManager.CreateLocalFilePath(mediaToExport.Media.ID.ToString() + ".media");
            DoExport(mediaToExport, fullPath);
        }

        /// <summary>
        /// The media checksum comes from GetXML with a null argument, while standards and spot sets
        /// use Guid.Empty.
        /// </summary>
        private string CreateMediaChecksum(PaperTypeClass media)
        {
            string xml = media.GetXML(null);
            return ChecksumUtil.GetChecksumForString(xml);
        }

        /// <summary>
        /// The calibration file is named after the set's id plus ".caliSet".
        /// </summary>
        private void CreateCaliExportFile(CaliContainer cali)
        {
            IExportImportCaliSets caliContainerToExport = _exportImportEngine.CreateExportImportCaliSets();
            caliContainerToExport.CP05Version = _exportImportEngine.CP05Version;
            caliContainerToExport.CaliContainer = cali;
            string fullPath = UploadFolderManager.CreateLocalFilePath(caliContainerToExport.CaliContainer.ID.ToString() + ".caliSet");
            DoExport(caliContainerToExport, fullPath);
        }

        /// <summary>
        /// The calibration checksum hashes GetXml of the given object, which is the stamped copy in
        /// phase 2 and the pooled set in phase 1.
        /// </summary>
        private string CreateCaliChecksum(CaliContainer cali)
        {
            string xml = cali.GetXml();
            return ChecksumUtil.GetChecksumForString(xml);
        }

        /// <summary>
        /// Like the spot files, the name is the given id plus ".standard", either a detail id or a
        /// standard id.
        /// </summary>
        private void CreateStandardExportFile(List<Standard.Standard> standards, Guid name)
        {
            IExportImportStandard standardToExport = _exportImportEngine.CreateExportImportStandard();
            standardToExport.CP05Version = _exportImportEngine.CP05Version;
            standardToExport.Standards = standards;
            string fullPath = UploadFolderManager.CreateLocalFilePath(name.ToString() + ".standard");
            DoExport(standardToExport, fullPath);
        }

        /// <summary>
        /// Only the first standard's XML is hashed. The callers always pass one-item lists.
        /// </summary>
        private string CreateStandardChecksum(List<Standard.Standard> standards)
        {
            string xml = standards[0].GetXML(Guid.Empty);
            return ChecksumUtil.GetChecksumForString(xml);
        }

        /// <summary>
        /// This is called once per exported item from the parallel compress loops. Each call raises
        /// a progress event with the recomputed total.
        /// </summary>
        private void CompressionProgressChanged(Guid itemId)
        {
            //calculate percent for progress bar
            double totalProgress = 0;
            // The same lock object as the container list guards the compression map, because
            // several parallel compress loops call this at once.
            float compressionOwerallProgress = 0;
            lock (_markedForUpload)
            {
                //mendetory for generating the change of one item 
                if (_owerallCompressionProgress.ContainsKey(itemId))
                {
                    // Only ids seeded by InitUploadProgress are set. Setting 100 again for the
                    // same id does not add to the total.
                    _owerallCompressionProgress[itemId] = 100;
                }
                foreach (int value in _owerallCompressionProgress.Values)
                {
                    compressionOwerallProgress += value;
                }
            }
            // Compression is the first 20% of the bar. Each finished item counts 100, so with 4
            // containers and 2 compressed: 200 / 4 * 0.2 = 10%. The divisor is the upload map, not
            // the compression map, so the two only agree when every container has a distinct
            // ContainerId.
            totalProgress += compressionOwerallProgress / (_owerallUploadProgress.Count) * 0.2;
            OnUploadProgressChanged((int)totalProgress);
        }

        /// <summary>
        /// Handlers are attached, Export is called and the handlers are removed again, so only
        /// events raised before Export returns are recorded. No error is thrown from here, and the
        /// caller's loop throws after it sees _exportErrorMessage.
        /// </summary>
        private void DoExport(IExportImportTask exportImportTask, string filename)
        {
            // FileName and OutputFolder come from the same full path, so the output folder is that
            // path's directory.
            exportImportTask.FileName = new System.IO.FileInfo(filename);
            exportImportTask.OutputFolder = Path.GetDirectoryName(filename);
            EventHandler<QuarorioExportImportErrorOcuredEventArgs> errorOcurred = (s, e) =>
            {
                // Handlers run inside Parallel.ForEach, so concurrent exports can overwrite each
                // other's message. Only the last error written survives, and the check after the
                // loop only tests whether any error was set.
                _exportErrorMessage = e.Message;
            };
            // A JobFinished event with NoError leaves the message untouched, so an error recorded
            // earlier by ErrorOcured is kept.
            EventHandler<QuarorioExportImportJobFinishedEventArgs> jobFinished = (s, e) =>
            {
                if (e.ErrorType != QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError)
                {
                    _exportErrorMessage = e.Message;
                }
            };
            exportImportTask.ErrorOcured += errorOcurred;
            exportImportTask.JobFinished += jobFinished;
            exportImportTask.Export();
            exportImportTask.ErrorOcured -= errorOcurred;
            exportImportTask.JobFinished -= jobFinished;
        }

        #endregion

        #region UploadEvents
        /// <summary>
        /// This handler is raised once per container the server finished. Only the event that
        /// brings the count up to the list size starts the write-back.
        /// </summary>
        void _czContainerServerSystem_UploadFinished(object sender, UploadFinishedEventArgs e)
        {
            _finishedUploads++;
            // The upload is complete only when the count of finish events equals the
            // server-confirmed list. The list was replaced in phase 2, so this counts what the
            // server asked for, not what was first offered. Extra or duplicate finish events past
            // that count never trigger completion again.
            if (_finishedUploads == _markedForUpload.Count)
            {
                // The order matters. The pools are stamped first, the statistics are collected
                // next, and both filter by the server's list. OnUploadFinished then deletes temp
                // files and notifies subscribers.
                SetOwnerIdToUploadedEntitiesAndIncrementVersion();
                Dictionary<GUIControlingType, List<Guid>> uploadStatistics = GetUploadStatistics();
                OnUploadFinished(uploadStatistics);
            }            
        }

        /// <summary>
        /// The server's event arguments are not used. Subscribers always get the same localized
        /// transfer-failed message.
        /// </summary>
        void _czContainerServerSystem_UploadFailed(object sender, UploadFailedEventArgs e)
        {
            OnUploadErrorOccured(Localized.Resources.Properties.Resources.UploadController_UploadTransferFailed);
        }

        /// <summary>
        /// The server's own error message is passed through unchanged, after temp files are
        /// deleted.
        /// </summary>
        void _czContainerServerSystem_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            OnUploadErrorOccured(e.ErrorMessage);
        }

        /// <summary>
        /// Server validation errors go through the same path as other errors, with the server's
        /// message.
        /// </summary>
        void _czContainerServerSystem_UploadServerValidationErrors(object sender, UploadErrorOccuredEventArgs e)
        {
            OnUploadErrorOccured(e.ErrorMessage);
        }

        /// <summary>
        /// The base of 20 assumes compression is complete. The transfer adds up to 80 on top.
        /// </summary>
        void _czContainerServerSystem_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            //calculate percent for progress bar
            double totalProgress = 20;
            // Progress for an ID that was not seeded is ignored, but a progress event is still
            // raised with the current total.
            if (_owerallUploadProgress.ContainsKey(e.UploadingContainer.ID))
            {
                _owerallUploadProgress[e.UploadingContainer.ID] = e.ProgressPercent;
            }
            float owerallProgress = 0;
            foreach (int value in _owerallUploadProgress.Values)
            {
                owerallProgress += value;
            }
            // Upload transfer fills the remaining 80% on top of the fixed 20 base. With 4
            // containers at 50, 100, 0 and 0 percent: 150 / 4 * 0.8 = 30, so 50% is reported. If
            // the map is empty the float division yields NaN, and the int cast of NaN gives an
            // undefined value.
            totalProgress += owerallProgress / (_owerallUploadProgress.Count) * 0.8;
            OnUploadProgressChanged((int)totalProgress);
        }

        /// <summary>
        /// This writes the upload's results into the pools. For every selected id the server
        /// requested, an empty owner becomes the uploading account and the version goes up by one,
        /// so an installed "4" becomes "5", the value exported and sent.
        /// </summary>
        private void SetOwnerIdToUploadedEntitiesAndIncrementVersion()
        {
            // Media and calibration sets are stamped for both upload types, before the
            // type-specific details and sets.
            foreach (Guid mediaId in _selectedCustomMedias)
            {
                SetOwnerIdToMediaAndIcrementVersion(mediaId);
            }
            foreach (Guid caliId in _selectedCustomCaliContainers)
            {
                SetOwnerIdToCaliContainerAndIcrementVersion(caliId);
            }
            // Details are stamped before their sets, and for standards the empty-standard cleanup
            // comes last.
            switch (_uploadType)
            {
                case GUIControlingType.standard:
                    foreach (Guid std in _selectedCustomStandardDetails)
                    {
                        SetOwnerIdToStandardDetailAndIcrementVersion(std);
                    }
                    foreach (Guid std in _selectedCustomStandards)
                    {
                        SetOwnerIdToStandardAndIcrementVersion(std);
                    }
                    // This runs only for standards, after version stamping. It is left to the pool
                    // to decide which standards count as empty.
                    RemoveStandardWithNoDetails();
                    break;
                case GUIControlingType.spotColor:
                    foreach (Guid spot in _selectedCustomSpotDetails)
                    {
                        SetOwnerIdToSpotDetailAndIcrementVersion(spot);
                    }
                    foreach (Guid spot in _selectedCustomSpots)
                    {
                        SetOwnerIdToSpotAndIcrementVersion(spot);
                    }
                    break;
            }
        }

        /// <summary>
        /// The pooled spot set itself is changed and then written back with UpdateSpotColorPool.
        /// Sets already on the server are skipped.
        /// </summary>
        private void SetOwnerIdToSpotAndIcrementVersion(Guid spotId)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(spotId);
            if (dtoContainer != null)
            {
                SpotColor spot = _spotPool.GetSpotColor(spotId);
                if (spot.Creator == Guid.Empty)
                {
                    spot.Creator = _uploadingAccountOwnerId;
                    spot.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(spot.InstallationVersion) ? Int32.Parse(spot.InstallationVersion) : 0;
                version++;
                spot.InstallationVersion = version.ToString();
                _spotPool.UpdateSpotColorPool(spot);
            }
        }

        /// <summary>
        /// This is the same rule for standards, written back with UpdateStandardPoolForGalvaFen.
        /// </summary>
        private void SetOwnerIdToStandardAndIcrementVersion(Guid stdId)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(stdId);
            if (dtoContainer != null)
            {
                Standard.Standard standard = _stdPool.GetStandard(stdId);
                if (standard.Creator == Guid.Empty)
                {
                    standard.Creator = _uploadingAccountOwnerId;
                    standard.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(standard.InstallationVersion) ? Int32.Parse(standard.InstallationVersion) : 0;
                version++;
                standard.InstallationVersion = version.ToString();
                // The changed pooled standard is handed to the pool's update method.
                _stdPool.UpdateStandardPoolForGalvaFen(standard);
            }
        }

        /// <summary>
        /// This simply hands off to the standard pool.
        /// </summary>
        private void RemoveStandardWithNoDetails()
        {
            _stdPool.RemoveStandardWithNoDetails();
        }

        /// <summary>
        /// The pooled spot detail is stamped and then saved with UpdateSpotColorDetail, passing
        /// true.
        /// </summary>
        private void SetOwnerIdToSpotDetailAndIcrementVersion(Guid spotDetailId)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(spotDetailId);
            if (dtoContainer != null)
            {
                SpotColorDetail spotDetail = _spotPool.GetDetail(spotDetailId);
                if (spotDetail.Creator == Guid.Empty)
                {
                    spotDetail.Creator = _uploadingAccountOwnerId;
                    spotDetail.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(spotDetail.InstallationVersion) ? Int32.Parse(spotDetail.InstallationVersion) : 0;
                version++;
                spotDetail.InstallationVersion = version.ToString();
                _spotPool.UpdateSpotColorDetail(spotDetail, true);
            }
        }

        /// <summary>
        /// This is the standard detail counterpart, saved with UpdateStandardDetail and true.
        /// </summary>
        private void SetOwnerIdToStandardDetailAndIcrementVersion(Guid standardDetail)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(standardDetail);
            if (dtoContainer != null)
            {
                StandardDetail stdDetail = _stdPool.GetStandardDetail(standardDetail);
                if (stdDetail.Creator == Guid.Empty)
                {
                    stdDetail.Creator = _uploadingAccountOwnerId;
                    stdDetail.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(stdDetail.InstallationVersion) ? Int32.Parse(stdDetail.InstallationVersion) : 0;
                version++;
                stdDetail.InstallationVersion = version.ToString();
                _stdPool.UpdateStandardDetail(stdDetail, true);
            }
        }

        /// <summary>
        /// The calibration set is changed in place and stored again with _caliPool.Set.
        /// </summary>
        private void SetOwnerIdToCaliContainerAndIcrementVersion(Guid caliContainerId)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(caliContainerId);
            if (dtoContainer != null)
            {
                CaliContainer caliContainer = _caliPool.Get(caliContainerId);
                if (caliContainer.Creator == Guid.Empty)
                {
                    caliContainer.Creator = _uploadingAccountOwnerId;
                    caliContainer.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(caliContainer.InstallationVersion) ? Int32.Parse(caliContainer.InstallationVersion) : 0;
                version++;
                caliContainer.InstallationVersion = version.ToString();
                _caliPool.Set(caliContainer);
            }
        }

        /// <summary>
        /// Only items the server confirmed are stamped in the pool. The rule is the same as in
        /// export: the owner is taken over only when it is empty or AssemblyCreatorID, and the
        /// version goes up by one.
        /// </summary>
        private void SetOwnerIdToMediaAndIcrementVersion(Guid mediaId)
        {
            DTOGalvaFenContainer dtoContainer = GetDTOGalvaFenContainer(mediaId);
            if (dtoContainer != null)
            {
                PaperTypeClass media = _paperPool.GetPaperType(mediaId);
                if (media.Creator == Guid.Empty || media.Creator == PaperTypeClass.AssemblyCreatorID)
                {
                    media.Creator = _uploadingAccountOwnerId;
                    media.AccountName = _accountName;
                }
                int version = !String.IsNullOrEmpty(media.InstallationVersion) ? Int32.Parse(media.InstallationVersion) : 0;
                version++;
                media.InstallationVersion = version.ToString();
                // UpdatePapers takes a list, so the single media is wrapped in a one-item list.
                _paperPool.UpdatePapers(new List<PaperTypeClass>() { media });
            }
        }

        /// <summary>
        /// Details are reported under their parent type key, so the Standards and SpotColors lists
        /// hold both set ids and detail ids.
        /// </summary>
        private Dictionary<GUIControlingType, List<Guid>> GetUploadStatistics()
        {
            //returned statistics are only those which where really uploaded and not allredy present on server
            Dictionary<GUIControlingType, List<Guid>> uploadStatistics = new Dictionary<GUIControlingType, List<Guid>>();
            // All four keys are always present, so an empty upload returns four empty lists
            // instead of missing keys.
            uploadStatistics.Add(GUIControlingType.paper, new List<Guid>());
            uploadStatistics.Add(GUIControlingType.caliContainer, new List<Guid>());
            uploadStatistics.Add(GUIControlingType.standard, new List<Guid>());
            uploadStatistics.Add(GUIControlingType.spotColor, new List<Guid>());
            // Selected ids the server did not request are left out, because the lookup in the
            // server-confirmed list returns null for them.
            foreach (Guid mediaId in _selectedCustomMedias)
            {
                if (GetDTOGalvaFenContainer(mediaId) != null)
                {
                    uploadStatistics[GUIControlingType.paper].Add(mediaId);
                }
            }
            foreach (Guid caliId in _selectedCustomCaliContainers)
            {
                if (GetDTOGalvaFenContainer(caliId) != null)
                {
                    uploadStatistics[GUIControlingType.caliContainer].Add(caliId);
                }
            }
            // Within the standard and spotColor keys, set ids come before detail ids.
            foreach (Guid standardId in _selectedCustomStandards)
            {
                if (GetDTOGalvaFenContainer(standardId) != null)
                {
                    uploadStatistics[GUIControlingType.standard].Add(standardId);
                }
            }
            foreach (Guid spotId in _selectedCustomSpots)
            {
                if (GetDTOGalvaFenContainer(spotId) != null)
                {
                    uploadStatistics[GUIControlingType.spotColor].Add(spotId);
                }
            }
            foreach (Guid standardDetailId in _selectedCustomStandardDetails)
            {
                if (GetDTOGalvaFenContainer(standardDetailId) != null)
                {
                    uploadStatistics[GUIControlingType.standard].Add(standardDetailId);
                }
            }
            foreach (Guid spotDetailId in _selectedCustomSpotDetails)
            {
                if (GetDTOGalvaFenContainer(spotDetailId) != null)
                {
                    uploadStatistics[GUIControlingType.spotColor].Add(spotDetailId);
                }
            }
            return uploadStatistics;
        }

        /// <summary>
        /// Every selected id is passed, including ids the server never requested, for which no
        /// export file was written.
        /// </summary>
        private void DoCleanupOfTempFiles()
        {
            foreach (Guid mediaId in _selectedCustomMedias)
            {
                // Files are deleted by id name only. Export names carry .media, .caliSet,
                // .standard or .spot extensions, so matching depends on DeleteLocalTempFile.
                UploadFolderManager.DeleteLocalTempFile(mediaId.ToString());
            }
            foreach (Guid caliId in _selectedCustomCaliContainers)
            {
                UploadFolderManager.DeleteLocalTempFile(caliId.ToString());
            }
            foreach (Guid standardId in _selectedCustomStandardDetails)
            {
                UploadFolderManager.DeleteLocalTempFile(standardId.ToString());
            }
            foreach (Guid spotId in _selectedCustomSpotDetails)
            {
                UploadFolderManager.DeleteLocalTempFile(spotId.ToString());
            }
            foreach (Guid spotId in _selectedCustomSpots)
            {
                UploadFolderManager.DeleteLocalTempFile(spotId.ToString());
            }
            foreach (Guid stdId in _selectedCustomStandards)
            {
                UploadFolderManager.DeleteLocalTempFile(stdId.ToString());
            }
        }
        #endregion
        #endregion
    }
}
