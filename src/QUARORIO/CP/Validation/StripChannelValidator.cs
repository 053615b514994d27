/*
 * Checks the strips of frames against the color setup of the frame's image, and checks a frame's
 * job strip against its own profile. Validate hands off to InternalValidate, which looks at the
 * root element given to Create or set through RootElement. For a job root it visits each direct
 * child frame; for a frame root it visits that frame alone. In each frame it looks for the first
 * image and the first JobStrip, then runs CheckImageStrips and CheckJobProofStrip. Findings become
 * StripChannelError entries on ValidationResult objects added to valResults. Profile data comes
 * from a ProfileCOMInfo: GetProfileInfo is called first, then OutParams is read.
 */
namespace QUARORIO.CP.Validation
{
	using QUARORIO.CP.Validation.Interfaces;//IValidator
	using QUARORIO.Caching.Globals;//CacheGlobal
	using QUARORIO.CPTypes.QuarorioResult;//IQuarorioResult
	using System;
	using System.Collections.Generic;//IList<ValidationResult>
	using System.Diagnostics;
	using QUARORIO.Caching.Interfaces;
	using QUARORIO.CPTypes;
	using QUARORIO.CPTypes.StaticFct;

	/// <summary>
	/// This class performs constraints on channels for a given job element.
	/// </summary>
	sealed internal class StripChannelValidator : IValidator<IJobElement>
	{
		#region Private Members

		/// <summary>
		/// The element that InternalValidate walks. It handles only IJob and IFrame; a root of any
		/// other type yields success with nothing added to valResults.
		/// </summary>
		private IJobElement _rootElement;
		/// <summary>
		/// Compared with strip.StripTypeID in CheckImageStrips to switch on the extra rule that
		/// counts Ext1, Ext2 and Ext3 inks.
		/// </summary>
		private System.Guid IDALLIANCESTRIP = new System.Guid("7c9e2d8a-df22-4756-8532-97bab1026420");
		#endregion

		#region Properties

