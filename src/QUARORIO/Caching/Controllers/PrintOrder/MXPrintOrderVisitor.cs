/*
 * Assigns print order numbers to an image's channels for MX-style profiles. VisitProfileChannels
 * numbers the process channels: CMYK first, or else RGB, or else Lab. It then gives spot channels
 * ascending positive numbers, and white-ink channels negative numbers counting down from -1.
 * PostprocessPrintOrder runs afterwards and repairs the spot numbering. It starts from the counter
 * field left by VisitProfileChannels, so the two calls share that state and must run in that
 * order. The constructor flag decides whether a spot channel's existing negative number between
 * -2048 and 0 keeps it in the negative (white) range.
 */
using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Controllers.Comparers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.StaticFct;

using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    internal class MXPrintOrderVisitor : DefaultPrintOrderVisitorBase
    {
        /// <summary>
        /// When true, a spot channel whose current PrintOrder is above -2048 and below 0 is treated
        /// like white ink and numbered in the negative range, even if it has no white ink.
        /// </summary>
        private bool _allowNegativeIndex;
        /// <summary>
        /// Next free positive print order for spot and unexpected channels. It is an instance field
        /// that is never reset, so repeated visits on the same instance continue from the highest
        /// value seen so far.
        /// </summary>
        int _nonSpotNonCMYKRGBCounter;

        public MXPrintOrderVisitor(bool allowNegativeIndex)
            : base()
        {
            _allowNegativeIndex = allowNegativeIndex;
        }

        /// <summary>
        /// The base-class entry point numbers from index 0. Callers that already know where process
        /// channels should start call the public overload directly.
        /// </summary>
        protected override void VisitProfileChannels(IImage rootImageElement)
        {
            VisitProfileChannels(rootImageElement, 0);
        }

        /// <summary>
        /// Numbers only the channels accepted by IsProcessChannel. Known process colors take their
        /// numbers from GetPrintOrder. Spot channels get either the next positive counter value or
        /// a negative white-layer number. Any other type is logged and given the next counter
        /// value.
        /// </summary>
        public void VisitProfileChannels(IImage rootImageElement, int startIndex)
        {
            this.Trace(TraceLevels.Verbose, "Order MX Channels with start PO: " + startIndex);
            List<IChannel> channels = new List<IChannel>(rootImageElement.Channels);

            // Multi ICC channels are recognised by a case-insensitive "Multi ICC: " name prefix.
            // Their presence switches GetPrintOrder to numbering relative to startIndex.
            List<IChannel> multiICCChannels = channels.FindAll((IChannel c) => IsMultiICCChannel(c));
            Dictionary<ChannelType, int> printOrder = GetPrintOrder(channels, multiICCChannels.Count > 0, startIndex);

            // White-ink channels count as process channels, as do all non-spot, non-MultiChannel
            // channels. Spot and MultiChannel channels count only when they carry the Multi ICC
            // prefix.
            List<IChannel> processChannels = channels.FindAll((IChannel c) => IsProcessChannel(c));

            // Raises the counter to the largest process print order, keeping it unchanged if it is
            // already higher.
            new List<int>(printOrder.Values).ForEach
                (i => _nonSpotNonCMYKRGBCounter = i > _nonSpotNonCMYKRGBCounter ? i : _nonSpotNonCMYKRGBCounter);

            // Example: CMYK gives 0..3, so the counter becomes 4. With only RGB and startIndex 0,
            // the map is R4, G5, B6, so the counter becomes 7.
            _nonSpotNonCMYKRGBCounter++;

            // Without Multi ICC channels, indices 0..3 stay reserved for CMYK, even when fewer
            // process colors exist.
            if (_nonSpotNonCMYKRGBCounter < 4 && multiICCChannels.Count <= 0)
            {
                _nonSpotNonCMYKRGBCounter = 4;  // begin with the 5. Index
            }

            // White-layer channels get -1, -2, -3… in visiting order. countContainsProcessWhite
            // multiplied by startWhiteIndex (-1) yields that sequence.
            int countContainsProcessWhite = 0;
            int startWhiteIndex = -1;
            foreach (IChannel channel in processChannels)
            {
                ChannelType channelColor = channel.ColorDefinition.ChannelColor;
                if (printOrder.ContainsKey(channelColor))
                {
                    channel.ColorDefinition.PrintOrder = printOrder[channelColor];
                }
                else if (channelColor == ChannelType.Spot)
                {
                    if (_allowNegativeIndex)
                    {
                        // Values at or below -2048 are not treated as white. Such a channel falls
                        // through to the positive counter.
                        if (ContainsProcessWhite(channel.ColorDefinition.ColorVal) || (channel.ColorDefinition.PrintOrder < 0
                            && channel.ColorDefinition.PrintOrder > -2048))
                        {
                            countContainsProcessWhite++;
                            channel.ColorDefinition.PrintOrder = countContainsProcessWhite * startWhiteIndex;
                        }
                        else
                        {
                            channel.ColorDefinition.PrintOrder = _nonSpotNonCMYKRGBCounter;
                            _nonSpotNonCMYKRGBCounter++;
                        }
                    }
                    else
                    {
                        if (ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                        {
                            countContainsProcessWhite++;
                            channel.ColorDefinition.PrintOrder = countContainsProcessWhite * startWhiteIndex;
                        }
                        else
                        {
                            channel.ColorDefinition.PrintOrder = _nonSpotNonCMYKRGBCounter;
                            _nonSpotNonCMYKRGBCounter++;
                        }
                    }
                }
                else
                {
                    // Covers channel types that are neither a mapped process color nor Spot, for
                    // example a process color outside the family GetPrintOrder chose. They are
                    // appended after the spot channels.
                    Logging.LogMessage("Internal message: unexpected color channel type: '" + channelColor.ToString() + "'");
                    channel.ColorDefinition.PrintOrder = _nonSpotNonCMYKRGBCounter;
                    _nonSpotNonCMYKRGBCounter++;
                }
            }
        }

        /// <summary>
        /// Renumbers spot channels after the main visit. The positive range starts at the counter
        /// left by VisitProfileChannels. For channel-separated proof files, leading spot channels
        /// keep negative slots. Without negative indices, existing job-ticket numbers are
        /// respected. With negative indices, numbering is redone only when
        /// GetCorrectPrintorderForSpotChannelContext finds it broken.
        /// </summary>
        protected override void PostprocessPrintOrder(IImage image)
        {
            List<IChannel> channels = new List<IChannel>(image.Channels);

            List<IChannel> multiICCChannels = channels.FindAll((IChannel c) => IsMultiICCChannel(c));
            GetPrintOrder(channels, multiICCChannels.Count > 0);

            int printOrderSpot = _nonSpotNonCMYKRGBCounter;
            bool posSpotCorrect;
            bool negSpotCorrect;
            // Checks whether positive spot numbers already form a gap-free run starting at
            // printOrderSpot, and whether negative spot numbers end at -1, in each case without
            // duplicates.
            GetCorrectPrintorderForSpotChannelContext(image, printOrderSpot, out posSpotCorrect, out negSpotCorrect);

            // -1024 means "not a channel-separated proof file". A value above -1024 later selects
            // OrderFromFile.
            int sepPrintOrderCounter = -1024;
            int countNumberOfSpotChannel;
            if (IsChannelSeparatedProofFile(image))
            {
                // How many Spot Channels have the Image
                // We need this number for the channel separated processor model
                // to write all other spot channels then (DeviceN and Separation).
                sepPrintOrderCounter = 0;
                // Counts the channels that come before the first C, M, Y or K channel in image
                // order. Example: two spot channels followed by CMYK give -2, so those spots later
                // receive -2 and -1.
                foreach (IChannel item in image.Channels)
                {
                    if (item.ColorDefinition.ChannelColor == ChannelType.Cyan
                        || item.ColorDefinition.ChannelColor == ChannelType.Magenta
                        || item.ColorDefinition.ChannelColor == ChannelType.Yellow)
                    {
                        break;
                    }
                    else if (item.ColorDefinition.ChannelColor == ChannelType.Black)
                    {
                        break;
                    }
                    else
                    {
                        sepPrintOrderCounter--;
                    }
                }
            }

            // Negative white-layer numbering starts at -1 and counts down.
            countNumberOfSpotChannel = -1;
            //this part handels the specific "white layer implementation"
            if (!_allowNegativeIndex)
            {
                // Positive spot numbers already present, for example from a job ticket. Newly
                // numbered channels skip these values so they do not collide.
                int[] jobTicketPrintOrders = channels.Where(x => x.ColorDefinition.ChannelColor == ChannelType.Spot && x.ColorDefinition.PrintOrder > 0)
                    .Select(x => x.ColorDefinition.PrintOrder)
                    .OrderBy(x => x).ToArray();

                // Visits spots in ascending current print order, so lower existing numbers are
                // handled first and the compaction in SimpleSpotPrintorderCreationByCounting keeps
                // their relative order.
                foreach (IChannel channel in channels.OrderBy(x => x.ColorDefinition.PrintOrder))
                {
                    if (channel.ColorDefinition.ChannelColor == ChannelType.Spot)
                    {
                        if (sepPrintOrderCounter > -1024)
                        {
                            OrderFromFile(channel, ref printOrderSpot, ref sepPrintOrderCounter);
                        }
                        else
                        {
                            SimpleSpotPrintorderCreationByCounting(_allowNegativeIndex, ref printOrderSpot, ref countNumberOfSpotChannel, channel, ref jobTicketPrintOrders);
                        }
                    }
                }
            }
            else
            {
                // Renumbers negative spot channels to -1, -2, … in image order. Channels at or
                // below -2048 without white ink keep their value.
                if (!negSpotCorrect)
                {
                    foreach (IChannel channel in channels)
                    {
                        if (channel.ColorDefinition.ChannelColor == ChannelType.Spot && channel.ColorDefinition.PrintOrder < 0)
                        {
                            countNumberOfSpotChannel = SimpleSpotNegativePrintOrderCreationByCounting(_allowNegativeIndex, countNumberOfSpotChannel, channel);
                        }
                    }
                }
                channels.Sort(new ComparePrintOrder());
                // A last channel at -2048 after sorting also forces renumbering. The Count check
                // keeps an empty channel list from being indexed.
                if (!posSpotCorrect || (channels.Count - 1 >= 0 && channels[channels.Count - 1].ColorDefinition.PrintOrder == -2048))
                {
                    foreach (IChannel channel in channels)
                    {
                        // Only spot channels with a non-negative number or a number at or below
                        // -2048 are renumbered. White-range negatives are kept.
                        printOrderSpot = SimplePositivePrintOrderCreationByCounting(printOrderSpot, channel);
                    }
                }
            }
        }

        /// <summary>
        /// While the separated-file counter is negative, the channel takes that negative slot. Once
        /// the counter reaches 0, channels continue on the positive spot counter. Both counters
        /// advance through ref.
        /// </summary>
        private void OrderFromFile(IChannel channel, ref int printOrderSpot, ref int sepPrintOrderCounter)
        {
            if (sepPrintOrderCounter < 0)
            {
                channel.ColorDefinition.PrintOrder = sepPrintOrderCounter;
                sepPrintOrderCounter++;
            }
            else
            {
                channel.ColorDefinition.PrintOrder = printOrderSpot;
                printOrderSpot++;
            }
        }

        /// <summary>
        /// Recognises channel-separated proof sources: an OVERWRITE file type with 8 bits per
        /// channel, more than one channel, and at least one read-only child.
        /// </summary>
        private bool IsChannelSeparatedProofFile(IImage image)
        {
            if(image.SourceImageDescription.FileTypeEnum == FileType.OVERWRITE
                && image.SourceImageDescription.BitsPerChannel == 8
                && image.SourceImageDescription.Channels > 1
                && image.ReadOnlyChildsList.Count > 0)
            {
                return true;
            }
            return false;
        }

        #region private helper methods

        /// <summary>
        /// Picks the first color family present in the channels, checking CMYK, then RGB, then Lab,
        /// and numbers only the members that exist. With Multi ICC, numbers are startIndex plus the
        /// member's position. Otherwise CMYK members have fixed numbers 0..3, whatever startIndex
        /// is.
        /// </summary>
        static Dictionary<ChannelType, int> GetPrintOrder(List<IChannel> imageChannelCollection, bool isMultiICC, int startIndex = 0)
        {
            Dictionary<ChannelType, bool> processColors = new Dictionary<ChannelType, bool>();
            processColors.Add(ChannelType.Cyan, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Cyan));
            processColors.Add(ChannelType.Magenta, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Magenta));
            processColors.Add(ChannelType.Yellow, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Yellow));
            processColors.Add(ChannelType.Black, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Black));

            if (!new List<bool>(processColors.Values).Exists(v => v == true))
            {
                processColors = new Dictionary<ChannelType, bool>();
                processColors.Add(ChannelType.Red, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Red));
                processColors.Add(ChannelType.Green, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Green));
                processColors.Add(ChannelType.Blue, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.Blue));

                if (!new List<bool>(processColors.Values).Exists(v => v == true))
                {
                    processColors = new Dictionary<ChannelType, bool>();
                    processColors.Add(ChannelType.LabLight, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.LabLight));
                    processColors.Add(ChannelType.LabA, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.LabA));
                    processColors.Add(ChannelType.LabB, imageChannelCollection.Exists(c => c.ColorDefinition.ChannelColor == ChannelType.LabB));

                    if (!new List<bool>(processColors.Values).Exists(v => v == true))
                    {
                        // Unknown procsses should stay in the order that the profile specifies
                        return new Dictionary<ChannelType, int>();
                    }
                }
            }

            Dictionary<ChannelType, int> printOrder = new Dictionary<ChannelType, int>();
            // Keeps only the present types. Positions below refer to this filtered list, so absent
            // colors leave no gaps.
            List<ChannelType> existingChannelTypes = new List<ChannelType>(processColors.Keys).FindAll(ct => processColors[ct]);

            if (isMultiICC)
            {
                // Example: C, M and K present with startIndex 2 gives C2, M3, K4.
                existingChannelTypes.ForEach(ct => printOrder.Add(ct, startIndex + existingChannelTypes.IndexOf(ct)));
            }
            else
            {
                foreach (ChannelType colorType in existingChannelTypes)
                {
                    if (colorType == ChannelType.Cyan)
                    {
                        printOrder.Add(colorType, 0);
                        continue;
                    }
                    if (colorType == ChannelType.Magenta)
                    {
                        printOrder.Add(colorType, 1);
                        continue;
                    }
                    if (colorType == ChannelType.Yellow)
                    {
                        printOrder.Add(colorType, 2);
                        continue;
                    }
                    if (colorType == ChannelType.Black)
                    {
                        printOrder.Add(colorType, 3);
                        continue;
                    }
                    // RGB or Lab members are moved out of the CMYK slots. For example, R at
                    // position 0 with startIndex 0 becomes 4, while startIndex 10 gives 10
                    // unchanged.
                    int index = startIndex + existingChannelTypes.IndexOf(colorType);
                    if (index >= 0 && index <= 3)
                    {
                        index += 4;
                    }
                    printOrder.Add(colorType, index);
                }
            }

            return printOrder;
        }

        /// <summary>
        /// A white-ink channel always counts. A spot or MultiChannel channel counts only if it is
        /// named as a Multi ICC channel. Every other channel type counts.
        /// </summary>
        static bool IsProcessChannel(IChannel channel)
        {
            if (!ColorContextTool.HasWhiteInk(channel.ColorDefinition))
            {
                if (channel.ColorDefinition.ChannelColor == ChannelType.Spot
                || channel.ColorDefinition.ChannelColor == ChannelType.MultiChannel)
                {
                    return channel.ChannelName.ToLower().StartsWith("Multi ICC: ".ToLower());
                }
            }

            return true;
        }

        static bool IsMultiICCChannel(IChannel channel)
        {
            return channel.ChannelName.ToLower().StartsWith("Multi ICC: ".ToLower());
        }

        /// <summary>
        /// Gives a spot channel the next positive number unless its value lies strictly between
        /// -2048 and 0. Returns the advanced counter.
        /// </summary>
        static int SimplePositivePrintOrderCreationByCounting(int printOrderSpot, IChannel channel)
        {
            if (channel.ColorDefinition.ChannelColor == ChannelType.Spot)
            {
                if (channel.ColorDefinition.PrintOrder >= 0 || channel.ColorDefinition.PrintOrder <= -2048)
                {
                    channel.ColorDefinition.PrintOrder = printOrderSpot;
                    printOrderSpot++;
                }
            }

            return printOrderSpot;
        }

        /// <summary>
        /// Assigns the next negative number, then decrements. With allowNegativeIndex, existing
        /// white-range negatives qualify too. Otherwise only white ink qualifies.
        /// </summary>
        static int SimpleSpotNegativePrintOrderCreationByCounting(bool allowNegativeIndex, int negPrintOrder, IChannel channel)
        {
            if (allowNegativeIndex)
            {
                if (ContainsProcessWhite(channel.ColorDefinition.ColorVal) || (channel.ColorDefinition.PrintOrder < 0 &&
                    channel.ColorDefinition.PrintOrder > -2048))
                {
                    channel.ColorDefinition.PrintOrder = negPrintOrder;
                    negPrintOrder--;
                }
            }
            else
            {
                if (ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                {
                    channel.ColorDefinition.PrintOrder = negPrintOrder;
                    negPrintOrder--;
                }
            }

            return negPrintOrder;
        }

        /// <summary>
        /// Both counters are passed by ref and advanced in place for the caller's loop. The
        /// job-ticket array is only read.
        /// </summary>
        static void SimpleSpotPrintorderCreationByCounting(bool allowNegativeIndex, ref int printOrderSpot, ref int negPrintOrder, IChannel channel
            , ref int[] jobTicketPrintOrders)
        {
            if (allowNegativeIndex)
            {
                if (ContainsProcessWhite(channel.ColorDefinition.ColorVal)
                    || (channel.ColorDefinition.PrintOrder < 0 && channel.ColorDefinition.PrintOrder > -2048))
                {
                    channel.ColorDefinition.PrintOrder = negPrintOrder;
                    negPrintOrder--;
                }
                else
                {
                    channel.ColorDefinition.PrintOrder = printOrderSpot;
                    printOrderSpot++;
                }
            }
            else
            {
                if (ContainsProcessWhite(channel.ColorDefinition.ColorVal))
                {
                    channel.ColorDefinition.PrintOrder = negPrintOrder;
                    negPrintOrder--;
                }
                else
                {
                    // -1024 marks a spot without an assigned number. Example: counter 4 and
                    // job-ticket orders [4, 6] give this channel 5, and the counter becomes 6.
                    if (channel.ColorDefinition.PrintOrder == -1024)
                    {
                        while (jobTicketPrintOrders.Contains(printOrderSpot))
                        {
                            printOrderSpot++;
                        }

                        channel.ColorDefinition.PrintOrder = printOrderSpot++;
                    }
                    else
                    {
                        // Existing numbers at or above the counter are compacted down onto it.
                        // Lower numbers are left as they are.
                        if (channel.ColorDefinition.PrintOrder >= printOrderSpot)
                        {
                            channel.ColorDefinition.PrintOrder = printOrderSpot++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects distinct positive and negative print orders of spot and MultiChannel channels.
        /// The first duplicate ends the whole scan and makes the matching flag false.
        /// </summary>
        static void GetCorrectPrintorderForSpotChannelContext(IJobElement rootImageElement, int printOrderSpot, out bool posSpotCorrect, out bool negSpotCorrect)
        {
            Dictionary<int, IChannel> printOrderPosSpotChannelsDictionary = new Dictionary<int, IChannel>();
            List<int> printOrderPosSpotChannelsList = new List<int>();
            List<IChannel> printOrderPosSpotNameReferencedChannels = new List<IChannel>();

            Dictionary<int, IChannel> printOrderNegSpotChannelsDictionary = new Dictionary<int, IChannel>();
            List<int> printOrderNegSpotChannelsList = new List<int>();
            List<IChannel> printOrderNegSpotNameReferencedChannels = new List<IChannel>();

            foreach (IChannel item in ((IJobElement)rootImageElement).Channels)
            {
                if (item.ColorDefinition.ChannelColor == ChannelType.Spot
                    || item.ColorDefinition.ChannelColor == ChannelType.MultiChannel)
                {
                    if (item.ColorDefinition.PrintOrder >= 0)
                    {
                        if (!printOrderPosSpotChannelsDictionary.ContainsKey(item.ColorDefinition.PrintOrder))
                        {
                            printOrderPosSpotChannelsDictionary.Add(item.ColorDefinition.PrintOrder, item);
                            printOrderPosSpotChannelsList.Add(item.ColorDefinition.PrintOrder);
                        }
                        else
                        {
                            printOrderPosSpotNameReferencedChannels.Add(item);
                            break;
                        }
                    }
                }

                if (item.ColorDefinition.ChannelColor == ChannelType.Spot
                    || item.ColorDefinition.ChannelColor == ChannelType.MultiChannel)
                {
                    if (item.ColorDefinition.PrintOrder < 0)
                    {
                        if (!printOrderNegSpotChannelsDictionary.ContainsKey(item.ColorDefinition.PrintOrder))
                        {
                            printOrderNegSpotChannelsDictionary.Add(item.ColorDefinition.PrintOrder, item);
                            printOrderNegSpotChannelsList.Add(item.ColorDefinition.PrintOrder);
                        }
                        else
                        {
                            printOrderNegSpotNameReferencedChannels.Add(item);
                            break;
                        }
                    }
                }
            }

            posSpotCorrect = false;
            if (printOrderPosSpotChannelsList.Count > 0)
            {
                printOrderPosSpotChannelsList.Sort();
                // Distinct values with minimum s and maximum s+n-1 form a gap-free run. Example:
                // s=4 and {4,5,6} give true, while {4,6} gives false.
                if (
                    printOrderPosSpotChannelsList[0] == printOrderSpot
                    && printOrderPosSpotChannelsList[printOrderPosSpotChannelsList.Count - 1] == printOrderSpot + printOrderPosSpotChannelsList.Count - 1
                    && printOrderPosSpotNameReferencedChannels.Count == 0
                    )
                {
                    posSpotCorrect = true;
                }
            }

            negSpotCorrect = false;
            if (printOrderNegSpotChannelsList.Count > 0)
            {
                printOrderNegSpotChannelsList.Sort();
                // Only requires the highest negative value to be -1. Gaps below it are not
                // checked.
                if (printOrderNegSpotChannelsList[printOrderNegSpotChannelsList.Count - 1] == -1 && printOrderNegSpotNameReferencedChannels.Count == 0)
                {
                    negSpotCorrect = true;
                }
            }
        }

        private static bool ContainsProcessWhite(IList<QUARORIO.CPTypes.ColorDefinition.ColorVal> iList)
        {
            // A null color-value list means no white-layer ink.
            if (iList == null) { return false; }
            return ColorContextTool.HasWhiteLayerInk(iList);
        }

        #endregion private helper methods
    }
}
