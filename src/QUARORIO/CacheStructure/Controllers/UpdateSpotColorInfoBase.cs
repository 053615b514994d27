/*
 * A visitor walks a job tree and fills in each channel's colour definition from spot colour
 * databases, image XMP inks, proof profile channels, embedded CxF data and the file's alternate
 * colour space. Start first loads per-job state: the job's spot sets into the working spot db, the
 * paper, printer type and calibration container IDs, and the calibration gamut file. It then
 * visits the tree, where jobs and frames recurse into their children through UpdateChilds and
 * images run the searches in a fixed order. The working spot db is reloaded from the job for each
 * job and image, narrowed to licensed and image-specific sets for the database search, and
 * restored afterwards. The printer colour domain loaded from the job's ink capabilities filters
 * layer colour values and proof profile channels on later images. Every searched channel's new
 * definition is queued as a sync pair until a caller collects the queue with AddSyncItemPairs.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    using File = System.IO.File;
    using ISpotColorCache = QUARORIO.Caching.ISpotColorCache;
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using QUARORIO.CP.SpotColors;
    using QUARORIO.Caching;
    using QUARORIO.Caching.Controllers;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.Caching.JobElements;
    using QUARORIO.Caching.Managers;
    using QUARORIO.CacheStructure.Utilities;
    using QUARORIO.CacheStructure.Controllers.Helper;
    using QUARORIO.CacheStructure.Image.Channel;
    using QUARORIO.CP.CaliContainers;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.Classes.JobTicket;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.ColorDefinition;
    using QUARORIO.CPTypes.SpotColors;
    using static QUARORIO.CPTypes.WrapperFactorySingleton;
    using QUARORIO.CPTypes.Layers;
    using QUARORIO.BasicTypes.Definitions;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.Controls;
    using static QUARORIO.CPTypes.StaticFct.ImageXMPUtilities;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.StaticFct;
    using System.IO;
    using QUARORIO.CPTypes.ProductInfo;
    using QUARORIO.CP.Proxy;
    using QUARORIO.Db;
    using global::BasicTools;
    using global::BasicTools.Logging;

    /// <summary>
    /// Fields carry state from one visit to the next: the gamut file, job IDs and printer colour
    /// domain are set on the job and read while its images are searched, and the channel mapping
    /// can change from image to image.
    /// </summary>
    [Log("SpotColor")]
    internal class UpdateSpotColorInfoBase : TraceBase<UpdateSpotColorInfoBase>, IVisitorLauncher<IJobElement>, IVisitor, ISyncVisitor
    {
        #region Member

        /// <summary>
        /// Gets one pair per channel that UpdateColorDefinition searched, found or not, linking the
        /// new definition to the channel; AddSyncItemPairs hands the pairs on and empties the list.
        /// </summary>
        protected List<SyncItemPair> _syncList = new List<SyncItemPair>();
        protected ISpotSetTool _spotSetTool;
        /// <summary>
        /// Set by Start from GetGamutFileForJob; an empty value means no gamut. It is passed to
        /// every spot search and copied into Lab channels that have no spot colour gamut yet.
        /// </summary>
        protected string _calibrationGamutFile;
        /// <summary>
        /// Channels this provider reports as defined with a spot set ID are skipped by the search.
        /// VisitImage replaces it when the image's process definition carries a mapping rule, and
        /// otherwise the previous provider stays.
        /// </summary>
        protected IChannelMappingProvider _channelMapping;
        /// <summary>
        /// Built per image in FilterSpotSets4Search from the image's own spot set items; its sets
        /// seed the search subset below.
        /// </summary>
        protected SpotColorDb _currentImageSpotDb;
        protected IDbCommon _db;

        /// <summary>
        /// Both lists are cleared and refilled by the ink pool in LoadPrinterCapabilities; they
        /// stay empty when no ink pool or printer binding is available.
        /// </summary>
        private IList<string> _colorManagedColors = new List<string>();
        private IList<string> _colorUnManagedColors = new List<string>();
        /// <summary>
        /// Colour names that no search found, added only for image channels; the list is only
        /// appended to here, so names gather across images and repeat when several channels miss
        /// the same name.
        /// </summary>
        private List<string> _spotNames = new List<string>();
        /// <summary>
        /// These three IDs come from the job's colour process in Start and stay Guid.Empty until a
        /// job with a colour process is seen; UpdateForCustom uses them to choose custom spot
        /// colour details.
        /// </summary>
        private Guid _printerTypeIDForJob = Guid.Empty;
        private Guid _paperTypeIDForJob = Guid.Empty;
        private Guid _caliContIDForJob = Guid.Empty;
        /// <summary>
        /// Existing sets per database path, filled on first use of each path and kept for the
        /// lifetime of this object.
        /// </summary>
        private Dictionary<string, List<ISpotSetItem>> _setCache = new Dictionary<string, List<ISpotSetItem>>();
        protected StandardType _standardType;
        private IProductInfo _productInfo;
        /// <summary>
        /// Searches colours when custom spot colour sets are supplied and lists the existing sets
        /// of a database path.
        /// </summary>
        private IDb3Connector _spotColorPool;
        private IPrinterCalibrationPool _printerCalibrationPool;
        private ICaliContainerPool _caliContainerPool;
        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        private IInkPool _inkPool;
        /// <summary>
        /// Loaded by LoadPrinterCapabilities; while null, layer colour values are left alone and no
        /// proof profile channel qualifies.
        /// </summary>
        private IInkColorDomain _currentPrintersColorDomain;
        /// <summary>
        /// Matched with exact, case-sensitive comparison against each channel's colour name.
        /// </summary>
        protected List<string> _ignoreColorNames = new List<string>();
        private string _installationPath;
        //doesn't modify the real job, works for sepeared charakterise job creation
        private List<ISpotSetItem> _modSpotSet;
        /// <summary>
        /// True only after TryAdaptImageProcessDefinitionToJob rewrote the job's spot sets;
        /// UpdateColorDefinition then keeps a channel's gradation only if the found colour has the
        /// same source.
        /// </summary>
        private bool _proofTicketSpotSetMod = false;
        /// <summary>
        /// The working spot db used for searches; reloaded from the job's sets, narrowed during an
        /// image's database search and restored from a backup afterwards.
        /// </summary>
        private SpotColorDb _spotDb;
        /// <summary>
        /// Decides whether channels still missing after the other searches may take values from the
        /// file's alternate colour space.
        /// </summary>
        private bool _useAlternateColorspace = false;
        private bool _isExported;

        /// <summary>
        /// The sets from the image's own spot db that also exist in their database file, filtered
        /// by licence; inserted at the front of the spot db before a database search.
        /// </summary>
        private List<ISpotSetItem> _currentImageSpotDbSubset4Search;
        /// <summary>
        /// While null, UpdateColorDefinition searches through the spot db; once set, it searches
        /// through the spot colour pool and applies custom sets first.
        /// </summary>
        private ISpotColorCache _spotColorSets;
        /// <summary>
        /// When present, it supplies per-channel ink book information for the database search of an
        /// image.
        /// </summary>
        private ImageFileGroupContainer _imageFileGroupContainer;

        /// <summary>
        /// Used by Start to find the job when the element it is given is not a job itself.
        /// </summary>
        private IJobElement _rootElement;
        #endregion

        #region public Methods
        /// <summary>
        /// Stores the services and builds the working spot db from the given items; the public
        /// constructor passes null items, and the job's own sets are loaded later by
        /// UpdateSpotColorWithJob.
        /// </summary>
        internal UpdateSpotColorInfoBase(
            string installationPath, IDb3Connector spotColorPool,
            ISpotSetTool spotSetTool, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IPrinterTypePool printerTypePool, IPrinterPool printerPool,
            IInkPool inkPool, IProductInfo productInfo, IStripPool stripPool, IDbCommon db, IChannelMappingProvider channelMapping,
            IEnumerable<ISpotSetItem> spotSetItems,
            bool useAlternateColorspace)
        {
            _installationPath = installationPath;
            _spotColorPool = spotColorPool;
            _spotSetTool = spotSetTool;
            _printerCalibrationPool = printerCalibrationPool;
            _caliContainerPool = caliContainerPool;
            _printerTypePool = printerTypePool;
            _printerPool = printerPool;
            _inkPool = inkPool;
            _productInfo = productInfo;
            _db = db;
            _channelMapping = channelMapping;

            _spotDb = spotSetTool.CreateSpotColorDb(spotSetItems);
            _useAlternateColorspace = useAlternateColorspace;
        }


        /// <summary>
        /// Reads the DefaultSpotColorSettingsFromPDf entry of the DefaultViewSettings section. A
        /// failed read or an empty value gives false, and "true" or "True" gives true.
        /// </summary>
        public static bool GetUseAlternateColorspace(IDbReadInfo db)
        {
            bool result = false;
            string value = string.Empty;
            bool success = db.ReadDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", out value);
            // bool.Parse throws on any stored value other than true or false.
            if (success && !string.IsNullOrEmpty(value)) { result = bool.Parse(value); }
            return result;
        }

        /// <summary>
        /// Takes every service from the workflow system and reads the alternate colour space
        /// setting once, so a later change of that setting does not reach this instance.
        /// </summary>
        public UpdateSpotColorInfoBase(IWorkflowSystem system, IPrinterCalibrationPool printerCalibrationPool, IChannelMappingProvider cmp) : this(
            system.SystemDB.GetInstalationPath(),
                system.WorkflowPools.SpotDb3Connector,
                system.SpotSetTool,
                printerCalibrationPool,
                system.WorkflowPools.CaliContainers,
                system.WorkflowPools.PrinterTypePool,
                system.WorkflowPools.PrinterPool,
                system.WorkflowPools.InkPool,
                system.ProductInfo,
                system.WorkflowPools.StripPool,
                system.SystemDB.DBCommon, cmp,
                null,
                UpdateSpotColorInfoBase.GetUseAlternateColorspace(system.SystemDB.Entities.DbInfo)
            )
        {

        }

        /// <summary>
        /// Setting the property replaces the list object, so later edits to the old list no longer
        /// affect the search.
        /// </summary>
        public List<string> IgnoreThisColorNames { get { return _ignoreColorNames; } set { _ignoreColorNames = value; } }

        /// <summary>
        /// Exposes the same list that UpdateColorDefinition fills, not a copy.
        /// </summary>
        public List<string> NotFoundSpotNames { get { return _spotNames; } set { _spotNames = value; } }

        /// <summary>
        /// The getter returns null when no spot db exists; the setter creates the spot db on first
        /// use and otherwise hands the new items to the existing one.
        /// </summary>
        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            get
            {
                if (_spotDb == null)
                {
                    return null;
                }
                return _spotDb.SpotSetItems;
            }
            set
            {
                if (_spotDb == null)
                {
                    _spotDb = _spotSetTool.CreateSpotColorDb(value);
                }
                else
                {
                    _spotDb.SpotSetItems = value;
                }
            }
        }

        /// <summary>
        /// Write-only; assigning a non-null cache switches UpdateColorDefinition to the pool search
        /// with custom sets.
        /// </summary>
        public ISpotColorCache SpotColorSets { set { _spotColorSets = value; } }
        public ImageFileGroupContainer ImageFileGroupContainer { get { return _imageFileGroupContainer; } set { _imageFileGroupContainer = value; } }
        public IJobElement RootElement { get { return _rootElement; } set { _rootElement = value; } }
        /// <summary>
        /// LoadPrinterCapabilities overwrites this value whenever an ink pool and a printer binding
        /// are available.
        /// </summary>
        public IInkColorDomain CurrentPrintersColorDomain { get { return this._currentPrintersColorDomain; } set { this._currentPrintersColorDomain = value; } }

        /// <summary>
        /// Job-level state is loaded before the tree is visited, so every image searched below sees
        /// the job's gamut file and IDs; with no job found, these fields keep the values of an
        /// earlier call.
        /// </summary>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            Trace(TraceLevels.Verbose, ".Start()");

            IJob job = jobElement as IJob;
            // A non-job element falls back to the root element to find the job.
            if (job == null) { job = this._rootElement as IJob; }
            if (job != null)
            {
                this._isExported = job.IsExported;
                // A failure while loading the job's spot sets ends the call before any element is
                // visited.
                IQuarorioResult res = UpdateSpotColorWithJob(job);
                if (!res.Succeeded)
                {
                    return res;
                }
                // Without a colour process, the IDs and the gamut file keep their earlier values.
                if (job.ColorProcess != null)
                {
                    this._paperTypeIDForJob = job.ColorProcess.PaperTypeID;
                    this._printerTypeIDForJob = job.ColorProcess.PrinterTypeID;
                    this._caliContIDForJob = job.ColorProcess.CaliContainerID;
                    this._calibrationGamutFile = GetGamutFileForJob(job.Printer, this._caliContIDForJob);

                }
            }

            if (jobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job Element"));
            }

            if (!(jobElement is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("JobElement interface"));
            }

            // The result of this visit is the result Start returns, after the copied spot set list
            // is written back.
            IQuarorioResult voucherResult = VisitChildPattern.VisitChild(this, jobElement);
            // The copy is written back only after the whole tree has been visited, so the searches
            // run on the unmodified sets.
            if (_modSpotSet != null && job != null)
            {
                job.SpotSetItems = _modSpotSet;
                _modSpotSet = null;
            }

            return voucherResult;
        }

        /// <summary>
        /// Looks for a gamut file among the printer's calibrations. With calibrations A and B,
        /// where only B's detail is in the job's container, B's gamut file is returned as soon as B
        /// is reached; if none is in the job's container, the first default detail with an existing
        /// gamut file gives the result.
        /// </summary>
        private string GetGamutFileForJob(Guid printer, Guid jobCaliContainerID)
        {
            // Empty means no gamut file; VisitJob then resets CxF channel data.
            if (_printerCalibrationPool == null || _caliContainerPool == null) { return string.Empty; }

            // The new collection is only an initial value; the out argument replaces it.
            PrinterCaliColection printerCalis = new PrinterCaliColection();
            if (!_printerCalibrationPool.GetPrinterCaliForPrinter(printer, out printerCalis).Succeeded || printerCalis == null)
            { return string.Empty; }

            CaliContainer jobCC = null;
            // An empty container ID leaves jobCC null, so only the default containers are
            // considered.
            if (jobCaliContainerID != Guid.Empty) { jobCC = _caliContainerPool.Get(jobCaliContainerID); }

            string defaultCCGamutFile = string.Empty;
            // A detail in the job's calibration container wins at once; otherwise the first
            // default container detail whose gamut file exists is kept.
            foreach (PrinterCali pc in printerCalis) {
                if (pc == null) { continue; }
                if (jobCC != null && jobCC.DetailList.ContainsKey(pc.CaliContainerDetail))
                {
                    // The job container's gamut file is returned without checking that the file
                    // exists, unlike the default branch below.
                    return jobCC.DetailList[pc.CaliContainerDetail].GamutFile;
                }
                else if(string.IsNullOrEmpty(defaultCCGamutFile) && pc.CaliContainerDetail != Guid.Empty) {
                    // The default container is looked up by the detail ID, and its detail list is
                    // then indexed with that same ID.
                    CaliContainer ccDefault = _caliContainerPool.GetCaliContainerDetail(pc.CaliContainerDetail);
                    if (ccDefault != null) {
                        CaliContainerDetail ccd = ccDefault.DetailList[pc.CaliContainerDetail];
                        if (System.IO.File.Exists(ccd.GamutFile))
                        {
                            defaultCCGamutFile = ccd.GamutFile;
                        }
                    }
                }
                    
            }

            return defaultCCGamutFile;
        }

        /// <summary>
        /// Rebuilds the job's spot set list from the process definitions of the images found in the
        /// job's direct children, so that sets named there become active with their priorities and
        /// all other job sets become inactive.
        /// </summary>
        private void TryAdaptImageProcessDefinitionToJob(Job job)
        {
            // Reset first so that a job without process definitions does not keep the flag from
            // the previous job.
            _proofTicketSpotSetMod = false;

            // Sets of all images are flattened into one list; a set named by several images
            // appears once per image.
            List<SpotColorSet> processDefinitionSpotSet = (from e in new List<IJobElement>(job.ReadOnlyChildsList)
                                                           let image = FrameUtil.GetImageFromFrame(e as IFrame)
                                                           from x in
                                                               (image != null &&
                                                                image.SourceImageDescription.ProcessDefinition != null
                                                           ? image.SourceImageDescription.ProcessDefinition.SpotSets
                                                           : new List<SpotColorSet>())
                                                           select x).ToList();

            // With no process definition sets in any image the job's spot sets stay untouched and
            // the mod flag stays false.
            if (processDefinitionSpotSet == null || processDefinitionSpotSet.Count == 0)
            {
                return;
            }

            List<ISpotSetItem> activeSpotSetItems = new List<ISpotSetItem>();

            //order needed, also for inactive sets
            processDefinitionSpotSet = (from x in processDefinitionSpotSet
                                        orderby x.Priority
                                        select x).ToList();

            // Only process definition entries that are SpotColorSetItem instances become new items
            // here.
            List<ISpotSetItem> inactiveSpotSetItems = (from SpotColorSetItem s in processDefinitionSpotSet.OfType<SpotColorSetItem>()
                                                       select new SpotSetItem()
                                                       {
                                                           // Items built from SpotColorSetItem entries start
                                                           // active but go into the inactive list, which sets
                                                           // their final order after the active sets.
                                                           Active = true,
                                                           Priority = s.Priority,
                                                           Name = s.Name,
                                                           InternalSetName = s.InternalName,
                                                           SpotDBSource = s.Path
                                                       } as ISpotSetItem).ToList();

            // Each job set is wrapped in a new SpotSetItem, so the priority and active changes
            // below go to the new items, which then replace the job's list.
            foreach (ISpotSetItem jobSpotSetItem in job.SpotSetItems)
            {
                SpotSetItem spotSetItem = new SpotSetItem(jobSpotSetItem);
                // The first process definition set whose name equals the job set's name, ignoring
                // case, decides the priority.
                SpotColorSet x = processDefinitionSpotSet.FirstOrDefault(s => s.Name.Equals(jobSpotSetItem.Name, StringComparison.InvariantCultureIgnoreCase));
                // Embedded job sets stay active while their file exists, even if the process
                // definition does not name them; a missing file makes them inactive.
                if (jobSpotSetItem.SpotSetType == SpotDbType.NONE &&
                    jobSpotSetItem.InternalSetName == "Embedded")
                {
                    if (File.Exists(spotSetItem.SpotDBSource))
                    {
                        if (x != null)
                        {
                            spotSetItem.Priority = x.Priority;
                            spotSetItem.Active = true;
                        }
                        activeSpotSetItems.Add(spotSetItem);
                    }
                    else
                    {
                        spotSetItem.Active = false;
                        inactiveSpotSetItems.Add(spotSetItem);
                    }
                }
                else if (x != null)
                {
                    spotSetItem.Priority = x.Priority;
                    spotSetItem.Active = true;

                    activeSpotSetItems.Add(spotSetItem);
                }
                else
                {
                    spotSetItem.Active = false;
                    inactiveSpotSetItems.Add(spotSetItem);
                }
            }

            // inorder to keep the order in Spot color tool, also for inactive sets
            inactiveSpotSetItems = (from x in inactiveSpotSetItems
                                    orderby x.Priority
                                    select x).ToList();

            activeSpotSetItems = (from x in activeSpotSetItems
                                  orderby x.Priority
                                  select x).ToList();

            // Priorities are renumbered from 1: active sets first by old priority, then inactive
            // ones. Two active and one inactive set give 1, 2 and 3.
            int prio = 1;
            foreach (ISpotSetItem set in activeSpotSetItems)
            {
                set.Priority = prio++;
            }

            foreach (ISpotSetItem set in inactiveSpotSetItems)
            {
                set.Priority = prio++;
            }

            activeSpotSetItems.AddRange(inactiveSpotSetItems);

            // The job now holds the renumbered list with active sets first and inactive ones
            // after.
            job.SpotSetItems = activeSpotSetItems;
            _proofTicketSpotSetMod = true;
        }

        #endregion

        #region private/protected methods

        #region Visitor



        /// <summary>
        /// Visits a job: adapts its spot sets, loads them, searches the job's own channels, sets up
        /// or clears CxF data, loads printer capabilities and then visits the children.
        /// </summary>
        public IQuarorioResult VisitJob(Job job)
        {
            Trace(TraceLevels.Verbose, "VisitJob");

            // The job's spot sets must be adapted before UpdateSpotColorWithJob loads them into
            // the spot db.
            TryAdaptImageProcessDefinitionToJob(job);

            IQuarorioResult result = UpdateSpotColorWithJob(job);
            if (!result.Succeeded)
            {
                return result;
            }

            // Job channels are searched without file information and with addToMsg false, so names
            // missed here are not reported.
            result = UpdateColorDefinition(job, null, false, null);

            // Without a gamut file, CxF-overprint channels are reset and CxF data dropped; with
            // one, each channel takes the CxF definition whose colour name equals its channel
            // name.
            if (string.IsNullOrEmpty(_calibrationGamutFile))
            {
                this.ResetChannelColorsSetFromCxF(job);
            }
            else 
            { 
                this.UpdateChannelCxFDataAvailibility(job); 
            }

            // The result of the job's channel search is checked only after the CxF step, so CxF
            // data is set up or cleared even when the search failed.
            if (!result.Succeeded)
            {
                return result;
            }

            // Without a printer pool, the printer colour domain from an earlier job stays in
            // place.
            if (this._printerPool != null)
            {
                result = LoadPrinterCapabilities(job);
            }

            if (!result.Succeeded)
            {
                return result;
            }

            // Only the last child's result comes back from UpdateChilds.
            return UpdateChilds(job.ChildsList);
        }

        /// <summary>
        /// Frames have no channels of their own here; only their children are visited.
        /// </summary>
        public virtual IQuarorioResult VisitFrame(Frame frame)
        {
            return UpdateChilds(frame.ChildsList);
        }

        /// <summary>
        /// Runs the searches for one image in order: XMP inks, proof profile channels, spot
        /// databases and the alternate colour space; each later step sees what the earlier ones
        /// set, and any failed step ends the visit.
        /// </summary>
        public IQuarorioResult VisitImage(ImageDef image)
        {
            Trace(TraceLevels.Verbose, "VisitImage");

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Stored per image; the field is overwritten by the next image.
            this._standardType = image.ColorProcess.TypeOfStandardDefinition;

            if (image.SourceImageDescription.ProcessDefinition != null)
            {
                // The provider is rebuilt when the process definition names a rule by object, ID
                // or name; an image without one keeps the mapping used for the previous image.
                if (image.SourceImageDescription.ProcessDefinition.ChannelMappingRule != null ||
                    image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID != Guid.Empty ||
                    !string.IsNullOrWhiteSpace(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName)
                   )
                {
                    this._channelMapping = ChannelMappingProvider.Create(this._db, image.SourceImageDescription.ProcessDefinition);
                }
            }
            // Any exception while finding the job or loading its sets is logged, and the image is
            // still searched with the spot db as it stands.
            try
            {
                // The job is two parents above the image, one for the image's frame, one for the
                // job.
                IJob job = ProxyUtil.ExtractParent(ProxyUtil.ExtractParent(image)) as IJob;
                TraceIf(job == null, TraceLevels.Warning, "No job for image");
                if (job != null)
                {
                    // Reloading per image undoes any narrowing of the spot db left from another
                    // image and gives the image its job's sets.
                    result = UpdateSpotColorWithJob(job);
                    if (!result.Succeeded)
                    {
                        return result;
                    }

                    if (this._printerPool != null)
                    {
                        // The printer colour domain is loaded again for each image, so layer
                        // filtering follows the image's own job.
                        result = LoadPrinterCapabilities(job);
                    }

                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            // Channels filled from the alternate colour space on an earlier visit are reset first,
            // so they are searched again in the database before the fallback.
            ResetChannelColorsSetFromAlternativeColorSpace(image);

            //set color and channel definition for spot colors (coloration and 2 colorant proof only)
            result = VisitImage4SearchingSpotColorsInImageXMP(image);
            if (!result.Succeeded)
            {
                return result;
            }

            result = VisitImage4SearchingSpotColorsInProofProfile(image);
            if (!result.Succeeded)
            {
                return result;
            }

            //set color and channel definition for color defined in the dbs (spec only)
            result = VisitImage4SearchingSpotColorsInDatabase(image);
            if (!result.Succeeded)
            {
                return result;
            }

            result = VisitImage4SearchingSpotColorsInAlternativeColorSpace(image);
            if (!result.Succeeded)
            {
                return result;
            }

            // Colour gradation mapping runs after all spot searches so it sees the final
            // definitions.
            result = ColorGradationMappingHelper.VisitImage4ColorGradationMapping(image);
            // A failure from the gradation mapping returns before the image is synced.
            if (!result.Succeeded) { return result; }

            //sync image...
            SyncReflector.DoSync(image);

            return result;
        }

        /// <summary>
        /// Applies to every image in the job, not only the direct children.
        /// </summary>
        private void ResetChannelColorsSetFromCxF(Job job)
        {
            foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(job))
            {
                foreach (IChannel channel in image.Channels)
                {
                    //if "cxf" color type flag already set and no gamut defined, a updating reset was requested 
                    if (channel.ColorDefinition.SpotColorDbType == SpotDbType.CxF4Overprint)
                    {
                        channel.ColorDefinition.ColorType = ColorDefinition.colorType.Unavailable;
                        channel.ColorDefinition.FoundInDB = false;
                        channel.ColorDefinition.SpotColorDbPath = string.Empty;
                        channel.ColorDefinition.SpotColorDbSetUIName = string.Empty;
                        channel.ColorDefinition.SpotColorDbSetName = string.Empty;
                        channel.ColorDefinition.SpotColorDbType = SpotDbType.NONE;
                    }
                    
                    // The CxF definition is dropped for every channel, also for channels whose
                    // colour did not come from CxF.
                    channel.CxFColorDefinition = null;
                                        
                }
            }
        }

        /// <summary>
        /// Each channel gets the first CxF definition whose colour name equals its channel name,
        /// compared exactly; with no match, any earlier CxF definition is replaced by null.
        /// </summary>
        private void UpdateChannelCxFDataAvailibility(Job job)
        {
            foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(job))
            {
                foreach (IChannel channel in image.Channels)
                {
                    channel.CxFColorDefinition = image.SourceImageDescription.CxFColorDefinitions.FirstOrDefault(c => c.ColorName == channel.ChannelName);
                }
            }
        }

        /// <summary>
        /// Clears the database fields to empty strings and the source type to NONE, so the database
        /// and alternate colour space searches treat the channel as not yet found.
        /// </summary>
        private void ResetChannelColorsSetFromAlternativeColorSpace(ImageDef image)
        {
            foreach (IChannel channel in image.Channels)
            {
                if (channel.ColorDefinition.SpotColorDbType == SpotDbType.IN_ALTERNATE_COLORSPACE_OF_FILE)
                {
                    Trace(TraceLevels.Verbose, "Reset AlternateColorspace Channel");
                    channel.ColorDefinition.ColorType = ColorDefinition.colorType.Unavailable;
                    channel.ColorDefinition.FoundInDB = false;
                    channel.ColorDefinition.SpotColorDbPath = string.Empty;
                    channel.ColorDefinition.SpotColorDbSetUIName = string.Empty;
                    channel.ColorDefinition.SpotColorDbSetName = string.Empty;
                    channel.ColorDefinition.SpotColorDbType = SpotDbType.NONE;
                }
            }
        }

        /// <summary>
        /// A channel takes values only when exactly one alternate colour space entry has its colour
        /// name, compared exactly; zero or several entries leave it untouched.
        /// </summary>
        private IQuarorioResult VisitImage4SearchingSpotColorsInAlternativeColorSpace(ImageDef image)
        {
            // Runs only when the database setting allows it and at least one channel is still
            // unfound after the earlier searches.
            if (_useAlternateColorspace && IsSomeSpotColorNotFound(image))
            {
                foreach (IChannel channel in image.Channels)
                {
                    IColorDefinitionAdmin cd = channel.ColorDefinition;
                    if (cd.ColorType == ColorDefinition.colorType.Unavailable &&
                        cd.FoundInDB == false &&
                        image.SourceImageDescription.AlternateColorspace.Where(c => c.ColorName == cd.ColorName).ToList().Count == 1)
                    {
                        Trace(TraceLevels.Verbose, "set channel for alternative color space");

                        IColorDefinitionAdmin fittingColorDefinition = image.SourceImageDescription.AlternateColorspace.Where(c => c.ColorName == cd.ColorName).ToList()[0];
                        // These two fields are set before the colour type is checked, so an entry
                        // that is neither Lab nor CMYK marks the channel as from the alternate
                        // colour space while its colour type stays Unavailable.
                        cd.SpotColorDbType = SpotDbType.IN_ALTERNATE_COLORSPACE_OF_FILE;
                        cd.WithColorProfile = true;
                        if (fittingColorDefinition.ColorType == ColorDefinition.colorType.Lab)
                        {
                            // The Lab values are copied component by component into a new Lab, so
                            // the channel does not share the entry's Lab object.
                            cd.ColorType = ColorDefinition.colorType.Lab;
                            cd.TargetLab = new Lab();
                            cd.TargetLab.L = fittingColorDefinition.GetTargetLab().L;
                            cd.TargetLab.a = fittingColorDefinition.GetTargetLab().a;
                            cd.TargetLab.b = fittingColorDefinition.GetTargetLab().b;
                        }
                        else if (fittingColorDefinition.ColorType == ColorDefinition.colorType.CMYK)
                        {
                            // CMYK values are used directly without a colour profile, while Lab
                            // values keep WithColorProfile true.
                            cd.WithColorProfile = false;
                            cd.ColorType = ColorDefinition.colorType.CMYK;
                            cd.ColorVal.Clear();
                            foreach (ColorVal colorVal in fittingColorDefinition.ColorVal)
                            {
                                // Values are cloned so later edits to the channel do not change
                                // the image's alternate colour space data.
                                cd.ColorVal.Add(colorVal.Clone() as ColorVal);
                            }
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks every channel, not only spot channels; the first unavailable channel not found in
        /// a database ends the loop.
        /// </summary>
        private bool IsSomeSpotColorNotFound(ImageDef image)
        {
            bool someSpotColorNotFound = false;
            foreach (IChannel channel in image.Channels)
            {
                IColorDefinitionAdmin cd = channel.ColorDefinition;
                if (cd.ColorType == ColorDefinition.colorType.Unavailable &&
                    cd.FoundInDB == false)
                {
                    someSpotColorNotFound = true;
                    break; //because it will be only set to spot color if all spot colors are found
                }
            }
            return someSpotColorNotFound;
        }

        /// <summary>
        /// Marks image channels whose colour name matches an unmanaged ink channel of the proof
        /// profile; a channel that matches several profile channels is updated once per match and
        /// ends with the last one.
        /// </summary>
        private IQuarorioResult VisitImage4SearchingSpotColorsInProofProfile(ImageDef image)
        {
            IList<IChannel> spotChannelsFromProfile = new List<IChannel>();
            string profileFile = string.Empty;
            // Both outputs stay empty when the used profile is not a proof profile or the profile
            // cannot be read, and then the loop below changes nothing.
            GetSpotChannelsFromProfileCurrentlySupportedByCali(image, ref profileFile, ref spotChannelsFromProfile);

            foreach (IChannel channel in image.Channels)
            {
                foreach (IChannel profileChannel in spotChannelsFromProfile)
                {
                    // Only the image's colour name is lowered; profile channel names are compared
                    // as they are, so they must already be lower case.
                    if (channel.ColorDefinition.ColorName.ToLowerInvariant() == profileChannel.ColorDefinition.ColorName)
                    {
                        Trace(TraceLevels.Verbose, "set channel for proof profile");
                        JobTreeAccessor.UpdateChannelAsMXProfileSpotChannel(channel, profileFile, profileChannel.ChannelName);
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Handles MatchMyColor marks: without a main display profile in use, earlier marks are
        /// cleared; with one, channels that match an ink in the image's partnerware XMP data are
        /// marked as MatchMyColor process colours.
        /// </summary>
        private IQuarorioResult VisitImage4SearchingSpotColorsInImageXMP(ImageDef image)
        {
            IProfileBase usedMXProfile = null;
            foreach (IProfileBase profile in image.ColorProcess.Profiles)
            {
                // The last in-use main display profile wins if several are present.
                if (profile.InUse && profile.ProfileType == ProfileType.MAIN_DISPLAY_PROFILE)
                {
                    usedMXProfile = profile;
                }
            }

            // Without a display profile, MatchMyColor marks from an earlier run are cleared:
            // process channels become Process, all others Unavailable.
            if (usedMXProfile == null)
            {
                foreach (IChannel channel in image.Channels)
                {
                    //set color and channel definition for spot colors (matchmycolor proof only)
                    if (channel.ColorDefinition.SpotColorDbType == SpotDbType.MatchMyColor)
                    {
                        Trace(TraceLevels.Verbose, "MatchMyColor: Set Channel");

                        // Process primaries stay usable as process colours; spot and other
                        // channels fall back to Unavailable so later searches can find them again.
                        switch ((ChannelType)channel.ColorDefinition.ChannelColor)
                        {
                            case ChannelType.CHANNELTYPE_C:
                            case ChannelType.CHANNELTYPE_M:
                            case ChannelType.CHANNELTYPE_Y:
                            case ChannelType.CHANNELTYPE_K:
                            case ChannelType.CHANNELTYPE_R:
                            case ChannelType.CHANNELTYPE_G:
                            case ChannelType.CHANNELTYPE_B:
                                channel.ColorDefinition.ColorType = ColorDefinition.colorType.process;
                                break;
                            default:
                                channel.ColorDefinition.ColorType = ColorDefinition.colorType.Unavailable;
                                break;
                        }

                        channel.ColorDefinition.FoundInDB = false;
                        // These fields are cleared to null here, while the other reset paths use
                        // empty strings.
                        channel.ColorDefinition.SpotColorDbPath = null;
                        channel.ColorDefinition.SpotColorDbSetUIName = null;
                        channel.ColorDefinition.SpotColorDbSetName = null;
                        channel.ColorDefinition.SpotColorDbType = SpotDbType.NONE;
                    }
                }
            }
            else
            {
                // Only XMP source descriptions with non-empty XMP text are read; any other image
                // keeps its channels as they are.
                if (image.SourceImageDescription is IXMPSourceImageDescription &&
                    !string.IsNullOrEmpty((image.SourceImageDescription as IXMPSourceImageDescription).XMP))
                {


                    IDictionary<XMPVendor, IDictionary<string, string>> xmpDisplayProfileInks;
                    string xmpProfileTitle;
                    ImageXMP.GetXmpColorDefinition(image, out xmpDisplayProfileInks, out xmpProfileTitle);

                    IDictionary<string, string> pW2Ink;
                    // Inks of other vendors in the XMP data are ignored.
                    if (xmpDisplayProfileInks.TryGetValue(XMPVendor.QUARORIOPartnerware, out pW2Ink))
                    {
                        foreach (IChannel cur in image.Channels)
                        {
                            // Channels are matched to XMP inks by channel name or multi-ICC name,
                            // ignoring case; channels with no matching ink are skipped.
                            if (pW2Ink.FirstOrDefault(x => x.Key.ToLowerInvariant().Equals(cur.ChannelName.ToLowerInvariant())).Value == null &&
                                pW2Ink.FirstOrDefault(x => x.Key.ToLowerInvariant().Equals(cur.MultiICCChannelName.ToLowerInvariant())).Value == null)
                            {
                                continue;
                            }

                            //MatchMyColor , match my color must not override spec spot colors defined in the colorDB.
                            if (cur.ColorDefinition.SpotColorDbType != SpotDbType.MatchMyColor)
                            {
                                Trace(TraceLevels.Verbose, "MatchMyColor: Set xmp Channel");
                                cur.ColorDefinition.ColorType = ColorDefinition.colorType.process;
                                cur.ColorDefinition.FoundInDB = false;
                                cur.ColorDefinition.SpotColorDbPath = string.Empty;
                                cur.ColorDefinition.SpotColorDbSetUIName = string.Empty;
                                cur.ColorDefinition.SpotColorDbSetName = string.Empty;
                                cur.ColorDefinition.SpotColorDbType = SpotDbType.MatchMyColor;
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Narrows the spot db to licensed sets plus the image's own sets, searches each spot
        /// channel, reorders print order for tinted white, drops unsupported layer values and then
        /// restores the spot db.
        /// </summary>
        private IQuarorioResult VisitImage4SearchingSpotColorsInDatabase(ImageDef image)
        {
            // backup original ImageSpotSet

            List<ISpotSetItem> spotSetItems = new List<ISpotSetItem>(_spotDb.SpotSetItems);

            IList<IChannel> whiteChannelsBefore = new List<IChannel>();
            // The white channels found before the search are kept to compare against the channels
            // found after it.
            bool hasTintedWhiteBefore = ContainsSomeTintedWhite(image.Channels, ref whiteChannelsBefore);
            // set search spots according Image settings
            FilterSpotSets4Search(image);

            ImageInfoAdditional imageInfoFile = null;
            // Without a container, imageInfoFile stays null and the per-channel ink book lookup is
            // skipped.
            if (ImageFileGroupContainer != null)
            {
                imageInfoFile = ImageFileGroupContainer.BuildImageInfoAdditional(image, false);
            }
            // addToMsg is true, so spot names not found in this image are added to
            // NotFoundSpotNames.
            IQuarorioResult res = UpdateColorDefinition(image, image.SourceImageDescription.FileInfoList, true, imageInfoFile);
            // A failed search returns before the restore below, so the spot db stays narrowed
            // until the next reload from the job.
            if (!res.Succeeded)
            {
                return res;
            }
            IList<IChannel> whiteChannelsAfter = new List<IChannel>();
            // Reordering runs if tinted white existed before or exists after the search, because
            // the database search can add white layer ink.
            if (hasTintedWhiteBefore || ContainsSomeTintedWhite(image.Channels, ref whiteChannelsAfter))
            {
                RearrangePrintorder(image, whiteChannelsBefore, whiteChannelsAfter);
            }
            res = UpdateLayerColorDefinition(image.Channels);
            if (res.Succeeded && image.BackgroundChannels != null && image.BackgroundChannels.Channels != null)
            {
                // Background channels are filtered only when the main channels succeeded; their
                // result is not checked.
                UpdateLayerColorDefinition(image.BackgroundChannels.Channels);
            }
            _spotDb.Init(spotSetItems);

            return res;
        }

        /// <summary>
        /// Collects the proof profile's unmanaged ink channels that the current printer supports,
        /// together with the profile file they came from.
        /// </summary>
        private void GetSpotChannelsFromProfileCurrentlySupportedByCali(ImageDef image, ref string profileFile, ref IList<IChannel> spotChannelsFromProfile)
        {
            IProfileBase usedProfile = image.ColorProcess.UsedProfile;

            if (usedProfile.ProfileType == ProfileType.ProofProfile)
            {
                // Contone jobs use the contone profile, all others the dot proof profile.
                string proofProfile = image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening ? ((IMX)usedProfile).ContoneProfile : ((IMX)usedProfile).DotProofProfile;
                ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                if (profileInfo.GetProfileInfo(proofProfile) && profileInfo.OutParams != null && profileInfo.OutParams.IsValid)
                {
                    IList<IChannel> channels = null;
                    JobTreeAccessorFactory.CreateJobTreeAccessor().CreateProofProfileChannelCollection(profileInfo.OutParams, out channels);
                    if (channels != null)
                    {
                        foreach (IChannel channel in channels)
                        {
                            // A profile channel is used only if it is an unmanaged ink and the
                            // current printer's unmanaged domain has that channel name; with no
                            // domain loaded, none are used.
                            if (SpotDbType.UNMANAGED_INK_OF_PROOF_PROFILE == channel.ColorDefinition.SpotColorDbType &&
                                _currentPrintersColorDomain != null &&
                                _currentPrintersColorDomain.UnmanagedInkColorDomain.Contains(channel.ChannelName))
                            {
                                spotChannelsFromProfile.Add(channel);
                            }
                        }
                    }
                    // The profile file is returned whenever the profile info is valid, even if no
                    // channel qualified.
                    profileFile = proofProfile;
                }
            }
        }

        /// <summary>
        /// Strips have nothing to update; the method is virtual so a derived visitor can add
        /// handling.
        /// </summary>
        public virtual IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Labels, job roots and job strips search their own channels without file information and
        /// without reporting missing names.
        /// </summary>
        public IQuarorioResult VisitLabel(Label label)
        {
            return UpdateColorDefinition(label, null, false, null);
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return UpdateColorDefinition(jobRoot, null, false, null);
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return UpdateColorDefinition(jobStrip, null, false, null);
        }

        /// <summary>
        /// Loads the managed and unmanaged colours and the ink colour domain for the job's printer
        /// and its current print mode configuration.
        /// </summary>
        private IQuarorioResult LoadPrinterCapabilities(IJob job)
        {
            // Missing hardware or settings are only traced; loading goes on with whatever the
            // binding yields.
            TraceIf(string.IsNullOrEmpty(job.ColorProcess.Hardware), TraceLevels.Error, "No hardware for colorProcess");
            TraceIf(string.IsNullOrEmpty(job.ColorProcess.Settings), TraceLevels.Error, "No settings for colorProcess");
            Guid printType = this._printerPool.GetPrinterTypeID(job.Printer);
            PrinterCalisetBinding printerCaliSetBinding = PrinterUtil.BuildPrinterCalisetBinding(this._printerTypePool, printType, job.ColorProcess);

            // Cleared before the lookup so that colours from an earlier printer never remain.
            _colorManagedColors.Clear();
            _colorUnManagedColors.Clear();

            if (this._inkPool != null && printerCaliSetBinding != null)
            {
                IQuarorioResult result = this._inkPool.GetCapabilitiesForPrinter(printerCaliSetBinding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain, ref _colorManagedColors, ref _colorUnManagedColors);
                if (!result.Succeeded)
                {
                    return result;
                }
                _currentPrintersColorDomain = InkColorDomainFactory.ExtendForLayerCapabilities(printerCaliSetBinding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain, (QUARORIO.CPTypes.Layers.ILayerJobsAccess)job);
            }
            // Success is also returned when no ink pool or binding exists; the domain then keeps
            // its earlier value.
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Keeps managed library sets only with the managed spot licence and unmanaged library sets
        /// only with the unmanaged spot licence; all other sets stay, and without product info
        /// nothing is filtered.
        /// </summary>
        private void UpdateImageSpotSetItems4SearchAccordingLicense()
        {
            if (this._productInfo != null)
            {
                List<ISpotSetItem> itemsForSearch = new List<ISpotSetItem>();

                // The subset must not be null here; FilterSpotSets4Search creates it before
                // calling this method.
                foreach (ISpotSetItem s in this._currentImageSpotDbSubset4Search)
                {
                    if (s.SpotSetType == SpotDbType.MANAGED_LIBRARY)
                    {
                        if (this._productInfo.IsLicenseAvailable(Licenses.ColorData_Spot_MES))
                        {
                            itemsForSearch.Add(s);
                        }
                    }
                    else if (s.SpotSetType == SpotDbType.UNMANAGED_LIBRARY)
                    {
                        if (this._productInfo.IsLicenseAvailable(Licenses.ColorData_Spot_UES))
                        {
                            itemsForSearch.Add(s);
                        }
                    }
                    else
                    {
                        itemsForSearch.Add(s);
                    }
                }
                this._currentImageSpotDbSubset4Search.Clear();
                this._currentImageSpotDbSubset4Search = itemsForSearch;
            }
        }

        //This can be done better inside the controls but the client side needs this infomration and this, this is the compromise for now..
        private void RearrangePrintorder(ImageDef image, IList<IChannel> whiteChannelsBefore, IList<IChannel> whiteChannelsAfter)
        {
            // Channels are compared by reference, so a channel counts as added or unchanged by
            // identity, not by name. The removed list is built but not used for reordering.
            IList<IChannel> addedWhiteChannels = new List<IChannel>();
            IList<IChannel> unChangedWhiteChannels = new List<IChannel>();
            IList<IChannel> removedWhiteChannels = new List<IChannel>();
            foreach (IChannel channelAfter in whiteChannelsAfter)
            {
                if (!whiteChannelsBefore.Contains(channelAfter))
                {
                    addedWhiteChannels.Add(channelAfter);
                }
                else
                {
                    unChangedWhiteChannels.Add(channelAfter);
                }
            }
            foreach (IChannel channelBefore in whiteChannelsBefore)
            {
                if (!whiteChannelsAfter.Contains(channelBefore))
                {
                    removedWhiteChannels.Add(channelBefore);
                }
            }

            // Worked example: channels at print order 1 (cyan), 3 (new white with positive order)
            // and 4 (spot). No order is at or below -1, so the white gets -1, and the spot behind
            // the white's old order 3 moves from 4 to 3.
            if (addedWhiteChannels.Count > 0)
            {
                IList<IChannel> myAddedWhiteChannels = new List<IChannel>();
                foreach (IChannel channel in addedWhiteChannels)
                {
                    // Only added white channels with a positive print order are moved; those at
                    // zero or below stay where they are.
                    if (channel.ColorDefinition.PrintOrder > 0)
                    {
                        myAddedWhiteChannels.Add(channel);
                    }
                }

                if (myAddedWhiteChannels.Count > 0)
                {
                    // Starts at -1 and moves down past every print order already below it, so the
                    // result is one lower than the lowest negative print order. Orders -1 and -2
                    // give -3.
                    int topMostChannelPrintOrder = -1; // no highlight color.. empty start
                    foreach (IChannel channel in image.Channels)
                    {
                        if (channel.ColorDefinition.PrintOrder <= topMostChannelPrintOrder)
                        {
                            topMostChannelPrintOrder = channel.ColorDefinition.PrintOrder - 1;
                        }
                    }
                    int count = 0;
                    // Each white uses its own old print order for closing the gap, so the spot
                    // channels shift once per moved white channel.
                    foreach (IChannel addedChannel in myAddedWhiteChannels)
                    {
                        int whiteColorsNewPrintOrder = addedChannel.ColorDefinition.PrintOrder;
                        // Each added white channel gets the next lower negative order, so the
                        // first takes the top value and the next one below it.
                        addedChannel.ColorDefinition.PrintOrder = topMostChannelPrintOrder - count;
                        count++;
                        foreach (IChannel myChannel in image.Channels)
                        {
                            // Spot channels behind the white's old position move up by one to
                            // close the gap it leaves.
                            if (myChannel.ColorDefinition.ChannelColor == ChannelType.CHANNELTYPE_S && myChannel.ColorDefinition.PrintOrder > whiteColorsNewPrintOrder)
                            {
                                myChannel.ColorDefinition.PrintOrder = myChannel.ColorDefinition.PrintOrder - 1;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Dispatches each child by its interface in this order; the first matching check wins, and
        /// a child that matches none is skipped. Each match is cast to the concrete class its visit
        /// method expects.
        /// </summary>
        protected IQuarorioResult UpdateChilds(IList<IJobElement> childs)
        {
            // Only the last child's result is returned; failures of earlier children are not
            // reported.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (childs == null)
            {
                return result;
            }

            foreach (IJobElement jobElement in childs)
            {
                if (jobElement is IJob)
                {
                    result = VisitJob((Job)jobElement);
                }
                else if (jobElement is IFrame)
                {
                    result = VisitFrame((Frame)jobElement);
                }
                else if (jobElement is IImage)
                {
                    result = VisitImage((ImageDef)jobElement);
                }
                else if (jobElement is ILabel)
                {
                    result = VisitLabel((Label)jobElement);
                }
                else if (jobElement is IStrip)
                {
                    result = VisitStrip((Strip)jobElement);
                }
                else if (jobElement is IJobStrip)
                {
                    result = VisitJobStrip((JobStrip)jobElement);
                }
                else if (jobElement is IJobRoot)
                {
                    result = VisitJobRoot((JobRoot)jobElement);
                }
            }
            return result;
        }

        /// <summary>
        /// Only ColorValForLayer entries are examined; plain colour values are never removed.
        /// </summary>
        protected virtual IQuarorioResult UpdateLayerColorDefinition(IEnumerable<IChannel> channels)
        {
            // Without a printer colour domain no layer values are removed.
            if (_currentPrintersColorDomain == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            foreach (IChannel channel in channels)
            {
                IColorDefinitionAdmin cd = channel.ColorDefinition;
                // Layer colour values are gathered first and removed after the loop, because
                // removing while enumerating would break the enumeration.
                IList<ColorVal> colorValsToRemove = new List<ColorVal>();
                if (cd.ColorVal != null)
                {
                    foreach (ColorVal val in cd.ColorVal)
                    {
                        if (val is ColorValForLayer)
                        {
                            ColorValForLayer valForLayer = val as ColorValForLayer;
                            // A layer value stays only if its ink is in the main layer, additional
                            // layer or unmanaged domain of the current printer.
                            if (!_currentPrintersColorDomain.MainLayerInkColorSubDomainCollection.Contains(valForLayer.Ink)
                                 && !_currentPrintersColorDomain.AdditionalLayerInkColorSubDomainCollection.Contains(valForLayer.Ink)
                                 && !_currentPrintersColorDomain.UnmanagedInkColorDomain.Contains(valForLayer.Ink))
                            {
                                colorValsToRemove.Add(val);
                            }
                        }
                    }
                    foreach (ColorVal removeVal in colorValsToRemove)
                    {
                        cd.ColorVal.Remove(removeVal);
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Searches a colour definition for every spot or Lab channel of the element, replaces the
        /// channel's definition with the result or a reset copy, and records the pair for syncing.
        /// Afterwards, non-RGB channels of an RGB element are disabled.
        /// </summary>
        protected virtual IQuarorioResult UpdateColorDefinition(IJobElement jobElement, IList<IFileInfo> fileInfoList, bool addToMsg, ImageInfoAdditional imageInfo)
        {
            if (jobElement == null || jobElement.Channels == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            // Tracks whether the image's search subset was already put at the front of the spot db
            // during this call.
            bool inActive = false;
            foreach (IChannel channel in jobElement.Channels)
            {
                // A channel with an ignored colour name is skipped; later channels of the element
                // are still processed.
                if (_ignoreColorNames.Contains(channel.ColorDefinition.ColorName))
                {
                    //because id proof preview -> color corrections done ...
                    continue;
                }
                // Lab channels are searched even when they are not spot channels of interest.
                if (!IsChannelOfInterest2DirectSearch(channel) && channel.ColorDefinition.ColorType != ColorDefinition.colorType.Lab)
                {
                    continue;
                }

                // The mapping provider must be set here; both constructors take one, and
                // VisitImage may replace it.
                if (_channelMapping.IsDefinedWithSpotSetID(channel.ChannelName))
                {
                    continue;
                }

                string colorName = channel.ColorDefinition.ColorName;

                //set only for searching , must be set back afterwards 
                if (this._currentImageSpotDb != null && this._currentImageSpotDb.SpotSetItems != null && this._currentImageSpotDbSubset4Search != null)
                {
                    if (!inActive)
                    {
                        // The image's search subset is inserted at the front of the spot db only
                        // once per call, guarded by inActive, so every later channel searches with
                        // those sets first; VisitImage4SearchingSpotColorsInDatabase restores the
                        // db afterwards with Init.
                        this._spotDb.InsertSpotRange(0, this._currentImageSpotDbSubset4Search);
                        inActive = true;
                    }
                }
                ColorDefinition finalCD = null;
                IEnumerable<ISpotSetItem> list;
                ColorDefinition impBaseCD ;
                string colorSetInkname;
                // Two search paths: without custom sets the spot db is searched directly; with
                // them the spot colour pool is searched with custom sets applied and priorities
                // taken from the process definition.
                if (_spotColorSets == null)
                {
                    // Without custom sets the image's own ink book is tried first, then a search
                    // over all sets with an empty set name.
                    string colorSetName = SearchForImageSet(imageInfo, colorName, string.Empty);
                    // The return value is not used here, so the search keeps the definition's
                    // colour name; only the set name can change, taken from a matching spot file
                    // entry.
                    GetColorName(channel, fileInfoList, ref colorSetName);
                    // The spot db reorders its sets for this channel before each lookup.
                    _spotDb.ReorderSpotSetList(channel);
                    if (!string.IsNullOrEmpty(colorSetName))
                    {
                        Trace(TraceLevels.Verbose, "try get spot color for " + colorName + " and + " + colorSetName);
                        // A search with a set name is tried first; if it finds nothing, the search
                        // below repeats over all sets.
                        finalCD = this._spotDb.GetColorDefinition(colorName, colorSetName, channel.CxFColorDefinition, _calibrationGamutFile );
                    }
                    if (finalCD == null)
                    {
                        Trace(TraceLevels.Verbose, "try get spot color for " + colorName);
                        finalCD = this._spotDb.GetColorDefinition(colorName, string.Empty, channel.CxFColorDefinition, _calibrationGamutFile );
                    }
                    list = this._spotDb.SpotSetItems;
                }
                else
                {
                    string ICCColorbookName = string.Empty;
                    // Here the returned name is used, so without file information a channel whose
                    // channel name differs from its colour name is searched by channel name.
                    colorName = GetColorName(channel, fileInfoList, ref ICCColorbookName);

                    list = this._spotDb.SpotSetItems;

                    //try to find custom spot colors
                    UpdateForCustom(ref list);

                    // Priorities come from the image's process definition when it has spot sets;
                    // otherwise the sets keep theirs.
                    List<ISpotSetItem> prioList = TryReorderSpotSetsAgainstProcessDefinition(list, jobElement);
                    if (!string.IsNullOrEmpty(ICCColorbookName))
                    {
                        Trace(TraceLevels.Verbose, "try get spot color for \"" + colorName + "\" and + \"" + ICCColorbookName);
                        finalCD = this._spotColorPool.SearchColor(colorName, ICCColorbookName, prioList, channel.CxFColorDefinition, _calibrationGamutFile);
                    }

                    if (finalCD == null)
                    {
                        Trace(TraceLevels.Verbose, "try get spot color for  \"" + colorName);
                        finalCD = this._spotColorPool.SearchColor(colorName, string.Empty, prioList, channel.CxFColorDefinition, _calibrationGamutFile);
                    }

                    if (finalCD != null)
                    {
                        // The job's spot set list is copied here once a colour is found; Start
                        // writes it back to the job after the visit and then clears it.
                        _modSpotSet = new List<ISpotSetItem>(list);
                    }
                } 

                // get ImpCalBaseColor
                if (string.IsNullOrWhiteSpace(channel.ColorDefinition.SpotColorGamut))
                {
                    if (channel.ColorDefinition.ColorType.Equals(ColorDefinition.colorType.Lab))
                    {
                        channel.ColorDefinition.SpotColorGamut = this._calibrationGamutFile;
                    }
                }

                impBaseCD = null ;
                colorSetInkname = string.Empty;


                if (finalCD != null)
                {
                    Trace(TraceLevels.Verbose, "set channel for spot color");
                    // The list is the spot db's set list, or in the custom path the list after
                    // UpdateForCustom.
                    foreach (ISpotSetItem set in list)
                    {
                        // An ink name is taken from the first active set whose source and internal
                        // name match the found definition, and only while the channel has no
                        // gradation yet; the definition's own gradation wins over the set's.
                        if (!string.IsNullOrEmpty(set.SpotDBSource) && !string.IsNullOrEmpty(set.InternalSetName)
                            && !string.IsNullOrEmpty(finalCD.SpotColorDbPath) && !string.IsNullOrEmpty(finalCD.SpotColorDbSetName)
                            && (!string.IsNullOrEmpty(finalCD.Gradation) || !string.IsNullOrEmpty(set.Gradation))
                            && (string.IsNullOrEmpty(channel.ColorDefinition.Gradation) && set.Active
                            && set.SpotDBSource == finalCD.SpotColorDbPath && set.InternalSetName == finalCD.SpotColorDbSetName))
                        {
                            colorSetInkname = !string.IsNullOrEmpty(finalCD.Gradation) ? finalCD.Gradation : set.Gradation;
                            break;
                        }
                    }

                    // The found definition takes the channel's print order, so a search never
                    // moves the channel in the print order.
                    finalCD.PrintOrder = channel.ColorDefinition.PrintOrder;
                    // The channel gets a new definition built from the found one, which the steps
                    // below adjust.
                    impBaseCD = new ColorDefinition(finalCD);
                    // When the job's spot sets were rebuilt from a process definition, a gradation
                    // is kept only if the channel still points at the same database path and set;
                    // a different source drops it.
                    if (_proofTicketSpotSetMod)
                    {
                        if (channel.ColorDefinition.SpotColorDbPath != impBaseCD.SpotColorDbPath ||
                            channel.ColorDefinition.SpotColorDbSetName != impBaseCD.SpotColorDbSetName)
                        {
                            impBaseCD.Gradation = string.Empty;
                        }
                        else
                        {
                            impBaseCD.Gradation = channel.ColorDefinition.Gradation;

                        }
                    }
                    else
                    {
                        impBaseCD.Gradation = channel.ColorDefinition.Gradation;
                    }

                    // A definition taken from CxF overprint data is not counted as found in a spot
                    // database, so FoundInDB stays false for that source type.
                    impBaseCD.FoundInDB = impBaseCD.SpotColorDbType != SpotDbType.CxF4Overprint;
                }
                else
                {
                    Trace(TraceLevels.Verbose, "reset channel for spot color");
                    // The reset clears values and database fields but keeps the colour type and
                    // colour name.
                    ResetColorDefinition(channel);

                    impBaseCD = new ColorDefinition(channel.ColorDefinition);

                    // Missing names are reported only for images, not for multi-ICC channels, and
                    // not when the element is RGB.
                    if (addToMsg && !channel.IsMultiICC && ColorspaceFromChannels.GetColorSpace(jobElement.Channels, true) != ColorSpace.csRGB)
                    {
                        _spotNames.Add(colorName);
                    }
                }
                // The channel's definition object is replaced, and the new one is queued for
                // syncing whether a colour was found or not.
                channel.ColorDefinition = impBaseCD;
                _syncList.Add(new SyncItemPair(impBaseCD, channel as ISyncItem));

                // A channel left without colour values gets four zero entries for C, M, Y and K,
                // so later code always finds a CMYK list.
                if (channel.ColorDefinition.ColorVal == null ||
                     channel.ColorDefinition.ColorVal.Count == 0)
                {
                    channel.ColorDefinition.ColorVal = new List<ColorVal>();
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.CHANNELTYPE_C, 0.0d));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.CHANNELTYPE_M, 0.0d));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.CHANNELTYPE_Y, 0.0d));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.CHANNELTYPE_K, 0.0d));
                }

                // A set's ink name found above overrides the gradation chosen for the definition.
                if (!string.IsNullOrEmpty(colorSetInkname))
                {
                    channel.ColorDefinition.Gradation = colorSetInkname;
                }
            }
            // For an RGB element every channel other than R, G and B is disabled after the search,
            // so spot channels of RGB images never print.
            if (ColorspaceFromChannels.GetColorSpace(jobElement.Channels, true) == ColorSpace.csRGB)
            {
                foreach (IChannel channel in jobElement.Channels)
                {
                    if (channel.ColorDefinition.ChannelColor != ChannelType.CHANNELTYPE_B &&
                        channel.ColorDefinition.ChannelColor != ChannelType.CHANNELTYPE_R &&
                        channel.ColorDefinition.ChannelColor != ChannelType.CHANNELTYPE_G)
                    {
                        channel.Enabled = false;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Returns new SpotSetItem copies with priorities from the image's process definition;
        /// names are matched ignoring case, and a non-image element or one without definition sets
        /// gets an unchanged copy of the list.
        /// </summary>
        private List<ISpotSetItem> TryReorderSpotSetsAgainstProcessDefinition(IEnumerable<ISpotSetItem> items,IJobElement element)
        {
            List<ISpotSetItem> spotSetItems = new List<ISpotSetItem>(items);
            if (!(element is IImage) ||
               ((IImage)element).SourceImageDescription.ProcessDefinition == null)
            {
                return spotSetItems;
            }

            List<SpotColorSet> processDefinitionSpotSet = ((IImage)element).SourceImageDescription.ProcessDefinition.SpotSets;
            if (processDefinitionSpotSet == null || processDefinitionSpotSet.Count == 0)
            {
                return spotSetItems;
            }

            // Sets named in the process definition keep its priority; all others get numbers above
            // the definition's count, in list order. With three definition sets, two unknown sets
            // become 4 and 5.
            int prio = processDefinitionSpotSet.Count;
            return spotSetItems.ConvertAll<ISpotSetItem>(
                delegate(ISpotSetItem x)
                {
                    var item = new SpotSetItem(x);
                    SpotColorSet inter = processDefinitionSpotSet.FirstOrDefault(y => y.Name.Equals(x.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (inter != null)
                    {
                        item.Priority = inter.Priority;
                    }
                    else
                    {
                        item.Priority = ++prio;
                    }
                    return item;
                });
        }


        /// <summary>
        /// Leaves the colour type, colour name and gradation as they are; only the values and
        /// database fields are cleared.
        /// </summary>
        private static void ResetColorDefinition(IChannel channel)
        {
            channel.ColorDefinition.FoundInDB = false;
            
            if (channel.ColorDefinition.ColorVal != null)
            {
                channel.ColorDefinition.ColorVal.Clear();
            }
            channel.ColorDefinition.SpotColorDbPath = string.Empty;
            channel.ColorDefinition.SpotColorDbSetUIName = string.Empty;
            channel.ColorDefinition.SpotColorDbSetName = string.Empty;
            channel.ColorDefinition.SpotColorDbType = SpotDbType.NONE;
            // With the values cleared, UpdateColorDefinition later fills the list with four zero
            // CMYK entries.
            channel.ColorDefinition.SpotColorDetailID = Guid.Empty;
		}

        /// <summary>
        /// Returns the ink book that the image info gives for the colour name, or the given set
        /// name when there is none. Set names in the list below become empty, so the caller
        /// searches all sets; for example "goec" from the image info returns an empty string.
        /// </summary>
        protected static string SearchForImageSet(ImageInfoAdditional imageInfo, string name, string colorSetName)
        {
            // get image info (ink name , colorbook) for this channel 
            if (imageInfo != null)
            {
                ImageInfoAdditional.Params channelInkInfo = imageInfo.FindImageInfoForChannel(name);
                // A channel name the image info does not know leaves the set name as passed in.
                if (channelInkInfo != null)
                {
                    colorSetName = channelInkInfo.InkBook;
                }

            }


            // Also: Metropress and Ave 8000
            if (colorSetName == "pms1000c" ||
                colorSetName == "pms1000u" ||
                colorSetName == "pms1000m" ||
                colorSetName == "goec" ||
                colorSetName == "goeu" ||
                colorSetName == "pmetc" ||
                colorSetName == "ppasc" ||
                colorSetName == "ppasu")
            {
                colorSetName = string.Empty;
            }
            return colorSetName;
        }

        /// <summary>
        /// With a file list, the first spot entry whose colour name equals the channel name or the
        /// colour name, ignoring case, sets the set name; no match leaves the set name untouched.
        /// Without a file list, the channel name is returned, so channel "S1" with colour "Red"
        /// gives "S1".
        /// </summary>
        private string GetColorName(IChannel channel, IList<IFileInfo> fileInfoList, ref string optionalSetName)
        {
            string currentSpotName = channel.ColorDefinition.ColorName;
            if (fileInfoList != null)
            {
                foreach (IFileInfo info in fileInfoList)
                {
                    if (info.ChannelType == ChannelType.CHANNELTYPE_S)
                    {
                        // The first spot file entry matching the channel name or colour name,
                        // ignoring case, gives the set name; the colour name is returned either
                        // way.
                        if (info.ColorName.ToLower() == channel.ChannelName.ToLower())
                        {
                            optionalSetName = info.InternalSetName;
                            return channel.ColorDefinition.ColorName;
                        }
                        else if (info.ColorName.ToLower() == channel.ColorDefinition.ColorName.ToLower())
                        {
                            optionalSetName = info.InternalSetName;
                            return channel.ColorDefinition.ColorName;
                        }
                    }
                }
            }
            else if (channel.ChannelName != currentSpotName)
            {
                currentSpotName = channel.ChannelName;
            }

            return currentSpotName;
        }
        /// <summary>
        /// Points each set named like a custom spot colour at the input path and colour of every
        /// activated detail for the job's printer and paper types whose calibration containers
        /// include the job's container; a later matching detail overwrites an earlier one.
        /// </summary>
        protected virtual void UpdateForCustom(ref IEnumerable<ISpotSetItem> list)
        {
            try
            {
                if (list == null)
                {
                    return;
                }
                foreach (ISpotSetItem set in list)
                {
                    // This method needs the custom set cache; UpdateColorDefinition calls it only
                    // when the cache is set.
                    foreach (SpotColor spotColor in this._spotColorSets.List)
                    {
                        if (set.Name != spotColor.Name)
                        {
                            continue;
                        }
                        SpotColorDetail[] spotColorDetails = spotColor.GetDetails(this._printerTypeIDForJob, this._paperTypeIDForJob);
                        if (spotColorDetails != null)
                        {
                            foreach (SpotColorDetail det in spotColorDetails)
                            {
                                if (det.ActivationStatus == ActivationStatus.Activated)
                                {
                                    //Look for CaliContainer
                                    if (det.CaliContainerIDs.Contains(this._caliContIDForJob))
                                    {
                                        set.SpotDBSource = det.InputPath;
                                        set.InternalSetName = det.SelectedSpotColor;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                Trace(ex, "UpdateForCustom");
            }
            catch (ArgumentException ex)
            {
                Trace(ex, "UpdateForCustom");
            }

        }

        /// <summary>
        /// Lab channels that fail this test are still searched, because UpdateColorDefinition also
        /// lets Lab channels through.
        /// </summary>
        protected static bool IsChannelOfInterest2DirectSearch(IChannel channel)
        {
            // Only named spot channels still unavailable and not unmanaged profile inks are
            // searched directly; Lab channels are searched too.
            return  channel.ColorDefinition.ChannelColor == ChannelType.CHANNELTYPE_S  &&
                    !string.IsNullOrEmpty(channel.ColorDefinition.ColorName) &&
                    channel.ColorDefinition.ColorType == ColorDefinition.colorType.Unavailable  &&
                    SpotDbType.UNMANAGED_INK_OF_PROOF_PROFILE != channel.ColorDefinition.SpotColorDbType;
        }

        /// <summary>
        /// Appends to the caller's list and returns whether that list is non-empty afterwards, so
        /// entries already in it count too.
        /// </summary>
        private bool ContainsSomeTintedWhite(IEnumerable<IChannel> channels, ref IList<IChannel> whiteChannels)
        {
            if (channels == null)
            {
                return false;
            }

            foreach (IChannel channel in channels)
            {
                if (channel.ColorDefinition != null
                    && channel.ColorDefinition.ColorVal != null
                    && ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                {
                    whiteChannels.Add(channel);
                }
            }
            return whiteChannels.Count > 0;
        }

        /// <summary>
        /// White layer ink is detected by ColorContextTool on the colour value list; a null list
        /// never counts as white.
        /// </summary>
        private static bool ContainsProcessWhite(IList<ColorVal> list)
        {
            if (list == null)
            {
                return false;
            }
            return ColorContextTool.HasWhiteLayerInk(list);
        }

        /// <summary>
        /// Create Image Spotset Items , which exists in Images colorset , params:Name,Path,InnerColorSetName,Active ,Prio
        /// </summary>
        private void CreateImageSpotSetItemsWhichExistsInImagesSpotDbs()
        {
            // Groups the image's sets by database path with distinct internal names, reads the
            // sets that really exist in each path, and marks matching image sets with the stored
            // name and type before adding them to the search subset. Sets with an empty path or
            // internal name never take part.
            if (this._currentImageSpotDb.SpotSetItems != null && this._currentImageSpotDb.Count > 0)
            {
                Dictionary<string, List<string>> dictPathNameList = new Dictionary<string, List<string>>();
                foreach (ISpotSetItem set in this._currentImageSpotDb.SpotSetItems)
                {
                    if (!string.IsNullOrEmpty(set.SpotDBSource) && !string.IsNullOrEmpty(set.InternalSetName))
                    {
                        if (dictPathNameList.ContainsKey(set.SpotDBSource))
                        {
                            if (!dictPathNameList[set.SpotDBSource].Contains(set.InternalSetName))
                            {
                                dictPathNameList[set.SpotDBSource].Add(set.InternalSetName);
                            }
                        }
                        else
                        {
                            List<string> inter = new List<string>();
                            inter.Add(set.InternalSetName);
                            dictPathNameList.Add(set.SpotDBSource, inter);
                        }
                    }
                }
                // Without a spot set tool no path is read, and the search subset stays empty.
                if (this._spotSetTool != null)
                {
                    foreach (string path in dictPathNameList.Keys)
                    {
                        // Existing sets for each path are read once and cached for the lifetime of
                        // this object.
                        if (!this._setCache.ContainsKey(path))
                        {
                            this._setCache.Add(path,this._spotColorPool.GetExistingSetsWithTypes(path));
                        }
                        List<ISpotSetItem> list = this._setCache[path];
                        foreach (ISpotSetItem s in list)
                        {
                            foreach (ISpotSetItem set in this._currentImageSpotDb.SpotSetItems)
                            {
                                // Matching is exact on path and internal set name; an image set
                                // whose internal name is not in its file stays out of the subset.
                                if (set.SpotDBSource == path && set.InternalSetName == s.InternalSetName)
                                {
                                    set.Name = s.InternalSetName;
                                    set.SpotSetType = s.SpotSetType;
                                    // Items are added to the search subset by
                                    // SpotSetItem.Contains, so duplicates are skipped.
                                    if (this._currentImageSpotDbSubset4Search == null)
                                    {
                                        this._currentImageSpotDbSubset4Search = new List<ISpotSetItem>();
                                        this._currentImageSpotDbSubset4Search.Add(set);
                                    }
                                    else if (!SpotSetItem.Contains(this._currentImageSpotDbSubset4Search, set))
                                    {
                                        this._currentImageSpotDbSubset4Search.Add(set);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares an image's database search in order: removes unlicensed library sets from the
        /// spot db, builds the image's own spot db, collects its existing sets and filters them by
        /// licence. The caller restores the removed sets afterwards.
        /// </summary>
        private void FilterSpotSets4Search(ImageDef image)
        {
            //determine spotSets to remove by license state
            List<ISpotSetItem> removeItems = new List<ISpotSetItem>();
            if (this._productInfo != null)
            {
                foreach (ISpotSetItem set in this._spotDb.SpotSetItems)
                {
                    // Library sets without the matching licence are removed from the spot db for
                    // the current search.
                    if (set.SpotSetType == SpotDbType.MANAGED_LIBRARY &&
                       !this._productInfo.IsLicenseAvailable(Licenses.ColorData_Spot_MES))
                    {
                        removeItems.Add(set);
                    }
                    else if (set.SpotSetType == SpotDbType.UNMANAGED_LIBRARY &&
                            !this._productInfo.IsLicenseAvailable(Licenses.ColorData_Spot_UES))
                    {
                        removeItems.Add(set);
                    }
                }
            }
            //remove
            this._spotDb.RemoveRange(removeItems);

            //build image setItems
            this._currentImageSpotDb = this._spotSetTool.CreateSpotColorDb(image.SpotSetItems);

            //evtl replace by using the image sets by name and priority in license list
            this._currentImageSpotDbSubset4Search = new List<ISpotSetItem>();
            //build search sets
            CreateImageSpotSetItemsWhichExistsInImagesSpotDbs();

            // update tp use sets according to license state
            UpdateImageSpotSetItems4SearchAccordingLicense();
        }

        /// <summary>
        /// Reloads the job's spot sets into the spot db and rewrites installation paths; a null job
        /// gives a null reference error.
        /// </summary>
        public IQuarorioResult UpdateSpotColorWithJob(IJob job)
        {
            // A null job returns an error before the spot db is touched.
            if (job == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NullReference);
            }

            //update embedded for this very job
            this._spotDb.Init(job.SpotSetItems);
            // Installation paths are rewritten after each load, because Init takes the job's sets
            // as they are stored.
            this._spotDb.ReplaceInstallationPath(this._installationPath);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Moves the queued pairs into the caller's list and empties the queue. If adding throws,
        /// false is returned, the pairs added so far stay in the caller's list and the queue is not
        /// cleared, so a later call hands the same pairs on again.
        /// </summary>
        public bool AddSyncItemPairs(IList<SyncItemPair> syncList)
        {
            try
            {
                // Pairs are handed over once and cleared, so a second call adds nothing until more
                // updates run.
                foreach (SyncItemPair pair in this._syncList)
                {
                    syncList.Add(pair);
                }
                this._syncList.Clear();
            }
            catch (Exception)
            {

                return false;
            }


            return true;
        }





        #endregion
        #endregion

    }
}
