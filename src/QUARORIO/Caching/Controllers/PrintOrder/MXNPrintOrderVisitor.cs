/*
 * Gives the Multi ICC channels of an image consecutive print orders that follow the channel
 * sequence of a profile named by the image's MXN profile. VisitProfileChannels chooses either the
 * dot proof profile or the contone profile and reads its uppercased colour names and positions
 * through GetNormalizedProfileColors. It then sorts the Multi ICC channels by those positions,
 * using their current print order to break ties. Finally it numbers them upward from startIndex,
 * and the override starts that numbering at 0.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    /// <summary>
    /// Print order visitor ordering Multi ICC by order of dotProofProfile 
    /// required old mxn structur only.
    /// </summary>
    internal class MXNPrintOrderVisitor : StaticICCPrintOrderVisitorBase
    {
        public MXNPrintOrderVisitor(bool allowNegativeIndex) : base(allowNegativeIndex)
        {}

        protected override void VisitProfileChannels(IImage image)
        {
            VisitProfileChannels(image, 0);
        }

        /// <summary>
        /// Assignes print order to multi ICC channels according to mxn structur and used dot proof profile.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="startIndex">The start index.</param>
        public void VisitProfileChannels(IImage image, int startIndex)
        {
            if (image == null)
                return;

            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Order MXN Channels starting with PO " + startIndex);
            Dictionary<string, int> proofProfileChannelsPrintOrderCollection = null;
            IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
            // The dot proof profile is used when it is set and either the proof type is DotProof
            // or no contone profile is set. In every other case the contone profile is used, even
            // when it is empty.
            if (!String.IsNullOrEmpty(mxn.DotProofProfile))
            {
                if (image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof ||
                    String.IsNullOrEmpty(mxn.ContoneProfile))
                {
                    proofProfileChannelsPrintOrderCollection = this.GetNormalizedProfileColors(mxn.DotProofProfile);
                }
                else
                {
                    proofProfileChannelsPrintOrderCollection = this.GetNormalizedProfileColors(mxn.ContoneProfile);
                }
            }
            else
            {
                proofProfileChannelsPrintOrderCollection = this.GetNormalizedProfileColors(mxn.ContoneProfile);
            }

            // A null map means the profile name was empty, the profile could not be read, or it
            // listed no colours. In that case every print order is left as it was.
            if (proofProfileChannelsPrintOrderCollection == null)
                return;

            // Only channels flagged IsMultiICC are sorted and renumbered here.
            List<IChannel> multiICCChannels = new List<IChannel>(image.Channels).FindAll(c => c.IsMultiICC);
            multiICCChannels.Sort(delegate(IChannel x, IChannel y)
            {
                // The "Multi ICC: " prefix is removed and the name is uppercased so that it can
                // match the uppercase keys of the profile map.
                string channelNameX = x.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty);
                channelNameX = channelNameX.ToUpper();
                string channelNameY = y.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty);
                channelNameY = channelNameY.ToUpper();
                bool hasX = proofProfileChannelsPrintOrderCollection.ContainsKey(channelNameX);
                bool hasY = proofProfileChannelsPrintOrderCollection.ContainsKey(channelNameY);
                // When both channels are in the profile, they are ordered by profile position,
                // with ties ordered by current PrintOrder. A channel found in the profile always
                // sorts before one that is not. Channels missing from the profile keep their
                // relative PrintOrder. For example, with the profile map {CYAN:0, ORANGE:1} and
                // channels Green (PO 2), Orange (PO 5) and Cyan (PO 7), the result is Cyan,
                // Orange, Green.
                if (hasX && hasY)
                {
                    if (proofProfileChannelsPrintOrderCollection[channelNameX] == proofProfileChannelsPrintOrderCollection[channelNameY])
                        return x.ColorDefinition.PrintOrder - y.ColorDefinition.PrintOrder;

                    return proofProfileChannelsPrintOrderCollection[channelNameX] - proofProfileChannelsPrintOrderCollection[channelNameY];
                }
                else if (hasX)
                    return -1;
                else if (hasY)
                    return 1;
                else
                    return x.ColorDefinition.PrintOrder - y.ColorDefinition.PrintOrder;
            });

            // The old values are replaced by a gap-free sequence, so the sorted example above with
            // startIndex 3 becomes 3, 4, 5.
            int index = startIndex;
            foreach (IChannel chl in multiICCChannels)
            {
                chl.ColorDefinition.PrintOrder = index;
                index++;
            }
        }
    }
}
