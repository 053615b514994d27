using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Caching;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Helpers;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// A helper for adding Add on related settings to IStrip - implements IStripInternal.
    /// </summary>
    internal class ImageAddOnHelper
    {
        #region Members

        public const string MULTI_ICC_PREFIX = "Multi ICC: ";

        private IImage _relatedImage = null;

		// Used to obtain wedge definitions
		private IStripPool _stripPool = null;

		private Guid IDALLIANCESTRIP = new Guid("7c9e2d8a-df22-4756-8532-97bab1026420");

        #endregion

        #region Constructors

        internal ImageAddOnHelper(IFrame currentFrameParent, IStripPool stripPool)
        {
            this._relatedImage = FrameUtil.GetImageFromFrame(currentFrameParent);
            this._stripPool = stripPool;
        }

        internal ImageAddOnHelper(IImage relatedImage, IStripPool stripPool)
        {
            this._relatedImage = relatedImage;
            this._stripPool = stripPool;
        }
        #endregion

        #region Public Methods
        /// <summary>
		/// Complete the specified spot strip with 
		/// - dummy channels to match "group of" specified by its Wedge proofControl definition
		/// - index channel specified by its Wedge proofControl definition
		/// </summary>
		/// <param name="strip"></param>
		public void CompleteSpotStrip(IStripBase strip)
		{
			// no changes are required if the Strip is currently disabled
			if (!strip.Enable) { return; }

			//1. Load the header definition (the wedge)
			StripProofControlWrapper wedgeDefinition = LoadWedge(strip.StripTypeID);

			//2. complete the strip's channels if necesary; 
			if (StripType.SpotStrip == strip.TypeOfStrip || StripType.SpotEnhancedStrip == strip.TypeOfStrip)
			{
				// Take the existing channels for the strip
				IList<IChannel> jobElementChannels = new List<IChannel>(strip.Channels);

				// It is taken from the Wedge .pcf files
                int neededChannels = GetMaximumNumberOfSpotChannels(wedgeDefinition);

				// If no metafile is attached, we need to write dummy dot strip color processing channels
				bool areProcessDummiesRequired = true;

                bool skipSpotChannels = StripType.SpotEnhancedStrip == strip.TypeOfStrip;
                //3. Take the related image channels; add dummy CMYK channels only if there's Process control defined
                IList<IChannel> gatheredChannels = GatherRelatedImageChannels(neededChannels, skipSpotChannels, out areProcessDummiesRequired);

                //4. overwrite the related image spot channels with the jobElement's spot channels
                int minSpotChannels = gatheredChannels.Count;               
                // Overrides the value GatherRelatedImageChannels returned through its out
                // parameter, so the four process slots are always taken from the strip's own
                // channels whatever profile the image uses.
                areProcessDummiesRequired = true; // Image properties do not provide now the strip's process needs
                if (areProcessDummiesRequired)
                {
                    // 5. Add the 4 process dummy channels
                    for (int i = 0; i < 4; i++)
                    {
                        // Requires the strip to already hold at least four channels; with fewer,
                        // indexing jobElementChannels throws. Inserting at 0..3 puts the process
                        // channels ahead of the gathered spots.
                        gatheredChannels.Insert(i, jobElementChannels[i]);
                    }
                    // From here on minSpotChannels counts the filled slots, so the padding loop
                    // only creates placeholders for the slots past the gathered ones. Example: 3
                    // gathered spots plus 4 process gives 7, and a strip with 10 channels gets 3
                    // placeholders.
                    minSpotChannels += 4;
                }

                //6. Expand spot channels provided by the image with dummy channels, if needed
                //   gathered Channels has the fixed list of spot channels needed by the Strip
                //   these become the new list of channels needed by the strip
                for (int i = minSpotChannels; i < jobElementChannels.Count; i++)
                {
                    // step 1 create dummy spot channels for the gathered Channels list
                    IChannel channel = new QUARORIO.Caching.JobElements.Channel(jobElementChannels[i]);
                    // Placeholders are disabled and their names lack the "Multi ICC: " prefix, so
                    // GetFirstCorrectChannelIndex and the index-channel builders skip them.
                    channel.Enabled = false;
                    channel.ChannelName = "ch_spot";
                    channel.ID = System.Guid.Empty;
                    channel.ColorDefinition.ColorName = Properties.Settings.Default.FreeSpotColor;
                    // The placeholder's printing order is set to -1024 and its four process values
                    // are set to zero, so it carries no ink.
                    channel.ColorDefinition.PrintOrder = -1024;
                    channel.ColorDefinition.FoundInDB = false;
                    channel.ColorDefinition.ColorVal = new List<ColorVal>();
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_cyan, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_magenta, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_yellow, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_black, 0));

                    // step 2: add the dummy channel to the gathered Channels list
                    gatheredChannels.Add(channel);
                }

                //7. at the end, bind the jobElement's spot channels to the gathered image channels for the strip
                strip.Channels = gatheredChannels;
				//4. Define index channel
				strip.IndexChannel = GetIndexChannelDefinition(wedgeDefinition, strip.Channels);
			}
			else if (StripType.SpotMultiChannelStrip == strip.TypeOfStrip)
			{
				//3. Take the related image channels
				IList<IChannel> jobElementChannels = new List<IChannel>(strip.Channels);

                // The wedge counts only the distinct multi-channel ink names; the 4 added slots
                // are for the process channels. With no wedge or no patch index channel this gives
                // 0 + 4.
                int neededChannels = GetMaximumMultiChannels(wedgeDefinition) + 4;

				bool areProcessDummiesRequired = true;
				// skipSpotChannels is true here, so only the multi-ICC channels are gathered. The
				// out flag is not used afterwards.
				IList<IChannel> gatheredChannels = GatherRelatedImageChannels(neededChannels, true, out areProcessDummiesRequired);
                //4. overwrite the related image spot channels with the jobElement's spot channels

                for (int i = gatheredChannels.Count; i < jobElementChannels.Count; i++)
                {
                    // step 1 create dummy spot channels for the gathered Channels list
                    IChannel channel = new QUARORIO.Caching.JobElements.Channel(jobElementChannels[i]);
                    channel.Enabled = false;
                    channel.ChannelName = "ch_spot";
                    channel.ID = System.Guid.Empty;
                    channel.ColorDefinition.ColorName = Properties.Settings.Default.FreeSpotColor;
                    channel.ColorDefinition.PrintOrder = -1024;
                    channel.ColorDefinition.FoundInDB = false;
                    channel.ColorDefinition.ColorVal = new List<ColorVal>();
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_cyan, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_magenta, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_yellow, 0));
                    channel.ColorDefinition.ColorVal.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.ch_black, 0));

                    // step 2: add the dummy channel to the gathered Channels list
                    gatheredChannels.Add(channel);
                }

                // Trims the gathered list to the strip's channel count, so the strip never gains
                // slots through this path. The Count check inside the loop only matters if the
                // strip has no channels at all.
                while (gatheredChannels.Count > strip.Channels.Count)
                {
                    if (gatheredChannels.Count <= 0) { break; }
                    gatheredChannels.RemoveAt(gatheredChannels.Count - 1);
                }

                //7. at the end, bind the jobElement's spot channels to the gathered image channels for the strip
                bool isIDEAllianceECG = strip.StripTypeID == IDALLIANCESTRIP && gatheredChannels.Count == 7;

                // The list is passed by ref because the IDEAlliance branch may replace it with a
                // reordered seven-channel list. That is why strip.Channels is assigned only after
                // this call.
                strip.IndexChannel = GetIndexChannelDefinitionForMultiColorStrip(wedgeDefinition, ref gatheredChannels, isIDEAllianceECG);

                strip.Channels = gatheredChannels;
			}
			else
			{
				//3. Take the related image channels
                //4. overwrite the related image spot channels with the jobElement's spot channels
                if (_relatedImage != null)
                {
                    List<IChannel> expectedImageChannelList = new List<IChannel>(strip.Channels);
                    // Up to 16 channels are kept, matched one by one against the strip's current
                    // channels, so the order and count follow the strip and not the image.
                    List<IChannel> gatheredChannels = GatherImageProcessChannels(this._relatedImage, 16, expectedImageChannelList);
                    if (_relatedImage.ColorProcess.TypeOfProfile == ProfileType.MtxDot && _relatedImage.ColorProcess.ProofType != 1)
                    {
                        // This applies only to MtxDot profiles whose ProofType is not 1. Any CMYK
                        // channels are renamed to the matching multi-ICC profile colors.
                        gatheredChannels = ReplaceMissingProcessChannelsForMXD(_relatedImage, gatheredChannels);
                    }
                    strip.Channels = gatheredChannels;
                    //4. Define index channel
                    strip.IndexChannel = GetIndexChannelDefinition(wedgeDefinition, strip.Channels);
                }
                // When there is no related image, this branch leaves the strip's channels and
                // index channel unchanged.
                TraceBase<GenericTrace>.StaticTraceIf(_relatedImage == null, TraceLevels.Info, "Related image for jobstrip is null");

            }
        }

        private int GetMaximumNumberOfSpotChannels(StripProofControlWrapper stripWrapper)
        {
            // The fallback of 10 slots is used when there is no wedge, no patch index channel, or
            // no inks.
            int result = 10;
            if (stripWrapper == null) return result;
            if (stripWrapper.PatchIndexChannel == -1) return result;

            int count = 0;
            string patchRow = string.Empty;
            foreach (StripProofControlWrapperInk ink in stripWrapper.WrapperInks)
            {
                // Only consecutive repeats are collapsed, so a name that appears again after a
                // different name is counted a second time. Example: A, A, B, A gives 3.
                if (patchRow == ink.Name) continue;

                count++;
                patchRow = ink.Name;
            }

			if (count == 0) return result;			
            return count;
        }

        private int GetMaximumMultiChannels(StripProofControlWrapper stripWrapper)
        {
            int result = 0;
            if (stripWrapper == null) return result;
            if (stripWrapper.PatchIndexChannel == -1) return result;

            int count = 0;
            List<string> patches = new List<string>();
            foreach (StripProofControlWrapperInk ink in stripWrapper.WrapperInks)
            {
                // Unlike GetMaximumNumberOfSpotChannels, this counts each name once wherever it
                // appears. Example: A, A, B, A gives 2.
                if (!patches.Contains(ink.Name))
                {
                    count++;
                    patches.Add(ink.Name);
                }
            }
            if (count == 0) return result;
            return count;
        }
        #endregion

        private StripProofControlWrapper LoadWedge(Guid stripTypeID)
		{
			StripProofControlWrapper stripWrapper = null;

			if (this._stripPool == null)
			{
				TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, "No strip pool");
				return stripWrapper;
			}

			// Pick the strip definition file 
			StripCacheItem stripInfo = this._stripPool.GetStripInfo(stripTypeID);
			if (stripInfo == null)
			{
				TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, "strip cache item not found");
				return stripWrapper;
			}
			if (String.IsNullOrEmpty(stripInfo.ProofControlDefinitionFilePathName)) { return stripWrapper; }
			if (!File.Exists(stripInfo.ProofControlDefinitionFilePathName)) { return stripWrapper; }

			// Load the strip
			stripWrapper = new StripProofControlWrapper();
			string errors = string.Empty;
			stripWrapper.LoadWedge(stripInfo.ProofControlDefinitionFilePathName, out errors);
			TraceBase<GenericTrace>.StaticTraceIf(!string.IsNullOrEmpty(errors), TraceLevels.Info, errors);
			List<StripProofControlWrapperInk> inks = stripWrapper.WrapperInks;
			// A wedge that loads but has no inks is treated the same as a missing wedge, so
			// callers only ever see null or a wedge with at least one ink.
			if (inks == null || inks.Count <= 0) { return null; }

			return stripWrapper;
		}
		/// <summary>
		/// Format the index channel (wedge) to fit the attached spot channels
		/// </summary>
		/// <param name="stripWrapper">strip wedge</param>
		/// <param name="stripChannels">strip channels</param>
		/// <returns></returns>
        private IndexChannelDefinition GetIndexChannelDefinitionForMultiColorStrip(StripProofControlWrapper stripWrapper, ref IList<IChannel> stripChannels, bool isIDEAllianceECG)
		{
			if (this._stripPool == null) { TraceBase<GenericTrace>.StaticTrace(TraceLevels.Verbose, "No strip pool"); return null; }
			if (stripWrapper == null) { return null; }

			// Get the striproot channels copy
			List<IChannel> channelsCopy = new List<IChannel>(stripChannels);

			// Take the first channel index available
			int channelIndex = GetFirstCorrectChannelIndex(channelsCopy, 0);
			if (channelIndex == -1) { return null; }

			// Load the stripdefinition based on the attached strip
			if (stripWrapper.PatchIndexChannel == -1) { return null; }

            // Groups the distinct ink names by patch name, in order of first appearance. Later
            // code reads only the first group's names by position.
            Dictionary<string,  List<string>> WrapperInkNames = new Dictionary<string, List<string>>();
            foreach (StripProofControlWrapperInk item in stripWrapper.WrapperInks)
            {
                if (WrapperInkNames.ContainsKey(item.PatchName))
                {
                    if(!WrapperInkNames[item.PatchName].Contains(item.Name))
                        WrapperInkNames[item.PatchName].Add(item.Name);
                }
                else
                {
                    List<string> lst = new List<string>();
                    lst.Add(item.Name);
                    WrapperInkNames.Add(item.PatchName, lst);
                }
            }

            if (WrapperInkNames.Count <= 0)
            {
                return null;
            }
                

			// Build an IndexChannel object suitable for saving to DB, in the context of the JobStrip
            IndexChannelDefinition indexChannelDefinition = new IndexChannelDefinition();
			indexChannelDefinition.Number = stripWrapper.PatchIndexChannel;
			indexChannelDefinition.Rows = 0;

			//Multi channel strips have N spot channels +4
			List<Ink> inks = new List<Ink>();
			for (int i = 0; i < channelsCopy.Count; i++)
			{
				// Keeps enabled multi-ICC channels except the four process colors. The comparison
				// ignores case and strips the three-character "ch_" from the enum name.
				if (channelsCopy[i].Enabled && channelsCopy[i].ChannelName.StartsWith(MULTI_ICC_PREFIX) &&
					!channelsCopy[i].ChannelName.ToLower().StartsWith((MULTI_ICC_PREFIX + ChannelType.ch_cyan.ToString().Substring(3)).ToLower()) &&
					!channelsCopy[i].ChannelName.ToLower().StartsWith((MULTI_ICC_PREFIX + ChannelType.ch_magenta.ToString().Substring(3)).ToLower()) &&
					!channelsCopy[i].ChannelName.ToLower().StartsWith((MULTI_ICC_PREFIX + ChannelType.ch_yellow.ToString().Substring(3)).ToLower()) &&
					!channelsCopy[i].ChannelName.ToLower().StartsWith((MULTI_ICC_PREFIX + ChannelType.ch_black.ToString().Substring(3)).ToLower())
                    )
				{
					Ink ink = new Ink();
					ink.Tint = 100;
					ink.ChannelId = channelsCopy[i].ID;
					ink.ChannelName = channelsCopy[i].ChannelName;
					ink.ColorName = channelsCopy[i].ColorDefinition.ColorName;
					inks.Add(ink);
				}
			}

			if (isIDEAllianceECG) // If the add-on is type IDE Alliance then we have to shuffle channels like it is done in ALPS
			{
                // Each ink's color name, with the "Multi ICC: " prefix removed, is matched against
                // the profile's source ink names. Inks mapped to profile channels 5, 6 and 7 take
                // the first, second and third names of the first wedge group.
                ProfileCOMInfo proullettesCOMInfo = ImageTool.ExtractProfileInfo(this._relatedImage.ColorProcess);

                foreach (Ink ink in inks)
                {
                    foreach (QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk item in proullettesCOMInfo.OutParams.SourceInks)
                    {
                        if (ink.ColorName.Replace(MULTI_ICC_PREFIX, string.Empty).ToLower() == item.InkName.ToLower())
                        {
                            if (item.ProfileChannelType == ChannelType.ch5)
                            {
                                ChannelIndex channelIndexNew = new ChannelIndex();
                                // Needs at least one, two or three names in the first wedge group
                                // for ch5, ch6 and ch7 respectively. Otherwise the indexer throws.
                                channelIndexNew.Name = WrapperInkNames.First().Value[0];
                                channelIndexNew.Inks.Add(ink);
                                indexChannelDefinition.ChannelIndexes.Add(channelIndexNew);
                            }

                            if (item.ProfileChannelType == ChannelType.ch6)
                            {
                                ChannelIndex channelIndexNew = new ChannelIndex();
                                channelIndexNew.Name = WrapperInkNames.First().Value[1];
                                channelIndexNew.Inks.Add(ink);
                                indexChannelDefinition.ChannelIndexes.Add(channelIndexNew);
                            }

                            if (item.ProfileChannelType == ChannelType.ch7)
                            {
                                ChannelIndex channelIndexNew = new ChannelIndex();
                                channelIndexNew.Name = WrapperInkNames.First().Value[2];
                                channelIndexNew.Inks.Add(ink);
                                indexChannelDefinition.ChannelIndexes.Add(channelIndexNew);
                            }
                        }
                    }
                }

                List<IChannel> shuffleChannels = new List<IChannel>();
                // First throws when a process color channel is missing. The caller only reaches
                // here with exactly seven gathered channels.
                shuffleChannels.Add(stripChannels.First(s => s.ColorDefinition.ColorName == MULTI_ICC_PREFIX + ChannelType.ch_cyan.ToString().Substring(3)));
                shuffleChannels.Add(stripChannels.First(s => s.ColorDefinition.ColorName == MULTI_ICC_PREFIX + ChannelType.ch_magenta.ToString().Substring(3)));
                shuffleChannels.Add(stripChannels.First(s => s.ColorDefinition.ColorName == MULTI_ICC_PREFIX + ChannelType.ch_yellow.ToString().Substring(3)));
                shuffleChannels.Add(stripChannels.First(s => s.ColorDefinition.ColorName == MULTI_ICC_PREFIX + ChannelType.ch_black.ToString().Substring(3)));

                IChannel fifthCh=null;
                IChannel sixthCh=null;
                IChannel sevenCh=null;

                // The lookup is by index names "Channel_5" to "Channel_7", so the reorder only
                // happens when the wedge's first-group names are those literal strings.
                string fifth = GetChannelIndexName(indexChannelDefinition.ChannelIndexes, "Channel_5");
                string six = GetChannelIndexName(indexChannelDefinition.ChannelIndexes, "Channel_6");
                string seven = GetChannelIndexName(indexChannelDefinition.ChannelIndexes, "Channel_7");

                if (!string.IsNullOrEmpty(fifth))
                {
                    fifthCh = stripChannels.First(s => s.ColorDefinition.ColorName == fifth);
                }

                if (!string.IsNullOrEmpty(six))
                {
                    sixthCh = stripChannels.First(s => s.ColorDefinition.ColorName == six);
                }

                if (!string.IsNullOrEmpty(seven))
                {
                    sevenCh = stripChannels.First(s => s.ColorDefinition.ColorName == seven);
                }

                if (fifthCh != null) { shuffleChannels.Add(fifthCh); }
                if (sixthCh != null) { shuffleChannels.Add(sixthCh); }
                if (sevenCh != null) { shuffleChannels.Add(sevenCh); }

				// The strip's channel list is replaced only when all seven are found: CMYK first,
				// then channels 5, 6 and 7. Otherwise the gathered order is kept.
				if (shuffleChannels.Count == 7) 
                    stripChannels = shuffleChannels; 
			}
			else {

                int k = 0;
                foreach (Ink ink in inks)
                {
                    ChannelIndex channelIndexNew = new ChannelIndex();
                    // Pairs inks with the first wedge group's names by position. More inks than
                    // names throws an out-of-range error.
                    channelIndexNew.Name = WrapperInkNames.First().Value[k];
                    channelIndexNew.Inks.Add(ink);
                    indexChannelDefinition.ChannelIndexes.Add(channelIndexNew);
                    k++;
                }
			}
			return indexChannelDefinition;
		}

        private string GetChannelIndexName(List<ChannelIndex> channelIndexes, string channelName)
        {
            string res = string.Empty;

            foreach (var item in channelIndexes)
            {
                if (item.Name == channelName)
                {
                    // Returns the first ink's color name. If no index has that name, the result is
                    // empty.
                    return item.Inks[0].ColorName;
                }
            }

            return res;
        }
		/// <summary>
		/// Format the index channel (wedge) to fit the attached spot channels
		/// </summary>
		/// <param name="stripWrapper">strip wedge</param>
		/// <param name="stripChannels">strip channels</param>
		/// <returns></returns>
		private IndexChannelDefinition GetIndexChannelDefinition(StripProofControlWrapper stripWrapper, IEnumerable<IChannel> stripChannels)
		{
			if (this._stripPool == null) { TraceBase<GenericTrace>.StaticTrace(TraceLevels.Verbose, "No strip pool"); return null; }
			if (stripWrapper == null) { return null; }

			// Get the striproot channels copy
			List<IChannel> channelsCopy = new List<IChannel>(stripChannels);

			// Take the first channel index available
			int channelIndex = GetFirstCorrectChannelIndex(channelsCopy, 0);
			if (channelIndex == -1) { return null; }

			// Load the stripdefinition based on the attached strip
			if (stripWrapper.PatchIndexChannel == -1) { return null; }
            
			// Build an IndexChannel object suitable for saving to DB, in the context of the JobStrip
            IndexChannelDefinition indexChannelDefinition = new IndexChannelDefinition();
			indexChannelDefinition.Number = stripWrapper.PatchIndexChannel;
			indexChannelDefinition.Rows = 0;

			int currentProcessedInk = 0;
			string sampleID = string.Empty;
            List<string> gatheredIds = new List<string>();
			foreach (StripProofControlWrapperInk ink in stripWrapper.WrapperInks)
			{
				currentProcessedInk++;
                                                    
				// A new row is counted each time the patch name changes from the previous ink. The
				// first ink always starts row 1, since sampleID begins empty.
				if (!StripProofControlWrapper.IsPatchRowEqual(ink.PatchName, sampleID))
				{

					indexChannelDefinition.Rows++;
				}
				sampleID = ink.PatchName;

				for (int j = 0; j < channelsCopy.Count; j++)
				{
					//Map wrapper inks to available image channels, each color and tint only once
                    if (channelsCopy[j].Enabled && (channelsCopy[j].ChannelName.StartsWith(MULTI_ICC_PREFIX)))
					{
                        // The color-and-tint key makes each channel take each tint only once. Each
                        // wedge ink therefore goes to the first enabled multi-ICC channel that has
                        // not yet been used at that tint.
                        string colorAndTint = channelsCopy[j].ColorDefinition.ColorName + "_" + ink.Tint.ToString();
                        if (!gatheredIds.Contains(colorAndTint))
                        {
                            gatheredIds.Add(colorAndTint);

                            Ink inkNew = new Ink();
                            inkNew.Tint = ink.Tint;
							inkNew.ChannelId = channelsCopy[j].ID;
                            inkNew.ChannelName = channelsCopy[j].ChannelName;
							inkNew.ColorName = channelsCopy[j].ColorDefinition.ColorName;

                            ChannelIndex channelIndexNew = new ChannelIndex();
                            channelIndexNew.Name = ink.Name;
                            channelIndexNew.Inks.Add(inkNew);

                            indexChannelDefinition.ChannelIndexes.Add(channelIndexNew);
                            break;
                        }
					}
				}
				// Stops after the last wedge ink has been processed.
				if (currentProcessedInk == stripWrapper.WrapperInks.Count) { break; }//get additional index's for multichannel index
			}
			// Needs at least one index to have been created; an empty list makes the index -1 and
			// the access throws. If there are fewer indexes than wedge inks, a copy of the last
			// index with tint 0 is appended. Otherwise the last index's tint is set to 0.
			if (indexChannelDefinition.ChannelIndexes.Count < stripWrapper.WrapperInks.Count)
			{
				ChannelIndex channelIndexClone = new ChannelIndex((ChannelIndex)indexChannelDefinition.ChannelIndexes[indexChannelDefinition.ChannelIndexes.Count - 1]);
				channelIndexClone.Inks[0].Tint = 0;
				indexChannelDefinition.ChannelIndexes.Add(channelIndexClone);
			}
			else { indexChannelDefinition.ChannelIndexes[indexChannelDefinition.ChannelIndexes.Count - 1].Inks[0].Tint = 0; }
			return indexChannelDefinition;
		}
		/// <summary>
		/// Get the first correct channel index from the provided list
		/// </summary>
		/// <param name="channelList">list having the channels</param>
		/// <param name="i">start at position</param>
		/// <returns>the correct position; -1 if nothing found</returns>
		private int GetFirstCorrectChannelIndex(IList<IChannel> channelList, int i)
		{
			// get first position of an enabled non dummy channel
			for (int j = i; j < channelList.Count; j++) { if (channelList[j].Enabled && channelList[j].ChannelName.StartsWith(MULTI_ICC_PREFIX)) { return j; } }
			return -1;
		}

		/// <summary>
		/// Grab a given number of spot channels from the related image/
		/// Image analyzed is this._relatedImage
		/// </summary>
		/// <param name="maxNumberOfDesiredChannels">
		/// The maximum number of required spot channels
		/// if the list of images provides more channels, it will be truncated to the 
		/// </param>
		/// <param name="skipSpotChannels">true to leave out the normal spot channels</param>
		/// <returns></returns>
        private IList<IChannel> GatherRelatedImageChannels(int maxNumberOfDesiredChannels, bool skipSpotChannels, out bool areProcessDummiesRequired)
		{
			List<IChannel> desiredChannels = new List<IChannel>();

            areProcessDummiesRequired = true;
            // With no image the list is empty and the flag stays true.
            if (_relatedImage == null) { return desiredChannels; }

            if (_relatedImage.ColorProcess.TypeOfProfile == ProfileType.ICCProfile || 
                _relatedImage.ColorProcess.TypeOfProfile == ProfileType.MtxDot)
            {
                areProcessDummiesRequired = false;
            }

			// First, we get the multichannel spots
			List<IChannel> multiChannelSpots = new List<IChannel>();
            if (_relatedImage.ColorProcess.TypeOfProfile == ProfileType.MtxDot || _relatedImage.ColorProcess.TypeOfProfile == ProfileType.ICCProfile)
			{
				multiChannelSpots = GatherRelatedImageMultiICCChannels(_relatedImage, maxNumberOfDesiredChannels);
			}
			
            // Next, we get the Normal spots.
			List<IChannel> normalSpots = new List<IChannel>();
			// Normal spot channels only fill the slots that multi-ICC channels leave free, and
			// never when skipSpotChannels is set.
			if (multiChannelSpots.Count < maxNumberOfDesiredChannels && !skipSpotChannels)
			{
				int neededSpots = maxNumberOfDesiredChannels - multiChannelSpots.Count;
				normalSpots = GatherRelatedImageSpotChannels(_relatedImage, neededSpots);
			}
			
            // The non-spot multichannels come first
			desiredChannels.AddRange(multiChannelSpots.FindAll(c => c.ColorDefinition.ChannelColor != ChannelType.ch_spot));

            // preserve the order of the spots, where the channels match the multi icc
            foreach (IChannel ch in _relatedImage.Channels)
			{
				if (ch.ColorDefinition.ChannelColor == ChannelType.ch_spot)
				{
					foreach (IChannel c in multiChannelSpots)
					{
						if (c.ID == ch.ID) { desiredChannels.Add(c); }
					}
					foreach (IChannel n in normalSpots)
					{
						if (n.ID == ch.ID) { desiredChannels.Add(n); }
					}
				}
			}
			return desiredChannels;
		}

		/// <summary>
		/// Gather a filtered list of spot channels, having the size demanded. 
		/// Unique spot entries are read, but colorimetric counterparts from more than an object are sorted out and the 
		/// final list preserves the original order for the job
		/// </summary>
		/// <param name="rootImage">Image from which spot channels are read</param>
		/// <param name="maxNumberOfDesiredChannels">max spots channels to read </param>
		/// <returns></returns>
		private List<IChannel> GatherRelatedImageSpotChannels(IImage rootImage, int maxNumberOfDesiredChannels)
		{
			List<IChannel> rearrangedAvailableSpotchannels = new List<IChannel>();
			foreach (IChannel cur in rootImage.Channels)
			{
				if (cur.ColorDefinition != null
					&& ChannelType.ch_spot == cur.ColorDefinition.ChannelColor
					&& cur.ColorDefinition.FoundInDB
					&& !cur.IsMultiICC
					&& cur.Enabled
					&& SpotDbType.SpotDbNone != cur.ColorDefinition.SpotColorDbType
					&& !rearrangedAvailableSpotchannels.Exists(x => (x.ColorDefinition.SpotColorDbSetName == cur.ColorDefinition.SpotColorDbSetName && x.ColorDefinition.ColorName == cur.ColorDefinition.ColorName)))
				{
					rearrangedAvailableSpotchannels.Add(cur.Clone() as IChannel);
				}
			}
			// Ascending print order. Channels are cloned at 610, so edits to them never reach the
			// image.
			rearrangedAvailableSpotchannels.Sort((x, y) => x.ColorDefinition.PrintOrder - y.ColorDefinition.PrintOrder);
			if (rearrangedAvailableSpotchannels.Count > maxNumberOfDesiredChannels) { return rearrangedAvailableSpotchannels.GetRange(0, maxNumberOfDesiredChannels); }
			return rearrangedAvailableSpotchannels;
		}

		/// <summary>
		/// Gather a filtered list of channels, having the size demanded. 
		/// Unique spot entries are read, but colorimetric counterparts from more than an object are sorted out and the 
		/// final list preserves the original order for the job
		/// </summary>
		/// <param name="rootImage">Image from which multiicc channels are read</param>
		/// <param name="maxNumberOfDesiredChannels">max multiicc channels to read </param>
		/// <returns></returns>
		private List<IChannel> GatherRelatedImageMultiICCChannels(IImage rootImage, int maxNumberOfDesiredChannels)
		{
			List<IChannel> multiChannels = new List<IChannel>();
			foreach (IChannel cur in rootImage.Channels)
			{
				if (cur.Enabled && cur.IsMultiICC)
				{
                    // For ICC profiles only the spot multi-ICC channels are taken. Other profile
                    // types take every enabled multi-ICC channel.
                    if (cur.ColorDefinition.ChannelColor == ChannelType.ch_spot || rootImage.ColorProcess.TypeOfProfile != ProfileType.ICCProfile)
					{
						// Duplicates are judged by color name ignoring case, and the first
						// occurrence is kept.
						if (!multiChannels.Exists(x => x.ColorDefinition.ColorName.ToLower() == cur.ColorDefinition.ColorName.ToLower()))
						{
							multiChannels.Add(cur.Clone() as IChannel);
						}
					}
				}
			}
			multiChannels.Sort((x, y) => (int)x.ColorDefinition.ChannelColor - (int)y.ColorDefinition.ChannelColor);
			if (multiChannels.Count > maxNumberOfDesiredChannels) { return multiChannels.GetRange(0, maxNumberOfDesiredChannels); }
			return multiChannels;
		}

        private List<IChannel> ReplaceMissingProcessChannelsForMXD(IImage rootImage, List<IChannel> channels)
        {
            //Proof Strip Channels Must Be Replaced with Proper MultiICC Channels If No Process Control File Is Used
            if (!channels.Exists(c => c.ColorDefinition.ChannelColor >= ChannelType.ch_cyan && c.ColorDefinition.ChannelColor <= ChannelType.ch_black))
            {
                return channels;
            }
            ProfileCOMInfo profileCOM = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            // Assumes that an MtxDot profile's UsedProfile implements IMXN. If loading the dot
            // proof profile fails, the channels are returned unchanged.
            if (!profileCOM.GetProfileInfo((rootImage.ColorProcess.UsedProfile as IMXN).DotProofProfile))
            {
                return channels;
            }
            foreach (IChannel channel in channels)
            {
                if (channel.ColorDefinition.ChannelColor >= ChannelType.ch_cyan && channel.ColorDefinition.ChannelColor <= ChannelType.ch_black)
                {
                    string outputChannelName = ChannelHelper.GetChannelName(channel.ColorDefinition.ChannelColor);
                    if (!string.IsNullOrEmpty(outputChannelName))
                    {
                        // Takes the first profile color whose name contains the channel name,
                        // ignoring case.
                        string profileColor = new List<string>(profileCOM.OutParams.ProfileColorsCollection.Values).Find(pcn => pcn.ToLower().Contains(outputChannelName.ToLower()));
                        if (!string.IsNullOrEmpty(profileColor))
                        {
                            channel.ChannelName = ImageAddOnHelper.MULTI_ICC_PREFIX + profileColor;
                            channel.ColorDefinition.ColorName = ImageAddOnHelper.MULTI_ICC_PREFIX + profileColor;
                            // Marking the channel as a spot lets later index building treat it as
                            // a multi-ICC channel.
                            channel.ColorDefinition.ChannelColor = ChannelType.ch_spot;
                        }
                    }
                }
            }
            return channels;
        }

		/// <summary>
		/// Gather a filtered list of channels, having the size demanded. 
		/// Unique channel entries are read, but colorimetric counterparts from more than an object are sorted out and the 
		/// final list preserves the original number of process channels
		/// </summary>
		/// <param name="rootImage">Image from which process channels are read</param>
		/// <param name="maxNumberOfDesiredChannels">max process channels to read </param>
		/// <returns></returns>
		private List<IChannel> GatherImageProcessChannels(IImage rootImage, int maxNumberOfDesiredChannels, List<IChannel> expectedImageChannels)
		{
			// Keeps the first enabled channel for each non-spot color. The second dictionary holds
			// the multi-ICC channels keyed by lower-case color name.
			Dictionary<ChannelType, IChannel> allChannelsDictionary = 
				rootImage.Channels.Where(c => c.Enabled && c.ColorDefinition.ChannelColor != ChannelType.ch_spot).GroupBy(c => c.ColorDefinition.ChannelColor).ToDictionary(g => g.Key, g => g.First());
			Dictionary<string, IChannel> allICCChannelsDictionary = rootImage.Channels.Where(c => c.Enabled && c.IsMultiICC).GroupBy(c => c.ColorDefinition.ColorName.ToLower()).ToDictionary(g => g.Key, g => g.First());
			ProfileType imageProfileType = rootImage.ColorProcess.TypeOfProfile;
			bool imageUsesICCProfile = imageProfileType == ProfileType.MtxDot || imageProfileType == ProfileType.ICCProfile;

			List<IChannel> imageProcessChannels = new List<IChannel>(expectedImageChannels.Count);
			foreach (IChannel expectedChannel in expectedImageChannels)
			{
				IChannel foundChannel = null;

				string expectedICCName = null;
				if (expectedChannel.ColorDefinition.ChannelColor == ChannelType.ch_spot)
				{
					expectedICCName = expectedChannel.ColorDefinition.ColorName.ToLower();
				}
				else if (imageUsesICCProfile)
				{
					string expectedChannelName = Enum.GetName(typeof(ChannelType), expectedChannel.ColorDefinition.ChannelColor);
					if (expectedChannelName.StartsWith("ch_"))
					{
						expectedICCName = (MULTI_ICC_PREFIX + expectedChannelName.Substring(3)).ToLower();
					}
				}

				// The multi-ICC match is tried first: by the spot's name, or for ICC images by
				// "Multi ICC: " plus the process color. The fallback matches by channel color.
				if (!string.IsNullOrEmpty(expectedICCName) && allICCChannelsDictionary != null)
				{
					allICCChannelsDictionary.TryGetValue(expectedICCName, out foundChannel);
				}

				if (foundChannel == null && allChannelsDictionary != null)
				{
					allChannelsDictionary.TryGetValue(expectedChannel.ColorDefinition.ChannelColor, out foundChannel);
				}

				// If no match is found, a clone of the expected channel keeps the slot, so the
				// result always has the same count as the expected list before trimming.
				imageProcessChannels.Add((foundChannel as ICloneable ?? expectedChannel as ICloneable).Clone() as IChannel);
			}

			if (imageProcessChannels.Count > maxNumberOfDesiredChannels) { return imageProcessChannels.GetRange(0, maxNumberOfDesiredChannels); }
			return imageProcessChannels;
		}
	}
}
