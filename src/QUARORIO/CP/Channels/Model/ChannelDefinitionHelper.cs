/*
 * Copies colour-definition settings from one IColorDefinitionAdmin to another and maps channels to
 * their default settings. Fill copies PrintOrder and then calls FillWithoutPrintOrder. That method
 * copies the remaining properties and ends with FillSpotColorInfo for the spot-colour database
 * fields. The channel helpers turn a colour name into a ChannelType, and a ChannelType into its
 * default colour values, colour type and print order. GetChannelType and GetDefaultPrintOrder each
 * try their CMYK counterpart first, then fall back to the RGB names or orders. The class holds no
 * state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Tools;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    public static class ChannelDefinitionHelper
    {
        #region Constant values
        /// <summary>
        /// Channel names that the name lookups compare case-insensitively; each is lowered with
        /// ToLowerInvariant before the comparison.
        /// </summary>
        private const string BLACK_STR = "Black";
        private const string BLUE_STR = "Blue";
        private const string CYAN_STR = "Cyan";
        private const string GREEN_STR = "Green";
        private const string MAGENTA_STR = "Magenta";
        private const string RED_STR = "Red";
        private const string YELLOW_STR = "Yellow";
        #endregion

        #region Public methods
        /// <summary>
        /// Copies every colour property except PrintOrder from source to target, so the target
        /// keeps its own PrintOrder. Both arguments must be non-null.
        /// </summary>
        public static void FillWithoutPrintOrder(IColorDefinitionAdmin target, IColorDefinitionAdmin source)
        {
            target.FoundInDB = source.FoundInDB;
            target.Gradation = source.Gradation;
            target.ChannelColor = source.ChannelColor;
            target.ColorType = source.ColorType;
            target.ColorName = source.ColorName;
            target.CombineType = source.CombineType;
            target.Opacity = source.Opacity;
            target.WithColorProfile = source.WithColorProfile;
            target.WithPrinterCalibration = source.WithPrinterCalibration;

            // An absent or empty source list leaves the target's ColorVal untouched rather than
            // clearing it. Otherwise the target list is cleared, or created when null, and filled
            // with the result of Clone for each source entry instead of the source entries
            // themselves.
            if (source.ColorVal != null && source.ColorVal.Count > 0)
            {
                if (target.ColorVal != null)
                {
                    target.ColorVal.Clear();
                }
                else
                {
                    target.ColorVal = new List<ColorVal>();
                }
                foreach (ColorVal cv in source.ColorVal)
                {
                    target.ColorVal.Add(cv.Clone());
                }
            }

            // These three are assigned as they are, without the per-entry Clone applied to
            // ColorVal.
            target.TargetLab = source.TargetLab;
            target.ValueNode = source.ValueNode;
            target.DotGainNode = source.DotGainNode;

            // The spot-colour database fields are copied last through the shared helper, which
            // Fill also reaches through this method.
            FillSpotColorInfo(target, source);
        }

        /// <summary>
        /// Full copy: PrintOrder is set first, then everything else through FillWithoutPrintOrder.
        /// </summary>
        public static void Fill(IColorDefinitionAdmin target, IColorDefinitionAdmin source)
        {
            target.PrintOrder = source.PrintOrder;
            FillWithoutPrintOrder(target, source);
        }

        /// <summary>
        /// Copies only the six spot-colour database properties. It can be called on its own when
        /// only a definition's spot-colour source should follow another.
        /// </summary>
        public static void FillSpotColorInfo(IColorDefinitionAdmin target, IColorDefinitionAdmin source)
        {
            target.SpotColorDbSetUIName = source.SpotColorDbSetUIName;
            target.SpotColorDbSetName = source.SpotColorDbSetName;
            target.SpotColorDbPath = source.SpotColorDbPath;
            target.SpotColorDbType = source.SpotColorDbType;
            target.SpotColorGamut = source.SpotColorGamut;
            target.SpotColorDetailID = source.SpotColorDetailID;
        }

        /// <summary>
        /// Builds a new list of default colour values for a single channel. CMYK channels get 100
        /// on their own component and 0 on the other three. RGB channels get 255 on their own
        /// component and 0 on the other two. Transparency gets a single Black entry at 100. Any
        /// other channel, such as combined or undefined, returns null, so callers must check the
        /// result.
        /// </summary>
        public static List<ColorVal> GetColorVals(ChannelType chColor)
        {
            List<ColorVal> colorVal = null;
            switch (chColor)
            {
                case ChannelType.Cyan:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Cyan, 100d),
                    new ColorVal(ChannelType.Magenta, 0d),
                    new ColorVal(ChannelType.Yellow, 0d),
                    new ColorVal(ChannelType.Black, 0d)
                };
                    break;
                case ChannelType.Magenta:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Cyan, 0d),
                    new ColorVal(ChannelType.Magenta, 100d),
                    new ColorVal(ChannelType.Yellow, 0d),
                    new ColorVal(ChannelType.Black, 0d)
                };
                    break;
                case ChannelType.Yellow:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Cyan, 0d),
                    new ColorVal(ChannelType.Magenta, 0d),
                    new ColorVal(ChannelType.Yellow, 100d),
                    new ColorVal(ChannelType.Black, 0d)
                };
                    break;
                case ChannelType.Black:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Cyan, 0d),
                    new ColorVal(ChannelType.Magenta, 0d),
                    new ColorVal(ChannelType.Yellow, 0d),
                    new ColorVal(ChannelType.Black, 100d)
                };
                    break;
                case ChannelType.transparency:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Black, 100d)
                };
                    break;
                case ChannelType.Red:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Red, 255d),
                    new ColorVal(ChannelType.Green, 0d),
                    new ColorVal(ChannelType.Blue, 0d)
                };
                    break;
                case ChannelType.Green:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Red, 0d),
                    new ColorVal(ChannelType.Green, 255d),
                    new ColorVal(ChannelType.Blue, 0d)
                };
                    break;
                case ChannelType.Blue:
                    colorVal = new List<ColorVal>
                {
                    new ColorVal(ChannelType.Red, 0d),
                    new ColorVal(ChannelType.Green, 0d),
                    new ColorVal(ChannelType.Blue, 255d)
                };
                    break;
            }
            return colorVal;
        }

        /// <summary>
        /// Maps the CMYK and RGB channels to the process type. Transparency, combined and every
        /// other channel return the caller's defaultType unchanged.
        /// </summary>
        public static ColorDefinition.colorType GetColorType(ChannelType chColor, 
                                    ColorDefinition.colorType defaultType)
        {
            switch (chColor)
            {
                case ChannelType.Cyan:
                case ChannelType.Magenta:
                case ChannelType.Yellow:
                case ChannelType.Black:
                    return ColorDefinition.colorType.process;
                case ChannelType.transparency:
                    return defaultType;
                case ChannelType.Red:
                case ChannelType.Green:
                case ChannelType.Blue:
                    return ColorDefinition.colorType.process;
                case ChannelType.combined:
                    return defaultType;
                default:
                    return defaultType;
            }
        }

        /// <summary>
        /// Matches channelName case-insensitively against the four CMYK names only. For example,
        /// "MAGENTA" gives Magenta, while "Red" gives defaultType. A null channelName throws
        /// NullReferenceException at the first ToLower call.
        /// </summary>
        public static ChannelType GetCmykChannelType(string channelName, 
                                    ChannelType defaultType = ChannelType.undefined)
        {
            ChannelType ct;

            if (channelName.ToLower().Equals(CYAN_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Cyan;
            }
            else if (channelName.ToLower().Equals(MAGENTA_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Magenta;
            }
            else if (channelName.ToLower().Equals(YELLOW_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Yellow;
            }
            else if (channelName.ToLower().Equals(BLACK_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Black;
            }
            else
            {
                ct = defaultType;
            }

            return ct;
        }

        /// <summary>
        /// Tries the CMYK names first and returns at once on a match. A result equal to defaultType
        /// counts as no match, so the name is then compared against the remaining names, including
        /// Red, Green and Blue. For example, "green" comes back from GetCmykChannelType as
        /// undefined and ends as Green. An unknown name returns defaultType.
        /// </summary>
        public static ChannelType GetChannelType(string channelName, 
                                    ChannelType defaultType = ChannelType.undefined)
        {
            ChannelType ct = GetCmykChannelType(channelName, defaultType);
            if(ct != defaultType)
            {
                return ct;
            }
            if(channelName.ToLower().Equals(MAGENTA_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Magenta;
            }
            else
            if(channelName.ToLower().Equals(YELLOW_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Yellow;
            }
            else
            if(channelName.ToLower().Equals(BLACK_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Black;
            }
            else
            if(channelName.ToLower().Equals(RED_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Red;
            }
            else
            if(channelName.ToLower().Equals(GREEN_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Green;
            }
            else
            if(channelName.ToLower().Equals(BLUE_STR.ToLowerInvariant()))
            {
                ct = ChannelType.Blue;
            }
            else
            {
                ct = defaultType;
            }
            return ct;
        }

        /// <summary>
        /// Gives the CMYK print sequence Cyan 0, Magenta 1, Yellow 2, Black 3. Any other channel
        /// gets -1, which GetDefaultPrintOrder reads as "not CMYK".
        /// </summary>
        public static int GetCmykDefaultPrintOrder(ChannelType type)
        {
            int cPrintOrder = -1;

            if (type == ChannelType.Cyan)
            {
                cPrintOrder = 0;
            }
            else if (type == ChannelType.Magenta)
            {
                cPrintOrder = 1;
            }
            else if (type == ChannelType.Yellow)
            {
                cPrintOrder = 2;
            }
            else if (type == ChannelType.Black)
            {
                cPrintOrder = 3;
            }

            return cPrintOrder;
        }

        /// <summary>
        /// Returns the CMYK order when there is one; otherwise Red 0, Green 1, Blue 2, and 0 for
        /// all remaining channels. For example, Green gets -1 from the CMYK lookup, so it falls
        /// through and returns 1. Transparency also falls through and returns 0, the same value as
        /// Cyan and Red.
        /// </summary>
        public static int GetDefaultPrintOrder(ChannelType type)
        {
            int cPrintOrder = GetCmykDefaultPrintOrder(type);
            if (cPrintOrder != -1)
            {
                return cPrintOrder;
            }

            // Resetting from -1 to 0 makes 0 the result for any channel that is neither CMYK nor
            // RGB.
            cPrintOrder = 0;

            if (type == ChannelType.Red)
            {
                cPrintOrder = 0;
            }
            else if (type == ChannelType.Green)
            {
                cPrintOrder = 1;
            }
            else if (type == ChannelType.Blue)
            {
                cPrintOrder = 2;
            }

            return cPrintOrder;
        }
        #endregion
    }
}
