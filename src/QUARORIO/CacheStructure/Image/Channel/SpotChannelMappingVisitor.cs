/*
 * Applies channel mapping rules to the images of a job. It extends ChannelMappingVisitor so that a
 * define rule naming a spot color fills the channel's color definition from the spot color
 * database. VisitChannels finds the rule for each image, rebuilds its channel list and visits
 * every channel with the type of its source channel. It refreshes the print order when any channel
 * changed.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;

using QUARORIO.Db;

using QUARORIO.DeviceCalibration;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Channels.Model;

using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Classes;

using QUARORIO.CPTypes.ColorDefinition;

using QUARORIO.Controls;

namespace QUARORIO.CacheStructure.Image.Channel
{
	public class SpotChannelMappingVisitor : ChannelMappingVisitor
	{
		private readonly ISpotColorPool _spotColorPool;
		private readonly IDb3Connector _db3Connector;
		private readonly IJob _job;


		/// <summary>
		/// Rebuilds the channel list of every image that has a mapping rule attached and applies
		/// the rule per channel. An image is only touched when either the rule ID or the rule
		/// name is set.
		/// </summary>
		internal static void VisitChannels(IDb3Connector db3Connector, IDbCommon db, ISpotColorPool spotColorPool, IJob job)
		{
			IEnumerable<IImage> images = JobTreeFilter<IImage>.FilterJobTree(job);
			foreach (var image in images)
			{
				if (image.SourceImageDescription.ProcessDefinition != null)
				{
					if (image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID != Guid.Empty
						||
						!String.IsNullOrWhiteSpace(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName))
					{
						bool requiresUpdate = false;
						ChannelMappingRuleEntity mappingRule = null;

						// An attached rule object takes precedence, then a lookup by ID, then a
						// lookup by trimmed name.
						if (image.SourceImageDescription.ProcessDefinition.ChannelMappingRule != null)
						{
							mappingRule = image.SourceImageDescription.ProcessDefinition.ChannelMappingRule;
						}
						else if(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID != Guid.Empty)
						{
							mappingRule = db.GetChannelMappingRuleSet(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleID);
						}
						else if (!String.IsNullOrWhiteSpace(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName))
						{
							mappingRule = db.GetChannelMappingRuleSet(image.SourceImageDescription.ProcessDefinition.ChannelMappingRuleName.Trim());
						}

						// One visitor per image, bound to the job's calibration container.
						SpotChannelMappingVisitor visitor = new SpotChannelMappingVisitor(mappingRule, db3Connector, spotColorPool, job.ColorProcess.CaliContainerID, job);

						int sourceChannelIndex = 0;
						// The channel list is rebuilt first, so the loop below visits the fresh
						// channels.
						Controllers.Channels.ChannelsBuilder.SetCleanChannelsList(image, ChannelMappingProvider.Create(), false);

						foreach (IChannel channel in image.Channels)
						{
							// DestCh2SrcChMap gives the source channel indices for each
							// destination channel; the first one selects the file info whose type
							// is passed on. Example: if destination 2 maps first to source 0, the
							// type of FileInfoList[0] is used.
							QUARORIO.BasicTypes.Types.ChannelType channelType = image.SourceImageDescription.FileInfoList[image.DestCh2SrcChMap[sourceChannelIndex][0]].ChannelType;
							if (visitor.VisitChannel(false, channel, channelType, null))
								requiresUpdate = true;

							sourceChannelIndex++;
						}

						// Print order is updated once per image, and only when at least one
						// channel changed.
						if (requiresUpdate)
						{
							QUARORIO.Caching.Controllers.ImageTreeBuilder.UpdatePrintOrder(image, false);
						}
					}
				}
			}
		}


		private readonly Guid _caliContainerId = Guid.Empty;
		public SpotChannelMappingVisitor(ChannelMappingRuleEntity channelMappingRule, IDb3Connector db3Connector, ISpotColorPool spotColorPool, Guid caliContainerId, IJob job)
			: base(channelMappingRule)
		{
			_db3Connector = db3Connector;
			_spotColorPool = spotColorPool;
			_caliContainerId = caliContainerId;
			_job = job;
		}

		/// <summary>
		/// Names are compared case-insensitively. A detail with a spot color ID uses its alias name
		/// as the color name for the lookup; all others go to the base rule.
		/// </summary>
		protected override bool ApplyDefineRule(ChannelMappingRuleDetailsEntity ruleDetail, string colorName, IChannel channel)
		{
			if (!String.Equals(colorName, ruleDetail.InputChannelName, StringComparison.InvariantCultureIgnoreCase))
				return false;

			if (ruleDetail.SpotColorId != Guid.Empty)
			{
				return ApplySpotColorRule(channel, ruleDetail.AliasName, ruleDetail.SpotColorId);
			}
			else
			{
				return base.ApplyDefineRule(ruleDetail, colorName, channel);
			}
		}

		/// <summary>
		/// Returns false without touching the channel when the spot color is unknown or not an
		/// active entry of the job's spot set. It also does so when the color has no details for
		/// the calibration container, or when no detail yields a color from the Db3 connector.
		/// </summary>
		private bool ApplySpotColorRule(IChannel channel, string colorName, Guid spotColorId)
		{
			SpotColor spotColor = _spotColorPool.GetSpotColor(spotColorId);

			if (spotColor == null)
				return false;

            // With no job, the spot set check is skipped.
            if (_job != null)
            {
				bool isListed = false;
				foreach (ISpotSetItem setItem in _job.SpotSetItems)
				{
					if (setItem.Name == spotColor.Name && setItem.Active)
						isListed = true;
				}

				if (!isListed) return false;
			}

			SpotColorDetail[] spotColorDetails = spotColor.GetDetailsForCaliContainer(_caliContainerId);

			if (spotColorDetails.Length == 0)
				return false;

			QUARORIO.CPTypes.ColorDefinition.ColorDefinition currentSettings = null;
			foreach (var spotColorDetail in spotColorDetails)
			{
				// Details are tried in order, each wrapped in a temporary spot set item; the first
				// one that gives a color wins.
				var spotSetItem = new SpotSetItem(0, true, String.Empty, spotColorDetail, false, String.Empty);
				currentSettings = _db3Connector.GetColor(colorName, spotSetItem, null);

				if (currentSettings != null)
					break;
			}
			if (currentSettings == null)
				return false;

			channel.Enabled = true;
			ChannelDefinitionHelper.Fill(channel.ColorDefinition, currentSettings);

			// After a successful spot mapping, the Multi ICC prefix is removed from the channel
			// name.
			if (channel.IsMultiICC)
			{
				channel.ChannelName = channel.ChannelName.Replace("Multi ICC: ", String.Empty);
			}

			return true;
		}
    }
}
