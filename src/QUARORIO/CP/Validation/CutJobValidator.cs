/*
 * Checks whether a job's cut channels can be used, and reports channels marked for cutting that
 * come from process colors. RootJob and PrinterPool must be set before Validate; without them only
 * an empty result is added. Validate adds one result and first checks side jobs with the
 * SideChannel purpose against the cut license and the printer model's cut support. If no side job
 * message was added, it scans framed images for Cut channels under the same conditions.
 * ValidateProcessChannelAsCutEnabled then adds a second result with Error entries for cut-enabled
 * channels backed by a process color.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BasicTools.Logging;

using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;


using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Validator;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.UIErrorUpdater;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Error item that defaults to the target channels grid group, Error rank and priority 1;
    /// callers here overwrite Rank and Description after constructing it.
    /// </summary>
    [Serializable]
    class CutJobError<T> : ErrorBase<T>
             where T : Caching.Interfaces.IElement
    {
        public CutJobError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.TARGET_CHANNELS_CHANNELS_GRID;
            _msgRank = MsgRank.Error;
            _description = "internal message: cut job error";
            _priority = 1;
            _item = item;
        }
    }

    class CutJobValidator : IValidator<IJobElement>
    {
        private IJob _rootJob;
        private IPrinterPool _printerPool;
        private IProductInfo _productInfo;
        /// <summary>
        /// Created once per validator instance and reused for every Validate call.
        /// </summary>
        private readonly IJobTreeAccessor _jobTreeAccess = JobTreeAccessorFactory.CreateJobTreeAccessor();

        /// <summary>
        /// Private so instances come only from Create, which sets the product info used for license
        /// checks.
        /// </summary>
        private CutJobValidator () { }

        public static CutJobValidator Create(IProductInfo licenceChecker)
        {
            return new CutJobValidator
            {
                _productInfo = licenceChecker
            };
        }

        #region IValidator<IJobElement> Members

        /// <summary>
        /// Returns an error result on a null element without adding anything to valResults.
        /// Otherwise the result entry is added before any check, so callers always receive it,
        /// possibly with no errors. The returned value is the outcome of GetSideJobs, and the
        /// checks below run whatever that outcome is.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {

            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IValidatorResult<IJobElement> valResult = new ValidationResult<IJobElement>(jobElement, UpdateGroup.LAYERS_LIST_HEADER);
            valResults.Add(valResult);

            if (_rootJob != null && _printerPool != null)
            {
                IList<ISideJob> localSideJobs = new List<ISideJob>();
                result = _jobTreeAccess.GetSideJobs(_rootJob, ref localSideJobs);

                // The printer is looked up by the root job's Printer, and its model decides cut
                // support for every check below.
                var  th = _printerPool.GetPrinter(_rootJob.Printer);
                bool printerModelSupportsCutChannel = th.Model.CutSupported;
                

                //SideJobs
                foreach (ISideJob sideJob in localSideJobs)
                {
                    // Only SideChannel side jobs are checked. The license is tested first, so a
                    // missing license is reported rather than missing printer support, and either
                    // break stops the loop: at most one side job message is added.
                    if (sideJob.Purpose == PrintJobPurpose.SideChannel)
                    {
                        if (!_productInfo.IsLicenseAvailable(Licenses.HD_CUTCHANNEL))
                        {
                            var err = new CutJobError<IJobElement>(sideJob);
                            err.Rank = MsgRank.Info;
                            err.Description = Localized.Resources.Properties.Resources.InfoMsg_CutChannel_NoCutLicense;
                            valResult.errors.Add(err);

                            break;
                        }
                        if (!printerModelSupportsCutChannel)
                        {
                            var err = new CutJobError<IJobElement>(sideJob);
                            err.Rank = MsgRank.Info;
                            err.Description = Localized.Resources.Properties.Resources.InfoMsg_CutChannel_PrinterWithNoCut;
                            valResult.errors.Add(err);

                            break;
                        }
                    }
                }

                //Individual channels
                if (valResult.errors.Count == 0)
                {
                    // Runs when the license is missing or the printer cannot cut. Example: license
                    // present but printer without cut support, and a frame image with a Cut
                    // channel, gives one Info message.
                    if ((!_productInfo.IsLicenseAvailable(Licenses.HD_CUTCHANNEL)) ||
                        (!printerModelSupportsCutChannel))
                    {
                        foreach(IJobElement child in _rootJob.ReadOnlyChildsList)
                        {
                            bool foundWarning = false;
                            // Only direct IFrame children of the root job and their direct IImage
                            // parts are inspected. The first matching channel ends all three
                            // loops, so at most one message is added.
                            if (child is IFrame) 
                            { 
                                foreach(IJobElement part in (child as IChilds).ReadOnlyChildsList)
                                {
                                    if (part is IImage && part.Channels != null)
                                    {
                                        foreach (IChannel chan in (part as IImage).Channels)
                                        {
                                            if (chan.ColorDefinition != null && chan.ColorDefinition.ChannelColor == ChannelType.Cut)
                                            {
                                                // The message is attached to the frame, not to the
                                                // image holding the cut channel.
                                                var err = new CutJobError<IJobElement>(child);
                                                err.Rank = MsgRank.Info;
                                                err.Description = Localized.Resources.Properties.Resources.InfoMsg_CutChannel_PrinterWithNoCut;
                                                valResult.errors.Add(err);

                                                foundWarning = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (foundWarning)
                                        break;
                                }
                            }

                            if (foundWarning)
                                break;
                        }
                    }
                }


                //Check PROCESS CHANNEL that is a cut layer, should be an error
                ValidateProcessChannelAsCutEnabled(jobElement, ref valResults);

            }

            return result;
        }



        /// <summary>
        /// Adds its own result entry, separate from the one in Validate. For each frame image,
        /// every channel with an ICutColorDefinition is matched to a source file entry by
        /// case-insensitive name. The match is skipped when the channel's own color is a process
        /// color. Example: a cut-enabled channel whose ChannelColor is CYAN never finds a file, so
        /// it yields an Error.
        /// </summary>
        private void ValidateProcessChannelAsCutEnabled(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IValidatorResult<IJobElement> valResult = new ValidationResult<IJobElement>(jobElement, UpdateGroup.LAYERS_LIST_HEADER);
            valResults.Add(valResult);


            foreach (IJobElement child in _rootJob.ReadOnlyChildsList)
            {
                bool foundProcessChannelAsCut = false;
                if (child is IFrame)
                {
                    foreach (IJobElement part in (child as IChilds).ReadOnlyChildsList)
                    {
                        if (part is IImage && part.Channels != null)
                        {
                            
                            var image = (part as IImage);

                            foreach (IChannel channel in image.Channels)
                            {
                                if(channel.ColorDefinition is ICutColorDefinition cutColorDef)
                                    {
                                        var file = image.SourceImageDescription.FileInfoList.FirstOrDefault( f => f.ColorName.Equals(channel.ChannelName,StringComparison.InvariantCultureIgnoreCase) && !IsProcessColor(channel.ColorDefinition.ChannelColor));

                                        // A missing file, or a file whose type is a process color,
                                        // marks a cut-enabled channel as a process channel used
                                        // for cutting.
                                        if (cutColorDef.CutEnabled)
                                        {
                                            if(file == null || IsProcessColor(file.ChannelType))
                                            {
                                                var err = new CutJobError<IJobElement>(child);
                                                err.Rank = MsgRank.Error;
                                                err.Description = Localized.Resources.Properties.Resources.ErrMsg_CutChannel_ProcessChannelAsCut;
                                                valResult.errors.Add(err);

                                                foundProcessChannelAsCut = true;
                                                // Leaves only the channel loop. The flag below then
                                                // ends the part loop, but the frame loop goes on, so
                                                // each frame can add at most one error.
                                                break;
                                            }
                                        }

                                    }

                            }
                        }

                        if (foundProcessChannelAsCut)
                            break;
                    }
                }
            }



        }

        /// <summary>
        /// True only for the four process colors CYAN, MAGENTA, YELLOW and BLACK; Cut and every
        /// other channel type give false.
        /// </summary>
        private bool IsProcessColor(ChannelType channelType) => channelType == ChannelType.BLACK || channelType == ChannelType.CYAN || channelType == ChannelType.YELLOW || channelType == ChannelType.MAGENTA;

        public Validatorgroup Group
        {
            get { return Validatorgroup.AfterConvert; }
        }
        #endregion

        /// <summary>
        /// Represents the job that should be validated.
        /// </summary>
        internal IJob RootJob
        {
            // Must be set before Validate. While it is null, both the cut checks and the process
            // channel check are skipped.
            set { _rootJob = value; }
        }

        /// <summary>
        /// Represents the pool with all installed printers
        /// </summary>
        internal IPrinterPool PrinterPool
        {
            set { _printerPool = value; }
        }
    }
}
