/*
 * Assigns print orders to channels whose name starts with "Multi ICC: ", following the colour
 * sequence of the input profile of the image's ICC profile. The override starts numbering at 0.
 * Profile colour names are walked in the order the map enumerates its keys, and the stored
 * position values are not used for sorting. Every Multi ICC channel whose MultiICCName equals the
 * current colour gets the current index, and the index advances only when that colour matched.
 * Channels without the prefix are not changed here.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    /// <summary>
    /// Visitor for continuous ICC, reorders ICC channels by the sequence in the icc profile 
    /// and sets the print order to all other channels after the multi icc not before
    /// </summary>
    internal class MultiICCPrintOrderVisitor : StaticICCPrintOrderVisitorBase
    {
        public MultiICCPrintOrderVisitor(bool allowNegativeIndex)
            : base(allowNegativeIndex)
        { }

        protected override void VisitProfileChannels(IImage image)
        {
            this.VisitProfileChannels(image, 0);
        }

        /// <summary>
        /// Orders Multi ICC channels in image base order definied by colors in used profile.
        /// </summary>
        /// <param name="image">image element</param>
        /// <param name="startIndex">start element</param>
        public void VisitProfileChannels(IImage image, int startIndex = 0)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Order MultiICC Channels with start PO: " + startIndex);
            IICC iccProfile = image.ColorProcess.UsedProfile as IICC;
            // The map is null when the input profile path is empty, the profile cannot be read, or
            // it lists no colours. In that case the method returns without changing any channel.
            Dictionary<string, int> proofProfileChannelsPrintOrderCollection = this.GetNormalizedProfileColors(iccProfile.InputProfile);
            if (proofProfileChannelsPrintOrderCollection == null)
                return;

            List<Guid> profChannels = new List<Guid>();
            int idx = startIndex;
            // For example, with the keys CYAN, ORANGE, VIOLET, startIndex 0, and Multi ICC
            // channels named Violet and Cyan, Cyan gets 0 and Violet gets 1, because ORANGE
            // matched nothing and uses no number.
            foreach (string color in proofProfileChannelsPrintOrderCollection.Keys)
            {
                bool found = false;
                foreach (IChannel chl in image.Channels)
                {
                    // The prefix test ignores case because both sides are lowercased.
                    if (chl.ChannelName.ToLower().StartsWith("Multi ICC: ".ToLower()))
                    {
                        string channelName = chl.ColorDefinition.MultiICCName;
                        int index = color.ToUpper().IndexOf(channelName.ToUpper());

                        // A match requires the whole name to be equal, ignoring case. Once the
                        // names are equal, each branch below sets found, so every equal channel
                        // receives the index.
                        if (channelName.ToUpper() == color.ToUpper())
                        {
                            if ((color.Length > index + channelName.Length)
                                && color.ToUpper()[color.ToUpper().IndexOf(channelName.ToUpper()) + channelName.ToUpper().Length] == ' ')
                                found = true;
                            else if (index > 0 && color.ToUpper()[color.ToUpper().IndexOf(channelName.ToUpper()) - 1] == ' ')
                                found = true;
                            else
                                found = true;
                            
                            if (found)
                            {
                                chl.ColorDefinition.PrintOrder = idx;
                                profChannels.Add(chl.ID);
                            }
                        }
                    }
                }
                // found is set per colour, so all channels sharing that colour get the same index
                // before it advances.
                if (found)
                    idx++;
            }
        }
    }
}
