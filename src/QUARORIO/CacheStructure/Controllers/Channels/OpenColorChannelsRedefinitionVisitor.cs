/*
 * Extends the channel redefinition visitor for channels tied to a multi-colorant profile. Before
 * the base redefinition runs, it compares the source and destination channels of the request. When
 * one of them is MultiICC, it shifts the destination channel's print order into or out of the run
 * of MultiICC channels. After the base visit, it decides whether to restart profile creation for
 * the image and whether to rebuild the color order. Print orders are moved by swapping with the
 * channel whose order is exactly one higher or lower, so gaps in the numbering stop a move.
 */
namespace QUARORIO.CacheStructure.Controllers.Channels
{
    using Strip = QUARORIO.Caching.JobElements.Strip;
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QUARORIO.BasicTypes;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.Caching.Factories;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.Caching.JobElements;
    using QUARORIO.CP.Channels.Model;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CacheStructure.Utilities;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CacheStructure.Image.Channel;

    #endregion

    internal class OpenColorChannelsRedefinitionVisitor : ChannelsRedefinitionVisitor
    {
        /// <summary>
        /// Kept to reach the open color service and the visitor factory after the base visit.
        /// </summary>
        ICPSystem _iSystem;
        private ImageProofUtil _channelUtil = new ImageProofUtil();

        internal OpenColorChannelsRedefinitionVisitor(
            IList<IChannel> channels,
            IJobElement startNodeJobElement,
            ICPSystem cpSystem)
            : base(channels, startNodeJobElement,
            cpSystem.SpotSetTool,
            cpSystem.SystemPools.SpotDb3Connector,
            cpSystem.SystemPools.PrinterCalibrationPool,
            cpSystem.SystemPools.CaliContainers,
            cpSystem.SystemPools.StripPool,
            cpSystem.ProductInfo)
        {
            this._iSystem = cpSystem;
        }

        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitImage(ImageDef image)
        {

            // Key is the source channel and Value the destination channel of the redefinition.
            var result = ExtractSrcAndDestChannel(image);
            var srcChannel = result.Key;
            var dstChannel = result.Value;

            var reCreateIccProfile = false;
            var createIccProfile = false;
            // Nothing is adjusted when a channel or color definition is missing, or when both
            // color names are equal.
            if (srcChannel!=null && dstChannel != null && srcChannel.ColorDefinition != null && dstChannel.ColorDefinition != null
                && srcChannel.ColorDefinition.ColorName != dstChannel.ColorDefinition.ColorName)
            {
                // A channel leaving the MultiICC set is moved above every MultiICC channel
                // directly above it. The profile needs recreating only if no other channel still
                // uses the destination's color name.
                if (dstChannel.IsMultiICC && !srcChannel.ColorDefinition.IsMultiICC) // batch channel switch from multiICC to Oc
                {
                    MoveColorFromMXNBlockIfNeeded(dstChannel, image);
                    if (!IsColorUsedBySomeOtherChannel(dstChannel, image, dstChannel.ID))
                    {
                        reCreateIccProfile = true; // could break mxn - so icc profile must be recreated
                    }
                }
                else if (!dstChannel.IsMultiICC && srcChannel.ColorDefinition.IsMultiICC) // batch channel switch from nonICC to ICC
                {
                    // A channel joining the set is moved next to the MultiICC block. The color
                    // order is always rebuilt, and the profile is recreated only if the source
                    // color is not used by another channel.
                    AddColorToMXNBlockIfNeeded(dstChannel, image);
                    if (!IsColorUsedBySomeOtherChannel(srcChannel, image, dstChannel.ID))
                    {
                        reCreateIccProfile = true; // could break mxn - so icc profile must be recreated
                    }
                    createIccProfile = true;
                }
                else if (dstChannel.IsMultiICC && srcChannel.ColorDefinition.IsMultiICC) // batch channel switch from ICC to ICC
                { 
                    // Between two MultiICC colors, the profile is recreated if either color is no
                    // longer shared by another channel.
                    if (!IsColorUsedBySomeOtherChannel(dstChannel, image, dstChannel.ID) || !IsColorUsedBySomeOtherChannel(srcChannel, image, dstChannel.ID))
                    {
                        reCreateIccProfile = true; // could break mxn - so icc profile must be recreated
                    }

                    createIccProfile = true;
                }
            }

            // Base redefinition runs after the print order moves above.
            var returnValue = base.VisitImage(image);

            int originalNrOfChannels = 0;
            List<string> mcIccChannelsInMXN = new List<string>(); 
            List<string> mcIccChannelsInMXD = new List<string>();

            // check, whether the colorlist is valid or not
            // if not, the profile should be recreated
            var mcIccChannelsFound = _channelUtil.MCIccChannelsFoundInMXN(image, true, out originalNrOfChannels, out mcIccChannelsInMXN, out mcIccChannelsInMXD);

            // basically the ICC profiles could analysed and then it could be decided wether to re-create it or not
            // however this could take a long time, so it will simply regenerated

            if ((reCreateIccProfile && !mcIccChannelsFound) || _currentFrame.ChildsList.Any(ch => { var s = ch as Strip; return s != null && s.Enable; }))
            {
                // Profile creation restarts when recreation is needed and MCIccChannelsFoundInMXN
                // returns false, or whenever the current frame holds an enabled Strip, whatever
                // the flags say.
                _iSystem.OpenColorService.StartProfileCreatorsForImage(_startNodeJobElement as IJob, image, image.LastChannelOrderCreationMethod, true, null);
            }

            // Rebuilds the color order through the open color print order visitor whenever a
            // MultiICC source was involved.
            if (createIccProfile)
            {
                // re-create order of colors
                VisitorFactory.GetOpenColorPrintOrderVisitor(_iSystem).Start(image);
            }

            return returnValue;
        }

