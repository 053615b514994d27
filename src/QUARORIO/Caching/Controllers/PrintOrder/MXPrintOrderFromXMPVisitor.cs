/*
 * Sets channel print orders from the colour definitions stored in an image's XMP data.
 * IsProfileXmpPrintOrder reports whether XMP defines the print order, which requires an image with
 * no standard definition, a successful XMP read, and one of two vendor schemas marked as defining
 * order. VisitImageChannelsIntern handles two layouts. The QUARORIODevicen layout numbers channels
 * from 0 in XMP name order, then any remaining Multi ICC channels, then all remaining channels.
 * The QUARORIODotContoneDevicen layout keeps 0–3 for cyan, magenta, yellow and black and gives the
 * other named channels numbers from 4 upward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    /// <summary>
    /// Print order visitor 
    /// </summary>
    internal class MXPrintOrderFromXMPVisitor : XMPPrintOrderVisitorBase
    {

        public static bool IsProfileXmpPrintOrder(IImage rootImageElement)
        {
            if (rootImageElement.ColorProcess.TypeOfStandardDefinition != StandardType.None)
                return false;

            string schemaNS = null;
            IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> xmpColors;
            // The schemaNS returned by this read is the value that IsPrintOrderDefinedByXmp checks
            // for each vendor.
            IQuarorioResult result = ImageXMP.GetXmpColorDefinition(rootImageElement, out xmpColors, out schemaNS);

            if (result.Succeeded == false)
                return false;

            if (ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.QUARORIODevicen, schemaNS))
                return true;

            if (ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.QUARORIODotContoneDevicen, schemaNS))
                return true;

            return false;
        }


        public static void DebugChannelList(string name4Print, IImage image)
        {
        }

        protected override void VisitImageChannelsIntern(IImage image)
        {
            DebugChannelList("InChannel", image);
            IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> xmpColors;
            string schemaNS;
            IQuarorioResult result = ImageXMP.GetXmpColorDefinition(image, out xmpColors, out schemaNS);

            // If the read fails, or neither vendor key is present, no print order is changed.
            if (result.Succeeded && xmpColors.ContainsKey(ImageXMPUtilities.XMPVendor.QUARORIODevicen))
            {
                List<Guid> processedIDs = new List<Guid>();
                int identifiedOrder = 0;
                // The counter advances once for each XMP name that matched at least one channel.
                // Several channels matching the same name therefore share one number, and a name
                // with no match uses none. For example, the XMP names Cyan, Foo, Orange with
                // channels Cyan and Orange give Cyan 0 and Orange 1.
                foreach (string channelName in xmpColors[ImageXMPUtilities.XMPVendor.QUARORIODevicen].Keys)
                {
                    bool channelFound = false;
                    foreach (IChannel chl in image.Channels)
                    {
                        // The Multi ICC channel name is preferred when it is set. The XMP name
                        // also matches when it equals "Process " plus this name, ignoring case, so
                        // "Process Cyan" matches a channel named Cyan.
                        string tmpChannelName = string.IsNullOrEmpty(chl.MultiICCChannelName) ? chl.ChannelName : chl.MultiICCChannelName;
                        //Set the print order id
                        if (channelName.Equals(tmpChannelName, StringComparison.InvariantCultureIgnoreCase) ||
                            (channelName.StartsWith("Process ", StringComparison.InvariantCultureIgnoreCase) && channelName.Equals("Process " + tmpChannelName, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            chl.ColorDefinition.PrintOrder = identifiedOrder;
                            // The IDs recorded here keep these channels out of both trailing
                            // passes.
                            processedIDs.Add(chl.ID);
                            channelFound = true;
                        }
                    }
                    if (channelFound)
                        identifiedOrder++;
                }

                //The Multi-ICC channels should be second.
                foreach (IChannel chl in image.Channels)
                {
                    // Unmatched Multi ICC channels come next, in channel-list order. The following
                    // pass then numbers every remaining channel after them.
                    if (!processedIDs.Contains(chl.ID) && chl.IsMultiICC)
                    {
                        chl.ColorDefinition.PrintOrder = identifiedOrder;
                        identifiedOrder++;
                    }
                }
                //at the end the not xmp colors
                foreach (IChannel chl in image.Channels)
                {
                    if (!processedIDs.Contains(chl.ID) && !chl.IsMultiICC)
                    {
                        chl.ColorDefinition.PrintOrder = identifiedOrder;
                        identifiedOrder++;
                    }
                }
                // Records that the order came from XMP. Only this vendor branch sets the method.
                image.LastChannelOrderCreationMethod = ChannelOrder.Method.OrderByXMP;
            }
            else if (result.Succeeded && xmpColors.ContainsKey(ImageXMPUtilities.XMPVendor.QUARORIODotContoneDevicen))
            {
                List<Guid> processedIDs = new List<Guid>();

                // NOTE: first 4 free for CMYK. other channels are Spot, MXN, ICC, CIC, .............
                int identifiedOrder = 4;

                // The order list read from the schema is preferred. When it is null or empty, the
                // keys of the vendor's colour dictionary are used instead.
                ICollection<string> channelNamesInXmpOrdered = GetChannelOrderAndNamesFromXMP(schemaNS);

                if (channelNamesInXmpOrdered == null || channelNamesInXmpOrdered.Count == 0)
                    channelNamesInXmpOrdered = xmpColors[ImageXMPUtilities.XMPVendor.QUARORIODotContoneDevicen].Keys;

                // The value returned here replaces the counter, so the name loop below continues
                // numbering from that point.
                identifiedOrder = GetPrintOrderIndex(image, processedIDs, identifiedOrder, channelNamesInXmpOrdered);


                foreach (string channelName in channelNamesInXmpOrdered)
                {
                    foreach (IChannel chl in image.Channels)
                    {
                        //Set the print order id
                        string tmpChannelName = string.IsNullOrEmpty(chl.MultiICCChannelName) ? chl.ChannelName : chl.MultiICCChannelName;
                        // Channels whose colour type is in mxProcessChTypes are skipped. Names are
                        // compared through aliases, and only the first channel that matches each
                        // XMP name is numbered, because of the break.
                        if (mxProcessChTypes.Contains(chl.ColorDefinition.ChannelColor) == false 
                            && ColorspaceFromChannels.CompareToAliases(tmpChannelName, channelName))
                        {
                            chl.ColorDefinition.PrintOrder = identifiedOrder;
                            processedIDs.Add(chl.ID);
                            identifiedOrder++;
                            break;
                        }
                    }
                }

                DebugChannelList("SortChannel", image);

                //at the end the not xmp colors
                foreach (IChannel chl in image.Channels)
                {
                    // Unmatched cyan, magenta, yellow and black channels get the fixed values 0–3.
                    // Any other unmatched channel is appended after the last assigned number. For
                    // example, if named channels received 4 and 5, an unmatched spot channel gets
                    // 6 and an unmatched magenta channel gets 1.
                    if (!processedIDs.Contains(chl.ID))
                    {
                        // NOTE: the first 4 channel are free for CMYK
                        if (chl.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Cyan)
                        {
                            chl.ColorDefinition.PrintOrder = 0;
                        }
                        else if (chl.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Magenta)
                        {
                            chl.ColorDefinition.PrintOrder = 1;
                        }
                        else if (chl.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Yellow)
                        {
                            chl.ColorDefinition.PrintOrder = 2;
                        }
                        else if (chl.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Black)
                        {
                            chl.ColorDefinition.PrintOrder = 3;
                        }
                        else
                        {
                            chl.ColorDefinition.PrintOrder = identifiedOrder;
                            identifiedOrder++;
                        }
                    }
                }
            }
            DebugChannelList("OutChannel", image);
        }
    }
}
