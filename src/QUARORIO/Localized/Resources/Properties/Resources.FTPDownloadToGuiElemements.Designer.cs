namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {

        public static string FTPDownloadUserNameJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadUserNameJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string FtpUploadControl_ClearList {
            get {
                return ResourceManager.GetString("FtpUploadControl_ClearList", _resourceCulture);
            }
        }
        
        public static string FurtherErrorDescription {
            get {
                return ResourceManager.GetString("FurtherErrorDescription", _resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", _resourceCulture);
            }
        }
        
        public static string General_Title {
            get {
                return ResourceManager.GetString("General_Title", _resourceCulture);
            }
        }
        
        public static string QUARORIO_NewVersionInstallation_ConfirmationHeading {
            get {
                return ResourceManager.GetString("QUARORIO_NewVersionInstallation_ConfirmationHeading", _resourceCulture);
            }
        }
        
        public static string QUARORIO_NewVersionInstallation_CaliWizardWarning {
            get {
                return ResourceManager.GetString("QUARORIO_NewVersionInstallation_CaliWizardWarning", _resourceCulture);
            }
        }
        
        public static string QUARORIO_NewVersionInstallation_ConfirmationQuestion {
            get {
                return ResourceManager.GetString("QUARORIO_NewVersionInstallation_ConfirmationQuestion", _resourceCulture);
            }
        }
        
        public static string QUARORIO_NewSetupInstallation_ConfirmationQuestion {
            get {
                return ResourceManager.GetString("QUARORIO_NewSetupInstallation_ConfirmationQuestion", _resourceCulture);
            }
        }
        
        public static string QUARORIO_CheckBoxText_DoNotAskAgain {
            get {
                return ResourceManager.GetString("QUARORIO_CheckBoxText_DoNotAskAgain", _resourceCulture);
            }
        }
        
        public static string QUARORIO_ColorProofIsUpToDate {
            get {
                return ResourceManager.GetString("QUARORIO_ColorProofIsUpToDate", _resourceCulture);
            }
        }
        
        public static string GeneralSettings {
            get {
                return ResourceManager.GetString("GeneralSettings", _resourceCulture);
            }
        }
        
        public static string GeneralSettings_CleanupTimeLimit_DisplayValue {
            get {
                return ResourceManager.GetString("GeneralSettings_CleanupTimeLimit_DisplayValue", _resourceCulture);
            }
        }
        
        public static string GeneralSettings_CleanupTimeUnit_DisplayValue {
            get {
                return ResourceManager.GetString("GeneralSettings_CleanupTimeUnit_DisplayValue", _resourceCulture);
            }
        }
        
        public static string GenericEps {
            get {
                return ResourceManager.GetString("GenericEps", _resourceCulture);
            }
        }
        
        public static string GenericError_UnexpectedException {
            get {
                return ResourceManager.GetString("GenericError_UnexpectedException", _resourceCulture);
            }
        }
        
        public static string GetJobStatusMessage_JobInErrorMessage {
            get {
                return ResourceManager.GetString("GetJobStatusMessage_JobInErrorMessage", _resourceCulture);
            }
        }
        
        public static string GetJobStatusMessage_JobPrintedAndVerifiedMessage {
            get {
                return ResourceManager.GetString("GetJobStatusMessage_JobPrintedAndVerifiedMessage", _resourceCulture);
            }
        }
        
        public static string GetJobStatusMessage_JobPrintedAndVerifiedWithVerificationFailedMessage {
            get {
                return ResourceManager.GetString("GetJobStatusMessage_JobPrintedAndVerifiedWithVerificationFailedMessage", _resourceCulture);
            }
        }
        
        public static string GetJobStatusMessage_JobPrintedMessage {
            get {
                return ResourceManager.GetString("GetJobStatusMessage_JobPrintedMessage", _resourceCulture);
            }
        }
        
        public static string GL_Mail_Subject_ImportJobState {
            get {
                return ResourceManager.GetString("GL_Mail_Subject_ImportJobState", _resourceCulture);
            }
        }
        
        public static string GL_System_EskoSmartColurSpotSets {
            get {
                return ResourceManager.GetString("GL_System_EskoSmartColurSpotSets", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_DefHotFolderName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_DefHotFolderName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_DefHotFolderPath {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_DefHotFolderPath", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_DefPrinterName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_DefPrinterName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_ENoWizardManager {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_ENoWizardManager", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TAddHotFolder {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TAddHotFolder", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TAddHotFolderTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TAddHotFolderTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TAutoSaveSettings {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TAutoSaveSettings", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TBrowsePath {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TBrowsePath", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TCalibrateNow {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TCalibrateNow", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TCalibrationInfo {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TCalibrationInfo", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TCalibrationInfoNoCaliSet {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TCalibrationInfoNoCaliSet", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TCaliSet {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TCaliSet", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TColorManagement {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TColorManagement", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TCommType {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TCommType", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TDelAfterProcess {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TDelAfterProcess", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TFilter {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TFilter", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TFilterContent {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TFilterContent", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TFinish {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TFinish", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TFinishTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TFinishTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderCreated {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderCreated", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderNameEmpty {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderNameEmpty", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderNameInvalid {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderNameInvalid", _resourceCulture);
            }
        }

        public static string IpBatch_CheckInputs {
            get {
                return ResourceManager.GetString("IpBatch_CheckInputs", _resourceCulture);
            }
        }

        public static string IpBatch_Updated {
            get {
                return ResourceManager.GetString("IpBatch_Updated", _resourceCulture);
            }
        }
        public static string IpBatch_Info {
            get {
                return ResourceManager.GetString("IpBatch_Info", _resourceCulture);
            }
        }
        public static string IpBatch_Succ_Updated {
            get {
                return ResourceManager.GetString("IpBatch_Succ_Updated", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderNameInvalidChar {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderNameInvalidChar", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderNameNotUnique {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderNameNotUnique", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderOptions {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderOptions", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderOptionsTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderOptionsTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderPath {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderPath", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderPathEmpty {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderPathEmpty", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderPathInvalid {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderPathInvalid", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_THotFolderPathNotExist {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_THotFolderPathNotExist", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TIgnoreSettings {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TIgnoreSettings", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TLabelContent {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TLabelContent", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TLabelWedgeMarker {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TLabelWedgeMarker", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterCreated {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterCreated", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterModel {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterModel", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterNameEmpty {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterNameEmpty", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterNameInvalid {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterNameInvalid", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterNameInvalidChar {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterNameInvalidChar", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterNameNotUnique {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterNameNotUnique", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterSelection {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterSelection", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterSelectionTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterSelectionTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterSettingsInfo {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterSettingsInfo", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TPrinterSettingsTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TPrinterSettingsTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TProofStandard {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TProofStandard", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TSelectHotFolderDir {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TSelectHotFolderDir", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TStandardVersionPaper {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TStandardVersionPaper", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TStatusHotFolderName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TStatusHotFolderName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TStatusPrinterModel {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TStatusPrinterModel", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TStatusPrinterName {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TStatusPrinterName", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TWelcomeText1 {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TWelcomeText1", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TWelcomeText2 {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TWelcomeText2", _resourceCulture);
            }
        }
        
        public static string QUARORIO_AddPrinterWizard_TWelcomeTitle {
            get {
                return ResourceManager.GetString("QUARORIO_AddPrinterWizard_TWelcomeTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_Bottom {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_Bottom", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_Left {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_Left", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_LongEdge {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_LongEdge", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_Right {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_Right", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_ShortEdge {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_ShortEdge", _resourceCulture);
            }
        }
        
        public static string QUARORIO_BasicTypes_Types_ElementPostion_Top {
            get {
                return ResourceManager.GetString("QUARORIO_BasicTypes_Types_ElementPostion_Top", _resourceCulture);
            }
        }
        
        public static string QuarorioBackupRestorePrinter_PrinterICCNotFound_Warrning {
            get {
                return ResourceManager.GetString("QuarorioBackupRestorePrinter_PrinterICCNotFound_Warrning", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingActivateChannelMapping {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingActivateChannelMapping", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingInfo {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingInfo", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingPreview {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingPreview", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingViewAction {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingViewAction", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingViewAliasName {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingViewAliasName", _resourceCulture);
            }
        }
        
        public static string QuarorioChannelMappingViewInputChannelName {
            get {
                return ResourceManager.GetString("QuarorioChannelMappingViewInputChannelName", _resourceCulture);
            }
        }
        
        public static string QuarorioContainerDownloadProgressBar_DownloadProgress {
            get {
                return ResourceManager.GetString("QuarorioContainerDownloadProgressBar_DownloadProgress", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgress_TaskName_FileName {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgress_TaskName_FileName", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgress_TaskName_Job {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgress_TaskName_Job", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgress_TaskName_SeparationPattern {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgress_TaskName_SeparationPattern", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgress_TaskType_Exporting {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgress_TaskType_Exporting", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgress_TaskType_Importing {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgress_TaskType_Importing", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportProgressBar_ExportImportProgress {
            get {
                return ResourceManager.GetString("QuarorioExportImportProgressBar_ExportImportProgress", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportStandard_UnsupportedOpenColorStandardVersion {
            get {
                return ResourceManager.GetString("QuarorioExportImportStandard_UnsupportedOpenColorStandardVersion", _resourceCulture);
            }
        }
        
        public static string QuarorioExportImportWorkflow_SmartAutoHf_MoreThanOneWf {
            get {
                return ResourceManager.GetString("QuarorioExportImportWorkflow_SmartAutoHf_MoreThanOneWf", _resourceCulture);
            }
        }
        
        public static string QuarorioFileNotFoundDuringImportDialog_lblErrorMessage_Text {
            get {
                return ResourceManager.GetString("QuarorioFileNotFoundDuringImportDialog_lblErrorMessage_Text", _resourceCulture);
            }
        }
        
        public static string QuarorioFolderNotFoundDuringImportDialog_lblErrorMessage_Text {
            get {
                return ResourceManager.GetString("QuarorioFolderNotFoundDuringImportDialog_lblErrorMessage_Text", _resourceCulture);
            }
        }
        
        public static string QuarorioManualNormalizerServiceUrl {
            get {
                return ResourceManager.GetString("QuarorioManualNormalizerServiceUrl", _resourceCulture);
            }
        }
        
        public static string QuarorioManualRipServiceUrl {
            get {
                return ResourceManager.GetString("QuarorioManualRipServiceUrl", _resourceCulture);
            }
        }
        
        public static string QuarorioMappingRuleFileFilterDescription {
            get {
                return ResourceManager.GetString("QuarorioMappingRuleFileFilterDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioMcpStandardDatabaseInfo_ConnectionStatus_Connected {
            get {
                return ResourceManager.GetString("QuarorioMcpStandardDatabaseInfo_ConnectionStatus_Connected", _resourceCulture);
            }
        }
        
        public static string QuarorioMcpStandardDatabaseInfo_ConnectionStatus_Disconnected {
            get {
                return ResourceManager.GetString("QuarorioMcpStandardDatabaseInfo_ConnectionStatus_Disconnected", _resourceCulture);
            }
        }
        
        public static string GMGMX {
            get {
                return ResourceManager.GetString("GMGMX", _resourceCulture);
            }
        }
        
        public static string QuarorioPatternFileFilterDescription {
            get {
                return ResourceManager.GetString("QuarorioPatternFileFilterDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioResultType_FileIsNotImage {
            get {
                return ResourceManager.GetString("QuarorioResultType_FileIsNotImage", _resourceCulture);
            }
        }
        
        public static string QuarorioResultType_FrameVerticalTranslationNotAllowedWarning {
            get {
                return ResourceManager.GetString("QuarorioResultType_FrameVerticalTranslationNotAllowedWarning", _resourceCulture);
            }
        }
        
        public static string QuarorioRipServerSep {
            get {
                return ResourceManager.GetString("QuarorioRipServerSep", _resourceCulture);
            }
        }
        
        public static string QuarorioSmartHotfolderRuleFileFilterDescription {
            get {
                return ResourceManager.GetString("QuarorioSmartHotfolderRuleFileFilterDescription", _resourceCulture);
            }
        }
        
        public static string QUARORIOSpotColorControlStripFullTone {
            get {
                return ResourceManager.GetString("QUARORIOSpotColorControlStripFullTone", _resourceCulture);
            }
        }
        
        public static string QUARORIOSpotColorControlStripFullTonePCI {
            get {
                return ResourceManager.GetString("QUARORIOSpotColorControlStripFullTonePCI", _resourceCulture);
            }
        }
        
        public static string QuarorioStandardPrintingConditionCtrl_NoDatabaseConnection_ComboBoxesInfoMessage {
            get {
                return ResourceManager.GetString("QuarorioStandardPrintingConditionCtrl_NoDatabaseConnection_ComboBoxesInfoMessage", _resourceCulture);
            }
        }
        
        public static string QuarorioStandardPrintingConditionCtrl_NumberOfMatchSpotColors_InfoMessage {
            get {
                return ResourceManager.GetString("QuarorioStandardPrintingConditionCtrl_NumberOfMatchSpotColors_InfoMessage", _resourceCulture);
            }
        }
        
        public static string QuarorioStandardPrintingConditionCtrl_SelectOpenColorProject {
            get {
                return ResourceManager.GetString("QuarorioStandardPrintingConditionCtrl_SelectOpenColorProject", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Error_CP2OC {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Error_CP2OC", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_SelectProject {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_SelectProject", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_MCP_ConnectionFailed {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_MCP_ConnectionFailed", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_MCP_DatabaseIPAddressIsMissing {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_MCP_DatabaseIPAddressIsMissing", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_MCP_NoMatchingPrintingInk {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_MCP_NoMatchingPrintingInk", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_MCP_UnSupportedSettings {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_MCP_UnSupportedSettings", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_McpToNonMcpStandardNameMix {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_McpToNonMcpStandardNameMix", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_NonMcpToMcpStandardNameMix {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_NonMcpToMcpStandardNameMix", _resourceCulture);
            }
        }
        
        public static string QUARORIOStandardSettingsDialog_Validation_UnsupportedOpenColorStandardVersion {
            get {
                return ResourceManager.GetString("QUARORIOStandardSettingsDialog_Validation_UnsupportedOpenColorStandardVersion", _resourceCulture);
            }
        }
        
        public static string QuarorioSysRestoreTypeWizPage_Entire_System_Restore {
            get {
                return ResourceManager.GetString("QuarorioSysRestoreTypeWizPage_Entire_System_Restore", _resourceCulture);
            }
        }
        
        public static string QuarorioSysRestoreTypeWizPage_Manual_System_Restore {
            get {
                return ResourceManager.GetString("QuarorioSysRestoreTypeWizPage_Manual_System_Restore", _resourceCulture);
            }
        }
        
        public static string QuarorioSystemRestoreDlg_FixFoldersPaths_PathsReplacementDialog_DescriptionLabelText {
            get {
                return ResourceManager.GetString("QuarorioSystemRestoreDlg_FixFoldersPaths_PathsReplacementDialog_DescriptionLabelText", _resourceCulture);
            }
        }
        
        public static string QuarorioUtil_RipTempFolderPathInvalid {
            get {
                return ResourceManager.GetString("QuarorioUtil_RipTempFolderPathInvalid", _resourceCulture);
            }
        }
        
        public static string Gradation {
            get {
                return ResourceManager.GetString("Gradation", _resourceCulture);
            }
        }
        
        public static string GradationCombo_ChooseFile {
            get {
                return ResourceManager.GetString("GradationCombo_ChooseFile", _resourceCulture);
            }
        }
        
        public static string GradationCombo_InvalidFile {
            get {
                return ResourceManager.GetString("GradationCombo_InvalidFile", _resourceCulture);
            }
        }
        
        public static string GradationCombo_Linear {
            get {
                return ResourceManager.GetString("GradationCombo_Linear", _resourceCulture);
            }
        }
        
        public static string Gray {
            get {
                return ResourceManager.GetString("Gray", _resourceCulture);
            }
        }
        
        public static string GrayColors {
            get {
                return ResourceManager.GetString("GrayColors", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_AutoCaliScheduler {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_AutoCaliScheduler", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CalisetDescription {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CalisetDescription", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CalisetName {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CalisetName", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CalisetVersion {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CalisetVersion", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CaliStatus {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CaliStatus", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Canceled {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Canceled", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Failed {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Failed", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Success {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Success", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Average_DeltaE {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Average_DeltaE", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Max_DeltaE {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Max_DeltaE", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_NextCalibration {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_NextCalibration", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_StartAfterDays {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_StartAfterDays", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_StartTime {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_StartTime", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaEColor {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaEColor", _resourceCulture);
            }
        }
    }
}