		/// <summary>
		/// Sets the Root Element.
		/// </summary>
		internal IJobElement RootElement
		{
			// Lets the same instance be pointed at another root between Validate calls, because
			// the constructor is private and Create is the only other way to set it.
			set { _rootElement = value; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Created only from the enumerated factory.
		/// </summary>
		private StripChannelValidator(IJobElement rootElement)
		{
			_rootElement = rootElement;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Creates an instance of this Validator.
		/// </summary>
		/// <param name="rootElement"></param>
		/// <returns></returns>
		public static StripChannelValidator Create(IJobElement rootElement)
		{
			// The constructor is private, so this is the only way to get an instance; the root may
			// be null here and replaced later through RootElement.
			return new StripChannelValidator(rootElement);
		}

		/// <summary>
		/// Checks the constraint.
		/// </summary>
		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			// The trace is written only when the switch level equals Info exactly, so at Verbose
			// this line writes nothing.
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + " Validate()");

			// Strip findings go into valResults and do not make this result fail; it fails only on
			// a caught exception or on "Image not found" for a frame root.
			IQuarorioResult result = InternalValidate(jobElement, ref valResults);

			if (result.Succeeded == false)
			{
				// The inner result is handed back unchanged so that its error details reach the
				// caller; on success a new success result is returned instead.
				return result;
			}
			return QuarorioResultFactory.GetSuccess();
		}


		/// <summary>
		/// Gets which Validator Group this validator is assigned to.
		/// </summary>
		public Validatorgroup Group { get { return Validatorgroup.StructureConsistencyCheck; } }

		#endregion

		#region Private Members

		/// <summary>
		/// Finds the strips to check from _rootElement and returns at the first failing result.
		/// CheckImageStrips and CheckJobProofStrip only ever return results from GetSuccess, so a
		/// failure here comes from the catch block or from a missing image.
		/// </summary>
		IQuarorioResult InternalValidate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			try
			{
				Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Validate()");
				// Only direct children of the job that are IFrame are visited; other children are
				// skipped.
				if (this._rootElement is IJob)
				{

					// Casting to IChilds throws if the root does not implement it; the catch below
					// turns that into an error result.
					foreach (IJobElement je in ((IChilds)this._rootElement).ReadOnlyChildsList)
					{
						if (je is IFrame)
						{
							IFrame currentFrame = je as IFrame;
							IImage image = null;
							IJobStrip jobProofStrip = null;

							/// Search for image
							foreach (IJobElement frameElement in ((IChilds)currentFrame).ReadOnlyChildsList)
							{
								// Only the first IImage child counts; any later images in the
								// frame are not looked at.
								if (frameElement is IImage)
								{
									image = frameElement as IImage;
									break;
								}
							}

							/// Search for jobProofStrip
							foreach (IJobElement frameElement in ((IChilds)currentFrame).ReadOnlyChildsList)
							{
								// The first strip whose TypeOfStrip is JobStrip is taken as the
								// job strip; strips of other types are left to CheckImageStrips.
								if ((frameElement is IJobStrip) && (((IJobStrip)frameElement).TypeOfStrip == QUARORIO.CPTypes.Types.StripType.JobStrip))
								{
									jobProofStrip = frameElement as IJobStrip;
									break;
								}
							}

							// Starts as success so that a frame without an image still goes on to
							// the job strip check.
							IQuarorioResult result = QuarorioResultFactory.GetSuccess();

							/// Only check if we have an image
							if (image != null)
							{
								result = CheckImageStrips(currentFrame, image, ref valResults);
							}
							// Stops at the first frame whose check fails, so later frames are not
							// visited.
							if (result.Succeeded == false)
							{
								return result;
							}

							/// Only check if we have a jobProofStrip
							if (jobProofStrip != null)
							{
								result = CheckJobProofStrip(jobProofStrip, ref valResults);
							}
							if (result.Succeeded == false)
							{
								return result;
							}

						}
					}
				}
				else if (this._rootElement is IFrame)
				{
					// A frame root gets the same two searches, but here a missing image is an
					// error rather than a reason to skip.
					IFrame frame = this._rootElement as IFrame;
					IImage image = null;
					IJobStrip jobProofStrip = null;

					/// Search for image
					foreach (IJobElement frameElement in ((IChilds)frame).ReadOnlyChildsList)
					{
						if (frameElement is IImage)
						{
							image = frameElement as IImage;
							break;
						}
					}

					/// Search for jobProofStrip
					foreach (IJobElement frameElement in ((IChilds)frame).ReadOnlyChildsList)
					{
						if ((frameElement is IJobStrip) && (((IJobStrip)frameElement).TypeOfStrip == QUARORIO.CPTypes.Types.StripType.JobStrip))
						{
							jobProofStrip = frameElement as IJobStrip;
							break;
						}
					}

					/// Should not happen. Frames must have an image
					if (image == null)
					{
						// Returned as a failing result, so the job strip of this frame is not
						// checked.
						return QuarorioResultFactory.GetCustomError("Image not found");
					}

					IQuarorioResult result = CheckImageStrips(frame, image, ref valResults);
					if (result.Succeeded == false)
					{
						return result;
					}

					/// Only check jobProofStrip if we have one
					if (jobProofStrip != null)
					{
						result = CheckJobProofStrip(jobProofStrip, ref valResults);
					}

					if (result.Succeeded == false)
					{
						return result;
					}
				}
				return QuarorioResultFactory.GetSuccess();
			}
			catch (System.Exception exc)
			{
				// Any exception thrown by the casts or the profile lookups below becomes an error
				// result instead of reaching the caller of Validate.
				return QuarorioResultFactory.GetErrorFromException(exc);
			}
		}

