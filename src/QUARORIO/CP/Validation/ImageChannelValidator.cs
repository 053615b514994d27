/*
 * Checks the image channels in a job against a multi-colour ICC profile and records channels that
 * the profile cannot handle. Validate walks the job tree recursively and takes the first image
 * child of each frame. It picks a profile path from that image's colour process and asks the
 * shared ProfileCOMInfo to load it. Only when the loaded profile reports ColorSpace.MultiColourICC
 * are the channels mapped to profile channels and passed to ValidateIntern, which builds its
 * messages from GetNotFoundAndFoundButDisabledImageChannels and GetAmbigiousLUTEntries. Findings
 * go into a ValidationResult added to valResults; the returned result only says whether the check
 * could run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// This validator analyzes if the job image channels are consistent with the corresponding multi-icc profile
	/// </summary>
	[ComVisible(false)]
	internal sealed class ImageChannelValidator : IValidator<IJobElement>
	{
		/// <summary>
		/// Set once by Create. Validate calls GetProfileInfo on it and reads OutParams right
		/// afterwards, so the instance holds per-profile state between those two steps.
		/// </summary>
		private ProfileCOMInfo _profileInfo;

		private ImageChannelValidator()
		{
		}

		/// <summary>
		/// Returns null instead of a validator when the factory yields no ProfileCOMInfo, so
		/// callers must check the result.
		/// </summary>
		internal static IValidator<IJobElement> Create()
		{
			ImageChannelValidator iCV = null;
			iCV = new ImageChannelValidator() { _profileInfo = null };
			iCV._profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			if (iCV._profileInfo == null)
			{
				return null;
			}
			return iCV;
		}
		
		#region IValidator<IJobElement> Members
		

		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			// Reachable only for an instance built without Create, because Create never returns
			// one with a null profile info.
			if (_profileInfo == null)
			{
				throw new ArgumentNullException();
			}

			// Prepared failure result. It is returned for a null element, a frame that is not
			// IChilds, a failed profile load, or an element that is neither frame nor job. For
			// null input the file path in the message is empty.
			IQuarorioResult retValue = QuarorioResultFactory.GetCustomError(string.Format(Resources.Err_MultiColourICCProofForImageFailed, jobElement == null ? string.Empty : jobElement.FilePathName));
			if (jobElement == null)
			{
				return retValue;
			}
			if (jobElement is IFrame)
			{
				IFrame frame = jobElement as IFrame;
				if (!(frame is IChilds))
				{
					return retValue;
				}
				IChilds childs = (IChilds)(frame as IChilds);
				IImage image = null;
				// Only the first IImage child is checked; a frame without one passes.
				foreach (var child in childs.ReadOnlyChildsList)
				{
					if (child is IImage)
					{
						image = child as IImage;
						break;
					}
				}
				if (image == null || image.ColorProcess == null)
				{
					return QuarorioResultFactory.GetSuccess();
				}
				// Profile types not listed below leave this empty and go on to the lookup.
				string profile = string.Empty;
				switch (image.ColorProcess.TypeOfProfile)
				{
					case ProfileType.RGB:
						return QuarorioResultFactory.GetSuccess();

					case ProfileType.ICCProfile:
						IICC iccInfo = image.ColorProcess.UsedProfile as IICC;
						if (string.IsNullOrEmpty(iccInfo.InputProfile))
						{
							return QuarorioResultFactory.GetSuccess();
						}
						profile = iccInfo.InputProfile;
						break;

					case ProfileType.MXD:
						IMXN mxd = image.ColorProcess.UsedProfile as IMXN;
						// The dot-proof profile is used only when it is set and the proof type is
						// DotProof. Otherwise the contone profile is used, and an empty result
						// passes.
						if (!string.IsNullOrEmpty(mxd.DotProofProfile) && image.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
						{
							profile = mxd.DotProofProfile;
						}
						else
						{
							profile = mxd.ContoneProfile;
						}
						if (string.IsNullOrEmpty(profile))
						{
							return QuarorioResultFactory.GetSuccess();
						}
						break;
				}


				// Any failure to load or describe the profile yields the prepared error, not
				// success.
				if (!this._profileInfo.GetProfileInfo(profile) || _profileInfo.OutParams == null
					|| !_profileInfo.OutParams.IsValid || _profileInfo.OutParams.IccInfo == null)
				{
					return retValue;
				}
				// Profiles that are not multi-colour need no channel check.
				if (_profileInfo.OutParams.IccInfo.CS != ColorSpace.MultiColourICC)
				{
					return QuarorioResultFactory.GetSuccess();
				}
				IDictionary<int, IList<int>> imageToProfileChannelsMap;
				List<string> missingProfileChannels;
				// Map keys are image channel positions in enumeration order, and values are the
				// matching profile channel indices; ValidateIntern and its helpers index channels
				// by those keys.
				MultiIccChannelsModifier.MapImageChannelsToICCProfileChannels(image.Channels, this._profileInfo.OutParams.IccInfo.ICCInputColorsCollection,out imageToProfileChannelsMap, out missingProfileChannels);
				IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.ImageChannels);
				ValidateIntern(image, image.Channels, imageToProfileChannelsMap, ref valRes);
				// Success is returned even when errors were recorded; they reach the caller only
				// through valResults.
				valResults.Add(valRes);

				return QuarorioResultFactory.GetSuccess();
			}
			else if (jobElement is IJob)
			{
				foreach (var item in (jobElement as IJob).ReadOnlyChildsList)
				{
					if (!(item is IFrame) && !(item is IJob))
					{
						continue;
					}
					// Frames and nested jobs are validated recursively, and other child types are
					// skipped. The first failing child stops the loop, and its result is returned.
					retValue = Validate(item, ref valResults);
					if (!retValue.Succeeded)
					{
						return retValue;
					}
				}
				return QuarorioResultFactory.GetSuccess();
			}
			return retValue;
		}

		/// <summary>
		/// Group2, whereas the paper size and printer validators use Group1.
		/// </summary>
		public Validatorgroup Group
		{
			get
			{
				return Validatorgroup.Group2;
			}
		}	
		#endregion
		
		/// <summary>
		/// this method is used to determine wether the color space is in the multi-icc channels, so the color is not ambiguous
		/// </summary>
		internal static bool ColorSpaceInMultiColourICCProfile(IDictionary<int, string> iccInputColorsCollection, ColorSpace cs)
		{
			return ProfileCOMInfo.OutputParams.ICCProfileInfo.ColorSpaceInMultiColourICCProfileChannels(iccInputColorsCollection, cs);
		}

		/// <summary>
		/// processes Multiple-icc profile image channels
		/// </summary>
		/// <param name="jobElement">i.e. image</param>
		/// <param name="imageChannels">i.e. input image channels</param>
		/// <param name="imageChannelsToICCChannelsLUT">map for image channels to multicolour-icc profile channels</param>
		/// <param name="valRes">validation results</param>
		private void ValidateIntern(IJobElement jobElement, IEnumerable<IChannel> imageChannels, IDictionary<int,IList<int>> imageChannelsToICCChannelsLUT, ref IValidatorResult<IJobElement> valRes)
		{
			// notFound stays true when the map is null or empty, but the index list then stays
			// empty, so no not-found errors are raised.
			IList<int> notFoundOrFoundButDisabledImageChannels = new List<int>();
			bool notFound = true;
			GetNotFoundAndFoundButDisabledImageChannels(imageChannels, imageChannelsToICCChannelsLUT, ref notFoundOrFoundButDisabledImageChannels, ref notFound);
			List<IChannel> imageChannelsList = new List<IChannel>();
			// Copied into a list so that positions from the map can index channels directly.
			foreach (var ic in imageChannels)
			{
				imageChannelsList.Add(ic);
			}
			if (notFound)
			{
				foreach (int index in notFoundOrFoundButDisabledImageChannels)
				{
					// Only spot colours and 'Get' colours missing from the colour database are
					// reported; other unmapped or disabled channels pass silently.
					if (imageChannelsList[index].ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.SpotColor || 
						(imageChannelsList[index].ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.Get && imageChannelsList[index].ColorDefinition.FoundInDB == false))
					{
						// An enabled channel in this list is one the profile cannot map. The
						// message differs when the colour process has a standard detail ID set.
						if (imageChannelsList[index].Enabled)
						{
							MultiColourICCError<IJobElement> err = new MultiColourICCError<IJobElement>(jobElement);
							IImage iimage = jobElement as IImage;
							if (iimage != null && iimage.ColorProcess.StandardDetailID != Guid.Empty)
							{
								err.Description = string.Format(Resources.Err_OpenColorNotFoundImageChannels, jobElement.FilePathName, imageChannelsList[index].ChannelName);
							}
							else
							{
								err.Description = string.Format(Resources.Err_MultiColourICCProofNotFoundImageChannels, jobElement.FilePathName, imageChannelsList[index].ChannelName);
							}
							err.Rank = UIErrorUpdater.MsgRank.Error;
							valRes.errors.Add(err);
						}
						else
						{
							// A disabled channel, mapped or not, is an error only for spot colours
							// under dot proof.
							if (imageChannelsList[index].ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.SpotColor)
							{
								IImage iimage = jobElement as IImage;
								if (iimage != null && iimage.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
								{
									MultiColourICCError<IJobElement> err = new MultiColourICCError<IJobElement>(jobElement);
									err.Description = string.Format(Resources.Err_MultiColourICCProofNotFoundImageChannels, jobElement.FilePathName, imageChannelsList[index].ChannelName);
									err.Rank = UIErrorUpdater.MsgRank.Error;
									valRes.errors.Add(err);
								}
							}
						}
					}
				}
			}
			IDictionary<int,IList<int>> ambigiousLUT = new Dictionary<int,IList<int>>();
			bool ambigious = true;
			// Like notFound, ambigious stays true for an empty map, but the empty dictionary then
			// produces no messages.
			GetAmbigiousLUTEntries(imageChannelsToICCChannelsLUT, ref ambigiousLUT, ref ambigious);
			if (ambigious)
			{
				// One Info-ranked message is added per ambiguous image channel, however many
				// profile indices it shares.
				foreach (KeyValuePair<int,IList<int>> entry in ambigiousLUT)
				{
					bool isMultiIccChannel = false;
					IImage imageObj = jobElement as IImage;
					if (imageObj != null)
					{
						isMultiIccChannel = imageObj.ColorProcess != null && imageObj.ColorProcess.TypeOfProfile == ProfileType.MXD;
					}
					string chName = imageChannelsList[entry.Key].ChannelName;
					// For MXD colour processes, the 'Multi ICC:' prefix in the displayed name
					// becomes 'MXD:' under dot proof and 'MXN:' otherwise.
					if (chName.StartsWith("Multi ICC:") && isMultiIccChannel)
					{
						if (imageObj.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
						{
							chName = chName.Replace("Multi ICC:", "MXD:");
						}
						else
						{
							chName = chName.Replace("Multi ICC:", "MXN:");
						}
					}
					MultiColourICCError<IJobElement> err = new MultiColourICCError<IJobElement>(jobElement);
					err.Description = string.Format(Resources.Err_MultiColourICCProofAmbigiousImageChannels, jobElement.FilePathName, chName);
					err.Rank = UIErrorUpdater.MsgRank.Info;
					valRes.errors.Add(err);
				}
			}
		}

		/// <summary>
		/// Collects indices of image channels that either have no mapped profile channel or are
		/// mapped but disabled. The two conditions exclude each other, so an index is added at most
		/// once, and notFound is true when any index was collected.
		/// </summary>
		private void GetNotFoundAndFoundButDisabledImageChannels(IEnumerable<IChannel> imageChannels, IDictionary<int,IList<int>> imageChannelsToICCChannelsLUT, ref IList<int> notFoundAndFoundButDisabledImageChannels, ref bool notFound)
		{
			if (imageChannelsToICCChannelsLUT == null || imageChannelsToICCChannelsLUT.Count == 0)
			{
				return;
			}
			notFoundAndFoundButDisabledImageChannels.Clear();
			notFound = false;
			int index = 0;

			foreach (IChannel channel in imageChannels)
			{
				if (!imageChannelsToICCChannelsLUT.ContainsKey(index) || imageChannelsToICCChannelsLUT[index] == null || imageChannelsToICCChannelsLUT[index].Count == 0)
				{
					notFoundAndFoundButDisabledImageChannels.Add(index);
					notFound = true;
				}
				if (imageChannelsToICCChannelsLUT.ContainsKey(index) && imageChannelsToICCChannelsLUT[index] != null && imageChannelsToICCChannelsLUT[index].Count > 0 && !channel.Enabled)
				{
					notFoundAndFoundButDisabledImageChannels.Add(index);
					notFound = true;
				}
				index++;
			}
		}

		/// <summary>
		/// Marks image channels that share a profile channel index with another image channel.
		/// Example: map {0:[2], 1:[2,3]} gives {0:[2], 1:[2]}, and index 3 is not listed because
		/// only channel 1 uses it. When three channels share index 2, each key gets 2 added twice,
		/// once per other channel.
		/// </summary>
		private void GetAmbigiousLUTEntries(IDictionary<int,IList<int>> imageChannelsToICCChannelsLUT, ref IDictionary<int, IList<int>> ambigiousLUT, ref bool ambigious)
		{
			if (imageChannelsToICCChannelsLUT == null || imageChannelsToICCChannelsLUT.Count == 0)
			{
				return;
			}
			ambigiousLUT.Clear();
			ambigious = false;

			foreach (KeyValuePair<int, IList<int>> item in imageChannelsToICCChannelsLUT)
			{
				foreach (KeyValuePair<int, IList<int>> entry in imageChannelsToICCChannelsLUT)
				{
					// do not compare the same entries
					if (entry.Key == item.Key) 
					{
						continue;
					}
					foreach (int i in item.Value)
					{
						// check if current list contains the index that matches also a previous index entry => causes ambigious
						if (entry.Value.Contains(i))
						{
							if (!ambigiousLUT.ContainsKey(item.Key))
							{
								ambigiousLUT.Add(item.Key, new List<int>());
							}
							ambigiousLUT[item.Key].Add(i);
							ambigious = true;
						}
					}
				}
			}
		}
	}
}