        private bool IsColorUsedBySomeOtherChannel(IChannel redefinedColor, ImageDef image, Guid channelId)
        {
            bool result = false;
            foreach (var channel in image.Channels)
            {
                // The given ID is excluded from the search; callers always pass the destination
                // channel's ID, even when checking the source color.
                if (channelId != channel.ID && redefinedColor.ColorDefinition.ColorName == channel.ColorDefinition.ColorName)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// the redefined color is moved to the mxn block, if seems to work like designed
        /// </summary>
        private void AddColorToMXNBlockIfNeeded(IChannel redefinedChannel, ImageDef image)
        {
            // The first loop moves the channel toward higher print orders, past non-MultiICC
            // neighbors, until a MultiICC neighbor or the end is reached. Example: A=1,
            // redefined=2, B=3, M=4 (MultiICC) swaps with B and stops at 3. The second loop then
            // searches downward only if no block was hit.
            bool mxnBlockHit = false;

            while (!mxnBlockHit)
            {
                var next = GetChannelByPrintOrder(image.Channels, redefinedChannel.ColorDefinition.PrintOrder + 1);
                if (next != null)
                {
                    if (!next.IsMultiICC)
                    {
                        next.ColorDefinition.PrintOrder--;
                        redefinedChannel.ColorDefinition.PrintOrder++;
                    }
                    else
                    {
                        mxnBlockHit = true;
                    }
                }
                else
                {
                    break;
                }
            }

            while (!mxnBlockHit)
            {
                var previous = GetChannelByPrintOrder(image.Channels, redefinedChannel.ColorDefinition.PrintOrder - 1);
                if (previous != null)
                {
                    if (!previous.IsMultiICC)
                    {
                        previous.ColorDefinition.PrintOrder++;
                        redefinedChannel.ColorDefinition.PrintOrder--;
                    }
                    else
                    {
                        mxnBlockHit = true;
                    }
                }
                else
                {
                    break;
                }
            }

            // With no MultiICC channel at all, the channel is moved from the start of the order,
            // where the loop above left it, to its end.
            if (!mxnBlockHit)
            {
                // Swaps with every higher neighbor regardless of type, until no channel has the
                // next print order.
                while (true)
                {
                    var next = GetChannelByPrintOrder(image.Channels, redefinedChannel.ColorDefinition.PrintOrder + 1);
                    if (next != null)
                    {
                        next.ColorDefinition.PrintOrder--;
                        redefinedChannel.ColorDefinition.PrintOrder++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// the redefined color is moved away from the highest colors (if necessary), if seems to work like designed
        /// </summary>
        private void MoveColorFromMXNBlockIfNeeded(IChannel redefinedChannel, ImageDef image)
        {
            // Moves the channel above every MultiICC channel directly above it. Example:
            // redefined=5, M1=6, M2=7 ends as M1=5, M2=6, redefined=7.
            var repBool = true;
            while (repBool)
            {
                var next = GetChannelByPrintOrder(image.Channels, redefinedChannel.ColorDefinition.PrintOrder + 1);
                if (next != null && next.IsMultiICC)
                {
                    next.ColorDefinition.PrintOrder--;
                    redefinedChannel.ColorDefinition.PrintOrder++;
                }
                else
                {
                    repBool = false;
                }
            }
        }

        /// <summary>
        /// Returns the first channel with exactly this print order, or null when none has it.
        /// </summary>
        private IChannel GetChannelByPrintOrder(IEnumerable<IChannel> channels, int printOrder)
        {
            IChannel returnValue = null;
            foreach (var channel in channels)
            {
                if (channel.ColorDefinition.PrintOrder == printOrder)
                {
                    returnValue = channel;
                    break;
                }
            }

            return returnValue;
        }
    }
}
