/*
 * Uses one object for all four activation interfaces, and the three activation properties return
 * that same object. To activate, an ID is resolved by the exact type argument through GetEntity.
 * An entity still marked NotDownloaded first gets its files from the file load service. SetStatus
 * then sets the new status on the object and stores it through the pool for that type. The batch
 * methods keep the first failure but still try every entity. The checks, by contrast, stop at the
 * first failure and return it, with the missing path or a message in UserMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP
{
    /// <summary>
    /// Activates and deactivates the entities of the system pools (printer types, media,
    /// calibration sets, standard details, spot colour details). An entity whose files were not
    /// downloaded gets them through the file load service first; the new status is stored through
    /// its pool. Also gives the checks for standards, spot colours and calibration sets.
    /// </summary>
    public class EntityActivation : IEntityActivation, IStandardActivation, ISpotColorActivation, ICalibrationActivation
    {
        private readonly ICPSystem _system;
        /// <summary>
        /// Can be null. In that case any NotDownloaded entity fails with NotFound, both in Activate
        /// and in the batch Activate, and is never downloaded.
        /// </summary>
        private readonly IFileLoadService _fileLoadService;

        /// <summary>Raised by SendActivationStartedNotification.</summary>
        public event EventHandler ActivationStarted;

        /// <summary>Raised by SendActivationEndedNotification.</summary>
        public event EventHandler ActivationEnded;

        public EntityActivation(ICPSystem system, IFileLoadService fileLoadService)
        {
            _system = system;
            _fileLoadService = fileLoadService;
        }

        public IStandardActivation StandardActivation
        {
            get { return this; }
        }

        public ISpotColorActivation SpotActivation
        {
            get { return this; }
        }

        public ICalibrationActivation CalibrationActivation
        {
            get { return this; }
        }

        #region activation

        /// <summary>
        /// An entity already downloaded goes straight to SetStatus. A NotDownloaded one needs a
        /// successful file resolution first; otherwise it returns NotFound and its status is left
        /// unchanged.
        /// </summary>
        public IQuarorioResult Activate(IEntity entity)
        {
            if (entity == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidArgument);
            }

            if (entity.ActivationStatus == ActivationStatus.NotDownloaded
                && (_fileLoadService == null || !_fileLoadService.ResolveFileReferences(new List<IEntity> { entity }, null)))
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }

            return SetStatus(entity, ActivationStatus.Activated);
        }

        public IQuarorioResult Activate<T>(Guid id)
        {
            // Any T other than the five pool types returns null here, so the result is NotFound.
            IEntity entity = GetEntity<T>(id);
            if (entity == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }
            return Activate(entity);
        }

        /// <summary>
        /// Activates the entities of type T with the given ids; the files of those not downloaded
        /// are fetched together first. The progress handler (may be null) hears of the download,
        /// then of each entity activated. The first failure is returned, the others are still tried.
        /// </summary>
        public IQuarorioResult Activate<T>(IList<Guid> ids, EventHandler<DownloadProgressChangedEventArgs> progressHandler = null)
        {
            // Starts as Success and is replaced only while it is still a success. For example, if
            // one ID is missing and a later store gives DbError, the caller gets NotFound.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            List<IEntity> entities = new List<IEntity>();
            foreach (Guid id in ids)
            {
                IEntity entity = GetEntity<T>(id);
                if (entity == null)
                {
                    if (result.Succeeded)
                    {
                        result = new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
                    }
                    continue;
                }
                entities.Add(entity);
            }

            // All entities still missing their files go to the service in a single call, which
            // passes on the progress handler. The loop below counts any entity that is still
            // NotDownloaded after this call as NotFound.
            List<IEntity> notDownloaded = entities.Where(e => e.ActivationStatus == ActivationStatus.NotDownloaded).ToList();
            if (notDownloaded.Count > 0 && _fileLoadService != null)
            {
                _fileLoadService.ResolveFileReferences(notDownloaded, progressHandler);
            }

            for (int i = 0; i < entities.Count; i++)
            {
                IQuarorioResult entityResult = entities[i].ActivationStatus == ActivationStatus.NotDownloaded
                    ? new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound)
                    : SetStatus(entities[i], ActivationStatus.Activated);
                if (!entityResult.Succeeded && result.Succeeded)
                {
                    result = entityResult;
                }
                // Counts the entities in whole percent, using integer division, and reports failed
                // ones too. With 3 entities it gives 33, 66 and 100. An empty list never enters
                // the loop, so there is no division by zero.
                progressHandler?.Invoke(this, new DownloadProgressChangedEventArgs((i + 1) * 100 / entities.Count));
            }
            return result;
        }

        /// <summary>
        /// Activates every entity of type T with the status NotDownloaded; the first failure is
        /// returned, the others are still tried.
        /// </summary>
        public IQuarorioResult ActivateNotDownloaded<T>()
        {
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            // ToList runs the filter once, before any entity is activated, so status changes made
            // inside the loop do not change which entities are visited. Null entries from the pool
            // are skipped.
            foreach (IEntity entity in GetEntities<T>().Where(e => e != null && e.ActivationStatus == ActivationStatus.NotDownloaded).ToList())
            {
                // Each entity goes through the single-entity Activate, so its files are requested
                // one at a time and no progress is reported.
                IQuarorioResult entityResult = Activate(entity);
                if (!entityResult.Succeeded && result.Succeeded)
                {
                    result = entityResult;
                }
            }
            return result;
        }

        /// <summary>
        /// Files are never loaded here. An ID that does not resolve counts as NotFound, the
        /// remaining IDs are still deactivated, and the first failure is returned.
        /// </summary>
        public IQuarorioResult Deactivate<T>(IList<Guid> ids)
        {
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            foreach (Guid id in ids)
            {
                IEntity entity = GetEntity<T>(id);
                IQuarorioResult entityResult = entity == null
                    ? new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound)
                    : SetStatus(entity, ActivationStatus.Deactivated);
                if (!entityResult.Succeeded && result.Succeeded)
                {
                    result = entityResult;
                }
            }
            return result;
        }

        public void SendActivationStartedNotification()
        {
            // The events are raised only when a caller asks for them. Nothing here ties an ended
            // notification to a started one; the caller has to pair them.
            ActivationStarted?.Invoke(this, EventArgs.Empty);
        }

        public void SendActivationEndedNotification()
        {
            ActivationEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The entity is matched by its runtime type. Its status is set on the object first and
        /// then stored through its own pool. The pool's boolean answer becomes Success or DbError,
        /// except for calibration sets, whose pool returns a full result. Any other type returns
        /// InvalidArgument and its status is not touched.
        /// </summary>
        private IQuarorioResult SetStatus(IEntity entity, ActivationStatus status)
        {
            bool stored;
            if (entity is PrinterTypeSettings printerType)
            {
                printerType.ActivationStatus = status;
                // The printer type pool is updated by ID, which relies on the status already being
                // set on the object held under that ID.
                stored = _system.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(new List<Guid> { printerType.ID });
            }
            else if (entity is PaperTypeClass paper)
            {
                paper.ActivationStatus = status;
                stored = _system.SystemPools.PaperPool.UpdatePapers(new List<PaperTypeClass> { paper });
            }
            else if (entity is CaliContainer caliContainer)
            {
                caliContainer.ActivationStatus = status;
                return _system.SystemPools.CaliContainers.Set(caliContainer);
            }
            else if (entity is StandardDetail standardDetail)
            {
                standardDetail.ActivationStatus = status;
                stored = _system.SystemPools.StdPool.UpdateStandardDetail(standardDetail);
            }
            else if (entity is SpotColorDetail spotColorDetail)
            {
                spotColorDetail.ActivationStatus = status;
                stored = _system.SystemPools.SpotColorPool.UpdateSpotColorDetail(spotColorDetail);
            }
            else
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidArgument);
            }

            return stored
                ? new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success)
                : new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.DbError);
        }

        /// <summary>
        /// Compares typeof(T) exactly, so passing a base type or interface as T matches nothing and
        /// returns null.
        /// </summary>
        private IEntity GetEntity<T>(Guid id)
        {
            if (typeof(T) == typeof(PrinterTypeSettings)) return _system.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(id);
            if (typeof(T) == typeof(PaperTypeClass)) return _system.SystemPools.PaperPool.GetPaperType(id);
            if (typeof(T) == typeof(CaliContainer)) return _system.SystemPools.CaliContainers.Get(id);
            if (typeof(T) == typeof(StandardDetail)) return _system.SystemPools.StdPool.GetDetail(id);
            if (typeof(T) == typeof(SpotColorDetail)) return _system.SystemPools.SpotColorPool.GetDetail(id);
            return null;
        }

        private IEnumerable<IEntity> GetEntities<T>()
        {
            if (typeof(T) == typeof(PrinterTypeSettings)) return _system.SystemPools.PrinterTypePool.GetTypeSettings();
            if (typeof(T) == typeof(PaperTypeClass)) return _system.SystemPools.PaperPool.GetPaperTypesArray();
            if (typeof(T) == typeof(CaliContainer)) return _system.SystemPools.CaliContainers.Get();
            if (typeof(T) == typeof(StandardDetail)) return _system.SystemPools.StdPool.GetDetail();
            if (typeof(T) == typeof(SpotColorDetail)) return _system.SystemPools.SpotColorPool.GetDetail();
            // An unknown T gives an empty sequence, so ActivateNotDownloaded returns Success with
            // nothing done.
            return Enumerable.Empty<IEntity>();
        }

        #endregion

        #region checks

        /// <summary>
        /// The calibration sets the standard detail refers to must exist.
        /// </summary>
        public IQuarorioResult CheckStandardDetail(StandardDetail det)
        {
            return CheckCaliContainerIDs(det.CaliContainerIDs);
        }

        public IQuarorioResult CheckProofControl(QUARORIO.CP.Standard.Standard std)
        {
            // A standard without proof controls passes. Any single proof control that fails
            // Validate fails the whole standard.
            if (std.StdProofControl != null && std.StdProofControl.Values.Any(proofControl => !proofControl.Validate()))
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidObjectState);
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        public IQuarorioResult CheckInputFile(SpotColorDetail det)
        {
            return CheckFile(det.InputPath);
        }

        public IQuarorioResult CheckCaliContainers(SpotColorDetail det)
        {
            return CheckCaliContainerIDs(det.CaliContainerIDs);
        }

        public IQuarorioResult CheckCaliContainer(CaliContainer entity)
        {
            // Order of checks: the container itself, then each detail, then the file references.
            // The first failure is returned at once.
            IQuarorioResult result = entity.Validate()
                ? new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success)
                : new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidObjectState);
            if (!result.Succeeded)
            {
                return result;
            }
            foreach (CaliContainerDetail detail in entity.Details)
            {
                result = CheckContainerDetails(detail);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return CheckFileReferences(entity);
        }

        public IQuarorioResult CheckContainerDetails(CaliContainerDetail detail)
        {
            return detail.Validate()
                ? new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success)
                : new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidObjectState);
        }

        /// <summary>
        /// The initial calibration of each detail must exist, and its gamut file where one is set.
        /// </summary>
        public IQuarorioResult CheckFileReferences(CaliContainer entity)
        {
            foreach (CaliContainerDetail detail in entity.Details)
            {
                // A null or empty initial calibration path counts as missing. The gamut file is
                // checked only when it is set and the initial calibration was found.
                IQuarorioResult result = CheckFile(detail.InitialCalibration);
                if (result.Succeeded && !string.IsNullOrEmpty(detail.GamutFile))
                {
                    result = CheckFile(detail.GamutFile);
                }
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        private static IQuarorioResult CheckFile(string path)
        {
            // The path is checked with File.Exists on the local file system when the check runs.
            if (!string.IsNullOrEmpty(path) && global::System.IO.File.Exists(path))
            {
                return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            }
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            // Holds the path that was not found, or an empty string when there was none, so the
            // caller can name the file.
            result.UserMessage = path ?? string.Empty;
            return result;
        }

        private IQuarorioResult CheckCaliContainerIDs(IEnumerable<Guid> caliContainerIDs)
        {
            // An empty ID list passes. The first ID without a calibration set stops the check.
            foreach (Guid id in caliContainerIDs)
            {
                if (!_system.SystemPools.CaliContainers.CaliContainerExist(id))
                {
                    IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
                    result.UserMessage = Locals.ConsistencyCheck_CaliSetNotFound;
                    return result;
                }
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        #endregion
    }
}
