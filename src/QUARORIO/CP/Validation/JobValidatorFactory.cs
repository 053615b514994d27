/*
 * Builds the validators that check a job element after a given kind of change, chosen by
 * UpdateGroup. GetValidators starts with the one validator that GetValidator maps to the group. It
 * then adds group-specific extras, either by asking GetValidator for related groups or by building
 * them directly. Finally it appends the shared strip-channel and image add-ons validators. Many
 * validators are created once, kept in fields and re-pointed at the new root element on later
 * calls, so lists handed out earlier share those instances and see whichever root was set last.
 * Channel validation finds the owning job by walking proxy parents up from the element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BasicTools.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Types;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CacheStructure.Controllers;
namespace QUARORIO.CP.Validation
{
    public class JobValidatorFactory : IValidatorFactory<IJobElement>
    {
        /// <summary>
        /// Source of the pools, defaults, product info, database and spot tools for every validator
        /// the instance methods build. A constructor sets it once.
        /// </summary>
        private IValidationSystem _iSystem;

        /// <summary>
        /// Cached validators, each created on the first request for its group and reused
        /// afterwards. The ones with a RootElement or UpdateGroup are re-pointed on each request.
        /// The printer, paper size, descreening, image file and image common validators are reused
        /// unchanged.
        /// </summary>
        private IValidator<IJobElement> _jobPrinterValidator;
        private IValidator<IJobElement> _jobPaperSizeValidator;
        private IValidator<IJobElement> _channelDescreeningValidator;
        /// <summary>
        /// _jobColorValidator serves UPDATE_COLOR_CONVERSION_INPUT with Validatorgroup.Path1.
        /// _imageColorValidator serves UPDATE_VALIDATE_BURN_CONDITIONS with Path2 and gets a fresh
        /// image channel validator attached on every request.
        /// </summary>
        private ColorValidator _jobColorValidator;
        private ColorValidator _imageColorValidator;
        private CxfColorValidator _cxfColorValidator;
        private RipPropertiesValidator _ripPropertiesValidator;
        private ImageFileValidator _imageFileValidator;
        private ImageAddOnsValidator _imageAddOnsValidator;
        private JobStripsValidator _jobStripsValidator;
        private StripChannelValidator _stripChannelValidator;
        private ImageCommonValidator _imageCommonValidator;
        private IValidator<IJobElement> _channelValidator;
        private CleanupBackupParamsValidator _cleanupBackupParamsValidator;
        private OpenColorFilterValidator _openColorFilterValidator;

        /// <summary>
        /// Keeps the given validation system; no validator is built until one is first requested.
        /// </summary>
        internal JobValidatorFactory(IValidationSystem iSystem)
        {
            _iSystem = iSystem;
        }

        /// <summary>
        /// Uses the ValidationSystem of the given ICPSystem. cpSystem must be non-null, because its
        /// property is read before the chained constructor runs.
        /// </summary>
        internal JobValidatorFactory(ICPSystem cpSystem)
            : this(cpSystem.ValidationSystem)
        {
        }

        /// <summary>
        /// Jobs are validated when they change, never periodically, so no update group has
        /// periodic job validators.
        /// </summary>
        public List<IValidator<IJobElement>> GetValidatorsForPeriodicValidation(UpdateGroup updateGroup)
        {
            // Returns a new empty list on each call, so a caller that adds to it changes no shared
            // state.
            return new List<IValidator<IJobElement>>();
        }

        /// <summary>
        /// Returns the full validator list for a change of the given group. The list holds
        /// GetValidator's own result for the group first, then the group-specific extras, then the
        /// shared strip-channel validator (except for UPDATE_NAMES and UPDATE_AUDITTRAIL_INPUT),
        /// and last the shared image add-ons validator.
        /// </summary>
        public IList<IValidator<IJobElement>> GetValidators(IJobElement additionalItem, UpdateGroup group)
        {
            List<IValidator<IJobElement>> lstValidators = new List<IValidator<IJobElement>>();
            // For a group where GetValidator breaks without a validator, such as
            // UPDATE_CHANNEL_UPDATE_OBJECT, this first entry is null.
            lstValidators.Add(GetValidator(additionalItem, group));

            switch (group)
            {
                // A layout or complete change also re-checks the CXF color validator, which
                // GetValidator keys under UPDATE_UNSHARPEN.
                case UpdateGroup.UPDATE_LAYOUT:
                case UpdateGroup.UPDATE_COMPLETE:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_UNSHARPEN));
                    break;
                // The first entry is already a LayerJobValidator from GetLayerJobValidator for
                // this group; the helper below builds one the same way and appends it.
                case UpdateGroup.UPDATE_PROOF_STANDARD_INPUT:
                case UpdateGroup.UPDATE_PROOF_STANDARD_INPUT_PROOFLAYERS:
                    CreateAndAddLayerJobValidator(additionalItem, group, lstValidators);
                    break;
                // For burn input, the cached printer validator is followed by a paper size
                // validator, an image add-ons validator, the strips validator and a cut job
                // validator.
                case UpdateGroup.UPDATE_BURN_INPUT:
                    // Unlike the cached paper size validator used for UPDATE_THUMBNAILS_INPUT, a
                    // new instance is created here on each call.
                    lstValidators.Add(new JobPaperSizeValidator(_iSystem));

                    // Built directly rather than through the cached _imageAddOnsValidator field,
                    // so this instance is new on every call.
                    lstValidators.Add(
                        ImageAddOnsValidator.Create(additionalItem, _iSystem.SystemPools.StripPool,
                                                _iSystem.SystemPools.PaperPool, _iSystem.SystemPools.PrinterPool,
                                                _iSystem.SystemPools.StdPool,
                                                _iSystem.SystemPools.MeasurementDevicePool,
                                                _iSystem.ProductInfo));
                    // Reuses the strips validator cached under UPDATE_STRIP_DELETED, re-pointed at
                    // this element.
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_STRIP_DELETED));

                    CreateAndAddCutJobValidator(additionalItem, lstValidators);
                    break;
                // The first entry is the cached paper size validator. The image add-ons and strips
                // checks follow as in burn input, but without the printer or cut job checks.
                case UpdateGroup.UPDATE_THUMBNAILS_INPUT:
                    lstValidators.Add(
                        ImageAddOnsValidator.Create(additionalItem, _iSystem.SystemPools.StripPool,
                                                _iSystem.SystemPools.PaperPool, _iSystem.SystemPools.PrinterPool,
                                                _iSystem.SystemPools.StdPool,
                                                _iSystem.SystemPools.MeasurementDevicePool,
                                                _iSystem.ProductInfo));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_STRIP_DELETED));
                    break;

                // Burn conditions gather the widest set, after the Path2 color validator that
                // GetValidator returns for the group itself. The set is strips, RIP properties,
                // image add-ons (via UPDATE_GROUP_COLOR_INPUT), image common (via
                // UPDATE_CONVERT_SPOTS), channel, descreening, layout, open color filter, paper
                // tint (via UPDATE_TEST_CHARTS) and white image channel.
                case UpdateGroup.UPDATE_VALIDATE_BURN_CONDITIONS:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_STRIP_DELETED));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_RIPPROPERTIES));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_GROUP_COLOR_INPUT));

                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_CONVERT_SPOTS));
                    // When no owning job can be reached from the element, GetChannelValidator
                    // returns null, and that null is what gets added here.
                    lstValidators.Add(GetChannelValidator(additionalItem, _iSystem.SpotSetTool, _iSystem.SystemPools.SpotDb3Connector, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults, _iSystem.ProductInfo, _channelValidator));

                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_CHANNEL_DESCREENING));
                    // Each request for UPDATE_LAYOUT builds a new LayoutValidator from the units,
                    // the printer pool and the MaxImagesInJob default.
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_LAYOUT));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_OPEN_COLORFILTER));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_TEST_CHARTS));

                    // Adds a fresh white-image context validator; its RootJob is set only when the
                    // element itself is a job.
                    CreateAndAddWhiteImageChannelValidator(additionalItem, lstValidators);

                    break;
                // For UPDATE_CHANNEL_UPDATE_OBJECT, GetValidator returned null, so the spot color
                // DB and channel validators below are the only group-specific checks.
                case UpdateGroup.UPDATE_CHANNEL_UPDATE_OBJECT:
                case UpdateGroup.UPDATE_SPOTCOLORSDB_INPUT:
                    // The spot color DB validator is built from the installation path, which is
                    // read from the system database at this call.
                    lstValidators.Add(new JobSpotColorDBValidator(_iSystem.SystemDB.GetInstalationPath()));
                    lstValidators.Add(GetChannelValidator(additionalItem, _iSystem.SpotSetTool, _iSystem.SystemPools.SpotDb3Connector, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults, _iSystem.ProductInfo, _channelValidator));
                    break;

                // The first entry depends on the group: a new layout validator for the audit trail
                // and PDF groups, and the cached image file validator for thumbnails.
                case UpdateGroup.UPDATE_AUDITTRAIL_INPUT_PROOFLAYERS:
                case UpdateGroup.UPDATE_THUMBNAILS_INPUT_PROOFLAYERS:
                case UpdateGroup.UPDATE_PDF_INPUT_PROOFLAYERS:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_STRIP_DELETED));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_LAYOUT));

                    // Only the audit trail and PDF proof-layer groups also re-check color
                    // conversion and channels. Requesting color conversion re-points the shared
                    // Path1 color validator to UPDATE_COLOR_CONVERSION_INPUT and this element.
                    if (group == UpdateGroup.UPDATE_AUDITTRAIL_INPUT_PROOFLAYERS || group == UpdateGroup.UPDATE_PDF_INPUT_PROOFLAYERS)
                    {
                        lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_COLOR_CONVERSION_INPUT));
                        lstValidators.Add(GetChannelValidator(additionalItem, _iSystem.SpotSetTool, _iSystem.SystemPools.SpotDb3Connector, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults, _iSystem.ProductInfo, _channelValidator));
                    }

                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_OPEN_COLORFILTER));
                    CreateAndAddWhiteImageChannelValidator(additionalItem, lstValidators);
                    break;
                // After the Path1 color validator come spot color DB, channel, white image
                // channel, and a LayerJobValidator whose CurrentUpdateGroup is
                // UPDATE_COLOR_CONVERSION_INPUT.
                case UpdateGroup.UPDATE_COLOR_CONVERSION_INPUT:
                    lstValidators.Add(new JobSpotColorDBValidator(_iSystem.SystemDB.GetInstalationPath()));
                    lstValidators.Add(GetChannelValidator(additionalItem, _iSystem.SpotSetTool, _iSystem.SystemPools.SpotDb3Connector, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults, _iSystem.ProductInfo, _channelValidator));
                    CreateAndAddWhiteImageChannelValidator(additionalItem, lstValidators);
                    CreateAndAddLayerJobValidator(additionalItem, group, lstValidators);
                    break;
                // The first entry is the channel validator (GetValidator's mapping for
                // UPDATE_EMULATIONPROFILE). This adds the Path2 color validator with its image
                // channel check, then a cut job validator.
                case UpdateGroup.UPDATE_EMULATIONPROFILE:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_VALIDATE_BURN_CONDITIONS));
                    CreateAndAddCutJobValidator(additionalItem, lstValidators);
                    break;

                // The first entry is the white-image context validator; the burn conditions and
                // channel checks follow it.
                case UpdateGroup.UPDATE_INPUT_WHITEIMAGECHANNEL_INPUT:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_VALIDATE_BURN_CONDITIONS));
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_EMULATIONPROFILE));
                    break;
                // After the cached RIP properties validator, adds the channel validator via
                // UPDATE_EMULATIONPROFILE and a cut job validator.
                case UpdateGroup.UPDATE_RIPPROPERTIES:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_EMULATIONPROFILE));
                    CreateAndAddCutJobValidator(additionalItem, lstValidators);
                    break;

                case UpdateGroup.UPDATE_INVALIDATE:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_INVALIDATE));
                    break;
                // Adds the label common validator after the layout validator that GetValidator
                // returns for this group.
                case UpdateGroup.UPDATE_LABEL_SPECIFIC_INPUT:
                    lstValidators.Add(new LabelCommonValidator());
                    break;
                // Strip insertions and deletions also re-check the open color filter, using the
                // cached instance re-pointed at this element.
                case UpdateGroup.UPDATE_STRIP_INSERTED:
                case UpdateGroup.UPDATE_STRIP_DELETED:
                    lstValidators.Add(GetValidator(additionalItem, UpdateGroup.UPDATE_OPEN_COLORFILTER));
                    break;
                // Any other group gets only its own validator plus the two shared validators
                // appended below.
                default:
                    break;
            }

            // Name changes and plain audit trail input skip strip channel validation. Every other
            // group gets it, including groups that have no validator of their own.
            if (UpdateGroup.UPDATE_NAMES != group && UpdateGroup.UPDATE_AUDITTRAIL_INPUT != group)
            {
                // Shares _stripChannelValidator with GetValidator's
                // UPDATE_STRIPS_INPUT_PROOFLAYERS case: it is created once, then re-pointed at
                // each new root.
                if (this._stripChannelValidator == null)
                {
                    this._stripChannelValidator = StripChannelValidator.Create(additionalItem);
                }
                else
                {
                    this._stripChannelValidator.RootElement = additionalItem;
                }

                lstValidators.Add(_stripChannelValidator);
            }

            // Appended for every group. It is the same instance GetValidator returns for
            // UPDATE_GROUP_COLOR_INPUT, UPDATE_PRINTINGCONDITIONS_TICKET_INPUT,
            // UPDATE_INPUT_LAYOUTEDITOR and UPDATE_STRIP_INSERTED.
            if (_imageAddOnsValidator == null)
            {
                _imageAddOnsValidator = ImageAddOnsValidator.Create(additionalItem, _iSystem.SystemPools.StripPool,
                    _iSystem.SystemPools.PaperPool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.StdPool,
                    _iSystem.SystemPools.MeasurementDevicePool, _iSystem.ProductInfo);
            }
            else
            {
                // On reuse only the root changes; the pools and product info given at first
                // creation stay.
                _imageAddOnsValidator.RootElement = additionalItem;
            }

            lstValidators.Add(_imageAddOnsValidator);

            // The returned list is new, but the cached validators in it stay owned by this
            // factory, and later calls re-point them.
            return lstValidators;
        }

        /// <summary>
        /// Builds a fresh LayerJobValidator from the ink, printer type and printer pools and the
        /// CaliContainers, and appends it. The setup matches GetLayerJobValidator.
        /// </summary>
        private void CreateAndAddLayerJobValidator(IJobElement additionalItem, UpdateGroup group, List<IValidator<IJobElement>> validators)
        {
            LayerJobValidator lVal = LayerJobValidator.Create(_iSystem.SystemPools.InkPool, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.CaliContainers);
            // RootJob becomes null when the element is not an IJob, because the as-cast yields
            // null instead of throwing.
            lVal.RootJob = additionalItem as IJob;
            lVal.CurrentUpdateGroup = group;
            validators.Add(lVal);
        }

        /// <summary>
        /// Appends the cut job validator built by GetCutJobValidator, but only when that call
        /// returns non-null.
        /// </summary>
        private void CreateAndAddCutJobValidator(IJobElement additionalItem, List<IValidator<IJobElement>> validators)
        {
            IValidator<IJobElement> cutJobValidator = null;
            cutJobValidator = GetCutJobValidator(additionalItem, _iSystem.SystemPools.PrinterPool, _iSystem.ProductInfo);
            if (cutJobValidator != null)
            {
                validators.Add(cutJobValidator);
            }
        }

        /// <summary>
        /// Appends the white-image context validator from GetWhiteImageChannelContextValidator, but
        /// only when it is non-null.
        /// </summary>
        private void CreateAndAddWhiteImageChannelValidator(IJobElement additionalItem, List<IValidator<IJobElement>> validators)
        {
            IValidator<IJobElement> whiteImageChannelContextValidator = null;
            whiteImageChannelContextValidator = GetWhiteImageChannelContextValidator(additionalItem, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool);
            if (null != whiteImageChannelContextValidator)
            {
                validators.Add(whiteImageChannelContextValidator);
            }
        }

        /// <summary>
        /// Builds a new context validator on every call; it is never cached. For a non-job element,
        /// RootJob is left at the validator's own default.
        /// </summary>
        private IValidator<IJobElement> GetWhiteImageChannelContextValidator(IJobElement additionalItem, IPrinterTypePool printerTypePool, IPrinterPool printerPool)
        {
            WhiteImageChannelContextValidator result = new WhiteImageChannelContextValidator();
            if (additionalItem is IJob)
            {
                result.RootJob = additionalItem as IJob;
            }
            result.PrinterTypePool = printerTypePool;
            result.PrinterPool = printerPool;
            return result;
        }

        /// <summary>
        /// Creates the validator through CutJobValidator.Create with the product info, then sets
        /// the root job (for IJob elements only) and the printer pool. Each call gives a new
        /// instance.
        /// </summary>
        private IValidator<IJobElement> GetCutJobValidator(IJobElement additionalItem, IPrinterPool iPrinterPool, IProductInfo productInfo)
        {
            CutJobValidator result = CutJobValidator.Create(productInfo);
            if (additionalItem is IJob)
            {
                result.RootJob = additionalItem as IJob;
            }
            result.PrinterPool = iPrinterPool;
            return result;
        }

        /// <summary>
        /// Maps one update group to at most one validator. Some groups get a new validator per call
        /// (invalidate, complete, layout, layer job, white image, cut job, paper tint, job name,
        /// spot color DB). Others get a cached one, and channel groups get what GetChannelValidator
        /// builds. Groups listed near the end have no validator.
        /// </summary>
        public IValidator<IJobElement> GetValidator(IJobElement additionalItem, UpdateGroup group)
        {
            // Stays null for groups that have no validator and for unknown groups.
            IValidator<IJobElement> validator = null;

            switch (group)
            {
                case UpdateGroup.UPDATE_INVALIDATE:
                    validator = new InvalidateValidator(additionalItem,_iSystem);
                    break;
                case UpdateGroup.UPDATE_COMPLETE:
                    validator = new CompleteValidator(additionalItem,_iSystem);
                    break;
                // Created once from the validation system and returned unchanged on later calls;
                // no element is passed to it.
                case UpdateGroup.UPDATE_BURN_INPUT:
                    if (_jobPrinterValidator == null)
                    {
                        _jobPrinterValidator = new JobPrinterValidator(_iSystem);
                    }
                    validator = _jobPrinterValidator;
                    break;
                case UpdateGroup.UPDATE_THUMBNAILS_INPUT:
                    if (_jobPaperSizeValidator == null)
                    {
                        _jobPaperSizeValidator = new JobPaperSizeValidator(_iSystem);
                    }
                    validator = _jobPaperSizeValidator;
                    break;
                // On reuse, both UpdateGroup and RootElement are overwritten, so every list
                // already holding this instance now validates the latest element.
                case UpdateGroup.UPDATE_COLOR_CONVERSION_INPUT:
                    if (_jobColorValidator == null)
                    {
                        _jobColorValidator = new ColorValidator(additionalItem, _iSystem, group, Validatorgroup.Path1);
                    }
                    else
                    {
                        _jobColorValidator.UpdateGroup = group;
                        _jobColorValidator.RootElement = additionalItem;
                    }
                    validator = _jobColorValidator;
                    break;
                case UpdateGroup.UPDATE_UNSHARPEN:
                    if (_cxfColorValidator == null)
                    {
                        _cxfColorValidator = new CxfColorValidator(additionalItem, _iSystem, Validatorgroup.Path1);
                    }
                    else
                    {
                        _cxfColorValidator.RootElement = additionalItem;
                    }
                    validator = _cxfColorValidator;
                    break;
                // The Path2 color validator. GetValidators reaches it from
                // UPDATE_VALIDATE_BURN_CONDITIONS, UPDATE_EMULATIONPROFILE and
                // UPDATE_INPUT_WHITEIMAGECHANNEL_INPUT.
                case UpdateGroup.UPDATE_VALIDATE_BURN_CONDITIONS:
                    if (_imageColorValidator == null)
                    {
                        _imageColorValidator = new ColorValidator(additionalItem, _iSystem, group, Validatorgroup.Path2);
                    }
                    else
                    {
                        _imageColorValidator.UpdateGroup = group;
                        _imageColorValidator.RootElement = additionalItem;
                    }
                    // A new image channel validator replaces the attached one on every request,
                    // even when the color validator itself is reused. A null from Create is turned
                    // into a NullReferenceException here.
                    IValidator<IJobElement> imageChannelValidator = ImageChannelValidator.Create();
                    if (imageChannelValidator == null)
                    {
                        throw new NullReferenceException();
                    }
                    _imageColorValidator.AdditionalValidator = imageChannelValidator;

                    validator = _imageColorValidator;
                    break;
                // Cached without a root element and reused as is.
                case UpdateGroup.UPDATE_THUMBNAILS_INPUT_PROOFLAYERS:
                    if (_imageFileValidator == null)
                    {
                        _imageFileValidator = new ImageFileValidator();
                    }
                    validator = _imageFileValidator;
                    break;
                // Each of these groups gets a new LayerJobValidator that carries the requesting
                // group as CurrentUpdateGroup.
                case UpdateGroup.UPDATE_LAYOUT_UNLOCK:
                case UpdateGroup.UPDATE_PROOF_STANDARD_INPUT:
                case UpdateGroup.UPDATE_PROOF_STANDARD_INPUT_PROOFLAYERS:
                    validator = GetLayerJobValidator(additionalItem, group);
                    break;
                // Builds a new LayoutValidator per request; MaxImagesInJob from the system
                // defaults is passed as its last argument.
                case UpdateGroup.UPDATE_AUDITTRAIL_INPUT_PROOFLAYERS:
                case UpdateGroup.UPDATE_PDF_INPUT_PROOFLAYERS:
                case UpdateGroup.UPDATE_LAYOUT:
                case UpdateGroup.UPDATE_LAYOUT_IMAGEINSERT_INPUT:
                case UpdateGroup.UPDATE_LAYOUT_IMAGEREMOVE_INPUT:
                    validator = new LayoutValidator(additionalItem, _iSystem.SystemPools.Units, _iSystem.SystemPools.PrinterPool,
                                                    _iSystem.SystemDefaults.MaxImagesInJob);
                    break;
                // Created with the element and the validation system, then only re-pointed at new
                // elements.
                case UpdateGroup.UPDATE_RIPPROPERTIES:
                    if (_ripPropertiesValidator == null)
                    {
                        _ripPropertiesValidator = new RipPropertiesValidator(additionalItem, _iSystem);
                    }
                    else
                    {
                        _ripPropertiesValidator.RootElement = additionalItem;
                    }
                    validator = _ripPropertiesValidator;
                    break;
                case UpdateGroup.UPDATE_CHANNEL_DESCREENING:
                    if (_channelDescreeningValidator == null)
                    {
                        _channelDescreeningValidator = new ChannelDescreeningValidator(_iSystem);
                    }
                    validator = _channelDescreeningValidator;
                    break;
                // Like the Path1 color validator, its UpdateGroup and RootElement are overwritten
                // on reuse. In this switch only UPDATE_BACKUP_PARAMS reaches it, so the group
                // value does not change.
                case UpdateGroup.UPDATE_BACKUP_PARAMS:
                    if (_cleanupBackupParamsValidator == null)
                    {
                        _cleanupBackupParamsValidator = CleanupBackupParamsValidator.Create(additionalItem, _iSystem, group);
                    }
                    else
                    {
                        _cleanupBackupParamsValidator.UpdateGroup = group;
                        _cleanupBackupParamsValidator.RootElement = additionalItem;
                    }
                    validator = _cleanupBackupParamsValidator;
                    break;
                // These three groups share GetChannelValidator, which needs a job reachable from
                // the element and returns null otherwise.
                case UpdateGroup.UPDATE_EMULATIONPROFILE:
                case UpdateGroup.UPDATE_HRVIEW_COMPCHANNEL:
                case UpdateGroup.UPDATE_HRVIEW:
                    // Collect all channel Validators
                    validator = GetChannelValidator(additionalItem, _iSystem.SpotSetTool, _iSystem.SystemPools.SpotDb3Connector, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults, _iSystem.ProductInfo, _channelValidator);

                    break;
                // Three strip-related groups share one cached strips validator, re-pointed at each
                // new element.
                case UpdateGroup.UPDATE_TAKE_OVER_SEPARATIONS_STRIPS_INPUT:
                case UpdateGroup.UPDATE_PREFLIGHT_RELEASE_STRIPS_INPUT:
                case UpdateGroup.UPDATE_STRIP_DELETED:
                    if (_jobStripsValidator == null)
                    {
                        _jobStripsValidator = JobStripsValidator.Create(additionalItem, _iSystem);
                    }
                    else
                    {
                        _jobStripsValidator.RootElement = additionalItem;
                    }
                    validator = _jobStripsValidator;
                    break;
                // These four groups share the image add-ons validator that GetValidators also
                // appends to every list.
                case UpdateGroup.UPDATE_GROUP_COLOR_INPUT:
                case UpdateGroup.UPDATE_PRINTINGCONDITIONS_TICKET_INPUT:
                case UpdateGroup.UPDATE_INPUT_LAYOUTEDITOR:
                case UpdateGroup.UPDATE_STRIP_INSERTED:
                    if (_imageAddOnsValidator == null)
                    {
                        _imageAddOnsValidator = ImageAddOnsValidator.Create(additionalItem, _iSystem.SystemPools.StripPool,
                            _iSystem.SystemPools.PaperPool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.StdPool,
                            _iSystem.SystemPools.MeasurementDevicePool, _iSystem.ProductInfo);
                    }
                    else
                    {
                        _imageAddOnsValidator.RootElement = additionalItem;
                    }
                    validator = _imageAddOnsValidator;
                    break;
                // This is the same instance GetValidators appends for all groups except
                // UPDATE_NAMES and UPDATE_AUDITTRAIL_INPUT.
                case UpdateGroup.UPDATE_STRIPS_INPUT_PROOFLAYERS:
                    if (_stripChannelValidator == null)
                    {
                        _stripChannelValidator = StripChannelValidator.Create(additionalItem);
                    }
                    else
                    {
                        _stripChannelValidator.RootElement = additionalItem;
                    }
                    validator = _stripChannelValidator;
                    break;
                // Cached from the charts repository alone and reused without a root element.
                case UpdateGroup.UPDATE_CONVERT_SPOTS:
                    if (_imageCommonValidator == null)
                    {
                        _imageCommonValidator = ImageCommonValidator.Create(_iSystem.SystemPools.ChartsRepository);
                    }
                    validator = _imageCommonValidator;
                    break;
                // Builds a new context validator per request, as
                // CreateAndAddWhiteImageChannelValidator does, but returns it instead of appending
                // it.
                case UpdateGroup.UPDATE_INPUT_WHITEIMAGECHANNEL_INPUT:
                    validator = GetWhiteImageChannelContextValidator(additionalItem, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool);
                    break;
                // Same layout validator setup as UPDATE_LAYOUT, built new each time.
                case UpdateGroup.UPDATE_STRIP_DIFF_READ_INPUT:
                case UpdateGroup.UPDATE_LABEL_SPECIFIC_INPUT:
                    validator = new LayoutValidator(additionalItem, _iSystem.SystemPools.Units, _iSystem.SystemPools.PrinterPool, _iSystem.SystemDefaults.MaxImagesInJob);
                    break;
                // Builds a new cut job validator; its RootJob is set only for job elements.
                case UpdateGroup.UPDATE_DATA_HUB_DATA:
                    validator = GetCutJobValidator(additionalItem, _iSystem.SystemPools.PrinterPool, _iSystem.ProductInfo);
                    break;
                case UpdateGroup.UPDATE_TEST_CHARTS:
                    validator = new JobPaperTintValidator();
                    break;
                case UpdateGroup.UPDATE_NAMES:
                    validator = new JobNameValidator();
                    break;
                case UpdateGroup.UPDATE_OPEN_COLORFILTER:
                    if (_openColorFilterValidator == null)
                    {
                        _openColorFilterValidator = OpenColorFilterValidator.Create(additionalItem);
                    }
                    else
                    {
                        _openColorFilterValidator.RootElement = additionalItem;
                    }
                    validator = _openColorFilterValidator;
                    break;
                // Reads the installation path from the system database on each request.
                case UpdateGroup.UPDATE_SPOTCOLORSDB_INPUT:
                    validator = new JobSpotColorDBValidator(_iSystem.SystemDB.GetInstalationPath());
                    break;
                // The groups listed here are known but have no job validator, so they return null
                // without a trace message. Only values missing from every case reach default.
                case UpdateGroup.UPDATE_NONE:
                case UpdateGroup.UPDATE_PRINTER:
                case UpdateGroup.UPDATE_PAPER:
                case UpdateGroup.UPDATE_AUDITTRAIL_INPUT:
                case UpdateGroup.UPDATE_CHANNEL_UPDATE_OBJECT:
                case UpdateGroup.UPDATE_THUMBNAIL_INPUT:
                case UpdateGroup.UPDATE_PDF_INPUT:
                case UpdateGroup.UPDATE_INPUT_COLORPROCESS:
                case UpdateGroup.UPDATE_CALIBRATE_COLORPROCESS_INPUT_PROOFLAYERS:
                case UpdateGroup.UPDATE_IMAGE_COLOR:
                case UpdateGroup.UPDATE_BURN_INPUT_FROM_UPS:
                case UpdateGroup.UPDATE_EXECUTECONSTRUCTJOB_INPUT:
                case UpdateGroup.UPDATE_LAYOUT_ROTATE:
                case UpdateGroup.UPDATE_LAYOUT_CHANGEROLL:
                case UpdateGroup.UPDATE_PROOF_STANDARD_UCR:
                case UpdateGroup.UPDATE_PROOF_STANDARD:
                case UpdateGroup.UPDATE_ADD_REMOVE_COLORANTS:
                case UpdateGroup.UPDATE_GROUP_COLOR:
                case UpdateGroup.UPDATE_NAME:
                case UpdateGroup.UPDATE_PRINTINGCONDITIONS_TICKET:
                case UpdateGroup.UPDATE_LAYOUTEDITOR:
                case UpdateGroup.UPDATE_LABEL_TAKEOVER_TARGET:
                case UpdateGroup.UPDATE_ICC_PROFILE_TYPE:
                case UpdateGroup.UPDATE_COLORPROOF:
                case UpdateGroup.UPDATE_COLORSPLITS:
                case UpdateGroup.UPDATE_TIFFPROOF:
                case UpdateGroup.UPDATE_TIFFPROOF_PROOFLAYERS:
                case UpdateGroup.UPDATE_RECALCULATE_UCR_FOR_PROCESS_CHANNEL:
                case UpdateGroup.UPDATE_CLOSE_LAYOUTEDITOR:
                case UpdateGroup.UPDATE_SPLIT_JOB:
                case UpdateGroup.UPDATE_FLATTEN_CMYK:
                case UpdateGroup.UPDATE_PATCH_EXTRACTION_INPUT:
                case UpdateGroup.UPDATE_PATCH_NAME_INPUT:
                case UpdateGroup.UPDATE_CMYK_HOSTED_INPUT:
                case UpdateGroup.UPDATE_CMYK_CTP_INPUT:
                case UpdateGroup.UPDATE_SPOT_HOSTED_INPUT:
                case UpdateGroup.UPDATE_BASIC_VALUES_INPUT:
                case UpdateGroup.UPDATE_ADMIN_VALUES_INPUT:
                case UpdateGroup.UPDATE_NOTIFICATION_INPUT:
                case UpdateGroup.UPDATE_LICENSE_INPUT:
                case UpdateGroup.UPDATE_COLOR_VALUES_INPUT:
                case UpdateGroup.UPDATE_SEPARATION_VALUES_INPUT:
                case UpdateGroup.UPDATE_3D_LUT_INPUT:
                case UpdateGroup.GENERATE_RIP_DATA_TIFF:
                case UpdateGroup.GENERATE_RIP_DATA_PDF:
                case UpdateGroup.UPDATE_PRIORITY:
                case UpdateGroup.UPDATE_COPIES:
                case UpdateGroup.UPDATE_STATUS:
                case UpdateGroup.UPDATE_COMMENT:
                case UpdateGroup.UPDATE_HOTFOLDER:
                case UpdateGroup.UPDATE_VERIFICATION:
                case UpdateGroup.UPDATE_MEASUREMENT_INPUT:
                case UpdateGroup.UPDATE_OUTPUT_PROFILE:
                case UpdateGroup.UPDATE_MARGINS:
                case UpdateGroup.UPDATE_CROPMARKS:
                case UpdateGroup.UPDATE_PREVIEW:
                case UpdateGroup.UPDATE_ARCHIVE:
                case UpdateGroup.UPDATE_SCHEDULE:
                case UpdateGroup.UPDATE_JOB_INFO:
                case UpdateGroup.UPDATE_MEDIA_WIDTH:
                case UpdateGroup.UPDATE_RIP_SETTINGS:
                    break;
                default:
                    // Logs the runtime type name, the method name and the group, for example
                    // "QUARORIO.CP.Validation.JobValidatorFactory: GetValidator: Unknown
                    // UpdateGroup: X" for this class and a group printed as X.
                    Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "GetValidator", "Unknown UpdateGroup: " + group.ToString()));
                    break;
            }

            return validator;
        }

        /// <summary>
        /// Keys job elements by their ID; a null item gives Guid.Empty instead of throwing.
        /// </summary>
        public Guid GetUniqueID(IJobElement item)
        {
            if (item == null)
                return Guid.Empty;

            return item.ID;
        }

        /// <summary>
        /// Overload without a group; it always returns a new CompleteValidator for the element.
        /// </summary>
        public IValidator<IJobElement> GetValidator(IJobElement additionalItem)
        {
            return new CompleteValidator(additionalItem, _iSystem);
        }

        /// <summary>
        /// Static helper that uses the single-argument LayoutValidator constructor, without units,
        /// printer pool or image count.
        /// </summary>
        public static IValidator<IJobElement> GetLayoutValidator(IJobElement additionalItem)
        {
            return new LayoutValidator(additionalItem);
        }

        public static IValidator<IJobElement> GetLayoutValidator(IJobElement additionalItem, IUnitPool unitPool, IPrinterPool printerPool, int maxImagesInJob)
        {
            return new LayoutValidator(additionalItem, unitPool, printerPool, maxImagesInJob);
        }

        /// <summary>
        /// Returns a new image channel validator from ImageChannelValidator.Create, not attached to
        /// any color validator.
        /// </summary>
        public static IValidator<IJobElement> GetImageChannelValidator()
        {
            return ImageChannelValidator.Create();
        }

        /// <summary>
        /// Returns a ChannelValidator set up from the job that owns the element. It takes the job's
        /// spot set items (copied into a new list), printer, color process and paper tint
        /// simulation, plus the job itself as layer-jobs accessor and its read-only child list. A
        /// null element, or one with no job above it, is traced and gives null.
        /// </summary>
        public static IValidator<IJobElement> GetChannelValidator(IJobElement additionalItem, ISpotSetTool SpotSetTool, IDb3Connector SpotDb3Connector, IPrinterTypePool PrinterTypePool, IPrinterPool PrinterPool, ICPSystemDefaults SystemDefaults, IProductInfo ProductInfo, IValidator<IJobElement> channelValidator)
        {
            // Only a non-null element that is neither job nor frame is logged here, and the search
            // for a parent job still runs. A null element skips this message and ends at the job
            // lookup below.
            if (!(additionalItem is IJob) && !(additionalItem is IFrame) && additionalItem != null)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", "ValidatorFactory", "GetChannelValidator", "ValidatorFactory: additional item is neither Job nor Frame - " + additionalItem.ToString() + " - unable to create channel Validator"));
            }

            // Walks proxy parents, so a frame or other nested element resolves to the job above
            // it.
            IJob job = GetJobFromElement(additionalItem);

            if (job == null)
            {
                Trace.WriteLine("Wrong element from proxy");
                if (additionalItem != null)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}", "ValidatorFactory", "GetChannelValidator", "ValidatorFactory: unable to create channel Validator with " + additionalItem.ToString()));
                }
                return null;
            }

            // With no existing validator a new one is created; otherwise the given instance is
            // updated in place. That requires it to be a ChannelValidator, because a failed
            // as-cast gives null and setting a property on null throws NullReferenceException.
            if (channelValidator == null)
            {
                channelValidator = ChannelValidator.Create(new List<ISpotSetItem>(job.SpotSetItems), job.Printer, job.ColorProcess, job.PaperTintSimulation, SpotSetTool, SpotDb3Connector, PrinterTypePool, PrinterPool, SystemDefaults, ProductInfo);
            }
            else
            {
                (channelValidator as ChannelValidator).SpotSetItems = new List<ISpotSetItem>(job.SpotSetItems);
                (channelValidator as ChannelValidator).Printer = job.Printer;
                (channelValidator as ChannelValidator).ColorProcessCalibration = job.ColorProcess;
                (channelValidator as ChannelValidator).PaperTintSimulation = job.PaperTintSimulation;
            }

            (channelValidator as ChannelValidator).LayerJobsAccessor = job;

            (channelValidator as ChannelValidator).RelatedJobElements = job.ReadOnlyChildsList;

            // Both paths end with LayerJobsAccessor and RelatedJobElements pointing at the current
            // job, so a reused instance does not keep the previous job's children.
            return channelValidator;
        }

        /// <summary>
        /// Passes its arguments straight to the JobProofJobticketValuesValidator constructor.
        /// Unlike the instance methods, it takes its caches, pools and database access as arguments
        /// rather than from _iSystem.
        /// </summary>
        public static IValidator<IJobElement> GetJobProofJobticketValuesValidator(IEntityCache<IWorkflow> workflowCache, IPrinterPool printerPool, IStandardPool standardPool, ISpotColorPool spotColorPool, IRemoteSitePool remoteSitePool, IDbCommon dbCommon, IProductInfo productInfo, IDBEntities dbEntites)
        {
            return new JobProofJobticketValuesValidator(workflowCache, printerPool, standardPool, spotColorPool, remoteSitePool, dbCommon, productInfo, dbEntites);
        }

        /// <summary>
        /// Returns a new open color filter validator from its constructor each time, separate from
        /// the cached instance that GetValidator hands out.
        /// </summary>
        public static IValidator<IJobElement> GetOpenColorFilterValidatorValidator(IJobElement rootElement)
        {
            return new OpenColorFilterValidator(rootElement);
        }
        /// <summary>
        /// Builds a fresh LayerJobValidator per call and stores the requesting group as
        /// CurrentUpdateGroup; RootJob is null for non-job elements.
        /// </summary>
        private LayerJobValidator GetLayerJobValidator(IJobElement additionalItem, UpdateGroup group)
        {
            LayerJobValidator layerJobValidator = LayerJobValidator.Create(_iSystem.SystemPools.InkPool, _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.CaliContainers);
            layerJobValidator.RootJob = additionalItem as IJob;
            layerJobValidator.CurrentUpdateGroup = group;
            return layerJobValidator;
        }

        /// <summary>
        /// Recursive walk: returns the element if it is a job; otherwise it asks
        /// ProxyUtil.ExtractParent for the parent and repeats, and a null parent ends the walk with
        /// null. Example: a frame whose parent is a job returns that job after one step, and a
        /// frame whose grandparent is the job takes two steps.
        /// </summary>
        private static IJob GetJobFromElement(object obj)
        {
            if (obj == null)
                return null;

            if (obj is IJob)
                return obj as IJob;

            object parent = ProxyUtil.ExtractParent(obj);

            // Checked here so that a direct job parent is returned without another recursive call.
            if (parent is IJob)
                return parent as IJob;

            return GetJobFromElement(parent);
        }
    }
}
