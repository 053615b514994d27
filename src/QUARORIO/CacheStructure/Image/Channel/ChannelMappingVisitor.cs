/*
 * Applies one channel mapping rule to a single image channel. It tries the rule's details in
 * ascending Priority against a list of candidate names for the channel and stops at the first
 * detail that applies. VisitChannel builds name prefixes for multi-file images, VisitChannelIntern
 * turns the channel's names into candidates, and TryApplyRule picks an Apply method by action
 * type. The Apply methods can define a CMYK, Lab or screen setting, rename the channel to a spot
 * or process color, or disable, invert, reorder or reset it. A change of print order is passed
 * back so the root image records that its channel order came from channel mapping.
 */
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QUARORIO.CacheStructure.Image.Channel
{
    public class ChannelMappingVisitor
    {
        /// <summary>
        /// Process color names. In lower case they are added as candidate names for CMYK channels;
        /// as written here they become the ColorName when a replace rule maps to a process color.
        /// </summary>
        private const string BLACK_STR = "Black";
        private const string BLUE_STR = "Blue";
        private const string CYAN_STR = "Cyan";
        private const string GREEN_STR = "Green";
        private const string MAGENTA_STR = "Magenta";
        private const string RED_STR = "Red";
        private const string YELLOW_STR = "Yellow";

        /// <summary>
        /// Marker at the end of a multi-file image name; the name without it serves as a channel
        /// name prefix.
        /// </summary>
        private const string IMAGE_NAME_SUFFIX = "...";

        /// <summary>
        /// A new list copied from the rule, so later changes to the rule's list do not affect it,
        /// though the detail objects are shared. Null when the rule is null or has no details.
        /// </summary>
        private readonly List<ChannelMappingRuleDetailsEntity> _channelMappingRuleDetails;

        public ChannelMappingVisitor(ChannelMappingRuleEntity channelMappingRule)
        {
            if ((channelMappingRule != null) && (channelMappingRule.RuleMappingDetails.Count > 0))
            {
                _channelMappingRuleDetails = new List<ChannelMappingRuleDetailsEntity>(channelMappingRule.RuleMappingDetails);
            }
        }

        /// <summary>
        /// Returns false and leaves the channel alone when there are no details or no channel.
        /// Without rootImage, no prefixes are built and the channel order method is not recorded.
        /// </summary>
        public bool VisitChannel(bool isRgbImage, IChannel channel, ChannelType originalChannelType, IImage rootImage = null)
        {
            if ((_channelMappingRuleDetails == null) || (_channelMappingRuleDetails.Count == 0))
                return false;

            if (channel == null)
                return false;

            List<string> channelPrefixes = new List<string>();
            if (rootImage != null && IsMultifileImage(rootImage))
            {
                // We are dealing with multi-file image

                if (rootImage.Channels != null)
                {
                    // The names are stripped of "Multi ICC: " so that marked and unmarked channels
                    // share one prefix. The array passed on is a copy, so sorting it does not
                    // reorder Channels.
                    List<string> allChannelNames = new List<IChannel>(rootImage.Channels)
                        .ConvertAll(c => c.ChannelName.Replace("Multi ICC: ", string.Empty));

                    channelPrefixes.Add(LongestCommonPrefix2(allChannelNames.ToArray()));
                }                

                // For a name such as "Job_A...", the last three characters are removed, which
                // gives the prefix "Job_A".
                if (IsNameProper(rootImage))
                {
                    string commonNamePrefix = rootImage.Name.Remove(rootImage.Name.Length - IMAGE_NAME_SUFFIX.Length, IMAGE_NAME_SUFFIX.Length);
                    channelPrefixes.Add(commonNamePrefix.Trim());
                }

                // remove empty names
                channelPrefixes = channelPrefixes.FindAll(p => !string.IsNullOrWhiteSpace(p));

            }

            // When channel is applied  with priority associated with common prefix of channels, the channel names should be changed
            // Therefore engine raise flag that order of names has changed and new arrangement need to be recalculated.
            bool orderChanged = false;
            bool isChannelApplied = VisitChannelIntern(isRgbImage, channel, originalChannelType, channelPrefixes, ref orderChanged);

            // orderChanged is only set when a ChangeOrder detail was applied.
            if(orderChanged && rootImage != null)
            {
                rootImage.LastChannelOrderCreationMethod = ChannelOrder.Method.ChannelMapping;
            }

            if (isChannelApplied)
            {
                // The Apply methods may replace or strip the color name. For multi-ICC channels,
                // the "Multi ICC: " marker is therefore added in front again, once, if it is
                // missing.
                if (channel.IsMultiICC && !channel.ColorDefinition.ColorName.StartsWith("Multi ICC: "))
                {
                    channel.ColorDefinition.ColorName = "Multi ICC: " + channel.ColorDefinition.ColorName;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sorts the array in place and then compares only the first and last entries. For
        /// "Spot1_1" and "Spot1_0", the sorted ends are "Spot1_0" and "Spot1_1", which gives
        /// "Spot1_". A single name is its own prefix, and an empty array gives "".
        /// </summary>
        private string LongestCommonPrefix2(string[] strs)
        {
            if (strs.Length == 0)
            {
                return "";
            }

            Array.Sort(strs);

            string first = strs[0];
            string last = strs[strs.Length - 1];

            StringBuilder common = new StringBuilder();
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != last[i])
                {
                    break;
                }
                common.Append(first[i]);
            }

            return common.ToString();
        }

        /// <summary>
        /// Candidates are collected in this order: the ColorName (multi-file only), the
        /// ChannelName, the lower-case process name for CMYK types, copies without "Multi ICC: ",
        /// and copies with prefixes removed. The list is then trimmed, duplicates are removed
        /// keeping the first occurrence, and blank names are dropped. For example, ChannelName
        /// "Spot1_0", ColorName "X", a non-process type and prefix "Spot1_" give "X", "Spot1_0",
        /// "0".
        /// </summary>
        private bool VisitChannelIntern(bool isRgbImage, IChannel channel, ChannelType originalChannelType, List<string> channelPrefixes, ref bool isOrderChange)
        {
            List<string> channelNames = new List<string>();
            if(channelPrefixes.Count > 0)
            {
                // if there are channel prefixes, it means we have multifile image
                channelNames.Add(channel.ColorDefinition.ColorName);
            }
                                  
            channelNames.Add(channel.ChannelName);
            switch (originalChannelType)
            {
                case ChannelType.CyanChannel:
                    channelNames.Add(CYAN_STR.ToLowerInvariant());
                    break;
                case ChannelType.MagentaChannel:
                    channelNames.Add(MAGENTA_STR.ToLowerInvariant());
                    break;
                case ChannelType.YellowChannel:
                    channelNames.Add(YELLOW_STR.ToLowerInvariant());
                    break;
                case ChannelType.BlackChannel:
                    channelNames.Add(BLACK_STR.ToLowerInvariant());
                    break;
            }

            // ConvertAll first builds a separate list, so adding to channelNames inside ForEach
            // works. Names that had no marker are duplicated here, and Distinct removes them
            // later.
            channelNames.ConvertAll(n => n.Replace("Multi ICC: ", string.Empty)).ForEach(n => channelNames.Add(n));

            // Add all versions of the channel name with all prefixes removed: 
            // Example - if there are two identified channels - Spot1_0 Spot1_1 -> prefix would be Spot1_ and channel names that should be checked for best match channel color
            // are Spot1_0 Spot1_1 and 0 and 1
            foreach(var name in new List<string>(channelNames))
            {
                // names are changed only when there was a common prefix for all channels, otherwise prefixes will be empty and none of the channels will be changed
                List<string> processedNames = channelPrefixes.FindAll(p => name.StartsWith(p)).ConvertAll(p => name.Replace(p, string.Empty));
                // Replace removes every occurrence of the prefix, not just the leading one. A name
                // equal to the prefix becomes empty and is dropped below.
                channelNames.AddRange(processedNames);
            }

            channelNames = channelNames.ConvertAll(n => n.Trim()).Distinct().ToList().FindAll(n => !string.IsNullOrWhiteSpace(n));

            // Rule priority comes before name order: every candidate is tried against one detail
            // before the next detail is considered. OrderBy is stable, so details with equal
            // Priority keep their list order.
            foreach (var ruleDetail in _channelMappingRuleDetails.OrderBy(c => c.Priority))
            {
                foreach(var name in channelNames)
                {
                    if (TryApplyRule(ruleDetail, name, channel, isRgbImage, ref isOrderChange))
                        return true;
                }
            }

            return false;
        }

        private bool IsNameProper(IImage rootImage)
        {
            return !string.IsNullOrEmpty(rootImage.Name) && rootImage.Name.EndsWith(IMAGE_NAME_SUFFIX);
        }

        private bool IsMultifileImage(IImage rootImage)
        {
            // A missing or empty FilePathName is what marks an image as multi-file.
            return string.IsNullOrEmpty(rootImage.FilePathName);
        }

        #region Rule visit methods

        /// <summary>
        /// Tries to apply a single rule
        /// </summary>
        /// <param name="ruleDetail">Channel mapping rule</param>
        /// <param name="colorName">Channel color name</param>
        /// <param name="channel">Channel entity</param>
        /// <param name="isRgbImage">Whether the channel belongs to RGB image</param>
        /// <param name="isOrderChange">Whether the channel was applied with priority that changes channels order. If set to true: channels should be reordered.</param>
        /// <returns>True if the rule is applied, false otherwise.</returns>
        private bool TryApplyRule(ChannelMappingRuleDetailsEntity ruleDetail, string colorName, IChannel channel, bool isRgbImage, ref bool isOrderChange)
        {
            // Define and Replace rules get the whole detail because they also need AliasName and
            // the color values; the other actions only need the trimmed input name. An unknown
            // action type is logged and returns false, so later details are still tried.
            switch (ruleDetail.ActionType)
            {
                case ChannelMappingRuleActionType.DefineRuleDetail:
                    {
                        if (ApplyDefineRule(ruleDetail, colorName, channel))
                        {
                            return true;
                        }
                    }
                    break;
                case ChannelMappingRuleActionType.ReplaceRuleDetail:
                    {
                        if (ApplyReplaceRule(ruleDetail, colorName, channel, isRgbImage))
                        {
                            return true;
                        }
                    }
                    break;
                case ChannelMappingRuleActionType.DontPrintRuleDetail:
                    {
                        if (ApplyDoNotPrintRule(ruleDetail.InputChannelName.Trim(), colorName, channel))
                            return true;
                    }
                    break;
                case ChannelMappingRuleActionType.MapToDb3:
                    {
                        if (ApplyMapToDb3Rule(ruleDetail.InputChannelName.Trim(), colorName, channel))
                            return true;
                    }
                    break;
                case ChannelMappingRuleActionType.Invert:
                    {
                        if (ApplyInvertRule(ruleDetail.InputChannelName.Trim(), colorName, channel))
                            return true;
                    }
                    break;
                case ChannelMappingRuleActionType.ChangeOrder:
                    {
                        if (ApplyPrintOrderRule(ruleDetail.InputChannelName.Trim(), colorName, channel, ruleDetail.PrintOrder))
                        {
                            // Passed back through the ref flag so that VisitChannel can record the
                            // channel order method on the root image.
                            isOrderChange = true;
                            return true;
                        }
                    }
                    break;
                default:
                    {
                        global::BasicTools.Logging.Logging.LogMessage("Unknown channel mapping rule type.");
                        break;
                    }
            }

            return false;
        }
        /// <summary>
        /// A name matches on equality ignoring case or through the wildcard transformation; the
        /// transformed alias is not used here. CMYK takes precedence over Lab, and Lab over screen
        /// settings, and a detail with none of these never applies. Opacity, combine type and
        /// profile use are copied from Context when it is present.
        /// </summary>
        protected virtual bool ApplyDefineRule(ChannelMappingRuleDetailsEntity ruleDetail, string colorName, IChannel channel)
        {
            string replacedAliasName;

            if (!string.Equals(colorName, ruleDetail.InputChannelName, StringComparison.InvariantCultureIgnoreCase)
                && !global::BasicTools.Wildcards.WildcardsTransform.DoWildCardTransformation(ruleDetail.InputChannelName, ruleDetail.AliasName, colorName, out replacedAliasName))
            {
                return false;
            }

            //Apply define
            if (ruleDetail.CMYK != null)
            {
                if (ruleDetail.Context != null)
                {
                    channel.ColorDefinition.Opacity = ruleDetail.Context.Opacity;
                    channel.ColorDefinition.CombineType = ruleDetail.Context.CombineType;
                    channel.ColorDefinition.WithColorProfile = ruleDetail.Context.WithColorProfile;
                }
                if (ApplyCmykRule(channel, ruleDetail.CMYK))
                    return true;
            }
            else if (ruleDetail.Lab != null)
            {
                if (ruleDetail.Context != null)
                {
                    channel.ColorDefinition.Opacity = ruleDetail.Context.Opacity;
                    channel.ColorDefinition.CombineType = ruleDetail.Context.CombineType;
                    channel.ColorDefinition.WithColorProfile = ruleDetail.Context.WithColorProfile;
                }
                if (ApplyLabRule(channel, ruleDetail.Lab))
                    return true;
            }
            else if (ruleDetail.ScreenInfoRule != null)
            {
                // A channel without screen info gets one before the rule's values are copied in.
                if (channel.ScreenInfo == null)
                    channel.AddScreenInfo();

                channel.ScreenInfo.FreqUnit = ruleDetail.ScreenInfoRule.FreqUnit;
                channel.ScreenInfo.ModeOfLastSearch = SearchMode.ChannelMapping;
                channel.ScreenInfo.ScreenAngle = ruleDetail.ScreenInfoRule.ScreenAngle;
                channel.ScreenInfo.ScreenFreq = ruleDetail.ScreenInfoRule.ScreenFreq;

                // An angle of zero or more with a positive frequency forces manual screening.
                // Angle 45 with frequency 150 gives oriManual, while frequency 0 keeps the rule's
                // own ScreenType.
                if (channel.ScreenInfo.ScreenAngle >= 0 && channel.ScreenInfo.ScreenFreq > 0)
                    channel.ScreenInfo.ScreenType = ScreenState.oriManual;
                else
                    channel.ScreenInfo.ScreenType = ruleDetail.ScreenInfoRule.ScreenType;

                // Once matched, a screen rule always applies; there is no range check.
                return true;
            }
            return false;
        }

        /// <summary>
        /// C, M, Y and K must each be between 0 and 100 inclusive. Any value outside that range,
        /// such as c = 101, returns false and leaves the channel unchanged. On success the channel
        /// is enabled, named "Custom", and gets exactly four color values in the order C, M, Y, K.
        /// </summary>
        private bool ApplyCmykRule(IChannel channel, CMYK cmyk)
        {
            bool result = false;
            if (cmyk.c >= 0 && cmyk.c <= 100 && cmyk.m >= 0 && cmyk.m <= 100 && cmyk.y >= 0 && cmyk.y <= 100 && cmyk.k >= 0 && cmyk.k <= 100)
            {
                channel.Enabled = true;
                channel.ColorDefinition.ColorName = "Custom";
                channel.ColorDefinition.ChannelColor = ChannelType.Empty;
                channel.ColorDefinition.ColorType = ColorDefinition.colorType.CMYKDef;

                // ColorVal can be null, so a list is created before it is cleared.
                if (channel.ColorDefinition.ColorVal == null)
                    channel.ColorDefinition.ColorVal = new List<ColorVal>();

                channel.ColorDefinition.ColorVal.Clear();
                channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.CyanChannel, cmyk.c));
                channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.MagentaChannel, cmyk.m));
                channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.YellowChannel, cmyk.y));
                channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.BlackChannel, cmyk.k));

                result = true;
            }

            return result;
        }

        /// <summary>
        /// L must be between 0 and 100, and a and b between -128 and 127, all inclusive; otherwise
        /// the channel is left unchanged. TargetLab is a new object holding copied values, not the
        /// rule's own instance.
        /// </summary>
        private bool ApplyLabRule(IChannel channel, Lab lab)
        {
            bool result = false;
            if (lab.L >= 0 && lab.L <= 100 && lab.a >= -128 && lab.a <= 127 && lab.b >= -128 && lab.b <= 127)
            {
                channel.Enabled = true;
                channel.ColorDefinition.ColorName = "Custom";
                channel.ColorDefinition.ChannelColor = ChannelType.Empty;
                channel.ColorDefinition.ColorType = ColorDefinition.colorType.LabDef;
                channel.ColorDefinition.TargetLab = new Lab();
                channel.ColorDefinition.TargetLab.L = lab.L;
                channel.ColorDefinition.TargetLab.a = lab.a;
                channel.ColorDefinition.TargetLab.b = lab.b;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Unlike the define rule, there is no plain equality check: the wildcard transformation
        /// alone decides the match and supplies the new name. A process color name that fits the
        /// image kind becomes that process channel. Any other name becomes a spot name with no
        /// channel color and an undefined type, and in that case Enabled is left as it was.
        /// </summary>
        private bool ApplyReplaceRule(ChannelMappingRuleDetailsEntity ruleDetail, string colorName, IChannel channel, bool isRgbImage)
        {
            string replacedAliasName;
            if (!global::BasicTools.Wildcards.WildcardsTransform.DoWildCardTransformation(ruleDetail.InputChannelName, ruleDetail.AliasName, colorName, out replacedAliasName))
            {
                return false;
            }

            replacedAliasName = HandleMXPrefix(replacedAliasName);

            // Check if replacing name is process color name
            // Replacing name is process color name
            if (IsProcessingColorName(replacedAliasName, isRgbImage))
                return MapProcessingColor(replacedAliasName, isRgbImage, channel);

            channel.ColorDefinition.ColorName = replacedAliasName;
            channel.ColorDefinition.ChannelColor = ChannelType.Empty;
            channel.ColorDefinition.ColorType = ColorDefinition.colorType.Undefined;

            return true;
        }

        /// <summary>
        /// The do-not-print, invert, print-order and MapToDb3 rules all match the same way: exact
        /// equality ignoring case, a bare "*", or a pattern cut at its first '*' into a trimmed
        /// start and end. Because &amp;&amp; binds tighter than ||, StartsWith and EndsWith only
        /// apply to the pattern case. With "Spot*_1", "Spot12_1" matches and "Spot12_2" does not.
        /// </summary>
        private bool ApplyDoNotPrintRule(string ruleInputName, string colorName, IChannel channel)
        {
            if (string.Equals(colorName, ruleInputName, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ruleInputName, "*")
                || ruleInputName.Contains("*")
                    && colorName.StartsWith(ruleInputName.Substring(0, ruleInputName.IndexOf('*')).Trim(), StringComparison.InvariantCultureIgnoreCase)
                    && colorName.EndsWith(ruleInputName.Substring(ruleInputName.IndexOf('*') + 1, ruleInputName.Length - ruleInputName.IndexOf('*') - 1).Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                // Disabling the channel is the only effect of this action.
                channel.Enabled = false;
                return true;
            }

            return false;
        }

        private bool ApplyInvertRule(string ruleInputName, string colorName, IChannel channel)
        {
            if (string.Equals(colorName, ruleInputName, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ruleInputName, "*")
                || ruleInputName.Contains("*")
                    && colorName.StartsWith(ruleInputName.Substring(0, ruleInputName.IndexOf('*')).Trim(), StringComparison.InvariantCultureIgnoreCase)
                    && colorName.EndsWith(ruleInputName.Substring(ruleInputName.IndexOf('*') + 1, ruleInputName.Length - ruleInputName.IndexOf('*') - 1).Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                channel.Inverted = true;
                return true;
            }

            return false;
        }

        private bool ApplyPrintOrderRule(string ruleInputName, string colorName, IChannel channel, int printOrder)
        {
            if (string.Equals(colorName, ruleInputName, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ruleInputName, "*")
                || ruleInputName.Contains("*")
                    && colorName.StartsWith(ruleInputName.Substring(0, ruleInputName.IndexOf('*')).Trim(), StringComparison.InvariantCultureIgnoreCase)
                    && colorName.EndsWith(ruleInputName.Substring(ruleInputName.IndexOf('*') + 1, ruleInputName.Length - ruleInputName.IndexOf('*') - 1).Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the print order changes here; the caller sets the order-changed flag.
                channel.ColorDefinition.PrintOrder = printOrder;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the channel to an unmapped state: enabled, no channel color, undefined type, no
        /// color values, and no "Multi ICC: " marker in either name. VisitChannel adds the marker
        /// back to ColorName for multi-ICC channels.
        /// </summary>
        private bool ApplyMapToDb3Rule(string ruleInputName, string colorName, IChannel channel)
        {
            if (string.Equals(colorName, ruleInputName, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ruleInputName, "*")
                || ruleInputName.Contains("*")
                    && colorName.StartsWith(ruleInputName.Substring(0, ruleInputName.IndexOf('*')).Trim(), StringComparison.InvariantCultureIgnoreCase)
                    && colorName.EndsWith(ruleInputName.Substring(ruleInputName.IndexOf('*') + 1, ruleInputName.Length - ruleInputName.IndexOf('*') - 1).Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                channel.Enabled = true;
                channel.ColorDefinition.ChannelColor = ChannelType.Empty;
                channel.ColorDefinition.ColorType = ColorDefinition.colorType.Undefined;
                channel.ChannelName = channel.ChannelName.Replace("Multi ICC: ", string.Empty).Trim();
                channel.ColorDefinition.ColorName = channel.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty).Trim();

                if (channel.ColorDefinition.ColorVal != null)
                    channel.ColorDefinition.ColorVal.Clear();

                return true;
            }

            return false;
        }

        #endregion
        #region Private & Protected Methods
        /// <summary>
        /// Case-insensitive. RGB images accept only red, green and blue; all other images accept
        /// only cyan, magenta, yellow and black.
        /// </summary>
        private bool IsProcessingColorName(string aliasName, bool isRgbImage)
        {
            if (isRgbImage)
                return aliasName.ToLowerInvariant() == RED_STR.ToLowerInvariant() || aliasName.ToLowerInvariant() == GREEN_STR.ToLowerInvariant() || aliasName.ToLowerInvariant() == BLUE_STR.ToLowerInvariant();
            else
                return aliasName.ToLowerInvariant() == CYAN_STR.ToLowerInvariant() || aliasName.ToLowerInvariant() == MAGENTA_STR.ToLowerInvariant() || aliasName.ToLowerInvariant() == YELLOW_STR.ToLowerInvariant() || aliasName.ToLowerInvariant() == BLACK_STR.ToLowerInvariant();
        }

        /// <summary>
        /// Sets the capitalized name and the matching ChannelType, then marks the definition as a
        /// process color and enables the channel. A name of the wrong kind for the image, such as
        /// "Red" on a non-RGB image, returns false and changes nothing.
        /// </summary>
        private bool MapProcessingColor(string aliasName, bool isRGBImage, IChannel channel)
        {
            bool mapped = false;
            string aliasNameLowerCase = aliasName.ToLowerInvariant();
            if (aliasNameLowerCase == CYAN_STR.ToLowerInvariant())
            {
                if (isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.CyanChannel;
                channel.ColorDefinition.ColorName = CYAN_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == MAGENTA_STR.ToLowerInvariant())
            {
                if (isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.MagentaChannel;
                channel.ColorDefinition.ColorName = MAGENTA_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == YELLOW_STR.ToLowerInvariant())
            {
                if (isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.YellowChannel;
                channel.ColorDefinition.ColorName = YELLOW_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == BLACK_STR.ToLowerInvariant())
            {
                if (isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.BlackChannel;
                channel.ColorDefinition.ColorName = BLACK_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == RED_STR.ToLowerInvariant())
            {
                if (!isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.RedChannel;
                channel.ColorDefinition.ColorName = RED_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == GREEN_STR.ToLowerInvariant())
            {
                if (!isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.GreenChannel;
                channel.ColorDefinition.ColorName = GREEN_STR;
                mapped = true;
            }
            else if (aliasNameLowerCase == BLUE_STR.ToLowerInvariant())
            {
                if (!isRGBImage)
                {
                    return mapped;
                }

                channel.ColorDefinition.ChannelColor = ChannelType.BlueChannel;
                channel.ColorDefinition.ColorName = BLUE_STR;
                mapped = true;
            }

            if (mapped)
            {
                channel.ColorDefinition.ColorType = ColorDefinition.colorType.ProcessDef;
                channel.Enabled = true;
            }

            return mapped;
        }

        /// <summary>
        /// Removes a leading "mx " in any case and trims the rest, so "MX Cyan" becomes "Cyan" and
        /// can map to a process color. A name that is exactly "mx " is kept as it is.
        /// </summary>
        private string HandleMXPrefix(string aliasName)
        {
            if (aliasName.ToLowerInvariant().StartsWith("mx ") && aliasName.Length > 3)
                aliasName = aliasName.Substring(3).Trim();

            return aliasName;
        }

        #endregion
    }
}
