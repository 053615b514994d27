/*
 * Assigns print order numbers to an image's channels through visitor classes.
 * PrintOrderVisitorBase.VisitImageChannels runs the subclass's VisitImageChannelsIntern and then
 * traces the channel names sorted by print order. GetPrintOrderIndex falls back to a fixed CMYK
 * order when exactly four process channels have no entry in a given name list.
 * XMPPrintOrderVisitorBase turns an XMP ink sequence into an ordered list of ink names and tells
 * whether any XMP vendor defines a print order. DefaultPrintOrderVisitorBase numbers channels by
 * position first, then lets subclasses handle profile channels and post-process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.StaticFct;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Comparers;
using QUARORIO.CacheStructure.Controllers.Helper;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    /// <summary>
    /// Abstract root of the print order visitors. Channels are changed in place through
    /// ColorDefinition.PrintOrder, and the static helpers keep no state beyond their arguments.
    /// </summary>
    [Log("Channels")]
    abstract internal class PrintOrderVisitorBase : global::BasicTools.TraceBase<PrintOrderVisitorBase>
    {
        /// <summary>
        /// The four process channel types listed in CMYK order, held in a single static list shared
        /// by all subclasses.
        /// </summary>
        protected static readonly List<ChannelType> mxProcessChTypes = new List<ChannelType>
        {
            ChannelType.cyan,
            ChannelType.magenta,
            ChannelType.yellow,
            ChannelType.black
        };

        /// <summary>
        /// Entry point. The subclass assigns print orders first and only then is the result logged,
        /// so the trace reflects the final numbering.
        /// </summary>
        public void VisitImageChannels(IImage image)
        {
            this.Trace(TraceLevels.Info, "Visit image channels");
            this.VisitImageChannelsIntern(image);

            // Sorting a copy leaves image.Channels in its original order; only the trace output
            // uses the ComparePrintOrder order.
            List<IChannel> cSortedChannels = new List<IChannel>(image.Channels);
            string s = string.Empty;
            cSortedChannels.Sort(new ComparePrintOrder());
            // Builds the trace text as names each followed by a space, e.g. "Cyan Magenta " for
            // two channels.
            cSortedChannels.ForEach(c => { s += c.ChannelName + " ";});
            this.Trace(TraceLevels.Info, "Result " + s);
        }

        /// <summary>
        /// Subclasses set ColorDefinition.PrintOrder on the image's channels here.
        /// </summary>
        protected abstract void VisitImageChannelsIntern(IImage image);

        /// <summary>
        /// Returns the next free print order index. foundChannels receives the IDs of channels
        /// given a print order here, and orderedAndConvertedColorNames is the list of known ink
        /// names to match against. Example: with index 2 and cyan, magenta, yellow and black all
        /// absent from the names, the channels get orders 0 to 3 and 4 is returned. If the count of
        /// absent process channels is not exactly four, nothing changes and 2 is returned.
        /// </summary>
        protected static int GetPrintOrderIndex(IImage image, List<Guid> foundChannels, int index, ICollection<string> orderedAndConvertedColorNames)
        {
            int numOfMissingProcColorDef = 0;
            // Despite its name, this list first holds every channel whose color definition is of
            // process type; the count below decides which of them are missing.
            List<IChannel> missingProcessChannels = image.Channels.Where(chn => chn.ColorDefinition.ColorType == QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.process).ToList();
            //Find out the number of missing process colors
            missingProcessChannels.ForEach(chn =>
            {
                // The multi-ICC channel name takes precedence when set; otherwise the plain
                // channel name is matched.
                string searchProcessChannelName = String.IsNullOrEmpty(chn.MultiICCChannelName) ? chn.ChannelName : chn.MultiICCChannelName;
                // A channel counts as missing when no list entry equals its name ignoring case,
                // e.g. "cyan" matches "Cyan".
                if (String.IsNullOrEmpty(orderedAndConvertedColorNames.FirstOrDefault(channelNameFromImagePrintOrder => channelNameFromImagePrintOrder.Equals(searchProcessChannelName, StringComparison.InvariantCultureIgnoreCase))))
                {
                    numOfMissingProcColorDef++;
                }
            }
            );
            //if all colors are missing process colors
            //then use default process color order [CMYK]
            if (numOfMissingProcColorDef == 4)
            {
                // Runs only when exactly four process channels are missing; cyan, magenta, yellow
                // and black get the fixed orders 0 to 3.
                missingProcessChannels.ForEach(chn =>
                {
                    if (chn.ColorDefinition.ChannelColor == ChannelType.cyan)
                    {
                        chn.ColorDefinition.PrintOrder = 0;
                        // Lifts index to at least 4, so channels numbered from it afterwards start
                        // beyond the CMYK slots; a higher incoming index is kept.
                        index = Math.Max(4, index);
                        foundChannels.Add(chn.ID);

                    }
                    else if (chn.ColorDefinition.ChannelColor == ChannelType.magenta)
                    {
                        chn.ColorDefinition.PrintOrder = 1;
                        index = Math.Max(4, index);
                        foundChannels.Add(chn.ID);
                    }
                    else if (chn.ColorDefinition.ChannelColor == ChannelType.yellow)
                    {
                        chn.ColorDefinition.PrintOrder = 2;
                        index = Math.Max(4, index);
                        foundChannels.Add(chn.ID);
                    }
                    else if (chn.ColorDefinition.ChannelColor == ChannelType.black)
                    {
                        chn.ColorDefinition.PrintOrder = 3;
                        index = Math.Max(4, index);
                        foundChannels.Add(chn.ID);
                    }
                    else
                    {
                        // Any other process channel takes the current index and advances it, e.g.
                        // index 4 gives order 4 and leaves index at 5.
                        chn.ColorDefinition.PrintOrder = index++;
                        foundChannels.Add(chn.ID);
                    }
                });
            }
            // index is a value parameter, so the caller sees the advanced value only through this
            // return.
            return index;
        }
    }

    /// <summary>
    /// Adds XMP-based helpers for visitors whose print order can come from the image's XMP color
    /// metadata.
    /// </summary>
    internal abstract class XMPPrintOrderVisitorBase : PrintOrderVisitorBase
    {
        /// <summary>
        /// Parses an XMP color node string and returns ink names in their XMP sequence order, each
        /// built from an optional type, the name and an optional book suffix. Returns null when
        /// there is no egGr:inks element under the document element, and an empty list when the
        /// sequence has no named inks. Example: type "spot", name "Orange" and book "pms1000c" give
        /// "spot Orange C".
        /// </summary>
        protected static List<string> GetChannelOrderAndNamesFromXMP(string completeColorXmpNode)
        {
            XmlDocument xmlDocColorEx = XmlUtil.GetXmlDocumentFromString(completeColorXmpNode);

            XmlNamespaceManager xmlNsManagerGr = new XmlNamespaceManager(xmlDocColorEx.NameTable);
            // All three prefixes are bound to the same namespace value, so the XPath lookups below
            // resolve within that one namespace.
            xmlNsManagerGr.AddNamespace("egGr", ImageXMPUtilities.XMPDummyNamespaceValue);
            xmlNsManagerGr.AddNamespace("egInk", ImageXMPUtilities.XMPDummyNamespaceValue);
            xmlNsManagerGr.AddNamespace("rdf", ImageXMPUtilities.XMPDummyNamespaceValue);

            List<string> listChannelOrderAndName = null;

            XmlNode xmlNodeGrInks = xmlDocColorEx.DocumentElement.SelectSingleNode("egGr:inks", xmlNsManagerGr);
            if (xmlNodeGrInks != null)
            {
                var lStringBuilder = new StringBuilder();
                char lDelimeterChar = ' ';
                string currentColorNameAndBook = string.Empty;

                XmlNodeList xmlNodeListInks = xmlNodeGrInks.SelectNodes("rdf:Seq/rdf:li", xmlNsManagerGr);
                // Only rdf:li items under an rdf:Seq child are read, and their document order is
                // the order kept in the list.
                if(xmlNodeListInks==null)
                {
                    return listChannelOrderAndName;
                }
                listChannelOrderAndName = new List<string>(xmlNodeListInks.Count);

                foreach (XmlNode xmlNodeListInk in xmlNodeListInks)
                {
                    //Name
                    if (xmlNodeListInk != null)
                    {
                        XmlNode xmlNodeInkName = xmlNodeListInk.SelectSingleNode("egInk:name", xmlNsManagerGr);
                        XmlNode xmlNodeInkBook = xmlNodeListInk.SelectSingleNode("egInk:book", xmlNsManagerGr);
                        XmlNode xmlNodeInkType = xmlNodeListInk.SelectSingleNode("egInk:type", xmlNsManagerGr);


                        if (xmlNodeInkName != null)
                        {
                            // A trimmed ink type other than process or designer, in any case, is
                            // written first and followed by a space.
                            if (xmlNodeInkType != null && !String.IsNullOrEmpty(xmlNodeInkType.InnerText))
                            {
                                var txt = xmlNodeInkType.InnerText.Trim();
                                if ((txt.Equals("process", StringComparison.InvariantCultureIgnoreCase) == false) &&
                                    (txt.Equals("designer", StringComparison.InvariantCultureIgnoreCase) == false))
                                {
                                    lStringBuilder.Append(txt);
                                    lStringBuilder.Append(lDelimeterChar);
                                }
                            }
                            // The name is appended untrimmed.
                            lStringBuilder.Append(xmlNodeInkName.InnerText);
                            // A book other than none or process adds a suffix. The book names
                            // below are compared case-sensitively, so an unlisted or differently
                            // cased book adds nothing.
                            if (xmlNodeInkBook != null && !String.IsNullOrEmpty(xmlNodeInkBook.InnerText))
                            {
                                var txt = xmlNodeInkBook.InnerText.Trim();
                                if ((txt.Equals("none", StringComparison.InvariantCultureIgnoreCase) == false) &&
                                    (txt.Equals("process", StringComparison.InvariantCultureIgnoreCase) == false))
                                {
                                    // pms1000c gives " C", e.g. "Orange" becomes "Orange C".
                                    if (txt.Equals("pms1000c"))
                                    {
                                        lStringBuilder.Append(" ");
                                        lStringBuilder.Append("C");
                                    }
                                    else if (txt.Equals("pms1000u") || txt.Equals("goeu") || txt.Equals("ppasu"))
                                    {
                                        // These books add the delimiter and then " U", so two
                                        // spaces come before the U.
                                        lStringBuilder.Append(lDelimeterChar);
                                        lStringBuilder.Append(" ");
                                        lStringBuilder.Append("U");
                                    }
                                    else if (txt.Equals("pms1000m"))
                                    {
                                        // pms1000m gives " M".
                                        lStringBuilder.Append(" ");
                                        lStringBuilder.Append("M");
                                    }
                                }
                            }
                            // The builder is cleared for the next ink. A duplicate composed name
                            // is not added again, so its first position wins.
                            currentColorNameAndBook = lStringBuilder.ToString();
                            lStringBuilder.Clear();
                            if (!(listChannelOrderAndName.Contains(currentColorNameAndBook)))
                            {
                                listChannelOrderAndName.Add(currentColorNameAndBook);
                            }
                        }
                    }
                }
            }

            return listChannelOrderAndName;
        }

        //# [21151] Improved image XMP metadata processing
        public static bool IsImageWithPrintOrderInXmp(IImage image)
        {
            // True only when the source description is an XMP description, the XMP color
            // definition is read successfully and at least one XMPVendor value reports a print
            // order in that XMP.
            bool isPrintOrdInXmp = false;

            // The && operator keeps GetXmpColorDefinition from being called for non-XMP source
            // descriptions; xmpColorDefs is not used further here.
            if (image.SourceImageDescription is IXMPSourceImageDescription && ImageXMP.GetXmpColorDefinition(image, out var xmpColorDefs, out string completeColorXmpNode).Succeeded)
            {
                // Checks vendors in enum order and stops at the first one that defines a print
                // order.
                foreach (ImageXMPUtilities.XMPVendor vendor in Enum.GetValues(typeof(ImageXMPUtilities.XMPVendor)))
                {
                    if (ImageXMP.IsPrintOrderDefinedByXmp(vendor, completeColorXmpNode))
                    {
                        isPrintOrdInXmp = true;
                        break;
                    }
                }
            }

            return isPrintOrdInXmp;
        } 
    }

    /// <summary>
    /// Visitor skeleton that numbers channels by position before the subclass handles profile
    /// channels.
    /// </summary>
    abstract internal class DefaultPrintOrderVisitorBase : PrintOrderVisitorBase
    {
        /// <summary>
        /// The order is fixed: position numbering first, so VisitProfileChannels starts from a
        /// complete baseline, then the post-processing hook.
        /// </summary>
        protected override void VisitImageChannelsIntern(IImage image)
        {
            this.PreprocessPrintOrder(image);
            this.VisitProfileChannels(image);
            this.PostprocessPrintOrder(image);
        }

        /// <summary>
        /// Sets each channel's print order to its position in image.Channels. Example: cyan, an
        /// embedded image and a spot channel give 0, unchanged and 2.
        /// </summary>
        protected void PreprocessPrintOrder(IImage image)
        {
            int index = 0;
            foreach (IChannel chn in image.Channels)
            {
                // Embedded image and proofing helper channels keep whatever print order they
                // already have.
                if (chn.ColorDefinition.ChannelColor != ChannelType.embeddedimage && chn.ColorDefinition.ChannelColor != QUARORIO.BasicTypes.Types.ChannelType.quarorio_proofinghelper)
                {
                    chn.ColorDefinition.PrintOrder = index;
                }
                // Incremented for skipped channels too, so numbers stay equal to positions and
                // leave gaps.
                ++index;
            }
        }

        /// <summary>
        /// Subclasses assign print orders for profile channels here.
        /// </summary>
        protected abstract void VisitProfileChannels(IImage image);

        /// <summary>
        /// Optional hook, empty by default.
        /// </summary>
        protected virtual void PostprocessPrintOrder(IImage image)
        {
        }
    }
}
