/*
 * Orders an image's channels by the PDF printing-order list in its source description, then
 * corrects the result per profile type. Channel names are matched to list entries, including
 * entries with "#20" read as a space, and matches get consecutive numbers. Mapped-intent images
 * are renumbered through a profile-specific visitor, and matched spot channels that landed among
 * the process channels are moved after them. The remaining unmatched channels, except C, M, Y and
 * K, are appended at the end. IsSuccessfullOrdered is true only when this last step is reached.
 */
using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.StaticFct;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    internal class OutputIntentPrintOrderVisitor : PrintOrderVisitorBase
    {
        /// <summary>
        /// Reset at the start of each visit. Stays false if no channel matches the printing-order
        /// list.
        /// </summary>
        private bool _isSuccessfullOrdered;

        public bool IsSuccessfullOrdered
        {
            get { return _isSuccessfullOrdered; }
            set { _isSuccessfullOrdered = value; }
        }

        /// <summary>
        /// A non-empty printing-order list means this visitor can be applied.
        /// </summary>
        public static bool IsImageWithPrintOrderInPdf2(IImage image)
        {
            return (image.SourceImageDescription.PrintingOrder.Count > 0);
        }

        protected override void VisitImageChannelsIntern(IImage image)
        {
            _isSuccessfullOrdered = false;

            var channels = new List<IChannel>(image.Channels);
            var pdfOrderList = image.SourceImageDescription.PrintingOrder;

            string pdfList = string.Empty;
            pdfOrderList.ForEach(c => pdfList += c + " ");
            Trace(TraceLevels.Verbose, "Order against OutputIntent: " + pdfList);

            List<Guid> foundChannels = new List<Guid>();
            // Numbering starts at the index returned by GetPrintOrderIndex. The Multi ICC counter
            // starts at the same value but advances only for matched Multi ICC channels.
            int printOrderSpot = GetPrintOrderIndex(image, foundChannels, 0, pdfOrderList);
            int multiICCchannelPrintOrder = printOrderSpot;

            // Order all know channels
            foreach (string ppo in pdfOrderList)
            {
                foreach (var channel in channels)
                {
                    // A non-empty MultiICCChannelName takes precedence over ChannelName when
                    // matching.
                    string channelName = string.IsNullOrEmpty(channel.MultiICCChannelName) ? channel.ChannelName : channel.MultiICCChannelName;
                    string processNameWithoutSpaces = Regex.Replace(ppo, "#20", " ", RegexOptions.IgnoreCase);
                    if (ColorspaceFromChannels.CompareToAliases(channelName, ppo)
                        || ColorspaceFromChannels.CompareToAliases(channelName, processNameWithoutSpaces)
                        )
                    {
                        channel.ColorDefinition.PrintOrder = printOrderSpot;
                        foundChannels.Add(channel.ID);
                        printOrderSpot++;
                        // Both branches break, so each list entry numbers at most one channel: the
                        // first matching one.
                        if (channel.IsMultiICC)
                        {
                            multiICCchannelPrintOrder++;
                        }
                        else
                        {
                            // Default profiles
                            break;
                        }
                        break;
                    }
                }
            }

            // Returns with IsSuccessfullOrdered still false, leaving the existing order untouched.
            if (foundChannels.Count == 0)
            {
                // In this case nothing can be done here, so do everything with to the documented order
                return;
            }

            #region correct order

            if (image.ColorProcess.TypeOfStandardDefinition == StandardType.MappedIntent)
            {
                List<IChannel> processChannels = GetProcessChannels(channels);
                // Requires at least one process channel, because Enumerable.Min throws on an empty
                // sequence.
                int minProcessChannel = processChannels.ConvertAll(c => c.ColorDefinition.PrintOrder).Min();

                if (channels.Exists(c => c.ChannelName.StartsWith("Multi ICC: ", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // The chosen visitor renumbers the process channels starting at their current
                    // lowest number.
                    if (image.ColorProcess.TypeOfProfile == ProfileType.NScoreMS)
                    {
                        // MX_N Profiles
                        new MXNPrintOrderVisitor(false).VisitProfileChannels(image, minProcessChannel);
                    }
                    else
                    {
                        new MultiICCPrintOrderVisitor(false).VisitProfileChannels(image, minProcessChannel);
                    }
                }
                else
                {
                    // default Profiles
                    new MXPrintOrderVisitor(true).VisitProfileChannels(image, minProcessChannel);
                }

                minProcessChannel = processChannels.ConvertAll(c => c.ColorDefinition.PrintOrder).Min();
                int maxProcessChannel = processChannels.ConvertAll(c => c.ColorDefinition.PrintOrder).Max();

                // Example: process channels ending at 3 with printOrderSpot 2 move the spot
                // counter to 4. A matched spot channel numbered 2 then becomes 4.
                printOrderSpot = Math.Max(printOrderSpot, maxProcessChannel + 1);

                List<IChannel> wrongOrderedChanneles = channels.FindAll(c => foundChannels.Contains(c.ID)
                                                                            && !processChannels.Exists(pc => pc.ID == c.ID)
                                                                            && (c.ColorDefinition.PrintOrder >= minProcessChannel && c.ColorDefinition.PrintOrder <= maxProcessChannel));
                Trace(TraceLevels.Verbose, "Order wrong mapped spot channels: " + wrongOrderedChanneles.Count + " after " + maxProcessChannel);
                foreach (var wrongChannel in wrongOrderedChanneles)
                {
                    wrongChannel.ColorDefinition.PrintOrder = printOrderSpot;
                    printOrderSpot++;
                }
            }
            else
            {
                // Unmatched Multi ICC channels continue the Multi ICC counter. After each one, the
                // matched non-Multi ICC channels are renumbered to follow it, keeping their
                // relative order.
                List<IChannel> unknownChannels = channels.FindAll(c => !foundChannels.Contains(c.ID) && c.IsMultiICC);
                Trace(TraceLevels.Verbose, "Order unknown profile channels: " + unknownChannels.Count);
                foreach (var unknownChannel in unknownChannels)
                {
                    unknownChannel.ColorDefinition.PrintOrder = multiICCchannelPrintOrder;
                    multiICCchannelPrintOrder++;

                    List<IChannel> knownChannels = channels.FindAll(c => foundChannels.Contains(c.ID) && !c.IsMultiICC);

                    // a process with compound transformation but without any profile channel has no positions to sort
                    if (image.ColorProcess.TypeOfStandardDefinition != StandardType.MappedIntent && knownChannels.Count > 0)
                    {
                        // default profile
                        // after all known multi ICC channels sort all the rest 
                        printOrderSpot = multiICCchannelPrintOrder;
                        knownChannels = knownChannels.OrderBy(c => c.ColorDefinition.PrintOrder).ToList();
                        foreach (var knownChannel in knownChannels)
                        {
                            knownChannel.ColorDefinition.PrintOrder = printOrderSpot;
                            printOrderSpot++;
                        }
                    }
                }
            }

            #endregion correct order

            // Order the remaining unknown spot channels
            var unknownNonMultiICCChannels = channels.FindAll(c => !foundChannels.Contains(c.ID) && !c.IsMultiICC);
            Trace(TraceLevels.Verbose, "Order unknown spot channels: " + unknownNonMultiICCChannels.Count);
            foreach (var unknownChannel in unknownNonMultiICCChannels)
            {
                // Unmatched C, M, Y and K channels keep their existing numbers. All other
                // leftovers get consecutive numbers after everything already placed.
                if (
                    unknownChannel.ColorDefinition.ChannelColor != ChannelType.Cyan
                    && unknownChannel.ColorDefinition.ChannelColor != ChannelType.Magenta
                    && unknownChannel.ColorDefinition.ChannelColor != ChannelType.Yellow
                    && unknownChannel.ColorDefinition.ChannelColor != ChannelType.Black
                    )
                {
                    unknownChannel.ColorDefinition.PrintOrder = printOrderSpot;
                    printOrderSpot++;
                }
            }

            // Records the method used and marks the ordering as successful.
            image.LastChannelOrderCreationMethod = QUARORIO.CPTypes.Image.ChannelOrder.Method.OUTPUT_INTENT;
            _isSuccessfullOrdered = true;
        }

        #region private helper methods

        /// <summary>
        /// If any channel is named as Multi ICC, exactly those channels are the process channels.
        /// Otherwise the chromatic channels are.
        /// </summary>
        List<IChannel> GetProcessChannels(List<IChannel> channels)
        {
            if (channels.Exists(c => c.ChannelName.StartsWith("Multi ICC: ", StringComparison.InvariantCultureIgnoreCase)))
            {
                return channels.FindAll(c => c.ChannelName.StartsWith("Multi ICC: ", StringComparison.InvariantCultureIgnoreCase));
            }
            return channels.FindAll(c => c.ColorDefinition.ColorType == QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.chromatic);
        }
        #endregion private helper methods
    }
}
