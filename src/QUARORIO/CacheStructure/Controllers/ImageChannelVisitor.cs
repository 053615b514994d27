/*
 * Walks a frame's children and, for each image definition, sets up its channels: black channels
 * are disabled, then the channels' print orders are either recomputed as a whole or shifted to
 * carry out one pending move. A move is requested by adding one of the offset constants to a
 * channel's print order, so a value above 1000 marks the channel to move, and its range gives the
 * direction. With no such channel, the use case given to Create decides whether channel names are
 * taken from the image's child files and whether ImageTreeBuilder.UpdatePrintOrder recomputes the
 * order. With one, GatherConstraintsEx sorts the channels into groups around the proof profile
 * channels and finds their bounds, and UpdateCertainPrintOrdersEx uses them to place the moved
 * channel and shift its neighbours. Negative orders are before-process slots, and orders past the
 * profile channels' range are after-process slots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.CacheStructure.Controllers
{
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// This class is used to work with the ColordDefinition of the new Image's Channels.
    /// </summary>
    internal class ImageChannelVisitor : IVisitorLauncher<IFrame>, IVisitor
    {
        #region Constants

        /// <summary>
        /// Offsets added to a channel's print order to encode a move request.
        /// UpdateCertainPrintOrdersEx decodes them by range, from the largest down: above 8000 is
        /// Bottom, above 4000 Down, above 2000 Up and above 1000 Top. VisitImage also treats the
        /// negated Up offset as a marker.
        /// </summary>
        private const int _moveTop = 1024;
        private const int _moveUp = 2048;
        private const int _notMoved = 0;
        private const int _moveDown = 4096;
        private const int _moveBottom = 8192;

        #endregion

        #region Fields

        /// <summary>
        /// Supplies the proof profile channel collection and the image-to-profile channel mapping
        /// in GatherConstraintsEx; Create returns null without it.
        /// </summary>
        private IJobTreeAccessor _jobAccessor;
        /// <summary>
        /// Passed to MultiIccChannelsModifier when channel names are refreshed for an added file;
        /// Create stores it without a null check.
        /// </summary>
        private IInterop _interop;
        /// <summary>
        /// Chooses in VisitImage what happens when no channel carries an encoded move request.
        /// </summary>
        private UseCase _useCase;

        #endregion

        #region Private Methods

        /// <summary>
        /// Prevents a default instance of the <see cref="ImageChannelVisitor"/> class from being created.
        /// </summary>
        private ImageChannelVisitor()
        {

        }
        #endregion //Private Methods

        #region Static Methods

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>New instance or null</returns>
        public static IVisitorLauncher<IFrame> Create(IJobTreeAccessor jobAccessor, IInterop interop, UseCase useCase)
        {
            // A null accessor yields no instance, since GatherConstraintsEx dereferences it
            // without checking.
            if (jobAccessor == null)
                return null;
            ImageChannelVisitor iViz = new ImageChannelVisitor();
            iViz._jobAccessor = jobAccessor;
            iViz._interop = interop;
            iViz._useCase = useCase;
            return iViz;
        }

        #endregion //Static Methods

        #region IVisitorLauncher<IFrame> Members

        /// <summary>
        /// The one and only visitor method. 
        /// </summary>
        /// <param name="frame">The IFrame object to start with.</param>
        /// <returns>Means success or failure as IQuarorioResult.</returns>
        public IQuarorioResult Start(IFrame frame)
        {
            // The equality test writes the trace only when the switch level is exactly Info; at
            // Verbose nothing is written.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            // A null frame is not an error: it counts as a successful visit with nothing changed.
            if (frame == null)
                return QuarorioResultFactory.GetSuccess();
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // Dispatch goes through VisitChildPattern with this visitor, and its result is
            // returned as is.
            return VisitChildPattern.VisitChild(this, frame);
        }

        /// <summary>
        /// Returns the first direct child that is an IImage, or null for a null element or when no
        /// child is one. The element must implement IChilds, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private IImage GetImage(IJobElement jobElement)
        {
            if (jobElement == null)
                return null;

            // this cast is realy necassary for the for each
            foreach (IJobElement el in ((IChilds)jobElement).ReadOnlyChildsList)
            {
                if (el is IImage)
                    return el as IImage;
            }
            return null;

        }

        #endregion

        #region IVisitor Members

        /// <summary>
        /// Visits the JobRoot
        /// </summary>
        /// <param name="jobRoot">The jobRoot.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            // Throws for any job root, so a traversal using this visitor must not reach one.
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            // Throws for any job, like VisitJobRoot.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Visits the Frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            // Children are visited in list order, and the first failing result is returned at
            // once, so later children are left untouched.
            foreach (IJobElement child in frame.ChildsList)
            {
                IQuarorioResult ir = VisitChildPattern.VisitChild(this, child);
                if (!ir.Succeeded)
                    return ir;
            }        
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the Image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            // Every black-typed channel is disabled on each visit, before any ordering work.
            foreach (IChannel channel in image.Channels)
            {
                if (channel.ColorDefinition.ChannelColor == ChannelType.Black)
                    channel.Enabled = false;

            }
            // Stays true and is passed on, so Top and Up moves may always place a channel at a
            // negative, before-process order.
            bool proccesAllowed = true;
            bool foundChannelsMoved = false;
            IChannel uiChannel = null;

            // Attentation: this code was only to move the "newly arrived file channels"
            foreach (IChannel channel in image.Channels)
            {
                // Only the first channel above 1000 is taken as the moved one; the loop stops
                // there, so any later encoded channel is left as it is.
                if (channel.ColorDefinition.PrintOrder > 1000)
                {
                    uiChannel = channel;
                    foundChannelsMoved = true;
                    break;
                }
            }

            bool moveSpotColorBeforeProcessAllowed = false;
            foreach (IChannel channel in image.Channels)
            {
                // A print order of exactly -2048, the negated Up offset, on any channel acts as a
                // flag; it matters only for UseCase.Unique below.
                if (channel.ColorDefinition.PrintOrder == -_moveUp)
                {
                    moveSpotColorBeforeProcessAllowed = true;
                    break;
                }
            }

            // No encoded move request: the use case decides the work, and use cases not listed
            // leave the orders unchanged.
            if (!foundChannelsMoved)
            {
                // Separation update is detected
                switch (_useCase)
                {
                    // For an added file, channels are first renamed after the image's child files,
                    // then the whole print order is recomputed.
                    case UseCase.AddFile:
                        // set the channelsName
                        UpdateChannelName(ref image);
                        QUARORIO.Caching.Controllers.ImageTreeBuilder.UpdatePrintOrder(image, true);
                        break;
                    case UseCase.ChangeStandard:
                        QUARORIO.Caching.Controllers.ImageTreeBuilder.UpdatePrintOrder(image, true);
                        break;
                    // Unique recomputes the order only when the -2048 flag was found.
                    case UseCase.Unique:
                        if (moveSpotColorBeforeProcessAllowed)
                            QUARORIO.Caching.Controllers.ImageTreeBuilder.UpdatePrintOrder(image, true);
                        break;
                }
            }
            else
            {
                // A move request is handled by shifting orders around the one encoded channel.
                UpdateCertainPrintOrdersEx(image, proccesAllowed, uiChannel);
            }

            // Reports success in every branch; problems in the move logic are only traced.
            return QuarorioResultFactory.GetSuccess();
        }

        void UpdateChannelName(ref ImageDef image)
        {
            // Without children there are no file names to take, so renaming and the multi-ICC step
            // are both skipped.
            if (image == null || image.ReadOnlyChildsList.Count == 0)
                return;

            int imageCounter = 0;
            // Channels and children are paired by position: the n-th channel takes the file name
            // of the n-th child when that child is an IImage. For example, a child file
            // plate_cyan.tif names it plate_cyan, and a non-image child leaves the name unchanged.
            // The child list must be at least as long as the channel list, or the index goes out
            // of range.
            foreach (IChannel channel in image.Channels)
            {
                var tmp = image.ReadOnlyChildsList[imageCounter] as IImage;
                if (tmp != null)
                    channel.ChannelName = Path.GetFileNameWithoutExtension(tmp.FilePathName);

                imageCounter++;
            }

            // Runs after renaming, so the modifier sees the new channel names.
            if (image != null)
                MultiIccChannelsModifier.ModifyImageChannels(image, _interop);
        }

        private void UpdateCertainPrintOrdersEx(ImageDef image, bool moveNonProcessBeforeProccessAllowed, IChannel changedUIChannel)
        {
            int oldPrintOrder = 0;
            PrintOrderMoveRequest moveMode = PrintOrderMoveRequest.Bottom;

            // The encoded value is the old order plus an offset, so the ranges are tested from the
            // largest down and the offset is subtracted. For example, 4099 gives Down with old
            // order 3, and -2 + 2048 = 2046 gives Up with old order -2. A value at or below 1000
            // would keep old order 0 with Bottom.
            if (changedUIChannel.ColorDefinition.PrintOrder > 8000)
            {
                oldPrintOrder = changedUIChannel.ColorDefinition.PrintOrder - _moveBottom;
                moveMode = PrintOrderMoveRequest.Bottom;
            }
            else if (changedUIChannel.ColorDefinition.PrintOrder > 4000)
            {
                oldPrintOrder = changedUIChannel.ColorDefinition.PrintOrder - _moveDown;
                moveMode = PrintOrderMoveRequest.Down;
            }
            else if (changedUIChannel.ColorDefinition.PrintOrder > 2000)
            {
                oldPrintOrder = changedUIChannel.ColorDefinition.PrintOrder - _moveUp;
                moveMode = PrintOrderMoveRequest.Up;
            }
            else if (changedUIChannel.ColorDefinition.PrintOrder > 1000)
            {
                oldPrintOrder = changedUIChannel.ColorDefinition.PrintOrder - _moveTop;
                moveMode = PrintOrderMoveRequest.Top;
            }

            // These lists and bounds are filled by GatherConstraintsEx, which appends to the lists
            // and overwrites every bound.
            int highestProofProfileFileChannelPrintOrder = 0;
            int highestPrintOrder = 0;
            IList<IChannel> channelsWithProofProfileFileRelation = new List<IChannel>();
            IList<IChannel> channelsWithNoProofProfileFileRelation = new List<IChannel>();
            IList<IChannel> channelsSpotAfter = new List<IChannel>();
            IList<IChannel> channelsWhiteBeforeProcess = new List<IChannel>();
            IList<IChannel> channelsSpotBeforeProcess = new List<IChannel>();

            /* Constraints */
            int cwppLower = int.MinValue, cwppUpper = int.MinValue;
            int csaLower = int.MinValue, csaUpper = int.MinValue;
            int csbpLower = int.MinValue, csbpUpper = int.MinValue;
            int cwbLower = int.MinValue, cwbUpper = int.MinValue;
            GatherConstraintsEx(image.ColorProcess, image.Channels, oldPrintOrder,
                                    ref highestProofProfileFileChannelPrintOrder, ref highestPrintOrder, ref channelsWithNoProofProfileFileRelation,
                                    ref channelsSpotAfter, ref csaLower, ref csaUpper, ref channelsWithProofProfileFileRelation,
                                    ref cwppLower, ref cwppUpper, ref channelsSpotBeforeProcess, ref csbpLower, ref csbpUpper,
                                    ref channelsWhiteBeforeProcess, ref cwbLower, ref cwbUpper);

            //Set the outmost print order
            //If there are spot channels before process, then they constrain it (very important only in downwards case actually)
            //if there are white before process channels, however, it is meaningless to go any down then them, but they stay equal in these cases.
            int postProcessChannelsHeight = -1;
            // Finds the slot just below the lowest before-process channel. Every white one is also
            // in the spot list, so whenever a bound is set the result is csbpLower - 1: orders -3
            // to -1 give -4. With none the result is -1.
            if (csbpLower != int.MinValue && cwbLower != int.MinValue)
                postProcessChannelsHeight = Math.Min(csbpLower, cwbLower) - 1;
            else if (csbpLower != int.MinValue)
                postProcessChannelsHeight = csbpLower - 1;
            else if (cwbLower != int.MinValue)
                postProcessChannelsHeight = cwbLower - 1;

            int changedUIChannelNewPrintOrder = 0;
            switch (moveMode)
            {
                // Top puts the channel just below all before-process channels; otherwise it goes
                // right after the profile channels.
                case PrintOrderMoveRequest.Top:
                    if (moveNonProcessBeforeProccessAllowed)
                        changedUIChannelNewPrintOrder = postProcessChannelsHeight;

                    else
                        changedUIChannelNewPrintOrder = highestProofProfileFileChannelPrintOrder + 1;

                    break;
                case PrintOrderMoveRequest.Up:
                    // Up takes the next smaller order but not less than postProcessChannelsHeight:
                    // old 6 gives 5.
                    changedUIChannelNewPrintOrder = oldPrintOrder - 1;

                    if (changedUIChannelNewPrintOrder < postProcessChannelsHeight)
                        changedUIChannelNewPrintOrder = postProcessChannelsHeight;

                    // Landing inside the profile range 0..cwppUpper from a positive order jumps
                    // past it. With profile orders 0..3, old 4 gives 3, which becomes -1 when
                    // before-process moves are allowed, as VisitImage always passes, or 4
                    // otherwise.
                    if (changedUIChannelNewPrintOrder <= cwppUpper && oldPrintOrder > 0)
                        if (moveNonProcessBeforeProccessAllowed)
                            changedUIChannelNewPrintOrder = -1;
                        else
                            changedUIChannelNewPrintOrder = highestProofProfileFileChannelPrintOrder + 1;

                    break;
                case PrintOrderMoveRequest.Down:
                    // Down takes the next larger order, capped at highestPrintOrder. Stepping from
                    // -1 to 0 skips the profile block to highestProofProfileFileChannelPrintOrder
                    // + 1, e.g. 4 with profile orders 0..3.
                    changedUIChannelNewPrintOrder = oldPrintOrder + 1;

                    if (changedUIChannelNewPrintOrder > highestPrintOrder)
                        changedUIChannelNewPrintOrder = highestPrintOrder;
                    else if (changedUIChannelNewPrintOrder == 0)
                        changedUIChannelNewPrintOrder = highestProofProfileFileChannelPrintOrder + 1;

                    break;
                case PrintOrderMoveRequest.Bottom:
                    // Bottom takes the last after-process slot. A channel leaving a negative order
                    // was not counted in channelsSpotAfter, so one slot is added: highest 5 and
                    // old -2 give 6.
                    changedUIChannelNewPrintOrder = highestPrintOrder;
                    if (oldPrintOrder < 0)
                        changedUIChannelNewPrintOrder = changedUIChannelNewPrintOrder + 1;
                    break;
            }
            // When the move changes nothing, the encoded value is replaced first, so the loops
            // below skip every channel already at that order, not just the moved one.
            if (oldPrintOrder == changedUIChannelNewPrintOrder)
                changedUIChannel.ColorDefinition.PrintOrder = changedUIChannelNewPrintOrder;

            switch (moveMode)
            {
                case PrintOrderMoveRequest.Top:
                    // Only channels without a profile relation shift, and the moved channel is
                    // skipped while its order is still encoded. From a positive order, later
                    // channels close the gap: old 5 with others at 4 and 6 leaves 4 and 5. From a
                    // negative order, channels with smaller orders are incremented: old -2 turns
                    // -3 into -2.
                    foreach (IChannel channel in channelsWithNoProofProfileFileRelation)
                    {
                        if (channel.ColorDefinition.PrintOrder != changedUIChannel.ColorDefinition.PrintOrder)
                        {
                            if (oldPrintOrder > 0)
                            {
                                //No process order but clear afte: 1 down
                                if (channel.ColorDefinition.PrintOrder >= 0)
                                    if (channel.ColorDefinition.PrintOrder >= highestProofProfileFileChannelPrintOrder)
                                        if (channel.ColorDefinition.PrintOrder > oldPrintOrder)
                                            channel.ColorDefinition.PrintOrder--;
                            }
                            else if (oldPrintOrder < 0)
                                if (channel.ColorDefinition.PrintOrder < 0)
                                    if (channel.ColorDefinition.PrintOrder < oldPrintOrder)
                                        channel.ColorDefinition.PrintOrder++;
                        }
                    }
                    changedUIChannel.ColorDefinition.PrintOrder = changedUIChannelNewPrintOrder;
                    break;
                case PrintOrderMoveRequest.Up:
                    foreach (IChannel channel in channelsWithNoProofProfileFileRelation)
                    {
                        if (channel.ColorDefinition.PrintOrder != changedUIChannel.ColorDefinition.PrintOrder)
                        {
                            // A move within the same side is a swap: the channel at the new order
                            // steps back one. Old 5 to 4 moves the channel at 4 to 5, and old -1
                            // to -2 moves the channel at -2 to -1.
                            if (oldPrintOrder > 0 && changedUIChannelNewPrintOrder > 0)
                            {
                                //No process order but clear afte: 1 down
                                if (channel.ColorDefinition.PrintOrder >= 0)
                                    if (channel.ColorDefinition.PrintOrder == changedUIChannelNewPrintOrder)
                                        channel.ColorDefinition.PrintOrder++;
                            }
                            else if (oldPrintOrder < 0 && changedUIChannelNewPrintOrder < 0)
                            {
                                //White before process:                                         
                                if (channel.ColorDefinition.PrintOrder < 0)
                                    if (channel.ColorDefinition.PrintOrder == changedUIChannelNewPrintOrder)
                                        channel.ColorDefinition.PrintOrder++;
                            }
                            else if (changedUIChannel.ColorDefinition.PrintOrder > 0 && changedUIChannelNewPrintOrder < 0)
                            {
                                //Before process is spotcolor, it will go down, what is after it comes up
                                if (channel.ColorDefinition.PrintOrder > 0)
                                {
                                    if (channel.ColorDefinition.PrintOrder > oldPrintOrder)
                                        channel.ColorDefinition.PrintOrder--;
                                }
                                else if (channel.ColorDefinition.PrintOrder < 0)
                                    channel.ColorDefinition.PrintOrder--;
                            }
                            else
                                Trace.TraceError(GetType().ToString() + ": " + "UpdateCertainPrintOrdersEx" + ": " +
                                                 "invalid transition");
                        }
                    }
                    changedUIChannel.ColorDefinition.PrintOrder = changedUIChannelNewPrintOrder;
                    break;
                case PrintOrderMoveRequest.Down:
                    foreach (IChannel channel in channelsWithNoProofProfileFileRelation)
                    {
                        if (channel.ColorDefinition.PrintOrder != changedUIChannel.ColorDefinition.PrintOrder)
                        {
                            // A move within the same side is a swap: old 3 to 4 moves the channel
                            // at 4 to 3, and old -2 to -1 moves the channel at -1 to -2.
                            if (oldPrintOrder > 0 && changedUIChannelNewPrintOrder > 0)
                            {
                                //No process order but clear afte: 1 down
                                if (channel.ColorDefinition.PrintOrder >= 0)
                                    if (channel.ColorDefinition.PrintOrder == changedUIChannelNewPrintOrder)
                                        channel.ColorDefinition.PrintOrder--;
                            }
                            else if (oldPrintOrder < 0 && changedUIChannelNewPrintOrder < 0)
                            {
                                //White before process:                                         
                                if (channel.ColorDefinition.PrintOrder < 0)
                                    if (channel.ColorDefinition.PrintOrder == changedUIChannelNewPrintOrder)
                                        channel.ColorDefinition.PrintOrder--;
                            }
                            else if (oldPrintOrder < 0 && changedUIChannelNewPrintOrder > 0)
                            {
                                if (channel.ColorDefinition.PrintOrder > 0)
                                    channel.ColorDefinition.PrintOrder++;
                                else if (channel.ColorDefinition.PrintOrder < 0)
                                    channel.ColorDefinition.PrintOrder++;
                            }
                            else
                                Trace.TraceError(GetType().ToString() + ": " + "UpdateCertainPrintOrdersEx" + ": " +
                                                 "invalid transition");
                        }
                    }
                    changedUIChannel.ColorDefinition.PrintOrder = changedUIChannelNewPrintOrder;
                    break;
                case PrintOrderMoveRequest.Bottom:
                    // Bottom closes the gap the channel leaves on its own side, with the same
                    // rules as Top.
                    foreach (IChannel channel in channelsWithNoProofProfileFileRelation)
                    {
                        if (channel.ColorDefinition.PrintOrder != changedUIChannel.ColorDefinition.PrintOrder)
                        {
                            if (oldPrintOrder > 0)
                            {
                                //No process order but clear afte: 1 down
                                if (channel.ColorDefinition.PrintOrder >= 0)
                                    if (channel.ColorDefinition.PrintOrder >= highestProofProfileFileChannelPrintOrder)
                                        if (channel.ColorDefinition.PrintOrder > oldPrintOrder)
                                            channel.ColorDefinition.PrintOrder--;
                            }
                            else if (oldPrintOrder < 0)
                                if (channel.ColorDefinition.PrintOrder < 0)
                                    if (channel.ColorDefinition.PrintOrder < oldPrintOrder)
                                        channel.ColorDefinition.PrintOrder++;
                        }
                    }
                    // The decoded new order is written last, after the other channels have been
                    // shifted against the encoded value.
                    changedUIChannel.ColorDefinition.PrintOrder = changedUIChannelNewPrintOrder;
                    break;
            }
        }

        /// <summary>
        /// Returns true at the first channel whose color values contain white layer ink, as judged
        /// by ColorContextTool.HasWhiteLayerInk. A null sequence, or channels without a color
        /// definition or values, count as having no white.
        /// </summary>
        private bool ContainsSomeTintedWhite(IEnumerable<IChannel> channels)
        {
            if (channels == null)
                return false;

            foreach (IChannel channel in channels)
            {
                if (channel.ColorDefinition != null &&
                    channel.ColorDefinition.ColorVal != null &&
                    ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null list means no white; otherwise ColorContextTool.HasWhiteLayerInk decides.
        /// </summary>
        private static bool ContainsProcessWhite(IList<ColorVal> iList)
        {
            if (iList == null)
                return false;

            return ColorContextTool.HasWhiteLayerInk(iList);
        }

        /// <summary>
        /// Splits the image channels into those with and without a proof profile channel and
        /// collects negative-order spot and white channels. It then derives the bounds
        /// UpdateCertainPrintOrdersEx uses. The lists are appended to, so callers pass empty ones.
        /// </summary>
        void GatherConstraintsEx(IColorProcessStandard colorProcessStandard, IEnumerable<IChannel> imageChannels, int oldPrintOrder,
                                 ref int highestProofProfileFileChannelPrintOrder, ref int highestPrintOrder, ref IList<IChannel> channelsWithNoProofProfileFileRelation, ref IList<IChannel> channelsSpotAfter, ref int csaLower, ref int csaUpper,
                                 ref IList<IChannel> channelsWithProofProfileFileRelation, ref int cwppLower, ref int cwppUpper,
                                 ref IList<IChannel> channelsSpotBeforeProcess, ref int csbpLower, ref int csbpUpper, ref IList<IChannel> channelsWhiteBeforeProcess,
                                 ref int cwbLower, ref int cwbUpper)
        {
            //Get ProofProfileFile channels
            ProfileCOMInfo pfInfo = ImageTool.ExtractProfileInfo(colorProcessStandard);
            //Set up the constraints for more impact caused PrintOrder setting.
            //
            // This constraints are based on the XML input!
            // If there is no ProofProfileFileChannel nodes in the JDF for a given Image
            // we have no imformations about the Channels additional ColorInformations wich
            // we retun by a lot over binary COM interface function calls. So in that case we only
            // have the Channels order we get from the UI and the Image and their ChannelSeparations.
            IList<IChannel> proofProfileFileChannels = new List<IChannel>();
            // The profile info taken from the color process standard decides which proof profile
            // channels the accessor creates; their count alone later fixes the profile block's
            // order range.
            _jobAccessor.CreateProofProfileChannelCollection(pfInfo.OutParams, out proofProfileFileChannels);

            // We assume, the we have maped Channels to each other between the
            // _jobFile.ColorDefinition ( the 6.0 representation of "IFormatedLinkedList<IImage>  Childs" )
            // and an extra List with all ProofProfileFileChannels
            IDictionary<int, IList<int>> mappedImageChannels = new Dictionary<int, IList<int>>();
            // Fills a map keyed by image channel position; a nonempty list under a key marks that
            // channel as related to a profile channel.
            _jobAccessor.MapImageChannelsToProfileChannels(imageChannels, proofProfileFileChannels, ref mappedImageChannels);

            int currentMapedImageChannel = 0;
            highestPrintOrder = int.MinValue;
            int currentPrintOrder = 0;
            cwppLower = cwppUpper = int.MinValue;
            csaLower = csaUpper = int.MinValue;
            csbpLower = csbpUpper = int.MinValue;
            cwbLower = cwbUpper = int.MinValue;
            IList<int> channelsSpotPrintOrder = new List<int>();
            IList<int> channelsWhiteBeforePrintOrder = new List<int>();
            List<int> spotBeforePrintOrderList = new List<int>();
            List<int> whiteBeforePrintOrderList = new List<int>();

            //Visit every channel at once, set the constraints
            foreach (IChannel channel in imageChannels)
            {
                bool channelWithNoProofProfileFileRelation = true;

                // Positions at or beyond the map's count are treated as unrelated. Within that
                // count, the dictionary indexer needs a key for each position, or it throws
                // KeyNotFoundException.
                if (currentMapedImageChannel < mappedImageChannels.Count && mappedImageChannels[currentMapedImageChannel].Count > 0)
                {
                    channelsWithProofProfileFileRelation.Add(channel);
                    channelWithNoProofProfileFileRelation = false;
                }

                // The moved channel still holds its encoded order, so it is grouped by its old
                // order instead.
                if (channel.ColorDefinition.PrintOrder > 1000)
                    //the new arrived ones set to the old value which is hopefuly aonther existing value
                    currentPrintOrder = oldPrintOrder;
                else
                    currentPrintOrder = channel.ColorDefinition.PrintOrder;

                // This running value is replaced after the loop by one derived from counts.
                if (highestPrintOrder < currentPrintOrder)
                    highestPrintOrder = highestPrintOrder + 1;

                //Assumptions: tints are not allowed.
                //So if a channel is White in a spot containing ProcessColorant - it is white after process as well
                if (currentPrintOrder < 0)
                {
                    // A negative-order channel with white layer ink goes into both the white and
                    // spot before-process lists. A plain spot channel goes only into the spot
                    // list, and any other negative channel into neither.
                    if (ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                    {
                        channelsWhiteBeforeProcess.Add(channel);
                        whiteBeforePrintOrderList.Add(currentPrintOrder);
                        //The assumption above if one of the most fundamental, so not useless at all!
                        channelsSpotBeforeProcess.Add(channel);
                        spotBeforePrintOrderList.Add(currentPrintOrder);
                    }
                    else if (channel.ColorDefinition.ChannelColor == ChannelType.Spot)
                    {
                        channelsSpotBeforeProcess.Add(channel);
                        spotBeforePrintOrderList.Add(currentPrintOrder);
                    }
                }

                // Unrelated channels with a positive order are the after-process channels whose
                // count sets highestPrintOrder.
                if (channelWithNoProofProfileFileRelation)
                {
                    channelsWithNoProofProfileFileRelation.Add(channel);

                    if (currentPrintOrder > 0)
                        channelsSpotAfter.Add(channel);
                }
                currentMapedImageChannel++;
            }

            // The running maximum found below is overwritten right after the loop by the profile
            // channel count.
            highestProofProfileFileChannelPrintOrder = -1;
            foreach (IChannel channel in channelsWithProofProfileFileRelation)
            {
                if (channel.ColorDefinition.PrintOrder > 1000)
                    //the new arrived ones set to the old value which is hopefuly another existing value
                    currentPrintOrder = oldPrintOrder;
                else
                    currentPrintOrder = channel.ColorDefinition.PrintOrder;

                if (highestProofProfileFileChannelPrintOrder < currentPrintOrder)
                    highestProofProfileFileChannelPrintOrder = highestProofProfileFileChannelPrintOrder + 1;
            }

            // With four profile channels the block spans orders 0 to 3, so this is 3; two
            // after-process channels then make highestPrintOrder 5. With no profile channels it is
            // -1, and after-process orders start at 0.
            highestProofProfileFileChannelPrintOrder = proofProfileFileChannels.Count - 1;
            highestPrintOrder = highestProofProfileFileChannelPrintOrder + channelsSpotAfter.Count;

            //Set up constraints calculations
            csaLower = highestProofProfileFileChannelPrintOrder + 1;
            // In that example the after-process bounds are 4..5 and the profile bounds are 0..3.
            csaUpper = highestPrintOrder;
            cwppLower = 0;
            cwppUpper = highestProofProfileFileChannelPrintOrder;
            //Channels are always in a contiguous order, so the upper,lower bound fit to the outmost items no mistter of check the others
            if (whiteBeforePrintOrderList.Count > 0)
            {
                // After sorting, the first element is the lowest and the last the highest: -3, -1,
                // -2 gives lower -3 and upper -1. With no such channels both bounds stay
                // int.MinValue, which the caller reads as absent.
                whiteBeforePrintOrderList.Sort();
                cwbLower = cwbUpper = 0;
                cwbLower = whiteBeforePrintOrderList[0];
                cwbUpper = whiteBeforePrintOrderList[whiteBeforePrintOrderList.Count - 1];
            }

            if (spotBeforePrintOrderList.Count > 0)
            {
                // Spot bounds are found the same way. Every white before-process channel is also
                // listed here, so csbpLower is never above cwbLower.
                spotBeforePrintOrderList.Sort();
                csbpLower = csbpUpper = 0;
                csbpLower = spotBeforePrintOrderList[0];
                csbpUpper = spotBeforePrintOrderList[spotBeforePrintOrderList.Count - 1];
            }
        }

        /// <summary>
        /// Visits the Strip.
        /// </summary>
        /// <param name="strip">The strip.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitStrip(Strip strip)
        {
            // Strips need no channel work; success is returned with nothing changed.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the JobStrip.
        /// </summary>
        /// <param name="jobStrip">The job strip.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            // Job strips are likewise left unchanged.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the Label.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult VisitLabel(Label label)
        {
            // Labels are likewise left unchanged.
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
        
        #region Nested Types

        /// <summary>
        /// Each member equals the offset that encodes its move, e.g. Up = 2048, so the decoded mode
        /// and the constant subtracted always match.
        /// </summary>
        private enum PrintOrderMoveRequest
        {
            Top = _moveTop,
            Up = _moveUp,
            Down = _moveDown,
            Bottom = _moveBottom,
        }

        #endregion //Nested Types
    }
}
