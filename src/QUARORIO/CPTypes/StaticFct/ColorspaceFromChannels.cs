/*
 * Matches ink channel names against the colors a color service supports, and derives one
 * ColorSpace from channel types. CompareToAliases first tries an exact case-insensitive check,
 * then suffix rewriting, prefix aliases and suffix variants on upper-cased copies of both names.
 * FillListOfSupportedColorsAndRenameChannelColorNamesIfNeeded uses the same three alias rules to
 * build the supported list, rename channels in the image and shrink the caller's list of unmatched
 * names; SortColorNamesByPrintOrder can then order that list. The GetColorSpace overloads map each
 * channel type through GetChannelType and fold the results with CombineColorSpace, so the outcome
 * can depend on the order of the channels.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CPTypes.StaticFct
{
    /// <summary>
    /// Holds only static members, so no state is shared between calls.
    /// </summary>
    public class ColorspaceFromChannels
    {
        /// <summary>
        /// Returns true when the names are equal ignoring case, or when any alias rule matches
        /// their upper-cased forms; the rules run in order and the first hit ends the check. A null
        /// in either argument throws.
        /// </summary>
        public static bool CompareToAliases(string searchChannelName, string name)
        {
            if (name.Equals(searchChannelName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            // Upper-casing here lets the helpers use plain ordinal equality. Their mixed-case and
            // lowercase literal branches therefore never match input that comes through this path.
            string searchUpper = searchChannelName.ToUpper();
            string nameUpper = name.ToUpper();
            return TryToPreferSuffixContext(searchUpper, nameUpper)
                || SearchColorPrefixAlias(searchUpper, nameUpper)
                || SearchColorSuffixAlias(searchUpper, nameUpper);
        }


        /// <summary>
        /// Rewrites a Pantone name that has a CV-style suffix into its short form, then compares it
        /// with comparingColor by exact, case-sensitive equality. Trailing spaces are dropped
        /// first, and the prefix and suffix are detected ignoring case. The appended letter is
        /// always lowercase: "PANTONE 485 CVU" becomes "PANTONE 485 u", and "PANTONE 485 CV"
        /// becomes "PANTONE 485 c".
        /// </summary>
        public static bool TryToPreferSuffixContext(string colorName, string comparingColor)
        {
            string name = colorName.TrimEnd(' ');
            string ret = string.Empty;
            if (name.ToLower().StartsWith("pantone"))
            {
                //suffixed version
                if (name.ToLower().EndsWith("cvu"))
                {
                    // Cuts the three-letter suffix but keeps the space before it, so only the
                    // final letter is swapped.
                    ret = name.Substring(0, name.Length - 3);
                    ret += "u";
                }
                else if (name.ToLower().EndsWith("cvc"))
                {
                    ret = name.Substring(0, name.Length - 3);
                    ret += "c";
                }
                else if (name.ToLower().EndsWith("cv"))
                {
                    // The bare CV suffix maps to the same letter as CVC.
                    ret = name.Substring(0, name.Length - 2);
                    ret += "c";
                }
            }
            if (ret == comparingColor)
                return true;
            return false;
        }
        /// <summary>
        /// Checks several prefix spellings of the same color and returns true if any of them turns
        /// colorName into comparingColor; every check runs, and none returns early. The rest of the
        /// name is taken from the first space, space included, so "P 485 C" is rebuilt as "PANTONE
        /// 485 C" and "PANTONE 485 C" as "P 485 C".
        /// </summary>
        public static bool SearchColorPrefixAlias(string colorName, string comparingColor)
        {
            bool compareResult = false;
            // Underscores stand for spaces, so "PANTONE_485_C" matches "PANTONE 485 C".
            if ((colorName.Contains("_")) && (colorName.Replace("_", " ") == comparingColor))
                compareResult = true;
            // The short P prefix expands to PANTONE; this check runs independently of the if-chain
            // below.
            if ((colorName.StartsWith("P ")) && ("PANTONE" + colorName.Substring(colorName.IndexOf(" "), colorName.Length - colorName.IndexOf(" ")) == comparingColor))
                compareResult = true;

            // At most one of the Pantone, PANTONE and PMS branches runs. The "Pantone " and "pms "
            // spellings only match callers that pass mixed or lower case.
            if (colorName.StartsWith("Pantone "))
            {
                if ("PANTONE" + colorName.Substring(colorName.IndexOf(" "), colorName.Length - colorName.IndexOf(" ")) == comparingColor)
                    compareResult = true;
            }
            else if (colorName.StartsWith("PANTONE "))
            {
                if ("P" + colorName.Substring(colorName.IndexOf(" "), colorName.Length - colorName.IndexOf(" ")) == comparingColor)
                    compareResult = true;
            }
            else if (colorName.StartsWith("PMS ") || colorName.StartsWith("pms "))
            {
                // A PMS prefix is accepted in both target spellings: "PMS 485 C" matches "PANTONE
                // 485 C" or "P 485 C".
                if ("PANTONE" + colorName.Substring(colorName.IndexOf(" "), colorName.Length - colorName.IndexOf(" ")) == comparingColor)
                    compareResult = true;
                else if ("P" + colorName.Substring(colorName.IndexOf(" "), colorName.Length - colorName.IndexOf(" ")) == comparingColor)
                    compareResult = true;
            }
            return compareResult;
        }



        /// <summary>
        /// Treats the last space-separated word as a finish suffix. It then tests whether
        /// comparingColor is the same base name with another suffix from CVC, CVU, CVP, CV, C and
        /// U, or with no suffix at all. The variant equal to the current suffix is skipped, and all
        /// comparisons are exact and case-sensitive. Example: "PANTONE 485 C" matches "PANTONE 485
        /// CVU" and "PANTONE 485".
        /// </summary>
        public static bool SearchColorSuffixAlias(string colorName, string comparingColor)
        {
            bool compareResult = false;
            int pos = colorName.LastIndexOf(' ');
            // A name with no space, or whose last space is its first character, has no suffix and
            // never matches.
            if (pos > 0)
            {
                //only try once. Can't decide what combination to take
                //by taking ICC as reference color, remove the suffix and
                //iterate variants
                string color = colorName.Substring(0, pos);
                string suffix = colorName.Substring(pos + 1, colorName.Length - pos - 1);

                // A C-Raster suffix rejects every variant, including the bare base name, whatever
                // comparingColor is.
                if (suffix.Equals("C-Raster", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false; //bail out immediately
                }

                // The variants are tried in a fixed order, and each later one runs only while
                // nothing has matched yet.
                if (suffix != "CVC")
                {
                    if (color + " CVC" == comparingColor)
                        compareResult = true;
                }

                if (!compareResult && suffix != "CVU")
                {
                    if (color + " CVU" == comparingColor)
                        compareResult = true;
                }

                if (!compareResult && suffix != "CVP")
                {
                    if (color + " CVP" == comparingColor)
                        compareResult = true;
                }

                if (!compareResult && suffix != "CV")
                {
                    if (color + " CV" == comparingColor)
                        compareResult = true;
                }

                if (!compareResult && suffix != "C")
                {
                    if (color + " C" == comparingColor)
                        compareResult = true;
                }

                if (!compareResult && suffix != "U")
                {
                    if (color + " U" == comparingColor)
                        compareResult = true;
                }

                // The bare base name is tested regardless of earlier results, so "PANTONE 485 CV"
                // also matches "PANTONE 485".
                if (color == comparingColor)
                    compareResult = true;
            }

            return compareResult;
        }

        /// <summary>
        /// Produces the key used to compare service color names with the upper-cased channel names:
        /// surrounding whitespace is trimmed and letters are upper-cased, so " Pantone 485 C "
        /// becomes "PANTONE 485 C".
        /// </summary>
        public static string CompareableOCChannelName(string ocChannelname)
        {
            return ocChannelname.Trim().ToUpper();
        }

        /// <summary>
        /// Builds finalSupportedColorsList from the service colors that the image's channels use,
        /// and renames image channels whose names match only through an alias.
        /// channelColorNamesUpper must hold upper-cased names and is consumed: each matched name is
        /// removed, so afterwards it holds the names still unmatched. finalSupportedColorsList
        /// keeps the service's spelling, grows in discovery order and never gets a duplicate. Exact
        /// matches are collected first, and the alias pass runs only if names remain.
        /// </summary>
        public static void FillListOfSupportedColorsAndRenameChannelColorNamesIfNeeded(IImage image, IChannelMappingProvider channelMapping, List<string> allColorsSupportedByOpenColorService, List<string> finalSupportedColorsList, List<string> channelColorNamesUpper)
        {
            foreach (var supportedOCColor in allColorsSupportedByOpenColorService)
            {
                // Example: service color "Pantone 485 C" and channel name "PANTONE 485 C" match
                // here, so the service spelling is added and the channel name leaves the pending
                // list.
                if (channelColorNamesUpper.Contains(CompareableOCChannelName(supportedOCColor)) && !finalSupportedColorsList.Contains(supportedOCColor))
                {
                    finalSupportedColorsList.Add(supportedOCColor);
                    channelColorNamesUpper.Remove(supportedOCColor.ToUpper());
                }
            }

            //if finalSupportedColorsList not contains all color found by the image reader
            //We check the channel mapping and and rename image channel colonames and add new colors to finalSupportedColorsList
            if (channelColorNamesUpper.Count > 0)
            {
                // Second pass, for names that matched nothing exactly. Each service color is tried
                // against the remaining names using the three alias rules, without the
                // case-insensitive equality already handled above.
                foreach (var supportedOCColor in allColorsSupportedByOpenColorService)
                {
                    string foundTemporaryMatch = string.Empty;
                    // This loop consumes at most one remaining name per service color, because it
                    // breaks after the first name that adds a new color.
                    foreach (var temporaryColor in channelColorNamesUpper)
                    {
                        if (channelMapping != null)
                        {
                            // The mapping provider can exclude a name from alias matching; a null
                            // provider excludes none.
                            if (channelMapping.PreventSearchingOnOpenColorServer(temporaryColor))
                            {
                                //we must not continue our search process for temporaryColor
                                continue;
                            }
                        }

                        //temporary colors could be the colors read by the os image reader, thses colors could be not supported by the os color server
                        //we try to find/map the color manually
                        if (TryToPreferSuffixContext(temporaryColor, CompareableOCChannelName(supportedOCColor)) ||
                            SearchColorPrefixAlias(temporaryColor, CompareableOCChannelName(supportedOCColor)) ||
                            SearchColorSuffixAlias(temporaryColor, CompareableOCChannelName(supportedOCColor)))
                        {
                            // The rename happens before the duplicate check, so a channel is
                            // renamed even when its target color is already listed. In that case
                            // the name is not recorded and stays in channelColorNamesUpper.
                            ReplaceChannelColorName(temporaryColor, supportedOCColor, image);
                            if (!finalSupportedColorsList.Contains(supportedOCColor))
                            {
                                finalSupportedColorsList.Add(supportedOCColor);
                                foundTemporaryMatch = temporaryColor;
                                break;
                            }
                        }
                    }

                    // The matched name is removed only after the inner foreach has ended, because
                    // removing from a List while enumerating it throws InvalidOperationException.
                    if (!String.IsNullOrEmpty(foundTemporaryMatch))
                    {
                        channelColorNamesUpper.Remove(foundTemporaryMatch);
                        // Every name is matched, so the remaining service colors are skipped.
                        if (channelColorNamesUpper.Count <= 0)
                        {
                            //all ink channle are matched to supported colors finish loop now
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Renames, in place, every channel of image whose color name equals channelColor ignoring
        /// case. Channels named with the "Multi ICC: " prefix are renamed too, and the prefix is
        /// kept in front of the new name. Example: "multi icc: P 485 C" becomes "Multi ICC: PANTONE
        /// 485 C".
        /// </summary>
        public static void ReplaceChannelColorName(string channelColor, string newColorName, IImage image)
        {
            foreach (IChannel channel in image.Channels)
            {
                if (String.Compare(channel.ColorDefinition.ColorName, channelColor, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    channel.ColorDefinition.ColorName = newColorName;
                }
                if (String.Compare(channel.ColorDefinition.ColorName, "Multi ICC: " + channelColor, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    channel.ColorDefinition.ColorName = "Multi ICC: " + newColorName;
                }
            }
        }

        /// <summary>
        /// Sorts finalSupportedColorsList in place by the lowest PrintOrder among channels whose
        /// name equals the color, ignoring case and any "Multi ICC: " prefix. A color with no such
        /// channel gets key 0. channels is enumerated on every comparison, so it must be
        /// re-enumerable. List.Sort is not stable, so colors with equal keys may swap places.
        /// </summary>
        public static void SortColorNamesByPrintOrder(IEnumerable<IChannel> channels, List<string> finalSupportedColorsList)
        {
            finalSupportedColorsList.Sort(delegate (string x, string y)
            {
                int xPrintOrder = 0;
                int yPrintOrder = 0;
                bool mustInitialiseXKey = false;
                bool mustInitialiseYKey = false;

                foreach (IChannel channel in channels)
                {
                    // Replace strips the prefix wherever it occurs, but only in this exact casing.
                    string tempColorName = channel.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty);
                    tempColorName = tempColorName.ToUpper();

                    if (!String.IsNullOrEmpty(tempColorName))
                    {
                        if (tempColorName == x.ToUpper())
                        {
                            // The flag makes the first matching channel set the key; later
                            // channels can only lower it. Example: channels for x with PrintOrder
                            // 3 and then 1 give xPrintOrder 1.
                            if ((xPrintOrder > channel.ColorDefinition.PrintOrder) || !mustInitialiseXKey)
                            {
                                xPrintOrder = channel.ColorDefinition.PrintOrder;
                                mustInitialiseXKey = true;
                            }
                        }
                        if (tempColorName == y.ToUpper())
                        {
                            if ((yPrintOrder > channel.ColorDefinition.PrintOrder) || !mustInitialiseYKey)
                            {
                                yPrintOrder = channel.ColorDefinition.PrintOrder;
                                mustInitialiseYKey = true;
                            }
                        }
                    }
                }

                // Negative when x prints before y, zero when the keys are equal.
                return xPrintOrder - yPrintOrder;
            });
        }

        /// <summary>
        /// Derives one ColorSpace for a set of files from each file's ChannelType, with Black
        /// counted as CMYK. The first entry seeds the fold and is then combined with itself, which
        /// leaves it unchanged. An empty list yields csUnknown.
        /// </summary>
        public static ColorSpace GetColorSpace(IList<IFileInfo> fileInfoList)
        {
            ColorSpace? cs = ColorSpace.csUnknown;

            var colorspacelist = GetColorSpaceList(fileInfoList);

            if (colorspacelist == null)
            {
                return ColorSpace.csUnknown;
            }
            if (colorspacelist.Count > 0)
            {
                cs = colorspacelist[0];
            }
            // CombineColorSpace never leaves csUnknown once it is reached, so stopping there does
            // not change the result. The fold depends on order: csRGB then csMulti gives csRGB,
            // but csMulti then csRGB gives csUnknown.
            foreach (ColorSpace? temp in colorspacelist)
            {
                cs = CombineColorSpace(cs, temp);
                if (cs != null && cs == ColorSpace.csUnknown)
                {
                    break;
                }
            }
            // Stays null only when every entry came from a Mixed channel, since CombineColorSpace
            // skips those.
            if (cs == null)
            {
                cs = ColorSpace.csUnknown;
            }

            return (ColorSpace)cs;
        }

        /// <summary>
        /// Same fold as the file-list overload, but over channel XML nodes.
        /// </summary>
        public static ColorSpace GetColorSpace(XmlNodeList channels)
        {
            ColorSpace? cs = ColorSpace.csUnknown;

            var colorspacelist = GetColorSpaceList(channels);

            if (colorspacelist == null)
            {
                return ColorSpace.csUnknown;
            }
            if (colorspacelist.Count > 0)
            {
                cs = colorspacelist[0];
            }
            foreach (ColorSpace? temp in colorspacelist)
            {
                cs = CombineColorSpace(cs, temp);
                if (cs != null && cs == ColorSpace.csUnknown)
                {
                    break;
                }
            }
            if (cs == null)
            {
                cs = ColorSpace.csUnknown;
            }

            return (ColorSpace)cs;
        }

        /// <summary>
        /// Each node must have a color child whose text names a ChannelType member, matched
        /// ignoring case. A missing child makes SelectSingleNode return null, which throws at
        /// InnerText, and an unknown name makes Enum.Parse throw; either way one bad node aborts
        /// the whole list.
        /// </summary>
        public static List<ColorSpace?> GetColorSpaceList(XmlNodeList channels)
        {
            List<ColorSpace?> colorSpaceList = new List<ColorSpace?>();

            string stringColor = string.Empty;

            foreach (XmlNode channel in channels)
            {
                stringColor = channel.SelectSingleNode("color").InnerText;
                ChannelType chanType = (ChannelType)Enum.Parse(typeof(ChannelType), stringColor, true);

                colorSpaceList.Add(GetChannelType(chanType, false));
            }

            return colorSpaceList;
        }

        /// <summary>
        /// Produces one entry per file, in list order, with Black always counted as CMYK.
        /// </summary>
        public static List<ColorSpace?> GetColorSpaceList(IList<IFileInfo> fileInfoList)
        {
            List<ColorSpace?> colorSpaceList = new List<ColorSpace?>();

            foreach (var fileInfo in fileInfoList)
            {
                ChannelType chanType = fileInfo.ChannelType;

                colorSpaceList.Add(GetChannelType(chanType, false));
            }

            return colorSpaceList;
        }

        /// <summary>
        /// Return the colorspace by the channel colors
        /// </summary>
        /// <param name="channels">the channels to asign the colorspace to</param>
        /// <returns></returns>
        public static ColorSpace GetColorSpace(IEnumerable<IChannel> channels)
        {
            return GetColorSpace(channels, false);
        }

        /// <summary>
        /// Return the colorspace by the channel colors
        /// </summary>
        /// <param name="channels">the channels to asign the colorspace to</param>
        /// <param name="withGrayCheck">Checks if the given channel colorname is NK or K. If yes it will set colorspace gray</param>
        /// <returns></returns>
        public static ColorSpace GetColorSpace(IEnumerable<IChannel> channels, bool withGrayCheck)
        {
            // Unlike the other overloads, cs starts as null, so the first channel's value becomes
            // the seed. Empty channels still end as csUnknown.
            ColorSpace? cs = null;

            if (channels == null)
            {
                cs = ColorSpace.csUnknown;
                return (ColorSpace)cs;
            }

            // Reset is called whether or not the counting pass ran, so the enumerator of channels
            // must support Reset.
            IEnumerator<IChannel> enumerator = channels.GetEnumerator();
            List<ColorSpace?> colorspacelist = new List<ColorSpace?>();

            int count = 0;

            // Get count of channels
            if (withGrayCheck == true)
            {
                // The count is needed only for the gray test: Black reads as gray only when
                // withGrayCheck is set and there is exactly one channel. Example: a lone Black
                // channel gives csGray with the check and csCMYK without it; Cyan plus Black gives
                // csCMYK either way.
                while (enumerator.MoveNext())
                {
                    count++;
                }
            }
            enumerator.Reset();

            while (enumerator.MoveNext())
            {
                colorspacelist.Add(GetChannelType(enumerator.Current.ColorDefinition.ChannelColor, count == 1));
            }

            foreach (ColorSpace? temp in colorspacelist)
            {
                cs = CombineColorSpace(cs, temp);
                if (cs != null && cs == ColorSpace.csUnknown)
                {
                    break;
                }
            }
            if (cs == null)
            {
                cs = ColorSpace.csUnknown;
            }

            return (ColorSpace)cs;
        }

        // Returns the Colorspace by a given ChannelType
        // Black is reported as csGray when checkGray is set
        public static ColorSpace? GetChannelType(ChannelType channelType, bool checkGray)
        {
            // Mixed maps to null so that CombineColorSpace ignores that channel. Lightness, A and
            // B map to csLAB, and any unlisted type maps to csUnknown.
            ColorSpace? cs = ColorSpace.csUnknown;

            switch (channelType)
            {
                case ChannelType.Cyan:
                case ChannelType.Magenta:
                case ChannelType.Yellow:
                    cs = ColorSpace.csCMYK;
                    break;
                case ChannelType.Black:
                    if (checkGray)
                    {
                        cs = ColorSpace.csGray;
                    }
                    else
                    {
                        cs = ColorSpace.csCMYK;
                    }
                    break;
                case ChannelType.DeviceN:
                    cs = ColorSpace.csMulti;
                    break;
                case ChannelType.Red:
                case ChannelType.Green:
                case ChannelType.Blue:
                    cs = ColorSpace.csRGB;
                    break;
                case ChannelType.Gray:
                    cs = ColorSpace.csGray;
                    break;
                case ChannelType.Mixed:
                    cs = null;
                    break;
                case ChannelType.Lightness:
                case ChannelType.A:
                case ChannelType.B:
                    cs = ColorSpace.csLAB;
                    break;
                default:
                    cs = ColorSpace.csUnknown;
                    break;
            }
            return cs;
        }


        /// <summary>
        /// Returns the localized display name from the resources. csLAB and any value without its
        /// own case get the Unknown text.
        /// </summary>
        public static string GetColorSpaceName(ColorSpace cs)
        {
            string tmp = string.Empty;

            switch (cs)
            {
                case ColorSpace.csCMYK:
                    tmp = QUARORIO.CPTypes.Properties.Resources.ColorSpace_CMYK;
                    break;
                case ColorSpace.csRGB:
                    tmp = QUARORIO.CPTypes.Properties.Resources.ColorSpace_RGB;
                    break;
                case ColorSpace.csGray:
                    tmp = QUARORIO.CPTypes.Properties.Resources.ColorSpace_Gray;
                    break;
                case ColorSpace.csMulti:
                    tmp = QUARORIO.CPTypes.Properties.Resources.ColorSpace_Multi;
                    break;

                case ColorSpace.csUnknown:
                default:
                    tmp = QUARORIO.CPTypes.Properties.Resources.ColorSpace_Unknown;
                    break;
            }

            return tmp;
        }
        //CMYK  + Multi / Black + Multi /(DevN / NKolors) = csMulti
        //RGB + Multi = csRGB
        //Unknown/Lab/NKlors + (RGB + CMY) = csUnknown
        //CMYK / RGB / Gray  + Unknown = Unknown
        private static ColorSpace? CombineColorSpace(ColorSpace? cs, ColorSpace? colorspace)
        {

            // A null on either side carries no information, so the other value passes through; two
            // nulls give null.
            if (colorspace == null)
            {
                return cs;
            }

            if (cs == null)
            {
                return colorspace;
            }

            if (cs == colorspace)
            {
                return cs;
            }

            // CMYK combined with Multi gives Multi in either order.
            if (((cs == ColorSpace.csCMYK &&
                colorspace == ColorSpace.csMulti))
                ||
                (cs == ColorSpace.csMulti &&
                colorspace == ColorSpace.csCMYK))
            {
                return ColorSpace.csMulti;
            }

            // This rule works one way only: csMulti followed by csRGB reaches the last line and
            // becomes csUnknown.
            if (
                (cs == ColorSpace.csRGB &&
                colorspace == ColorSpace.csMulti))

            {
                return ColorSpace.csRGB;
            }
            // Every other differing pair ends here, for example CMYK with Gray or LAB with
            // anything else. Any pair involving csUnknown also yields csUnknown, so that value is
            // never left once reached.
            return ColorSpace.csUnknown;
        }
    }
}
