/*
 * Validates the printer part of a workflow. Validate runs seven checks in a fixed order: printers,
 * standard and color process, spot colors, RIP settings, resolution, paper tint simulation and
 * smart hotfolder rules. Each check adds ranked WorkflowPrinterError entries to one shared
 * validation result. Ordinary findings only add entries; a step stops the chain only by returning
 * a failed IQuarorioResult, as ValidateStandard does when a calibration container is missing.
 * Lookups go through pools cached from the system object in the constructor, and one profile
 * reader is reused for every profile file inspected.
 */
using System;
using System.IO;
using QUARORIO.CP.Printer;
using QUARORIO.CP;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using System.Linq;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Checks the printer in a CaliValidationObject
    /// </summary>
    [Log("Printer")]
    internal sealed class WorkflowPrinterValidator :
        TraceBase<WorkflowPrinterValidator>, IValidator<Types.IWorkflowElement>
    {
        #region Nested type: GroupID

        /// <summary>
        /// Reports WorkflowValidator as this validator's group; the value is fixed and depends on
        /// no state.
        /// </summary>
        public Validatorgroup Group { get { return Validatorgroup.WorkflowValidator; } }

        #endregion

        #region Fields
        const string NO_WF_DEFINED_STR = "No workflow defined";
        const string NO_PRINTER_SETTINGS_FOR_WF_STR = "WorkflowPrinterValidator: No printersettings for workflow";

        const string INCONSISTENT_COLOR_PROCESS_STD_DETAIL_FOR_PROOF_OUTPUT_STR = "Internal Message: inconsistent color process std detail for proof output";  // special message that should not be localized
        const string INCONSISTENT_COLOR_PROCESS_STR = "Internal Message: inconsistent color process ";  // special message that should not be localized
        /// <summary>
        /// Used as the description when GetStandardDetailInfo fails for a printer's proof standard
        /// detail ID.
        /// </summary>
        const string COULD_NOT_GET_STD_INFO_STR = "Internal Message: could not get std info";  // special message that should not be localized
        const string STD_DETAIL_FOR_PRINTER_NOT_RELATED_TO_WORKFLOW_PROOF_STD_STR = "Internal Message: std detail for printer is not related to workflow proof standard";  // special message that should not be localized

        const string STD_NAME_NOT_SYNCED_WITH_PRINTER_STD_DETAIL_ID_STR = "Internal Message: std name is not synced with printer std detail id";  // special message that should not be localized

        const string INCONSISTENT_COLOR_PROCESS_WF_CM_AND_WF_PRINTER_SETTINGS_STR = "Internal Message: inconsistent color process wf/color management and wf printer settings {0}   {1} ";  // {0} Printername {1} property name

        // colorprocess properties
        const string ICC_INPUT_STR = "ICC Input";
        /// <summary>
        /// Each of these labels fills the {1} slot of
        /// INCONSISTENT_COLOR_PROCESS_WF_CM_AND_WF_PRINTER_SETTINGS_STR when IsColorProcessSynced
        /// finds that property differing between a printer's related color process and the
        /// workflow's color process.
        /// </summary>
        const string ICC_IN_USE_STR = "ICC InUse";
        const string ICC_OUT_STR = "ICC Out";
        const string ICC_RENDERING_STR = "ICC Rendering";
        const string ICC_USE_EMBEDDED_STR = "ICC UseEmbedded";
        const string MX_CONTONE_STR = "MX Contone";
        const string MX_DOTPROOF_STR = "MX DotProof";
        const string MX_ICC_CHAR_STR = "MX ICCCharacter";
        const string MX_IN_USE_STR = "Mx.InUse";
        const string MXN_CONTONE_STR = "MXN Contone";
        const string MXN_DOTPROOF_STR = "MXN DotProof";
        const string MXN_ICC_CHAR_STR = "MXN ICCCharacter";
        const string MXN_IN_USE_STR = "Mxn.InUse";
        const string TYPE_OF_PROFILE_STR = "TypeOfProfile";
        const string PROOF_TYPE_STR = "ProofType";
        const string STANDARD_NAME_STR = "StandardName";

        /// <summary>
        /// MIN_RIP_RES is only shown as the lower bound in the resolution message.
        /// ValidatePrinterResolution enforces only MAX_RIP_RES_ANTIALI, and only when antialiasing
        /// is on.
        /// </summary>
        const double MIN_RIP_RES = 1.0;
        const double MAX_RIP_RES_ANTIALI = 2880;

        /// <summary>
        /// Single profile reader shared by every GetProfileInfo call in ValidateStandard. Each call
        /// refills OutParams, so reads of OutParams describe the file passed most recently, whether
        /// that was a calibration file or a printer ICC.
        /// </summary>
        QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo _profileInfo;

        /// <summary>
        /// Pool references are taken once from the system object in the constructor and are used
        /// for all later lookups; the validator does not replace them.
        /// </summary>
        private QUARORIO.CPTypes.System.IPrinterTypePool _printerTypePool;
        private QUARORIO.CPTypes.System.IPrinterPool _printerPool;
        private QUARORIO.CPTypes.System.IStandardPool _standardPool;
        private IProductInfo _productInfo;
        private QUARORIO.CPTypes.System.IPaperPool _paperPool;
        private QUARORIO.CPTypes.System.IHotfolderPool _hotfolderPool;
        private QUARORIO.CPTypes.System.ICaliContainerPool _caliContainerPool;
        private Db.IDbCommon _dbCommon;
        private QUARORIO.CPTypes.System.ISpotColorPool _spotColorPool;
        #endregion Fields

        #region constructor
        /// <summary>
        /// Captures the pools, product info and database access from the system object, then
        /// creates the profile reader through the wrapper factory. A null reader is only traced as
        /// an error, so construction completes either way.
        /// </summary>
        internal WorkflowPrinterValidator(QUARORIO.CPTypes.System.ICPSystem iCpSystem)
        {
            _printerTypePool = iCpSystem.SystemPools.PrinterTypePool;
            _printerPool = iCpSystem.SystemPools.PrinterPool;
            _standardPool = iCpSystem.SystemPools.StdPool;
            _productInfo = iCpSystem.ProductInfo;
            _paperPool = iCpSystem.SystemPools.PaperPool;
            _caliContainerPool = iCpSystem.SystemPools.CaliContainers;
            _hotfolderPool = iCpSystem.SystemPools.HotfolderPool;
            _spotColorPool = iCpSystem.SystemPools.SpotColorPool;
            _dbCommon = iCpSystem.SystemDB.DBCommon;

            _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (_profileInfo == null)
            {
                Trace(TraceLevels.Error, "WorkflowPrinterValidator: Variable _profileInfo is null.");
            }
        }

        #endregion constructor

        #region IValidator<Types.IWorkflow> Members

        /// <summary>
        /// Runs the printer checks against one workflow element. The element must be an IWorkflow;
        /// otherwise a failed result is returned and nothing is added to iValidationResults. Every
        /// finding lands in the one ValidationResult created here. The returned result tells only
        /// whether the chain ran to the end, not whether entries were found.
        /// </summary>
        public IQuarorioResult Validate(Types.IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<Types.IWorkflowElement>> iValidationResults)
        {
            if (iWorkflowElement == null || !(iWorkflowElement is Types.IWorkflow))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            Trace(TraceLevels.Info, "Validate");
            IQuarorioResult lResult = QuarorioResultFactory.GetSuccess();
            // The result object is added to the caller's list before any check runs. Entries
            // recorded by earlier steps therefore stay visible even when a later step returns a
            // failure and the method leaves early.
            IValidatorResult<Types.IWorkflowElement> lValidationResult = new ValidationResult<Types.IWorkflowElement>(iWorkflowElement, UpdateGroup.Workflow);
            iValidationResults.Add(lValidationResult);

            // Value null? (that shouldn't be as workflow should be checked earlier)
            Types.IWorkflow lWorkflow = iWorkflowElement as Types.IWorkflow;
            if (lWorkflow == null)
            {
                QuarorioResultFactory.GetErrorFromException(new ArgumentException(NO_WF_DEFINED_STR));
            }

            // Validate Printers
            lResult = ValidatePrinters(lWorkflow, ref lValidationResult);
            // A failed IQuarorioResult means the step could not continue at all. Ordinary problems
            // are only recorded as entries in lValidationResult, and the step still returns
            // success for them.
            if (!lResult.Succeeded) // If ValidatePrinters failed fatally
            {
                return lResult;
            }

            // Validate standard
            lResult = ValidateStandard(lWorkflow, ref lValidationResult);
            // ValidateStandard can fail fatally when a non-custom calibration container is
            // missing. In that case the spot color, RIP, resolution, paper tint and hotfolder
            // checks below are skipped for this workflow.
            if (!lResult.Succeeded) // If ValidateStandard failed fatally
            {
                return lResult;
            }

            // Validate other things
            lResult = ValidateSpotColor(lWorkflow, ref lValidationResult);
            if (!lResult.Succeeded) // If ValidateSpotColor failed fatally
            {
                return lResult;
            }

            // The remaining steps return failure only for a null workflow, which the type check at
            // the top already rules out. They therefore run to the end and only add entries.
            lResult = ValidatePrinterRipSettings(lWorkflow, ref lValidationResult);
            if (!lResult.Succeeded) // ValidatePrinterRipSettings()  failed fatally
            {
                return lResult;
            }

            lResult = ValidatePrinterResolution(lWorkflow, ref lValidationResult);
            if (!lResult.Succeeded) // ValidatePrinterResolution()  failed fatally
            {
                return lResult;
            }

            lResult = ValidatePaperTintSimulation(lWorkflow, ref lValidationResult);
            if (!lResult.Succeeded) // ValidatePaperTintSimulation()  failed fatally
            {
                return lResult;
            }


            // ValidateSmartHFRule reads workflow.Hotfolder without its own null test and relies on
            // Validate having passed it a non-null workflow.
            lResult = ValidateSmartHFRule(lWorkflow, ref lValidationResult);
            if (!lResult.Succeeded) // ValidateSmartHFRule()  failed fatally
            {
                return lResult;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region validate Standard, ColorProcess
        /// <summary>
        /// Checks that each in-use printer's proof standard detail, related color process and
        /// calibration agree with the workflow's color management settings and with the installed
        /// standards. Problems are recorded as error, warning or info entries. Apart from a null
        /// workflow, the only failed result comes from a missing calibration container, which ends
        /// the method at once without checking the remaining printers.
        /// </summary>
        private IQuarorioResult ValidateStandard(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            // Check if any printer is used...
            if (iWorkflow.WFPrinterSettings == null || iWorkflow.WFPrinterSettings.Count <= 0)
            {
                // No printer settings means there is nothing to compare, so the step succeeds
                // without entries.
                return QuarorioResultFactory.GetSuccess();
            }

            // Check for 'none color process standard' + 'standard detail ID' missmatch
            WorkflowPrinterError<Types.IWorkflowElement> lError = null;
            // Before the per-printer loop, a non-empty StandardDetailID on the workflow's own
            // color process adds this internal error once, however many printers are in use.
            if (iWorkflow.ColorManagementSettings.ColorProcess.StandardDetailID != Guid.Empty)
            {
                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                lError.Rank = MsgRank.Error;
                lError.GroupID = UpdateGroup.Workflow;
                lError.Description = INCONSISTENT_COLOR_PROCESS_STD_DETAIL_FOR_PROOF_OUTPUT_STR;
                iValidationResult.errors.Add(lError);
            }

            // Each in-use printer is checked independently, and entries for all printers go into
            // the same result. lError is only scratch for whichever entry is being built.
            foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
            {
                if (lPrinterProperties.Value.InUse)
                {
                    Guid lPrinterID = lPrinterProperties.Key;
                    // The printer name is looked up once per printer and is used only in message
                    // texts.
                    string lPrinterName = _printerPool.GetPrinterName(lPrinterID);

                    // The printer's proof standard detail must equal the detail ID of its related
                    // color process; a difference adds an internal inconsistency error.
                    if (lPrinterProperties.Value.ProofStandardDetailID !=
                        lPrinterProperties.Value.RelatedColorProcess.StandardDetailID)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        // Internal Error
                        lError.Description = string.Format(INCONSISTENT_COLOR_PROCESS_STR, Localized.Resources.Properties.Resources.ErrMsg_NoCaliDefined, lPrinterName);
                        iValidationResult.errors.Add(lError);
                    }

                    Guid stdId = Guid.Empty;
                    string colorprocessStdDetailName = string.Empty;
                    int stdVersion = -1;
                    string stdDetailStandardName = string.Empty;
                    // The lookup resolves the printer's proof standard detail to its owning
                    // standard ID and detail name. A failed lookup records an internal error.
                    // Otherwise the owning standard must be the workflow's proof standard.
                    // Example: the detail belongs to standard A while the workflow proofs against
                    // standard B, so the not-related error is added.
                    if (!_standardPool.GetStandardDetailInfo(lPrinterProperties.Value.ProofStandardDetailID, out stdId, out colorprocessStdDetailName, out stdVersion, out stdDetailStandardName).Succeeded)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(COULD_NOT_GET_STD_INFO_STR);                                     // Internal Error
                        iValidationResult.errors.Add(lError);
                    }
                    else if (iWorkflow.ColorManagementSettings.ProofStandardID != stdId)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(STD_DETAIL_FOR_PRINTER_NOT_RELATED_TO_WORKFLOW_PROOF_STD_STR, lPrinterName); // Internal Error
                        iValidationResult.errors.Add(lError);
                    }

                    // The detail name found above must match the workflow color process's
                    // StandardName only when the workflow color process references a standard
                    // detail. With an empty workflow detail ID, the names are not compared.
                    if (iWorkflow.ColorManagementSettings.ColorProcess.StandardDetailID != Guid.Empty && colorprocessStdDetailName != iWorkflow.ColorManagementSettings.ColorProcess.StandardName)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(STD_NAME_NOT_SYNCED_WITH_PRINTER_STD_DETAIL_ID_STR, lPrinterName); // Internal Error
                        iValidationResult.errors.Add(lError);
                    }

                    // Check color process

                    // Check if some colorprocess profiles are deleted
                    if (lPrinterProperties.Value.ProofStandardDetailID !=
                        lPrinterProperties.Value.RelatedColorProcess.StandardDetailID)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(INCONSISTENT_COLOR_PROCESS_STR, Localized.Resources.Properties.Resources.ErrMsg_NoCaliDefined, lPrinterName); // Internal Error
                        iValidationResult.errors.Add(lError);
                    }

                    if (lPrinterProperties.Value.ProofStandardDetailID !=
                        lPrinterProperties.Value.RelatedColorProcess.StandardDetailID)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(INCONSISTENT_COLOR_PROCESS_STR, Localized.Resources.Properties.Resources.ErrMsg_NoCaliDefined, lPrinterName);// Internal Error
                        iValidationResult.errors.Add(lError);
                    }

                    // Compares the printer's related color process with the workflow's color
                    // process property by property. Each differing property adds its own internal
                    // error entry inside the helper, and the outcome here is only traced.
                    if (!IsColorProcessSynced(iWorkflow, iValidationResult, ref lError, lPrinterProperties, lPrinterName))
                    {
                        Trace(TraceLevels.Error, "ValidateStandard: IsColorProcessSynced() failed.");
                    }

                    // Check if CustomCalibration is in use
                    if (iWorkflow.ColorManagementSettings.ProofStandardID != Guid.Empty &&
                        lPrinterProperties.Value.CalibrationSet.IsCustom)
                    {
                        // A custom calibration on a printer while the workflow proofs against a
                        // standard is allowed, but it is flagged as a warning.
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Warning;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_CustomCalibration, lPrinterName);
                        iValidationResult.errors.Add(lError);
                    }

                    // Standard-based checks run only when the related color process points at a
                    // standard detail. The info lookup is repeated for that detail, which may
                    // differ from the proof detail, to find the owning standard.
                    if (Guid.Empty != lPrinterProperties.Value.RelatedColorProcess.StandardDetailID)
                    {
                        stdId = Guid.Empty;
                        colorprocessStdDetailName = string.Empty;
                        stdVersion = -1;
                        stdDetailStandardName = string.Empty;
                        _standardPool.GetStandardDetailInfo(lPrinterProperties.Value.RelatedColorProcess.StandardDetailID,
                                                   out stdId, out colorprocessStdDetailName, out stdVersion, out stdDetailStandardName);
                        // GetStandard receives the standard ID found by the lookup just above. A
                        // null standard skips the out-of-sync, container and dot-proof checks for
                        // this printer.
                        Standard.Standard lStandard = _standardPool.GetStandard(stdId);

                        if (lStandard != null)
                        {
                            StandardDetail lStandardDetail = lStandard.GetDetail(lPrinterProperties.Value.RelatedColorProcess.StandardDetailID);

                            // An out-of-sync detail is only informational. The entry asks the user
                            // to activate that standard version and carries the Info rank, not
                            // Error.
                            if (lStandardDetail.ActivationStatus == ActivationStatus.OutOfSync)
                            {
                                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                lError.Rank = MsgRank.Info;
                                lError.GroupID = UpdateGroup.Workflow;
                                lError.Description = Localized.Resources.Properties.Resources.Dialogs_Workflow_InfoMsg_ActivateStandardFormat(lStandard.Name, lStandardDetail.Version, lPrinterName);
                                iValidationResult.errors.Add(lError);
                            }

                            // The detail from standard, which you are saved in the profile is not longer exists
                            if (!lStandardDetail.CaliContainerIDs.Contains(lPrinterProperties.Value.CalibrationSet.CaliContainerID))
                            {
                                // The calibration container chosen for the printer must be one of
                                // the containers listed by the standard detail; otherwise the
                                // calibration does not match the chosen detail.
                                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                lError.Rank = MsgRank.Error;
                                lError.GroupID = UpdateGroup.Workflow;
                                lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_NoValidCaliAccordingToChoosenStandardDetail, lPrinterName);
                                iValidationResult.errors.Add(lError);
                            }

                            if (lPrinterProperties.Value.InUse)
                            {
                                // When the workflow uses an Mx profile with ProofType 0, the
                                // profile that the standard detail itself uses must provide a
                                // dot-proof profile. A used profile that is not an IMX is not
                                // checked. The MXN block below applies the same rule to IMXN.
                                if (iWorkflow.ColorManagementSettings.ColorProcess.TypeOfProfile == ProfileType.MxProfile &&
                                    iWorkflow.ColorManagementSettings.ColorProcess.ProofType == 0)
                                {
                                    // A fresh ColorProcessStandard is filled from the standard
                                    // pool for the detail ID, so its UsedProfile reflects the
                                    // standard rather than the workflow's own color settings.
                                    ColorProcessStandard lColorProcessStandard = new ColorProcessStandard();
                                    lColorProcessStandard.SetFromStandardDetail(_standardPool, lStandardDetail.ID);
                                    IMX lMXProfile = lColorProcessStandard.UsedProfile as IMX;
                                    if (lMXProfile != null && string.IsNullOrEmpty(lMXProfile.DotProofProfile))
                                    {
                                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                        lError.Rank = MsgRank.Error;
                                        lError.GroupID = UpdateGroup.Workflow;
                                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_DotProofNotSupportedFromStandardPrinter, lPrinterName);
                                        iValidationResult.errors.Add(lError);
                                    }
                                }
                                if (iWorkflow.ColorManagementSettings.ColorProcess.TypeOfProfile == ProfileType.MxnProfile &&
                                    iWorkflow.ColorManagementSettings.ColorProcess.ProofType == 0)
                                {
                                    ColorProcessStandard lColorProcessStandard = new ColorProcessStandard();
                                    lColorProcessStandard.SetFromStandardDetail(_standardPool, lStandardDetail.ID);
                                    IMXN lMXNProfile = lColorProcessStandard.UsedProfile as IMXN;
                                    if (lMXNProfile != null && string.IsNullOrEmpty(lMXNProfile.DotProofProfile))
                                    {
                                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                        lError.Rank = MsgRank.Error;
                                        lError.GroupID = UpdateGroup.Workflow;
                                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_DotProofNotSupportedFromStandardPrinter, lPrinterName);
                                        iValidationResult.errors.Add(lError);
                                    }
                                }
                            }
                        }
                    }

                    // Check Custom Calibration
                    if (!lPrinterProperties.Value.CalibrationSet.IsCustom)
                    {
                        // check if calibration container from standard detail still exists in install state
                        // check if print mode from standard detail still exists

                        CP.CaliContainers.CaliContainer lCaliContainer = _caliContainerPool.Get(lPrinterProperties.Value.CalibrationSet.CaliContainerID);

                        // Without a container for the stored ID, the method records an error
                        // naming the proof standard detail and returns a failed result. Validate
                        // then stops, so later printers and all later steps go unchecked.
                        if (lCaliContainer == null)
                        {
                            // Old standard used in editor -> CaliContainerName instead of ID.
                            // When the file System was changed and a CaliContainerName occured multiple times the stored
                            // Name in the editor may have the wrong ID which implies this error.

                            Trace(TraceLevels.Error, "ValidateStandard: More than one cali container, check if right one is choosen for activation check");
                            // The proof standard detail lookup here serves only to get the detail
                            // name for the error message.
                            int stdDetailVersion = 0;
                            Guid detailStdId = Guid.Empty;
                            string detailStandardName = "", stdDetailName = String.Empty;
                            _standardPool.GetStandardDetailInfo(lPrinterProperties.Value.ProofStandardDetailID, out detailStdId, out stdDetailName,
                                                       out stdDetailVersion, out detailStandardName);

                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = Localized.Resources.Properties.Resources.ErrMsg_WorkflowValidatorUnassignCaliSetsFormat(stdDetailName, lPrinterName);
                            iValidationResult.errors.Add(lError);

                            return QuarorioResultFactory.GetErrorFromException(new InvalidDataException(lError.Description));
                        }

                        // Cali container validation
                        if (lCaliContainer.ActivationStatus != ActivationStatus.CanBeActivated &&
                            lCaliContainer.ActivationStatus != ActivationStatus.NotActivateable)
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_ActivateCali, lCaliContainer.Name, Localized.Resources.Properties.Resources.Printer, lPrinterName);
                            iValidationResult.errors.Add(lError);
                        }

                        // The calibration set's binding ID must be one of the container's
                        // bindings, which the message calls the print mode.
                        if (!lCaliContainer.ContainsBinding(lPrinterProperties.Value.CalibrationSet.CaliContainerBindingID))
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format("Internal Debug Message: Missing Print Mode for Caliset: {0} or Printer {1}", lCaliContainer.Name, lPrinterName);
                            iValidationResult.errors.Add(lError);
                        }
                        // The calibration file path is checked only for containers that can be
                        // activated. An empty path is accepted, and a non-empty path to a missing
                        // file is reported as info, not as an error.
                        if (lCaliContainer.ActivationStatus == ActivationStatus.CanBeActivated)
                        {
                            if (!string.IsNullOrEmpty(lPrinterProperties.Value.CalibrationSet.Calibration) && !System.IO.File.Exists(lPrinterProperties.Value.CalibrationSet.Calibration))
                            {
                                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                lError.Rank = MsgRank.Info;
                                lError.GroupID = UpdateGroup.Workflow;
                                lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_CaliNotExist, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                                iValidationResult.errors.Add(lError);
                            }
                        }
                    }
                    else
                    {
                        // This is custom calibration
                        // Check if calibration is valid and if job is internal or received from plugin
                        if (string.IsNullOrEmpty(lPrinterProperties.Value.CalibrationSet.Calibration))
                        {
                            // Calibration is not defined
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            // An empty custom calibration path is the first case of an else-if
                            // chain. Missing file, unreadable profile, invalid profile, no
                            // Mx3/Mx4/MxC extension and invalid calibration follow in that order,
                            // so each printer gets at most one entry from the chain.
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;

                            // Without the Collaborate license, the message asks for a calibration
                            // set in the workflow and the entry's Priority is raised by 10. With
                            // the license, a plain no-calibration message is used.
                            if (!_productInfo.IsLicenseAvailable(Licenses.Collaborate))
                            {
                                lError.Description =
                                    String.Format(
                                        Localized.Resources.Properties.Resources.ErrorMsg_NoCalibrationSetWF,
                                        lPrinterName);
                                lError.Priority += 10;
                            }
                            else
                            {
                                lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_NoCaliDefined, lPrinterName);
                            }
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!System.IO.File.Exists(lPrinterProperties.Value.CalibrationSet.Calibration))
                        {
                            // Calibration doesn't exist
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_CaliNotExist, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.GetProfileInfo(lPrinterProperties.Value.CalibrationSet.Calibration))
                        {
                            // A false GetProfileInfo means the file could not be read as a
                            // profile. On true, the reader's OutParams describe this calibration
                            // file for the branches that follow.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_NoValidCali, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.OutParams.IsValid)
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_NoValidCali, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.OutParams.MxInfo.IsMx3Ext && !_profileInfo.OutParams.MxInfo.IsMx4Ext && !_profileInfo.OutParams.MxInfo.IsMxCExt)
                        {
                            // A calibration must carry at least one of the Mx3, Mx4 or MxC
                            // extension flags; a file with none of them is rejected with the
                            // no-Mx3 message.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_NoMx3, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.OutParams.MxInfo.IsValidCali)
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Workflow;
                            // The label for the printer's calibration field is formatted first. It
                            // then goes into the invalid-calibration message together with the
                            // file path.
                            string labelString = String.Format(Localized.Resources.Properties.Resources.Workflow_GeneralPrinterSettingsWFCtrl_Cali, lPrinterName);
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_Printer_InValidCalibrationFile, labelString, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }

                        // Stopped if the profile is not Ok
                        if (_profileInfo.OutParams.IsValid)
                        {
                            Guid printerTypeId = _printerPool.GetPrinterTypeID(lPrinterProperties.Key);
                            // The required calibration type comes from the printer's type and the
                            // calibration set. A null result means there is no type requirement,
                            // and the type checks are skipped.
                            var requiredCalitype = PrinterUtil.GetRequiredCalibrationType(_printerTypePool, printerTypeId, lPrinterProperties.Value.CalibrationSet);
                            if (requiredCalitype != null)
                            {
                                CaliType printerCaliType = requiredCalitype.Value;

                                // validate calibration type (MX3, MX4...)
                                if ((_profileInfo.OutParams.MxInfo.IsMx3Ext && CaliType.ctMX3 != printerCaliType) ||
                                    (_profileInfo.OutParams.MxInfo.IsMx4Ext && CaliType.ctMX4 != printerCaliType) ||
                                    (_profileInfo.OutParams.MxInfo.IsMxCExt && CaliType.ctMXC != printerCaliType))
                                {
                                    // The required type's display text comes from
                                    // QUARORIOLabelAttribute on the enum item.
                                    var requiredColParamName = QUARORIOLabelAttribute.GetLabelForEnumItem(printerCaliType);

                                    lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                    lError.Rank = MsgRank.Error;
                                    lError.GroupID = UpdateGroup.Workflow;
                                    lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_WrongCalibrationFile, lPrinterName, requiredColParamName);
                                    iValidationResult.errors.Add(lError);
                                }
                                else if (_profileInfo.OutParams.MxInfo.IsMxCExt && CaliType.ctMXC == printerCaliType)
                                {
                                    // check if profile is matching with printer's color domain
                                    var calisetBinding = PrinterUtil.BuildPrinterCalisetBinding(_printerTypePool, printerTypeId, lPrinterProperties.Value.CalibrationSet);
                                    // For a matching MxC calibration, the ink color domain chosen
                                    // in the printer's current print mode configuration must fit
                                    // the profile's MxC output color space. Otherwise the file's
                                    // inks are reported as unsupported by the printer.
                                    if (!calisetBinding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.FitProfileInkColorDomain(_profileInfo.OutParams.MxInfo.MxcOutColorSpace))
                                    {
                                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                        lError.Rank = MsgRank.Error;
                                        lError.GroupID = UpdateGroup.Workflow;
                                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_WFPrinter_CalibrationFileWithInksNotSupportedByPrinter, lPrinterName);
                                        iValidationResult.errors.Add(lError);
                                    }
                                }
                            }
                        }

                        // Check if ICC PROFILE is must or we use not OEM
                        if (string.IsNullOrEmpty(lPrinterProperties.Value.CalibrationSet.PrinterICC))
                        {
                            // Printer ICC checks for custom calibrations only produce warnings. An
                            // empty path, a missing file, an unreadable profile, an invalid
                            // profile or a profile of type MxProfile each end the chain with one
                            // warning.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_PrinterICCDefined, lPrinterName);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!System.IO.File.Exists(lPrinterProperties.Value.CalibrationSet.PrinterICC))
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_PrinterICCNotExist, lPrinterName, lPrinterProperties.Value.CalibrationSet.PrinterICC);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.GetProfileInfo(lPrinterProperties.Value.CalibrationSet.PrinterICC))
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_NoValidPrinterICC, lPrinterName, lPrinterProperties.Value.CalibrationSet.PrinterICC);
                            iValidationResult.errors.Add(lError);
                        }
                        else if (!_profileInfo.OutParams.IsValid || _profileInfo.OutParams.TypeOfProfile == ProfileType.MxProfile)
                        {
                            // A readable printer ICC must still be valid and must not be an Mx
                            // profile; either condition gives the same warning.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_NoValidPrinterICC, lPrinterName, lPrinterProperties.Value.CalibrationSet.PrinterICC);
                            iValidationResult.errors.Add(lError);
                        }

                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }


        #endregion

        #region validateColorProcess
        /// <summary>
        /// Compares the printer's related color process with the workflow's color management color
        /// process. The ICC, MX and MXN profile fields and the profile type are compared only when
        /// the workflow has no proof standard. The proof type is always compared, and the standard
        /// name only when either side references a standard detail. Each difference adds one
        /// internal error through ColorProcessInvalidator.
        /// </summary>
        private static bool IsColorProcessSynced(Types.IWorkflow iWorkflow, IValidatorResult<Types.IWorkflowElement> iValidationResult,
                                          ref WorkflowPrinterError<Types.IWorkflowElement> lError,
                                          KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties, string printerName)
        {
            bool hasErrors = false;

            // Enumerable.First throws when no profile of the requested type exists, so both color
            // processes are expected to contain an Mx, an Mxn and an ICC profile. The as-casts
            // give null if the found profile does not implement the interface.
            IMX lMX = lPrinterProperties.Value.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            IMX lMXWFCM = iWorkflow.ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;

            IMXN lMXN = lPrinterProperties.Value.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
            IMXN lMXNWFCM = iWorkflow.ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

            IICC lICC = lPrinterProperties.Value.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IICC lICCWFCM = iWorkflow.ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;

            // Example: with an empty ProofStandardID and a printer ICC rendering intent that
            // differs from the workflow's, one entry labelled ICC Rendering is added. The same
            // difference under a set proof standard adds nothing.
            if (Guid.Empty == iWorkflow.ColorManagementSettings.ProofStandardID)
            {
                if (lICC.InputProfile != lICCWFCM.InputProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, ICC_INPUT_STR);
                }
                if (lICC.InUse != lICCWFCM.InUse)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, ICC_IN_USE_STR);
                }
                if (lICC.OutputProfile != lICCWFCM.OutputProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, ICC_OUT_STR);
                }
                if (lICC.RenderingIntent != lICCWFCM.RenderingIntent)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, ICC_RENDERING_STR);
                }
                if (lICC.UseEmbeddedICC != lICCWFCM.UseEmbeddedICC)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, ICC_USE_EMBEDDED_STR);
                }
                if (lMX.ContoneProfile != lMXWFCM.ContoneProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MX_CONTONE_STR);
                }
                if (lMX.DotProofProfile != lMXWFCM.DotProofProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MX_DOTPROOF_STR);
                }
                if (lMX.ICCCharacterizationProfile != lMXWFCM.ICCCharacterizationProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MX_ICC_CHAR_STR);
                }
                if (lMX.InUse != lMXWFCM.InUse)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MX_IN_USE_STR);
                }
                if (lMXN.ContoneProfile != lMXNWFCM.ContoneProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MXN_CONTONE_STR);
                }
                if (lMXN.DotProofProfile != lMXNWFCM.DotProofProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MXN_DOTPROOF_STR);
                }
                if (lMXN.ICCCharacterizationProfile != lMXNWFCM.ICCCharacterizationProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MXN_ICC_CHAR_STR);
                }
                if (lMXN.InUse != lMXNWFCM.InUse)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, MXN_IN_USE_STR);
                }
                if (lPrinterProperties.Value.RelatedColorProcess.TypeOfProfile != iWorkflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, TYPE_OF_PROFILE_STR);
                }
            }
            if (lPrinterProperties.Value.RelatedColorProcess.ProofType != iWorkflow.ColorManagementSettings.ColorProcess.ProofType)
            {
                hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, PROOF_TYPE_STR);
            }
            // Example: the printer side detail ID is empty, the workflow side is set and the names
            // differ. The name check still runs, because either side being set is enough.
            if (lPrinterProperties.Value.RelatedColorProcess.StandardDetailID !=
                Guid.Empty ||
                iWorkflow.ColorManagementSettings.ColorProcess.StandardDetailID !=
                Guid.Empty)
            // Is using/defining Loket (G7/HCS) simulation
            {
                if (lPrinterProperties.Value.RelatedColorProcess.StandardName != iWorkflow.ColorManagementSettings.ColorProcess.StandardName)
                {
                    hasErrors = ColorProcessInvalidator(iWorkflow, iValidationResult, out lError, printerName, STANDARD_NAME_STR);
                }
            }

            if (hasErrors)
                return false;
            else
                return true;
        }


        /// <summary>
        /// Builds one error-rank entry whose description names the printer and the differing
        /// property, then adds it to the result. The entry is handed back through lError, so the
        /// caller's variable refers to the newest entry.
        /// </summary>
        private static bool ColorProcessInvalidator(Types.IWorkflow iWorkflow, IValidatorResult<Types.IWorkflowElement> iValidationResult,
                                            out WorkflowPrinterError<Types.IWorkflowElement> lError, string printerName,
                                            string propName)
        {
            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
            lError.Rank = MsgRank.Error;
            lError.GroupID = UpdateGroup.Workflow;
            lError.Description = string.Format(INCONSISTENT_COLOR_PROCESS_WF_CM_AND_WF_PRINTER_SETTINGS_STR,
                printerName, propName);
            iValidationResult.errors.Add(lError);
            return false;
        }

        #endregion
        #region validate PrinterSettings

        /// <summary>
        /// Validates printer settings
        /// </summary>
        /// <param name="iWorkflow"></param>
        /// <param name="iValidationResult"></param>
        private IQuarorioResult ValidatePrinters(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            // Counts in-use printers and notes whether any printer other than an imposition
            // proofer lacks a calibration. It then runs the load-balancing pair check for smart
            // and job ticket hotfolder workflows, the remote-site check, and per-printer media,
            // paper size and advanced settings checks. Every finding is an entry, and the method
            // returns failure only for a null workflow.
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            Trace(TraceLevels.Info, "ValidatePrinters");

            // Validate printersettings for workflow
            WorkflowPrinterError<Types.IWorkflowElement> lError = null;

            // printerInSettingsFound marks that at least one printer is in use. lNoCaliFound
            // collects, across all in-use printers, whether any lacks a calibration, so one
            // warning covers them all.
            bool printerInSettingsFound = false;
            bool lNoCaliFound = false;
            int lActiveWFPrinterProperties = 0;

            if (iWorkflow.WFPrinterSettings != null && iWorkflow.WFPrinterSettings.Count > 0)
            {
                foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
                {
                    if (lPrinterProperties.Value.InUse)
                    {
                        lActiveWFPrinterProperties++;
                        printerInSettingsFound = true;
                        var printer = _printerPool.GetPrinter(lPrinterProperties.Key);
                        // A printer ID the pool does not know is skipped here without an entry;
                        // the second loop below traces it.
                        if (printer != null)
                        {
                            // the imposition proofer is NOT calibrated in the printer pool that's why this check.
                            if (printer.PrinterTypeID != CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
                            {
                                // Check each printer calibration has a calibration
                                if (_printerPool.HasCalibration(lPrinterProperties.Value.CalibrationSet, lPrinterProperties.Key) == false)
                                {
                                    // Only a flag is set here; the single not-calibrated warning
                                    // is added after the loop.
                                    lNoCaliFound = true;
                                }
                            }
                        }
                    }
                }

                // Validation on smart hotfolder workflows - we can have only one output printer defined for this workflow type
                if (IsSmartOrJobTicketHotfolderWorkflow(iWorkflow) && iWorkflow.WFPrinterSettings.Count > 1)
                {
                    // The printer families table is loaded from resources so that printers can be
                    // grouped by type. The check runs only for smart or job ticket hotfolder
                    // workflows with more than one printer entry, and entries not in use count
                    // toward that number.
                    PrinterFamilies lPrinterFamilies = new PrinterFamilies();
                    lPrinterFamilies.InitializePrinterFamiliesStructure(CPTypes.Properties.Resources.PrinterFamilies);

                    List<PrinterBase> installedPrinterList = _printerPool.GetAllInstalledPrinters();
                    // Visits each unordered pair of installed printers once: i stops one before
                    // the end and j starts after i. Example with three printers: the pairs are
                    // (0,1), (0,2) and (1,2). A pair of different families gives the type-mismatch
                    // error, and a pair from one family gets the media check.
                    for (int i = 0; i < installedPrinterList.Count - 1; i++)
                    {
                        PrinterBase printerOne = installedPrinterList[i];
                        for (int j = i + 1; j < installedPrinterList.Count; j++)
                        {
                            PrinterBase printerTwo = installedPrinterList[j];
                            Types.IWFPrinterProperties ppo, ppt;

                            // TryGetValue looks each installed printer up in the workflow settings
                            // by its printer ID. A printer that is installed but not configured,
                            // or configured but not in use, leaves the pair unchecked.
                            if (iWorkflow.WFPrinterSettings.TryGetValue(printerOne.PrinterID, out ppo) && ppo.InUse)
                            {
                                if (iWorkflow.WFPrinterSettings.TryGetValue(printerTwo.PrinterID, out ppt) && ppt.InUse)
                                {
                                    // different printer families
                                    if (lPrinterFamilies.SearchForPrinterFamilyByPrinterTypeId(printerOne.PrinterTypeID) != lPrinterFamilies.SearchForPrinterFamilyByPrinterTypeId(printerTwo.PrinterTypeID))
                                    {
                                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                        lError.Rank = MsgRank.Error;
                                        lError.GroupID = UpdateGroup.Workflow;
                                        lError.Description = Localized.Resources.Properties.Resources.WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_PrinterTypeMismatch;
                                        iValidationResult.errors.Add(lError);
                                    }
                                        // same family, but different Media or print modes
                                    else
                                    {
                                        // Both container lookups filter by the printer's type and
                                        // by the media the workflow chose for that printer; the
                                        // two remaining arguments are passed as null.
                                        List<CP.CaliContainers.CaliContainer> calisetsForPrinterOne = _caliContainerPool.GetCaliContainers(printerOne.PrinterTypeID, ppo.MediaID, null, null);
                                        List<CP.CaliContainers.CaliContainer> calisetsForPrinterTwo = _caliContainerPool.GetCaliContainers(printerTwo.PrinterTypeID, ppt.MediaID, null, null);

                                        // Same-family printers pass only if at least one
                                        // calibration container for printer one also appears in
                                        // printer two's list, compared with List.Contains.
                                        // Example: lists {A, B} and {C} share nothing, so the
                                        // media mismatch error is added.
                                        if (!calisetsForPrinterOne.Any(calisetsForPrinterTwo.Contains))
                                        {
                                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                            lError.Rank = MsgRank.Error;
                                            lError.GroupID = UpdateGroup.Workflow;
                                            lError.Description = Localized.Resources.Properties.Resources.WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_MediaTypeMismatch;
                                            iValidationResult.errors.Add(lError);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Exporting the job for remote proofing needs a remote site. An empty RemoteSiteId
            // adds an error whether or not any printers are set.
            if (iWorkflow.ExportJobForRemoteProofing == true && iWorkflow.RemoteSiteId == Guid.Empty)
            {
                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                lError.Rank = MsgRank.Error;
                lError.GroupID = UpdateGroup.Workflow;
                lError.Description = Localized.Resources.Properties.Resources.RemoteSiteSendToDlg_WarningInfo_NoRemoteSiteDefinedWarning;
                iValidationResult.errors.Add(lError);
            }

            // With no printer in use, the method records an error and returns success at once.
            // This skips the not-calibrated warning and the per-printer checks below.
            if (!printerInSettingsFound)
            {
                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                lError.Rank = MsgRank.Error;
                lError.GroupID = UpdateGroup.Workflow;
                lError.Description = Localized.Resources.Properties.Resources.ErrMsg_NoPrinters;
                iValidationResult.errors.Add(lError);
                return QuarorioResultFactory.GetSuccess();
            }
            else if (lNoCaliFound)
            {
                lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                lError.Rank = MsgRank.Warning;
                lError.GroupID = UpdateGroup.Workflow;
                lError.Description = Localized.Resources.Properties.Resources.ErrMsg_NotCalibrated;
                iValidationResult.errors.Add(lError);
            }


            // This second pass checks each in-use printer against the installed printer: the
            // loaded media, a known paper size, and whether the printer type's job settings accept
            // the calibration set's stored XML.
            foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
            {
                if (lPrinterProperties.Value.InUse)
                {
                    var printer = _printerPool.GetPrinter(lPrinterProperties.Key);
                    if (printer == null)
                    {
                        Trace(TraceLevels.Error, "ValidatePrinters: GetPrinter() failed.");
                    }
                    else
                    {
                        // Media is printer-depended. Every workflow could have different media
                        // Validate if the media is the ame as the printers media
                        if (printer.Media.PaperType != lPrinterProperties.Value.MediaID)
                        {
                            // A media difference is only a warning. The message names the media
                            // currently loaded in the printer.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = Localized.Resources.Properties.Resources.ErrMsg_OtherMediaInPrinterFormat(printer.Media.GetPaperTypeName(), printer.PrinterName);
                            iValidationResult.errors.Add(lError);
                        }

                        // A paper size the paper pool cannot resolve is an error filed under the
                        // Environment group rather than Workflow.
                        if (_paperPool.GetPaperSizeSettings(lPrinterProperties.Value.PaperSize) == null)
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Error;
                            lError.GroupID = UpdateGroup.Environment;
                            lError.Description = Localized.Resources.Properties.Resources.ErrMsg_NoPaperSizeFormat(printer.PrinterName);
                            iValidationResult.errors.Add(lError);
                        }

                        // Job settings are created fresh from the printer type and then loaded
                        // with the calibration set's paper type, hardware, settings and advanced
                        // XML. A false return from SetXml gives a warning about the advanced
                        // settings.
                        var lPrinterJobSettings = _printerTypePool.CreatePrinterJobSettingsFromType(printer.PrinterTypeID);
                        QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration lCalibrationset = lPrinterProperties.Value.CalibrationSet;
                        if (!lPrinterJobSettings.SetXml(lCalibrationset.PaperTypeID, lCalibrationset.Hardware, lCalibrationset.Settings, lCalibrationset.PrinterAdvanced))
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description =
                                Localized.Resources.Properties.Resources.ErrMsg_PrinterAdvancedSettingsFormat(
                                    printer.PrinterName);
                            iValidationResult.errors.Add(lError);
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion validate

        #region Validate SpotColor
        /// <summary>
        /// Checks the spot color sets of each in-use printer. Custom calibrations only have their
        /// gradation files checked. Other calibrations must have spot set items and must not
        /// activate client spot set types. They must also have at least one active item, and their
        /// gradation files are checked as well.
        /// </summary>
        private IQuarorioResult ValidateSpotColor(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            // Check if any printer is used...
            if (iWorkflow.WFPrinterSettings == null || iWorkflow.WFPrinterSettings.Count <= 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            WorkflowPrinterError<Types.IWorkflowElement> lError = null;
            foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
            {
                if (lPrinterProperties.Value.InUse)
                {
                    Guid lPrinterID = lPrinterProperties.Key;
                    string lPrinterName = _printerPool.GetPrinterName(lPrinterID);

                    // Custom calibrations skip the spot set presence and activation rules; only
                    // their gradation files are verified.
                    if (lPrinterProperties.Value.CalibrationSet.IsCustom)
                    {
                        // If spot set contains SFG it should be valid
                        if (lPrinterProperties.Value.SpotSetItems != null)
                        {
                            foreach (CP.SpotColors.ISpotSetItem lSpotSetItem in lPrinterProperties.Value.SpotSetItems)
                            {
                                if (!string.IsNullOrEmpty(lSpotSetItem.Gradation))
                                {
                                    bool isOk = true;
                                    try
                                    {
                                        // A gradation file is accepted only if its whole text
                                        // contains the marker string assigned here. Any read
                                        // failure, such as a missing file, is traced and counts as
                                        // invalid.
                                        string actEURCustomSpotID = "Akima";   // SFG file should be altered by addition ID to mark it as Act->EURO->Custom

                                        if (!System.IO.File.ReadAllText(lSpotSetItem.Gradation).Contains(actEURCustomSpotID))
                                        {
                                            isOk = false;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Trace(e, "ValidateSpotColor");
                                        isOk = false;
                                    }

                                    if (!isOk)
                                    {
                                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                        lError.Rank = MsgRank.Error;
                                        lError.GroupID = UpdateGroup.Workflow;
                                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_SFGFileInvalid, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                                        iValidationResult.errors.Add(lError);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // If spotset not available - give message
                        if (lPrinterProperties.Value.SpotSetItems == null ||
                            new List<CP.SpotColors.ISpotSetItem>(lPrinterProperties.Value.SpotSetItems).Count == 0)
                        {
                            // Null or empty spot items give a warning only; the items are copied
                            // into a list to take their count.
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_NoSpotSetEnabled, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                            iValidationResult.errors.Add(lError);
                        }
                        else
                        {

                            // if there is any enabled spotset item gives the error

                            List<CP.SpotColors.ISpotSetItem> disabledSpotSetTypeItems = new List<CP.SpotColors.ISpotSetItem>(lPrinterProperties.Value.SpotSetItems).FindAll(i => i.Active && (i.SpotSetType == CPTypes.SpotColors.SpotDbType.CLIENT || i.SpotSetType == CPTypes.SpotColors.SpotDbType.CLIENT_CUSTOM));
                            // disabledSpotSetTypeItems holds the items that are active and of type
                            // CLIENT or CLIENT_CUSTOM. Each such item adds its own error naming
                            // the item. When any exist, the gradation and activity checks for this
                            // printer are skipped.
                            if (disabledSpotSetTypeItems.Count > 0)
                            {
                                foreach (var disabledSpotSetItem in disabledSpotSetTypeItems)
                                {
                                    WorkflowPrinterError<Types.IWorkflowElement> disabledSpotSetItemWarn = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                    disabledSpotSetItemWarn.Rank = MsgRank.Error;
                                    disabledSpotSetItemWarn.Description = string.Format(Localized.Resources.Properties.Resources.ErrorMsg_SpotColorTypeNotSupported, disabledSpotSetItem.Name);
                                    iValidationResult.errors.Add(disabledSpotSetItemWarn);
                                }
                            }
                            else
                            {
                                // The first loop only looks for an active item and stops at the
                                // first one found. The second loop checks every item's gradation
                                // file, whether the item is active or not.
                                bool lAnySpotSetItemActivated = false;

                                foreach (CP.SpotColors.ISpotSetItem lSpotSetItem in lPrinterProperties.Value.SpotSetItems)
                                {
                                    if (lSpotSetItem.Active)
                                    {
                                        lAnySpotSetItemActivated = true;
                                        break;
                                    }
                                }

                                foreach (CP.SpotColors.ISpotSetItem lSpotSetItem in lPrinterProperties.Value.SpotSetItems)
                                {
                                    if (!string.IsNullOrEmpty(lSpotSetItem.Gradation))
                                    {
                                        bool isOk = true;
                                        try
                                        {		// SFG file should be altered by addition ID to mark it as Act->EURO->Custom
                                            string actEURCustomSpotID = "Akima";

                                            if (!System.IO.File.ReadAllText(lSpotSetItem.Gradation).Contains(actEURCustomSpotID))
                                            {
                                                isOk = false;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Trace(e, "ValidateSpotColor");
                                            isOk = false;
                                        }

                                        if (!isOk)
                                        {
                                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                            lError.Rank = MsgRank.Error;
                                            lError.GroupID = UpdateGroup.Workflow;
                                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_SFGFileInvalid, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                                            iValidationResult.errors.Add(lError);
                                        }
                                    }
                                }

                                // activated means that at least one spot item is active ( spots are using same cali file )
                                if (!lAnySpotSetItemActivated)
                                {
                                    // Example: three items, none active and none of a client type.
                                    // There are no client errors and the gradation files are still
                                    // checked, then this warning reports that no spot set is
                                    // enabled.
                                    lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                                    lError.Rank = MsgRank.Warning;
                                    lError.GroupID = UpdateGroup.Workflow;
                                    lError.Description = string.Format(Localized.Resources.Properties.Resources.WrnMsg_NoSpotSetEnabled, lPrinterName, lPrinterProperties.Value.CalibrationSet.Calibration);
                                    iValidationResult.errors.Add(lError);
                                }
                            }
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region validate RIP
        /// <summary>
        /// Checks each in-use printer's RIP settings. A negative resolution warns, and zero passes.
        /// With antialiasing on, the quality must lie in 2..8 inclusive, so 1 or 9 warns while 2 or
        /// 8 passes. Quality is ignored when antialiasing is off.
        /// </summary>
        private IQuarorioResult ValidatePrinterRipSettings(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            // Check if any printer is used...
            if (iWorkflow.WFPrinterSettings == null || iWorkflow.WFPrinterSettings.Count <= 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            WorkflowPrinterError<Types.IWorkflowElement> lError = null;
            foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
            {
                if (lPrinterProperties.Value.InUse)
                {
                    Guid lPrinterID = lPrinterProperties.Key;
                    string lPrinterName = _printerPool.GetPrinterName(lPrinterID);

                    if (lPrinterProperties.Value.Resolution < 0)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Warning;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_InvaldRes, lPrinterName);
                        iValidationResult.errors.Add(lError);
                    }

                    if (lPrinterProperties.Value.UseAntialiasing)
                    {
                        if (lPrinterProperties.Value.AntialiasingQuality < 2 || lPrinterProperties.Value.AntialiasingQuality > 8)
                        {
                            lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                            lError.Rank = MsgRank.Warning;
                            lError.GroupID = UpdateGroup.Workflow;
                            lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_InvalidQuality, lPrinterName);
                            iValidationResult.errors.Add(lError);
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region Validate printer resolution
        /// <summary>
        /// With antialiasing on, a resolution above 2880 is an error, and 2880 itself passes.
        /// Without antialiasing, no upper limit applies here.
        /// </summary>
        private IQuarorioResult ValidatePrinterResolution(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            // Check if any printer is used...
            if (iWorkflow.WFPrinterSettings == null || iWorkflow.WFPrinterSettings.Count <= 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            WorkflowPrinterError<Types.IWorkflowElement> lError = null;
            foreach (KeyValuePair<Guid, Types.IWFPrinterProperties> lPrinterProperties in iWorkflow.ReadOnlyPrinterSettings)
            {
                if (lPrinterProperties.Value.InUse)
                {
                    Guid lPrinterID = lPrinterProperties.Key;
                    string lPrinterName = _printerPool.GetPrinterName(lPrinterID);

                    if (lPrinterProperties.Value.UseAntialiasing &&
                        lPrinterProperties.Value.Resolution > MAX_RIP_RES_ANTIALI)
                    {
                        lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                        lError.Rank = MsgRank.Error;
                        lError.GroupID = UpdateGroup.Workflow;
                        lError.Description = string.Format(Localized.Resources.Properties.Resources.ErrMsg_PrinterResolution, lPrinterName, MIN_RIP_RES, MAX_RIP_RES_ANTIALI);
                        iValidationResult.errors.Add(lError);
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region validate Paper Tint Simulation
        /// <summary>
        /// Adds a warning whenever the workflow has paper tint simulation turned off; an enabled
        /// simulation adds nothing. No printer settings are consulted.
        /// </summary>
        private IQuarorioResult ValidatePaperTintSimulation(Types.IWorkflow iWorkflow, ref IValidatorResult<Types.IWorkflowElement> iValidationResult)
        {
            if (iWorkflow == null)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.WfPrinterValidator_NoPrinterSettingsForWf);
            }

            if (!iWorkflow.PaperTintSimulation)
            {
                WorkflowPrinterError<Types.IWorkflowElement> lError = new WorkflowPrinterError<Types.IWorkflowElement>(iWorkflow);
                lError.Rank = MsgRank.Warning;
                lError.GroupID = UpdateGroup.Workflow;
                lError.Description = Localized.Resources.Properties.Resources.WarnMsg_JobPaperTintSimulation;
                iValidationResult.errors.Add(lError);
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region validate Smart Hotfolder rule Device Link colorprocess support

        /// <summary>
        /// Applies only when the workflow's hotfolder is a smart hotfolder. A job ticket hotfolder,
        /// an unknown hotfolder, or a rule set that cannot be read or is empty ends the step with
        /// success and no entry. The rule set XML is parsed into a rule entity, and at least one
        /// printer must be in use for the spot set check.
        /// </summary>
        private IQuarorioResult ValidateSmartHFRule(Types.IWorkflow workflow, ref IValidatorResult<Types.IWorkflowElement> valRes)
        {
            //validating workflow hotfolder type
            Types.IHotfolder hotfolder = _hotfolderPool.GetHotfolder(workflow.Hotfolder);
            if (hotfolder == null || hotfolder.HotfolderType != Types.HotfolderType.SmartHotfolder)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            //get workflow's hotfolder ruleset xml
            string ruleXml = string.Empty;
            // GetSingleSmartHotfolderRuleSet fills ruleXml through the ref argument. A false
            // return or empty XML is treated as nothing to check.
            if (!_dbCommon.GetSingleSmartHotfolderRuleSet(hotfolder.RulesetForSmartHotfolder, ref ruleXml) || string.IsNullOrEmpty(ruleXml))
            {
                return QuarorioResultFactory.GetSuccess();
            }
            
            //create Hotfolder Rule Details Container
            QUARORIO.CPTypes.Classes.SmartHotfolderRuleEntity ruleEntityRef = new CPTypes.Classes.SmartHotfolderRuleEntity();
            ruleEntityRef.SetXml(ruleXml);
            // Only printer settings marked in use are passed on to the spot set helper.
            List<Types.IWFPrinterProperties> activePrinterIds = new List<Types.IWFPrinterProperties>(workflow.ReadOnlyPrinterSettings.Values.Where(x => x.InUse));
            if (activePrinterIds.Count > 0)
            {
                //check for SpotSets related errors
                if (ruleEntityRef.RuleMappingDetails.Any(detailFromRule => detailFromRule.SpotSets.Count > 0) && Helpers.ValidationHelpers.IsRuleUsingUnavailableSpotSet(ruleEntityRef, activePrinterIds, _spotColorPool))
                {
                    // Because && stops early, the helper is consulted only when some rule detail
                    // names spot sets. The helper decides whether a named spot set is unavailable
                    // for the active printers, and the resulting entry is a warning.
                    WorkflowPrinterError<Types.IWorkflowElement> lError = new WorkflowPrinterError<Types.IWorkflowElement>(workflow);
                    lError.Rank = MsgRank.Warning;
                    lError.GroupID = UpdateGroup.Workflow;
                    lError.Description = Localized.Resources.Properties.Resources.SmartHotfolderRule_ContainsDetailWithSpotSetThatIsNotAvailableForActivePrintersInWF;
                    valRes.errors.Add(lError);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns true for a hotfolder of type smart or job ticket, and false for an unknown
        /// hotfolder. ValidatePrinters uses this to decide whether the load-balancing pair check
        /// runs.
        /// </summary>
        private bool IsSmartOrJobTicketHotfolderWorkflow(Types.IWorkflow iWorkflow)
        {
            bool isSmartOrJobTicketHFWF = false;
            Types.IHotfolder lHotfolder = _hotfolderPool.GetHotfolder(iWorkflow.Hotfolder);
            if (lHotfolder != null)
            {
                if (lHotfolder.HotfolderType == Types.HotfolderType.SmartHotfolder || lHotfolder.HotfolderType == Types.HotfolderType.JobTicketHotfolder)
                {
                    isSmartOrJobTicketHFWF = true;
                }
            }
            return isSmartOrJobTicketHFWF;

        }

        #endregion
    }
}
