/*
 * Turns spot color data into forms the rest of the program can use. It reads channel values from
 * color definitions as CMYK, RGB or Lab, and builds ColorItem previews from those values. It
 * parses a spot color XML string into a ColorDefinition, and writes per-index measurement rows
 * from such XML into a tab-separated file in the temp folder. GetCMYK is the shared gate:
 * Convert2RGB, FillColorItem and Convert2ColorItem all fail when it returns false.
 * ReadSpotColorXml fills the ColorVal list and TargetLab from the XML value with index 100, and
 * these are the fields the getters read. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Xml;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ColorDomain;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Tools.XML;

using CD = QUARORIO.CPTypes.ColorDefinition;


namespace QUARORIO.Colors.SpotColors
{
    public class SpotColorTool
    {
        #region Static methods

        #region Get CMYK/RGB/LAB values from colordefintition

        /// <summary>
        ///     extracts the CMYK values from ColorDefintion
        ///     returns false if no cmyk color is defined
        /// </summary>
        /// <param name="colorDef"></param>
        /// <param name="c"></param>
        /// <param name="m"></param>
        /// <param name="y"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static bool GetCMYK(IColorDefinitionAdmin colorDef, out double c, out double m, out double y, out double k)
        {
            // Precondition: colorDef must be non-null, because its ColorVal property is read
            // without a check. The list overload then reads Count directly, so ColorVal must be
            // non-null too.
            return GetCMYK(colorDef.ColorVal, out c, out m, out y, out k);
        }

        /// <summary>
        ///     extracts the CMYK values from ColorVal
        ///     returns false if no cmyk color is defined
        /// </summary>
        /// <param name="colorVals"></param>
        /// <param name="c"></param>
        /// <param name="m"></param>
        /// <param name="y"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static bool GetCMYK(IList<CD.ColorVal> colorVals, out double c, out double m, out double y, out double k)
        {
            // The outputs are zeroed first, so every false return hands back 0,0,0,0 rather than
            // partial values.
            c = 0.0;
            m = 0.0;
            y = 0.0;
            k = 0.0;

            if (colorVals.Count == 0)
            {
                return false;
            }
            // Any count other than four is routed to GetCMYKW, which discards the white value. For
            // example, a five-entry list C,M,Y,K,W yields the first four values and true. A list
            // with one to three entries also goes there and fails that method's Count check.
            if (colorVals.Count != 4)
            {
                double w = 0;
                return GetCMYKW(colorVals, out c, out m, out y, out k, out w);
            }
            // With exactly four entries, the order must be C,M,Y,K. A list ordered K,C,M,Y has the
            // right channels but is rejected.
            if (colorVals[0].ChType != ChannelType.ChC || colorVals[1].ChType != ChannelType.ChM || colorVals[2].ChType != ChannelType.ChY || colorVals[3].ChType != ChannelType.ChK)
            {
                return false;
            }

            c = colorVals[0].ChannelValue;
            m = colorVals[1].ChannelValue;
            y = colorVals[2].ChannelValue;
            k = colorVals[3].ChannelValue;

            return true;
        }

        /// <summary>
        /// Accepts four or more entries, as long as the first four are C,M,Y,K in that order. Any
        /// extra channels are allowed and are only inspected for a white layer ink value.
        /// </summary>
        private static bool GetCMYKW(IList<CD.ColorVal> colorVals, out double c, out double m, out double y, out double k, out double w)
        {
            c = 0.0;
            m = 0.0;
            y = 0.0;
            k = 0.0;
            w = 0.0;

            if (colorVals.Count < 4)
            {
                return false;
            }
            if (colorVals[0].ChType != ChannelType.ChC || colorVals[1].ChType != ChannelType.ChM || colorVals[2].ChType != ChannelType.ChY || colorVals[3].ChType != ChannelType.ChK)
            {
                return false;
            }

            c = colorVals[0].ChannelValue;
            m = colorVals[1].ChannelValue;
            y = colorVals[2].ChannelValue;
            k = colorVals[3].ChannelValue;

            // The scan covers every entry, including the first four. If several entries report
            // white layer ink, the last one's value ends up in w.
            foreach (CD.ColorVal colorVal in colorVals)
            {
                if (CD.ColorContextTool.HasWhiteLayerInk(colorVal))
                {
                    w = colorVal.ChannelValue;
                }
            }
            return true;
        }

        /// <summary>
        ///     extract RGB values
        ///     returns false if RGB is not defined
        /// </summary>
        /// <param name="colorDef"></param>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool GetRGB(IColorDefinitionAdmin colorDef, out double r, out double g, out double b)
        {
            r = 0.0;
            g = 0.0;
            b = 0.0;

            // Unlike the CMYK path, this check is null-safe. It requires exactly three entries in
            // R,G,B order, so a four-channel list returns false even if it starts with R,G,B.
            if (colorDef == null || colorDef.ColorVal == null || colorDef.ColorVal.Count != 3)
            {
                return false;
            }
            if (colorDef.ColorVal[0].ChType != ChannelType.ChR || colorDef.ColorVal[1].ChType != ChannelType.ChG || colorDef.ColorVal[2].ChType != ChannelType.ChB)
            {
                return false;
            }

            r = colorDef.ColorVal[0].ChannelValue;
            g = colorDef.ColorVal[1].ChannelValue;
            b = colorDef.ColorVal[2].ChannelValue;

            return true;
        }

        /// <summary>
        ///     extracts LAB values, returns false if targetLAb is not set
        /// </summary>
        /// <param name="colorDef"></param>
        /// <param name="L"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool GetLAB(IColorDefinitionAdmin colorDef, out double L, out double a, out double b)
        {
            L = 0.0;
            a = 0.0;
            b = 0.0;

            // GetTargetLab is called up to four times. The values are copied through as returned,
            // with no range check.
            if (colorDef.GetTargetLab() == null)
            {
                return false; //no target lab available!!
            }

            L = colorDef.GetTargetLab().L;
            a = colorDef.GetTargetLab().a;
            b = colorDef.GetTargetLab().b;

            return true;
        }

        /// <summary>
        ///     Creates a rgb color representation for cmyk colors
        ///     returns Color.Empty if color vals are no cmyk colors
        /// </summary>
        /// <param name="colorVals"></param>
        /// <returns></returns>
        public static Color Convert2RGB(IList<CD.ColorVal> colorVals)
        {
            double c, m, y, k;

            // GetCMYK decides the result. Any list it rejects, including an empty one, gives
            // Color.Empty instead of an exception.
            if (!GetCMYK(colorVals, out c, out m, out y, out k))
            {
                return Color.Empty;
            }

            return ColorTool.CMYK2Color(c, m, y, k);
        }

        #endregion

        #region ColorItem creation

        /// <summary>
        ///     creates and returns an empty color
        ///     returns null if the color name is null or empty
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        public static ColorItem MakeColorItem(String colorName)
        {
            // Only null and "" are rejected. A name made of spaces still creates an item.
            if (String.IsNullOrEmpty(colorName))
            {
                return null;
            }
            return new ColorItem(colorName);
        }

        /// <summary>
        ///     fills the colorItem with the correct color information from colorAdmin
        ///     all colorvalues should be in the range 0.0-100.0
        /// </summary>
        /// <param name="item"></param>
        /// <param name="colorDef"></param>
        /// <returns></returns>
        public static bool FillColorItem(ColorItem item, IColorDefinitionAdmin colorDef)
        {
            if (colorDef == null || item == null)
            {
                return false; //could not load
            }

            double c, m, y, k;

            // Both CMYK and a target Lab are required; a definition missing either leaves the item
            // untouched.
            if (!GetCMYK(colorDef.ColorVal, out c, out m, out y, out k))
            {
                return false;
            }

            double L, a, b;

            if (!GetLAB(colorDef, out L, out a, out b))
            {
                return false;
            }

            // This runs GetCMYK a second time on the same list. Since that check already passed
            // above, the preview color here comes from ColorTool.CMYK2Color and not from
            // Color.Empty.
            Color rgb = Convert2RGB(colorDef.ColorVal);

            item.Load(rgb, new CMYK(c, m, y, k), new Lab(L, a, b), colorDef);
            // The result reflects item.Load's own outcome, so true here means the item reports
            // itself loaded, not just that the inputs were found.
            return item.IsLoaded;
        }

        /// <summary>
        ///     fills the colorItem with the correct color information from colorAdmin
        ///     all colorvalues should be in the range 0.0-100.0
        /// </summary>
        /// <param name="colorDef"></param>
        /// <returns></returns>
        public static ColorItem Convert2ColorItem(IColorDefinitionAdmin colorDef)
        {
            if (colorDef == null)
            {
                return null; //could not load
            }

            // The name is passed through as is and may be null; unlike MakeColorItem, there is no
            // name check here.
            String name = colorDef.ColorName;


            // These defaults are what a freeLab definition keeps. Such an item always carries CMYK
            // 0,0,0,0, and carries Lab 0,0,0 when no target Lab exists.
            double c = 0.0;
            double m = 0.0;
            double y = 0.0;
            double k = 0.0;
            double w = 0.0;

            double CIEL = 0.0;
            double CIEA = 0.0;
            double CIEB = 0.0;

            // The preview starts as the default Color. Lab drives it whenever a target Lab exists
            // and L is non-zero, so neutral greys with a=0 and b=0 are shown too.
            Color rgb = new Color();

            //get lab if available
            if (GetLAB(colorDef, out CIEL, out CIEA, out CIEB) && CIEL != 0.0)
            {
                //lab values defined
                rgb = ColorTool.Lab2Color(CIEL, CIEA, CIEB);
            }

            // Every type other than freeLab must have valid CMYK, or the result is null even when
            // a Lab exists. For those types the CMYK preview replaces any Lab preview chosen
            // above, while the Lab values are still stored in the item.
            if (colorDef.ColorType != CD.ColorDefinition.colorType.freeLab)
            {
                if (!GetCMYK(colorDef, out c, out m, out y, out k))
                {
                    return null;
                }

                rgb = ColorTool.CMYK2Color(c, m, y, k);
            }

            // For freeLab without a usable Lab, the preview stays the default Color set above.
            return new ColorItem(name, rgb, new CMYK(c, m, y, k), new Lab(CIEL, CIEA, CIEB), colorDef);
        }

        #endregion

        #region ccolor creation

        /// <summary>
        ///     extracts the data for a spotcolors from its xml representation
        ///     returns null if xml could not be read, conversion faild or if parsing of values failed
        /// </summary>
        /// <param name="xmlSpotColor"></param>
        /// <returns></returns>
        public static CD.ColorDefinition ReadSpotColorXml(string xmlSpotColor)
        {
            // Any exception not caught by the inner handlers, such as malformed XML, a non-numeric
            // index or value, or an unknown ink channel, ends the whole read with a traced error
            // and a null result.
            try
            {

            CD.ColorDefinition spotColor = new CD.ColorDefinition();
            spotColor.SetIgnoreProxy(true);

            XmlDocument xmlColorDom = new XmlDocument();
                xmlColorDom.LoadXml(xmlSpotColor);


                XmlNode spotColorNode = xmlColorDom.DocumentElement;
                // The root element's full markup is kept on the definition alongside the parsed
                // fields.
                spotColor.ValueNode = spotColorNode.OuterXml;

                string tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "colorName");
                spotColor.ColorName = tmp;

                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "SpotSetName");
                spotColor.SpotColorDbSetUIName = tmp;

                // The channel is always set to spot, whatever the XML contains.
                spotColor.ChannelColor = ChannelType.ChSpot; //define as spotcolor

                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "DevCalStd");

                try
                {
                    // The parse is case-insensitive. Missing or unknown text is traced and mapped
                    // to UNKNOWN, and parsing continues.
                    spotColor.DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), tmp, true);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "SpotColorTool", "ReadSpotColorXml", ex.Message));
                    spotColor.DeviceType = DeviceType.UNKNOWN;
                }

                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "CombineMethod");

                try
                {
                    // Unreadable text falls back to Source, again without aborting the read.
                    spotColor.CombineType = (SpotCombineType)Enum.Parse(typeof(SpotCombineType), tmp, true);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "SpotColorTool", "ReadSpotColorXml", ex.Message));
                    spotColor.CombineType = SpotCombineType.Source;
                }

                // The loop starts at the first opacity node and walks siblings only while they are
                // also named opacity. This means only a contiguous run of opacity nodes is seen.
                // Only the one whose index is 100 sets Opacity; if none matches, Opacity keeps its
                // constructor value.
                for (var 
                    opacityNode = XmlTool.GetXmlNode(xmlColorDom.DocumentElement, "opacity"); 
                    opacityNode != null && opacityNode.Name == "opacity"; 
                    opacityNode = opacityNode.NextSibling)
                {
                    tmp = XmlTool.ReadXmlNode(opacityNode, "index");

                    // A missing index counts as 0, so that node is skipped. Non-numeric text
                    // throws and aborts the whole read.
                    int opacityIndex = !string.IsNullOrEmpty(tmp) ? XmlConvert.ToInt32(tmp) : 0;
                    if (opacityIndex == 100)
                    {
                        tmp = XmlTool.ReadXmlNode(opacityNode, "value");

                        // XmlConvert parses culture-independently, so the value must use a dot as
                        // the decimal separator, such as "0.85".
                        spotColor.Opacity = XmlConvert.ToDouble(tmp);

                        break;
                    }
                }


                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "processMode");

                SpotProcessMode spotProcessMode;
                // TryParse is used here instead of Enum.Parse, so a bad process mode is traced and
                // treated as spmWithout, with no exception.
                if (!Enum.TryParse(tmp, true, out spotProcessMode))
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "SpotColorTool", "ReadSpotColorXml", "Unable to read SpotProcessMode: " + tmp));
                    spotProcessMode = SpotProcessMode.spmWithout;
                }

                // Both flags are reset before the switch, so each mode sets them completely. A
                // color profile turns on both color profile and printer calibration, printer
                // calibration turns on only calibration, and every other mode leaves both off.
                spotColor.WithColorProfile = false;
                spotColor.WithPrinterCalibration = false;

                switch (spotProcessMode)
                {
                    default: //no color management
                        break;
                    case SpotProcessMode.spmWithColorProfile:
                        spotColor.WithColorProfile = true;
                        spotColor.WithPrinterCalibration = true;
                        break;
                    case SpotProcessMode.spmWithPrintercali:
                        spotColor.WithPrinterCalibration = true; 
                        break;
                }

                bool isOptimized = XmlTool.ReadXmlNodeBool(xmlColorDom.DocumentElement, "isOptimized", false);
                spotColor.IsSpotColorOptimized = isOptimized;


                // The gradation is assigned only when text is present, so an absent node keeps the
                // definition's default.
                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "gradationFile");
                if (!string.IsNullOrEmpty(tmp))
                {
                    spotColor.Gradation = tmp;
                }

                // The database type is touched only when the node has text. Unparsable text falls
                // back to Db3File.
                tmp = XmlTool.ReadXmlNode(xmlColorDom.DocumentElement, "SpotColorDbType");
                if (!string.IsNullOrEmpty(tmp))
                {
                    try
                    {
                        spotColor.SpotColorDbType = (SpotDbType)Enum.Parse(typeof(SpotDbType), tmp, true);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", "SpotColorTool", "ReadSpotColorXml", ex.Message));
                        spotColor.SpotColorDbType = SpotDbType.Db3File;
                    }

                }

                // This is the same contiguous sibling walk as for opacity, applied to the value
                // nodes.
                for (XmlNode valueNode = XmlTool.GetXmlNode(xmlColorDom.DocumentElement, "value")
                    ; valueNode != null && valueNode.Name == "value"
                    ; valueNode = valueNode.NextSibling)
                {
                    tmp = XmlTool.ReadXmlNode(valueNode, "index");

                    // The index is parsed as a double and truncated. For example, "100.7" counts
                    // as 100 while "99.9" gives 99 and is skipped.
                    double indexValue = XmlConvert.ToDouble(tmp);

                    if ((int)indexValue == 100)
                    {
                        XmlNode inkNode = XmlTool.GetXmlNode(valueNode, "ink");

                        //search through all inks
                        while (inkNode != null && inkNode.Name == "ink")
                        {
                            tmp = XmlTool.ReadXmlNode(inkNode, "color");

                            // The ink color name must match a ChannelType member, ignoring case.
                            // Otherwise the exception aborts the whole read.
                            ChannelType channelType = (ChannelType)Enum.Parse(typeof(ChannelType), tmp, true);

                            string inkName = XmlTool.ReadXmlNode(inkNode, "colorName");

                            string val = XmlTool.ReadXmlNode(inkNode, "value");

                            // Remove QNANs if found (eg. #QNAN0)
                            if (val.Contains("#QNAN"))
                            {
                                // Only the text before the first dot is kept. For example,
                                // "-1.#QNAN0" becomes "-1", which the range check below then
                                // clamps to 0.
                                val = val.Split('.')[0];
                            }

                            double channelVal = XmlConvert.ToDouble(val);

                            // Out-of-range values are clamped rather than rejected, so 120 becomes
                            // 100 and -5 becomes 0. The full XML is logged with the exception.
                            if (100.0 < channelVal || 0.0 > channelVal) //if more than 100% ink is used, correct it
                            {
                                Logging.LogException(new ArgumentException("intensity for spot color at 100 percent is invalid: "+xmlSpotColor));
                                channelVal = 100.0 < channelVal ? 100 : 0;
                            }

                            CD.ColorVal colorVal = null;

                            // Spot channels are stored as layer values that can carry their own
                            // ink name from a nested ink node. Other channels use the plain
                            // ColorVal type.
                            if (channelType == ChannelType.ChSpot)
                            {
                                CD.ColorValForLayer layerVal = new CD.ColorValForLayer(channelType, channelVal);

                                string tmpInk = XmlTool.ReadXmlNode(inkNode, "ink");
                                if (!String.IsNullOrEmpty(tmpInk))
                                {
                                    layerVal.Ink = tmpInk;
                                }

                                colorVal = (CD.ColorVal)layerVal;
                            }
                            else
                            {
                                colorVal = new CD.ColorVal(channelType, channelVal);
                            }

                            colorVal.SpotcolorName = inkName;

                            // The list is created only when the first ink is added. If no
                            // index-100 value has inks, ColorVal keeps whatever the new definition
                            // started with.
                            if (spotColor.ColorVal == null)
                            {
                                spotColor.ColorVal = new List<CD.ColorVal>();
                            }

                            spotColor.ColorVal.Add(colorVal);

                            // The target Lab belongs to the value node, not the ink, so the same
                            // Lab is read again for each ink. Without a targetLab node, TargetLab
                            // is not set here, and GetLAB on this definition then depends on the
                            // constructor's state.
                            XmlNode targetLab = XmlTool.GetXmlNode(valueNode, "targetLab");
                            if (targetLab != null)
                            {
                                tmp = XmlTool.ReadXmlNode(targetLab, "L");
                                double L = XmlConvert.ToDouble(tmp);
                                tmp = XmlTool.ReadXmlNode(targetLab, "a");
                                double a = XmlConvert.ToDouble(tmp);
                                tmp = XmlTool.ReadXmlNode(targetLab, "b");
                                double b = XmlConvert.ToDouble(tmp);
                                spotColor.TargetLab = new Lab(L, a, b);
                            }


                            inkNode = inkNode.NextSibling;
                        }


                        // Only the first value node with index 100 is used; any later value nodes
                        // are ignored.
                        break; //skip the rest
                    }
                }

                // This flag is set even when no index-100 value was found, as long as no exception
                // occurred.
                spotColor.FoundInDB = true; //value is definitly from spotColorDatabase

                return spotColor;
            }
            catch (Exception exception)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", "SpotColorTool", "ReadSpotColorXml", exception.Message));
                return null;
            }
        }

        #endregion

        #region others

        /// <summary>
        /// Reads the measurements from the DB3 file xml and converts it to a printable spotcolor file format (ushHDcorr.txt).
        /// </summary>
        /// <param name="xml">xml read from DB3 file that contains colors made of two or more inks.</param>
        /// <param name="spotSetName">the name of the spot color collection.</param>
        /// <returns>
        /// the path of the converted file in the temporary folder.
        /// </returns>
        public static string SaveFulcrumsFromDb3File(string xml, string spotSetName)
        {
            // Both the XML and the set name must be non-empty; otherwise nothing is written and an
            // empty string is returned.
            if (!string.IsNullOrEmpty(xml) && !string.IsNullOrEmpty(spotSetName))
            {
                string dataContent = "";

                //File header
                string fileHeader = "%%Setname\tColorname\tIndex\tCyan\tMagenta\tYellow\tBlack\tZiel_L\tZiel_a\tZiel_b\tIst_L\tIst_a\tIst_b\r\n";
                // The header names 13 tab-separated columns. After the set name, color name and
                // index come four ink columns, then the target Lab and the measured Lab.
                dataContent += fileHeader;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);

                string tempFileName = "";
                string spotColorName = "";

                // Every value node under the SpotColorRead root becomes one row, not just the one
                // with index 100 that ReadSpotColorXml uses.
                XmlNodeList valueNodes = xmlDoc.SelectNodes("SpotColorRead/value");
                if (valueNodes != null)
                {
                    foreach (XmlNode nodeItem in valueNodes)
                    {
                        XmlNodeList inkNodeList = nodeItem.SelectNodes("ink");
                        if (inkNodeList != null)
                        {
                            // Each row starts with the set name. The color name is looked up from
                            // the root again for every row, so every row repeats the same name.
                            dataContent += spotSetName;

                            XmlNode nodeColorName = xmlDoc.SelectSingleNode("SpotColorRead/colorName");
                            if (nodeColorName != null)
                            {
                                spotColorName = nodeColorName.InnerText;
                                dataContent += "\t" + spotColorName;
                            }
                            XmlNode nodeIndex = nodeItem.SelectSingleNode("index");
                            if (nodeIndex != null)
                            {
                                dataContent += "\t" + nodeIndex.InnerText;
                            }
                            // One column is written per ink, in document order. The number of ink
                            // columns in a row therefore equals that value node's ink count, and
                            // the Lab columns follow right after.
                            foreach (XmlNode valueNode in inkNodeList)
                            {
                                XmlNode nodeColor = valueNode.SelectSingleNode("value");
                                dataContent += "\t" + nodeColor.InnerText;
                            }
                        }

                        //target Lab values
                        XmlNode nodeLabTarget = nodeItem.SelectSingleNode("targetLab");
                        // A missing targetLab writes three 0.00 columns. A present one writes only
                        // its leading found parts, so L without a gives a single column.
                        if (nodeLabTarget != null)
                        {
                            XmlNode nodeL = nodeLabTarget.SelectSingleNode("L");
                            if (nodeL != null)
                            {
                                dataContent += "\t" + nodeL.InnerText;

                                nodeL = nodeLabTarget.SelectSingleNode("a");
                                if (nodeL != null)
                                {
                                    dataContent += "\t" + nodeL.InnerText;

                                    nodeL = nodeLabTarget.SelectSingleNode("b");
                                    if (nodeL != null)
                                    {
                                        dataContent += "\t" + nodeL.InnerText;
                                    }
                                }
                            }
                        }
                        else
                        {
                            dataContent += "\t0.00";
                            dataContent += "\t0.00";
                            dataContent += "\t0.00";
                        }

                        //current lab values
                        XmlNode nodeLabCurrent = nodeItem.SelectSingleNode("curentLab");
                        // The measured Lab is read from the node spelled curentLab. It follows the
                        // same rules as the target Lab, including the 0.00 defaults.
                        if (nodeLabCurrent != null)
                        {
                            XmlNode nodeL = nodeLabCurrent.SelectSingleNode("L");
                            if (nodeL != null)
                            {
                                dataContent += "\t" + nodeL.InnerText;

                                nodeL = nodeLabCurrent.SelectSingleNode("a");
                                if (nodeL != null)
                                {
                                    dataContent += "\t" + nodeL.InnerText;

                                    nodeL = nodeLabCurrent.SelectSingleNode("b");
                                    if (nodeL != null)
                                    {
                                        dataContent += "\t" + nodeL.InnerText;
                                    }
                                }
                            }
                        }
                        else
                        {
                            dataContent += "\t0.00";
                            dataContent += "\t0.00";
                            dataContent += "\t0.00";
                        }

                        // Each row ends in CRLF, matching the header line.
                        dataContent += "\r\n";
                    }
                }


                string tempPath = System.IO.Path.GetTempPath() + @"QUARORIO_Temp\";
                // The color name is set only if some value node was processed and a colorName node
                // exists. Otherwise tempFileName stays empty.
                if (!string.IsNullOrEmpty(spotColorName))
                {
                    // For example, the name Red gives <temp>QUARORIO_Temp\Red.txt.tmp. A name such
                    // as "..\Red" resolves outside that folder and is rejected by IsInFolder.
                    string candidateFileName = string.Format("{0}{1}.txt.tmp", tempPath, spotColorName);
                    if (IsInFolder(candidateFileName, tempPath))
                    {
                        tempFileName = candidateFileName;
                    }
                    else
                    {
                        Logging.LogException(new ArgumentException("spot color name does not denote a file in the temporary folder: " + spotColorName));
                    }
            }

                try
                {
                    // The write is attempted even when tempFileName is empty. File.WriteAllText
                    // then throws on the empty path, the exception is logged, and "" is returned.
                    System.IO.File.WriteAllText(tempFileName, dataContent);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
                // The path is returned whether or not the write succeeded, so a non-empty result
                // does not by itself prove the file exists.
                return tempFileName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Both paths are made absolute so relative segments are resolved. The folder ends in a
        /// backslash, so a sibling such as QUARORIO_TempX does not match. Paths that GetFullPath
        /// rejects count as outside.
        /// </summary>
        private static bool IsInFolder(string path, string folder)
        {
            try
            {
                // For example, with the folder C:\T\QUARORIO_Temp\, the path
                // C:\T\QUARORIO_Temp\..\x.txt.tmp resolves to C:\T\x.txt.tmp. That fails the
                // ordinal, case-insensitive prefix test.
                string fullFolder = System.IO.Path.GetFullPath(folder);
                return System.IO.Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #endregion
    }
}
