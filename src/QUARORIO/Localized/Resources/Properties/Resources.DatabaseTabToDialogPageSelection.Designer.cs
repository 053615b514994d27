namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
        public static string DatabaseTab_Toolbar_Button_Expand {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Expand", _resourceCulture);
            }
        }
        public static string DatabaseTab_Toolbar_Button_Export {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Export", _resourceCulture);
            }
        }
        public static string DatabaseTab_Toolbar_Button_Import {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Import", _resourceCulture);
            }
        }
        public static string DatabaseTab_Toolbar_Button_Remove {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Remove", _resourceCulture);
            }
        }
        public static string DatabaseTab_Toolbar_Button_Upload {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Upload", _resourceCulture);
            }
        }
        public static string DatabaseTab_Tree_AddMore_MoreThenOneItemInMenu {
            get {
                return ResourceManager.GetString("DatabaseTab_Tree_AddMore_MoreThenOneItemInMenu", _resourceCulture);
            }
        }
        public static string DatabaseTab_Tree_AddMore_OnlyOneItemInMenu_Printer {
            get {
                return ResourceManager.GetString("DatabaseTab_Tree_AddMore_OnlyOneItemInMenu_Printer", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_ChannelMappingEditDialog_ActionType {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_ChannelMappingEditDialog_ActionType", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_ChannelMappingEditDialog_AliasName {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_ChannelMappingEditDialog_AliasName", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_ChannelMappingEditDialog_InputChannelName {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_ChannelMappingEditDialog_InputChannelName", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_ImageOrFolderRuleValue {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_ImageOrFolderRuleValue", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_MatchRule {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_MatchRule", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_Proof {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_Proof", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets_ColumnHeaderText {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets_ColumnHeaderText", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_Template {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_Template", _resourceCulture);
            }
        }
        public static string DataGridViewHeaderText_SmartHotfolderEditDialog_ViewItems {
            get {
                return ResourceManager.GetString("DataGridViewHeaderText_SmartHotfolderEditDialog_ViewItems", _resourceCulture);
            }
        }
        public static string DateTimeFormat {
            get {
                return ResourceManager.GetString("DateTimeFormat", _resourceCulture);
            }
        }
        public static string DB_StandardTab_AddMediaCB_TitleInPaperComboForRollPaper {
            get {
                return ResourceManager.GetString("DB_StandardTab_AddMediaCB_TitleInPaperComboForRollPaper", _resourceCulture);
            }
        }
        public static string DB_StandardTab_AddMediaCB_TitleInPaperComboForSheetPaper {
            get {
                return ResourceManager.GetString("DB_StandardTab_AddMediaCB_TitleInPaperComboForSheetPaper", _resourceCulture);
            }
        }
        public static string DbStripXmlInWrongFormat1 {
            get {
                return ResourceManager.GetString("DbStripXmlInWrongFormat1", _resourceCulture);
            }
        }
        public static string DbStripXmlInWrongFormat2 {
            get {
                return ResourceManager.GetString("DbStripXmlInWrongFormat2", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_NoCaliForSelectedPrinterMedia {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_NoCaliForSelectedPrinterMedia", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_NoMediaForSelectedPrinterType {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_NoMediaForSelectedPrinterType", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_NoPrinterSelectd {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_NoPrinterSelectd", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_NoSpotColorsForSelectedPrinterMediaCali {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_NoSpotColorsForSelectedPrinterMediaCali", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_NoStandardForSelectedPrinterMediaCali {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_NoStandardForSelectedPrinterMediaCali", _resourceCulture);
            }
        }
        public static string DBTab_ActivationDlg_ErrorMsg_PrinterInstanceNtReady {
            get {
                return ResourceManager.GetString("DBTab_ActivationDlg_ErrorMsg_PrinterInstanceNtReady", _resourceCulture);
            }
        }
        public static string DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_ExplanationTextOnMsgBox {
            get {
                return ResourceManager.GetString("DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_Expl" +
                        "anationTextOnMsgBox", _resourceCulture);
            }
        }
        public static string DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_QuestionTextOnMsgBox {
            get {
                return ResourceManager.GetString("DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_Ques" +
                        "tionTextOnMsgBox", _resourceCulture);
            }
        }
        public static string DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_TitleForMsgeBox {
            get {
                return ResourceManager.GetString("DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_Titl" +
                        "eForMsgeBox", _resourceCulture);
            }
        }
        public static string DbUpdatesBackgroundWorkerStoppedWorking {
            get {
                return ResourceManager.GetString("DbUpdatesBackgroundWorkerStoppedWorking", _resourceCulture);
            }
        }
        public static string Deactivated {
            get {
                return ResourceManager.GetString("Deactivated", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_CalibrationDeactivated {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_CalibrationDeactivated", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_MediaDeactivated {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_MediaDeactivated", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterUpdate_ProgressBarMessage_ObtainInformation {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterUpdate_ProgressBarMessage_ObtainInformation", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrepareSpots {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrepareSpots", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrepareStandards {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrepareStandards", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrinterDeactivated {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrinterDeactivated", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_SpotColorDeactivated {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_SpotColorDeactivated", _resourceCulture);
            }
        }
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_StandardDeactivated {
            get {
                return ResourceManager.GetString("DeactivateUnusedItemsAfterupdate_ProgressBarMessage_StandardDeactivated", _resourceCulture);
            }
        }
        public static string DeactivateWorkflow {
            get {
                return ResourceManager.GetString("DeactivateWorkflow", _resourceCulture);
            }
        }
        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", _resourceCulture);
            }
        }
        public static string DefaultBackupFolderPathDescription {
            get {
                return ResourceManager.GetString("DefaultBackupFolderPathDescription", _resourceCulture);
            }
        }
        public static string DefaultBackupFolderPathDisplayName {
            get {
                return ResourceManager.GetString("DefaultBackupFolderPathDisplayName", _resourceCulture);
            }
        }
        public static string DefaultCleanupSettings {
            get {
                return ResourceManager.GetString("DefaultCleanupSettings", _resourceCulture);
            }
        }
        public static string DefaultCmykIccProfile {
            get {
                return ResourceManager.GetString("DefaultCmykIccProfile", _resourceCulture);
            }
        }
        public static string DefaultCmykIccProfile2 {
            get {
                return ResourceManager.GetString("DefaultCmykIccProfile2", _resourceCulture);
            }
        }
        public static string DefaultFont {
            get {
                return ResourceManager.GetString("DefaultFont", _resourceCulture);
            }
        }
        public static string DefaultFontDirectory {
            get {
                return ResourceManager.GetString("DefaultFontDirectory", _resourceCulture);
            }
        }
        public static string DefaultFontFolderDescription {
            get {
                return ResourceManager.GetString("DefaultFontFolderDescription", _resourceCulture);
            }
        }
        public static string DefaultFontForFontReplacement {
            get {
                return ResourceManager.GetString("DefaultFontForFontReplacement", _resourceCulture);
            }
        }
        public static string DefaultJobConfigXmlFile {
            get {
                return ResourceManager.GetString("DefaultJobConfigXmlFile", _resourceCulture);
            }
        }
        public static string DefaultJobTemplates {
            get {
                return ResourceManager.GetString("DefaultJobTemplates", _resourceCulture);
            }
        }
        public static string DefaultParentPaper {
            get {
                return ResourceManager.GetString("DefaultParentPaper", _resourceCulture);
            }
        }
        public static string DefaultRgbIccProfile {
            get {
                return ResourceManager.GetString("DefaultRgbIccProfile", _resourceCulture);
            }
        }
        public static string DefaultRgbIccProfile2 {
            get {
                return ResourceManager.GetString("DefaultRgbIccProfile2", _resourceCulture);
            }
        }
        public static string Defaults {
            get {
                return ResourceManager.GetString("Defaults", _resourceCulture);
            }
        }
        public static string DefaultSeparationType {
            get {
                return ResourceManager.GetString("DefaultSeparationType", _resourceCulture);
            }
        }
        public static string DefaultSpotDBGradation {
            get {
                return ResourceManager.GetString("DefaultSpotDBGradation", _resourceCulture);
            }
        }
        public static string DefaultWorkflowConfigXmlFile {
            get {
                return ResourceManager.GetString("DefaultWorkflowConfigXmlFile", _resourceCulture);
            }
        }
        public static string DefinitionOfBorder {
            get {
                return ResourceManager.GetString("DefinitionOfBorder", _resourceCulture);
            }
        }
        public static string DeleteBackupFilesAfter {
            get {
                return ResourceManager.GetString("DeleteBackupFilesAfter", _resourceCulture);
            }
        }
        public static string DeleteFilesAfter {
            get {
                return ResourceManager.GetString("DeleteFilesAfter", _resourceCulture);
            }
        }
        public static string DeleteJobConfirmationDialog_DeleteAllQuestionMessage {
            get {
                return ResourceManager.GetString("DeleteJobConfirmationDialog_DeleteAllQuestionMessage", _resourceCulture);
            }
        }
        public static string DeleteJobFromFTPAfterDownloadJobImportFTPSettingsDescription {
            get {
                return ResourceManager.GetString("DeleteJobFromFTPAfterDownloadJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        public static string DeleteJobFromFTPAfterDownloadJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("DeleteJobFromFTPAfterDownloadJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        public static string DeleteJobsMethod {
            get {
                return ResourceManager.GetString("DeleteJobsMethod", _resourceCulture);
            }
        }
        public static string DeletePrinter_InfoMessage_AttemptToDeletePrinters {
            get {
                return ResourceManager.GetString("DeletePrinter_InfoMessage_AttemptToDeletePrinters", _resourceCulture);
            }
        }
        public static string DeletePrinter_Message_CantDelete_HaveWorkflows {
            get {
                return ResourceManager.GetString("DeletePrinter_Message_CantDelete_HaveWorkflows", _resourceCulture);
            }
        }
        public static string DeletePrinter_WarningMessage_PrinterUsedInJobs {
            get {
                return ResourceManager.GetString("DeletePrinter_WarningMessage_PrinterUsedInJobs", _resourceCulture);
            }
        }
        public static string DeletePrinters_StringPrinters_Plural {
            get {
                return ResourceManager.GetString("DeletePrinters_StringPrinters_Plural", _resourceCulture);
            }
        }
        public static string DeletePrinters_WarningMessage_OneOrMoreButNotAllPrintersUsedByWorkflow {
            get {
                return ResourceManager.GetString("DeletePrinters_WarningMessage_OneOrMoreButNotAllPrintersUsedByWorkflow", _resourceCulture);
            }
        }
        public static string DeltaDocument {
            get {
                return ResourceManager.GetString("DeltaDocument", _resourceCulture);
            }
        }
        public static string DeltaE_MeasurementValues {
            get {
                return ResourceManager.GetString("DeltaE_MeasurementValues", _resourceCulture);
            }
        }
        public static string Depth {
            get {
                return ResourceManager.GetString("Depth", _resourceCulture);
            }
        }
        public static string Desc_System_EskoSmartColurSpotSetsDescription {
            get {
                return ResourceManager.GetString("Desc_System_EskoSmartColurSpotSetsDescription", _resourceCulture);
            }
        }
        public static string Desktop {
            get {
                return ResourceManager.GetString("Desktop", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_CustomICC_NotRGB {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_CustomICC_NotRGB", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_InvalidConnectionTip {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_InvalidConnectionTip", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoInternalMeasDevTip {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoInternalMeasDevTip", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoNameTip {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoNameTip", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoPrinterTypeTip {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoPrinterTypeTip", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoSNMPSettings {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoSNMPSettings", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoSpoolerTip {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoSpoolerTip", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_NoUSBDevice {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_NoUSBDevice", _resourceCulture);
            }
        }
        public static string Dialog_AddPrinter_PrinterNameTooLong {
            get {
                return ResourceManager.GetString("Dialog_AddPrinter_PrinterNameTooLong", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_AlreadyInstalled {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_AlreadyInstalled", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_SpotColors_AddCalisetSpotColors {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_SpotColors_AddCalisetSpotColors", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_SpotColors_AddMediaCalisetSpotColors {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_SpotColors_AddMediaCalisetSpotColors", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_SpotColors_AddPrinterMediaCalisetSpotColors {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_SpotColors_AddPrinterMediaCalisetSpotColors", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_SpotColors_AddSpotColors {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_SpotColors_AddSpotColors", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_Standards_AddCalisetStandards {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_Standards_AddCalisetStandards", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_Standards_AddMediaCalisetStandards {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_Standards_AddMediaCalisetStandards", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_Standards_AddPrinterMediaCalisetStandard {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_Standards_AddPrinterMediaCalisetStandard", _resourceCulture);
            }
        }
        public static string Dialog_AddRemove_Standards_AddStandards {
            get {
                return ResourceManager.GetString("Dialog_AddRemove_Standards_AddStandards", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_HasDuplicateCalieDetailsTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_HasDuplicateCalieDetailsTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_MeasurementInitialCali {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_MeasurementInitialCali", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NameTooLongTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NameTooLongTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NoInitialCaliTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NoInitialCaliTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NoMeasurementTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NoMeasurementTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NoNameTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NoNameTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NoPaperTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NoPaperTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_NoPrinterIcc {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_NoPrinterIcc", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_PrinterICCNotDefined {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_PrinterICCNotDefined", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_ProfileCaliTypeMismatch {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_ProfileCaliTypeMismatch", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_ReservedNameTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_ReservedNameTip", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_WrongPrinterIcc {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_WrongPrinterIcc", _resourceCulture);
            }
        }
        public static string Dialog_CaliContainer_WrongPropertiesTip {
            get {
                return ResourceManager.GetString("Dialog_CaliContainer_WrongPropertiesTip", _resourceCulture);
            }
        }
        public static string Dialog_Channels_SpotColorDefined {
            get {
                return ResourceManager.GetString("Dialog_Channels_SpotColorDefined", _resourceCulture);
            }
        }
        public static string Dialog_Channels_StdSpotColorSet {
            get {
                return ResourceManager.GetString("Dialog_Channels_StdSpotColorSet", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_ColorSpaceNotCorrect {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_ColorSpaceNotCorrect", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_ColorSpaceNotCorrectCT {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_ColorSpaceNotCorrectCT", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_ColorSpaceNotCorrectLW {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_ColorSpaceNotCorrectLW", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_ColorSpaceNotCorrectStandard {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_ColorSpaceNotCorrectStandard", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_NoPreProz {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_NoPreProz", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_PreprozCTNotComplete {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_PreprozCTNotComplete", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_PreprozLWNotComplete {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_PreprozLWNotComplete", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_PreprozNotComplete {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_PreprozNotComplete", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_ProfileNotDefined {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_ProfileNotDefined", _resourceCulture);
            }
        }
        public static string Dialog_ColorManage_StdNotComplete {
            get {
                return ResourceManager.GetString("Dialog_ColorManage_StdNotComplete", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsISONormVersioned {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsISONormVersioned", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormAnalysisType {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormAnalysisType", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormAnalysisTypeTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormAnalysisTypeTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaE {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaE", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaETooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaETooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRule {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRule", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRuleTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRuleTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRule {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRule", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRuleTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRuleTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaE {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaE", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaETooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaETooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00Rule {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00Rule", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00RuleTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00RuleTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRule {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRule", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRuleTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRuleTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormRuleSet {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormRuleSet", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisType {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisType", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisTypeTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisTypeTooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaE {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaE", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaETooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaETooltip", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSubstrateRule {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSubstrateRule", _resourceCulture);
            }
        }
        public static string Dialog_EditStandardDialogue_StandardIsoNormSubstrateRuleTooltip {
            get {
                return ResourceManager.GetString("Dialog_EditStandardDialogue_StandardIsoNormSubstrateRuleTooltip", _resourceCulture);
            }
        }
        public static string Dialog_File_CalculatePreview {
            get {
                return ResourceManager.GetString("Dialog_File_CalculatePreview", _resourceCulture);
            }
        }
        public static string Dialog_OpenImageDialog_SelectCustomStandard {
            get {
                return ResourceManager.GetString("Dialog_OpenImageDialog_SelectCustomStandard", _resourceCulture);
            }
        }
        public static string Dialog_PageSelection_PageRangeInvalid {
            get {
                return ResourceManager.GetString("Dialog_PageSelection_PageRangeInvalid", _resourceCulture);
            }
        }
    }
}
