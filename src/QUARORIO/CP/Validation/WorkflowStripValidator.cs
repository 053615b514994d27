/*
 * Checks a workflow's control strips against its printers, profiles, licences, measurement devices
 * and strip pool, and records findings as errors, warnings and info entries in one validation
 * result. Validate adds that result, then walks each enabled strip across each in-use printer; the
 * first rule broken adds one Show error and ends the call with success. If no rule fires there,
 * StripValidate adds ISO norm warnings, device-matching, strip-pool and standard messages, plus
 * info messages. Every profile lookup goes through one shared profile reader, whose OutParams
 * reflect only the last path read. The returned result reports processing failures; validation
 * findings travel only through the result list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Reports itself under the StripValidator group and keeps the pools and services taken from
	/// one workflow system.
	/// </summary>
	internal sealed class WorkflowStripValidator : IValidator<IWorkflowElement>
	{
		private IStripPool _stripPool;
		/// <summary>
		/// One profile reader is made per validator and reused by every lookup in Validate, so
		/// OutParams can only be read right after the GetProfileInfo call that filled it.
		/// </summary>
		private ProfileCOMInfo _profileInfo;
		private IPrinterPool _printerPool;
		private IPaperPool _paperPool;
		private IStandardPool _standardPool;
		private IProductInfo _productInfo;
		private IPathTranslate _pathTranslator;
		private IMeasurementDevicePool _devicePool;

		/// <summary>
		/// Marker file name joined to the system path; IsProofControlInlinePaused only checks that
		/// the file exists and never reads it.
		/// </summary>
		private const string FILE_WITH_WORKFLOW_IDS = "ProofControlInlinePausedWorkflows.dat";
		/// <summary>
		/// Exact strip name that ValidateISONormVersioning compares against; a strip with any other
		/// name does not clear the spot color warning.
		/// </summary>
		private const string QUARORIO_SPOTCOLOR_CONTROL_STRIP_V2 = "QUARORIO Spot Color Control Strip V2.0";

		/// <summary>
		/// Stores references to the pools once, so later calls use these objects even if cpSystem
		/// hands out other pool instances afterwards.
		/// </summary>
		public WorkflowStripValidator(IWorkflowSystem cpSystem)
		{
			if (cpSystem == null)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "WorkflowStripValidator", "Variable cpSystem is null."));
			}

			_stripPool = cpSystem.WorkflowPools.StripPool;
			_productInfo = cpSystem.ProductInfo;
			_profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			_printerPool = cpSystem.WorkflowPools.PrinterPool;
			_paperPool = cpSystem.WorkflowPools.PaperPool;
			_standardPool = cpSystem.WorkflowPools.StdPool;
			_pathTranslator = cpSystem.PathTranslator;
			_devicePool = cpSystem.WorkflowPools.MeasurementDevicePool;
		}

		/// <summary>
		/// Exactly one ValidationResult, grouped as Settings, is added to valResults before any
		/// strip check, and every message goes into its errors list. A null or non-workflow element
		/// returns an error result before anything is added.
		/// </summary>
		IQuarorioResult IValidator<IWorkflowElement>.Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
		{
			if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
			}

			//validation according to Category General (Control Strip)
			//do we have workflow image strips which enforce Controlstrip?
			IQuarorioResult res = QuarorioResultFactory.GetSuccess();

			IValidatorResult<IWorkflowElement> valResult = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.Settings);
			valResults.Add(valResult);

			int cntOneBitStrip = 0;
			IWorkflow wf = iWorkflowElement as IWorkflow;
			IColorManagement colorManagementSettings = null;
			if (wf != null)
			{
				colorManagementSettings = wf.ColorManagementSettings;
			}

			Guid selectedCustomOrDefaultStandard = Guid.Empty;
			if (colorManagementSettings != null) selectedCustomOrDefaultStandard = colorManagementSettings.ProofStandardID;

			// For every enabled strip, each in-use printer entry is checked in turn. The first
			// broken rule adds one Show error and returns success at once, so later strips, later
			// printers and StripValidate are all skipped.
			foreach (var strip in wf.PrerequisiteJobElements.DefaultStripList)
			{
				if (!strip.Enable) continue;

				if (strip.IsOneBit)
					cntOneBitStrip++;
				foreach (var kvp in wf.ReadOnlyPrinterSettings)
				{
					if (kvp.Value.InUse)
					{
						// Matches proof type with strip bit depth. Example: a strip with IsOneBit
						// true on a printer whose ProofType is Descreening gets the contone-strip
						// message; a contone strip on a DotProof printer gets the one-bit message.
						if (kvp.Value.RelatedColorProcess.ProofType == (int)OneBitProofType.Descreening && strip.IsOneBit)
						{
							var valErr = new StripError<IWorkflowElement>(iWorkflowElement);
							valErr.Rank = MsgRank.Show;
							valErr.Description = Resources.ErrMsg_Contone4Contone_Strip_NotExist;
							valResult.errors.Add(valErr);
							return QuarorioResultFactory.GetSuccess();
						}
						else if (kvp.Value.RelatedColorProcess.ProofType == (int)OneBitProofType.DotProof && strip.IsOneBit == false)
						{
							var valErr = new StripError<IWorkflowElement>(iWorkflowElement);
							valErr.Rank = MsgRank.Show;
							valErr.Description = Resources.ErrMsg_OneBit4Dotproof_Strip_NotExist;
							valResult.errors.Add(valErr);
							return QuarorioResultFactory.GetSuccess();
						}

						// This first switch checks the profile's own colour space. MxImpl and
						// ICCProfile reject ValidationInternal strips outright, while MxnProfile
						// rejects them only when the open color licence is missing.
						switch (kvp.Value.RelatedColorProcess.TypeOfProfile)
						{
							case ProfileType.MxImpl:
								if (strip.TypeOfStrip == StripType.ValidationInternal)
								{
									var valErr = new StripError<IWorkflowElement>(iWorkflowElement);
									valErr.Rank = MsgRank.Show;
									valErr.Description = Resources.WFOpenColorProofProfileRequiredForThisStripType;
									valResult.errors.Add(valErr);
									return QuarorioResultFactory.GetSuccess();

								}

								var mx = kvp.Value.RelatedColorProcess.UsedProfile as IMX;
								var profileInfo = _profileInfo;
								// Dot-proof printers are checked against the dot-proof profile and
								// every other proof type against the contone profile.
								string profilePath = kvp.Value.RelatedColorProcess.ProofType == (int)OneBitProofType.DotProof ? mx.DotProofProfile : mx.ContoneProfile;
								// A failed read aborts with an error only when the profile file
								// exists; for a missing or empty path the code falls through and
								// the block below is skipped as well.
								if (!profileInfo.GetProfileInfo(profilePath) || profileInfo.OutParams == null)
								{
									if (File.Exists(profilePath))
									{
										return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
									}
								}


								// Inside this block the file exists and the read succeeded, so
								// OutParams is set. An unknown input colour space means image
								// strips are refused for this proof colour domain.
								if (!string.IsNullOrEmpty(profilePath) && File.Exists(profilePath))
								{
									if (!profileInfo.OutParams.IsValid || profileInfo.OutParams.MxInfo == null)
									{
										return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
									}

									if (profileInfo.OutParams.MxInfo.InputCS == ColorSpace.csUnknown)
									{
										var valErrStrip = new StripError<IWorkflowElement>(iWorkflowElement);
										valErrStrip.Rank = MsgRank.Show;
										valErrStrip.Description = Resources.ErrorMsg_WorkflowImageStripsNotAllowedForProofColorDomain;
										valResult.errors.Add(valErrStrip);
										return QuarorioResultFactory.GetSuccess();
									}

								}
								break;
							case ProfileType.ICCProfile:
								{
									if (strip.TypeOfStrip == StripType.ValidationInternal)
									{
										var valErr = new StripError<IWorkflowElement>(iWorkflowElement);
										valErr.Rank = MsgRank.Show;
										valErr.Description = Resources.WFOpenColorProofProfileRequiredForThisStripType;
										valResult.errors.Add(valErr);
										return QuarorioResultFactory.GetSuccess();
									}


									// Unlike the MX and MXN branches, the ICC branch returns an
									// error whenever GetProfileInfo fails or leaves OutParams
									// null, whether or not the input profile file exists.
									var icc = kvp.Value.RelatedColorProcess.UsedProfile as IICC;
									var profileInfoIcc = _profileInfo;
									//for all profiles ICC Profiles are used as Output-Profiles
									if (!profileInfoIcc.GetProfileInfo(icc.InputProfile) || profileInfoIcc.OutParams == null)
									{
										return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
									}

									if (!string.IsNullOrEmpty(icc.InputProfile) && File.Exists(icc.InputProfile))
									{
										if (!profileInfoIcc.OutParams.IsValid || profileInfoIcc.OutParams.IccInfo == null)
										{
											return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
										}

										if (profileInfoIcc.OutParams.IccInfo.CS == ColorSpace.csUnknown)
										{
											var valErrStrip = new StripError<IWorkflowElement>(iWorkflowElement);
											valErrStrip.Rank = MsgRank.Show;
											valErrStrip.Description = Resources.ErrorMsg_WorkflowImageStripsNotAllowedForProofColorDomain;
											valResult.errors.Add(valErrStrip);
											return QuarorioResultFactory.GetSuccess();
										}

									}

								}
								break;
							case ProfileType.MxnProfile:
								{
									// ValidationInternal strips pass here only when the open color
									// licence is available; with the licence they go on to the
									// profile checks below.
									if (strip.TypeOfStrip == StripType.ValidationInternal && !_productInfo.IsLicenseAvailable(Licenses.AllowLicenceForOpenColor))
									{
										var strErr = new StripError<IWorkflowElement>(iWorkflowElement);
										strErr.Rank = MsgRank.Show;
										strErr.Description = Resources.WFStripErrorLicenceForOpenColorMissingChangeStrip;
										valResult.errors.Add(strErr);
										return QuarorioResultFactory.GetSuccess();
									}
									var mxn = kvp.Value.RelatedColorProcess.UsedProfile as IMXN;
									var profileInfoMxn = _profileInfo;
									// Same choice as the MX branch: DotProof uses the dot-proof
									// profile, and any other proof type uses the contone profile.
									string contoneProfileMxN = kvp.Value.RelatedColorProcess.ProofType == (int)OneBitProofType.DotProof ? mxn.DotProofProfile : mxn.ContoneProfile;
									if (!profileInfoMxn.GetProfileInfo(contoneProfileMxN) || profileInfoMxn.OutParams == null)
									{
										if (File.Exists(contoneProfileMxN))
										{
											return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
										}
									}


									if (!string.IsNullOrEmpty(contoneProfileMxN) && File.Exists(contoneProfileMxN))
									{
										if (!profileInfoMxn.OutParams.IsValid || profileInfoMxn.OutParams.IccInfo == null)
										{
											return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
										}

										if (profileInfoMxn.OutParams.IccInfo.CS == ColorSpace.csUnknown)
										{
											var valErrStrip = new StripError<IWorkflowElement>(iWorkflowElement);
											valErrStrip.Rank = MsgRank.Show;
											valErrStrip.Description = Resources.ErrorMsg_WorkflowImageStripsNotAllowedForProofColorDomain;
											valResult.errors.Add(valErrStrip);
											return QuarorioResultFactory.GetSuccess();
										}

									}

								}
								break;
						}
						// A second pass handles ICC and MXN profiles only; MxImpl has no case
						// here. It re-reads the profile and checks that a multi-colour ICC output
						// covers the strip's colour space.
						switch (kvp.Value.RelatedColorProcess.TypeOfProfile)
						{
							case ProfileType.ICCProfile:
								{
									var icc = kvp.Value.RelatedColorProcess.UsedProfile as IICC;
									var profileInfoIcc = _profileInfo;

									if (!string.IsNullOrEmpty(icc.InputProfile) && File.Exists(icc.InputProfile))
									{
										if (!profileInfoIcc.GetProfileInfo(icc.InputProfile) || profileInfoIcc.OutParams == null ||
											 !profileInfoIcc.OutParams.IsValid || profileInfoIcc.OutParams.IccInfo == null)
										{
											return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
										}

										// Profiles whose colour space is not MultiColourICC pass
										// this check. For a multi-colour profile, the strip's
										// colour space is asked of the profile itself.
										if (profileInfoIcc.OutParams.IccInfo.CS == ColorSpace.MultiColourICC &&
											 !profileInfoIcc.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(strip.StripColorspace))
										{
											var valErrStrip = new StripError<IWorkflowElement>(iWorkflowElement);
											valErrStrip.Rank = MsgRank.Show;
											valErrStrip.Description = Resources.ErrorMsg_WorkflowImageStripsNotAllowedForThisMultiColourICC;
											valResult.errors.Add(valErrStrip);
											return QuarorioResultFactory.GetSuccess();
										}
									}
								}
								break;

							case ProfileType.MxnProfile:
								{
									var mxn = kvp.Value.RelatedColorProcess.UsedProfile as IMXN;
									var profileInfoMxn = _profileInfo;

									// Only the contone profile is checked here, whatever the
									// printer's proof type is.
									if (!string.IsNullOrEmpty(mxn.ContoneProfile) && File.Exists(mxn.ContoneProfile))
									{
										if (!profileInfoMxn.GetProfileInfo(mxn.ContoneProfile) || profileInfoMxn.OutParams == null ||
											 !profileInfoMxn.OutParams.IsValid || profileInfoMxn.OutParams.IccInfo == null)
										{
											return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
										}

										// Unlike the ICC case above, a strip whose own colour
										// space is MultiColourICC passes without the membership
										// test.
										if (profileInfoMxn.OutParams.IccInfo.CS == ColorSpace.MultiColourICC &&
											 strip.StripColorspace != ColorSpace.MultiColourICC &&
											 !profileInfoMxn.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(strip.StripColorspace))
										{
											var valErrStrip = new StripError<IWorkflowElement>(iWorkflowElement);
											valErrStrip.Rank = MsgRank.Show;
											valErrStrip.Description = Resources.ErrorMsg_WorkflowImageStripsNotAllowedForThisMultiColourICC;
											valResult.errors.Add(valErrStrip);
											return QuarorioResultFactory.GetSuccess();
										}
									}
								}
								break;
						}

						// Runs only for internally measured strips and only when both pools are
						// present. An integrated device that does not support sheets rejects sheet
						// paper, unless the paper size is a roll or the printer instance's device
						// is the punch hole cutter.
						if (strip.MeasureInternal && _printerPool != null && _paperPool != null)
						{
							var printerId = kvp.Key;
							var paperSize = kvp.Value.PaperSize;
							var printerBase = _printerPool.GetPrinter(printerId);
							if (printerBase.Model.PrinterTypeMeasDev == MeasurementDeviceType.IntegratedMeasuringDevice)
							{
								IPrinterInternalMeasurementDeviceConstraints contraints = printerBase.Model.MeasureDeviceConstraints;
								if (contraints != null && !contraints.SheetSupported &&
									 !_paperPool.IsPaperSizeRoll(paperSize) && printerBase.PrinterInstanceMeasDev != MeasurementDeviceType.MD_PUNCH_HOLE_CUTTER)
								{
									var errorStripMedol = new StripError<IWorkflowElement>(iWorkflowElement);
									errorStripMedol.Rank = MsgRank.Show;
									errorStripMedol.Description = Resources.ErrorMsg_InternalMeasurementStripNotSupportedWithSheetMedia;
									valResult.errors.Add(errorStripMedol);
									return QuarorioResultFactory.GetSuccess();
								}
							}
						}
					}
				}
			}

			// Reached only when no rule above fired. Its result, success or an error built from a
			// caught exception, is what Validate returns.
			res = StripValidate(iWorkflowElement, ref valResult);
			bool succEnd = res.Succeeded;

			return res;
		}


		#region IValidator<IWorkflowElement> Member
		QUARORIO.CP.Validation.Interfaces.Validatorgroup IValidator<IWorkflowElement>.Group
		{
			get { return QUARORIO.CP.Validation.Interfaces.Validatorgroup.StripValidator; }
		}

		#endregion

		/// <summary>
		/// Adds errors, warnings and info entries to the result passed by ref. It returns success
		/// unless an exception is thrown; the exception is then logged and returned as an error
		/// result.
		/// </summary>
		private IQuarorioResult StripValidate(IWorkflowElement iWorkflowElement, ref IValidatorResult<IWorkflowElement> valResults)
		{
			try
			{
				IWorkflow wf = (IWorkflow)iWorkflowElement;

				if (wf.PrerequisiteJobElements.DefaultStripList == null)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "StripValidate", "DefaultStripList is null."));
				}

				bool internalMeasurementInformationMessageShown = false;
				// ISO norm warnings are added before the per-strip messages, so they come first in
				// the errors list.
				ValidateISONormVersioning(wf, wf.PrerequisiteJobElements.DefaultStripList, ref valResults);

				// Null strips are traced and then skipped; the rest of the loop runs only for
				// non-null strips.
				foreach (IStrip strip in wf.PrerequisiteJobElements.DefaultStripList)
				{
					if (strip == null)
					{
						Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "StripValidate", "Variable strip is null."));
					}

					if (strip != null)
					{
						// An enabled, internally measured strip sets the flag for the info message
						// and looks for a printer. The first in-use printer whose instance device
						// equals the strip's device type is selected. An IMD paired with a
						// comprehensive Gretag scan counts as compatible, but it only sets
						// usesIMDPrinter and selects nothing.
						if (strip.Enable && strip.MeasureInternal)
						{
							internalMeasurementInformationMessageShown = true;
							bool usesIMDPrinter = false;

							Guid selectedPrinter = Guid.Empty;
							// get compatible measurement device for selected strip
							MeasurementDeviceInfo measurementDeviceInfo = _devicePool.GetMeasurementDevice(strip.MeasurementDevice);
							if (measurementDeviceInfo != null)
							{
								// get the printer that has the same measurement device as the one of selected strip
								foreach (KeyValuePair<Guid, IWFPrinterProperties> keyValuePair in wf.WFPrinterSettings)
								{
									if (keyValuePair.Value.InUse)
									{
										var printer = _printerPool.GetPrinter(keyValuePair.Key);
										MeasurementDeviceType deviceType = printer.PrinterInstanceMeasDev;
										if (deviceType == measurementDeviceInfo.DevType)
										{
											selectedPrinter = printer.PrinterID;
											break;
										}
											// for strips with measurement device as IMD use comprehensive gretags
										else if ((deviceType == MeasurementDeviceType.IntegratedMeasuringDevice && measurementDeviceInfo.DevType == MeasurementDeviceType.MD_ComprehensiveGretagScan) ||
															(deviceType == MeasurementDeviceType.MD_ComprehensiveGretagScan && measurementDeviceInfo.DevType == MeasurementDeviceType.IntegratedMeasuringDevice))
										{
											usesIMDPrinter = true;
										}
									}
								}

								// With no exact match and no compatible pair, a Show error is
								// added. Otherwise, for IMD or Gretag-scan strips, every other
								// in-use printer is checked for a strip of the same name on its
								// own device, and a missing one gives a warning that names the
								// strip.
								if (selectedPrinter.Equals(Guid.Empty) && !usesIMDPrinter)
								{
									var errStripMeasDev = new StripError<IWorkflowElement>(iWorkflowElement);
									errStripMeasDev.Rank = MsgRank.Show;
									errStripMeasDev.Description = Resources.ErrorMsg_StripValidator;
									valResults.errors.Add(errStripMeasDev);
								}
								else if (measurementDeviceInfo.DevType == MeasurementDeviceType.IntegratedMeasuringDevice || measurementDeviceInfo.DevType == MeasurementDeviceType.MD_ComprehensiveGretagScan)
								{
									foreach (KeyValuePair<Guid, IWFPrinterProperties> keyValuePair in wf.WFPrinterSettings)
									{
										if (!keyValuePair.Key.Equals(selectedPrinter) && keyValuePair.Value.InUse)
										{
											MeasurementDeviceType deviceType = _printerPool.GetPrinter(keyValuePair.Key).PrinterInstanceMeasDev;
											// Printers whose device type has no ID in the device
											// pool (Guid.Empty) are skipped without a warning.
											Guid strippMeasDevId = _devicePool.GetID(deviceType);

											if (!strippMeasDevId.Equals(Guid.Empty) && _stripPool.GetStripByName(strip.Name, strippMeasDevId) == null)
											{
												var warningMsgStripMeasDev = new StripError<IWorkflowElement>(iWorkflowElement);
												warningMsgStripMeasDev.Rank = MsgRank.Warning;
												warningMsgStripMeasDev.Description = String.Format(Resources.WrnMsg_WFImageStripNotSupportedByAllInstalledPrinterMD, strip.Name);
												valResults.errors.Add(warningMsgStripMeasDev);
											}
										}
									}
								}
							}
						}

						// An enabled strip must exist in its device's pool with the same name,
						// type and ID. If not, a Show error is added and the loop stops, so later
						// strips get no messages. The info messages below still follow if the flag
						// was set earlier.
						if (strip.Enable && new List<StripCacheItem>(_stripPool.GetStripsForMeasurementDevice(strip.MeasurementDevice)).Find(x => x.Name == strip.Name && (x.Type == strip.TypeOfStrip) && strip.StripTypeID == x.ID) == null)
						{
							var errorWFStrip = new StripError<IWorkflowElement>(iWorkflowElement);
							errorWFStrip.Rank = MsgRank.Show;
							errorWFStrip.Description = Resources.ErrorMsg_WFImageStrips;
							valResults.errors.Add(errorWFStrip);
							break;
						}
						

						// A user-enabled color-processing strip gets a warning when the workflow's
						// ProofStandardID is Guid.Empty.
						if (strip.UserEnabledStrip && strip.StripDefaultType == StripDefaultType.ColorProcessing)
						{
							if (wf.ColorManagementSettings.ProofStandardID == Guid.Empty)
							{
								var stripWarnError = new StripError<IWorkflowElement>(iWorkflowElement);
								stripWarnError.Rank = MsgRank.Warning;
								stripWarnError.Description = Resources.WrnMsg_WFImageStripsCustomStandardHasNotDefaultStrip;
								valResults.errors.Add(stripWarnError);
							}
						}
					}
				}

				// These info messages are added once after the loop, not once per strip. The
				// paused notice also needs the marker file.
				if (internalMeasurementInformationMessageShown)
				{
					var stripInformError = new StripError<IWorkflowElement>(iWorkflowElement);
					stripInformError.Rank = MsgRank.Info;
					stripInformError.Description = Resources.InfoMsg_WFImageStripsMeasInternal;
					valResults.errors.Add(stripInformError);

					if (IsProofControlInlinePaused())
					{
						var stripProofControlInlinePaused = new StripError<IWorkflowElement>(iWorkflowElement);
						stripProofControlInlinePaused.Rank = MsgRank.Info;
						stripProofControlInlinePaused.Description = Resources.Workflow_StripValidator_ProofControlInlineIsPaused;
						valResults.errors.Add(stripProofControlInlinePaused);
					}
				}

				return QuarorioResultFactory.GetSuccess();
			}
			catch (Exception ex)
			{
				Logging.Log(ex);
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
		}

		/// <summary>
		/// Validate ISO Norm Versioning for strips.
		/// </summary>
		/// <param name="wf">Current workflow</param>
		/// <param name="strips">Strips used in workflow</param>
		/// <param name="valResults">Validator result</param>
		private void ValidateISONormVersioning(IWorkflow wf, IList<IStrip> strips, ref IValidatorResult<IWorkflowElement> valResults)
		{
			// The warning flags are only ever cleared and the enabled flags only ever set, so each
			// of the three warnings is added at most once per call.
			IColorProcessStandard relatedColorProcess = null;
			bool cmykControlStripEnabled = false; // enabled in case an active 'CMYK Control Strip V2.0' is found
			bool spotColorControlStripEnabled = false; // enabled in case an active 'QUARORIO Spot Color Control Strip V2.0' is found
			bool openColorControlStripEnabled = false; // enabled in case an active 'QUARORIO Open Color Control Strip V2.0' is found

			// if no 'CMYK Control Strip V2.0' active for workflow a warning message must be shown
			// if no 'QUARORIO Spot Color Control Strip V2.0' active for MX profile then a warning message will be shown
			// if no 'QUARORIO Open Color Control Strip V2.0' active for Open-Color workflow then a warning message will be shown
			bool cmykControlStripNotActiveWarningNeed = true;
			bool spotColorControlStripNotActiveWarningNeed = true;
			bool openColorControlStripNotActiveWarningNeed = true;

			IStrip refStrip = null; //last strip encountered in loop

			// Only printers whose colour process has an ISO norm version other than None take
			// part. The strips are scanned again for each such printer, and the enabled flags
			// carry over from one printer to the next.
			foreach (IWFPrinterProperties printerProps in wf.WFPrinterSettings.Values)
			{
				relatedColorProcess = printerProps.RelatedColorProcess;
				// ISO Norm is enabled only in case 'ISONormVersion' is different than NONE (-1)
				if (relatedColorProcess != null && relatedColorProcess.ISONormVersion != QUARORIO.Types.Enums.ISONormVersionEnum.None)
				{
					//loop trough all the strips used in workflow
					foreach (IStrip stp in strips)
					{
						// refStrip is set before the Enable check, so it is non-null as soon as
						// any ISO printer is scanned with at least one strip, even a disabled one.
						refStrip = stp;
						if (!refStrip.Enable)
							continue;
						// Any enabled strip of type Internal clears the CMYK warning for the rest
						// of the call.
						if (!cmykControlStripEnabled &&
						    stp.TypeOfStrip == StripType.Internal) // Check if one of the strips is a CMYK Control Strip 
							cmykControlStripEnabled = true;
						if (cmykControlStripEnabled)
							cmykControlStripNotActiveWarningNeed =
								false; // In case 'CMYK Control StripV2.0' found the warning message should not show

						if (!spotColorControlStripEnabled &&
						    stp.TypeOfStrip == StripType.ISOFoi) // Check if one of the strips is a Spot Color Control Strip
							spotColorControlStripEnabled = true;
						// The spot warning clears only once an ISOFoi strip has been seen and the
						// current strip has the exact V2 name under an MxImpl printer. Example: an
						// ISOFoi strip with another name under MxImpl leaves the warning pending.
						if (spotColorControlStripEnabled && relatedColorProcess.TypeOfProfile == ProfileType.MxImpl && refStrip.Name == QUARORIO_SPOTCOLOR_CONTROL_STRIP_V2)
						{
							// strip spot color control strip v2 enabled
							spotColorControlStripNotActiveWarningNeed = false;
						}

						// Because the enabled flag persists, a ValidationInternal strip seen under
						// an earlier ISO printer also clears the open color warning when a later
						// MxnProfile printer is scanned.
						if (!openColorControlStripEnabled &&
							stp.TypeOfStrip == StripType.ValidationInternal) // Check if one of the strips is a Open Color Control Strip
							openColorControlStripEnabled = true;
						if (openColorControlStripEnabled && relatedColorProcess.TypeOfProfile == ProfileType.MxnProfile)
							openColorControlStripNotActiveWarningNeed = false;
					}
				}
			}


			// With no ISO printer, or with an empty strip list, refStrip stays null and no ISO
			// warning is added at all.
			if (refStrip != null)
			{
				// The CMYK warning needs only an ISO printer with strips, so it still appears when
				// every strip is disabled.
				if (cmykControlStripNotActiveWarningNeed)
				{
					// suggest to the user to enable CMYK Control Strip for ISO Workflows
					var stripWarnError = new StripError<IWorkflowElement>(wf);
					stripWarnError.Rank = MsgRank.Warning;
					stripWarnError.Description = String.Format(Resources.WrnMsg_CmykControlStripNotEnabled);
					valResults.errors.Add(stripWarnError);
					cmykControlStripNotActiveWarningNeed = false;
				}

				// relatedColorProcess holds the colour process of the last printer in the loop. So
				// the profile-type conditions here test that printer only, and none when it has no
				// colour process.
				if (spotColorControlStripNotActiveWarningNeed && relatedColorProcess != null && relatedColorProcess.TypeOfProfile == ProfileType.MxImpl)
				{
					// suggest to the user to enable Spot Color Control Strip for QUARORIO ColorProof DeviceProfiles
					var stripWarnError = new StripError<IWorkflowElement>(wf);
					stripWarnError.Rank = MsgRank.Warning;
					stripWarnError.Description = String.Format(Resources.WrnMsg_WFSpotColorControlStripNotEnabled);
					valResults.errors.Add(stripWarnError);
					spotColorControlStripNotActiveWarningNeed = false;
				}

				if (openColorControlStripNotActiveWarningNeed && relatedColorProcess != null && relatedColorProcess.TypeOfProfile == ProfileType.MxnProfile)
				{
					// suggest to the user to enable Open Color Control Strip for Open Color workflows
					var stripWarnError = new StripError<IWorkflowElement>(wf);
					stripWarnError.Rank = MsgRank.Warning;
					stripWarnError.Description = String.Format(Resources.WrnMsg_WFOpenColorControlStripNotEnabled);
					valResults.errors.Add(stripWarnError);
					openColorControlStripNotActiveWarningNeed = false;
				}
			}
		}

		/// <summary>
		/// The path is built by plain string concatenation, so the marker file is found only if
		/// SystemPath already ends with a separator.
		/// </summary>
		private bool IsProofControlInlinePaused()
		{
			return File.Exists(_pathTranslator.SystemPath + FILE_WITH_WORKFLOW_IDS);
		}
	}
}
