namespace QUARORIO.Localized.Resources.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        public static string Workflow {
            get {
                return ResourceManager.GetString("Workflow", _resourceCulture);
            }
        }

        public static string Workflow_AddEmbeddedICCProfileFilterDialog_Title {
            get {
                return ResourceManager.GetString("Workflow_AddEmbeddedICCProfileFilterDialog_Title", _resourceCulture);
            }
        }

        public static string Workflow_AddFileNameFilterDialog_Title_Ignore {
            get {
                return ResourceManager.GetString("Workflow_AddFileNameFilterDialog_Title_Ignore", _resourceCulture);
            }
        }

        public static string Workflow_AddFileNameFilterDialog_Title_Include {
            get {
                return ResourceManager.GetString("Workflow_AddFileNameFilterDialog_Title_Include", _resourceCulture);
            }
        }

        public static string Workflow_CleanupBackup_TabTitle {
            get {
                return ResourceManager.GetString("Workflow_CleanupBackup_TabTitle", _resourceCulture);
            }
        }

        public static string Workflow_ColorManagement_ChannelMapping_NoDefined {
            get {
                return ResourceManager.GetString("Workflow_ColorManagement_ChannelMapping_NoDefined", _resourceCulture);
            }
        }

        public static string Workflow_ColorProcessMultipleCS {
            get {
                return ResourceManager.GetString("Workflow_ColorProcessMultipleCS", _resourceCulture);
            }
        }

        public static string Workflow_ColorProcessNoProfileInfoForPrinter {
            get {
                return ResourceManager.GetString("Workflow_ColorProcessNoProfileInfoForPrinter", _resourceCulture);
            }
        }

        public static string Workflow_ColorProcessProfileMissedForPrinter {
            get {
                return ResourceManager.GetString("Workflow_ColorProcessProfileMissedForPrinter", _resourceCulture);
            }
        }

        public static string Workflow_ColorProcessProfileNotFoundForPrinter {
            get {
                return ResourceManager.GetString("Workflow_ColorProcessProfileNotFoundForPrinter", _resourceCulture);
            }
        }

        public static string Workflow_ColorProcessWrongProfileTypeForPrinter {
            get {
                return ResourceManager.GetString("Workflow_ColorProcessWrongProfileTypeForPrinter", _resourceCulture);
            }
        }

        public static string Workflow_Dialog_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter {
            get {
                return ResourceManager.GetString("Workflow_Dialog_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter", _resourceCulture);
            }
        }

        public static string Workflow_Dialog_InputSettings_SeparationPatterns_Message {
            get {
                return ResourceManager.GetString("Workflow_Dialog_InputSettings_SeparationPatterns_Message", _resourceCulture);
            }
        }

        public static string Workflow_Dialog_InputSettings_SeparationPatterns_MessageTitle {
            get {
                return ResourceManager.GetString("Workflow_Dialog_InputSettings_SeparationPatterns_MessageTitle", _resourceCulture);
            }
        }

        public static string Workflow_FailedToCreateWorkflowError {
            get {
                return ResourceManager.GetString("Workflow_FailedToCreateWorkflowError", _resourceCulture);
            }
        }

        public static string Workflow_FastArea_CellTitleWithoutPrinter {
            get {
                return ResourceManager.GetString("Workflow_FastArea_CellTitleWithoutPrinter", _resourceCulture);
            }
        }

        public static string Workflow_FastArea_CellTitleWithPrinter {
            get {
                return ResourceManager.GetString("Workflow_FastArea_CellTitleWithPrinter", _resourceCulture);
            }
        }

        public static string Workflow_FastArea_RecognizedFileTitle {
            get {
                return ResourceManager.GetString("Workflow_FastArea_RecognizedFileTitle", _resourceCulture);
            }
        }

        public static string Workflow_FastArea_UnrecognizedFileTitle {
            get {
                return ResourceManager.GetString("Workflow_FastArea_UnrecognizedFileTitle", _resourceCulture);
            }
        }

        public static string Workflow_Free_Description {
            get {
                return ResourceManager.GetString("Workflow_Free_Description", _resourceCulture);
            }
        }

        public static string Workflow_Free_Name {
            get {
                return ResourceManager.GetString("Workflow_Free_Name", _resourceCulture);
            }
        }

        public static string Workflow_General_TabTitle {
            get {
                return ResourceManager.GetString("Workflow_General_TabTitle", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_Cali {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_Cali", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnActive_HeaderText {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnActive_HeaderText", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnCalib_HeaderText {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnCalib_HeaderText", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnCalib_Tooltip {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnCalib_Tooltip", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnColorSet_HeaderText {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnColorSet_HeaderText", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnGradation_HeaderText {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnGradation_HeaderText", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnGradation_Tooltip {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnGradation_Tooltip", _resourceCulture);
            }
        }

        public static string Workflow_GeneralPrinterSettingsWFCtrl_ColumnPriority_Toolip {
            get {
                return ResourceManager.GetString("Workflow_GeneralPrinterSettingsWFCtrl_ColumnPriority_Toolip", _resourceCulture);
            }
        }

        public static string Workflow_Generic_Description {
            get {
                return ResourceManager.GetString("Workflow_Generic_Description", _resourceCulture);
            }
        }

        public static string Workflow_Generic_Name {
            get {
                return ResourceManager.GetString("Workflow_Generic_Name", _resourceCulture);
            }
        }

        public static string Workflow_Harlequin_Description {
            get {
                return ResourceManager.GetString("Workflow_Harlequin_Description", _resourceCulture);
            }
        }

        public static string Workflow_Harlequin_Name {
            get {
                return ResourceManager.GetString("Workflow_Harlequin_Name", _resourceCulture);
            }
        }

        public static string Workflow_ImageProcessing_TabTitle {
            get {
                return ResourceManager.GetString("Workflow_ImageProcessing_TabTitle", _resourceCulture);
            }
        }

        public static string Workflow_InputSettings_ButtonText {
            get {
                return ResourceManager.GetString("Workflow_InputSettings_ButtonText", _resourceCulture);
            }
        }

        public static string Workflow_LoadBalancingAndNesting_LoadBalancingWarning {
            get {
                return ResourceManager.GetString("Workflow_LoadBalancingAndNesting_LoadBalancingWarning", _resourceCulture);
            }
        }

        public static string Workflow_LoadBalancingAndNesting_TabTitle {
            get {
                return ResourceManager.GetString("Workflow_LoadBalancingAndNesting_TabTitle", _resourceCulture);
            }
        }

        public static string Workflow_LoadBalancingNestingWFControl_ColumnActiveTitle {
            get {
                return ResourceManager.GetString("Workflow_LoadBalancingNestingWFControl_ColumnActiveTitle", _resourceCulture);
            }
        }

        public static string Workflow_LoadBalancingNestingWFControl_ColumnMediaTitle {
            get {
                return ResourceManager.GetString("Workflow_LoadBalancingNestingWFControl_ColumnMediaTitle", _resourceCulture);
            }
        }

        public static string Workflow_LoadBalancingNestingWFControl_ColumnPrinterTitle {
            get {
                return ResourceManager.GetString("Workflow_LoadBalancingNestingWFControl_ColumnPrinterTitle", _resourceCulture);
            }
        }

        public static string Workflow_NestingTemmlateControl_ErrorDecription {
            get {
                return ResourceManager.GetString("Workflow_NestingTemmlateControl_ErrorDecription", _resourceCulture);
            }
        }

        public static string Workflow_NoStandardForPrinterError {
            get {
                return ResourceManager.GetString("Workflow_NoStandardForPrinterError", _resourceCulture);
            }
        }

        public static string Workflow_Printer_NotCalibrated {
            get {
                return ResourceManager.GetString("Workflow_Printer_NotCalibrated", _resourceCulture);
            }
        }

        public static string Workflow_PrinterSettingsWFCtrl_TabPagePrinter_Title {
            get {
                return ResourceManager.GetString("Workflow_PrinterSettingsWFCtrl_TabPagePrinter_Title", _resourceCulture);
            }
        }

        public static string Workflow_PrinterSettingsWFCtrl_TabPagePrinterAdvanced_Title {
            get {
                return ResourceManager.GetString("Workflow_PrinterSettingsWFCtrl_TabPagePrinterAdvanced_Title", _resourceCulture);
            }
        }

        public static string Workflow_ReplaceCleanUp {
            get {
                return ResourceManager.GetString("Workflow_ReplaceCleanUp", _resourceCulture);
            }
        }

        public static string Workflow_ScitexBrisque_Description {
            get {
                return ResourceManager.GetString("Workflow_ScitexBrisque_Description", _resourceCulture);
            }
        }

        public static string Workflow_ScitexBrisque_Name {
            get {
                return ResourceManager.GetString("Workflow_ScitexBrisque_Name", _resourceCulture);
            }
        }

        public static string Workflow_StripValidator_ProofControlInlineIsPaused {
            get {
                return ResourceManager.GetString("Workflow_StripValidator_ProofControlInlineIsPaused", _resourceCulture);
            }
        }

        public static string Workflow_TiffIT_Description {
            get {
                return ResourceManager.GetString("Workflow_TiffIT_Description", _resourceCulture);
            }
        }

        public static string Workflow_TiffIT_Name {
            get {
                return ResourceManager.GetString("Workflow_TiffIT_Name", _resourceCulture);
            }
        }

        public static string Workflow_WorkflowFilterValidator_PDFX3CompliantPDFX3Processing {
            get {
                return ResourceManager.GetString("Workflow_WorkflowFilterValidator_PDFX3CompliantPDFX3Processing", _resourceCulture);
            }
        }

        public static string Workflow2 {
            get {
                return ResourceManager.GetString("Workflow2", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_CollapseAll {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_CollapseAll", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_ExpandAll {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_ExpandAll", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_OnExportHotfolder_SaveDialogTitle {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_OnExportHotfolder_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_OnExportWorkflow_SaveDialogTitle {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_OnExportWorkflow_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_OnImportHotfolder_OpenDialogTitle {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_OnImportHotfolder_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_OnImportWorkflow_OpenDialogTitle {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_OnImportWorkflow_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string WorkflowActionHandler_SmartHfWorkflowClick_NoRuleSetSelected {
            get {
                return ResourceManager.GetString("WorkflowActionHandler_SmartHfWorkflowClick_NoRuleSetSelected", _resourceCulture);
            }
        }

        public static string WorkflowColorpreprocessNoRenderingForDeviceLink {
            get {
                return ResourceManager.GetString("WorkflowColorpreprocessNoRenderingForDeviceLink", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessICCSimulationProfileError {
            get {
                return ResourceManager.GetString("WorkflowColorProcessICCSimulationProfileError", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessICCSimulationProfileInfo {
            get {
                return ResourceManager.GetString("WorkflowColorProcessICCSimulationProfileInfo", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileFileMissed {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileFileMissed", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileInvalidOutParams {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileInvalidOutParams", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileNoMxdInfo {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileNoMxdInfo", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileNoMxInfo {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileNoMxInfo", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileProfileInfoError {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileProfileInfoError", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessProfileWrongMx5 {
            get {
                return ResourceManager.GetString("WorkflowColorProcessProfileWrongMx5", _resourceCulture);
            }
        }

        public static string WorkflowColorProcessSomeProcessColoursNotFoundInICCFile {
            get {
                return ResourceManager.GetString("WorkflowColorProcessSomeProcessColoursNotFoundInICCFile", _resourceCulture);
            }
        }

        public static string WorkflowComboPrefix {
            get {
                return ResourceManager.GetString("WorkflowComboPrefix", _resourceCulture);
            }
        }

        public static string WorkflowCopyName {
            get {
                return ResourceManager.GetString("WorkflowCopyName", _resourceCulture);
            }
        }

        public static string WorkflowDefaults {
            get {
                return ResourceManager.GetString("WorkflowDefaults", _resourceCulture);
            }
        }

        public static string WorkflowDetailsRightPanel_MessageForNotActivatedStandardsInWf {
            get {
                return ResourceManager.GetString("WorkflowDetailsRightPanel_MessageForNotActivatedStandardsInWf", _resourceCulture);
            }
        }

        public static string WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_CheckBoxText {
            get {
                return ResourceManager.GetString("WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_CheckBoxText", _resourceCulture);
            }
        }

        public static string WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_FromFileOrOC {
            get {
                return ResourceManager.GetString("WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_FromFileOrOC", _resourceCulture);
            }
        }

        public static string WorkflowDialog_HotfolderNameParenthesis_AutomaticHotfolder {
            get {
                return ResourceManager.GetString("WorkflowDialog_HotfolderNameParenthesis_AutomaticHotfolder", _resourceCulture);
            }
        }

        public static string WorkflowDialog_HotfolderNameParenthesis_ImpositionHotfolder {
            get {
                return ResourceManager.GetString("WorkflowDialog_HotfolderNameParenthesis_ImpositionHotfolder", _resourceCulture);
            }
        }

        public static string WorkflowDialog_HotfolderNameParenthesis_RegularHotfolder {
            get {
                return ResourceManager.GetString("WorkflowDialog_HotfolderNameParenthesis_RegularHotfolder", _resourceCulture);
            }
        }

        public static string WorkflowDialog_HotfolderNameParenthesis_SmartHotfolder {
            get {
                return ResourceManager.GetString("WorkflowDialog_HotfolderNameParenthesis_SmartHotfolder", _resourceCulture);
            }
        }

        public static string WorkflowDialog_ProofOutput_StandardTitle {
            get {
                return ResourceManager.GetString("WorkflowDialog_ProofOutput_StandardTitle", _resourceCulture);
            }
        }

        public static string WorkflowFileFilter {
            get {
                return ResourceManager.GetString("WorkflowFileFilter", _resourceCulture);
            }
        }

        public static string WorkflowFilterCombinedImagesPatternRequired {
            get {
                return ResourceManager.GetString("WorkflowFilterCombinedImagesPatternRequired", _resourceCulture);
            }
        }

        public static string WorkflowFilterError {
            get {
                return ResourceManager.GetString("WorkflowFilterError", _resourceCulture);
            }
        }

        public static string WorkflowFilterOneBitPatternRequired {
            get {
                return ResourceManager.GetString("WorkflowFilterOneBitPatternRequired", _resourceCulture);
            }
        }

        public static string WorkflowFilterTiffItCtlwPatternRequired {
            get {
                return ResourceManager.GetString("WorkflowFilterTiffItCtlwPatternRequired", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressAdaptingCalibrationSetFromSourceForIdenticalPaperAndPrinterType {
            get {
                return ResourceManager.GetString("WorkflowImportProgressAdaptingCalibrationSetFromSourceForIdenticalPaperAndPrinterType", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressCreateInitialWorkflowPrinterProperties {
            get {
                return ResourceManager.GetString("WorkflowImportProgressCreateInitialWorkflowPrinterProperties", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressImportCalibrationSet {
            get {
                return ResourceManager.GetString("WorkflowImportProgressImportCalibrationSet", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressInitialCalibrationSet {
            get {
                return ResourceManager.GetString("WorkflowImportProgressInitialCalibrationSet", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressNoRelatedStandardDetailFoundForPaperFromImportDefaultLocalSettingsAreUsed {
            get {
                return ResourceManager.GetString("WorkflowImportProgressNoRelatedStandardDetailFoundForPaperFromImportDefaultLocalSettingsAr" +
                        "eUsed", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressSetSpotColorSetsFromImportedWorkflow {
            get {
                return ResourceManager.GetString("WorkflowImportProgressSetSpotColorSetsFromImportedWorkflow", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressSetSpotColorSetsFromLocalCalibration {
            get {
                return ResourceManager.GetString("WorkflowImportProgressSetSpotColorSetsFromLocalCalibration", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressStandardAndPaperVersionFound {
            get {
                return ResourceManager.GetString("WorkflowImportProgressStandardAndPaperVersionFound", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressUseFirstFoundPaperTypeFromImportWorkflowPrinterType {
            get {
                return ResourceManager.GetString("WorkflowImportProgressUseFirstFoundPaperTypeFromImportWorkflowPrinterType", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressUseFirstFoundPaperTypeFromLocalPrinterType {
            get {
                return ResourceManager.GetString("WorkflowImportProgressUseFirstFoundPaperTypeFromLocalPrinterType", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressUseImportPaperSize {
            get {
                return ResourceManager.GetString("WorkflowImportProgressUseImportPaperSize", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressUseInitialCalibrationSetBecausePaperOrPrinterTypeDiffers {
            get {
                return ResourceManager.GetString("WorkflowImportProgressUseInitialCalibrationSetBecausePaperOrPrinterTypeDiffers", _resourceCulture);
            }
        }

        public static string WorkflowImportProgressUseInitialPaperSize {
            get {
                return ResourceManager.GetString("WorkflowImportProgressUseInitialPaperSize", _resourceCulture);
            }
        }

        public static string WorkflowJob {
            get {
                return ResourceManager.GetString("WorkflowJob", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ChannelMappingRuleNotFound {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ChannelMappingRuleNotFound", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_CMYKValueOutOfRange {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_CMYKValueOutOfRange", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ColorGradationDetailsNotFound {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ColorGradationDetailsNotFound", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ColorGradationFileNotFound {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ColorGradationFileNotFound", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ColorGradationFileNotValid {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ColorGradationFileNotValid", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidCharactersInJobName {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidCharactersInJobName", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidCropValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidCropValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidPageNumber {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidPageNumber", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidScaleValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidScaleValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidSharpnessValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidSharpnessValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidUnsharpAmountValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidUnsharpAmountValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidUnsharpRadiusValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidUnsharpRadiusValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_InvalidUnsharpThresholdValues {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_InvalidUnsharpThresholdValues", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_LABValueOutOfRange {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_LABValueOutOfRange", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_Mx5DotProof_LicenseCheckFailed {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_Mx5DotProof_LicenseCheckFailed", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_NoRuleAppliesToTheImageFileName {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_NoRuleAppliesToTheImageFileName", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_OpenColorDotProof_LicenseCheckFailed {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_OpenColorDotProof_LicenseCheckFailed", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_PrinterNotChanged {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_PrinterNotChanged", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_PrinterNotInUse {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_PrinterNotInUse", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_PrintOrderIncorrect {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_PrintOrderIncorrect", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ProfileNotSet {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ProfileNotSet", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_ProofControlValidationPath {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_ProofControlValidationPath", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_RemoteSiteNotFound {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_RemoteSiteNotFound", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_SpotColorNotFound {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_SpotColorNotFound", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_SpotColorSetNotUsed {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_SpotColorSetNotUsed", _resourceCulture);
            }
        }

        public static string WorkflowJob_ProofJobticket_StandardNotSet {
            get {
                return ResourceManager.GetString("WorkflowJob_ProofJobticket_StandardNotSet", _resourceCulture);
            }
        }

        public static string WorkflowJob_SmartHotfolder_StandardNotSet {
            get {
                return ResourceManager.GetString("WorkflowJob_SmartHotfolder_StandardNotSet", _resourceCulture);
            }
        }

        public static string WorkflowJobCreated {
            get {
                return ResourceManager.GetString("WorkflowJobCreated", _resourceCulture);
            }
        }

        public static string JobTicketXmlError {
            get {
                return ResourceManager.GetString("JobTicketXmlError", _resourceCulture);
            }
        }

        public static string WorkflowJobSaved {
            get {
                return ResourceManager.GetString("WorkflowJobSaved", _resourceCulture);
            }
        }

        public static string WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_EventViewerText_NotAllWorkflowStripsChanged {
            get {
                return ResourceManager.GetString("WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_EventViewerText_NotAllWorkflowStripsChan" +
                        "ged", _resourceCulture);
            }
        }

        public static string WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_NoPrinterWithSelectedMdFound {
            get {
                return ResourceManager.GetString("WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_NoPrinterWithSelectedMdFou" +
                        "nd", _resourceCulture);
            }
        }

        public static string WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_PromptUser {
            get {
                return ResourceManager.GetString("WorkflowMenuStrip_ChangeILS20ToILS30_AndViceVersa_MessageBoxText_PromptUser", _resourceCulture);
            }
        }

        public static string WorkflowNameAndId {
            get {
                return ResourceManager.GetString("WorkflowNameAndId", _resourceCulture);
            }
        }

        public static string WorkflowNesting_LinkedToNestingTemplateToolTip {
            get {
                return ResourceManager.GetString("WorkflowNesting_LinkedToNestingTemplateToolTip", _resourceCulture);
            }
        }

        public static string WorkflowNestingJobCreated {
            get {
                return ResourceManager.GetString("WorkflowNestingJobCreated", _resourceCulture);
            }
        }

        public static string WorkflowNestingStartPostprocessing {
            get {
                return ResourceManager.GetString("WorkflowNestingStartPostprocessing", _resourceCulture);
            }
        }

        public static string WorkflowNestingUnableToDeleteCustomJob {
            get {
                return ResourceManager.GetString("WorkflowNestingUnableToDeleteCustomJob", _resourceCulture);
            }
        }

        public static string WorkflowNoModificationForStandardChanges {
            get {
                return ResourceManager.GetString("WorkflowNoModificationForStandardChanges", _resourceCulture);
            }
        }

        public static string WorkflowOverview_ProofStandard_ImpositionWf_BasicColorManagement {
            get {
                return ResourceManager.GetString("WorkflowOverview_ProofStandard_ImpositionWf_BasicColorManagement", _resourceCulture);
            }
        }

        public static string WorkflowOverview_ProofStandard_SmartHf_ShowRuleSet {
            get {
                return ResourceManager.GetString("WorkflowOverview_ProofStandard_SmartHf_ShowRuleSet", _resourceCulture);
            }
        }

        public static string WorkflowPoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("WorkflowPoolRemoveFromDbFailed", _resourceCulture);
            }
        }

        public static string WorkflowPoolSerializationFailed {
            get {
                return ResourceManager.GetString("WorkflowPoolSerializationFailed", _resourceCulture);
            }
        }

        public static string WorkflowPoolSetStateToDbFailed {
            get {
                return ResourceManager.GetString("WorkflowPoolSetStateToDbFailed", _resourceCulture);
            }
        }

        public static string WorkflowPoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("WorkflowPoolWriteToDbFailed", _resourceCulture);
            }
        }

        public static string WorkflowPriority {
            get {
                return ResourceManager.GetString("WorkflowPriority", _resourceCulture);
            }
        }

        public static string WorkflowProtocolExceptionPrefixJobCreation {
            get {
                return ResourceManager.GetString("WorkflowProtocolExceptionPrefixJobCreation", _resourceCulture);
            }
        }

        public static string WorkFlowRipErrorDescription {
            get {
                return ResourceManager.GetString("WorkFlowRipErrorDescription", _resourceCulture);
            }
        }
    }
}
