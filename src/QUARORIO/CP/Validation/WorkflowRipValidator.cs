/*
 * Checks a workflow's RIP settings and adds an entry to the caller's validation list. The entry
 * then collects errors and warnings from four checks that run in order: duplicate screen angles, a
 * dot proof with no screen set, mixed black point compensation, and a dot proof with an open color
 * profile. Each check adds its findings to the same result object and returns success, so the
 * chain in Validate stops early only when a workflow is null. The two black point flags are
 * instance state that is reset and then filled during each black point check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;
using QUARORIO.CPTypes.System;

using QUARORIO.Localized.Resources;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
  /// <summary>
  /// This class will validate the parameters into non-screening-algorithm tab 
  /// for any given workflow
  /// </summary>
  internal sealed class WorkflowRipValidator : IValidator<IWorkflowElement>
  {
    #region Fields

    /// <summary>
    /// Filter ids matched against the workflow's file format filter collection by the screening and
    /// open color checks.
    /// </summary>
    private readonly Guid _pdfFilter = new Guid("19463b3b-efba-414e-8e89-b2407c25781e");
    private readonly Guid _psFilter = new Guid("7e8b17e5-54e8-47ef-a1fb-66c60466f59c");

    private readonly ICPSystem _cpSystem;

    /// <summary>
    /// Set only by the two-argument constructor. Validate uses it in place of a filter template it
    /// is given.
    /// </summary>
    private IWorkflowElement _wfElement;
    /// <summary>
    /// The two black point flags are set by CheckPreprocessForBlackPointCompensation and read by
    /// CheckBlackPointCompensation. They record whether any in-use preprocess has black point
    /// compensation and whether any has none.
    /// </summary>
    private bool _hasBlackPointConversation;
    private bool _hasNonBlackPointConversation;

    #endregion

    /// <summary>
    /// Validation Group
    /// </summary>
    public Validatorgroup Group
    {
      get
      {
        return Validatorgroup.Workflow;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowRipValidator"/> class.
    /// </summary>
    /// <param name="iCpSystem"></param>
    public WorkflowRipValidator(ICPSystem iCpSystem)
    {
      _cpSystem = iCpSystem;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowRipValidator"/> class.
    /// </summary>
    /// <param name="iCpSystem"></param>
    public WorkflowRipValidator(ICPSystem iCpSystem, IWorkflowElement wfElement)
    {
      _cpSystem = iCpSystem;
      _wfElement = wfElement;
    }

    /// <summary>
    /// Validates the specified i workflow element.
    /// </summary>
    /// <param name="iWorkflowElement">The i workflow element.</param>
    /// <param name="iValidationResults">The i validation results.</param>
    /// <returns></returns>
    public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
    {
      // Without this swap, validating a filter template fails with "Invalid Workflow Id".
      if ((_wfElement != null) && (iWorkflowElement is IFilterTemplate))
      {
        // Validation then runs against the stored workflow element rather than the template that
        // was passed in.
        iWorkflowElement = _wfElement;
      }

      // A non-workflow element gets the same ArgumentNullException error result as a null one, and
      // nothing is added to the list.
      if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
      {
        return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
      }

      IQuarorioResult _result = QuarorioResultFactory.GetSuccess();
      IValidatorResult<IWorkflowElement> _validationResult = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.MsgRenderingAllocation);
      // The result is added to the list before the checks run, so any errors the checks add later
      // appear in the caller's list.
      iValidationResults.Add(_validationResult);
      _result = ValidateChannels(iWorkflowElement as IWorkflow, ref _validationResult);
      if (!_result.Succeeded) return _result;

      _result = ValidateScreening(iWorkflowElement as IWorkflow, ref _validationResult);
      if (!_result.Succeeded) return _result;

      _result = CheckBlackPointCompensation(iWorkflowElement as IWorkflow, ref _validationResult);
      if (!_result.Succeeded) return _result;

      _result = Validate1BitCreatorForOpenColor(iWorkflowElement as IWorkflow, ref _validationResult);

      return _result;
    }

    /// <summary>
    /// Validates the channels.
    /// </summary>
    /// <param name="iWorkflow">The i workflow.</param>
    /// <param name="iValidationResult">The i validation result.</param>
    /// <returns></returns>
    private IQuarorioResult ValidateChannels(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> iValidationResult)
    {
      WorkflowRipError<IWorkflowElement> _error = null;
      // With fewer than four channels, no angle check is done and the method still returns
      // success.
      if (iWorkflow.RipSettings.RipChannels.Count >= 4) //proceed if we have the 4 cmyk channels
      {
        // Holds the angles seen so far. Each new channel's angle is compared against every earlier
        // one. For example, angles 15, 75, 15, 45 match at the third channel, which adds one error
        // and stops the loop.
        System.Collections.ArrayList _cmykAngles = new System.Collections.ArrayList();
        for (int i = 0; i < 4; i++)
        {
          bool _found_start_angle_in_list = false;
          foreach (object _angle in _cmykAngles)
          {
            if ((double)_angle == iWorkflow.RipSettings.RipChannels[i].NominalScreenAngle)
            {
              _found_start_angle_in_list = true;
              break;
            }
          }
          if (_found_start_angle_in_list)
          {
            _error = new WorkflowRipError<IWorkflowElement>(iWorkflow);
            _error.Rank = MsgRank.Error;
            // This error is raised to Error rank, unlike the spot color error below.
            _error.Description = string.Format(Localized.Resources.Properties.Resources.CmykChannelsUsingSameAngle);
            iValidationResult.errors.Add(_error);

            break; // in case we find an error, we stop the search
          }
          _cmykAngles.Add(iWorkflow.RipSettings.RipChannels[i].NominalScreenAngle);
        }
        // The list is emptied here, so channels from index 4 on are compared only with each other
        // and not with the four CMYK angles.
        _cmykAngles.Clear();
        // The spot channel check needs at least six channels, so at least two beyond CMYK.
        if (iWorkflow.RipSettings.RipChannels.Count >= 6)
        {
          bool _found_dotprocessing_angle_in_cmyk_angle_list = false;
          for (int i = 4; i < iWorkflow.RipSettings.RipChannels.Count; i++)
          {
            foreach (object _angle in _cmykAngles)
            {
              if ((double)_angle == iWorkflow.RipSettings.RipChannels[i].NominalScreenAngle)
              {
                _found_dotprocessing_angle_in_cmyk_angle_list = true;
                break;
              }
            }
            if (_found_dotprocessing_angle_in_cmyk_angle_list)
            {
              _error = new WorkflowRipError<IWorkflowElement>(iWorkflow);
              // Rank is not set here, so the error keeps the rank the constructor gave it.
              _error.Description = string.Format(Localized.Resources.Properties.Resources.SpotColorChannelsUsingSameAngle);
              iValidationResult.errors.Add(_error);

              break;
            }
            _cmykAngles.Add(iWorkflow.RipSettings.RipChannels[i].NominalScreenAngle);
          }
        }
      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Validates the screening.
    /// </summary>
    /// <param name="iWorkflow">The i workflow.</param>
    /// <param name="lValidationResult">The l validation result.</param>
    /// <returns></returns>
    private IQuarorioResult ValidateScreening(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> lValidationResult)
    {
      // Only the first PDF or PS filter in the collection matters. The loop breaks there whether
      // or not an error is added.
      foreach (Guid _filterStetting in iWorkflow.Filter.FileFormatFilterCollection)
      {
        if (_filterStetting == _pdfFilter || _filterStetting == _psFilter)
        {
          // No error when the proof type is not a dot proof or when a screen set is already
          // chosen. Only a dot proof with an empty screen set is reported.
          if (iWorkflow.ColorManagementSettings.ColorProcess.ProofType != (int)OneBitProofType.DotProof ||
              iWorkflow.RipSettings.ScreenSet != Guid.Empty)
            break;

          WorkflowRipError<IWorkflowElement> _error = new WorkflowRipError<IWorkflowElement>(iWorkflow);
          _error.Rank = MsgRank.Error;
          _error.GroupID = UpdateGroup.MsgRenderingAllocation;
          _error.Description = Localized.Resources.Properties.Resources.DotProofValidator_ScreenSetRequired;

          lValidationResult.errors.Add(_error);
          break;
        }
      }
      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Checks the black point compensation.
    /// </summary>
    /// <param name="workflow">The workflow.</param>
    /// <param name="validationResult">The validation result.</param>
    /// <returns></returns>
    private IQuarorioResult CheckBlackPointCompensation(IWorkflow workflow, ref IValidatorResult<IWorkflowElement> validationResult)
    {
        if (workflow == null)
        {
            return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("image"));
        }

        // The flags persist across calls on the same instance, so they are cleared before each
        // workflow is examined.
        _hasBlackPointConversation = false;
        _hasNonBlackPointConversation = false;

        if (workflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType == ConversionType.Lightness)
        {
            CheckPreprocessSetForBlackPointCompensation(workflow.ColorManagementSettings.CTPreprocessSet);

        }
        // The LW set is skipped when LW uses the CT settings. It is also skipped when the CT set
        // has already shown both kinds, since the error is then certain.
        if (workflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType == ConversionType.Lightness && !workflow.ColorManagementSettings.UseLWasCT)
        {
            if (!_hasBlackPointConversation || !_hasNonBlackPointConversation)
                CheckPreprocessSetForBlackPointCompensation(workflow.ColorManagementSettings.LWPreprocessSet);

        }

        // An error is raised when the in-use preprocesses mix kinds. For example, CT CMYK uses
        // relative colorimetric with BPC while CT RGB uses another intent, which sets both flags.
        if (_hasNonBlackPointConversation && _hasBlackPointConversation)
        {
            var error = new WorkflowRipError<IWorkflowElement>(workflow);
            error.Rank = MsgRank.Error;
            error.GroupID = UpdateGroup.MsgColorManagementInfo;
            error.Description = Localized.Resources.Properties.Resources.ErrMsg_PreProcessing_BPCFalseCombination;

            validationResult.errors.Add(error);
        }
        return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Checks the preprocess set for black point compensation.
    /// </summary>
    /// <param name="preprocess">The preprocess.</param>
    private void CheckPreprocessSetForBlackPointCompensation(IColorPreprocessSet preprocess)
    {
      // Each of the five color space preprocesses in the set can set either flag.
      CheckPreprocessForBlackPointCompensation(preprocess.CMYK);
      CheckPreprocessForBlackPointCompensation(preprocess.RGB);
      CheckPreprocessForBlackPointCompensation(preprocess.LAB);
      CheckPreprocessForBlackPointCompensation(preprocess.Gray);
      CheckPreprocessForBlackPointCompensation(preprocess.Multi);
    }


    /// <summary>
    /// Checks the preprocess for black point compensation.
    /// </summary>
    /// <param name="preprocess">The preprocess.</param>
    private void CheckPreprocessForBlackPointCompensation(IColorPreprocess preprocess)
    {
      // Preprocesses that are not in use affect neither flag.
      if (preprocess.InUse)
      {
        if (preprocess.RenderingIntent == ICCRenderingIntent.icRelativeColorimetricWithBPC)
        {
          _hasBlackPointConversation = true;
        }
        else
        {
          _hasNonBlackPointConversation = true;
        }
      }
    }
    /// <summary>
    /// Validates the ones bit creator for open color.
    /// </summary>
    /// <param name="iWorkflow">The i workflow.</param>
    /// <param name="lValidationResult">The l validation result.</param>
    /// <returns></returns>
    IQuarorioResult Validate1BitCreatorForOpenColor(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> lValidationResult)
    {
      // The hotfolder is looked up once, before the loop. Its type is part of the loop condition
      // below.
      IHotfolder _hotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(iWorkflow.Hotfolder);
      foreach (Guid _filterStetting in iWorkflow.Filter.FileFormatFilterCollection)
      {
        // The hotfolder type does not depend on the filter. A PDF or file hotfolder therefore
        // matches on the first filter, but only if the collection has at least one entry.
        if (_filterStetting == _pdfFilter || _filterStetting == _psFilter || _hotfolder.HotfolderType == HotfolderType.PDFHotfolder || _hotfolder.HotfolderType == HotfolderType.FileHotfolder
          )
        {
          // True when at least one in-use printer setting has an open color related profile.
          bool _hasOpenColorProfile = iWorkflow.WFPrinterSettings.Values
            .Any(x => x.InUse && x.RelatedColorProcess.TypeOfProfile == ProfileType.OpenColor);

          // Both a dot proof and an open color profile are needed. Otherwise the loop ends with no
          // entry added.
          if (!(iWorkflow.ColorManagementSettings.ColorProcess.ProofType == (int)OneBitProofType.DotProof &&
              _hasOpenColorProfile))
            break;

          WorkflowRipError<IWorkflowElement> _error = new WorkflowRipError<IWorkflowElement>(iWorkflow);
          // This is the one check that reports a Warning rather than an Error.
          _error.Rank = MsgRank.Warning;
          _error.GroupID = UpdateGroup.MsgRenderingAllocation;
          _error.Description = Localized.Resources.Properties.Resources.WrnMsg_1bitCreatorForOpenColor;

          lValidationResult.errors.Add(_error);
          break;
        }
      }
      return QuarorioResultFactory.GetSuccess();
    }
    
  }
}
