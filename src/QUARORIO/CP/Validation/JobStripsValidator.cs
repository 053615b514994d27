/*
 * Checks the strips placed in a job against the images, colour processes, measurement devices and
 * printer settings in the same job. Validate walks the job tree and sorts strips into proof,
 * calibration and other lists by processing type. It also collects each image that sits directly
 * under a frame, then runs the per-strip and job-wide checks. Problems are added as ranked
 * messages to validator results, and Validate still returns success; it fails only when a check
 * returns a failing result or something throws. The overridden message hooks and
 * CheckStripAndSetDeviceInfo share the inherited _selectedStripDevice and pool fields with
 * StripsValidatorBase. _profileInfo is reused for every profile lookup, so each lookup's OutParams
 * must be read before the next GetProfileInfo call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.DeviceCalibration;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools;
using QUARORIO.UIErrorUpdater;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CP.Validation
{
    using Types = QUARORIO.CPTypes.Types;
  /// <exclude/>
  internal class JobStripsValidator : StripsValidatorBase, IValidator<IJobElement>
  {
    /// <summary>
    /// Adapts an IJobStrip to the StripDescBase shape used by the inherited measurement-device
    /// checks, so they can read type and standard data without knowing about job strips.
    /// </summary>
    protected class JobStripDesc : StripDescBase
    {
      /// <summary>
      /// Set once by the constructor; every member reads through it.
      /// </summary>
      private IJobStrip _strip;

      public JobStripDesc(IJobStrip strip)
      {
        _strip = strip;
      }

      public override IJobElement Strip
      {
        get { return _strip; }
      }

      /// <summary>
      /// Casts to the concrete JobStrip, so any other IJobStrip implementation throws
      /// InvalidCastException here and in TypeOfStrip.
      /// </summary>
      public override Guid StripTypeID
      {
        get { return ((JobStrip) _strip).StripTypeID; }
      }

      public override StripType TypeOfStrip
      {
        get { return ((JobStrip) _strip).TypeOfStrip; }
      }

      /// <summary>
      /// The standard is taken from the strip's colour process; a null ColorProcess throws here.
      /// </summary>
      public override string GetRelatedStandard()
      {
        return _strip.ColorProcess.StandardName;
      }
    }

    #region Members

    /// <summary>
    /// Source of the printer, paper, strip and calibration pools used by the checks; the other
    /// pools are read through it on each use rather than cached.
    /// </summary>
    private IValidationSystem _cpSystem;
    /// <summary>
    /// One profile-info object shared by all profile checks: GetProfileInfo fills OutParams, and
    /// the next call replaces them.
    /// </summary>
    private ProfileCOMInfo _profileInfo;

    #endregion

    /// <summary>
    /// Write-only, so a caller can point an existing validator at another job tree before calling
    /// Validate again.
    /// </summary>
    internal IJobElement RootElement
    {
      set { _rootElement = value; }
    }

    #region Construction

    /// <summary>
    /// Private so instances come only from Create; the strip, device and standard pools are read
    /// once here and kept in the inherited fields.
    /// </summary>
    private JobStripsValidator(IJobElement rootElement, IValidationSystem cpSystem)
    {
      _rootElement = rootElement;
      _cpSystem = cpSystem;
      _stripPool = cpSystem.SystemPools.StripPool;
      _devicePool = cpSystem.SystemPools.MeasurementDevicePool;
      _standardPool = cpSystem.SystemPools.StdPool;
      // Created per validator through the shared wrapper factory; all profile checks of this
      // instance reuse it.
      _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
    }

    public static JobStripsValidator Create(IJobElement rootElement, IValidationSystem cpSystem)
    {
      return new JobStripsValidator(rootElement, cpSystem);
    }

    #endregion

    #region IValidator<IJobElement> implementation

    /// <summary>
    /// Adds one job-level result and one result per proof or calibration strip to valResults, then
    /// returns success, or the nested failure of the first check that fails.
    /// </summary>
    public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
    {
      // The job-level result is added to the list before any check runs, so messages appended to
      // it later are reported even when validation returns early.
      IValidatorResult<IJobElement> localResult = new ValidationResult<IJobElement>(_rootElement, UpdateGroup.ErrorEditCurrentLayout);
      valResults.Add(localResult);

      try
      {
        // Traces only when the switch level is exactly Info; Verbose does not satisfy the
        // equality.
        Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Validate()");

        // Wrapper returned when a sub-check fails; the failing result is nested inside it.
        IQuarorioResult validatorRes = QuarorioResultFactory.GetCustomError(Resources.StripsValidator);
        IQuarorioResult retValue = QuarorioResultFactory.GetError(QuarorioResultType.InvalidOperation);

        //collect all job strips
        List<IJobStrip> proofStrips = new List<IJobStrip>();
        List<IJobStrip> caliStrips = new List<IJobStrip>();
        List<IJobStrip> otherStrips = new List<IJobStrip>();
        // The root must implement IChilds; otherwise the cast throws and the catch below turns it
        // into an error result.
        IChilds localRootElement = (IChilds) _rootElement;
        FindJobStrips(localRootElement, ref proofStrips, ref caliStrips, ref otherStrips);

        // possible to have more than one image in case we have raster and mj job type
        List<IImage> rootImages = new List<IImage>();
        FindRootImages(localRootElement, ref rootImages);

        // Despite its name, this flag is passed to ValidateDotProof as allImagesSameProofType. It
        // is false when there is no image; otherwise it becomes false only when some image has
        // proof type 0 while the first image has a non-zero type; any other mismatch leaves it true.
        bool anyImageNotSameProofType = rootImages.Count > 0;
        // A job with no image under a frame gets proof type 0 here, and with the flag false the
        // dot proof check adds no message for its strips.
        int proofTypeFirstImage = rootImages.Count > 0 ? rootImages[0].ColorProcess.ProofType : 0;
        foreach(IImage image in rootImages)
        {
          // For first-image proof types 3, 0 the flag turns false; for 0, 3 or 3, 5 it stays true.
          if(image.ColorProcess.ProofType != proofTypeFirstImage
             && image.ColorProcess.ProofType == 0)
          {
            anyImageNotSameProofType = false;
          }
        }

        // Both checks write to the job-level result, so their messages attach to the job rather
        // than to the strip.
        foreach(IJobStrip strip in proofStrips)
        {
          ValidateStrip(strip, ref localResult);
          ValidateDotProof(strip, ref localResult, rootImages, anyImageNotSameProofType, proofTypeFirstImage);
        }

        // A second pass gives each proof strip its own result, bound to that strip, for the
        // inherited measurement-device check.
        foreach(IJobStrip strip in proofStrips)
        {
          IValidatorResult<IJobElement> localResultForStrip 
            = new ValidationResult<IJobElement>(strip, UpdateGroup.ErrorEditCurrentLayout);
          valResults.Add(localResultForStrip);
          ValidateIlsMeasurementDevices(new JobStripDesc(strip), ref localResultForStrip);
        }

        // Calibration strips go through the same catalogue and dot-proof checks as proof strips.
        foreach(IJobStrip strip in caliStrips)
        {
          ValidateStrip(strip, ref localResult);
          ValidateDotProof(strip, ref localResult, rootImages, anyImageNotSameProofType, proofTypeFirstImage);
        }

        // Each calibration strip also gets its own result for the device check.
        foreach (IJobStrip strip in caliStrips)
        {
          IValidatorResult<IJobElement> localResultForStrip
            = new ValidationResult<IJobElement>(strip, UpdateGroup.ErrorEditCurrentLayout);
          valResults.Add(localResultForStrip);
          ValidateIlsMeasurementDevices(new JobStripDesc(strip), ref localResultForStrip);
        }

        // The raster-parameter check runs only when a proof strip exists, because it concerns
        // one-bit strip creation from the images.
        if(proofStrips.Count > 0)
        {
          retValue = ValidateOneBitCreation(rootImages, ref localResult);
          if(retValue.Succeeded == false)
          {
            validatorRes.NestedResults.Add(retValue);
            return validatorRes;
          }
        }

        // Runs even without proof strips; it returns success at once in that case.
        retValue = ValidateJobProofStrip(proofStrips, rootImages, ref localResult);
        if (retValue.Succeeded == false)
        {
          validatorRes.NestedResults.Add(retValue);
          return validatorRes;
        }

        // Stops at the first strip whose check fails, skipping the remaining strips and the
        // calibration check below.
        foreach(IJobStrip strip in proofStrips)
        {
          retValue = ValidateColorProcessStd(strip, ref localResult);
          if(retValue.Succeeded == false)
          {
            validatorRes.NestedResults.Add(retValue);
            return validatorRes;
          }
        }

        // Casts the root to IJob, so a non-job root throws here; the message is only Info rank.
        if(((IJob) _rootElement).ColorProcess.IsCustom && caliStrips.Count > 0)
        {
          StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
          errorRes.Rank = MsgRank.Info;
          errorRes.Description = "job calibration strip is not allowed for custom calibration";
          localResult.errors.Add(errorRes);
        }

        // Success even when messages were added; their ranks carry the outcome.
        return QuarorioResultFactory.GetSuccess();
      }
      catch(Exception ex)
      {
        // Messages already added stay in valResults; only the job-level result's related item is
        // cleared.
        localResult.relatedItem = null;
        localResult.relatedGroup = UpdateGroup.ErrorEditCurrentLayout;
        return QuarorioResultFactory.GetErrorFromException(ex);
      }
    }

    /// <summary>
    /// Places this validator in the main validator group.
    /// </summary>
    public Validatorgroup Group
    {
      get { return Validatorgroup.Main; }
    }

    #endregion

    /// <summary>
    /// Adds at most one warning to the job: a one-bit strip when the first image's proof type is
    /// non-zero, or a non-one-bit strip when it is 0, and nothing when allImagesSameProofType is
    /// false.
    /// </summary>
    private void ValidateDotProof(IJobStrip jobStrip, ref IValidatorResult<IJobElement> valRes, List<IImage> rootImages, bool allImagesSameProofType, int proofTypeForFirstImage)
    {
      // Example: IsOneBit true, flag true, first proof type 2 gives the one-bit warning; with type
      // 0 it falls through to the second test, which needs a non-one-bit strip, so nothing is
      // added.
      if(jobStrip.IsOneBit && allImagesSameProofType)
      {
        if(proofTypeForFirstImage != 0)
        {
          StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
          errorRes.Rank = MsgRank.YellowWarning;
          errorRes.Description = Resources.ErrMsg_OneBit_JobStrip_NotAllowed;
          valRes.errors.Add(errorRes);
          return;
        }
      }
      if(jobStrip.IsOneBit == false && allImagesSameProofType)
      {
        if(proofTypeForFirstImage == 0)
        {
          StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
          errorRes.Rank = MsgRank.YellowWarning;
          errorRes.Description = Resources.ErrMsg_Contone_JobStrip_NotAllowed;
          valRes.errors.Add(errorRes);
          return;
        }
      }
    }

    /// <summary>
    /// Checks the profile files behind the strip's colour process; any finding becomes one message
    /// and success, and only an exception yields a failing result.
    /// </summary>
    private IQuarorioResult ValidateColorProcessStd(IJobStrip jobStrip, ref IValidatorResult<IJobElement> valRes)
    {
      // One message object tied to the strip; each branch fills and adds it at most once before
      // returning.
      ColorError<IJobElement> errorRes = new ColorError<IJobElement>(jobStrip);
      errorRes.GroupID = UpdateGroup.ErrorEditCurrentLayout;

      try
      {
        // A strip without a colour process is not checked and counts as success.
        if(jobStrip.ColorProcess != null)
        {
          // Only MX, ICC and MXN profiles are checked; other profile types pass.
          switch(jobStrip.ColorProcess.TypeOfProfile)
          {
            case ProfileType.MxProfile:
              {
                // If UsedProfile is not an IMX, cp is null and the next line throws, which the
                // catch turns into a failing result.
                IMX cp = jobStrip.ColorProcess.UsedProfile as IMX;
                string profile = cp.DotProofProfile;
                // The dot-proof profile is preferred; the contone profile is used only when it is
                // empty.
                if(String.IsNullOrEmpty(profile))
                {
                  profile = cp.ContoneProfile;
                }

                // The else-if order matters: GetProfileInfo must succeed before OutParams is read,
                // and the later tests depend on the earlier ones passing.
                if(String.IsNullOrEmpty(profile))
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_NotDefinedForStrip, "Mx");
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(File.Exists(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_FileNotFoundForStrip, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.GetProfileInfo(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(!_profileInfo.OutParams.IsValid)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.OutParams.MxInfo.MXProfileType == MxProfileType.PhotoProof)
                {
                  // An MX profile whose type is PhotoProof is rejected for job proof strips.
                  errorRes.Description = String.Format(Resources.ErrMsg_JobProofStrip_MXPhotoProofProfile, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
              }
              break;
            case ProfileType.ICCProfile:
              {
                // An ICC colour process is checked in two stages, input profile then output
                // profile.
                IICC cp = jobStrip.ColorProcess.UsedProfile as IICC;
                string profile = cp.InputProfile;
                // With an embedded profile, the strip's own file is checked as the input profile
                // instead of InputProfile.
                if (cp.UseEmbeddedICC)
                {
                  profile = jobStrip.FilePathName;
                }
                if(String.IsNullOrEmpty(profile))
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_NotDefined, "ICC Input");
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(File.Exists(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_FileNotFoundForStrip, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if (_profileInfo.GetProfileInfo(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.OutParams.IsValid == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.OutParams.IccInfo.CS == ColorSpace.csMulti
                        && jobStrip.StripColorspace != Types.ColorSpace.csMulti && 
                        !_profileInfo.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(jobStrip.StripColorspace))
                {
                  errorRes.Description = string.Format(
                    Resources.ErrMsg_ManualJobJobProofStripNotAllowedForThisMultiColourICCProfile, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                
                // OutParams still describe the input profile here; the output checks below
                // overwrite them, so this block must stay before them.
                if(_profileInfo.OutParams.IccInfo.CS == ColorSpace.csMulti)
                {
                  // Collects the distinct process colours C, M, Y and K among the strip's
                  // channels; duplicates are skipped.
                  List<BasicTypes.Types.ChannelType> stripColors = new List<BasicTypes.Types.ChannelType>();
                  
                  foreach(IChannel ch in jobStrip.Channels)
                  {
                    if (BasicTypes.Types.ChannelType.C == ch.ColorDefinition.ChannelColor ||
                        BasicTypes.Types.ChannelType.M == ch.ColorDefinition.ChannelColor ||
                        BasicTypes.Types.ChannelType.Y == ch.ColorDefinition.ChannelColor ||
                        BasicTypes.Types.ChannelType.K == ch.ColorDefinition.ChannelColor)
                    {
                      if (!stripColors.Contains(ch.ColorDefinition.ChannelColor))
                      {
                        stripColors.Add(ch.ColorDefinition.ChannelColor);
                      }
                    }
                  }

                  // Example: channels C, M, Y and a spot colour give 3 distinct colours, so the
                  // strip is rejected unless it is a SepMonitor or SepMonitorNM strip.
                  if (stripColors.Count < 4 && jobStrip.TypeOfStrip != StripType.SepMonitor && jobStrip.TypeOfStrip != StripType.SepMonitorNM)
                  {
                    StripError<IJobElement> err = new StripError<IJobElement>(jobStrip);
                    err.Rank = MsgRank.RedError;
                    err.Description = Resources.ErrMsg_ManualJobJobProofStripNotAllowedForThisMultiColourICCProfile;
                    valRes.errors.Add(err);
                    return QuarorioResultFactory.GetSuccess();
                  }

                }

                // The output profile gets the same defined, exists and readable checks as the
                // input, but no colour-space tests.
                if(String.IsNullOrEmpty(cp.OutputProfile))
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_NotDefined, "ICC Output");
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(File.Exists(cp.OutputProfile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_FileNotFoundForStrip, cp.OutputProfile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.GetProfileInfo(cp.OutputProfile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, cp.OutputProfile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.OutParams.IsValid == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, cp.OutputProfile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
              }
              break;
            case ProfileType.MxnProfile:
              {
                // Same profile choice as MX; instead of the PhotoProof test, MXN applies the
                // multi-colour colour-space test used for ICC input.
                IMXN cp = jobStrip.ColorProcess.UsedProfile as IMXN;
                string profile = cp.DotProofProfile;
                if(String.IsNullOrEmpty(profile))
                {
                  profile = cp.ContoneProfile;
                }
                if(String.IsNullOrEmpty(profile))
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_NotDefined, "MXN");
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(File.Exists(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_FileNotFoundForStrip, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.GetProfileInfo(profile) == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
                else if(_profileInfo.OutParams.IsValid == false)
                {
                  errorRes.Description = String.Format(Resources.ErrMsg_CPStd_ProfileInfo, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }                
                else if(_profileInfo.OutParams.IccInfo.CS == ColorSpace.csMulti
                        && jobStrip.StripColorspace != Types.ColorSpace.csMulti
                        && !_profileInfo.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(jobStrip.StripColorspace))
                {
                  errorRes.Description = string.Format(
                    Resources.ErrMsg_ManualJobJobProofStripNotAllowedForThisMultiColourICCProfile, profile);
                  valRes.errors.Add(errorRes);
                  return QuarorioResultFactory.GetSuccess();
                }
              }
              break;
          }
        }
      }
      catch(Exception ex)
      {
        // Wraps the exception so the failing result names this check.
        return QuarorioResultFactory.GetErrorFromException(new Exception("ColorProcessStandard Validation", ex));
      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Needs every image to share the raster parameters of the first image that has any; a mismatch
    /// adds one red error to the job, and every return path returns success.
    /// </summary>
    private IQuarorioResult ValidateOneBitCreation(List<IImage> rootImages, ref IValidatorResult<IJobElement> valRes)
    {
      // With no images there is nothing to compare.
      if(rootImages.Count == 0)
      {
        return QuarorioResultFactory.GetSuccess();
      }

      double rasterAngle = 0.0;
      double rasterSize = 0.0;
      ScreenSizeUnit rasterSizeUnit = ScreenSizeUnit.lpi;
      bool foundValidRasterAngle = false;

      // Finds the first image that reports raster parameters and takes its angle, size and unit as
      // the reference.
      foreach(IImage image in rootImages)
      {
        if (image.SourceImageDescription.HasRasterParams)
        {
          foundValidRasterAngle = true;
          rasterAngle = image.SourceImageDescription.RasterAngle;
          rasterSize = image.SourceImageDescription.RasterSize;
          rasterSizeUnit = image.SourceImageDescription.RasterSizeUnit;
          break;
        }
      }

      // When no image reports raster parameters, nothing is compared.
      if(!foundValidRasterAngle)
      {
        return QuarorioResultFactory.GetSuccess();
      }

      bool sameRasterParameters = true;

      // Compares every image, including those without raster parameters, against the reference
      // using exact equality.
      foreach(IImage image in rootImages)
      {
        if(rasterAngle != image.SourceImageDescription.RasterAngle ||
            rasterSize != image.SourceImageDescription.RasterSize ||
            rasterSizeUnit != image.SourceImageDescription.RasterSizeUnit)
        {
          sameRasterParameters = false;
          break;
        }
      }

      // Example: images at 45° and 150 lpi and at 45° and 175 lpi differ in size, so the error is
      // added once.
      if(sameRasterParameters == false)
      {
        StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
        errorRes.Rank = MsgRank.RedError;
        errorRes.Description = String.Format(Resources.ErrMsg_JobStrip_1BitCreation);
        valRes.errors.Add(errorRes);
      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Compares each calibration strip's enabled delta terms with the rules of the job's
    /// calibration container and adds one warning to the job when a term exceeds its rule.
    /// </summary>
    private IQuarorioResult ValidateJobCaliStrip(List<IJobStrip> caliStrips, IJobElement m_rootElement, ref IValidatorResult<IJobElement> valRes)
    {
      if(caliStrips.Count == 0)
      {
        return QuarorioResultFactory.GetSuccess();
      }

      if(m_rootElement is IJob)
      {
        IJob jobElement = (IJob) m_rootElement;
        // Looks up the container by the job colour process's CaliContainerID; exceptions from this
        // lookup are not caught in this method.
        ICalibrationRules rules = _cpSystem.SystemPools.CaliContainers.Get(jobElement.ColorProcess.CaliContainerID).GetCalibrationRules();
        if(rules != null)
        {
          bool outOfTolerances = false;
          // The first exceeded term breaks out of the loop over all strips, so at most one warning
          // is added.
          foreach(IJobStrip strip in caliStrips)
          {
            if(strip.MesurementTerms.UseAverageDeltaERule)
            {
              // A term counts as exceeded when CompareTo returns 1; for example a strip
              // AverageDeltaE of 3.5 against a rule of 3.0, with that rule enabled.
              if(strip.MesurementTerms.AverageDeltaE.CompareTo(rules.AverageDeltaE).Equals(1) )
              {
                outOfTolerances = true;
                break;
              }
            }
            if(strip.MesurementTerms.UseAverageDeltaLRule.Equals(true) )
            {
              if(strip.MesurementTerms.AverageDeltaL.CompareTo(rules.AverageDeltaL).Equals(1))
              {
                outOfTolerances = true;
                break;
              }
            }
            if(strip.MesurementTerms.UseMaxDeltaERule.Equals(true))
            {
              if(strip.MesurementTerms.MaxDeltaE.CompareTo(rules.MaxDeltaE).Equals(1))
              {
                outOfTolerances = true;
                break;
              }
            }
            if(strip.MesurementTerms.UseMaxDeltaLRule.Equals(true))
            {
              if(strip.MesurementTerms.MaxDeltaL.CompareTo(rules.MaxDeltaL).Equals(1))
              {
                outOfTolerances = true;
                break;
              }
            }
          }

          // No rules, or no exceeded term, leaves the result unchanged.
          if(outOfTolerances)
          {
            StripsError<IJobElement> errorRes = new StripsError<IJobElement>(m_rootElement);
            errorRes.Rank = MsgRank.YellowWarning;
            errorRes.Description = String.Format(Resources.WarnMsg_JobStrip_OutOfTolerances);
            valRes.errors.Add(errorRes);
          }
        }
      }
      else
      {
        return QuarorioResultFactory.GetSuccess();
      }
      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Adds messages about proof strips in relation to the job's images and printer; every path
    /// returns success.
    /// </summary>
    private IQuarorioResult ValidateJobProofStrip(List<IJobStrip> proofStrips, List<IImage> rootImages, 
                                             ref IValidatorResult<IJobElement> valRes)
    {
      IQuarorioResult retValue = QuarorioResultFactory.GetError(QuarorioResultType.InvalidOperation);
      if(proofStrips.Count == 0)
      {
        return QuarorioResultFactory.GetSuccess();
      }

      if(rootImages.Count == 0)
      {
        return QuarorioResultFactory.GetSuccess();
      }

      // check all images for differences in color process
      string stdName = rootImages[0].ColorProcess.StandardName;
      // Counts changes between consecutive standard names, not distinct names: A, B, A gives 3,
      // and A, A gives 1.
      int differentCP = 1;
      foreach(IImage image in rootImages)
      {
        if(image.ColorProcess.StandardName != stdName)
        {
          stdName = image.ColorProcess.StandardName;
          differentCP++;
        }
      }

      if(differentCP > 1)
      {
        StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
        errorRes.Rank = MsgRank.Info;
        errorRes.Description = Resources.InfoMsg_JobLabelStandard;
        valRes.errors.Add(errorRes);
      }

      // Only the first proof strip's default type decides whether images are checked for a
      // standard detail.
      StripDefaultType defaultType = proofStrips[0].StripDefaultType;
      if (defaultType == StripDefaultType.UseProfileInformation)
      {
        // An image whose standard detail ID is empty triggers one warning, however many such
        // images there are.
        IImage imageNoDefaultStrip = rootImages.Find(x => x.ColorProcess.StandardDetailID == Guid.Empty);
        if (imageNoDefaultStrip != null)
        {
          StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
          errorRes.Rank = MsgRank.YellowWarning;
          errorRes.Description = Resources.WrnMsg_MJMJobStripsCustomStandardHasNotDefaultStrip;
          valRes.errors.Add(errorRes);
        }
      }

      // When StripTool rejects the combination, every proof strip gets its own red error with its
      // name in the text.
      if(StripTool.IsProofStripAllowed(rootImages, proofStrips, _profileInfo) == false)
      {
        foreach(IJobStrip proofStrip in proofStrips)
        {
          StripsError<IJobElement> errorRes = new StripsError<IJobElement>(proofStrip);
          errorRes.Rank = MsgRank.RedError;
          errorRes.Description = String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, proofStrip.Name, Resources.ErrMsg_JobProofStrip_NotAllowedForJobsWithRGBImages);
          valRes.errors.Add(errorRes); 
        }
      }

      // Checks internally measured strips against the printer's measurement-device constraints.
      foreach(IJobStrip strip in proofStrips)
      {
        if(strip.MeasureInternal)
        {
          IJob jobElement;
          if((jobElement = _rootElement as IJob) != null)
          {
            Guid printerID = jobElement.Printer;

            Guid paperSize = jobElement.PaperSizeID;

            // Needs a printer for the job's printer ID; if none is found, the access throws and
            // the caller's catch handles it.
            PrinterBase.PrinterModelCapabilities printResolution = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID).Model;

            // The sheet-media restriction applies only to printers whose measurement device type
            // is Ilsonicmeasdev.
            if(printResolution.PrinterTypeMeasDev == CP.CaliContainers.MeasurementDeviceType.Ilsonicmeasdev)
            {
              IPrinterInternalMeasurementDeviceConstraints printerMeasurementDeviceConstraints = printResolution.MeasureDeviceConstraints;
              // Missing constraints count as no restriction; roll paper is accepted even when
              // sheets are not supported.
              if(printerMeasurementDeviceConstraints != null &&
                 printerMeasurementDeviceConstraints.SheetSupported == false && !_cpSystem.SystemPools.PaperPool.IsPaperSizeRoll(paperSize))
              {
                // Attached to valRes.relatedItem, which in Validate is the job root, not the
                // strip.
                StripsError<IJobElement> errRes =
                  new StripsError<IJobElement>(valRes.relatedItem)
                  {
                    Rank = MsgRank.RedError,
                    Description = string.Format(Resources.ErrorMsg_JobStripsValidator_InternalMeasurementStripNotSupportedWithSheetMedia,
                    strip.Name, Resources.ErrorMsg_InternalMeasurementStripNotSupportedWithSheetMedia)
                  };
                valRes.errors.Add(errRes);
                // Reports only the first offending strip.
                break;
              }
            }
          }
        }
      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Recursive depth-first walk in child order that appends each strip to one of three lists by
    /// processing type.
    /// </summary>
    private void FindJobStrips(IChilds parentJobElement, ref List<IJobStrip> proofStrips, ref List<IJobStrip> caliStrips, ref List<IJobStrip> otherStrips)
    {
      foreach(IJobElement jobElement in parentJobElement.ReadOnlyChildsList)
      {
        if(jobElement is IJobStrip)
        {
          IJobStrip strip = (IJobStrip) jobElement;
          // Strips with Unknown processing type are treated as proof strips.
          if(
            strip.TypeOfStripProcessing == StripProcessingType.StripProcessTypeProofControl
            || strip.TypeOfStripProcessing == StripProcessingType.Unknown)
          {
            proofStrips.Add(strip);
          }
          else if(strip.TypeOfStripProcessing == StripProcessingType.JobCalibrationStrip)
          {
            caliStrips.Add(strip);
          }
          else
          {
            otherStrips.Add(strip);
          }
        }
        // Strips that also have children are descended into as well.
        if(jobElement is IChilds)
        {
          FindJobStrips((IChilds) jobElement, ref proofStrips, ref caliStrips, ref otherStrips);
        }
      }
    }

    /// <summary>
    /// Collects images that are direct children of a frame, in tree order; a frame's contents are
    /// not searched further, and only non-frame containers are recursed into.
    /// </summary>
    private void FindRootImages(IChilds parentJobElement, ref List<IImage> rootImages)
    {
      foreach(IJobElement jobElement in parentJobElement.ReadOnlyChildsList)
      {
        if(jobElement is IFrame)
        {
          foreach(IJobElement image in (((IChilds) jobElement).ReadOnlyChildsList))
          {
            if(image is IImage)
            {
              rootImages.Add((IImage) image);
            }
          }
        }
        else
        {
          if(jobElement is IChilds)
          {
            FindRootImages((IChilds) jobElement, ref rootImages);
          }
        }
      }
    }

    /// <summary>
    /// Adds a red error to the job when the strip's name and type are not among the strips known
    /// for its measurement device.
    /// </summary>
    private void ValidateStrip(IJobStrip strip, ref IValidatorResult<IJobElement> valRes)
    {
      // The pool's strips are copied into a List so that Find can search them.
      List<StripCacheItem> strips = new List<StripCacheItem>(_cpSystem.SystemPools.StripPool.GetStripsForMeasurementDevice(strip.MeasurementDevice));
      // Both name and strip type must match the same cached entry.
      if(strips.Find(x => x.Name == strip.Name && x.Type == strip.TypeOfStrip ) == null)
      {
        StripsError<IJobElement> errorRes = new StripsError<IJobElement>(_rootElement);
        errorRes.Rank = MsgRank.RedError;
        errorRes.Description = string.Format(Resources.ErrorMsg_JobStripNotFound);
        errorRes.Priority = 0;
        valRes.errors.Add(errorRes);
      }
    }

    /// <summary>
    /// Warns on the strip itself with two prefixes: the MJM prefix wraps the mismatch text, and the
    /// job-strip prefix wraps that.
    /// </summary>
    protected override void SetIncompatibleMeasuringDeviceErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes)
    {
      StripsError<IJobElement> errorInvalidConstraint = new StripsError<IJobElement>(strip.Strip);
      errorInvalidConstraint.Rank = MsgRank.YellowWarning;
      // Priority 2 here and in the other hooks ranks these after the catalogue error in
      // ValidateStrip, which uses 0.
      errorInvalidConstraint.Description = string.Format(Resources.ErrorMsg_JobStrip_Prefix,
        string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix, 
          Resources.ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching));
      errorInvalidConstraint.Priority = 2;
      valRes.errors.Add(errorInvalidConstraint);
    }

    /// <summary>
    /// Same nesting as above, with the caller's measurement-condition text as the innermost part.
    /// </summary>
    protected override void SetIncompatibleFilterErrorMessage(string measurementConditionErrorMessagePart, StripDescBase strip, ref IValidatorResult<IJobElement> valRes)
    {
      StripsError<IJobElement> error = new StripsError<IJobElement>(strip.Strip);
      error.Rank = MsgRank.YellowWarning;
      error.Description = string.Format(Resources.ErrorMsg_JobStrip_Prefix,
        string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix,
          measurementConditionErrorMessagePart));
      error.Priority = 2;
      valRes.errors.Add(error);
    }

    /// <summary>
    /// Returns true only for an internally measured strip whose device is found in the device pool.
    /// </summary>
    protected override bool CheckStripAndSetDeviceInfo(IJobElement strip)
    {
      if(!((IJobStrip)strip).MeasureInternal)
      {
        return false;
      }
      // Sets the inherited field even when the lookup yields null, so it should be read only after
      // a true return.
      _selectedStripDevice = _devicePool.GetMeasurementDevice(((IJobStrip)strip).MeasurementDevice);
      // A missing device is logged with its ID and treated like a strip that is not measured
      // internally.
      if (_selectedStripDevice == null)
      {
        global::BasicTools.Logging.Logging.LogMessage("deviceInfo is null for id: " + ((IJobStrip)strip).MeasurementDevice.ToString());
        return false;
      }
      return true;
    }

    /// <summary>
    /// Uses only the job-strip prefix, without the MJM prefix used by the measuring-device hook.
    /// </summary>
    protected override void SetIncompatibleStripErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes)
    {
      StripsError<IJobElement> errorInvalidConstraint = new StripsError<IJobElement>(strip.Strip);
      errorInvalidConstraint.Rank = MsgRank.YellowWarning;
      errorInvalidConstraint.Description = string.Format(Resources.ErrorMsg_JobStrip_Prefix, Resources.ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching);
      errorInvalidConstraint.Priority = 2;
      valRes.errors.Add(errorInvalidConstraint);
    }

    /// <summary>
    /// Warns on the strip that its proof standard defines no matching verification definitions.
    /// </summary>
    protected override void SetNoCompatiblePCIXmlsErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes)
    {
      StripsError<IJobElement> errorInvalidConstraint = new StripsError<IJobElement>(strip.Strip);
      errorInvalidConstraint.Rank = MsgRank.YellowWarning;
      errorInvalidConstraint.Description = string.Format(Resources.ErrorMsg_JobStrip_Prefix, Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_NoPCIStandardsDefinitionsInProofStandard);
      errorInvalidConstraint.Priority = 2;
      valRes.errors.Add(errorInvalidConstraint);
    }
  }
}
