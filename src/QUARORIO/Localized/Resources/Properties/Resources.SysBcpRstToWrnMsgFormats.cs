/*
 * Fills named message templates with values supplied by the caller to produce finished text. Each
 * method is a one-line static wrapper. It reads the template member whose name is the method's
 * name without the trailing Format, then passes that template and its arguments to string.Format,
 * with _resourceCulture as the format provider. Arguments are positional, so arg0 fills {0}, arg1
 * fills {1}, and so on. No method keeps state between calls; each one only reads the shared
 * provider and its template.
 */
namespace QUARORIO.Localized.Resources.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// The template is read at call time. string.Format then replaces each {n} with argument n,
        /// formatted through _resourceCulture. A null argument is rendered as empty text, while a
        /// null template makes string.Format throw ArgumentNullException. As a worked case, if a
        /// template read "{0} failed" and arg0 were "P1", the result would be "P1 failed".
        /// </summary>
        public static string SysBcpRst_Printer_Rst_NoLicenseForThisImpositionProoferPrinter_msgFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Printer_Rst_NoLicenseForThisImpositionProoferPrinter_msg, arg0); }
        /// <summary>
        /// With two arguments the template may use {0} and {1}. A placeholder numbered 2 or higher
        /// makes string.Format throw FormatException, while an argument the template never
        /// references is simply left out of the output.
        /// </summary>
        public static string SysBcpRst_Printer_Rst_SpoolerWarningFormat(object arg0, object arg1) { return string.Format(_resourceCulture, SysBcpRst_Printer_Rst_SpoolerWarning, arg0, arg1); }
        public static string SysBcpRst_Printers_Rst_caliAdd_succ_msgFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Printers_Rst_caliAdd_succ_msg, arg0); }
        public static string SysBcpRst_Printers_Rst_printerAdded_msgFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Printers_Rst_printerAdded_msg, arg0); }
        /// <summary>
        /// Argument order matters: swapping arg0 and arg1 swaps where the two values land in the
        /// text. Nothing checks their types, because every parameter is object and each is turned
        /// into text by its own ToString or IFormattable implementation.
        /// </summary>
        public static string SysBcpRst_RestorePrinterWithMediaFailedFormat(object arg0, object arg1) { return string.Format(_resourceCulture, SysBcpRst_RestorePrinterWithMediaFailed, arg0, arg1); }
        public static string SysBcpRst_Standard_Rst_misssingCaliSet_msgFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Standard_Rst_misssingCaliSet_msg, arg0); }
        public static string SysBcpRst_Workflow_Rst_succes_msgFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Workflow_Rst_succes_msg, arg0); }
        /// <summary>
        /// Repeating a placeholder such as {0} in the template inserts the same value again; it
        /// does not use up a second argument.
        /// </summary>
        public static string SysBcpRst_Workflows_WarningMessage_NonArchivedProfilesFormat(object arg0) { return string.Format(_resourceCulture, SysBcpRst_Workflows_WarningMessage_NonArchivedProfiles, arg0); }
        /// <summary>
        /// Three arguments is the most that string.Format takes as separate object parameters
        /// alongside a provider, so this helper and the other three-argument ones call that
        /// overload directly.
        /// </summary>
        public static string SysBcpRstEntity_FileNotFoundWarrning_msgFormat(object arg0, object arg1, object arg2) { return string.Format(_resourceCulture, SysBcpRstEntity_FileNotFoundWarrning_msg, arg0, arg1, arg2); }
        public static string SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_PluralFormat(object arg0) { return string.Format(_resourceCulture, SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_Plural, arg0); }
        /// <summary>
        /// Each call builds and returns a new string with nothing cached, so the output reflects
        /// whatever the template member and _resourceCulture yield at that moment.
        /// </summary>
        public static string SystemDiverse_FtpTest_DeleteFailedFormat(object arg0) { return string.Format(_resourceCulture, SystemDiverse_FtpTest_DeleteFailed, arg0); }
        public static string SystemDiverse_FtpTest_FailedFormat(object arg0) { return string.Format(_resourceCulture, SystemDiverse_FtpTest_Failed, arg0); }
        public static string SystemSettins_AdvancedMediaProperties_MediaFormat(object arg0) { return string.Format(_resourceCulture, SystemSettins_AdvancedMediaProperties_Media, arg0); }
        public static string SystemSettins_AdvancedMediaProperties_PrinterFormat(object arg0) { return string.Format(_resourceCulture, SystemSettins_AdvancedMediaProperties_Printer, arg0); }
        public static string SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_PluralFormat(object arg0) { return string.Format(_resourceCulture, SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Plural, arg0); }
        /// <summary>
        /// One-argument helpers accept any object, such as an exception or a number, and show
        /// whatever its formatting produces. A format specifier inside the placeholder, such as
        /// {0:N2}, can shape that output; with a culture using comma grouping and a point decimal,
        /// it turns 1234.5 into 1,234.50.
        /// </summary>
        public static string SystemSupervisor_ErrorFormat(object arg0) { return string.Format(_resourceCulture, SystemSupervisor_Error, arg0); }
        public static string SystemSupervisor_SystemDefinedErrorFormat(object arg0) { return string.Format(_resourceCulture, SystemSupervisor_SystemDefinedError, arg0); }
        public static string SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(object arg0) { return string.Format(_resourceCulture, SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitle, arg0); }
        public static string SystemTab_DeleteEntity_ReferenceType_ReadOnlyFormat(object arg0) { return string.Format(_resourceCulture, SystemTab_DeleteEntity_ReferenceType_ReadOnly, arg0); }
        /// <summary>
        /// The doubled suffix comes from the naming rule: the template is already called
        /// TabDelimiterFormat, and its helper appends one more Format.
        /// </summary>
        public static string TabDelimiterFormatFormat(object arg0, object arg1) { return string.Format(_resourceCulture, TabDelimiterFormat, arg0, arg1); }
        public static string Trademark_StatementFormat(object arg0, object arg1) { return string.Format(_resourceCulture, Trademark_Statement, arg0, arg1); }
        public static string UnableToSaveFrameStateFormat(object arg0) { return string.Format(_resourceCulture, UnableToSaveFrameState, arg0); }
        public static string UpdateCenter_UploadController_OwnerIdWrongFormat(object arg0, object arg1) { return string.Format(_resourceCulture, UpdateCenter_UploadController_OwnerIdWrong, arg0, arg1); }
        public static string UpdateCenter_UploadController_OwnerIdWrongForReferenceFormat(object arg0, object arg1) { return string.Format(_resourceCulture, UpdateCenter_UploadController_OwnerIdWrongForReference, arg0, arg1); }
        /// <summary>
        /// Four arguments exceed the separate-parameter overloads, so they are packed into an
        /// object array in order. Index 0 fills {0} through index 3 filling {3}, and a template
        /// referencing {4} would throw FormatException.
        /// </summary>
        public static string ValidatorMessageCompositionFormat(object arg0, object arg1, object arg2, object arg3) { return string.Format(_resourceCulture, ValidatorMessageComposition, new object[] {arg0, arg1, arg2, arg3}); }
        public static string ValueDashValueFormatFormat(object arg0, object arg1) { return string.Format(_resourceCulture, ValueDashValueFormat, arg0, arg1); }
        public static string ValueExtaInfoFormatFormat(object arg0, object arg1) { return string.Format(_resourceCulture, ValueExtaInfoFormat, arg0, arg1); }
        /// <summary>
        /// A digit after Format in a template name is kept as is, so ValueExtaInfoFormat2 gets the
        /// helper ValueExtaInfoFormat2Format and stays distinct from the helper above it.
        /// </summary>
        public static string ValueExtaInfoFormat2Format(object arg0, object arg1) { return string.Format(_resourceCulture, ValueExtaInfoFormat2, arg0, arg1); }
        public static string ValueGtValueFormatFormat(object arg0, object arg1) { return string.Format(_resourceCulture, ValueGtValueFormat, arg0, arg1); }
        public static string ValueUnitsFormatFormat(object arg0, object arg1) { return string.Format(_resourceCulture, ValueUnitsFormat, arg0, arg1); }
        public static string VersionComboPrefixFormat(object arg0) { return string.Format(_resourceCulture, VersionComboPrefix, arg0); }
        public static string Warning_BeforeClose_GenericFormat(object arg0) { return string.Format(_resourceCulture, Warning_BeforeClose_Generic, arg0); }
        /// <summary>
        /// Here too the 2 belongs to the template name Warning2, so the helper name is simply that
        /// name plus Format.
        /// </summary>
        public static string Warning2Format(object arg0) { return string.Format(_resourceCulture, Warning2, arg0); }
        public static string WarningMsg_Channel_RemovePapertintForOpenColorIgnoredFormat(object arg0) { return string.Format(_resourceCulture, WarningMsg_Channel_RemovePapertintForOpenColorIgnored, arg0); }
        public static string WarnMsg_CaliSet_StandardsNotAvailableFormat(object arg0) { return string.Format(_resourceCulture, WarnMsg_CaliSet_StandardsNotAvailable, arg0); }
        public static string WarnMsg_Channel_RemovePapertintWillBeIgnoredForImageFormat(object arg0) { return string.Format(_resourceCulture, WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage, arg0); }
        public static string WarnMsg_ChannelWillNotBePrintedFormat(object arg0) { return string.Format(_resourceCulture, WarnMsg_ChannelWillNotBePrinted, arg0); }
        public static string WarnMsg_Preproz_DefaultICCFormat(object arg0) { return string.Format(_resourceCulture, WarnMsg_Preproz_DefaultICC, arg0); }
        public static string WFProtocol_ToMuchPagesInImageFileFormat(object arg0) { return string.Format(_resourceCulture, WFProtocol_ToMuchPagesInImageFile, arg0); }
        public static string WidthHeightUnitsFormatFormat(object arg0, object arg1, object arg2) { return string.Format(_resourceCulture, WidthHeightUnitsFormat, arg0, arg1, arg2); }
        /// <summary>
        /// This uses the same array packing as the other four-argument helper, under the same rule
        /// that the template may reference only indices 0 through 3.
        /// </summary>
        public static string WidthHeightUnitsFormat2Format(object arg0, object arg1, object arg2, object arg3) { return string.Format(_resourceCulture, WidthHeightUnitsFormat2, new object[] {arg0, arg1, arg2, arg3}); }
        public static string Workflow_ColorProcessMultipleCSFormat(object arg0) { return string.Format(_resourceCulture, Workflow_ColorProcessMultipleCS, arg0); }
        public static string Workflow_ColorProcessNoProfileInfoForPrinterFormat(object arg0, object arg1) { return string.Format(_resourceCulture, Workflow_ColorProcessNoProfileInfoForPrinter, arg0, arg1); }
        public static string Workflow_ColorProcessProfileMissedForPrinterFormat(object arg0, object arg1) { return string.Format(_resourceCulture, Workflow_ColorProcessProfileMissedForPrinter, arg0, arg1); }
        public static string Workflow_ColorProcessProfileNotFoundForPrinterFormat(object arg0, object arg1) { return string.Format(_resourceCulture, Workflow_ColorProcessProfileNotFoundForPrinter, arg0, arg1); }
        public static string Workflow_ColorProcessWrongProfileTypeForPrinterFormat(object arg0) { return string.Format(_resourceCulture, Workflow_ColorProcessWrongProfileTypeForPrinter, arg0); }
        public static string Workflow_Dialog_InputSettings_SeparationPatterns_MessageFormat(object arg0) { return string.Format(_resourceCulture, Workflow_Dialog_InputSettings_SeparationPatterns_Message, arg0); }
        public static string Workflow_FailedToCreateWorkflowErrorFormat(object arg0) { return string.Format(_resourceCulture, Workflow_FailedToCreateWorkflowError, arg0); }
        public static string Workflow_FastArea_CellTitleWithoutPrinterFormat(object arg0) { return string.Format(_resourceCulture, Workflow_FastArea_CellTitleWithoutPrinter, arg0); }
        public static string Workflow_FastArea_CellTitleWithPrinterFormat(object arg0, object arg1) { return string.Format(_resourceCulture, Workflow_FastArea_CellTitleWithPrinter, arg0, arg1); }
        public static string Workflow_FastArea_RecognizedFileTitleFormat(object arg0) { return string.Format(_resourceCulture, Workflow_FastArea_RecognizedFileTitle, arg0); }
        public static string Workflow_FastArea_UnrecognizedFileTitleFormat(object arg0) { return string.Format(_resourceCulture, Workflow_FastArea_UnrecognizedFileTitle, arg0); }
        public static string Workflow_GeneralPrinterSettingsWFCtrl_CaliFormat(object arg0) { return string.Format(_resourceCulture, Workflow_GeneralPrinterSettingsWFCtrl_Cali, arg0); }
        public static string Workflow_ReplaceCleanUpFormat(object arg0) { return string.Format(_resourceCulture, Workflow_ReplaceCleanUp, arg0); }
        public static string WorkflowColorProcessICCSimulationProfileErrorFormat(object arg0) { return string.Format(_resourceCulture, WorkflowColorProcessICCSimulationProfileError, arg0); }
        public static string WorkflowColorProcessProfileInvalidOutParamsFormat(object arg0) { return string.Format(_resourceCulture, WorkflowColorProcessProfileInvalidOutParams, arg0); }
        public static string WorkflowColorProcessProfileNoMxdInfoFormat(object arg0) { return string.Format(_resourceCulture, WorkflowColorProcessProfileNoMxdInfo, arg0); }
        public static string WorkflowColorProcessProfileNoMxInfoFormat(object arg0) { return string.Format(_resourceCulture, WorkflowColorProcessProfileNoMxInfo, arg0); }
        public static string WorkflowColorProcessProfileProfileInfoErrorFormat(object arg0) { return string.Format(_resourceCulture, WorkflowColorProcessProfileProfileInfoError, arg0); }
        public static string WorkflowComboPrefixFormat(object arg0) { return string.Format(_resourceCulture, WorkflowComboPrefix, arg0); }
        public static string WorkflowCopyNameFormat(object arg0) { return string.Format(_resourceCulture, WorkflowCopyName, arg0); }
        public static string WorkflowJob_ProofJobticket_NoRuleAppliesToTheImageFileNameFormat(object arg0) { return string.Format(_resourceCulture, WorkflowJob_ProofJobticket_NoRuleAppliesToTheImageFileName, arg0); }
        public static string WorkflowJob_ProofJobticket_SpotColorNotFoundFormat(object arg0) { return string.Format(_resourceCulture, WorkflowJob_ProofJobticket_SpotColorNotFound, arg0); }
        public static string WorkflowJob_SmartHotfolder_StandardNotSetFormat(object arg0) { return string.Format(_resourceCulture, WorkflowJob_SmartHotfolder_StandardNotSet, arg0); }
        public static string WorkflowJobCreatedFormat(object arg0) { return string.Format(_resourceCulture, WorkflowJobCreated, arg0); }
        /// <summary>
        /// Two values are filled in order. Like every helper here, it does no validation of its
        /// own, so template or argument mismatches surface only as exceptions from string.Format,
        /// thrown to the caller.
        /// </summary>
        public static string JobTicketXmlErrorFormat(object arg0, object arg1) { return string.Format(_resourceCulture, JobTicketXmlError, arg0, arg1); }
        public static string WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_EventViewerText_NotAllWorkflowStripsChangedFormat(object arg0) { return string.Format(_resourceCulture, WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_EventViewerText_NotAllWorkflowStripsChanged, arg0); }
        public static string WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_PromptUserFormat(object arg0) { return string.Format(_resourceCulture, WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_PromptUser, arg0); }
        public static string WorkflowNameAndIdFormat(object arg0, object arg1) { return string.Format(_resourceCulture, WorkflowNameAndId, arg0, arg1); }
        public static string WorkflowNestingJobCreatedFormat(object arg0, object arg1) { return string.Format(_resourceCulture, WorkflowNestingJobCreated, arg0, arg1); }
        public static string WorkflowPriorityFormat(object arg0) { return string.Format(_resourceCulture, WorkflowPriority, arg0); }
        /// <summary>
        /// Three positional values again go through the direct overload. If the template uses {2}
        /// and a caller passes null for arg2, that slot becomes empty text rather than an error.
        /// </summary>
        public static string WrnMsg_1bitStrips_ScreeningAngleDiffersFormat(object arg0, object arg1, object arg2) { return string.Format(_resourceCulture, WrnMsg_1bitStrips_ScreeningAngleDiffers, arg0, arg1, arg2); }
        public static string WrnMsg_1bitStrips_ScreeningRuleDiffersFormat(object arg0, object arg1, object arg2) { return string.Format(_resourceCulture, WrnMsg_1bitStrips_ScreeningRuleDiffers, arg0, arg1, arg2); }
        public static string WrnMsg_AutomaticMeasurementNotPossibleFormat(object arg0) { return string.Format(_resourceCulture, WrnMsg_AutomaticMeasurementNotPossible, arg0); }
        public static string WrnMsg_NoSpotSetEnabledFormat(object arg0) { return string.Format(_resourceCulture, WrnMsg_NoSpotSetEnabled, arg0); }
        public static string WrnMsg_NoValidPrinterICCFormat(object arg0, object arg1) { return string.Format(_resourceCulture, WrnMsg_NoValidPrinterICC, arg0, arg1); }
        public static string WrnMsg_PrinterICCDefinedFormat(object arg0) { return string.Format(_resourceCulture, WrnMsg_PrinterICCDefined, arg0); }
        public static string WrnMsg_PrinterICCNotExistFormat(object arg0, object arg1) { return string.Format(_resourceCulture, WrnMsg_PrinterICCNotExist, arg0, arg1); }
        public static string WrnMsg_RipTempPathTooLongFormat(object arg0) { return string.Format(_resourceCulture, WrnMsg_RipTempPathTooLong, arg0); }
        /// <summary>
        /// This helper passes exactly one value, so it fits a template whose only placeholder index
        /// is 0. A template using {1} would make string.Format throw FormatException here.
        /// </summary>
        public static string WrnMsg_WFImageStripNotSupportedByAllInstalledPrinterMDFormat(object arg0) { return string.Format(_resourceCulture, WrnMsg_WFImageStripNotSupportedByAllInstalledPrinterMD, arg0); }
    }
}
