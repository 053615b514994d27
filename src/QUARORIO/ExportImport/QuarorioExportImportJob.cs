/*
 * Imports a proof job from a CAXF resource and fits it to the local system: printer, paper,
 * calibration, proof standards, strips, spot color sets, label templates and image backup
 * settings. DeserializeReference runs these steps in stages, and each later stage runs only while
 * CollectedErrors is still empty, so one failed check stops the rest. The stages share this
 * class's maps and activation lists and the load balancing engine. That engine's final calibration
 * container is written into imported standard and spot color details, so those steps must come
 * after DoLoadBalancing. DeleteAllJobResources undoes an import by removing everything registered
 * under the job's context ID.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.RemoteProofingLoadingBalancing;
using QUARORIO.Interfaces;
using QUARORIO.Shared;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.Attributes;
using QUARORIO.Util.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace QUARORIO.ExportImport
{
    /*====== Summary ========================================================
    * The QuarorioExportImportJob class, implements the logic needed for exporting
    * and importing QUARORIO Proof Jobs using the CAXF (Color Agent eXchange Format)
    ==============================================================================*/

    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob, IProgress
    {
        /// <summary>
        /// Compared with ISpotSetItem.InternalSetName in SynchronizeSpotColorItems; items carrying
        /// this marker are kept, forced active and left out of the priority renumbering.
        /// </summary>
        const string _embeddedStr = "Embedded";
        private bool _printDirectly = false;
        private bool _disableModificationAfterJobImport = false;
        /// <summary>
        /// The job being imported; most methods read it without a null check, while
        /// DeleteAllJobResources returns early when it is null.
        /// </summary>
        protected IJob _importExportJob = null;
        /// <summary>
        /// InitData replaces this with an empty list, so it is non-null unless a caller sets null
        /// through the property.
        /// </summary>
        private List<string> _hotFolderPasswords = null;
        private IQuarorioExportImportOpenColorCheck _exportImportOpenColorCheck = null;
        private bool _archiveCalibrationFiles = false;
        private bool _archiveSpotColorFiles = false;
        private bool _embeddedUseCase = false;
        private bool _fullProofProfileRequired = false;

        private Dictionary<Guid, Guid> _usedStandards = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Spot set name to entity ID, read from Job/UserDefinedSpotSets in CheckSpotColorSets;
        /// when a name repeats, the first ID is kept.
        /// </summary>
        private Dictionary<string, Guid> _userDefinedSpotSets = new Dictionary<string, Guid>();
        private Dictionary<Guid, Guid> _importedStrips = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Strip type IDs of job strips recorded by StoreAllOriginalStrips; being a list, repeated
        /// types are kept.
        /// </summary>
        private List<Guid> _originalJobStripsIds = new List<Guid>();
        /// <summary>
        /// Maps an image strip's ID to its strip type ID; filled by StoreAllOriginalStrips with
        /// Dictionary.Add, which throws if the same strip ID is added twice.
        /// </summary>
        private Dictionary<Guid, Guid> _originalImageStripsIds = new Dictionary<Guid, Guid>();
        private Dictionary<string, string> _stripReplacedPaths = new Dictionary<string, string>();
        private Dictionary<Guid, Guid> _replacedLableTemplatesIds = new Dictionary<Guid, Guid>();
        protected PrinterFamilies _printerFamilies = new PrinterFamilies();

        /// <summary>
        /// Entities to activate after import, kept as object; _standardsForActivation is cast to
        /// StandardDetail when checking for duplicates.
        /// </summary>
        private List<object> _papersForActivation = new List<object>();
        private List<object> _calibrationsForActivation = new List<object>();
        private List<object> _standardsForActivation = new List<object>();
        private List<object> _spotColorsForActivation = new List<object>();
        /// <summary>
        /// Passed unchanged to the load balancing engine as the target printer name.
        /// </summary>
        private string _importTargetPrinterName = String.Empty;
        private List<QuarorioExportImportStandard> _exportImportStandards = new List<QuarorioExportImportStandard>();
        /// <summary>
        /// Only its values are consulted: a standard detail whose ID appears among the values gets
        /// the final calibration container in SetNewCalibrationSetForImportedProofStandards.
        /// </summary>
        private Dictionary<Guid, Guid> _changedStandardDetailsID = new Dictionary<Guid, Guid>();
        private IPathTranslate _pathTranslator = null;
        private IDb3Connector _db3Connector = null;
        /// <summary>
        /// Built in InitData with the same PrinterFamilies instance as CheckPrinter; its
        /// FinalJobLoadBalancingData is read only after DoLoadBalancing has run.
        /// </summary>
        private QuarorioLoadingBalancingEngine _loadingBalancingEngine = null;

        /*====== Summary ========================================================
        * The QuarorioExportImportJob constructor
        ===============================================================================*/
        public QuarorioExportImportJob(IExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            IExportImportEntityTool exportimportEntityTool,
            IRemovedEntitiesHandler removedEntitiesHandler,
            IQuarorioExportImportOpenColorCheck exportImportOpenColorCheck)
            : base(exportImportContainer, exportimportEntityTool, cpSystem, removedEntitiesHandler)
        {
            // InitData uses the ExportImportSystem property, available here because the base
            // constructor has already run; it does not touch the three fields assigned below.
            InitData();
            _exportImportOpenColorCheck = exportImportOpenColorCheck;
            _pathTranslator = cpSystem.PathTranslator;
            // Spot color database connector taken from the system's workflow pools.
            _db3Connector = cpSystem.WorkflowPools.SpotDb3Connector;
        }

        /// <summary>
        ///     Flag to print the job directly after import
        ///     In this case print will occur the job will be imported
        /// </summary>
        public Boolean PrintDirectly
        {
            get { return _printDirectly; }
            set { _printDirectly = value; }
        }

        /// <summary>
        ///  The job as Object of the Importer
        /// </summary>
        public IJob ImportExportJob
        {
            get { return _importExportJob; }
            set { _importExportJob = value; }
        }

        /// <summary>
        ///     List with passwords for the hot folders.
        ///     The logic assumes that the folder paths and the respective passwords are in the same order.
        /// </summary>
        public List<string> HotFolderPasswords
        {
            get { return _hotFolderPasswords; }
            set { _hotFolderPasswords = value; }
        }

        /// <summary>
        /// Removes the context standards, context spot colors, strip IDs, strip chart data and
        /// label templates registered under the job's ContextID, then the extracted import folder;
        /// it does nothing when no job is set.
        /// </summary>
        public void DeleteAllJobResources()
        {
            if(_importExportJob == null)
            {
                return;
            }

            Guid contextId = _importExportJob.ContextID;
            ExportImportSystem.WorkflowPools.StdPool.RemoveContextStandardByContextID(contextId);
            ExportImportSystem.WorkflowPools.SpotColorPool.RemoveContextSpotColorsByContextID(contextId);
            // The strip IDs are read before RemoveStripIdByContextId clears them from the pool, so
            // their chart data can still be deleted below.
            List<Guid> measureStipIds = ExportImportSystem.WorkflowPools.StripPool.GetStripIdsByContextId(contextId);
            ExportImportSystem.WorkflowPools.StripPool.RemoveStripIdByContextId(contextId);

            if (measureStipIds != null && measureStipIds.Count > 0)
            {
                ChartDataXML chartDataXml = new ChartDataXML();
                chartDataXml.DeleteStrips(measureStipIds, ExportImportSystem.PathTranslator);
            }

            // Label templates are removed before the import path check, so they go even when the
            // job has no import path.
            RemoveLabelTemplateByContextId(contextId);

            string importPath = _importExportJob.ImportPath;

            // A null or empty path ends the method with only the pool entries removed.
            if (string.IsNullOrEmpty(importPath))
            {
                return;
            }

            try
            {
                if(Directory.Exists(importPath))
                {
                    // Deletes the whole extracted tree; any exception is swallowed, so the pool
                    // cleanup above stays in place either way.
                    Directory.Delete(importPath, recursive: true);
                }
            }
            catch
            {
                // Directory may be in use by another process or may not allow deletion. Leave it as is for now.
            }
        }

        /// <summary>
        /// Flag to perform the standard logic when embedded mode check is required.
        /// </summary>
        public bool EmbeddedUseCase
        {
            get { return _embeddedUseCase; }
            set { _embeddedUseCase = value; }
        }

        /// <summary>
        /// Flag to perform the standard logic when embedded ONLY proof profile check is required.
        /// </summary>
        public bool FullProofProfileRequired
        {
            get { return _fullProofProfileRequired; }
            set { _fullProofProfileRequired = value; }
        }

        [QUARORIODisplay("Disable Modification After Job Import", "Restrict Editing of Job Properties",
            "Disable modification after job import.",
            ResourceType = typeof(QuarorioExportImportResource),
            DisplayNameSearchValue = "DisableModificationAfterJobImport",
            CategoryNameSearchValue = "SecurityOptions",
            DisplayDescriptionSearchValue = "DisableModificationAfterJobImport2", Priority = 0)]
        [QUARORIOEnumGroup("Restrict Editing of Job Properties")]
        public bool DisableModificationAfterJobImport
        {
            get { return _disableModificationAfterJobImport; }
            set { _disableModificationAfterJobImport = value; }
        }

        #region QuarorioBaseExportImportTask Methods

        /// <summary>
        /// Gives the base task the job entity name from the resource class.
        /// </summary>
        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.ExportImportEntityName_Job; }
        }

        #endregion

        #region Private methods

        /*====== Summary ========================================================
        * Init class data.
        ===============================================================================*/
        private void InitData()
        {
            // Resets the password, creates empty hot folder passwords and fresh capabilities, and
            // parses the printer families from the embedded PrinterFamilies resource before the
            // engine is built on that same structure.
            Password = String.Empty;
            _hotFolderPasswords = new List<string>();
            _impexCapabilities = new ExportImportCapabilities();
            _printerFamilies.InitializePrinterFamiliesStructure(CPTypes.Properties.Resources.PrinterFamilies);
            _loadingBalancingEngine = new QuarorioLoadingBalancingEngine(ExportImportSystem, _printerFamilies);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The percent value is ignored; the text is both logged and raised as a regular job
        /// progress message.
        /// </summary>
        void IProgress.ShowProgress(double percent, string displayValue)
        {
            Logging.LogMessage(displayValue);
            OnJobProgressMessage(displayValue, QuarorioExportImportMessageType.Regular);
        }

        void IProgress.ShowProgress(double percent, string displayValue, ref bool cancel)
        {
            ((IProgress)this).ShowProgress(percent, displayValue);
            // After reporting, the cancel flag is set from _aborted, so the caller stops when this
            // task has been aborted.
            cancel = _aborted;
        }


        /// <summary>
        ///     Do the load balancing after import.
        /// </summary>
        protected List<QuarorioExportImportException> DoLoadBalancing()
        {
            // Returns its errors instead of throwing; DeserializeReference adds them to
            // CollectedErrors.
            return _loadingBalancingEngine.DoLoadBalancing(_importExportJob, _importTargetPrinterName);
        }

        /// <summary>
        /// Replaces the standard details used in the job images with the final standard details.
        /// </summary>
        protected void SetNewCalibrationSetForImportedProofStandards()
        {
            // For each standard of each image standard group, every detail whose ID is among the
            // changed detail IDs and which has a CaliContainerIDs list gets that list replaced by
            // the single final calibration container, which also becomes its default. Example: a
            // detail with containers [A, B] and final container C ends with default C and list
            // [C].
            foreach (QuarorioExportImportStandard imageStandards in _exportImportStandards)
            {
                foreach (Standard std in imageStandards.Standards)
                {
                    bool saveStd = false;
                    foreach (StandardDetail detail in std.GetDetails())
                    {
                        if (_changedStandardDetailsID.ContainsValue(detail.ID) && detail.CaliContainerIDs != null)
                        {
                            saveStd = true;
                            detail.CaliContainerIDs.Clear();
                            detail.DefaultCaliContainerID = _loadingBalancingEngine.FinalJobLoadBalancingData.FinalCalibrationData.CaliContainerID;
                            detail.CaliContainerIDs.Add(_loadingBalancingEngine.FinalJobLoadBalancingData.FinalCalibrationData.CaliContainerID);
                        }
                    }

                    // A standard is written back to the pool once, and only if at least one of its
                    // details changed.
                    if (saveStd)
                    {
                        ExportImportSystem.WorkflowPools.StdPool.UpdateStandardPool(std);
                    }
                }
            }
        }

        /*====== Summary ========================================================
        * Import all metadata from the referenced data in the CAXF.
        ===============================================================================*/
        protected override void DeserializeReference()
        {
            // These four checks always run and may each add errors, so printer, paper and
            // calibration problems are reported together; each stage below runs only while no
            // error has been collected.
            ReadEmailAddressesForImport();
            CheckPrinter();
            CheckPaperAndPaperSize();
            CheckQuarorioCalibrationSetsActivationStatus();

            if (CollectedErrors.Count == 0)
            {
                // Standards are checked and imported only after printer, paper and calibration
                // passed, since load balancing below depends on them.
                CheckUsedStandardList();
                CheckColorProcessInformations();
                ImportProofStandardIfNotExist();
            }

            if (CollectedErrors.Count == 0)
            {
                //check open color standard for import
                CheckOpenColorStandardForImport();
            }

            if (CollectedErrors.Count == 0)
            {
                // Load balancing fixes the final calibration container that
                // SetNewCalibrationSetForImportedProofStandards and CheckSpotColorSets later write
                // into standard and spot color details.
                List<QuarorioExportImportException> ex = DoLoadBalancing();
                CollectedErrors.AddRange(ex);
            }

            if (CollectedErrors.Count == 0)
            {
                // Custom strips are imported first, then the job's strips are recorded as they
                // stand before the strip checks that follow.
                ImportCustomStrips();
                ImportJobCustomStrip();
                StoreAllOriginalStrips();
                CheckInternalMeasurementDeviceStrips();
                CheckJobImageStripLayoutCorrectness();
                CheckJobImageStrips();
                CheckJobStrips();
                SetNewCalibrationSetForImportedProofStandards();
                SetStandardDetailIdByCalibrationId();
                // Converts the job from the default screen unit to the default unit; a failure
                // adds error 48, yet RemoveCutIfNotAllowed still runs in this stage.
                if (ExportImportSystem.JobAccessor.ChangeUnit(ExportImportSystem.SystemDefaults.DefaultScreenUnit, ExportImportSystem.SystemDefaults.DefaultUnit,
                        ExportImportSystem.WorkflowPools.Units.GetPoolDic(), _importExportJob).Succeeded == false)
                {
                    CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.QuarorioImportCallError48,
                        QuarorioExportImportResource.QuarorioExportImportJob_Import_ErrorChangeUnit));
                }

                // Unlike the checks above, this step throws on failure instead of collecting an
                // error.
                RemoveCutIfNotAllowed();
            }

            if (CollectedErrors.Count == 0)
            {
                CheckStripsRelatedJobAddOnsLayout();
            }

            if (CollectedErrors.Count == 0)
            {
                // Queues proof standards for activation before the spot sets are rebuilt and strip
                // channel names are aligned with their images.
                SetLocalStandardsPropertiesAndAddToListForActivation();
                this.CheckSpotColorSets();
                FixWrongSpotColorNameInStripChannel();
                StartPreferedSoftwareFilterVisitorForStrips();
            }

            if (CollectedErrors.Count == 0)
            {
                // Label templates and automatic placement come last, once strips and spot sets are
                // settled.
                ImportReferencedLabelTemplates();
                PerformAutomaticPlacementForImportedJob();
            }

            // The backup settings are fixed for every image even when errors were collected.
            foreach (IImage image in GetAllImagesFromExportJob())
            {
                // For a Save with backup on, a missing or nonexistent destination is replaced by
                // the default backup folder, which is created first if absent.
                if (ActionType == QuarorioExportImportConstantsEnums.QuarorioActionType.Save && image.ImageFileCleanupBackupParams.DoBackup)
                {
                    if (string.IsNullOrEmpty(image.ImageFileCleanupBackupParams.DestinationFolder) ||
                        !Directory.Exists(image.ImageFileCleanupBackupParams.DestinationFolder))
                    {
                        if (!ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.Exists)
                        {
                            ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.Create();
                        }
                        image.ImageFileCleanupBackupParams.DestinationFolder = ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.FullName;
                    }
                }
                else if (!string.IsNullOrEmpty(image.ImageFileCleanupBackupParams.DestinationFolder) &&
                         !Directory.Exists(image.ImageFileCleanupBackupParams.DestinationFolder))
                {
                    image.ImageFileCleanupBackupParams.DoBackup = false;
                    image.ImageFileCleanupBackupParams.DestinationFolder = string.Empty;
                }
            }

            // The job file is removed only for Re_Import and Save, and this also happens when
            // errors were collected.
            if (ActionType == QuarorioExportImportConstantsEnums.QuarorioActionType.Re_Import || ActionType == QuarorioExportImportConstantsEnums.QuarorioActionType.Save)
            {
                /*
                 * In case of Re-Import and Save the job file will be deleted
                 */
                DeleteJobFile();
            }
        }


        /// <summary>
        ///     Start the prefered software visitor.
        /// </summary>
        protected void StartPreferedSoftwareFilterVisitorForStrips()
        {
            // A failure is only logged; the import goes on.
            IQuarorioResult result = ExportImportSystem.JobManager.SetPreferedSoftwareFilterForStrips(_importExportJob);
            if (!result.Succeeded)
            {
                QuarorioResultLogging.Log(result, ColorProofProductThread.Contract);
            }
        }

        /// <summary>
        /// Looks one level below the job's children, at each child that has children. Job strips
        /// are recorded by strip type. Image strips are recorded as strip ID to strip type, but
        /// only when both Enable and UserEnabledStrip are set.
        /// </summary>
        protected void StoreAllOriginalStrips()
        {
            if (_importExportJob.HasJobStrip())
            {
                foreach (IJobElement imageGroup in _importExportJob.ReadOnlyChildsList)
                {
                    var groupWithChilds = imageGroup as IChilds;
                    if (groupWithChilds != null)
                    {
                        foreach (IJobElement imageGroupElement in groupWithChilds.ReadOnlyChildsList)
                        {
                            var jobStrip = imageGroupElement as IJobStrip;
                            if (jobStrip != null)
                            {
                                _originalJobStripsIds.Add(jobStrip.StripTypeID);
                            }
                        }
                    }
                }
            }

            if (_importExportJob.HasStrip())
            {
                foreach (IJobElement imageGroup in _importExportJob.ReadOnlyChildsList)
                {
                    var groupWithChilds = imageGroup as IChilds;
                    if (groupWithChilds != null)
                    {
                        foreach (IJobElement imageChild in groupWithChilds.ReadOnlyChildsList)
                        {
                            var strip = imageChild as IStrip;
                            if (strip != null && strip.Enable && strip.UserEnabledStrip)
                            {
                                _originalImageStripsIds.Add(strip.ID, strip.StripTypeID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each frame, takes its first image and renames every strip channel whose ID matches
        /// an image channel to that image channel's color name. Example: a strip channel X named
        /// "A" next to image channel X named "B" becomes "B". Frames without an image, and channels
        /// without a matching ID, are left unchanged.
        /// </summary>
        protected void FixWrongSpotColorNameInStripChannel()
        {
            // Copies the child list into a new list before filtering it to frames.
            foreach (IJobElement imageGroup in new List<IJobElement>(_importExportJob.ReadOnlyChildsList).FindAll(x => x is IFrame))
            {
                List<IJobElement> frameChilds = new List<IJobElement>(((IFrame)imageGroup).ReadOnlyChildsList);
                List<IJobElement> strips = frameChilds.FindAll(x => x is IStrip);
                IJobElement image = frameChilds.Find(x => x is IImage);

                if (image != null)
                {

                    List<IChannel> imageChannels = new List<IChannel>(image.Channels);
                    foreach (IJobElement strip in strips)
                    {
                        if (strip.Channels != null)
                        {
                            foreach (IChannel stripChannel in strip.Channels)
                            {
                                IChannel imageChannel = imageChannels.Find(x => x.ID == stripChannel.ID);
                                if (imageChannel != null)
                                {
                                    bool sameNames = stripChannel.ColorDefinition.ColorName == imageChannel.ColorDefinition.ColorName;
                                    if (sameNames == false)
                                    {
                                        stripChannel.ColorDefinition.ColorName = imageChannel.ColorDefinition.ColorName;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Call the visitor in CAXF tool logic, to remove cut if not allowed.
        /// </summary>
        protected void RemoveCutIfNotAllowed()
        {
            // Collects the job's side jobs. The first Overprint side job, when the OVERPRINT
            // license is missing, causes the cut elements to be removed from the whole job once,
            // and then the loop stops.
            IList<ISideJob> availableSideJobs = new List<ISideJob>();
            ExportImportSystem.JobAccessor.GetSideJobs(_importExportJob, ref availableSideJobs);
            if (availableSideJobs != null && availableSideJobs.Count > 0)
            {
                foreach (ISideJob sideJob in availableSideJobs)
                {
                    if (sideJob.Purpose == PrintJobPurpose.Overprint && ExportImportSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.OVERPRINT) == false)
                    {
                        // The job is passed by reference, so this call may replace
                        // _importExportJob.
                        IQuarorioResult result = ExportImportSystem.JobAccessor.RemoveCutElements(ref _importExportJob);
                        if (result.Succeeded == false)
                        {
                            Logging.Log(result);
                            // Logged and thrown as error 1; this is not added to CollectedErrors.
                            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.QuarorioImportCallError1, QuarorioExportImportResource.QuarorioExportImportJob_Import_NotFinishedSuccessfully);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The printer passes if its own type is in use. Otherwise it passes if any type in its
        /// family is in use, and it fails if it belongs to no known family. Example: job type T is
        /// not in use, its family is {T, U}, and U is in use, so the check passes. A failure adds
        /// error 44 with the printer type name.
        /// </summary>
        private void CheckPrinter()
        {
            bool printerIsAvailable = true;
            Guid printerId = _importExportJob.ColorProcess.PrinterTypeID;
            if (ExportImportSystem.WorkflowPools.PrinterPool.IsPrinterTypeInUse(printerId) == false)
            {
                PrinterFamily pf = _printerFamilies.SearchForPrinterFamilyByPrinterTypeId(printerId);
                if (pf != null)
                {
                    printerIsAvailable = false;
                    foreach (PrinterType pt in pf.PrinterTypes)
                    {
                        if (ExportImportSystem.WorkflowPools.PrinterPool.IsPrinterTypeInUse(pt.PrinterTypeId))
                        {
                            printerIsAvailable = true;
                            break;
                        }
                    }
                }
                else
                {
                    printerIsAvailable = false;
                }
            }

            if (printerIsAvailable == false)
            {
                var printerName = ExportImportSystem.WorkflowPools.PrinterTypePool.GetPrinterTypeName(printerId);
                CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.QuarorioImportCallError44, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_ImportCompatiblePrinterNotFound, printerName)));
            }
        }


        /// <summary>
        /// Set local standards/strip/image/channels properties and add to the list for activation
        /// </summary>
        protected void SetLocalStandardsPropertiesAndAddToListForActivation()
        {
            // Skips images without a standard detail ID. For any other standard, the image's color
            // process is refreshed from the pool, its output profile is set, and the system's
            // detail is queued once for activation unless already activated. Open color standards
            // only get a license check.
            foreach (IImage image in GetAllImagesFromExportJob())
            {
                if (image.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    var isOpenColorStd = IsOpenColorStandard(image.ColorProcess.StandardDetailID);
                    if (isOpenColorStd == false)
                    {
                        image.ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(ExportImportSystem.WorkflowPools.StdPool, image.ColorProcess.StandardDetailID);
                        SetOutputICCProfile(image);

                        var standardDetailFromSystem = ExportImportSystem.WorkflowPools.StdPool.GetDetail(image.ColorProcess.StandardDetailID);
                        if (standardDetailFromSystem != null)
                        {
                            if (standardDetailFromSystem.ActivationStatus != ActivationStatus.Activated)
                            {
                                // The cast requires every entry in _standardsForActivation to be a
                                // StandardDetail; duplicates are detected by detail ID.
                                bool alreadyAdded = _standardsForActivation.Where(obj => ((StandardDetail)obj).ID == standardDetailFromSystem.ID).ToArray().Length > 0;
                                if (alreadyAdded == false)
                                {
                                    OnJobChanged(String.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateProofStandard, image.ColorProcess.StandardName + " " + image.ColorProcess.StandardVersion));
                                    _standardsForActivation.Add(standardDetailFromSystem);
                                }
                            }
                        }
                    }
                    else
                    {
                        CheckLicenceForOpenColor();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the job has a printer ICC. An ICC proof filter gets it as its output
        /// profile. An MxN filter gets it too, as does each job strip whose standard detail ID
        /// matches the image's and whose own profile is MxN. Other profile types are left
        /// unchanged.
        /// </summary>
        private void SetOutputICCProfile(IImage image)
        {
            if (image.ColorProcess.TypeOfProfile == ProfileType.ICCProfile)
            {
                IICC iccProofFilter = image.ColorProcess.UsedProfile as IICC;
                if (!string.IsNullOrEmpty(_importExportJob.ColorProcess.PrinterICC))
                {
                    iccProofFilter.OutputProfile = _importExportJob.ColorProcess.PrinterICC;
                }
            }

            if (image.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
            {
                IMXN mxnProofFilter = image.ColorProcess.UsedProfile as IMXN;
                if (!string.IsNullOrEmpty(_importExportJob.ColorProcess.PrinterICC))
                {
                  mxnProofFilter.OutputProfile = _importExportJob.ColorProcess.PrinterICC;
                  var strips = GetAllJobStripsFromExportJob();
                  foreach (IJobStrip jobStrip in strips)
                  {
                    if (jobStrip.ColorProcess.StandardDetailID == image.ColorProcess.StandardDetailID)
                    {
                      IMXN jobStripMxnProofFilter = jobStrip.ColorProcess.UsedProfile as IMXN;
                      if (jobStripMxnProofFilter != null)
                      {
                        jobStripMxnProofFilter.OutputProfile = _importExportJob.ColorProcess.PrinterICC;
                      }
                    }
                  }
                }
            }
        }

        /// <summary>
        /// Each spot set node gives a name from its text and an ID from its first attribute. Every
        /// referenced entity still in the container and not yet imported is deserialized by its own
        /// spot importer, moved to the final calibration container, and imported if not present.
        /// The job's spot set items are then rebuilt against the system's available sets.
        /// </summary>
        protected void CheckSpotColorSets()
        {
            XmlNodeList XmlList = _resourceXml.SelectNodes("Job/UserDefinedSpotSets/SpotColorName");
            if (XmlList != null && XmlList.Count > 0)
            {
                for (int i = 0; i < XmlList.Count; i++)
                {
                    string name = XmlList[i].InnerText;
                    // new Guid throws if the attribute text is not a GUID; the first attribute is
                    // used whatever its name.
                    Guid id = new Guid(XmlList[i].Attributes[0].InnerText);
                    if (!_userDefinedSpotSets.ContainsKey(name))
                    {
                        _userDefinedSpotSets.Add(name, id);
                    }

                    if (ExportImportContainer[id] != null && ExportImportContainer[id].Value != null && !ExportImportContainer[id].Imported)
                    {
                        QuarorioExportImportSpot exportImportSpot = new QuarorioExportImportSpot(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        exportImportSpot.CP523Version = CP523Version;
                        // The handler is attached only around DeserializeObject, so this spot
                        // importer's change messages are forwarded for that call alone.
                        exportImportSpot.JobChanged += (ExportImport_ReferenceChanged);
                        exportImportSpot.DeserializeObject(id);
                        exportImportSpot.JobChanged -= (ExportImport_ReferenceChanged);

                        foreach (var spotColor in exportImportSpot.SpotColors)
                        {
                            foreach (var spotColorDetail in spotColor.GetDetails())
                            {
                                spotColorDetail.CaliContainerIDs.Clear();
                                // Each detail's container list is reduced to the final container;
                                // this needs load balancing to have run, which the stage checks in
                                // DeserializeReference ensure.
                                spotColorDetail.DefaultCaliContainerID = _loadingBalancingEngine.FinalJobLoadBalancingData.FinalCalibrationData.CaliContainerID;
                                spotColorDetail.CaliContainerIDs.Add(_loadingBalancingEngine.FinalJobLoadBalancingData.FinalCalibrationData.CaliContainerID);
                            }
                        }

                        ImportSpotColorIfNotExist(exportImportSpot);
                    }
                }
            }

            // The job's own items are merged with the spot sets available for its printer type and
            // calibration, and the merged list replaces the job's list.
            List<ISpotSetItem> currentSpotItems = ExportImportSystem.SpotSetTool.PrepareSpotSetItemList(_importExportJob.SpotSetItems);
            List<ISpotSetItem> availableSpotItems = GetAvailableSpotSets(_importExportJob.ColorProcess.PrinterTypeID, _importExportJob.ColorProcess.CaliContainerID, _importExportJob.SpotSetItems, ExportImportSystem.WorkflowPools.SpotColorPool);
            List<ISpotSetItem> synchronizedItems = SynchronizeSpotColorItems(currentSpotItems, availableSpotItems);
            _importExportJob.SpotSetItems = synchronizedItems;
        }

        /// <summary>
        /// Walks the old items in order. An embedded item is kept and forced active without a
        /// priority. An old item found by name in the new list is replaced by that new item, which
        /// takes the old Active flag and the next priority from 1. For jobs that are not embedded,
        /// the remaining new items are then added active with continuing priorities. Old items not
        /// found raise a warning. If either list is null, the result is empty.
        /// </summary>
        private List<ISpotSetItem> SynchronizeSpotColorItems(List<ISpotSetItem> oldSpotItems, List<ISpotSetItem> newSpotItems)
        {
            var synchronizedItems = new List<ISpotSetItem>();

            var index = 1;

            if (oldSpotItems != null && newSpotItems != null)
            {
                var itemsNotFound = new List<ISpotSetItem>();

                foreach (var oldItem in oldSpotItems)
                {
                    // Find takes the first new item with that name; embedded items skip this match
                    // even when one exists.
                    var foundItem = newSpotItems.Find(sp => sp.Name == oldItem.Name);
                    if(oldItem.InternalSetName == _embeddedStr)
                    {
                        oldItem.Active = true;
                        synchronizedItems.Add(oldItem);
                        continue;
                    }

                    if (foundItem != null)
                    {
                        foundItem.Active = oldItem.Active;
                        // priority will assigned relative to all spotitem
                        // not missing item.
                        foundItem.Priority = index++;
                        synchronizedItems.Add(foundItem);
                    }
                    else
                    {
                        itemsNotFound.Add(oldItem);
                    }
                }

                // Do not add system existing spot sets for embedded jobs
                if (_importExportJob.IsEmbedded == false)
                {
                    foreach (var newItem in newSpotItems)
                    {
                        // New items already taken from the old order are not added again.
                        if (SpotSetItem.Contains(synchronizedItems, newItem) == false)
                        {
                            newItem.Active = true;
                            newItem.Priority = index++;
                            synchronizedItems.Add(newItem);
                        }
                    }
                }

                foreach (var newItem in itemsNotFound)
                {
                    OnJobChanged(String.Format(QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_PrinterSpotColor_Warning, newItem.Name));
                }
            }

            return synchronizedItems;
        }

        /// <summary>
        /// Queries the pool with Guid.Empty for system spot colors and appends the sets found among
        /// context spot colors. When the system query returns null, only the context sets are used,
        /// and a null pool gives an empty list.
        /// </summary>
        private List<ISpotSetItem> GetAvailableSpotSets(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> spotSets, ISpotColorPool spotPool)
        {
            List<ISpotSetItem> systemSpots = new List<ISpotSetItem>();
            if (spotPool != null)
            {
                SpotColor[] spotColors = spotPool.GetSpotColors(Guid.Empty);
                if (spotColors != null)
                {
                    // Both IDs are passed by reference, so any change FindAvailableSpotSets makes
                    // to them is what the context query below receives.
                    systemSpots = FindAvailableSpotSets(ref printerTypeID, ref caliContainerID, spotSets, spotColors);
                    SpotColor[] contextSpotColors = spotPool.GetContextSpotColors(Guid.Empty);
                    
                    List<ISpotSetItem> contextSpots = null;
                    if(contextSpotColors != null)
                    {
                       contextSpots = FindAvailableSpotSets(ref printerTypeID, ref caliContainerID, spotSets, contextSpotColors);
                    }
                    
                    if (contextSpots != null && contextSpots.Count > 0)
                    {
                        foreach (ISpotSetItem item in contextSpots)
                        {
                            systemSpots.Add(item);
                        }
                    }
                }
                else
                {
                    spotColors = spotPool.GetContextSpotColors(Guid.Empty);
                    if (spotColors != null)
                    {
                        systemSpots = FindAvailableSpotSets(ref printerTypeID, ref caliContainerID, spotSets, spotColors);
                    }
                }
            }

            return systemSpots;
        }

        #endregion
    }
}