		/// <summary>
		/// Adds one ValidationResult for the job strip and chooses its rule by the strip's color
		/// process profile type. Types other than NoProfile, ICCProfile and MxnProfile add no
		/// finding. The returned result comes from GetSuccess in every branch.
		/// </summary>
		private IQuarorioResult CheckJobProofStrip(IJobStrip jobProofStrip, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			if (jobProofStrip == null)
			  return result;

			// Added before any check, so the strip is reported under ChangedImageStrip even when
			// its errors list stays empty.
			IValidatorResult<IJobElement> validationResult = new ValidationResult<IJobElement>(jobProofStrip, UpdateGroup.ChangedImageStrip);
			valResults.Add(validationResult);

			// A new ProfileCOMInfo per call; GetProfileInfo fills its OutParams, which are read
			// only after the call succeeds.
			QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			QUARORIO.CPTypes.ColorProcessing.ProfileType tProfile = jobProofStrip.ColorProcess.TypeOfProfile;
			switch (tProfile)
			{
				case QUARORIO.CPTypes.ColorProcessing.ProfileType.NoProfile:
					QUARORIO.CPTypes.ColorProcessing.IMX mx = jobProofStrip.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;
					// If the lookup fails, the failure is traced and the strip gets no finding
					// from this check.
					if ((profileInfo.GetProfileInfo(mx.ContoneProfile) == false) || ((profileInfo.OutParams == null)) || (!profileInfo.OutParams.IsValid) || profileInfo.OutParams.MxInfo == null)
					{
						Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "InternalValidate", string.Format("Internal Error: Cannot get profile info for {0}.", mx.ContoneProfile)));
						break;
					}
					// Under NoProfile the only finding is an MX contone profile whose input color
					// space is RGB.
					if (profileInfo.OutParams.MxInfo.InputCS == QUARORIO.CPTypes.Types.ColorSpace.csRGB)
					{
						StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(jobProofStrip);
						de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
						de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_JobStrip_WrongColorSpace;
						validationResult.errors.Add(de);
						result = QuarorioResultFactory.GetSuccess();
					}
					break;
				// A job strip with an ICC profile is always flagged, whatever the profile holds.
				case QUARORIO.CPTypes.ColorProcessing.ProfileType.ICCProfile:
					{
						StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(jobProofStrip);
						de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
						de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_JobStrip_JobStripWithICCProfileNotSupported;
						validationResult.errors.Add(de);
						result = QuarorioResultFactory.GetSuccess();
						break;
					}
				case QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile:
					{
						// The strip passes if its color space equals the ICC color space of the
						// contone profile. For example, a csCMYK profile with a csRGB strip is
						// flagged.
						QUARORIO.CPTypes.ColorProcessing.IMXN mxn = jobProofStrip.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;
						if ((profileInfo.GetProfileInfo(mxn.ContoneProfile) == false) || (profileInfo.OutParams == null) || (!profileInfo.OutParams.IsValid) || profileInfo.OutParams.IccInfo == null)
						{
							Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "InternalValidate", string.Format("Internal Error: Cannot get profile info for {0}.", mxn.ContoneProfile)));
							break;
						}
						if (profileInfo.OutParams.IccInfo.CS != jobProofStrip.StripColorspace)
						{
							// A csMulti profile passes any strip color space that
							// ColorSpaceInMultiColourICCProfile accepts; any other mismatch is
							// flagged.
							if (profileInfo.OutParams.IccInfo.CS == QUARORIO.CPTypes.Types.ColorSpace.csMulti)
							{
								if (!profileInfo.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(jobProofStrip.StripColorspace))
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(jobProofStrip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
									de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_JobStrip_WrongColorSpace;
									validationResult.errors.Add(de);
									result = QuarorioResultFactory.GetSuccess();
								}
							}
							else
							{
								StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(jobProofStrip);
								de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
								de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_JobStrip_WrongColorSpace;
								validationResult.errors.Add(de);
								result = QuarorioResultFactory.GetSuccess();
							}
						}
						break;
					}
			}
			return result;
		}

		/// <summary>
		/// Goes through every enabled IStrip child of the frame, adds a ValidationResult for it,
		/// and applies one rule set in this order: both measurable, color preprocessing, MXN
		/// profile, then channel matching. A measurability conflict, a preprocess color space error
		/// or a channel mismatch returns at once, so strips after it in the frame get no
		/// ValidationResult. MXN findings do not stop the loop.
		/// </summary>
		private IQuarorioResult CheckImageStrips(IFrame frame, IImage image, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			if ((frame == null) || (image == null))
			{
				return QuarorioResultFactory.GetSuccess();
			}

			foreach (IJobElement jobElement in ((IChilds)frame).ReadOnlyChildsList)
			{

				IStrip strip = jobElement as IStrip;
				if ((strip != null) && (strip.Enable))
				{
					IValidatorResult<IJobElement> validationResult = new ValidationResult<IJobElement>(strip, UpdateGroup.ChangedImageStrip);
					valResults.Add(validationResult);

					///Do nothing if one is not measurable
					if ((image.MeasureInternal) && (strip.MeasureInternal))
					{
						// When both image and strip are measurable, one HighError names both of
						// them and the frame's remaining strips are not checked.
						StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
						de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
						de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_Strip_MeasureChartCombination, image.Name, strip.Name);
						validationResult.errors.Add(de);
						return QuarorioResultFactory.GetSuccess();
					}

					// When preprocessing is in use it takes the place of the ColorProcess checks,
					// so the MXN and channel-matching rules are skipped for this strip.
					if ((image.ColorPreprocess != null) && (image.ColorPreprocess.InUse))
					{
						QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
						if (String.IsNullOrEmpty(image.ColorPreprocess.InputProfileMX) && String.IsNullOrEmpty(image.ColorPreprocess.InputProfileICC))
						{
							// With neither input profile set, the strip gets no finding and the
							// next strip is checked.
							continue;

						}
						else if (image.ColorPreprocess.TypeOfProfile == QUARORIO.CPTypes.ColorProcessing.ProfileType.NoProfile)
						{
							// For NoProfile the MX input profile is looked up, and only an RGB
							// output color space is flagged. A failed lookup is traced and the
							// strip is skipped.
							if ((profileInfo.GetProfileInfo(image.ColorPreprocess.InputProfileMX) == false) || (profileInfo.OutParams == null) || (!profileInfo.OutParams.IsValid) || profileInfo.OutParams.MxInfo == null)
							{
								Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "CheckImageStrips", string.Format("Internal Error: Cannot get profile info for {0}.", image.ColorPreprocess.InputProfileMX)));
								continue;
							}
							if (profileInfo.OutParams.MxInfo.OutputCS != QUARORIO.CPTypes.Types.ColorSpace.csRGB)
							{
								continue;
							}

							StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
							de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
							de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_WrongColorSpace;
							validationResult.errors.Add(de);
							return QuarorioResultFactory.GetSuccess();
						}
						else
						{
							// For the other profile types the ICC output profile decides. The
							// strip passes if it has the same color space, or if the strip is
							// csMulti and the profile is csCMYK. For example, a csRGB strip with a
							// csCMYK profile is flagged.
							if ((profileInfo.GetProfileInfo(image.ColorPreprocess.OutputProfileICC) == false) || (profileInfo.OutParams == null) || (!profileInfo.OutParams.IsValid) || profileInfo.OutParams.IccInfo == null)
							{
								Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "CheckImageStrips", string.Format("Internal Error: Cannot get profile info for {0}.", image.ColorPreprocess.OutputProfileICC)));
								continue;
							}
							if ((strip.StripColorspace == profileInfo.OutParams.IccInfo.CS)
								|| (strip.StripColorspace == QUARORIO.CPTypes.Types.ColorSpace.csMulti && profileInfo.OutParams.IccInfo.CS == QUARORIO.CPTypes.Types.ColorSpace.csCMYK))
							{
								continue;
							}

							StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
							de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
							de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_WrongColorSpace;
							validationResult.errors.Add(de);
							return QuarorioResultFactory.GetSuccess();
						}
					}
					else if (image.ColorProcess.TypeOfProfile == QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile)
					{
						// Each problem reported by CheckMultiStripChannels adds its own error, so
						// one multicolor strip can collect several. A false return adds one
						// internal error instead.
						if (strip.TypeOfStrip == QUARORIO.CPTypes.Types.StripType.IMXNMulticolorStrip)
						{
							int notMappedStripChannels, notMappedImageChannels, disabledStripChannels, noMultiColorECGInfo, oChannels, gChannels, vChannels;

							if (!CheckMultiStripChannels(image, strip, out notMappedStripChannels, out notMappedImageChannels, out bool haveAllCMYKChannel, out oChannels, out gChannels, out vChannels, out disabledStripChannels, out noMultiColorECGInfo))
							{
								StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
								de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
								de.Description = "Internal Error: Problems to analyze multi color strip channels";
								validationResult.errors.Add(de);
							}
							else
							{
								if (!haveAllCMYKChannel)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
									de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_NoCMYKForMulticolorStrip;
									validationResult.errors.Add(de);
								}
								if (notMappedStripChannels > 0)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
									de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_MultiStripNotMapped, notMappedStripChannels);
									validationResult.errors.Add(de);
								}
								if (notMappedImageChannels > 0)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
									de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_MultiStripImageNotMapped, notMappedImageChannels);
									validationResult.errors.Add(de);
								}
								if (strip.StripTypeID == IDALLIANCESTRIP)
								{
									// For a strip whose type ID equals IDALLIANCESTRIP, each of
									// the Ext1, Ext2 and Ext3 counts must be exactly 1. The
									// message gets their sum plus 4; for example, counts 1, 1 and
									// 0 give 6.
									if (oChannels != 1 || gChannels != 1 || vChannels != 1)
									{
										StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
										de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
										de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_MultiStripIDAlliance, oChannels + gChannels + vChannels + 4);
										validationResult.errors.Add(de);
									}
								}
								if (disabledStripChannels > 0)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									// Disabled strip channels and inks with an Undefined channel
									// type are LowError findings; the second of these also gets
									// Priority 20.
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.LowError;
									de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_MultiStripDisabledChannels, disabledStripChannels);
									validationResult.errors.Add(de);
								}
								if (noMultiColorECGInfo > 0)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.LowError;
									de.Priority = 20;
									de.Description = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_MultiStripOCMapping, noMultiColorECGInfo);
									validationResult.errors.Add(de);
								}
							}
						}
						else if (strip.TypeOfStrip == QUARORIO.CPTypes.Types.StripType.IMXNSpotColorStrip)
						{
							// For spot color strips only the missing-CMYK result is used, and only
							// when the image's proof type is DotProof; the other counts are
							// ignored.
							if (!CheckMultiStripChannels(image, strip, out int notMappedStripChannels, out int notMappedImageChannels, out bool haveAllCMYKChannel, out int oChannels, out int gChannels, out int vChannels, out int disabledStripChannels, out int noMultiColorECGInfo))
							{
								StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
								de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
								de.Description = "Internal Error: Problems to analyze spot color strip channels";
								validationResult.errors.Add(de);
							}
							else
							{
								if (!haveAllCMYKChannel && image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
								{
									StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
									de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
									de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_NoCMYKForSpotcolorMXNStrip;
									validationResult.errors.Add(de);
								}
							}
						}
					}
					else
					{
						// Reached when preprocessing is off and the profile type is not
						// MxnProfile.
						int foundChannels = 0;
						int stripChannelCount = 0;
						bool colorDomainForImageCheckConstraint = false;
						bool proofStandardForImageCheckConstraint = false;

						CheckStripChannels(image, strip, out foundChannels, out stripChannelCount, out colorDomainForImageCheckConstraint, out proofStandardForImageCheckConstraint);

						// A finding needs a constraint flag that is true and a found count that
						// equals neither the strip count nor the strip count minus 4. With 8
						// enabled strip channels, 8 or 4 found pass and 5 found is flagged.
						if (((colorDomainForImageCheckConstraint) || (proofStandardForImageCheckConstraint)) &&
							(foundChannels != stripChannelCount) && ((stripChannelCount - 4) != foundChannels))
						{
							StripChannelError<IJobElement> de = new StripChannelError<IJobElement>(strip);
							de.Rank = QUARORIO.UIErrorUpdater.MsgRank.HighError;
							de.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrip_ChannelsDontMap;
							validationResult.errors.Add(de);
							return QuarorioResultFactory.GetSuccess();
						}
					}
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Counts the enabled strip channels, and how many of them have an enabled image channel of
		/// the same ChannelColor; the break counts each strip channel at most once. It then sets
		/// the two flags from the image's channels and profiles.
		/// </summary>
		private static void CheckStripChannels(IImage image, IStrip strip, out int foundChannels, out int stripChannelCount, out bool colorDomainForImageCheckConstraint, out bool proofStandardForImageCheckConstraint)
		{
			foundChannels = 0;
			stripChannelCount = 0;
			foreach (IChannel stripChannel in strip.Channels)
			{
				if (stripChannel.Enabled)
				{
					stripChannelCount++;
					foreach (IChannel imageChannel in image.Channels)
					{
						if (imageChannel.Enabled && imageChannel.ColorDefinition.ChannelColor == stripChannel.ColorDefinition.ChannelColor)
						{
							foundChannels++;
							break;
						}
					}
				}
			}

			try
			{
				// CMYK, LAB and Multi images turn the color domain flag off; RGB and every other
				// color space leave it on.
				QUARORIO.CPTypes.Types.ColorSpace imageColorSpaceSimplified = ColorspaceFromChannels.GetColorSpace(image.Channels, true);
				colorDomainForImageCheckConstraint = true;
				switch (imageColorSpaceSimplified)
				{
					case QUARORIO.CPTypes.Types.ColorSpace.csCMYK:
						colorDomainForImageCheckConstraint = false;
						break;
					case QUARORIO.CPTypes.Types.ColorSpace.csLAB:
						colorDomainForImageCheckConstraint = false;
						break;
					case QUARORIO.CPTypes.Types.ColorSpace.csMulti:
						colorDomainForImageCheckConstraint = false;
						break;
					case QUARORIO.CPTypes.Types.ColorSpace.csRGB:
						colorDomainForImageCheckConstraint = true;
						break;
					default:
						colorDomainForImageCheckConstraint = true;
						break;
				}
				// Stays true unless a profile branch below changes it; a profile that is not set,
				// or a lookup that fails, leaves it as it is.
				proofStandardForImageCheckConstraint = true;

				bool dotProofFound = false;
				QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

				switch (image.ColorProcess.TypeOfProfile)
				{
					// The contone profile sets the flag to true, and dotProofFound, when its MX
					// output is RGB, and to false otherwise. The dot-proof profile then gives true
					// for RGB output and falls back to dotProofFound otherwise. For example, CMYK
					// contone and CMYK dot proof give false.
					case QUARORIO.CPTypes.ColorProcessing.ProfileType.NoProfile:
						QUARORIO.CPTypes.ColorProcessing.IMX mx = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;
						if ((!String.IsNullOrEmpty(mx.ContoneProfile)) && (profileInfo.GetProfileInfo(mx.ContoneProfile)) && (profileInfo.OutParams.MxInfo != null))
						{
							if (profileInfo.OutParams.MxInfo.OutputCS == QUARORIO.CPTypes.Types.ColorSpace.csRGB)
							{
								proofStandardForImageCheckConstraint = true;
								dotProofFound = true;
							}
							else
							{
								proofStandardForImageCheckConstraint = false;
							}
						}

						// profileInfo is reused, so OutParams here holds the dot-proof profile's
						// data, not the contone profile's.
						if ((!String.IsNullOrEmpty(mx.DotProofProfile)) && (profileInfo.GetProfileInfo(mx.DotProofProfile)) && (profileInfo.OutParams.MxInfo != null))
						{
							if (profileInfo.OutParams.MxInfo.OutputCS == QUARORIO.CPTypes.Types.ColorSpace.csRGB)
							{
								proofStandardForImageCheckConstraint = true;
							}
							else
							{
								proofStandardForImageCheckConstraint = dotProofFound;
							}
						}
						break;
					// For ICC a CMYK output profile turns the flag off; any other color space read
					// from it turns the flag on.
					case QUARORIO.CPTypes.ColorProcessing.ProfileType.ICCProfile:
						QUARORIO.CPTypes.ColorProcessing.IICC icc = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC;
						if ((!string.IsNullOrEmpty(icc.OutputProfile)) && (profileInfo.GetProfileInfo(icc.OutputProfile)) && (profileInfo.OutParams.IccInfo != null))
						{
							if (profileInfo.OutParams.IccInfo.CS == QUARORIO.CPTypes.Types.ColorSpace.csCMYK)
							{
								proofStandardForImageCheckConstraint = false;
							}
							else
							{
								proofStandardForImageCheckConstraint = true;
							}
						}
						break;
					case QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile:
						QUARORIO.CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;
						if ((!String.IsNullOrEmpty(mxn.ContoneProfile)) && (profileInfo.GetProfileInfo(mxn.ContoneProfile)) && (profileInfo.OutParams.IccInfo != null))
						{
							if (profileInfo.OutParams.IccInfo.CS == QUARORIO.CPTypes.Types.ColorSpace.csCMYK)
							{
								proofStandardForImageCheckConstraint = false;
								dotProofFound = true;
							}
							else
							{
								proofStandardForImageCheckConstraint = true;
							}
						}

						if ((!String.IsNullOrEmpty(mxn.DotProofProfile)) && (profileInfo.GetProfileInfo(mxn.DotProofProfile)) && (profileInfo.OutParams.IccInfo != null))
						{
							if (profileInfo.OutParams.IccInfo.CS == QUARORIO.CPTypes.Types.ColorSpace.csCMYK)
							{
								proofStandardForImageCheckConstraint = false;
							}
							else
							{
								proofStandardForImageCheckConstraint = dotProofFound;
							}
						}
						break;
				}
			}
			catch (System.Exception exc)
			{
				// Both flags become true, so the channel counts, already worked out before the
				// try, decide alone.
				Trace.TraceError(string.Format("{0}: {1}: {2}", "StripChannelValidator", "CheckStripChannels", exc.Message));
				colorDomainForImageCheckConstraint = true;
				proofStandardForImageCheckConstraint = true;
			}
		}

		/// <summary>
		/// Counts the strip's channels by ink type from the MXN profile's SourceInks and compares
		/// the mapped strip channels with the image's Multi ICC channels. It returns false on a
		/// failed lookup, on an exception, or on an ink of an unhandled type; the out values are
		/// not meaningful then.
		/// </summary>
		private static bool CheckMultiStripChannels(IImage image, IStrip strip, out int notMappedStripChannels, out int notMappedImageChannels, out bool haveAllCMYKChannel, out int oChannels, out int gChannels, out int vChannels, out int disabledStripChannels, out int noNoOpenColorECGInfo)
		{
			haveAllCMYKChannel = false;
			notMappedStripChannels = 0;
			notMappedImageChannels = 0;
			int imageChannelCount = 0;
			oChannels = 0;
			gChannels = 0;
			vChannels = 0;
			disabledStripChannels = 0;
			noNoOpenColorECGInfo = 0;
			int cyanChannels = 0, magentaChannels = 0, yellowChannels = 0, blackChannels = 0;

			try
			{
				QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
				QUARORIO.CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;
				string icc = string.Empty;
				// The contone profile is preferred over the dot-proof profile for the ink lookup.
				if (!String.IsNullOrEmpty(mxn.ContoneProfile))
				{
					icc = mxn.ContoneProfile;
				}
				else if (!String.IsNullOrEmpty(mxn.DotProofProfile))
				{
					icc = mxn.DotProofProfile;
				}
				if ((profileInfo.GetProfileInfo(icc) != false) && (profileInfo.OutParams.IccInfo != null))
				{
					foreach (IChannel stripChannel in strip.Channels)
					{
						if (!stripChannel.Enabled)
						{
							// Disabled strip channels are counted here and never matched against
							// inks.
							disabledStripChannels++;
						}
						else
						{
							if (!stripChannel.IsMultiICC)
							{
								// An enabled channel without IsMultiICC counts as not mapped but
								// is still matched against the inks below.
								notMappedStripChannels++;
							}
							// Every ink with a matching name is counted, so two inks of the same
							// name raise a count to 2 and break the exactly-once CMYK rule.
							foreach (QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk foundInk in FindProfileInk(stripChannel.ColorDefinition.ColorName, profileInfo.OutParams.SourceInks))
							{
								switch (foundInk.ProfileChannelType)
								{
									case QUARORIO.BasicTypes.Types.ChannelType.Cyan:
										cyanChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Magenta:
										magentaChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Yellow:
										yellowChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Black:
										blackChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Ext1:
										oChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Ext2:
										gChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Ext3:
										vChannels++;
										break;
									case QUARORIO.BasicTypes.Types.ChannelType.Undefined:
										noNoOpenColorECGInfo++;
										break;
									default:
										// Any other channel type ends the analysis with false,
										// leaving the counts only partly filled.
										return false;

								}
							}
						}
					}
				}
				else
				{
					return false;
				}
			}
			catch (System.Exception exc)
			{
				System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "StripChannelValidator", "CheckMultiStripChannels", exc.Message));
				return false;
			}
			// Each of cyan, magenta, yellow and black must be found exactly once; none missing and
			// none twice.
			if (cyanChannels == 1 && magentaChannels == 1 && yellowChannels == 1 && blackChannels == 1)
			{
				haveAllCMYKChannel = true;
			}

			foreach (IChannel imageChannel in image.Channels)
			{
				// Only enabled image channels with IsMultiICC are counted.
				if (imageChannel.Enabled)
				{
					if (imageChannel.IsMultiICC)
					{
						imageChannelCount++;
					}
				}
			}
			// Image channels are counted only when enabled and IsMultiICC, and only enabled
			// strip channels count as mapped. Example: 6 such image channels, 7 strip channels,
			// 1 of them disabled and 1 not multi-ICC give 6 - (7 - 1 - 1) = 1. The
			// result can be negative.
			notMappedImageChannels = imageChannelCount - (strip.Channels.Count - disabledStripChannels - notMappedStripChannels);
			return true;
		}

		/// <summary>
		/// Removes every "Multi ICC: " prefix from the name, then compares it with each ink name
		/// without regard to case, using ToLower. It returns all matches, or an empty list; for
		/// example, "Multi ICC: Orange" matches the ink "orange".
		/// </summary>
		private static List<QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk> FindProfileInk(string colorName, IList<QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk> sourceInks)
		{
			colorName = colorName.Replace("Multi ICC: ", string.Empty);

			List<QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk> foundInks = new List<QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk>();
			foreach (QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk sourceInk in sourceInks)
			{
				if (sourceInk.InkName.ToLower() == colorName.ToLower())
				{
					foundInks.Add(sourceInk);
				}
			}
			return foundInks;
		}

		#endregion
	}
}
