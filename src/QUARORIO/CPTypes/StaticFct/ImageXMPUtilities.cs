/*
 * Reads color and creation information from an image's XMP packet, which arrives as an XML string.
 * It parses the string into an XmlDocument and scans every rdf:Description element for
 * vendor-specific child nodes. GetXmpColorDefinition and GetXmpColorSequence fill a per-vendor
 * table of channel names and also return the outer XML of the Description that held the colors.
 * That string can then be passed to IsPrintOrderDefinedByXMP, so the extraction call comes first.
 * GetCreationMetadata works on the same XMP independently, and parse errors are logged and turned
 * into empty or false results instead of being thrown to the caller.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.StaticFct
{
    /// <summary>
    /// Stateless holder of static helpers; the only data shared between calls are the read-only
    /// namespace value and the read-only tag list.
    /// </summary>
    public class ImageXMPUtilities
    {
        /// <summary>
        /// Esko is 0 and the following values count up by one, so QUARORIOPartnerware is 8; of
        /// these, the methods in this class only act on MatchMyColor and Esko.
        /// </summary>
        public enum XMPVendor : int
        {
            Esko = 0,
            MatchMyColor,
            AdobePS,
            OpenColor,
            QUARORIODevicen,
            QUARORIODotContoneDevicen,
            DEFAULT,
            ENFOCUS,
            QUARORIOPartnerware,
        }

        /// <summary>
        /// Bound to every prefix the methods register, so each prefixed XPath step matches only
        /// elements whose namespace URI equals this value, whatever prefix the XMP itself uses for
        /// that URI.
        /// </summary>
        public static readonly string XMPDummyNamespaceValue = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Returns true if the print order is defined by the 'printOrderSet' element withis the XMP data else false (no print order defined)
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="completeColorXmpNode"></param>
        /// <returns></returns>
        public static bool IsPrintOrderDefinedByXMP(XMPVendor vendor, string completeColorXmpNode)
        {
            // Starts false so that an unhandled vendor, empty input or a caught parse error all
            // report that no print order is defined.
            bool printOrderAuthor = false;

            if (XMPVendor.MatchMyColor == vendor)
            {
                try
                {
                    // Null or empty XMP skips parsing entirely and leaves the result false.
                    if (!string.IsNullOrEmpty(completeColorXmpNode))
                    {
                        global::System.Xml.XmlDocument xmlDocumentXmpData = Tools.XML.XmlUtil.GetXmlDocumentFromString(completeColorXmpNode);

                        global::System.Xml.XmlNamespaceManager xmlNsManagerForXmpData = new global::System.Xml.XmlNamespaceManager(xmlDocumentXmpData.NameTable);
                        xmlNsManagerForXmpData.AddNamespace("mmcPrint", XMPDummyNamespaceValue);
                        xmlNsManagerForXmpData.AddNamespace("rdf", XMPDummyNamespaceValue);
                                                
                        string printOrderXPath = "mmcPrint:printOrderSet";

                        //always have to iterate all rdf:description elements com as MatchMyColour we not know where data is exactly located
                        foreach (global::System.Xml.XmlNode rdfDescriptionNode in xmlDocumentXmpData.GetElementsByTagName("rdf:Description"))
                        {
                            // GetElementsByTagName matched the Description elements by their
                            // literal qualified name, so they must use the rdf prefix; the
                            // relative XPath then inspects only their direct children.
                            global::System.Xml.XmlNode printOrderSetNode = rdfDescriptionNode.SelectSingleNode(printOrderXPath, xmlNsManagerForXmpData);
                            if (null != printOrderSetNode)
                            {
                                string printOrderSetValue = printOrderSetNode.InnerText;
                                if (!string.IsNullOrEmpty(printOrderSetValue))
                                {
                                    // Case-insensitive comparison with Boolean.TrueString: "true",
                                    // "True" or "TRUE" set the flag, while "1", "yes" or padded
                                    // text such as " true" do not; the first match ends the loop.
                                    if (global::System.Boolean.TrueString.ToLowerInvariant() == printOrderSetValue.ToLowerInvariant())
                                    {
                                        printOrderAuthor = true;
                                        //Print order defined by XMP
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (global::System.Xml.XPath.XPathException ex)
                {
                    // Malformed XML or a failing XPath is logged and reported as no print order
                    // instead of propagating to the caller.
                    Logging.LogException(ex);
                    printOrderAuthor = false;
                }
                catch (global::System.Xml.XmlException ex)
                {
                    Logging.LogException(ex);
                    printOrderAuthor = false;
                }
            }
            else if (XMPVendor.Esko == vendor)
            {
                try
                {
                    if (!string.IsNullOrEmpty(completeColorXmpNode))
                    {
                        global::System.Xml.XmlDocument xmlDocumentXmpData = Tools.XML.XmlUtil.GetXmlDocumentFromString(completeColorXmpNode);

                        global::System.Xml.XmlNamespaceManager xmlNsManagerForXmpData = new global::System.Xml.XmlNamespaceManager(xmlDocumentXmpData.NameTable);
  
                        xmlNsManagerForXmpData.AddNamespace("egGr", XMPDummyNamespaceValue);
                        xmlNsManagerForXmpData.AddNamespace("rdf", XMPDummyNamespaceValue);

                        // For Esko the mere presence of an egGr:inks child in any Description
                        // counts as a defined print order; the ink list itself is not read.
                        string printOrderXPath = "egGr:inks";

                        //always have to iterate all rdf:description elements com as MatchMyColour we not know where data is exactly located
                        foreach (global::System.Xml.XmlNode rdfDescriptionNode in xmlDocumentXmpData.GetElementsByTagName("rdf:Description"))
                        {
                            global::System.Xml.XmlNode printOrderSetNode = rdfDescriptionNode.SelectSingleNode(printOrderXPath, xmlNsManagerForXmpData);
                            if (null != printOrderSetNode)
                            {
                                printOrderAuthor = true;
                                //Print order defined by XMP
                                break;
                            }
                        }
                    }
                }
                catch (global::System.Xml.XPath.XPathException ex)
                {
                    Logging.LogException(ex);
                    printOrderAuthor = false;
                }
                catch (global::System.Xml.XmlException ex)
                {
                    Logging.LogException(ex);
                    printOrderAuthor = false;
                }
            }

            return printOrderAuthor;
        }
        /// <summary>
        /// extract the XMP standard colors from an image (defined by page 7 or 8)
        /// </summary>
        /// <param name="sourceImageDescription"></param>
        /// <param name="xmpColorDefinitionsByVendorLut"></param>
        /// <param name="completeColorXmpNode">XMP node which contains the color definitions</param>
        /// <returns></returns>
        public static IQuarorioResult GetXmpColorDefinition(IXMPSourceImageDescription sourceImageDescription, out IDictionary<XMPVendor, IDictionary<string, string>> xmpColorDefinitionsByVendorLut, out string completeColorXmpNode)
        {
            // Both out values are assigned before any check, so every return path, including a
            // null description, hands back at least an empty table and an empty string.
            xmpColorDefinitionsByVendorLut = new Dictionary<XMPVendor, IDictionary<string, string>>();
            completeColorXmpNode = string.Empty;

            if (null != sourceImageDescription)
            {
                try
                {
                    string xmp = sourceImageDescription.XMP;
                    if (!string.IsNullOrEmpty(xmp))
                    {
                        global::System.Xml.XmlDocument xmlDocumentOfXmpData = Tools.XML.XmlUtil.GetXmlDocumentFromString(xmp);

                        global::System.Xml.XmlNamespaceManager xmlNsManagerForThumbnailImage = new global::System.Xml.XmlNamespaceManager(xmlDocumentOfXmpData.NameTable);
                        xmlNsManagerForThumbnailImage.AddNamespace("mmcPrint", XMPDummyNamespaceValue);
                        xmlNsManagerForThumbnailImage.AddNamespace("egGr", XMPDummyNamespaceValue);
                        xmlNsManagerForThumbnailImage.AddNamespace("egInk", XMPDummyNamespaceValue);
                        xmlNsManagerForThumbnailImage.AddNamespace("rdf", XMPDummyNamespaceValue);

                        //always have to iterate all rdf:description elements com as MatchMyColour we not know where data is exactly located
                        foreach (global::System.Xml.XmlNode rdfDescriptionNode in xmlDocumentOfXmpData.GetElementsByTagName("rdf:Description"))
                        {
                            #region MatchMyColor
                            // Within one Description the MatchMyColor block runs before the Esko
                            // block, so finding mmcPrint:channels here fills completeColorXmpNode
                            // and thereby keeps the Esko block from also using this Description.
                            global::System.Xml.XmlNode matchMyColorChannelsNode = rdfDescriptionNode.SelectSingleNode("mmcPrint:channels", xmlNsManagerForThumbnailImage);
                            if (null != matchMyColorChannelsNode)
                            {
                                //use the entire node to look for page transitions (since different vendors have different XPATH templates)   
                                completeColorXmpNode = rdfDescriptionNode.OuterXml;

                                global::System.Xml.XmlNodeList colorNameNodeList = matchMyColorChannelsNode.SelectNodes("rdf:Seq/rdf:li", xmlNsManagerForThumbnailImage);
                                if (null != colorNameNodeList)
                                {
                                    // The indexer replaces any earlier MatchMyColor table, and
                                    // completeColorXmpNode was just overwritten, so when several
                                    // Descriptions hold mmcPrint:channels the last one decides
                                    // both outputs.
                                    xmpColorDefinitionsByVendorLut[XMPVendor.MatchMyColor] = new Dictionary<string, string>();

                                    foreach (global::System.Xml.XmlNode pageColorNode in colorNameNodeList)
                                    {
                                        global::System.Xml.XmlNode pageColorNameAsNode = pageColorNode.SelectSingleNode("mmcPrint:name", xmlNsManagerForThumbnailImage);
                                        // A channel without an mmcPrint:name child is keyed by the
                                        // empty string.
                                        string pageColorNameAsStr = string.Empty;
                                        if (null != pageColorNameAsNode)
                                        {
                                            pageColorNameAsStr = pageColorNameAsNode.InnerText;
                                        }

                                        // The value is the name inside mmcPrint:colibriStandard
                                        // when present, otherwise empty; for example, an item
                                        // named "Spot 1" without colibriStandard gives the entry
                                        // "Spot 1" -> "".
                                        global::System.Xml.XmlNode colibriColorNode = pageColorNode.SelectSingleNode("mmcPrint:colibriStandard", xmlNsManagerForThumbnailImage);
                                        if (null != colibriColorNode)
                                        {
                                            string xmpColorName = colibriColorNode.SelectSingleNode("mmcPrint:name", xmlNsManagerForThumbnailImage).InnerText;
                                            // No ContainsKey check is made here, so a repeated
                                            // channel name makes the dictionary's Add throw
                                            // ArgumentException, which neither catch clause below
                                            // handles.
                                            xmpColorDefinitionsByVendorLut[XMPVendor.MatchMyColor].Add(new KeyValuePair<string, string>(pageColorNameAsStr, xmpColorName));
                                        }
                                        else
                                        {   //This color does not provide a XMP value
                                            xmpColorDefinitionsByVendorLut[XMPVendor.MatchMyColor].Add(new KeyValuePair<string, string>(pageColorNameAsStr, string.Empty));
                                        }
                                    }
                                }
                            }
                            #endregion MatchMyColor

                            #region Esko
                            global::System.Xml.XmlNode eskoChannelsNode = rdfDescriptionNode.SelectSingleNode("egGr:inks", xmlNsManagerForThumbnailImage);
                            // Runs only while completeColorXmpNode is still empty, that is, while
                            // neither an earlier Description nor this one's MatchMyColor block has
                            // supplied colors. Only the first Esko Description found is used, so
                            // the Add of the Esko key below never meets an existing key.
                            if ((null != eskoChannelsNode) && (true == string.IsNullOrEmpty(completeColorXmpNode)))
                            {
                                //safty as we will take the first found definition only 
                                completeColorXmpNode = rdfDescriptionNode.OuterXml;

                                global::System.Xml.XmlNodeList colorNameNodeList = eskoChannelsNode.SelectNodes("rdf:Seq/rdf:li", xmlNsManagerForThumbnailImage);
                                if (null != colorNameNodeList)
                                {
                                    xmpColorDefinitionsByVendorLut.Add(new KeyValuePair<XMPVendor, IDictionary<string, string>>(XMPVendor.Esko, new Dictionary<string, string>()));

                                    foreach (global::System.Xml.XmlNode pageColorNode in colorNameNodeList)
                                    {
                                        global::System.Xml.XmlNode pageColorNameAsNode = pageColorNode.SelectSingleNode("egInk:name", xmlNsManagerForThumbnailImage);
                                        string pageColorNameAsStr = string.Empty;
                                        if (null != pageColorNameAsNode)
                                        {
                                            pageColorNameAsStr = pageColorNameAsNode.InnerText;
                                        }

                                        // A repeated ink name is stored once, and every value
                                        // stays empty.
                                        if (false == xmpColorDefinitionsByVendorLut[XMPVendor.Esko].ContainsKey(pageColorNameAsStr))
                                        {
                                            xmpColorDefinitionsByVendorLut[XMPVendor.Esko].Add(new KeyValuePair<string, string>(pageColorNameAsStr, string.Empty)); //no real color standard with Esko
                                        }
                                    }
                                }
                            }
                            #endregion Esko
                        }
                    }
                }
                catch (global::System.Xml.XPath.XPathException ex)
                {
                    Logging.LogException(ex);
                    // Only the table is cleared; completeColorXmpNode keeps any Description XML
                    // assigned before the error.
                    xmpColorDefinitionsByVendorLut.Clear();
                }
                catch (global::System.Xml.XmlException ex)
                {
                    Logging.LogException(ex);
                    xmpColorDefinitionsByVendorLut.Clear();
                }
            }

            // Success is returned in every case, even after a caught exception or when no colors
            // were found, so callers have to inspect the out table rather than the result.
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// extract the XMP standard colors from an image (defined by page 7 or 8)
        /// </summary>
        /// <param name="image"></param>
        /// <param name="xmpColorDefinitionsByVendorLut"></param>
        /// <param name="completeColorXmpNode">XMP node which contains the color definitions</param>
        /// <returns></returns>
        public static IQuarorioResult GetXmpColorSequence(Caching.Interfaces.IImage image, out IDictionary<XMPVendor, IDictionary<string, string>> xmpColorDefinitionsByVendorLut, out string completeColorXmpNode)
        {
            // As in GetXmpColorDefinition, both outputs start empty so every path returns assigned
            // values.
            xmpColorDefinitionsByVendorLut = new Dictionary<XMPVendor, IDictionary<string, string>>();
            completeColorXmpNode = string.Empty;

            // image is dereferenced without a null check, so it must not be null. A description
            // that does not implement IXMPSourceImageDescription leaves both outputs empty.
            if (image.SourceImageDescription is IXMPSourceImageDescription)
            {
                try
                {
                    string xmp = (image.SourceImageDescription as IXMPSourceImageDescription).XMP;
                    if (!string.IsNullOrEmpty(xmp))
                    {
                        global::System.Xml.XmlDocument xmlDocumentXmp = Tools.XML.XmlUtil.GetXmlDocumentFromString(xmp);

                        global::System.Xml.XmlNamespaceManager xmlNsManagerForThumbnailImage = new global::System.Xml.XmlNamespaceManager(xmlDocumentXmp.NameTable);
                        xmlNsManagerForThumbnailImage.AddNamespace("mmcColor", XMPDummyNamespaceValue);
                        xmlNsManagerForThumbnailImage.AddNamespace("rdf", XMPDummyNamespaceValue);

                        // Unlike GetXmpColorDefinition, this looks for mmcColor:colors and stores
                        // each list item's complete outer XML as the value, so callers receive the
                        // whole color entry rather than a standard name.
                        string deviceTransitionXpAth = @"mmcColor:colors";

                        //always have to iterate all rdf:description elements com as MatchMyColour we not know where data is exactly located
                        foreach (global::System.Xml.XmlNode rdfDescriptionNode in xmlDocumentXmp.GetElementsByTagName("rdf:Description"))
                        {
                            global::System.Xml.XmlNode xmlNodeDeviceTransition = rdfDescriptionNode.SelectSingleNode(deviceTransitionXpAth, xmlNsManagerForThumbnailImage);
                            if (null != xmlNodeDeviceTransition)
                            {
                                //use the entire node to look for page transitions (since different vendors have different XPATH templates)   
                                completeColorXmpNode = rdfDescriptionNode.OuterXml;

                                global::System.Xml.XmlNodeList colorNameNodeList = xmlNodeDeviceTransition.SelectNodes("rdf:Seq/rdf:li", xmlNsManagerForThumbnailImage);
                                if (null != colorNameNodeList)
                                {
                                    // The indexer replaces the table for every matching
                                    // Description; together with completeColorXmpNode above, this
                                    // means the last Description containing mmcColor:colors
                                    // decides the result.
                                    xmpColorDefinitionsByVendorLut[XMPVendor.MatchMyColor] = new Dictionary<string, string>();

                                    foreach (global::System.Xml.XmlNode pageColorNode in colorNameNodeList)
                                    {
                                        global::System.Xml.XmlNode pageColorNameAsNode = pageColorNode.SelectSingleNode("mmcColor:name", xmlNsManagerForThumbnailImage);
                                        // Items without an mmcColor:name child are skipped rather
                                        // than keyed by the empty string.
                                        if (null != pageColorNameAsNode)
                                        {
                                            string pageColorNameAsStr = pageColorNameAsNode.InnerText;
                                            //use the entire node
                                            xmpColorDefinitionsByVendorLut[XMPVendor.MatchMyColor].Add(new KeyValuePair<string, string>(pageColorNameAsStr, pageColorNode.OuterXml)); 
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                catch (global::System.Xml.XPath.XPathException ex)
                {
                    Logging.LogException(ex);
                    // Only the table is cleared; completeColorXmpNode keeps whatever was assigned
                    // before the error.
                    xmpColorDefinitionsByVendorLut.Clear();
                }
                catch (global::System.Xml.XmlException ex)
                {
                    Logging.LogException(ex);
                    xmpColorDefinitionsByVendorLut.Clear();
                }
            }

            // Success is returned regardless of what was found or caught.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The XMP properties that tell how the image was created; GetCreationMetadata returns
        /// them under their names without prefix.
        /// </summary>
        private static readonly string[] s_creationMetadataTags = { "xmp:CreatorTool", "xmp:CreateDate", "xmp:ModifyDate", "pdf:Producer" };

        /// <summary>
        /// extract the creation metadata (creator tool, creation and modification date, producer) from the XMP of an image
        /// </summary>
        /// <param name="image"></param>
        /// <returns>tag name without prefix (e.g. "CreatorTool") -> value; empty when the image has no XMP</returns>
        public static IDictionary<string, string> GetCreationMetadata(Caching.Interfaces.IImage image)
        {
            // A property may stand as an attribute of rdf:Description or as its child element.
            // The first value found for a tag wins.
            IDictionary<string, string> creationMetadata = new Dictionary<string, string>();

            // A null image is accepted as well and yields the empty dictionary.
            if (null != image && image.SourceImageDescription is IXMPSourceImageDescription)
            {
                try
                {
                    string xmp = (image.SourceImageDescription as IXMPSourceImageDescription).XMP;
                    if (!string.IsNullOrEmpty(xmp))
                    {
                        global::System.Xml.XmlDocument xmlDocumentXmp = Tools.XML.XmlUtil.GetXmlDocumentFromString(xmp);

                        // Descriptions are visited in document order, and within each one the tags
                        // are checked in array order; once all four keys are filled, the remaining
                        // iterations only reach the continue below.
                        foreach (global::System.Xml.XmlNode rdfDescriptionNode in xmlDocumentXmp.GetElementsByTagName("rdf:Description"))
                        {
                            foreach (string tag in s_creationMetadataTags)
                            {
                                // The key is the part after the first colon: for
                                // "xmp:CreatorTool", IndexOf returns 3 and Substring(4) gives
                                // "CreatorTool".
                                string key = tag.Substring(tag.IndexOf(':') + 1);
                                if (creationMetadata.ContainsKey(key))
                                {
                                    continue;
                                }

                                // The attribute lookup and the child loop both compare qualified
                                // names, so a property written under a different prefix is not
                                // found. When both forms exist, the attribute takes precedence.
                                global::System.Xml.XmlNode valueNode = (null != rdfDescriptionNode.Attributes) ? rdfDescriptionNode.Attributes[tag] : null;
                                if (null == valueNode)
                                {
                                    // Only direct children are checked; nested elements with the
                                    // same name are ignored.
                                    foreach (global::System.Xml.XmlNode childNode in rdfDescriptionNode.ChildNodes)
                                    {
                                        if (childNode.Name == tag)
                                        {
                                            valueNode = childNode;
                                            break;
                                        }
                                    }
                                }

                                // Empty text is skipped so that a later Description can still
                                // supply the tag. Whitespace-only text passes this test and is
                                // stored as an empty string after Trim.
                                if (null != valueNode && !string.IsNullOrEmpty(valueNode.InnerText))
                                {
                                    creationMetadata.Add(key, valueNode.InnerText.Trim());
                                }
                            }
                        }
                    }
                }
                catch (global::System.Xml.XmlException ex)
                {
                    // Only XmlException is caught, since no XPath is evaluated here; on a parse
                    // error every entry collected so far is discarded.
                    Logging.LogException(ex);
                    creationMetadata.Clear();
                }
            }

            return creationMetadata;
        }

    }
}
