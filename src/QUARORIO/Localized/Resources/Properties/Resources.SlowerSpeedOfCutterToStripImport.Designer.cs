namespace QUARORIO.Localized.Resources.Properties {
    
    public partial class Resources {
        
        public static string SlowerSpeedOfCutter {
            get {
                return ResourceManager.GetString("SlowerSpeedOfCutter", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_BothWildchardsUsedWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_BothWildchardsUsedWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ContainsDetailWithFolderConditionWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_ContainsDetailWithFolderConditionWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_DeleteError {
            get {
                return ResourceManager.GetString("SmartHotfolder_DeleteError", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_DifferentNumberOfWildchards {
            get {
                return ResourceManager.GetString("SmartHotfolder_DifferentNumberOfWildchards", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_EditDialog_CaptionEdit {
            get {
                return ResourceManager.GetString("SmartHotfolder_EditDialog_CaptionEdit", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_EditDialog_CaptionNew {
            get {
                return ResourceManager.GetString("SmartHotfolder_EditDialog_CaptionNew", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_EditProofTicket {
            get {
                return ResourceManager.GetString("SmartHotfolder_EditProofTicket", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ExistingRuleSetNameEmptyWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_ExistingRuleSetNameEmptyWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ExistingRuleSetNameWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_ExistingRuleSetNameWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ExportWorkflowMessage {
            get {
                return ResourceManager.GetString("SmartHotfolder_ExportWorkflowMessage", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("SmartHotfolder_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_ImageNameDefaultText {
            get {
                return ResourceManager.GetString("SmartHotfolder_ImageNameDefaultText", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_InvalidCharactersInSubfolderNameError {
            get {
                return ResourceManager.GetString("SmartHotfolder_InvalidCharactersInSubfolderNameError", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_MissingImageFileNameWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_MissingImageFileNameWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_MissingProofStandardProfileWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_MissingProofStandardProfileWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_MissingRuleDetailsWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_MissingRuleDetailsWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_MoreThatOneAsterixUsedWarningDescription {
            get {
                return ResourceManager.GetString("SmartHotfolder_MoreThatOneAsterixUsedWarningDescription", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_RuleSetInUseWarning {
            get {
                return ResourceManager.GetString("SmartHotfolder_RuleSetInUseWarning", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_SubfolderNameEmptyError {
            get {
                return ResourceManager.GetString("SmartHotfolder_SubfolderNameEmptyError", _resourceCulture);
            }
        }
        
        public static string SmartHotfolder_TestPreview_MatchNotFound {
            get {
                return ResourceManager.GetString("SmartHotfolder_TestPreview_MatchNotFound", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderEditDialog_SpotColorSets_EditButtonText {
            get {
                return ResourceManager.GetString("SmartHotfolderEditDialog_SpotColorSets_EditButtonText", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderEditRuleDialog_CustomProfilesFolderInvalid {
            get {
                return ResourceManager.GetString("SmartHotfolderEditRuleDialog_CustomProfilesFolderInvalid", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderEditRuleDialog_CustomProfilesFolderNotSet {
            get {
                return ResourceManager.GetString("SmartHotfolderEditRuleDialog_CustomProfilesFolderNotSet", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderRule_ContainsDetailWithSpotSetThatIsNotAvailableForActivePrintersInWF {
            get {
                return ResourceManager.GetString("SmartHotfolderRule_ContainsDetailWithSpotSetThatIsNotAvailableForActivePrintersInWF", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderRule_Import_NoSpotSetInDB {
            get {
                return ResourceManager.GetString("SmartHotfolderRule_Import_NoSpotSetInDB", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderRule_ImportNotAllowed {
            get {
                return ResourceManager.GetString("SmartHotfolderRule_ImportNotAllowed", _resourceCulture);
            }
        }
        
        public static string SmartHotfolders_DataGridViewColumnHeader_MatchRule {
            get {
                return ResourceManager.GetString("SmartHotfolders_DataGridViewColumnHeader_MatchRule", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_ActivateAllButtonText {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_ActivateAllButtonText", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_Active {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_Active", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_DeactivateAllButtonText {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_DeactivateAllButtonText", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_Priority {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_Priority", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_SpotColorPriorityLabelText {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_SpotColorPriorityLabelText", _resourceCulture);
            }
        }
        
        public static string SmartHotfolderSpotColorSetPriorityDlg_SpotSetName {
            get {
                return ResourceManager.GetString("SmartHotfolderSpotColorSetPriorityDlg_SpotSetName", _resourceCulture);
            }
        }
        
        public static string SmartNozzleClean {
            get {
                return ResourceManager.GetString("SmartNozzleClean", _resourceCulture);
            }
        }
        
        public static string SMTPPasswordEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("SMTPPasswordEmailNotificationSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SMTPPasswordEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("SMTPPasswordEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SMTPServerAddressEmailSettingsDescription {
            get {
                return ResourceManager.GetString("SMTPServerAddressEmailSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SMTPServerAddressEmailSettingsDisplayName {
            get {
                return ResourceManager.GetString("SMTPServerAddressEmailSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SMTPServerPortEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("SMTPServerPortEmailNotificationSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SMTPServerPortEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("SMTPServerPortEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SMTPUserNameEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("SMTPUserNameEmailNotificationSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SMTPUserNameEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("SMTPUserNameEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SpeedInFeedDirection {
            get {
                return ResourceManager.GetString("SpeedInFeedDirection", _resourceCulture);
            }
        }
        
        public static string SpeedInScanDirection {
            get {
                return ResourceManager.GetString("SpeedInScanDirection", _resourceCulture);
            }
        }
        
        public static string Split {
            get {
                return ResourceManager.GetString("Split", _resourceCulture);
            }
        }
        
        public static string SpoolerName {
            get {
                return ResourceManager.GetString("SpoolerName", _resourceCulture);
            }
        }
        
        public static string SpotColor {
            get {
                return ResourceManager.GetString("SpotColor", _resourceCulture);
            }
        }
        
        public static string SpotColor_Black {
            get {
                return ResourceManager.GetString("SpotColor_Black", _resourceCulture);
            }
        }
        
        public static string SpotColor_Calculate_Header {
            get {
                return ResourceManager.GetString("SpotColor_Calculate_Header", _resourceCulture);
            }
        }
        
        public static string SpotColor_Curves_DotGain {
            get {
                return ResourceManager.GetString("SpotColor_Curves_DotGain", _resourceCulture);
            }
        }
        
        public static string SpotColor_Curves_Opacity {
            get {
                return ResourceManager.GetString("SpotColor_Curves_Opacity", _resourceCulture);
            }
        }
        
        public static string SpotColor_Cyan {
            get {
                return ResourceManager.GetString("SpotColor_Cyan", _resourceCulture);
            }
        }
        
        public static string SpotColor_Define_Free {
            get {
                return ResourceManager.GetString("SpotColor_Define_Free", _resourceCulture);
            }
        }
        
        public static string SpotColor_FreeSpot {
            get {
                return ResourceManager.GetString("SpotColor_FreeSpot", _resourceCulture);
            }
        }
        
        public static string SpotColor_FromDB {
            get {
                return ResourceManager.GetString("SpotColor_FromDB", _resourceCulture);
            }
        }
        
        public static string SpotColor_Header {
            get {
                return ResourceManager.GetString("SpotColor_Header", _resourceCulture);
            }
        }
        
        public static string SpotColor_Magenta {
            get {
                return ResourceManager.GetString("SpotColor_Magenta", _resourceCulture);
            }
        }
        
        public static string SpotColor_MultiplyChannel {
            get {
                return ResourceManager.GetString("SpotColor_MultiplyChannel", _resourceCulture);
            }
        }
        
        public static string SpotColor_Opacity {
            get {
                return ResourceManager.GetString("SpotColor_Opacity", _resourceCulture);
            }
        }
        
        public static string SpotColor_Process {
            get {
                return ResourceManager.GetString("SpotColor_Process", _resourceCulture);
            }
        }
        
        public static string SpotColor_SpotColorInfo_Loading {
            get {
                return ResourceManager.GetString("SpotColor_SpotColorInfo_Loading", _resourceCulture);
            }
        }
        
        public static string SpotColor_White {
            get {
                return ResourceManager.GetString("SpotColor_White", _resourceCulture);
            }
        }
        
        public static string SpotColor_WithCalibration {
            get {
                return ResourceManager.GetString("SpotColor_WithCalibration", _resourceCulture);
            }
        }
        
        public static string SpotColor_WithProfile {
            get {
                return ResourceManager.GetString("SpotColor_WithProfile", _resourceCulture);
            }
        }
        
        public static string SpotColor_Yellow {
            get {
                return ResourceManager.GetString("SpotColor_Yellow", _resourceCulture);
            }
        }
        
        public static string SpotColor2 {
            get {
                return ResourceManager.GetString("SpotColor2", _resourceCulture);
            }
        }
        
        public static string SpotColorChannelsUsingSameAngle {
            get {
                return ResourceManager.GetString("SpotColorChannelsUsingSameAngle", _resourceCulture);
            }
        }
        
        public static string SpotColorComboPrefix {
            get {
                return ResourceManager.GetString("SpotColorComboPrefix", _resourceCulture);
            }
        }
        
        public static string SpotColorDataBase_NotExist {
            get {
                return ResourceManager.GetString("SpotColorDataBase_NotExist", _resourceCulture);
            }
        }
        
        public static string SpotColorDlg_EskoInkbook {
            get {
                return ResourceManager.GetString("SpotColorDlg_EskoInkbook", _resourceCulture);
            }
        }
        
        public static string SpotColorDlg_SunInkbook {
            get {
                return ResourceManager.GetString("SpotColorDlg_SunInkbook", _resourceCulture);
            }
        }
        
        public static string SpotColorDuplication {
            get {
                return ResourceManager.GetString("SpotColorDuplication", _resourceCulture);
            }
        }
        
        public static string SpotColorEditor_StartError {
            get {
                return ResourceManager.GetString("SpotColorEditor_StartError", _resourceCulture);
            }
        }
        
        public static string SpotColorFilter_AllSpotColor {
            get {
                return ResourceManager.GetString("SpotColorFilter_AllSpotColor", _resourceCulture);
            }
        }
        
        public static string SpotColorFilter_CustomSpotColor {
            get {
                return ResourceManager.GetString("SpotColorFilter_CustomSpotColor", _resourceCulture);
            }
        }
        
        public static string SpotColorFilter_QUARORIOSpotColor {
            get {
                return ResourceManager.GetString("SpotColorFilter_QUARORIOSpotColor", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_ActualValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_ActualValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_AvgValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_AvgValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_CalibrationSetValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_CalibrationSetValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_DateValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_DateValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_FullToneValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_FullToneValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_GradientValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_GradientValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_InGamutValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_InGamutValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_IterationNoValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_IterationNoValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_MaxValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_MaxValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_NameValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_NameValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_PrinterTypeValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_PrinterTypeValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_ProofStandardValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_ProofStandardValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_ReportValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_ReportValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_SpotColorSetValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_SpotColorSetValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetAValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetAValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetBValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetBValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetCValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetCValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetKValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetKValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetLValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetLValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetMValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetMValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TargetYValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TargetYValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_Report_TimeValue {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Report_TimeValue", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrintedEnabledFileoutSim {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrintedEnabledFileoutSim", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrinterIsDeleted {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrinterIsDeleted", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrinterNotFound {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrinterNotFound", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrinterTypeNotFound {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrinterTypeNotFound", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrinterTypeWithoutMeasureDevice {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrinterTypeWithoutMeasureDevice", _resourceCulture);
            }
        }
        
        public static string SpotColorIterationWizard_StartCheck_PrinterWithoutMeasureDevice {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_StartCheck_PrinterWithoutMeasureDevice", _resourceCulture);
            }
        }
        
        public static string SpotColorName {
            get {
                return ResourceManager.GetString("SpotColorName", _resourceCulture);
            }
        }
        
        public static string SpotColorNameAndId {
            get {
                return ResourceManager.GetString("SpotColorNameAndId", _resourceCulture);
            }
        }
        
        public static string SpotColorNotFound {
            get {
                return ResourceManager.GetString("SpotColorNotFound", _resourceCulture);
            }
        }
        
        public static string SpotColorsOnly {
            get {
                return ResourceManager.GetString("SpotColorsOnly", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationAverageDeltaEAllColors {
            get {
                return ResourceManager.GetString("SpotColorVerificationAverageDeltaEAllColors", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationAverageDeltaEInGamutColors {
            get {
                return ResourceManager.GetString("SpotColorVerificationAverageDeltaEInGamutColors", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationMaxDeltaEAllColors {
            get {
                return ResourceManager.GetString("SpotColorVerificationMaxDeltaEAllColors", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationMaxDeltaEInGamutColors {
            get {
                return ResourceManager.GetString("SpotColorVerificationMaxDeltaEInGamutColors", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationNoTargetValues {
            get {
                return ResourceManager.GetString("SpotColorVerificationNoTargetValues", _resourceCulture);
            }
        }
        
        public static string SpotColorVerificationOutOfGamut {
            get {
                return ResourceManager.GetString("SpotColorVerificationOutOfGamut", _resourceCulture);
            }
        }
        
        public static string SpotColorXmlFile {
            get {
                return ResourceManager.GetString("SpotColorXmlFile", _resourceCulture);
            }
        }
        
        public static string SpotDbTypeEsko {
            get {
                return ResourceManager.GetString("SpotDbTypeEsko", _resourceCulture);
            }
        }
        
        public static string SpotDbTypeSun {
            get {
                return ResourceManager.GetString("SpotDbTypeSun", _resourceCulture);
            }
        }
        
        public static string SpotSet {
            get {
                return ResourceManager.GetString("SpotSet", _resourceCulture);
            }
        }
        
        public static string SpotSet1 {
            get {
                return ResourceManager.GetString("SpotSet1", _resourceCulture);
            }
        }
        
        public static string sqrft {
            get {
                return ResourceManager.GetString("sqrft", _resourceCulture);
            }
        }
        
        public static string sqrm {
            get {
                return ResourceManager.GetString("sqrm", _resourceCulture);
            }
        }
        
        public static string Squarefeet {
            get {
                return ResourceManager.GetString("Squarefeet", _resourceCulture);
            }
        }
        
        public static string Squaremeter {
            get {
                return ResourceManager.GetString("Squaremeter", _resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", _resourceCulture);
            }
        }
        
        public static string Standard_MX4MX5Filter {
            get {
                return ResourceManager.GetString("Standard_MX4MX5Filter", _resourceCulture);
            }
        }
        
        public static string Standard_MXProfilesFilter {
            get {
                return ResourceManager.GetString("Standard_MXProfilesFilter", _resourceCulture);
            }
        }
        
        public static string StandardAPIJob {
            get {
                return ResourceManager.GetString("StandardAPIJob", _resourceCulture);
            }
        }
        
        public static string StandardComboPrefix {
            get {
                return ResourceManager.GetString("StandardComboPrefix", _resourceCulture);
            }
        }
        
        public static string StandardFilter_AllCalibration {
            get {
                return ResourceManager.GetString("StandardFilter_AllCalibration", _resourceCulture);
            }
        }
        
        public static string StandardFilter_AllStandard {
            get {
                return ResourceManager.GetString("StandardFilter_AllStandard", _resourceCulture);
            }
        }
        
        public static string StandardFilter_CustomStandards {
            get {
                return ResourceManager.GetString("StandardFilter_CustomStandards", _resourceCulture);
            }
        }
        
        public static string StandardFilter_QuarorioStandards {
            get {
                return ResourceManager.GetString("StandardFilter_QuarorioStandards", _resourceCulture);
            }
        }
        
        public static string StandardFilter_InstalledPrinters {
            get {
                return ResourceManager.GetString("StandardFilter_InstalledPrinters", _resourceCulture);
            }
        }
        
        public static string StandardNameAndId {
            get {
                return ResourceManager.GetString("StandardNameAndId", _resourceCulture);
            }
        }
        
        public static string StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_Plural {
            get {
                return ResourceManager.GetString("StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_Plural", _resourceCulture);
            }
        }
        
        public static string StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_Singular {
            get {
                return ResourceManager.GetString("StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_Singular", _resourceCulture);
            }
        }
        
        public static string Standards_ColorManagement_ButtonText {
            get {
                return ResourceManager.GetString("Standards_ColorManagement_ButtonText", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_ButtonText {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_ButtonText", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromContone {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromContone", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromContoneMX5 {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromContoneMX5", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromDotProof {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromDotProof", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromICC {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromICC", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromMeasuredJobs {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_GeneratePCstandard_ContextMenu_FromMeasuredJobs", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_OpenFileColumn_Filter {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_OpenFileColumn_Filter", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_ProofControlStandardColumn_HeaderText {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_ProofControlStandardColumn_HeaderText", _resourceCulture);
            }
        }
        
        public static string Standards_ProofControlAddOn_TabTitle {
            get {
                return ResourceManager.GetString("Standards_ProofControlAddOn_TabTitle", _resourceCulture);
            }
        }
        
        public static string StandardsCombos_PrinterNameFormat {
            get {
                return ResourceManager.GetString("StandardsCombos_PrinterNameFormat", _resourceCulture);
            }
        }
        
        public static string Standbytimemode {
            get {
                return ResourceManager.GetString("Standbytimemode", _resourceCulture);
            }
        }
        
        public static string StandbytimemodeDescription {
            get {
                return ResourceManager.GetString("StandbytimemodeDescription", _resourceCulture);
            }
        }
        
        public static string StartAddImages {
            get {
                return ResourceManager.GetString("StartAddImages", _resourceCulture);
            }
        }
        
        public static string StartAddJobStrips {
            get {
                return ResourceManager.GetString("StartAddJobStrips", _resourceCulture);
            }
        }
        
        public static string StartAutoCaliWizardErrorCaption {
            get {
                return ResourceManager.GetString("StartAutoCaliWizardErrorCaption", _resourceCulture);
            }
        }
        
        public static string StartAutoPlacement {
            get {
                return ResourceManager.GetString("StartAutoPlacement", _resourceCulture);
            }
        }
        
        public static string StartCalibrationeWhenPrinterNetworkIslowQuality {
            get {
                return ResourceManager.GetString("StartCalibrationeWhenPrinterNetworkIslowQuality", _resourceCulture);
            }
        }
        
        public static string StartCaliCreationWizard {
            get {
                return ResourceManager.GetString("StartCaliCreationWizard", _resourceCulture);
            }
        }
        
        public static string StartCopy {
            get {
                return ResourceManager.GetString("StartCopy", _resourceCulture);
            }
        }
        
        public static string StartPaperFeedAdjustment {
            get {
                return ResourceManager.GetString("StartPaperFeedAdjustment", _resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", _resourceCulture);
            }
        }
        
        public static string StatusbarLicenseExpired {
            get {
                return ResourceManager.GetString("StatusbarLicenseExpired", _resourceCulture);
            }
        }
        
        public static string StatusbarLicenseKlicks {
            get {
                return ResourceManager.GetString("StatusbarLicenseKlicks", _resourceCulture);
            }
        }
        
        public static string StatusbarLicenseTimed {
            get {
                return ResourceManager.GetString("StatusbarLicenseTimed", _resourceCulture);
            }
        }
        
        public static string StatusbarLicenseUnlimited {
            get {
                return ResourceManager.GetString("StatusbarLicenseUnlimited", _resourceCulture);
            }
        }
        
        public static string StrengthOfCuttingPressure {
            get {
                return ResourceManager.GetString("StrengthOfCuttingPressure", _resourceCulture);
            }
        }
        
        public static string StrengthOfVaccum {
            get {
                return ResourceManager.GetString("StrengthOfVaccum", _resourceCulture);
            }
        }
        
        public static string String {
            get {
                return ResourceManager.GetString("String", _resourceCulture);
            }
        }
        
        public static string StringCombineForThree {
            get {
                return ResourceManager.GetString("StringCombineForThree", _resourceCulture);
            }
        }
        
        public static string Strip_Button_DeleteStrip_Text {
            get {
                return ResourceManager.GetString("Strip_Button_DeleteStrip_Text", _resourceCulture);
            }
        }
        
        public static string Strip_Caption_Text {
            get {
                return ResourceManager.GetString("Strip_Caption_Text", _resourceCulture);
            }
        }
        
        public static string Strip_Import_Caption_Text {
            get {
                return ResourceManager.GetString("Strip_Import_Caption_Text", _resourceCulture);
            }
        }
        
        public static string Strip_Import_Measurement_Device {
            get {
                return ResourceManager.GetString("Strip_Import_Measurement_Device", _resourceCulture);
            }
        }
        
        public static string Strip_Import_Preview {
            get {
                return ResourceManager.GetString("Strip_Import_Preview", _resourceCulture);
            }
        }
        
        public static string Strip_Import_ProofControlDefinitionFile_Text {
            get {
                return ResourceManager.GetString("Strip_Import_ProofControlDefinitionFile_Text", _resourceCulture);
            }
        }
        
        public static string Strip_Import_ProofControlDefinitionFile_ToolTipText {
            get {
                return ResourceManager.GetString("Strip_Import_ProofControlDefinitionFile_ToolTipText", _resourceCulture);
            }
        }
        
        public static string Strip_Import_Strip_Type {
            get {
                return ResourceManager.GetString("Strip_Import_Strip_Type", _resourceCulture);
            }
        }
    }
}
