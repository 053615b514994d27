/*
 * Channel edits on a job tree (moving channels in print order, resorting, changing channel colors)
 * are queued rather than run at once: each public entry point registers an operation delegate and
 * its arguments on the start job element through SetOperation, and returns success straight away.
 * When the operation runs, ChangeChannelsOperation or SortChannelsOperation unpacks the arguments
 * by type, calls CommonPreOperation, runs the worker method, and then calls CommonPostOperation.
 * Cancellation and other exceptions each go to their own handler. The workers do their job tree
 * changes through visitors for redefinition, reordering and cut job creation. The Create factories
 * return an OpenColorChannelsManager when the relevant image uses an OpenColor profile, and that
 * subclass supplies the real resort logic.
 */
using BasicTools.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.JobManagers
{
    /// <summary>
    /// In the base manager, resorting is a no-op that reports success; OpenColorChannelsManager
    /// overrides SortChannelsIntern to do the real work.
    /// </summary>
    internal class ChannelsManager : JobOperation, IChannelsManager
    {
        /// <summary>
        /// Supplies the printer pools that the cut job visitors need and the OpenColor service used
        /// by the subclass; it is set once in the constructor.
        /// </summary>
        internal ICPSystem _iSystem;
        /// <summary>
        /// Prepended to channel and color names in OpenColor contexts; a Contains check runs first,
        /// so the prefix is never added twice.
        /// </summary>
        public const string MULTI_ICC_PREFIX = "Multi ICC: ";
        public const string CUSTOM = "custom";

        protected ChannelsManager(ICPSystem cpSystem)
        {
            _iSystem = cpSystem;
        }
        /// <summary>
        /// The choice rests only on the first image in the list; an empty list gives the base
        /// manager.
        /// </summary>
        internal static ChannelsManager Create(ICPSystem cpSystem, IList<IImage> images)
        {
            if (IsOpenColorContext(images))
                return new OpenColorChannelsManager(cpSystem);
            return new ChannelsManager(cpSystem);
        }
        /// <summary>
        /// When both arguments are null, the base manager is returned without inspecting the tree;
        /// otherwise the OpenColor check needs a non-empty channel list.
        /// </summary>
        internal static ChannelsManager Create(ICPSystem cpSystem, IJobElement startNodeJobElement, IList<IChannel> channels)
        {
            if (startNodeJobElement == null && channels == null)
                return new ChannelsManager(cpSystem);
            if (IsOpenColorContext(startNodeJobElement, channels))
                return new OpenColorChannelsManager(cpSystem);
            return new ChannelsManager(cpSystem);
        }

        /// <summary>
        /// Requires at least one channel, because only channels[0] is looked up. Every image under
        /// the start node is scanned for a channel with the same ID. The result is true when that
        /// image's used profile is OpenColor and either its StandardDetailID is not empty or
        /// advanced is set. For example, an OpenColor image with an empty StandardDetailID gives
        /// false normally and true with advanced.
        /// </summary>
        internal static bool IsOpenColorContext(IJobElement startNodeJobElement, IList<IChannel> channels, bool advanced = false)
        {
            bool isOpenColor = false;
            // Take the first channel
            IChannel channel = channels[0];
            IList<IImage> images = JobTreeFilter<IImage>.FilterJobTree(startNodeJobElement);
            IImage foundImage = null;
            foreach (IImage img in images)
            {
                foreach (IChannel ch in img.Channels)
                {
                    // There is no break here, so when several images hold a channel with this ID,
                    // the last one found is the one tested.
                    if (ch.ID == channel.ID)
                        foundImage = img;
                }
            }
            if(foundImage != null && ProfileType.OpenColor == foundImage.ColorProcess.UsedProfile.ProfileType && (foundImage.ColorProcess.StandardDetailID != System.Guid.Empty
                || advanced))
                isOpenColor = true;
            return isOpenColor;
        }
        /// <summary>
        /// Unlike the other overload, this one has no advanced switch, so a non-empty
        /// StandardDetailID is always required.
        /// </summary>
        internal static bool IsOpenColorContext(IList<IImage> images)
        {
            bool isOpenColor = false;
            IImage foundImage = null;
            // The loop only takes the first element, if there is one.
            foreach (IImage img in images)
            {
                foundImage = img;
                break;
            }
            if (foundImage != null && ProfileType.OpenColor == foundImage.ColorProcess.UsedProfile.ProfileType && foundImage.ColorProcess.StandardDetailID != System.Guid.Empty)
                isOpenColor = true;
            return isOpenColor;
        }

        #region -----------------IChannelsManager Implementation-----------------------------------
        /// <summary>
        /// The shared worker shape for the move and color operations, so that
        /// ChangeChannelsOperation can wrap any of them in the same pre/post and exception
        /// handling.
        /// </summary>
        private delegate IQuarorioResult ChangeChannels(IList<IChannel> channels, IJobElement startNodeJobElement);

        /// <summary>
        /// Runs later as the JobElementOperationDelegate that MoveChannelsTop registers. It is
        /// expected to receive the values given to SetOperation as an enumerable in args[0].
        /// </summary>
        public void MoveChannelsTopOperation(SetInfoDelegate method, params object[] args)
        {
            ChangeChannelsOperation(method, args, Resources.MoveToTop, new ChangeChannels(MoveChannelsTopIntern));
        }
        public void MoveChannelsDownOperation(SetInfoDelegate method, params object[] args)
        {
            ChangeChannelsOperation(method, args, Resources.MoveToDown, new ChangeChannels(MoveChannelsDownIntern));
        }
        public void MoveChannelsBottomOperation(SetInfoDelegate method, params object[] args)
        {
            ChangeChannelsOperation(method, args, Resources.MoveToBottom, new ChangeChannels(MoveChannelsBottomIntern));
        }
        public void MoveChannelsUpOperation(SetInfoDelegate method, params object[] args)
        {
            ChangeChannelsOperation(method, args, Resources.MoveToUp, new ChangeChannels(MoveChannelsUpIntern));
        }

        /// <summary>
        /// The four move workers differ only in the PrintOrderChangeRequest they pass to
        /// MoveChannels.
        /// </summary>
        private IQuarorioResult MoveChannelsTopIntern(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelsTop()");
            return MoveChannels(channels, startNodeJobElement, PrintOrderChangeRequest.Top);
        }
        private IQuarorioResult MoveChannelsBottomIntern(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelBottom()");
            return MoveChannels(channels, startNodeJobElement, PrintOrderChangeRequest.Bottom);
        }
        private IQuarorioResult MoveChannelsUpIntern(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelUp()");
            return MoveChannels(channels, startNodeJobElement, PrintOrderChangeRequest.Up);
        }
        private IQuarorioResult MoveChannelsDownIntern(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelDown()");
            return MoveChannels(channels, startNodeJobElement, PrintOrderChangeRequest.Down);
        }
        /// <summary>
        /// Moves nothing directly. It registers MoveChannelsTopOperation with the start node and
        /// channels as arguments, so the success it returns does not reflect the move itself.
        /// startNodeJobElement must implement IJobElementOperation, or the cast yields null and the
        /// call throws.
        /// </summary>
        public IQuarorioResult MoveChannelsTop(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelsTop()");
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(MoveChannelsTopOperation), null, additionalOperationGroups, startNodeJobElement, channels);
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult MoveChannelsBottom(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelBottom()");
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(MoveChannelsBottomOperation), null, additionalOperationGroups, startNodeJobElement, channels);
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult MoveChannelsUp(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelUp()");
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(MoveChannelsUpOperation), null, additionalOperationGroups, startNodeJobElement, channels);
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult MoveChannelsDown(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            Trace(TraceLevels.Verbose, ".MoveChannelDown()");
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(MoveChannelsDownOperation), null, additionalOperationGroups, startNodeJobElement, channels);
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The shared worker shape for resort operations, wrapped by SortChannelsOperation.
        /// </summary>
        private delegate IQuarorioResult SortChannels(ChannelOrder.Method sortMethod, IList<IImage> images, IJobElement startNodeJobElement);

        /// <summary>
        /// The arguments are passed as sortMethod, images and start node. ExtractSortArgs matches
        /// them by type, so their order here does not matter.
        /// </summary>
        public IQuarorioResult Resort(IJobElement startNodeJobElement, ChannelOrder.Method sortMethod, IList<IImage> images, List<UpdateGroup> additionalOperationGroups)
        {
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(ResortOperation), null, additionalOperationGroups, sortMethod, images, startNodeJobElement);
            return QuarorioResultFactory.GetSuccess();
        }
        internal void ResortOperation(SetInfoDelegate method, params object[] args)
        {
            SortChannelsOperation(method, args, Resources.Resort, new SortChannels(SortChannelsIntern));
        }
        /// <summary>
        /// The base version does nothing beyond tracing and returning success.
        /// </summary>
        protected virtual IQuarorioResult SortChannelsIntern(ChannelOrder.Method sortMethod, IList<IImage> images, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".ChangeColor()");
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Registers ChangeColorOperation with the channels and the start node; the color change
        /// itself runs later.
        /// </summary>
        public IQuarorioResult ChangeColor(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            (startNodeJobElement as IJobElementOperation).SetOperation(new JobElementOperationDelegate(ChangeColorOperation), null, additionalOperationGroups, channels, startNodeJobElement);
            return QuarorioResultFactory.GetSuccess();
        }
        internal void ChangeColorOperation(SetInfoDelegate method, params object[] args)
        {
            ChangeChannelsOperation(method, args, Resources.ChangeColor, new ChangeChannels(ChangeColorIntern));
        }
        /// <summary>
        /// The color change is a pipeline. CMYKK channels short-circuit into a cut job rebuild.
        /// Otherwise the OpenColor prefix is applied where needed, then come redefinition, an
        /// optional cut job rebuild, a reorder, and a resort in OpenColor contexts. The result of
        /// the last step that ran is returned.
        /// </summary>
        private IQuarorioResult ChangeColorIntern(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".ChangeColor()");
            var result = QuarorioResultFactory.GetSuccess();
            bool cut2ProcCMYKK = false;
            // If any channel has the CMYKK channel color, the cut job visitor gets these channels,
            // and its result is returned without redefinition or reordering.
            if (channels != null)
            {
                foreach (IChannel chan in channels)
                {
                    if (chan.ColorDefinition.ChannelColor == ChannelType.CMYKK)
                    {
                        cut2ProcCMYKK = true;
                        break;
                    }
                }
            }

            if (cut2ProcCMYKK)
            {
                result = new CutJobCreationVisitor(_iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, channels) { Usage = CutJobCreationVisitor.UseCase.Modify }.Start(startNodeJobElement);
                return result;
            }

            // advanced is true here, so an OpenColor image counts even when its StandardDetailID
            // is empty.
            bool isRequestedOpenColorContext = IsOpenColorContext(startNodeJobElement, channels, advanced:true);
             if (isRequestedOpenColorContext)
            {
                foreach (var channel in channels)
                {
                    // Channels qualify when their spot color database type is defined or their
                    // database path is empty. Among those, only non-spot and non-whiteSpot
                    // channels get renamed. For example, "Cyan" becomes "Multi ICC: Cyan", and a
                    // second run leaves it as it is.
                    if ((channel.ColorDefinition.SpotColorDbType != SpotDbType.UNDEFINED) ||
                        String.IsNullOrEmpty(channel.ColorDefinition.SpotColorDbPath))
                    {
                        if (channel.ColorDefinition.ColorType != ColorDefinition.colorType.spot && channel.ColorDefinition.ColorType != ColorDefinition.colorType.whiteSpot)
                        {
                            if (!channel.ChannelName.Contains(MULTI_ICC_PREFIX))
                                channel.ChannelName = MULTI_ICC_PREFIX + channel.ChannelName;
                            if (!channel.ColorDefinition.ColorName.Contains(MULTI_ICC_PREFIX))
                                channel.ColorDefinition.ColorName = MULTI_ICC_PREFIX + channel.ColorDefinition.ColorName;
                        }
                    }
                }
            }
            // The redefinition visitor applies the new color definitions. Its TransitionType and
            // RequiredPrintOrderMovementAfterRedefinition then decide the next steps.
            ChannelsRedefinitionVisitor redefinition = ChannelsRedefinitionVisitor.Create(channels, startNodeJobElement, _iSystem);
            if (redefinition != null)
                result = redefinition.Start(startNodeJobElement);

            // A transition from cut to process, spot or white spot rebuilds the cut job, this time
            // with a null channel list. A failure at that point ends the method with that result.
            if (redefinition.TransitionType == ChannelTransitionRequest.cut2process ||
                redefinition.TransitionType == ChannelTransitionRequest.cut2spot ||
                redefinition.TransitionType == ChannelTransitionRequest.cut2whitespot)
            {
                result = new CutJobCreationVisitor(_iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool, null) { Usage = CutJobCreationVisitor.UseCase.Modify }.Start(startNodeJobElement);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            // The reorder uses the print order movement that redefinition reported, not a caller
            // request. A null visitor means no reorder and keeps the earlier result.
            IVisitorLauncher<IJobElement> reorderVisitor = ChannelsReorderVisitor.Create(channels, startNodeJobElement, redefinition.RequiredPrintOrderMovementAfterRedefinition, _iSystem);
            if (reorderVisitor != null)
            {
                result = reorderVisitor.Start(startNodeJobElement);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            // In an OpenColor context, one image is collected from each frame of the job, and all
            // of them are resorted with the first image's last channel order method. The sort
            // result is not merged into the returned result.
            if (isRequestedOpenColorContext)
            {
                var foundFrames = FrameUtil.GetImageFrames(startNodeJobElement as IJob);
                if (foundFrames != null && foundFrames.Count > 0)
                {
                    var images = new List<IImage>();
                    foreach (var img in foundFrames)
                    {
                        var image = FrameUtil.GetImageFromFrame(img);
                        images.Add(image);
                    }
                    // Resort the image structure
                    SortChannelsIntern(images[0].LastChannelOrderCreationMethod, images, startNodeJobElement);
                }
            }
            return result;
        }
        /// <summary>
        /// Only traces and returns success.
        /// </summary>
        public IQuarorioResult CreateCutChannels(IList<IChannel> channels, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".CreateCutChannels()");
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
        #region ------------Implementation-----------------------------
        /// <summary>
        /// Shared by the four move workers. When no reorder visitor is created, nothing changes and
        /// success is returned.
        /// </summary>
        internal IQuarorioResult MoveChannels(IList<IChannel> channels, IJobElement startNodeJobElement, PrintOrderChangeRequest transType)
        {
            var result = QuarorioResultFactory.GetSuccess();
            IVisitorLauncher<IJobElement> reorderVisitor = ChannelsReorderVisitor.Create(channels, startNodeJobElement, transType, _iSystem);
            if (reorderVisitor != null)
                result = reorderVisitor.Start(startNodeJobElement);
            return result;
        }
        #endregion
        #region ---------------------Extractions-----------------------

        /// <summary>
        /// args[0] must be an enumerable holding the SetOperation arguments. Items are matched by
        /// type, and a later match overwrites an earlier one. Outputs with no match keep their
        /// incoming values, which are null when called from ChangeChannelsOperation.
        /// </summary>
        private static void ExtractChannelArgs(object[] args, ref IJobElement jobElem, ref IList<IChannel> channels)
        {
            if (args != null && args.GetLength(0) > 0 && args[0] is IEnumerable)
            {
                var collection = (IEnumerable)args[0];
                foreach (var arg in collection)
                {
                    if (arg is IList<IChannel>)
                        channels = (IList<IChannel>)arg;
                    else if (arg is IJobElement)
                        jobElem = (IJobElement)arg;
                }
            }
        }

        /// <summary>
        /// The same scheme as ExtractChannelArgs, with the sort method added. If no
        /// ChannelOrder.Method is present, sortMethod keeps the caller's default of NONE.
        /// </summary>
        private void ExtractSortArgs(object[] args, ref IJobElement jobElem, ref IList<IImage> images, ref ChannelOrder.Method sortMethod)
        {
            if (args != null && args.GetLength(0) > 0 && args[0] is IEnumerable)
            {
                var collection = (IEnumerable)args[0];
                foreach (var arg in collection)
                {
                    if (arg is IList<IImage>)
                        images = (IList<IImage>)arg;
                    else if (arg is IJobElement)
                        jobElem = (IJobElement)arg;
                    else if (arg is ChannelOrder.Method)
                        sortMethod = (ChannelOrder.Method)arg;
                }
            }
        }
        #endregion
        #region ---------------------Operations-----------------------
        /// <summary>
        /// The order is extract arguments, CommonPreOperation, worker, then CommonPostOperation
        /// with the worker's result. If the worker throws, CommonPostOperation is skipped and the
        /// matching handler gets rootNode, whatever CommonPreOperation set it to, along with the
        /// cancel flag.
        /// </summary>
        private void SortChannelsOperation(SetInfoDelegate method, object[] args, string operation, SortChannels funcPtr)
        {
            IJobElement rootNode = null;
            IJobElement startNodeJobElement = null;
            // operation results may be canceled
            bool operationWasCancelled = false;

            try
            {
                // get method arguments
                var sortMethod = ChannelOrder.Method.NONE;
                IList<IImage> images = null;
                ExtractSortArgs(args, ref startNodeJobElement, ref images, ref sortMethod);
                CommonPreOperation(method, ref rootNode, startNodeJobElement, ref operationWasCancelled, operation);
                var res = funcPtr(sortMethod, images, startNodeJobElement);
                CommonPostOperation(res);
            }
            catch (OperationCanceledException ex)
            {
                // Handle exeption
                JobOperationCancelExceptionHandler(rootNode, ref startNodeJobElement, ref operationWasCancelled, ex);
            }
            catch (Exception ex)
            {
                // Handle exeption
                JobOperationExceptionHandler(rootNode, ref startNodeJobElement, ref operationWasCancelled, ex);
            }
        }

        /// <summary>
        /// The same wrapper as SortChannelsOperation, but for channel-list workers. The operation
        /// string is the localized name passed in by each entry point.
        /// </summary>
        private void ChangeChannelsOperation(SetInfoDelegate method, object[] args, string operation, ChangeChannels funcPtr)
        {
            IJobElement rootNode = null;
            IJobElement startNodeJobElement = null;
            // operation results may be canceled
            bool operationWasCancelled = false;

            try
            {
                // get method arguments
                IList<IChannel> channels = null;
                ExtractChannelArgs(args, ref startNodeJobElement, ref channels);
                CommonPreOperation(method, ref rootNode, startNodeJobElement, ref operationWasCancelled, operation);
                var res = funcPtr(channels, startNodeJobElement);
                CommonPostOperation(res);
            }
            catch (OperationCanceledException ex)
            {
                // Handle exeption
                JobOperationCancelExceptionHandler(rootNode, ref startNodeJobElement, ref operationWasCancelled, ex);
            }
            catch (Exception ex)
            {
                // Handle exeption
                JobOperationExceptionHandler(rootNode, ref startNodeJobElement, ref operationWasCancelled, ex);
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds OpenColor-specific resorting. Every other behavior is inherited unchanged.
    /// </summary>
    internal class OpenColorChannelsManager : ChannelsManager
    {
        #region ---------------------Ctor-----------------------
        internal OpenColorChannelsManager(ICPSystem cpSystem)
            : base(cpSystem)
        {
        }

        /// <summary>
        /// Used only to check whether the image's pseudo ICC channels are found in its MXN channel
        /// set.
        /// </summary>
        private ImageProofUtil _channelUtil = new ImageProofUtil();

        /// <summary>
        /// For any method other than CH_ORDER_LOAD, each image's print order is refreshed and
        /// profile creators are restarted where needed. After that, the OpenColor print order
        /// visitor runs once over the start node. CH_ORDER_LOAD only records the method on each
        /// image.
        /// </summary>
        protected override IQuarorioResult SortChannelsIntern(ChannelOrder.Method sortMethod, IList<IImage> images, IJobElement startNodeJobElement)
        {
            Trace(TraceLevels.Verbose, ".ChangeLastChannelOrderCreationMethod()");
            var result = QuarorioResultFactory.GetSuccess();

            if (sortMethod != ChannelOrder.Method.CH_ORDER_LOAD)
            {
                foreach (var image in images)
                {
                    // Builds a name:printorder signature of the channels before updating, for
                    // example "-Cyan:1-Magenta:2", so the print order can be compared afterwards.
                    string samplePrintOrder = "";
                    foreach (var chan in image.Channels) {
                        samplePrintOrder += "-";
                        samplePrintOrder += chan.ChannelName;
                        samplePrintOrder += ":";
                        samplePrintOrder += chan.ColorDefinition.PrintOrder.ToString();
                    }
                    // I have to use this operation even there is no change of print order
                    // as it refreshes the pixel layers on the colorprocess data!!!
                    ImageTreeBuilder.UpdatePrintOrder(image, sortMethod);
                    string samplePrintOrder2 = "";
                    foreach (var chan2 in image.Channels) {
                        samplePrintOrder2 += "-";
                        samplePrintOrder2 += chan2.ChannelName;
                        samplePrintOrder2 += ":";
                        samplePrintOrder2 += chan2.ColorDefinition.PrintOrder.ToString();
                    }
                    // A plain string comparison, so any change in a channel's name, print order or
                    // channel sequence counts as a difference.
                    bool printOrderIsIdentical = samplePrintOrder == samplePrintOrder2;

                    int pseudoIccCount;
	                List<string> pseudoIccChannels, realChannelNames;
                    bool mciccPseudoChannelsFoundInMxn = _channelUtil.MCIccChannelsFoundInMXN(image, true, out pseudoIccCount, out pseudoIccChannels, out realChannelNames);
                    // True only when the image flags that its last channel order method changed
                    // and the requested method is CH_ORDER_SYSTEM.
                    bool lastChannelOrderMethodIsChanged = image.LastChannelOrderCreationMethodIsChanged && sortMethod == ChannelOrder.Method.CH_ORDER_SYSTEM;
                    // Force for a new print order, force for new cache due to a change of channel structure
                    if ((!printOrderIsIdentical || !mciccPseudoChannelsFoundInMxn) | lastChannelOrderMethodIsChanged)
                        _iSystem.OpenColorService.StartProfileCreatorsForImage((IJob)startNodeJobElement, image, sortMethod, true, null);
                }
                var visitor = VisitorFactory.GetOpenColorPrintOrderVisitor(_iSystem);
                visitor.Start(startNodeJobElement);
            }
            else
            {
                // Loading keeps the stored order, so only the method is recorded; no print order
                // update, profile creation or visitor runs.
                foreach (var image in images)
                {
                    image.LastChannelOrderCreationMethod = sortMethod;
                }
            }
            return result;
        }
        #endregion
    }

}
