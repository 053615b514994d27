/*
 * Assigns print orders to an image's channels from the print order stored in its XMP color
 * definition, using either the AdobePS or the OpenColor vendor entry, and then moves non-MultiICC
 * channels out of the range spanned by MultiICC channels. IsOpenColorXmpPrintOrderStrategy decides
 * whether this visitor applies to a root image. VisitImageChannelsIntern, an override of
 * XMPPrintOrderVisitorBase, rewrites ColorDefinition.PrintOrder in place on each channel. In both
 * vendor branches, channels matched to an XMP layer are numbered first, then unmatched MultiICC
 * channels, then the remaining channels, each taking the next free number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Comparers;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Interfaces.QuarorioResult;
using System.Linq;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    class DynamicMXNPrintOrderFromXMPVisitor : XMPPrintOrderVisitorBase
    {
        /// <summary>
        /// Returns true only when the image has no known standard type, has an XMP source
        /// description and has readable XMP color data. It then also needs either an AdobePS print
        /// order together with one of three accepted earlier channel order methods, or, when there
        /// is no AdobePS print order, an OpenColor one. An AdobePS print order with any other
        /// method gives false without checking OpenColor.
        /// </summary>
        public static bool IsOpenColorXmpPrintOrderStrategy(Interfaces.IImage rootImageElement)
        {
            if(rootImageElement.ColorProcess.TypeOfStandardDefinition != CPTypes.ColorProcessing.StandardType.Unknown)
            {
                return false;
            }

            if (!(rootImageElement.SourceImageDescription is Interfaces.IXMPSourceImageDescription))
            {
                return false;
            }

            IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> allMxNames;
            string cmykProfileName;
            IQuarorioResult result = ImageXMP.GetXmpColorDefinition(rootImageElement, out allMxNames, out cmykProfileName);
            if(!result.Succeeded)
            {
                return false;
            }

            if (ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.AdobePS, cmykProfileName))
            {
                if (rootImageElement.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.NonPSXmpDynamicMxN
                    || rootImageElement.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.CmykChannels
                    || rootImageElement.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.OpenColorXmpDynamicMxN)
                {
                    return true;
                }

                return false;
            }
            else if(ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.OpenColor, cmykProfileName))
            {
                return true;
            }

            return false;
        }

        protected override void VisitImageChannelsIntern(Interfaces.IImage image)
        {
            IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> allMxNames;
            string cmykProfileName;
            IQuarorioResult result = ImageXMP.GetXmpColorDefinition(image, out allMxNames, out cmykProfileName);

            // Min and max track the print orders of MultiICC channels only, while
            // maxPrintOrderAssigned covers every channel. The sentinels stay unchanged when
            // neither branch runs or no MultiICC channel exists, and that skips the regrouping
            // step at the end.
            int channelPrintOrderMin = Int32.MaxValue;
            int channelPrintOrderMax = Int32.MinValue;
            int maxPrintOrderAssigned = Int32.MinValue;
            if (result.Succeeded && allMxNames.ContainsKey(ImageXMPUtilities.XMPVendor.AdobePS))
            {
                List<Guid> assignedPrintOrdersOfPdfMxLayers = new List<Guid>();

                var newPrintOrder = 0;

                // Each XMP layer that matches at least one channel uses up one number, and all
                // channels matching the same layer share it; layers with no matching channel leave
                // no gap. Names compare case-insensitively, and a layer "Process Cyan" also
                // matches a channel named "Cyan".
                foreach (string layerName in allMxNames[ImageXMPUtilities.XMPVendor.AdobePS].Keys)
                {
                    bool keyFound = false;

                    foreach (Interfaces.IChannel channel in image.Channels)
                    {
                        string channelName = string.IsNullOrEmpty(channel.MultiICCChannelName) ? channel.ChannelName : channel.MultiICCChannelName;

                        if (layerName.Equals(channelName, StringComparison.InvariantCultureIgnoreCase) ||
                           ((layerName.StartsWith("Process ", StringComparison.InvariantCultureIgnoreCase)
                                && layerName.Equals("Process " + channelName, StringComparison.InvariantCultureIgnoreCase))))
                        { 
                            channel.ColorDefinition.PrintOrder = newPrintOrder;

                            assignedPrintOrdersOfPdfMxLayers.Add(channel.ID);
                            keyFound = true;
                        }
                    }

                    if (keyFound)
                    {
                        ++newPrintOrder;
                    }
                }

                // Unmatched MultiICC channels are numbered after the layer-matched ones.
                // maxPrintOrderAssigned is taken here, before the next loop renumbers the other
                // unmatched channels, so for those channels it reads their earlier print order.
                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (channel.IsMultiICC)
                    {
                        if (!assignedPrintOrdersOfPdfMxLayers.Contains(channel.ID))
                        {
                            channel.ColorDefinition.PrintOrder = newPrintOrder;
                            ++newPrintOrder;
                        }
                        channelPrintOrderMin = Math.Min(channel.ColorDefinition.PrintOrder, channelPrintOrderMin);
                        channelPrintOrderMax = Math.Max(channel.ColorDefinition.PrintOrder, channelPrintOrderMax);
                    }

                    maxPrintOrderAssigned = Math.Max(maxPrintOrderAssigned, channel.ColorDefinition.PrintOrder);

                }

                // Remaining non-MultiICC channels without a layer match go last, in image channel
                // order.
                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (!assignedPrintOrdersOfPdfMxLayers.Contains(channel.ID) && !channel.IsMultiICC)
                    {
                        channel.ColorDefinition.PrintOrder = newPrintOrder;
                        ++newPrintOrder;
                    }
                }
            }
            else if (result.Succeeded && allMxNames.ContainsKey(ImageXMPUtilities.XMPVendor.OpenColor))
            {

                List<Guid> assignedPrintOrdersOfOpenColorMxLayers = new List<Guid>();

                // The order list comes from the CMYK profile name when the base helper yields one,
                // otherwise from the keys of the OpenColor XMP entry.
                ICollection<string> channelsPrintOrder = XMPPrintOrderVisitorBase.GetChannelOrderAndNamesFromXMP(cmykProfileName);

                if (channelsPrintOrder == null || channelsPrintOrder.Count == 0)
                {
                    channelsPrintOrder = allMxNames[ImageXMPUtilities.XMPVendor.OpenColor].Keys;
                }

                // The starting number is whatever GetPrintOrderIndex returns when given the newly
                // created assigned list and a start of 0.
                var newPrintOrder = GetPrintOrderIndex(image, assignedPrintOrdersOfOpenColorMxLayers, 0, channelsPrintOrder);
                // Iterate over xmp encoded order
                foreach (var layerName in channelsPrintOrder)
                { 
                    // Only the first channel in image order that is not one of the
                    // mxProcessChTypes colors and matches the layer name or an alias takes the
                    // number. Every match advances the counter by one.
                    foreach (var channel in image.Channels)
                    {
                        var curChannelName = string.IsNullOrEmpty(channel.MultiICCChannelName) ? channel.ChannelName : channel.MultiICCChannelName;

                        if (mxProcessChTypes.Contains(channel.ColorDefinition.ChannelColor) == false 
                            && ColorspaceFromChannels.CompareToAliases(curChannelName, layerName))
                        {
                            channel.ColorDefinition.PrintOrder = newPrintOrder;

                            assignedPrintOrdersOfOpenColorMxLayers.Add(channel.ID);
                            ++newPrintOrder;
                            break;
                        }
                    }
                }

                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (channel.IsMultiICC)
                    {
                        if (!assignedPrintOrdersOfOpenColorMxLayers.Contains(channel.ID))
                        {
                            channel.ColorDefinition.PrintOrder = newPrintOrder;
                            ++newPrintOrder;
                        }
                        channelPrintOrderMin = Math.Min(channel.ColorDefinition.PrintOrder, channelPrintOrderMin);
                        channelPrintOrderMax = Math.Max(channel.ColorDefinition.PrintOrder, channelPrintOrderMax);
                    }

                    maxPrintOrderAssigned = Math.Max(maxPrintOrderAssigned, channel.ColorDefinition.PrintOrder);
                }

                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (!assignedPrintOrdersOfOpenColorMxLayers.Contains(channel.ID) && !channel.IsMultiICC)
                    {
                        channel.ColorDefinition.PrintOrder = newPrintOrder;
                        ++newPrintOrder;
                    }
                }
            }

            // The sorted copy fixes the visiting order for the regrouping below, while the print
            // orders themselves change on the shared channel objects.
            List<Interfaces.IChannel> channels = new List<Interfaces.IChannel>(image.Channels);

            channels.Sort(new ComparePrintOrder());

            var newPrintOrderofMxN = channelPrintOrderMax;

            // Runs only when at least two distinct MultiICC print orders exist. Each non-MultiICC
            // channel strictly inside that range moves to the end of the MultiICC block, and the
            // channels it passes over shift down by one. Example: MultiICC A=0 and B=2, other
            // channel X=1, max assigned 2. X becomes min(2,2)=2 and the counter goes to 3. B,
            // being between 1 and 3, drops to 1, giving A=0, B=1, X=2.
            if (channelPrintOrderMin != Int32.MaxValue
                && channelPrintOrderMax != Int32.MinValue
                && channelPrintOrderMin < channelPrintOrderMax)
            {
                foreach (var channel in channels)
                {
                    if (!channel.IsMultiICC && channel.ColorDefinition.PrintOrder > channelPrintOrderMin
                        && channel.ColorDefinition.PrintOrder < channelPrintOrderMax)
                    {
                        var oldChannelPo = channel.ColorDefinition.PrintOrder;
                        // Capping by maxPrintOrderAssigned keeps the moved channel from taking a
                        // number above the highest one seen during numbering.
                        channel.ColorDefinition.PrintOrder = Math.Min(newPrintOrderofMxN, maxPrintOrderAssigned);
                        newPrintOrderofMxN++;

                        foreach (var otherChannel in channels)
                        {
                            if (channel.ID != otherChannel.ID && otherChannel.ColorDefinition.PrintOrder > oldChannelPo && otherChannel.ColorDefinition.PrintOrder < newPrintOrderofMxN)
                            {
                                otherChannel.ColorDefinition.PrintOrder--;
                            }
                        }
                    }
                }
            }
        }
    }
}
