using System;
using System.Collections.Generic;
using System.Collections;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;


namespace QUARORIO.CP.Validation
{
  /// <summary>
  /// Validates the screen info of a workflow element
  /// </summary>
  internal sealed class WorkflowScreenInfoValidator : IValidator<IWorkflowElement>
  {
    #region Fields

    private ICPSystem mCpSystem;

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
    /// Initializes a new instance of the <see cref="WorkflowScreenInfoValidator"/> class.
    /// </summary>
    /// <param name="iCpSystem">The i cp system.</param>
    public WorkflowScreenInfoValidator(ICPSystem iCpSystem)
    {
      mCpSystem = iCpSystem;
    }

    /// <summary>
    /// Validates the specified i workflow element.
    /// </summary>
    /// <param name="iWorkflowElement">The i workflow element.</param>
    /// <param name="iValidationResults">The i validation results.</param>
    /// <returns></returns>
    public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
    {
      if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
      {
        return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
      }

      IQuarorioResult _result = QuarorioResultFactory.GetSuccess();

      IValidatorResult<IWorkflowElement> _validationResult = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.MsgScreenInfo);
      iValidationResults.Add(_validationResult);

      return ValidateChannels(iWorkflowElement as IWorkflow, ref _validationResult);
    }

    /// <summary>
    /// Validates the channels.
    /// </summary>
    /// <param name="iWorkflow">The i workflow.</param>
    /// <param name="iValidationResult">The i validation result.</param>
    /// <returns></returns>
    private IQuarorioResult ValidateChannels(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> iValidationResult)
    {
      WorkflowScreenInfoError<IWorkflowElement> _error = null;
      // Checks the 1-bit screen set; channels 0 to 3 are taken as CMYK and fewer than four skips
      // the check.
      if (iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList.Count >= 4) //proceed if we have the 4 cmyk channels
      {
        ArrayList _cmykAngles = new ArrayList();
        for (int i = 0; i < 4; i++)
        {
          bool _found_start_angle_in_list = false;
          // Angles are compared as exact doubles, so near-equal values pass.
          foreach (double _angle in _cmykAngles)
          {
            if (_angle == iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[i].NominalScreenAngle)
            {
              _found_start_angle_in_list = true;
              break;
            }
          }
          if (_found_start_angle_in_list)
          {
            // The error text and Info rank come from the error constructor; nothing is overridden
            // here.
            _error = new WorkflowScreenInfoError<IWorkflowElement>(iWorkflow);
            iValidationResult.errors.Add(_error);

            // Only the first repeated angle is reported, so at most one error is added per call.
            break; // in case we find an error, we stop the search
          }
          _cmykAngles.Add(iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[i].NominalScreenAngle);
        }
      }

      return QuarorioResultFactory.GetSuccess();
    }
    
  }
}
