/*
 * Walks a job element tree to apply a set of reference channels to the image channels that share
 * their IDs. Create chooses the open-color subclass when ChannelsManager reports an open color
 * context, and otherwise this class wired to the system pools. Start dispatches through
 * VisitChildPattern. VisitJob collects root images and reads the gamut file from the printer's
 * first calibration, then visits the children. Afterwards it copies the collected image background
 * channels onto plate job strips and gives the copies new IDs. VisitImage pairs a reference
 * channel with an image channel and classifies the transition between their kinds. It then copies
 * the definition, looking spot colors up in licensed spot sets, and records the print-order change
 * callers read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CacheStructure.JobManagers;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Controllers.Channels
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    internal class ChannelsRedefinitionVisitor: IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Holds the value from the last image that had a matching channel pair; images whose
        /// transition has no case in VisitImage's switch leave it at its previous value.
        /// </summary>
        private PrintOrderChangeRequest _requiredPrintOrderMovementAfterRedefinition;
        /// <summary>
        /// Transition of the last image with a matching channel pair, read through TransitionType
        /// after the walk.
        /// </summary>
        private ChannelTransitionRequest _transitionType;
        /// <summary>
        /// Reference channels matched by ID against each image's channels and background channels;
        /// they are the source side of every copy.
        /// </summary>
        private IList<IChannel> _referenceChannels;
        internal IJobElement _startNodeJobElement;
        /// <summary>
        /// Assigned only when VisitJob finds a printer calibration, so otherwise it keeps its
        /// earlier value. It is passed to the spot color search.
        /// </summary>
        private string _calibrationGamutFile = string.Empty;

        /// <summary>
        /// Images that sit directly under a frame, gathered at the start of each VisitJob.
        /// VisitJobStrip picks plate references from this list.
        /// </summary>
        private List<IImage> _rootImages = new List<IImage>();
        /// <summary>
        /// Pairs a root image's background channels with the job strip background channels that must
        /// be made identical to them once the job is visited; one image may feed several job strips.
        /// </summary>
        private IList<KeyValuePair<IBackgroundChannels, IBackgroundChannels>> _imageToJobStripBgChannelCollection = new List<KeyValuePair<IBackgroundChannels, IBackgroundChannels>>();

        private ISpotSetTool _spotSetTool;
        private IDb3Connector _spotColorPool;
        private IPrinterCalibrationPool _printerCalibrationPool;
        internal ICaliContainerPool _caliContainerPool;
        private IStripPool _stripPool;
        private IProductInfo _productInfo;
        /// <summary>
        /// Spot sets of the image being visited, set at the start of VisitImage and read by
        /// FillDestFromSrc to prepare the spot search.
        /// </summary>
        private IEnumerable<ISpotSetItem> _currentImageSpotSets;
        /// <summary>
        /// Frame whose children are being visited, null outside VisitFrame; CompleteSpotStrip hands
        /// it to ImageAddOnHelper.
        /// </summary>
        protected IFrame _currentFrame;
       
        /// <summary>
        /// Instantiating with this method must always work, but the visitor will that the instantiating context defines redefined spotcolors (open color context)
        /// or virtual spotcolors (closed color context, classic visitor)
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="startNodeJobElement"></param>
        /// <param name="cpSystem"></param>
        /// <returns></returns>
        internal static ChannelsRedefinitionVisitor Create(IList<IChannel> channels, IJobElement startNodeJobElement, ICPSystem cpSystem)
        {
            // The open-color subclass takes the cpSystem itself; the classic visitor takes the
            // individual pools and tools drawn from it.
            if (ChannelsManager.IsOpenColorContext(startNodeJobElement, channels, false))
            {
                return new OpenColorChannelsRedefinitionVisitor(channels, startNodeJobElement, cpSystem);
            }

            return new ChannelsRedefinitionVisitor(channels, startNodeJobElement, cpSystem.SpotSetTool, cpSystem.SystemPools.SpotDb3Connector, cpSystem.SystemPools.PrinterCalibrationPool, cpSystem.SystemPools.CaliContainers, cpSystem.SystemPools.StripPool, cpSystem.ProductInfo);
        }

        protected ChannelsRedefinitionVisitor(IList<IChannel> channels, IJobElement startNodeJobElement, ISpotSetTool spotSetTool, IDb3Connector spotColorPool, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IStripPool stripPool, IProductInfo productInfo)
        {
            _referenceChannels = channels;
            _startNodeJobElement = startNodeJobElement;
            _spotSetTool = spotSetTool;
            _spotColorPool = spotColorPool;
            _printerCalibrationPool = printerCalibrationPool;
            _caliContainerPool = caliContainerPool;
            _productInfo = productInfo;
            _stripPool = stripPool;
        }

        private ChannelsRedefinitionVisitor()
        {
        }

        public PrintOrderChangeRequest RequiredPrintOrderMovementAfterRedefinition
        {
            get { return _requiredPrintOrderMovementAfterRedefinition; }
        }

        public ChannelTransitionRequest TransitionType
        {
            get { return _transitionType; }
        }

        public IQuarorioResult Start(IJobElement jobElement)
        {
            // The trace is written only when the general trace switch is exactly at Info level.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");

            // A null start element visits nothing and still reports success.
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            return VisitChildPattern.VisitChild(this, jobElement);
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return IterateChilds(jobRoot);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            // The pair list and the root images are cleared per job, so strips of one job never
            // receive background channels from another job's images.
            _imageToJobStripBgChannelCollection.Clear();
            _rootImages.Clear();

            // Find the root images of this job in the selection tree. 
            FindRootImages(job, ref _rootImages);

            // The gamut file can be read only when both the printer calibration pool and the cali
            // container pool are available.
            if (_printerCalibrationPool != null && _caliContainerPool != null)
            {
                var currentPrinterCalibs = new QUARORIO.CP.Printer.PrinterCaliColection();
                if (_printerCalibrationPool.GetPrinterCaliForPrinter(job.Printer, out currentPrinterCalibs).Succeeded)
                {
                    if (currentPrinterCalibs != null && currentPrinterCalibs.Count > 0)
                    {
                        // Only the first calibration returned for the printer is used.
                        var printerCali = currentPrinterCalibs[0];
                        if (printerCali == null)
                        {
                            return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("printerCali"));
                        }
                        
                        // The same CaliContainerDetail key selects the container and then indexes
                        // that container's DetailList.
                        var detail = _caliContainerPool.GetCaliContainerDetail(printerCali.CaliContainerDetail).DetailList[printerCali.CaliContainerDetail];
                        _calibrationGamutFile = detail.GamutFile;
                    }
                }
            }
           
            // Children are visited before the background copy, because VisitJobStrip fills
            // _imageToJobStripBgChannelCollection during this walk.
            var result = IterateChilds(job);

            QUARORIO.Interfaces.QuarorioResult.IQuarorioResult getResult = null;
            // Copying stops at the first pair that fails. Only such a failure replaces the
            // child-visit result; with no pairs, getResult stays null and the result is unchanged.
            foreach (KeyValuePair<IBackgroundChannels, IBackgroundChannels> pair in this._imageToJobStripBgChannelCollection)
            {
                // set Job Strip backgroundchannels identically to image
                getResult = pair.Value.SetBackgroundChannelsFromSource(pair.Key);
                if (!getResult.Succeeded)
                {
                    break;
                }

                // assign new ids
                if (pair.Value.Channels != null)
                {
                    foreach (IChannel channel in pair.Value.Channels)
                    {                   
                        // The copies get new IDs so they do not carry the IDs of the image
                        // background channels, which ExtractSrcAndDestChannel matches on.
                        channel.ID = Guid.NewGuid();
                    }
                }
            }

            if (getResult != null && !getResult.Succeeded)
            {
                result = QuarorioResultFactory.GetResult(getResult);
            }

            return result;
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            // The frame is known only while its own children are visited and is cleared
            // afterwards.
            _currentFrame = frame;
            IQuarorioResult result = IterateChilds(frame);
            _currentFrame = null;
            return result;
        }

        public virtual IQuarorioResult VisitImage(ImageDef image)
        {
            _currentImageSpotSets = image.SpotSetItems;
           
            // Key is the reference channel (source) and Value is the image's own channel
            // (destination).
            var srcToDest = ExtractSrcAndDestChannel(image);

            // There could be cases where no related channel pair can be found - they should be ignored
            // VisitImage, can not detect which ColorMode the current channels are in, this is only possible through visitChannel...
            if (srcToDest.Key == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // The transition must be computed before FillDestFromSrc. After the copy, the image
            // channel would match the reference and classify as ident.
            _transitionType = ExtractTransitionType(image);
            FillDestFromSrc(srcToDest);

            // For example, spot2process gives Consolidate, spot2whitespot gives Top, and
            // process2cut gives Bottom. ident, unknown and any unlisted transition keep the
            // previous print-order request.
            switch (_transitionType)
            {
                case ChannelTransitionRequest.process2process:
                    _requiredPrintOrderMovementAfterRedefinition = PrintOrderChangeRequest.UpdateForProcesssColor;
                    break;
                case ChannelTransitionRequest.process2spot:
                case ChannelTransitionRequest.process2profilespot:
                case ChannelTransitionRequest.profilespot2profilespot:
                case ChannelTransitionRequest.profilespot2process:
                case ChannelTransitionRequest.profilespot2spot:
                case ChannelTransitionRequest.spot2process:
                case ChannelTransitionRequest.spot2profilespot:
                case ChannelTransitionRequest.whitespot2process:
                case ChannelTransitionRequest.whitespot2profilespot:
                case ChannelTransitionRequest.cut2process:
                case ChannelTransitionRequest.cut2profilespot:                
                    _requiredPrintOrderMovementAfterRedefinition = PrintOrderChangeRequest.Consolidate;
                    break;
                case ChannelTransitionRequest.process2whitespot:
                case ChannelTransitionRequest.profilespot2whitespot:
				case ChannelTransitionRequest.spot2whiteprocess:
                case ChannelTransitionRequest.spot2whitespot:
				case ChannelTransitionRequest.cut2whitespot:
					_requiredPrintOrderMovementAfterRedefinition = PrintOrderChangeRequest.Top;
                    break;
                case ChannelTransitionRequest.process2cut:
                case ChannelTransitionRequest.profilespot2cut:
                    _requiredPrintOrderMovementAfterRedefinition = PrintOrderChangeRequest.Bottom;
                    break;               
            }
           
            _currentImageSpotSets = null;
            
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            CompleteSpotStrip(strip);

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {          
            // Set background channels  
            IBackgroundChannels rootsDest = null;
            // A plate strip with a standard detail ID takes the first root image that has the same
            // ID, and falls back to the first root image. A plate strip without an ID compares
            // whole color processes instead. Non-plate strips add no pair.
            if (jobStrip.TypeOfStrip == StripType.Plate && jobStrip.ColorProcess.StandardDetailID != Guid.Empty)
            {
                IImage rootImageForPlateReference = _rootImages[0];
                foreach (var image in _rootImages)
                {
                    if (image.ColorProcess.StandardDetailID == jobStrip.ColorProcess.StandardDetailID)
                    {
                        rootImageForPlateReference = image;
                        break;
                    }
                }

                rootsDest = rootImageForPlateReference.BackgroundChannels;
            }
            else if (jobStrip.TypeOfStrip == StripType.Plate && jobStrip.ColorProcess.StandardDetailID == Guid.Empty)
            {
                IImage rootImageForPlateReference = _rootImages[0];
                foreach (var image in _rootImages)
                {
                    if (image.ColorProcess.CompareTo(jobStrip.ColorProcess) == 0)
                    {
                        rootImageForPlateReference = image;
                        break;
                    }
                }

                rootsDest = rootImageForPlateReference.BackgroundChannels;
            }

            if (rootsDest != null)
            {
                // Several plate strips of one job may take the background channels of the same image.
                _imageToJobStripBgChannelCollection.Add(new KeyValuePair<IBackgroundChannels, IBackgroundChannels>(rootsDest, jobStrip.BackgroundChannels));                
            }
                       
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #region helper

        private void CompleteSpotStrip(Strip strip)
        {
            // Strips visited outside a frame hand a null frame to the helper.
            var imageAddOnHelper = new ImageAddOnHelper(_currentFrame, _stripPool);
            imageAddOnHelper.CompleteSpotStrip(strip);
        }

        /// <summary>
        /// Links this visitor to all child nodes in a visitor tree.
        /// </summary>
        /// <param name="jobElement">Base node of a visitor tree.</param>
        /// <returns>QuarorioResult object which can contains QuarorioResults from the child nodes or in the case of an error this can also contains the path to the error node.</returns>
        private IQuarorioResult IterateChilds(IJobElement jobElement)
        {
            // Link this visitor to all child nodes in a visitor tree.
            if (jobElement is IChilds)
            {
                // Children are visited in list order, and the walk stops at the first failing
                // child, returning its result.
                foreach (var visitior in (jobElement as IChilds).ReadOnlyChildsList)
                {
                    var result = VisitChildPattern.VisitChild(this, visitior);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private ChannelTransitionRequest ExtractTransitionType(ImageDef image)
        {
            // For each ID match, the same kind returns ident at once, except process and
            // profilespot, which return ident only when their color names match. Otherwise the
            // parsed transition overwrites result, so the last differing pair wins unless a later
            // pair returns early.
            ChannelTransitionRequest result = ChannelTransitionRequest.ident;
            foreach (IChannel imageChannel in image.Channels)
            {
                foreach (IChannel refChannel in _referenceChannels)
                {
                    if (imageChannel.ID == refChannel.ID)
                    {
                        ChannelGestalt imageChannelColor = GetChannelType(imageChannel);
                        ChannelGestalt refChannelColor = GetChannelType(refChannel);
                        if (imageChannelColor == refChannelColor)
                        {
                            switch (imageChannelColor)
                            {
                                case ChannelGestalt.process:
                                case ChannelGestalt.profilespot:
                                    // compare colordefinition name
                                    if (imageChannel.ColorDefinition.ColorName == refChannel.ColorDefinition.ColorName)
                                    {                                        
                                        return ChannelTransitionRequest.ident;
                                    }
                                    break;
                                default:
                                    // no change
                                    return ChannelTransitionRequest.ident;
                            }
                        }

                        try
                        {
                            // The enum name is built from the two kinds: an image spot channel
                            // with a process reference gives "spot2process", and two process
                            // channels with different names give "process2process". Parsing is
                            // case-sensitive.
                            result = (ChannelTransitionRequest)Enum.Parse(typeof(ChannelTransitionRequest), imageChannelColor.ToString() + "2" + refChannelColor.ToString(), false);
                        }
                        catch (ArgumentException)
                        {
                            // If the channeltypes are not allowed in the transition types definition
                            // eg. whitespot is not a base typeel from a ICC controlled channel this exc will be thrown.
                            return ChannelTransitionRequest.unknown;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks run in priority order. A Cut channel color returns cut, and the Devu database
        /// returns whitespot. Missing color values give profilespot when MultiICC and spot
        /// otherwise. Remaining channels combine flags from their color values and end as
        /// whitespot, profilespot, spot or process, in that order.
        /// </summary>
        private ChannelGestalt GetChannelType(IChannel curRef)
        {
            // Initializer
            ChannelGestalt result = ChannelGestalt.process;
           
            if (curRef.ColorDefinition.ChannelColor == ChannelType.Cut)
            {
                return ChannelGestalt.cut;
            }

            if (SpotDbType.Devu == curRef.ColorDefinition.SpotColorDbType)
            {
                return ChannelGestalt.whitespot;
            }
            if (curRef.ColorDefinition.ColorVal == null)
            {
                if (curRef.ColorDefinition.IsMultiICC)
                {
                    return ChannelGestalt.profilespot;
                }
                
                return ChannelGestalt.spot;
            }

            // mix the bits depending of colordefinitions
            foreach (var colorVal in curRef.ColorDefinition.ColorVal)
            {
                if (colorVal.ChType == ChannelType.Spot)
                {
                    if (colorVal is ColorValForLayer)
                    {
                        // Only a layer value whose ink is "devu::white" contributes the whitespot
                        // flag; other layer values add nothing.
                        if ((colorVal as ColorValForLayer).Ink == "devu::white")
                        {
                            result |= ChannelGestalt.whitespot;
                        }
                    }
                    else
                    {
                        result |= ChannelGestalt.spot;
                    }
                }
                else if (colorVal.ChType == ChannelType.Cut)
                {
                    // The cut flag collected here never yields cut on its own; such a channel ends
                    // as process unless a spot or white flag is also set.
                    result |= ChannelGestalt.cut;
                }
                else
                {
                    result |= ChannelGestalt.process;
                }
            }

            if (curRef.ColorDefinition.ChannelColor == ChannelType.Spot)
            {
                result |= ChannelGestalt.spot;
            }

            if ((result & ChannelGestalt.whitespot) == ChannelGestalt.whitespot)
            {
                return ChannelGestalt.whitespot;
            }
            if ((result & ChannelGestalt.spot) == ChannelGestalt.spot && curRef.ColorDefinition.IsMultiICC)
            {
                return ChannelGestalt.profilespot;
            }
            if ((result & ChannelGestalt.spot) == ChannelGestalt.spot)
            {
                return ChannelGestalt.spot;
            }
            return ChannelGestalt.process;
        }

        private void FillDestFromSrc(KeyValuePair<IChannel, IChannel> srcToDest)
        {
            var src = srcToDest.Key;
            var dest = srcToDest.Value;
            // The reference's own definition is the default; it is replaced only when the spot
            // search below finds a color.
            IColorDefinitionAdmin destColorDefinition = src.ColorDefinition;

            // Channel is not enabled any more, retained multi icc tag must be removed.
            if (!src.Enabled && dest.Enabled)
            {
                dest.ChannelName = dest.ChannelName.Replace("Multi ICC: ", string.Empty);
                dest.ColorDefinition.ColorName = dest.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty);
                dest.Enabled = false;
                return;
            }

            // Only spot channels defined by color value and without a spot database path are
            // looked up in the spot color pool by channel name.
            if (src.ColorDefinition.ChannelColor == ChannelType.Spot &&
                src.ColorDefinition.ColorType == ColorDefinition.colorType.ColorValue &&
                string.IsNullOrEmpty(src.ColorDefinition.SpotColorDbPath))
            {
                List<ISpotSetItem> spotSetItems = _spotSetTool.PrepareSpotSetItemList(_currentImageSpotSets);
                List<ISpotSetItem> prearrangedSpotSetItems = spotSetItems;

                // Without product info, every prepared spot set is searched. With product info,
                // Sova sets require the SolidScreenCollections license and Screenless sets require
                // ScreenlessCollections, while other set types always stay.
                if (_productInfo != null)
                {
                    var filteredSpotSetItems = new List<ISpotSetItem>();

                    foreach (var spotSetItem in spotSetItems)
                    {
                        if (spotSetItem.SpotSetType == SpotDbType.Sova)
                        {
                            if (_productInfo.IsLicenseAvailable(Licenses.SolidScreenCollections))
                            {
                                filteredSpotSetItems.Add(spotSetItem);
                            }
                        }
                        else if (spotSetItem.SpotSetType == SpotDbType.Screenless)
                        {
                            if (_productInfo.IsLicenseAvailable(Licenses.ScreenlessCollections))
                            {
                                filteredSpotSetItems.Add(spotSetItem);
                            }
                        }
                        else
                        {
                            filteredSpotSetItems.Add(spotSetItem);
                        }
                    }

                    // prearrangedSpotSetItems still refers to spotSetItems, so Clear empties the
                    // prepared list before the variable is pointed at the filtered one.
                    prearrangedSpotSetItems.Clear();
                    prearrangedSpotSetItems = filteredSpotSetItems;
                }

                destColorDefinition = _spotColorPool.SearchColor(src.ChannelName, src.ColorDefinition.SpotColorDbSetName, prearrangedSpotSetItems, src.CxFColorDefinition, _calibrationGamutFile);

                // Fallback if spot is not found in any spotcollection.
                if (destColorDefinition == null)
                {
                    destColorDefinition = src.ColorDefinition;
                }
            }

            dest.ChannelName = src.ChannelName;
            dest.Enabled = src.Enabled;
            dest.Inverted = src.Inverted;
            // A destination that held a cut definition takes its enabled state from CutEnabled.
            // Its definition becomes a copy of the reference's, with the destination's print order
            // kept.
            if (!(src.ColorDefinition is ICutColorDefinition) && dest.ColorDefinition is ICutColorDefinition)
            {
                dest.Enabled = (dest.ColorDefinition as ICutColorDefinition).CutEnabled;
                var newCutColorDef = new ColorDefinition(
                    src.ColorDefinition);
                newCutColorDef.PrintOrder = dest.ColorDefinition.PrintOrder;
                dest.ColorDefinition = newCutColorDef;
            }

            // Values are copied into the destination definition while its print order is kept, so
            // the print order moves only through the print-order change request.
            ChannelDefinitionHelper.FillWithoutPrintOrder(dest.ColorDefinition, destColorDefinition);

            // The "Multi ICC: " prefix is added once when the reference is MultiICC and the
            // destination is not, and removed in the opposite case.
            if (src.ColorDefinition.IsMultiICC && !dest.IsMultiICC)
            {
                if (!dest.ChannelName.Contains("Multi ICC: "))
                {
                    dest.ChannelName = "Multi ICC: " + dest.ChannelName;
                }
            }
            else if (!src.ColorDefinition.IsMultiICC && dest.IsMultiICC)
            {
                dest.ChannelName = dest.ChannelName.Replace("Multi ICC: ", string.Empty);
            }

            // PreferredFilter is copied after the fill, so it always follows the reference.
            dest.ColorDefinition.PreferredFilter = src.ColorDefinition.PreferredFilter;
        }

        /// <summary>
        /// Foreground channels are searched before background channels, and the first ID match
        /// wins. The result is (null, null) when no reference channel matches.
        /// </summary>
        internal KeyValuePair<IChannel, IChannel> ExtractSrcAndDestChannel(ImageDef image)
        {
            foreach (IChannel imageChannel in image.Channels)
            {
                foreach (IChannel refChannel in _referenceChannels)
                {
                    if (imageChannel.ID == refChannel.ID)
                    {
                        return new KeyValuePair<IChannel, IChannel>(refChannel, imageChannel);
                    }
                }
            }

            foreach (IChannel imageBgChannel in image.BackgroundChannels.Channels)
            {
                foreach (IChannel refChannel in _referenceChannels)
                {
                    if (imageBgChannel.ID == refChannel.ID)
                    {
                        return new KeyValuePair<IChannel, IChannel>(refChannel, imageBgChannel);
                    }
                }
            }
            return new KeyValuePair<IChannel, IChannel>(null, null);           
        }

        /// <summary>
        /// Images are collected only when they are direct children of a frame. A frame's other
        /// children are not searched, while any other container is searched recursively.
        /// </summary>
        private void FindRootImages(IChilds parentJobElement, ref List<IImage> rootImages)
        {
            foreach (IJobElement child in parentJobElement.ReadOnlyChildsList)
            {
                if (child is IFrame)
                {
                    foreach (IJobElement cchild in (child as IChilds).ReadOnlyChildsList)
                    {
                        if (cchild is IImage)
                        {
                            rootImages.Add((IImage) cchild);
                        }
                    }
                }
                else if (child is IChilds)
                {
                    FindRootImages(child as IChilds, ref rootImages);
                }
            }
        }
        #endregion
    }
}
