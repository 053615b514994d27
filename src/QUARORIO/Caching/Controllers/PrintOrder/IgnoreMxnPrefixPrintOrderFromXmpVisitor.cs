/*
 * Assigns channel print orders from an image's XMP color definition, using either the AdobePS or
 * the OpenColor vendor entry. Layer-matched channels are numbered first and every other channel
 * follows in image channel order. Unlike the dynamic visitor, it treats MultiICC channels no
 * differently and does no regrouping. After either branch it records CmykChannels as the image's
 * LastChannelOrderCreationMethod, which is one of the methods IsOpenColorXmpPrintOrderStrategy
 * accepts. When the XMP data cannot be read or holds neither vendor, no channel is changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Comparers;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    class IgnoreMxnPrefixPrintOrderFromXmpVisitor : XMPPrintOrderVisitorBase
    {
        protected override void VisitImageChannelsIntern(Interfaces.IImage image)
        {
            IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> allMxNames;
            string cmykProfileName;
            IQuarorioResult result = ImageXMP.GetXmpColorDefinition(image, out allMxNames, out cmykProfileName);
            if (result.Succeeded && allMxNames.ContainsKey(ImageXMPUtilities.XMPVendor.AdobePS))
            {
                List<Guid> assignedPrintOrdersOfPdfMxLayers = new List<Guid>();

                var newPrintOrder = 0;

                // AdobePS layers match on ChannelName alone, either with an exact case-sensitive
                // comparison or as "Process " plus that name. All channels matching one layer
                // share its number, and unmatched layers leave no gap.
                foreach (string layerName in allMxNames[ImageXMPUtilities.XMPVendor.AdobePS].Keys)
                {
                    var keyFound = false;
                    foreach (Interfaces.IChannel channel in image.Channels)
                    {
                        if (channel.ChannelName == layerName ||
                           (layerName.StartsWith("Process ") 
                                && "Process " + channel.ChannelName == layerName))
                        {
                            channel.ColorDefinition.PrintOrder = newPrintOrder;

                            assignedPrintOrdersOfPdfMxLayers.Add(channel.ID);
                            keyFound = true;
                        }

                    }

                    if(keyFound)
                    {
                        ++newPrintOrder;
                    }
                }

                // Every channel not matched to a layer, MultiICC or not, is numbered after the
                // matched ones.
                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (!assignedPrintOrdersOfPdfMxLayers.Contains(channel.ID))
                    {
                        channel.ColorDefinition.PrintOrder = newPrintOrder;
                        ++newPrintOrder;
                    }
                }

                image.LastChannelOrderCreationMethod =
                    CPTypes.Image.ChannelOrder.Method.CmykChannels;
            }
            else if (result.Succeeded && allMxNames.ContainsKey(ImageXMPUtilities.XMPVendor.OpenColor))
            {
                List<Guid> assignedPrintOrdersOfOpenColorMxLayers = new List<Guid>();

                var newPrintOrder = 0;
                
                // The order list comes from the CMYK profile name, falling back to the keys of the
                // OpenColor XMP entry when it is null or empty.
                ICollection<string> channelsPrintOrder = XMPPrintOrderVisitorBase.GetChannelOrderAndNamesFromXMP(cmykProfileName);

                if (channelsPrintOrder == null || channelsPrintOrder.Count == 0)
                {
                    channelsPrintOrder = allMxNames[ImageXMPUtilities.XMPVendor.OpenColor].Keys;
                }

                // The counter starts at the value GetPrintOrderIndex returns for the newly created
                // assigned list and a start of 0.
                newPrintOrder = GetPrintOrderIndex(image, assignedPrintOrdersOfOpenColorMxLayers, newPrintOrder, channelsPrintOrder);
                   
                // Iterate over xmp encoded order
                foreach (var layerName in channelsPrintOrder)
                {
                    var keyFound = false;
                    foreach (var channel in image.Channels)
                    {
                        var curChannelName = string.IsNullOrEmpty(channel.MultiICCChannelName) ? channel.ChannelName : channel.MultiICCChannelName;
                        // A channel matches using its MultiICC name, or ChannelName when that is
                        // empty. The comparison is either case-insensitive equality or one of the
                        // prefix, suffix and suffix-context alias checks on upper-cased names.
                        // Unlike the dynamic visitor, several channels may share one layer's
                        // number.
                        if (layerName.Equals(curChannelName, StringComparison.InvariantCultureIgnoreCase) ||
                            ColorspaceFromChannels.TryToPreferSuffixContext(curChannelName.ToUpper(), layerName.ToUpper()) ||
                            (ColorspaceFromChannels.SearchColorPrefixAlias(curChannelName.ToUpper(), layerName.ToUpper())) || (ColorspaceFromChannels.SearchColorSuffixAlias(curChannelName.ToUpper(), layerName.ToUpper())))
                        {
                            channel.ColorDefinition.PrintOrder = newPrintOrder;

                            assignedPrintOrdersOfOpenColorMxLayers.Add(channel.ID);
                            keyFound = true;
                        }
                    }
                    if(keyFound)
                    {
                        ++newPrintOrder;
                    }
                }

                foreach (Interfaces.IChannel channel in image.Channels)
                {
                    if (!assignedPrintOrdersOfOpenColorMxLayers.Contains(channel.ID))
                    {
                        channel.ColorDefinition.PrintOrder = newPrintOrder;
                        ++newPrintOrder;
                    }
                }

                image.LastChannelOrderCreationMethod = CPTypes.Image.ChannelOrder.Method.CmykChannels;
            }
        }
    }
}
