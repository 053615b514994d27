using System;
using System.Collections.Generic;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.Caching.Controllers.PrintOrder
{
    /// <summary>
    /// Visitor base to Visitors with static ICC inside such as MXN, ICC or CIC 
    /// </summary>
    internal abstract class StaticICCPrintOrderVisitorBase : DefaultPrintOrderVisitorBase
    {
        private bool _allowNegativeIndex;

        public StaticICCPrintOrderVisitorBase(bool allowNegativeIndex)
        {
            _allowNegativeIndex = allowNegativeIndex;
        }

        /// <summary>
        /// Assures that spot and non profile channels comes after the multi icc channels. 
        /// Increase the the print order (PO) of channels with print order lowers to the smalles PO of multiICC channels .
        /// </summary>
        /// <param name="rootImageElement">image element in this case root image</param>
        protected override void PostprocessPrintOrder(IImage rootImageElement)
        {

            // Stays -1 when no Multi ICC channel exists, so other channels then start at 0.
            int maxMIccPrntOrder = -1;
            foreach (IChannel chl in rootImageElement.Channels)
            {
                if (chl.ChannelName.StartsWith("Multi ICC: ", StringComparison.InvariantCultureIgnoreCase) &&
                    chl.ColorDefinition.PrintOrder > maxMIccPrntOrder)
                {
                    maxMIccPrntOrder = chl.ColorDefinition.PrintOrder;
                }
            }
            
            // Example: Multi ICC orders 0, 1, 2 give maximum 2, so other channels are renumbered
            // 3, 4, 5 in channel list order.
            int idx = maxMIccPrntOrder + 1;
            foreach (IChannel chl in rootImageElement.Channels)
            {
                // With negative indices allowed, a channel whose order is below zero keeps it and
                // is skipped by the renumbering.
                if (_allowNegativeIndex)
                {
                    if (!chl.ChannelName.ToLower().StartsWith("Multi ICC: ".ToLower())
                        && chl.ColorDefinition.PrintOrder >= 0)
                    {
                        chl.ColorDefinition.PrintOrder = idx;
                        idx++;
                    }
                }

                else if (!chl.ChannelName.ToLower().StartsWith(("Multi ICC: ").ToLower()))
                {
                    chl.ColorDefinition.PrintOrder = idx;
                    idx++;
                }
            }
        }

        /// <summary>
        /// Returns a collection with normalized (uppercased) profile colors and their position in the profile
        /// <para>
        /// If the profile is invalid, or no color channels are found, the method returns null.
        /// </para>
        /// </summary>
        /// <param name="proofProfileFilename"> Path to the contone profile </param>
        protected Dictionary<string, int> GetNormalizedProfileColors(string proofProfileFilename)
        {
            // Get the profile info using ColorManager
            CPTypes.ColorProcessing.ProfileCOMInfo comInfo = CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            // The factory object is created before this check, so an empty path still costs one
            // creation.
            if (String.IsNullOrEmpty(proofProfileFilename))
                return null;

            bool profileReadResult = comInfo.GetProfileInfo(proofProfileFilename);

            // Check the retured status
            if (!profileReadResult)
                return null;


            // A successful read alone is not enough; the out parameters must also be present and
            // valid.
            if (comInfo.OutParams == null || !comInfo.OutParams.IsValid)
                return null;

            // Check the retured colors
            if (comInfo.OutParams.ProfileColorsCollection == null || comInfo.OutParams.ProfileColorsCollection.Count == 0)
                return null;

            Dictionary<string, int> proofProfileChannelsPrintOrderCollection = new Dictionary<string, int>();
            // Add throws on a duplicate colour name after uppercasing, e.g. "Cyan" and "CYAN" in
            // one profile.
            foreach (KeyValuePair<int, string> profileColor in comInfo.OutParams.ProfileColorsCollection)
                proofProfileChannelsPrintOrderCollection.Add(profileColor.Value.ToUpper(), profileColor.Key);

            string proofColors = String.Empty;
            // The trailing space after the last colour only affects the trace text.
            new List<string>(comInfo.OutParams.ProfileColorsCollection.Values)
                .ForEach(c => proofColors += c + " ");
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Profile Channels: " + proofColors);

            return proofProfileChannelsPrintOrderCollection;
        }
    }
}
