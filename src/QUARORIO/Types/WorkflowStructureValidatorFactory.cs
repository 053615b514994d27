using BasicTools.Logging;
using QUARORIO;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Validator;
using System;
using System.Collections.Generic;
using QUARORIO.CacheStructure.Validator;

namespace QUARORIO.Types
{
    /// <summary>
    /// A class which create all the instance of the validator classes for all different update groups
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [Log("Workflow")]
    internal class WorkflowStructureValidatorFactory : global::BasicTools.TraceBase<WorkflowStructureValidatorFactory>, IValidatorFactory<IWorkflowElement>
    {
        #region Attributes
        /// <summary>
        /// Passed into nearly every validator; a null system is not checked here.
        /// </summary>
        private ICPSystem _cpSystem;
        #endregion

        #region Constructor
#pragma warning disable CS1570 // XML comment has badly formed XML
        /// <summary>
        /// create an instance of the WorkflowStructureValidatorFactory class
        /// </summary>
#pragma warning restore CS1570 // XML comment has badly formed XML
        public WorkflowStructureValidatorFactory(ICPSystem cpSystem)
            : base()
        {
            _cpSystem = cpSystem;

        }
        #endregion

        #region IValidatorFactory Members

        /// <summary>
        /// create an instance of the validator for the defined group
        /// </summary>
        public IValidator<IWorkflowElement> GetValidator(IWorkflowElement additionalItem, UpdateGroup group)
        {
            // Stays null for groups that need no validator, so callers must allow a null result.
            IValidator<IWorkflowElement> ret = null;

            switch (group)
            {
                case UpdateGroup.INVALIDATE:
                    {
                        // Only this validator and the rip and color process ones receive the
                        // modified item.
                        ret = new InvalidateValidator(additionalItem,_cpSystem);
                        break;
                    }
                case UpdateGroup.HF_INPUT_PROFILE:
                case UpdateGroup.HF_LINKED_PROFILE:
                case UpdateGroup.Hotfolder_Common:
                case UpdateGroup.Hotfolder_Input:
                    {
                        ret = new HFInputValidator(_cpSystem);
                        break;
                    }
                //No validation required for filter steps
                case UpdateGroup.HF_FILTER_PARAMETER:
                // No validation done for DiaSource settings as source profile name can be anything
                // and for ICC source the parameter will always derived from the template
                case UpdateGroup.HF_DIASOURCE_SETTINGS:
                    // Leaves ret null on purpose; GetValidators then adds nothing for these
                    // groups.
                    break;
                case UpdateGroup.HF_CLEANUP_PARAMETERS:
                    {
                        ret = new HFCleanupValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_OUTPUT_PROFILE:
                    {
                        // Needs no system reference, unlike most validators here.
                        ret = new WorkflowLayoutValidator();
                        break;
                    }
                case UpdateGroup.WF_SCREENINFO_OBJECT:
                    {
                        ret = new WorkflowScreenInfoValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_SEPARATION:
                    {
                        ret = new WorkflowSeparationValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_INPUT_PROFILE:
                case UpdateGroup.WF_INPUTPROFILE_FILTERSTEPS:
                case UpdateGroup.Workflow_Common:
                case UpdateGroup.Workflow_Input:
                    {
                        ret = new WorkflowInputValidator(_cpSystem);
                        break;
                    }
              
                case UpdateGroup.CP_PRINTING_DEVICES:
                case UpdateGroup.CP_PRINTING_CONDITIONS:
                    {
                        ret = new WorkflowPrinterValidator(_cpSystem);
                        break;
                    }              
                case UpdateGroup.WF_PRINT_RESOLUTION:
                    {
                        ret = new WorkflowRipValidator(_cpSystem, additionalItem);
                        break;
                    }
                case UpdateGroup.WF_COLOR_PROCCESS:
                    {
                        ret = new WorkflowColorProcessValidator(_cpSystem, additionalItem);
                        break;
                    }
                case UpdateGroup.WF_INTERMEDIATE_PROFILE:
                    {
                        ret = new WorkflowFilterValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_CLEANUP_PARAMETERS:
                    {
                        ret = new WorkflowCleanupValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.ADDITIONAL_BACKGROUND_SETTINGS:
                    {
                        // Built through a factory from parts of the system rather than the whole
                        // system object.
                        ret = WorkflowBackgroundChannelValidator.Create(_cpSystem.SystemDB.DBCommon, _cpSystem.ProductInfo, _cpSystem.SystemPools.PrinterTypePool, _cpSystem.SystemPools.PrinterPool);
                        break;
                    }
                case UpdateGroup.WF_STRIP:
                    {
                        ret = new WorkflowStripValidator(_cpSystem.WorkflowSystem);
                        break;
                    }
                // Both nesting groups share one validator, which fills results for both the name
                // and the strategy group.
                case UpdateGroup.WF_NESTING_TEMPLATE_NAME:
                case UpdateGroup.WF_NESTING_TEMPLATE_STRATEGY:
                    {
                        ret = new NestingTemplateValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_IMAGE_ADD_ONS:
                    {
                        ret = new WorkflowImageAddOnsValidator(_cpSystem);
                        break;
                    }
                case UpdateGroup.WF_LABEL:
                    {
                        ret = new WorkflowLabelValidator();
                        break;
                    }
                // Unknown groups are traced and return null rather than throwing.
                default:
                    Trace(TraceLevels.Error, "Unknown update group: "+group);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns all validatores needed to to validation for this group
        /// </summary>
        public IList<IValidator<IWorkflowElement>> GetValidators(IWorkflowElement additionalItem, UpdateGroup group)
        {
            // Validators for dependent groups follow the one for the changed group itself, in this
            // order.
            List<IValidator<IWorkflowElement>> validatorList = new List<IValidator<IWorkflowElement>>();

            IValidator<IWorkflowElement> ret = GetValidator(additionalItem, group);
            // Skips groups with no direct validator, such as HF_FILTER_PARAMETER.
            if (ret != null)
            {
                validatorList.Add(ret);
            }
            //Adding extra Validator if the update group is "WF_INPUTPROFILE_FILTERSTEPS"
            //In this case, along with the original validatorclass, the "WF_INTERMEDIATE_PROFILE"
            //validatorclass will also be called, because all of the filtersteps are validated.

            switch (group) 
            {
                case UpdateGroup.WF_INPUTPROFILE_FILTERSTEPS:
                    // Adds the same input validator a second time, since GetValidator already
                    // returned it above.
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_INPUTPROFILE_FILTERSTEPS)); 
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_INTERMEDIATE_PROFILE)); 
                    break;

                //Case to validate the printing conditions, strips, intermediate profile, layout and background
                //which depend on the color process
                case UpdateGroup.WF_COLOR_PROCCESS:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.CP_PRINTING_CONDITIONS));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_STRIP));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_INTERMEDIATE_PROFILE));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_OUTPUT_PROFILE));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.ADDITIONAL_BACKGROUND_SETTINGS));
                    break;

                //Case to validate all the colorprocessvalidators (which depends on intermediate profile) 
                case UpdateGroup.WF_INTERMEDIATE_PROFILE:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_PRINT_RESOLUTION));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_COLOR_PROCCESS));
                    break;

                //Case to validate all the colorprocessvalidators (which depends on printer) 
                case UpdateGroup.CP_PRINTING_DEVICES:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.ADDITIONAL_BACKGROUND_SETTINGS));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_COLOR_PROCCESS));
                    break;
                //Case to validate all the workflow strip validators (which depends on printer and layout) 
                case UpdateGroup.CP_CONTROL_STRIPS_LAYOUTS:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_STRIP));
                    break;
                //Case to validate the printing conditions (which depends on input profile and printer) 
                case UpdateGroup.WF_INPUTPROFILE_PRINTER:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.CP_PRINTING_CONDITIONS));
                    break;
                //Case to validate the strips and colorprocessvalidators (which depends on printingcondition and input profile) 
                case UpdateGroup.CP_PRINTING_CONDITIONS:
                // WF_INPUT_PROFILE_EXCEPT_HF hits the default branch in GetValidator, so only
                // these two validators are returned for it.
                case UpdateGroup.WF_INPUT_PROFILE_EXCEPT_HF:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_STRIP));
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_COLOR_PROCCESS));
                    break;
                //Case to validate all the colorprocessvalidators (which depends on strip) 
                case UpdateGroup.WF_STRIP:
                    validatorList.Add(GetValidator(additionalItem, UpdateGroup.WF_COLOR_PROCCESS));
                    break;
                // No additional validators for these groups
                case UpdateGroup.NONE:
                case UpdateGroup.Hotfolder_Common:
                case UpdateGroup.Hotfolder_Input:
                case UpdateGroup.Workflow_Common:
                case UpdateGroup.Workflow_Input:
                case UpdateGroup.HF_INPUT_PROFILE:
                case UpdateGroup.HF_LINKED_PROFILE:
                case UpdateGroup.HF_FILTER_PARAMETER:
                case UpdateGroup.HF_CLEANUP_PARAMETERS:
                case UpdateGroup.WF_INPUT_PROFILE:
                case UpdateGroup.WF_OUTPUT_PROFILE:
                case UpdateGroup.WF_SCREENINFO_OBJECT:
                case UpdateGroup.WF_SEPARATION:
                case UpdateGroup.WF_PRINT_RESOLUTION:
                case UpdateGroup.HF_DIASOURCE_SETTINGS:
                case UpdateGroup.WF_CLEANUP_PARAMETERS:
                case UpdateGroup.WF_NESTING_TEMPLATE_NAME:
                case UpdateGroup.WF_NESTING_TEMPLATE_STRATEGY:
                case UpdateGroup.HF_CROP_SETTINGS:
                case UpdateGroup.HF_SHIFT_SETTINGS:
                case UpdateGroup.WF_OUTPUT_PROFILE_EXCEPT_WF:
                case UpdateGroup.COLOR_PROCESS_VALIDATION:
                    break;
                // Unknown groups are traced, and the list may already hold the direct validator.
                default:
                    Trace(TraceLevels.Error, "Unknown update group: " + group);
                    break;
            }

            return validatorList;
        }

        /// <summary>
        /// create an instance of the CompleteValidator class which will check all the model relationship
        /// </summary>
        public IValidator<IWorkflowElement> GetValidator(IWorkflowElement workflowElement)
        {
            // Checks all model relationships of the element rather than one update group.
            return new QUARORIO.Workflow.Validator.CompleteValidator(workflowElement, _cpSystem);
        }

        /// <summary>
        /// Returns a list of validators based on update group which should be validated periodically (without any user interaction)
        /// </summary>
        public List<IValidator<IWorkflowElement>> GetValidatorsForPeriodicValidation(UpdateGroup updateGroup)
        {
            List<IValidator<IWorkflowElement>> validatorList = new List<IValidator<IWorkflowElement>>();

            // Hotfolder input profiles are checked alone; none of the workflow validators below
            // run for them.
            if (updateGroup == UpdateGroup.HF_INPUT_PROFILE)
            {
                validatorList.Add(new HFInputValidator(_cpSystem));
                return validatorList;
            }

            IValidator<IWorkflowElement> ret = new WorkflowPrinterValidator(_cpSystem);
            if (ret != null)
            {
                validatorList.Add(ret);
            }

            // Built from the workflow pools, unlike the change-driven constructor that takes the
            // system and the item.
            ret = new WorkflowColorProcessValidator(_cpSystem.WorkflowSystem.WorkflowPools.PrinterPool,
                                                    _cpSystem.WorkflowSystem.WorkflowPools.StdPool,
                                                    _cpSystem.WorkflowSystem.WorkflowPools.CaliContainers);
            if (ret != null)
            {
                validatorList.Add(ret);
            }

            ret = new WorkflowStripValidator(_cpSystem.WorkflowSystem);
            if (ret != null)
            {
                validatorList.Add(ret);
            }

            return validatorList;
        }

        /// <summary>
        /// returns the unique id for the modeified item 
        /// </summary>
        public Guid GetUniqueID(IWorkflowElement item)
        {
            // A null item maps to Guid.Empty instead of throwing.
            if (item == null)
                return Guid.Empty;

            return item.ID;
        }
        #endregion
    }
}
