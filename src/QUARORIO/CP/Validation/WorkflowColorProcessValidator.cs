using System;
using System.Collections.Generic;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Checks the colour process settings of a workflow against the pools: every printer in use
    /// must still exist, its colour process must name a standard detail the standard pool knows,
    /// and its calibration set must be available on that printer. Any failure adds one
    /// WorkflowColorProcessError for the workflow.
    /// </summary>
    internal sealed class WorkflowColorProcessValidator : IValidator<IWorkflowElement>
    {
        private readonly ICPSystem _cpSystem;
        private readonly IWorkflowElement _wfElement;
        private readonly IPrinterPool _printerPool;
        private readonly IStandardPool _stdPool;

        /// <summary>
        /// Validator for a change of the given element; the pools are taken from the system when
        /// the validation runs.
        /// </summary>
        public WorkflowColorProcessValidator(ICPSystem cpSystem, IWorkflowElement wfElement)
        {
            _cpSystem = cpSystem;
            _wfElement = wfElement;
        }

        /// <summary>
        /// Validator for the periodic validation, working on the given pools.
        /// </summary>
        public WorkflowColorProcessValidator(IPrinterPool printerPool, IStandardPool stdPool, ICaliContainerPool caliContainers)
        {
            _printerPool = printerPool;
            _stdPool = stdPool;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.Workflow; }
        }

        private IPrinterPool PrinterPool
        {
            get { return _printerPool ?? _cpSystem.WorkflowSystem.WorkflowPools.PrinterPool; }
        }

        private IStandardPool StdPool
        {
            get { return _stdPool ?? _cpSystem.WorkflowSystem.WorkflowPools.StdPool; }
        }

        public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
        {
            // a filter template that triggered the change is validated through its workflow
            IWorkflow workflow = (iWorkflowElement as IWorkflow) ?? (_wfElement as IWorkflow);
            if (workflow == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IValidatorResult<IWorkflowElement> validationResult = new ValidationResult<IWorkflowElement>(workflow, UpdateGroup.WF_COLOR_PROCCESS);
            iValidationResults.Add(validationResult);

            try
            {
                if (!AreColorProcessSettingsValid(workflow))
                {
                    validationResult.errors.Add(new WorkflowColorProcessError<IWorkflowElement>(workflow));
                }
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private bool AreColorProcessSettingsValid(IWorkflow workflow)
        {
            if (workflow.WFPrinterSettings == null)
                return true;

            foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSetting in workflow.WFPrinterSettings)
            {
                IWFPrinterProperties properties = printerSetting.Value;
                if (properties == null || !properties.InUse)
                    continue;

                if (PrinterPool.GetPrinter(printerSetting.Key) == null)
                    return false;

                if (properties.RelatedColorProcess == null || StdPool.GetStandardDetail(properties.RelatedColorProcess.StandardDetailID) == null)
                    return false;

                if (properties.CalibrationSet != null && !PrinterPool.HasCalibration(properties.CalibrationSet, printerSetting.Key))
                    return false;
            }
            return true;
        }
    }
}
