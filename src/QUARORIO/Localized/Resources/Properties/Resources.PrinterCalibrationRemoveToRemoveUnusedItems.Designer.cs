namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
        
        public static string PrinterCalibrationRemove {
            get {
                return ResourceManager.GetString("PrinterCalibrationRemove", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_CaliSetDetail {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_CaliSetDetail", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_Intro_Canceled {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_Intro_Canceled", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_Intro_Failed {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_Intro_Failed", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_Intro_Success {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_Intro_Success", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_MeasurementDeviceDetail {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_MeasurementDeviceDetail", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_StatusDetail {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_StatusDetail", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_Subject_Failed {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_Subject_Failed", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationStatus_Email_Subject_Success {
            get {
                return ResourceManager.GetString("PrinterCalibrationStatus_Email_Subject_Success", _resourceCulture);
            }
        }
        
        public static string PrinterChecksPaperInkAndCali {
            get {
                return ResourceManager.GetString("PrinterChecksPaperInkAndCali", _resourceCulture);
            }
        }
        
        public static string PrinterComboPrefix {
            get {
                return ResourceManager.GetString("PrinterComboPrefix", _resourceCulture);
            }
        }
        
        public static string PrinterDefaultSettings {
            get {
                return ResourceManager.GetString("PrinterDefaultSettings", _resourceCulture);
            }
        }
        
        public static string PrinterDetails_LoadedPaperNotAvailable {
            get {
                return ResourceManager.GetString("PrinterDetails_LoadedPaperNotAvailable", _resourceCulture);
            }
        }
        
        public static string PrinterDialog_PropertyEditorField_DefaultMeasuringDevice {
            get {
                return ResourceManager.GetString("PrinterDialog_PropertyEditorField_DefaultMeasuringDevice", _resourceCulture);
            }
        }
        
        public static string PrinterFailure {
            get {
                return ResourceManager.GetString("PrinterFailure", _resourceCulture);
            }
        }
        
        public static string PrinterHeater {
            get {
                return ResourceManager.GetString("PrinterHeater", _resourceCulture);
            }
        }
        
        public static string PrinterHeater_Desc {
            get {
                return ResourceManager.GetString("PrinterHeater_Desc", _resourceCulture);
            }
        }
        
        public static string PrinterHeaterTemperature {
            get {
                return ResourceManager.GetString("PrinterHeaterTemperature", _resourceCulture);
            }
        }
        
        public static string PrinterHeaterTemperature_Desc {
            get {
                return ResourceManager.GetString("PrinterHeaterTemperature_Desc", _resourceCulture);
            }
        }
        
        public static string PrinterInternal {
            get {
                return ResourceManager.GetString("PrinterInternal", _resourceCulture);
            }
        }
        
        public static string PrinterMaintenanceReminder {
            get {
                return ResourceManager.GetString("PrinterMaintenanceReminder", _resourceCulture);
            }
        }
        
        public static string PrinterNameAndId {
            get {
                return ResourceManager.GetString("PrinterNameAndId", _resourceCulture);
            }
        }
        
        public static string PrinterNameInvalidChar {
            get {
                return ResourceManager.GetString("PrinterNameInvalidChar", _resourceCulture);
            }
        }
        
        public static string PrinterNameUnique {
            get {
                return ResourceManager.GetString("PrinterNameUnique", _resourceCulture);
            }
        }
        
        public static string PrinterPool_NoLicenseToAddPrinter {
            get {
                return ResourceManager.GetString("PrinterPool_NoLicenseToAddPrinter", _resourceCulture);
            }
        }
        
        public static string Printers_PrintersAdvancedSettings_AdvancedResetButton_Text {
            get {
                return ResourceManager.GetString("Printers_PrintersAdvancedSettings_AdvancedResetButton_Text", _resourceCulture);
            }
        }
        
        public static string Printers_PrintersAdvancedSettings_DescriptionText {
            get {
                return ResourceManager.GetString("Printers_PrintersAdvancedSettings_DescriptionText", _resourceCulture);
            }
        }
        
        public static string PrinterSettings {
            get {
                return ResourceManager.GetString("PrinterSettings", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_Calibration_FileBoxCalibrationDlg_Filter {
            get {
                return ResourceManager.GetString("PrinterSettings_Calibration_FileBoxCalibrationDlg_Filter", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_Calibration_FileBoxICCPrinterProfileDlg_Filter {
            get {
                return ResourceManager.GetString("PrinterSettings_Calibration_FileBoxICCPrinterProfileDlg_Filter", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_CleaningByWiping {
            get {
                return ResourceManager.GetString("PrinterSettings_CleaningByWiping", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_EmbeddedResetButton_ToolTipText {
            get {
                return ResourceManager.GetString("PrinterSettings_EmbeddedResetButton_ToolTipText", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_EmbeddedSpotColorSet {
            get {
                return ResourceManager.GetString("PrinterSettings_EmbeddedSpotColorSet", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_NormalCleaning {
            get {
                return ResourceManager.GetString("PrinterSettings_NormalCleaning", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_PowerCleaning {
            get {
                return ResourceManager.GetString("PrinterSettings_PowerCleaning", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_QuickCleaning {
            get {
                return ResourceManager.GetString("PrinterSettings_QuickCleaning", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_SpotColor {
            get {
                return ResourceManager.GetString("PrinterSettings_SpotColor", _resourceCulture);
            }
        }
        
        public static string PrinterSettings_SpotColorPriority {
            get {
                return ResourceManager.GetString("PrinterSettings_SpotColorPriority", _resourceCulture);
            }
        }
        
        public static string PrinterType_E10000 {
            get {
                return ResourceManager.GetString("PrinterType_E10000", _resourceCulture);
            }
        }
        
        public static string PrinterType_E10000CF {
            get {
                return ResourceManager.GetString("PrinterType_E10000CF", _resourceCulture);
            }
        }
        
        public static string PrinterType_E10600 {
            get {
                return ResourceManager.GetString("PrinterType_E10600", _resourceCulture);
            }
        }
        
        public static string PrinterType_E11880 {
            get {
                return ResourceManager.GetString("PrinterType_E11880", _resourceCulture);
            }
        }
        
        public static string PrinterType_E4000 {
            get {
                return ResourceManager.GetString("PrinterType_E4000", _resourceCulture);
            }
        }
        
        public static string PrinterType_E4400 {
            get {
                return ResourceManager.GetString("PrinterType_E4400", _resourceCulture);
            }
        }
        
        public static string PrinterType_E4800 {
            get {
                return ResourceManager.GetString("PrinterType_E4800", _resourceCulture);
            }
        }
        
        public static string PrinterType_E4880 {
            get {
                return ResourceManager.GetString("PrinterType_E4880", _resourceCulture);
            }
        }
        
        public static string PrinterType_E7400 {
            get {
                return ResourceManager.GetString("PrinterType_E7400", _resourceCulture);
            }
        }
        
        public static string PrinterType_E7600 {
            get {
                return ResourceManager.GetString("PrinterType_E7600", _resourceCulture);
            }
        }
        
        public static string PrinterType_E7800 {
            get {
                return ResourceManager.GetString("PrinterType_E7800", _resourceCulture);
            }
        }
        
        public static string PrinterType_E7880 {
            get {
                return ResourceManager.GetString("PrinterType_E7880", _resourceCulture);
            }
        }
        
        public static string PrinterType_E9400 {
            get {
                return ResourceManager.GetString("PrinterType_E9400", _resourceCulture);
            }
        }
        
        public static string PrinterType_E9600 {
            get {
                return ResourceManager.GetString("PrinterType_E9600", _resourceCulture);
            }
        }
        
        public static string PrinterType_E9800 {
            get {
                return ResourceManager.GetString("PrinterType_E9800", _resourceCulture);
            }
        }
        
        public static string PrinterType_E9880 {
            get {
                return ResourceManager.GetString("PrinterType_E9880", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP1050 {
            get {
                return ResourceManager.GetString("PrinterType_HP1050", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP130 {
            get {
                return ResourceManager.GetString("PrinterType_HP130", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP30 {
            get {
                return ResourceManager.GetString("PrinterType_HP30", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP4000 {
            get {
                return ResourceManager.GetString("PrinterType_HP4000", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP5000_42 {
            get {
                return ResourceManager.GetString("PrinterType_HP5000_42", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP5000_60 {
            get {
                return ResourceManager.GetString("PrinterType_HP5000_60", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP5500_42 {
            get {
                return ResourceManager.GetString("PrinterType_HP5500_42", _resourceCulture);
            }
        }
        
        public static string PrinterType_HP5500_60 {
            get {
                return ResourceManager.GetString("PrinterType_HP5500_60", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ2100_24 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ2100_24", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ2100_44 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ2100_44", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ3100_24 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ3100_24", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ3100_44 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ3100_44", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ6100_42 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ6100_42", _resourceCulture);
            }
        }
        
        public static string PrinterType_HPZ6100_60 {
            get {
                return ResourceManager.GetString("PrinterType_HPZ6100_60", _resourceCulture);
            }
        }
        
        public static string PrinterType_Iris2Print {
            get {
                return ResourceManager.GetString("PrinterType_Iris2Print", _resourceCulture);
            }
        }
        
        public static string PrinterType_RolandFJ500 {
            get {
                return ResourceManager.GetString("PrinterType_RolandFJ500", _resourceCulture);
            }
        }
        
        public static string PrinterType_RolandFJ540 {
            get {
                return ResourceManager.GetString("PrinterType_RolandFJ540", _resourceCulture);
            }
        }
        
        public static string PrinterType_Veris {
            get {
                return ResourceManager.GetString("PrinterType_Veris", _resourceCulture);
            }
        }
        
        public static string PrinterWithoutStandard {
            get {
                return ResourceManager.GetString("PrinterWithoutStandard", _resourceCulture);
            }
        }
        
        public static string PrintHead {
            get {
                return ResourceManager.GetString("PrintHead", _resourceCulture);
            }
        }
        
        public static string Printheatertemperature {
            get {
                return ResourceManager.GetString("Printheatertemperature", _resourceCulture);
            }
        }
        
        public static string PrintheatertemperatureDescription {
            get {
                return ResourceManager.GetString("PrintheatertemperatureDescription", _resourceCulture);
            }
        }
        
        public static string Printing {
            get {
                return ResourceManager.GetString("Printing", _resourceCulture);
            }
        }
        
        public static string PrintingCaliChart {
            get {
                return ResourceManager.GetString("PrintingCaliChart", _resourceCulture);
            }
        }
        
        public static string PrintingDirection {
            get {
                return ResourceManager.GetString("PrintingDirection", _resourceCulture);
            }
        }
        
        public static string PrintMode {
            get {
                return ResourceManager.GetString("PrintMode", _resourceCulture);
            }
        }
        
        public static string PrintMode_PaperFirst {
            get {
                return ResourceManager.GetString("PrintMode_PaperFirst", _resourceCulture);
            }
        }
        
        public static string PrintModeOfPrinter {
            get {
                return ResourceManager.GetString("PrintModeOfPrinter", _resourceCulture);
            }
        }
        
        public static string PrintoutBackLabelText {
            get {
                return ResourceManager.GetString("PrintoutBackLabelText", _resourceCulture);
            }
        }
        
        public static string PrintSettings {
            get {
                return ResourceManager.GetString("PrintSettings", _resourceCulture);
            }
        }
        
        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", _resourceCulture);
            }
        }
        
        public static string proba {
            get {
                return ResourceManager.GetString("proba", _resourceCulture);
            }
        }
        
        public static string ProcessCanceled {
            get {
                return ResourceManager.GetString("ProcessCanceled", _resourceCulture);
            }
        }
        
        public static string Processing {
            get {
                return ResourceManager.GetString("Processing", _resourceCulture);
            }
        }
        
        public static string ProductionMode {
            get {
                return ResourceManager.GetString("ProductionMode", _resourceCulture);
            }
        }
        
        public static string ProductionMode_Quality {
            get {
                return ResourceManager.GetString("ProductionMode_Quality", _resourceCulture);
            }
        }
        
        public static string ProductionMode_Speed {
            get {
                return ResourceManager.GetString("ProductionMode_Speed", _resourceCulture);
            }
        }
        
        public static string Profile_Default_Embedded {
            get {
                return ResourceManager.GetString("Profile_Default_Embedded", _resourceCulture);
            }
        }
        
        public static string Profile_Filter_ICCProfile {
            get {
                return ResourceManager.GetString("Profile_Filter_ICCProfile", _resourceCulture);
            }
        }
        
        public static string Profile_ICC_Input_Name {
            get {
                return ResourceManager.GetString("Profile_ICC_Input_Name", _resourceCulture);
            }
        }
        
        public static string Profile_ICC_Intent {
            get {
                return ResourceManager.GetString("Profile_ICC_Intent", _resourceCulture);
            }
        }
        
        public static string Profile_ICC_UseEmbedded {
            get {
                return ResourceManager.GetString("Profile_ICC_UseEmbedded", _resourceCulture);
            }
        }
        
        public static string Profile_NotValid_Msg {
            get {
                return ResourceManager.GetString("Profile_NotValid_Msg", _resourceCulture);
            }
        }
        
        public static string Profile_NoValidLic_Msg {
            get {
                return ResourceManager.GetString("Profile_NoValidLic_Msg", _resourceCulture);
            }
        }
        
        public static string Profile_PrinterProfile {
            get {
                return ResourceManager.GetString("Profile_PrinterProfile", _resourceCulture);
            }
        }
        
        public static string Profile_Type_ICCProfile {
            get {
                return ResourceManager.GetString("Profile_Type_ICCProfile", _resourceCulture);
            }
        }
        
        public static string Profile_Type_MxProfile {
            get {
                return ResourceManager.GetString("Profile_Type_MxProfile", _resourceCulture);
            }
        }
        
        public static string Profile_Type_Profile {
            get {
                return ResourceManager.GetString("Profile_Type_Profile", _resourceCulture);
            }
        }
        
        public static string ProfileEditor_StartError {
            get {
                return ResourceManager.GetString("ProfileEditor_StartError", _resourceCulture);
            }
        }
        
        public static string ProgramFiles {
            get {
                return ResourceManager.GetString("ProgramFiles", _resourceCulture);
            }
        }
        
        public static string ProgressDialogMessage_MJMImageChannelsScanProgress {
            get {
                return ResourceManager.GetString("ProgressDialogMessage_MJMImageChannelsScanProgress", _resourceCulture);
            }
        }
        
        public static string ProgressDilaog_CP05Startup_CompleteValidationAfterRestore {
            get {
                return ResourceManager.GetString("ProgressDilaog_CP05Startup_CompleteValidationAfterRestore", _resourceCulture);
            }
        }
        
        public static string ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_HFValidation {
            get {
                return ResourceManager.GetString("ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_HFValidation", _resourceCulture);
            }
        }
        
        public static string ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_WFValidation {
            get {
                return ResourceManager.GetString("ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_WFValidation", _resourceCulture);
            }
        }
        
        public static string ProofControlInline {
            get {
                return ResourceManager.GetString("ProofControlInline", _resourceCulture);
            }
        }
        
        public static string ProofControlSettings_Spooler_None {
            get {
                return ResourceManager.GetString("ProofControlSettings_Spooler_None", _resourceCulture);
            }
        }
        
        public static string ProofControlStandardDlg_CtrlStripIsMissing_ErrMsg {
            get {
                return ResourceManager.GetString("ProofControlStandardDlg_CtrlStripIsMissing_ErrMsg", _resourceCulture);
            }
        }
        
        public static string ProofControlStandardDlg_LoadStdFailed_ErrMsg {
            get {
                return ResourceManager.GetString("ProofControlStandardDlg_LoadStdFailed_ErrMsg", _resourceCulture);
            }
        }
        
        public static string ProofControlStandardDlg_LoadStripFailed_ErrMsg {
            get {
                return ResourceManager.GetString("ProofControlStandardDlg_LoadStripFailed_ErrMsg", _resourceCulture);
            }
        }
        
        public static string ProofControlStandardDlg_SaveStandardFailed_ErrMsg {
            get {
                return ResourceManager.GetString("ProofControlStandardDlg_SaveStandardFailed_ErrMsg", _resourceCulture);
            }
        }
        
        public static string ProofControlStandardDlg_StdIsMissing_ErrMsg {
            get {
                return ResourceManager.GetString("ProofControlStandardDlg_StdIsMissing_ErrMsg", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_AverageRule {
            get {
                return ResourceManager.GetString("ProofControlVerification_AverageRule", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_MaximumRule {
            get {
                return ResourceManager.GetString("ProofControlVerification_MaximumRule", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_QuantileRule {
            get {
                return ResourceManager.GetString("ProofControlVerification_QuantileRule", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_QuantileText {
            get {
                return ResourceManager.GetString("ProofControlVerification_QuantileText", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_RuleType {
            get {
                return ResourceManager.GetString("ProofControlVerification_RuleType", _resourceCulture);
            }
        }
        
        public static string ProofControlVerification_StandardText {
            get {
                return ResourceManager.GetString("ProofControlVerification_StandardText", _resourceCulture);
            }
        }
        
        public static string ProofOutput_EmbeddedProfile {
            get {
                return ResourceManager.GetString("ProofOutput_EmbeddedProfile", _resourceCulture);
            }
        }
        
        public static string ProofStandard2 {
            get {
                return ResourceManager.GetString("ProofStandard2", _resourceCulture);
            }
        }
        
        public static string ProofStandards {
            get {
                return ResourceManager.GetString("ProofStandards", _resourceCulture);
            }
        }
        
        public static string ProofStrip {
            get {
                return ResourceManager.GetString("ProofStrip", _resourceCulture);
            }
        }
        
        public static string ProofType {
            get {
                return ResourceManager.GetString("ProofType", _resourceCulture);
            }
        }
        
        public static string ProofVerification_TabName {
            get {
                return ResourceManager.GetString("ProofVerification_TabName", _resourceCulture);
            }
        }
        
        public static string PropertyEditor_DescriptionText {
            get {
                return ResourceManager.GetString("PropertyEditor_DescriptionText", _resourceCulture);
            }
        }
        
        public static string PropertyEditor_InformationText {
            get {
                return ResourceManager.GetString("PropertyEditor_InformationText", _resourceCulture);
            }
        }
        
        public static string PutImportedRemoteProofJobsOnHeld_ImportJobHandling_Description {
            get {
                return ResourceManager.GetString("PutImportedRemoteProofJobsOnHeld_ImportJobHandling_Description", _resourceCulture);
            }
        }
        
        public static string PutImportedRemoteProofJobsOnHeld_ImportJobHandling_DisplayName {
            get {
                return ResourceManager.GetString("PutImportedRemoteProofJobsOnHeld_ImportJobHandling_DisplayName", _resourceCulture);
            }
        }
        
        public static string QualityCriteria {
            get {
                return ResourceManager.GetString("QualityCriteria", _resourceCulture);
            }
        }
        
        public static string QuestionDoYouReallyResetPrnCali {
            get {
                return ResourceManager.GetString("QuestionDoYouReallyResetPrnCali", _resourceCulture);
            }
        }
        
        public static string QueuePrinterInfo_InkShakeWarningPictureBoxToolTip {
            get {
                return ResourceManager.GetString("QueuePrinterInfo_InkShakeWarningPictureBoxToolTip", _resourceCulture);
            }
        }
        
        public static string QueuePrinterInfo_SCPx0000CalibrationDataWarningPictureBoxToolTip {
            get {
                return ResourceManager.GetString("QueuePrinterInfo_SCPx0000CalibrationDataWarningPictureBoxToolTip", _resourceCulture);
            }
        }
        
        public static string QueueProgressStartup_InitializeQueueContents {
            get {
                return ResourceManager.GetString("QueueProgressStartup_InitializeQueueContents", _resourceCulture);
            }
        }
        
        public static string QueueProgressStartup_LoadingQueues {
            get {
                return ResourceManager.GetString("QueueProgressStartup_LoadingQueues", _resourceCulture);
            }
        }
        
        public static string QueueProgressStartup_ReadingJobsFromDB {
            get {
                return ResourceManager.GetString("QueueProgressStartup_ReadingJobsFromDB", _resourceCulture);
            }
        }
        
        public static string QueueProgressStartup_UpdateQueueRemaingJobs {
            get {
                return ResourceManager.GetString("QueueProgressStartup_UpdateQueueRemaingJobs", _resourceCulture);
            }
        }
        
        public static string QueueStripJobListName {
            get {
                return ResourceManager.GetString("QueueStripJobListName", _resourceCulture);
            }
        }
        
        public static string QueueStripKeepJobInState {
            get {
                return ResourceManager.GetString("QueueStripKeepJobInState", _resourceCulture);
            }
        }
        
        public static string QueueStripKeepNewJob {
            get {
                return ResourceManager.GetString("QueueStripKeepNewJob", _resourceCulture);
            }
        }
        
        public static string QueueStripPlaceJob {
            get {
                return ResourceManager.GetString("QueueStripPlaceJob", _resourceCulture);
            }
        }
        
        public static string QueueStripPlaceJobInState {
            get {
                return ResourceManager.GetString("QueueStripPlaceJobInState", _resourceCulture);
            }
        }
        
        public static string QueueStripPlaceNewJob {
            get {
                return ResourceManager.GetString("QueueStripPlaceNewJob", _resourceCulture);
            }
        }
        
        public static string QueueStripReadingJob {
            get {
                return ResourceManager.GetString("QueueStripReadingJob", _resourceCulture);
            }
        }
        
        public static string QueueStripRipListName {
            get {
                return ResourceManager.GetString("QueueStripRipListName", _resourceCulture);
            }
        }
        
        public static string QueueStripUpdateJob {
            get {
                return ResourceManager.GetString("QueueStripUpdateJob", _resourceCulture);
            }
        }
        
        public static string ReceiveEmailNotificationsFromRemoteSites {
            get {
                return ResourceManager.GetString("ReceiveEmailNotificationsFromRemoteSites", _resourceCulture);
            }
        }
        
        public static string Recurrences {
            get {
                return ResourceManager.GetString("Recurrences", _resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", _resourceCulture);
            }
        }
        
        public static string RemoteJob {
            get {
                return ResourceManager.GetString("RemoteJob", _resourceCulture);
            }
        }
        
        public static string RemoteProofing_EnterValidEmailAddressMessageNotifications {
            get {
                return ResourceManager.GetString("RemoteProofing_EnterValidEmailAddressMessageNotifications", _resourceCulture);
            }
        }
        
        public static string RemoteProofingSites {
            get {
                return ResourceManager.GetString("RemoteProofingSites", _resourceCulture);
            }
        }
        
        public static string RemoteSite {
            get {
                return ResourceManager.GetString("RemoteSite", _resourceCulture);
            }
        }
        
        public static string RemoteSiteNameAndId {
            get {
                return ResourceManager.GetString("RemoteSiteNameAndId", _resourceCulture);
            }
        }
        
        public static string RemoteSitePoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("RemoteSitePoolRemoveFromDbFailed", _resourceCulture);
            }
        }
        
        public static string RemoteSitePoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("RemoteSitePoolWriteToDbFailed", _resourceCulture);
            }
        }
        
        public static string RemoteSiteResultFail {
            get {
                return ResourceManager.GetString("RemoteSiteResultFail", _resourceCulture);
            }
        }
        
        public static string RemoteSiteResultSuccess {
            get {
                return ResourceManager.GetString("RemoteSiteResultSuccess", _resourceCulture);
            }
        }
        
        public static string RemoteSiteSendToDlg_WarningInfo_NoRemoteSiteDefinedWarning {
            get {
                return ResourceManager.GetString("RemoteSiteSendToDlg_WarningInfo_NoRemoteSiteDefinedWarning", _resourceCulture);
            }
        }
        
        public static string RemoteSiteUploadMessage {
            get {
                return ResourceManager.GetString("RemoteSiteUploadMessage", _resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", _resourceCulture);
            }
        }
        
        public static string RemoveEmbeddedIccProfileFilter {
            get {
                return ResourceManager.GetString("RemoveEmbeddedIccProfileFilter", _resourceCulture);
            }
        }
        
        public static string RemoveFile_Q {
            get {
                return ResourceManager.GetString("RemoveFile_Q", _resourceCulture);
            }
        }
        
        public static string RemoveFrameFromJob {
            get {
                return ResourceManager.GetString("RemoveFrameFromJob", _resourceCulture);
            }
        }
        
        public static string RemoveIgnoreFileNameFilter {
            get {
                return ResourceManager.GetString("RemoveIgnoreFileNameFilter", _resourceCulture);
            }
        }
        
        public static string RemoveImageFromJobFailed {
            get {
                return ResourceManager.GetString("RemoveImageFromJobFailed", _resourceCulture);
            }
        }
        
        public static string RemoveImageFromJobSuccess {
            get {
                return ResourceManager.GetString("RemoveImageFromJobSuccess", _resourceCulture);
            }
        }
        
        public static string RemoveImages {
            get {
                return ResourceManager.GetString("RemoveImages", _resourceCulture);
            }
        }
        
        public static string RemoveImagesFromJob {
            get {
                return ResourceManager.GetString("RemoveImagesFromJob", _resourceCulture);
            }
        }
        
        public static string RemoveIncFileNameFilter {
            get {
                return ResourceManager.GetString("RemoveIncFileNameFilter", _resourceCulture);
            }
        }
        
        public static string RemoveJobStripFromJobFailed {
            get {
                return ResourceManager.GetString("RemoveJobStripFromJobFailed", _resourceCulture);
            }
        }
        
        public static string RemoveMedia {
            get {
                return ResourceManager.GetString("RemoveMedia", _resourceCulture);
            }
        }
        
        public static string RemovePrintersProgressDialogMessage {
            get {
                return ResourceManager.GetString("RemovePrintersProgressDialogMessage", _resourceCulture);
            }
        }
        
        public static string RemoveSepPatternFilter {
            get {
                return ResourceManager.GetString("RemoveSepPatternFilter", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_CalibrationGroup {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_CalibrationGroup", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_DeactivateProgress {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_DeactivateProgress", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_DialogMessage {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_DialogMessage", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_DialogTitle {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_DialogTitle", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_ErrorMessage", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_InfoMessageInProgressDialog {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_InfoMessageInProgressDialog", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_Not_Used_Calibrations {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_Not_Used_Calibrations", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_Not_Used_Papers {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_Not_Used_Papers", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_Not_Used_Printers {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_Not_Used_Printers", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_Not_Used_SpotColors {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_Not_Used_SpotColors", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_Not_Used_Standards {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_Not_Used_Standards", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_NoUnusedItemsMessage {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_NoUnusedItemsMessage", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_PaperGroup {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_PaperGroup", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_PrinterTypeGroup {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_PrinterTypeGroup", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_SpotColorGroup {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_SpotColorGroup", _resourceCulture);
            }
        }
        
        public static string RemoveUnusedItems_StandardGroup {
            get {
                return ResourceManager.GetString("RemoveUnusedItems_StandardGroup", _resourceCulture);
            }
        }
    }
}
