/*
 * Chooses the channel mapping rule for a job, answers questions about it, and is the entry point
 * for applying it to image channels. The Create overloads look for a rule in a fixed order: the
 * process definition's own rule if it has mapping details, then a database lookup by the
 * definition's rule ID, then by its rule name, and last the active rule set of the color
 * management settings, used only when that set is activated. Each provider keeps the rule it
 * found, which may be null. It hands that rule to a new ChannelMappingVisitor for every channel it
 * visits.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.Db;
using QUARORIO.Types;
using System;
using System.Linq;

namespace QUARORIO.CacheStructure.Image.Channel
{
    public class ChannelMappingProvider : IChannelMappingProviderEx
    {
        /// <summary>
        /// Null when no rule was found. HasActiveRule then reports false, every query returns false
        /// and every visit changes nothing.
        /// </summary>
        private readonly ChannelMappingRuleEntity _rule;

        public static ChannelMappingProvider Create()
        {
            return new ChannelMappingProvider();
        }

        /// <summary>
        /// A null workflow passes null settings, so only the process definition can supply a rule.
        /// </summary>
        public static ChannelMappingProvider Create(IDbCommon db, IWorkflow workflow, QUARORIO.CPTypes.Classes.JobTicket.ProcessDefinition processDefinition)
        {
            IColorManagement cm = workflow?.ColorManagementSettings;

            return Create(db, cm, processDefinition);
        }

        /// <summary>
        /// Falls back to a provider without a rule, never to color management settings.
        /// </summary>
        public static ChannelMappingProvider Create(IDbCommon db, QUARORIO.CPTypes.Classes.JobTicket.ProcessDefinition processDefinition)
        {
            ChannelMappingProvider cmProvider = CreateIntern(db, processDefinition);
            if (cmProvider != null) return cmProvider;

            return new ChannelMappingProvider();
        }

        public static ChannelMappingProvider Create(IDbCommon db, IColorManagement colorManagement, QUARORIO.CPTypes.Classes.JobTicket.ProcessDefinition processDefinition)
        {
            // If process definition is not specified, use active rule from color management settings.
            if (processDefinition == null) return Create(db, colorManagement);

            // When process definition is specified and it has overridden color management settings, use process definition's channel mapping rule.
            ChannelMappingProvider cmProvider = CreateIntern(db, processDefinition);
            if (cmProvider != null) return cmProvider;

            // When proccess definition doesn't have specific channel mapping rule to apply: use active rule from color management settings.
            return Create(db, colorManagement);
        }

        /// <summary>
        /// Returns null instead of an empty provider, so each caller can choose its own fallback.
        /// An embedded rule counts only when it has at least one detail. The name lookup runs only
        /// if the ID lookup finds nothing, and a rule found in the database is used even when it
        /// has no details.
        /// </summary>
        private static ChannelMappingProvider CreateIntern(IDbCommon db, QUARORIO.CPTypes.Classes.JobTicket.ProcessDefinition processDefinition)
        {
            ChannelMappingRuleEntity ruleEntity = processDefinition.ChannelMappingRule;

            if ((ruleEntity == null) || (ruleEntity.RuleMappingDetails.Count == 0))
            {
                // From here on, db must not be null: both lookup helpers throw
                // ArgumentNullException for a null db, even when the ID is empty.
                ruleEntity = GetChannelMappingRule(db, processDefinition.ChannelMappingRuleID);
                if (ruleEntity == null)
                {
                    ruleEntity = GetChannelMappingRule(db, processDefinition.ChannelMappingRuleName);
                    if (ruleEntity == null) return null;
                }
            }

            return new ChannelMappingProvider(ruleEntity);
        }

        public static ChannelMappingProvider Create(IDbCommon db, IWorkflow workflow)
        {
            IColorManagement cm = workflow?.ColorManagementSettings;

            return Create(db, cm);
        }

        /// <summary>
        /// An empty ActiveRuleSetID gives a provider whose rule is null, which is the same result
        /// as settings that are not activated.
        /// </summary>
        public static ChannelMappingProvider Create(IDbCommon db, IColorManagement colorManagement)
        {
            if ((colorManagement != null) && (colorManagement.ChannelMappingRules != null) && colorManagement.ChannelMappingRules.Activated)
            {

                return new ChannelMappingProvider(GetChannelMappingRule(db, colorManagement.ChannelMappingRules.ActiveRuleSetID));
            }

            return new ChannelMappingProvider();
        }

        public static ChannelMappingProvider Create(IDbCommon db, Guid ruleID)
        {
            return new ChannelMappingProvider(GetChannelMappingRule(db, ruleID));
        }

        /// <summary>
        /// Accepts a null rule, which behaves like the parameterless constructor.
        /// </summary>
        public ChannelMappingProvider(ChannelMappingRuleEntity rule)
        {
            _rule = rule;
        }

        private ChannelMappingProvider() { }

        public bool HasActiveRule()
        {
            return _rule != null;
        }

        /// <summary>
        /// True only if some detail is MapToDb3, DefineRuleDetail or DontPrintRuleDetail. Replace,
        /// Invert and ChangeOrder details on their own give false, and so do null or empty details.
        /// </summary>
        public bool HasNonOpenColorActionTypes()
        {
            if ((_rule != null) && (_rule.RuleMappingDetails != null) && (_rule.RuleMappingDetails.Count > 0))
            {
                // Check whether any non open color action exists within the rule.
                bool hasMatch = _rule.RuleMappingDetails.Exists(ruleDetail => ruleDetail.ActionType == ChannelMappingRuleActionType.MapToDb3);
                if (!hasMatch)
                {
                    hasMatch = _rule.RuleMappingDetails.Exists(ruleDetail => ruleDetail.ActionType == ChannelMappingRuleActionType.DefineRuleDetail);
                    if (!hasMatch)
                    {
                        hasMatch = _rule.RuleMappingDetails.Exists(ruleDetail => ruleDetail.ActionType == ChannelMappingRuleActionType.DontPrintRuleDetail);
                    }
                }

                return hasMatch;
            }

            return false;
        }

        /// <summary>
        /// Only an exact, case-insensitive match with the trimmed input name counts; wildcards are
        /// not used. The first match in list order decides, not in priority order. It must be a
        /// define rule with a non-empty SpotColorId.
        /// </summary>
        public bool IsDefinedWithSpotSetID(string channelName)
        {
            if (_rule == null) return false;

            foreach (var ruleDetail in _rule.RuleMappingDetails)
            {
                if (string.Equals(channelName, ruleDetail.InputChannelName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return (ruleDetail.ActionType == ChannelMappingRuleActionType.DefineRuleDetail) && (ruleDetail.SpotColorId != Guid.Empty);
                }
            }

            return false;
        }

        /// <summary>
        /// The order of the two checks matters. If HasNonOpenColorActionTypes is true, the rule and
        /// its details are non-null, so the private overload can walk them.
        /// </summary>
        public bool PreventSearchingOnOpenColorServer(string channelName)
        {
            return HasNonOpenColorActionTypes() && PreventSearchingOnOpenColorServer(channelName, _rule);
        }

        /// <summary>
        /// Applies channel mapping rules after rippping
        /// </summary>
        /// <param name="rootImage">Image (usualy multifile)</param>        
        public void VisitChannelsForPostRIP(QUARORIO.Caching.Interfaces.IImage rootImage)
        {
            // The position only moves forward for channels that are visited. Once DestCh2SrcChMap
            // has no entry at the current position, all later channels are skipped. For example,
            // with three channels and two map entries, the third channel is not visited.
            int channelPosition = 0;

            foreach (var individualChannel in rootImage.Channels)
            {
                if (rootImage.DestCh2SrcChMap.Count > channelPosition)
                {
                    // The first source index for this destination channel picks the file entry
                    // that supplies the original channel type. Here the image is always treated as
                    // non-RGB.
                    var channelType = rootImage.SourceImageDescription.FileInfoList[rootImage.DestCh2SrcChMap[channelPosition][0]].ChannelType;
                    this.VisitChannel(individualChannel, channelType, false, rootImage);
                    channelPosition++;
                }
            }            
        }

        public bool VisitChannel(QUARORIO.Caching.Interfaces.IChannel channel, QUARORIO.BasicTypes.Types.ChannelType originalChannelType, bool isRgbImage, QUARORIO.Caching.Interfaces.IImage rootImage)
        {
            ChannelMappingVisitor visitor = new ChannelMappingVisitor(_rule);

            return visitor.VisitChannel(isRgbImage, channel, originalChannelType, rootImage);
        }

        /// <summary>
        /// Walks the details by ascending Priority, and the first detail whose name matches
        /// decides. A name matches on exact case-insensitive equality, on a bare "*", or on a
        /// pattern cut at its first '*' into a start and an end that the channel name must begin
        /// and end with. For "Spot*_1", "Spot12_1" matches. A matching Invert detail returns false
        /// without trying later details.
        /// </summary>
        private bool PreventSearchingOnOpenColorServer(string channelName, ChannelMappingRuleEntity rule)
        {
            foreach (var ruleDetail in rule.RuleMappingDetails.OrderBy(c => c.Priority))
            {
                if (string.Equals(channelName, ruleDetail.InputChannelName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return ruleDetail.ActionType == ChannelMappingRuleActionType.MapToDb3 || ruleDetail.ActionType == ChannelMappingRuleActionType.DefineRuleDetail || ruleDetail.ActionType == ChannelMappingRuleActionType.DontPrintRuleDetail;
                }

                if (string.Equals(ruleDetail.InputChannelName.Trim(), "*"))
                {
                    return ruleDetail.ActionType == ChannelMappingRuleActionType.MapToDb3 || ruleDetail.ActionType == ChannelMappingRuleActionType.DefineRuleDetail || ruleDetail.ActionType == ChannelMappingRuleActionType.DontPrintRuleDetail;
                }

                if (ruleDetail.InputChannelName.Contains("*"))
                {
                    string startString = ruleDetail.InputChannelName.Substring(0, ruleDetail.InputChannelName.IndexOf('*')).Trim();
                    string endString = ruleDetail.InputChannelName.Substring(ruleDetail.InputChannelName.IndexOf('*') + 1, ruleDetail.InputChannelName.Length - ruleDetail.InputChannelName.IndexOf('*') - 1).Trim();

                    if (channelName.StartsWith(startString, StringComparison.InvariantCultureIgnoreCase) && channelName.EndsWith(endString, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return ruleDetail.ActionType == ChannelMappingRuleActionType.MapToDb3 || ruleDetail.ActionType == ChannelMappingRuleActionType.DefineRuleDetail || ruleDetail.ActionType == ChannelMappingRuleActionType.DontPrintRuleDetail;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A null db throws first. Blank names then return null without calling the database; other
        /// names are trimmed before the lookup.
        /// </summary>
        private static ChannelMappingRuleEntity GetChannelMappingRule(IDbCommon db, string ruleName)
        {
            if(db == null)
            {
                throw new ArgumentNullException(nameof(db));
            }

            if (!string.IsNullOrWhiteSpace(ruleName))
            {
                return db.GetChannelMappingRuleSet(ruleName.Trim());
            }

            return null;
        }

        /// <summary>
        /// A null db throws before the empty-ID check. An empty ID returns null without calling the
        /// database.
        /// </summary>
        private static ChannelMappingRuleEntity GetChannelMappingRule(IDbCommon db, Guid ruleID)
        {
            if(db == null)
            {
                throw new ArgumentNullException(nameof(db));
            }

            if (ruleID != Guid.Empty)
            {
                return db.GetChannelMappingRuleSet(ruleID);
            }

            return null;
        }
    }
}
