namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {

        public static string SystemAlertEmail_PrinterInStatusInkCartridgeEmptyDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_PrinterInStatusInkCartridgeEmptyDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_PrinterInStatusMediaOut {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_PrinterInStatusMediaOut", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_PrinterInStatusMediaOutDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_PrinterInStatusMediaOutDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ProofVerification_Failed {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ProofVerification_Failed", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ProofVerification_FailedDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ProofVerification_FailedDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ProofVerification_Passed {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ProofVerification_Passed", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ProofVerification_PassedDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ProofVerification_PassedDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ScheduledEnvironmentBackupFailed {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ScheduledEnvironmentBackupFailed", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ScheduledEnvironmentBackupFailedDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ScheduledEnvironmentBackupFailedDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ToEmailAdress {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ToEmailAdress", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_ToEmailAdressDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_ToEmailAdressDescription", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_UnrecognizedFileInHotfolder {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_UnrecognizedFileInHotfolder", _resourceCulture);
            }
        }

        public static string SystemAlertEmail_UnrecognizedFileInHotfolderDescription {
            get {
                return Resources.ResourceManager.GetString("SystemAlertEmail_UnrecognizedFileInHotfolderDescription", _resourceCulture);
            }
        }

        public static string SystemBackupDialog_entireLogCaption {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDialog_entireLogCaption", _resourceCulture);
            }
        }

        public static string SystemBackupDialog_singleLogCaption {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDialog_singleLogCaption", _resourceCulture);
            }
        }

        public static string SystemBackupDlg_ArchivingMsg {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDlg_ArchivingMsg", _resourceCulture);
            }
        }

        public static string SystemBackupDlg_BackupStartedMsg {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDlg_BackupStartedMsg", _resourceCulture);
            }
        }

        public static string SystemBackupDlg_FileNameFilter {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDlg_FileNameFilter", _resourceCulture);
            }
        }

        public static string SystemBackupDlg_FinishFailedMsg {
            get {
                return Resources.ResourceManager.GetString("SystemBackupDlg_FinishFailedMsg", _resourceCulture);
            }
        }

        public static string SystembackupDlg_FinishSuccMsg {
            get {
                return Resources.ResourceManager.GetString("SystembackupDlg_FinishSuccMsg", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_Plural", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_DeleteCaliContainer_Msg_AskForDelHistoryJobsFromCaliSetDel_Singular", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_Msg_DeactivateNotPossible_FirstPart {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_Msg_DeactivateNotPossible_FirstPart", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_Msg_DeactivateWarrning {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_Msg_DeactivateWarrning", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_OnExportCaliContainer_SaveDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_OnExportCaliContainer_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string SystemCaliContainers_OnImportCaliContainer_OpenDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainers_OnImportCaliContainer_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Plural", _resourceCulture);
            }
        }

        public static string SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Question {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Question", _resourceCulture);
            }
        }

        public static string SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemCaliContainersAndStandardPool_Msg_AskForDelHistoryJobsFromStdDelOrCaliSetDel_Singular", _resourceCulture);
            }
        }

        public static string SystemDiverse_EnterValidEmailAddressMessageBoxFrom {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_EnterValidEmailAddressMessageBoxFrom", _resourceCulture);
            }
        }

        public static string SystemDiverse_FtpTest_DeleteFailed {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_FtpTest_DeleteFailed", _resourceCulture);
            }
        }

        public static string SystemDiverse_FtpTest_Failed {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_FtpTest_Failed", _resourceCulture);
            }
        }

        public static string SystemDiverse_FtpTest_Success {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_FtpTest_Success", _resourceCulture);
            }
        }

        public static string SystemDiverse_OnlyAppliedToNewJobs {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_OnlyAppliedToNewJobs", _resourceCulture);
            }
        }

        public static string SystemDiverse_RestartApplicationMessage {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_RestartApplicationMessage", _resourceCulture);
            }
        }

        public static string SystemDiverse_RestartApplicationMessage_Caption {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_RestartApplicationMessage_Caption", _resourceCulture);
            }
        }

        public static string SystemDiverse_SendUserStatistics {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_SendUserStatistics", _resourceCulture);
            }
        }

        public static string SystemDiverse_SendUserStatistics_Description {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_SendUserStatistics_Description", _resourceCulture);
            }
        }

        public static string SystemDiverse_StatisticsGroup {
            get {
                return Resources.ResourceManager.GetString("SystemDiverse_StatisticsGroup", _resourceCulture);
            }
        }

        public static string SystemGeneral_CentralizedColorManagementSettings_InvalidOpenColorServerAddressError {
            get {
                return Resources.ResourceManager.GetString("SystemGeneral_CentralizedColorManagementSettings_InvalidOpenColorServerAddressError", _resourceCulture);
            }
        }

        public static string SystemPapers_ExportMedia_SaveDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemPapers_ExportMedia_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string SystemPapers_ImportMedia_OpenDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemPapers_ImportMedia_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string SystemPapers_Msg_DeactivateNotPossible_FirstPart {
            get {
                return Resources.ResourceManager.GetString("SystemPapers_Msg_DeactivateNotPossible_FirstPart", _resourceCulture);
            }
        }

        public static string SystemPapers_Msg_DeactivationWarning {
            get {
                return Resources.ResourceManager.GetString("SystemPapers_Msg_DeactivationWarning", _resourceCulture);
            }
        }

        public static string SystemPrinterType_Msg_DeactivateNotPossible_FirstPart {
            get {
                return Resources.ResourceManager.GetString("SystemPrinterType_Msg_DeactivateNotPossible_FirstPart", _resourceCulture);
            }
        }

        public static string SystemPrinterTypes_Msg_DeactivationWarning {
            get {
                return Resources.ResourceManager.GetString("SystemPrinterTypes_Msg_DeactivationWarning", _resourceCulture);
            }
        }

        public static string SystemRestore_AreYouSure_Message {
            get {
                return Resources.ResourceManager.GetString("SystemRestore_AreYouSure_Message", _resourceCulture);
            }
        }

        public static string SystemRestoreDialog_btnCloseTxt {
            get {
                return Resources.ResourceManager.GetString("SystemRestoreDialog_btnCloseTxt", _resourceCulture);
            }
        }

        public static string SystemRestoreMsgBox_Caption {
            get {
                return Resources.ResourceManager.GetString("SystemRestoreMsgBox_Caption", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofFolder_Message_FolderSaveFailure {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofFolder_Message_FolderSaveFailure", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofFolder_Message_InvalidFolder {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofFolder_Message_InvalidFolder", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofNetworkQualityWarningsSettings_DisplayWarnings {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofNetworkQualityWarningsSettings_DisplayWarnings", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofNetworkQualityWarningsSettings_DisplayWarnings_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofNetworkQualityWarningsSettings_DisplayWarnings_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter__RepeatWeekInterval_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter__RepeatWeekInterval_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter__RepeatWeekIntervalDisplayName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter__RepeatWeekIntervalDisplayName", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_AutomaticallyInstallUpdates {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_AutomaticallyInstallUpdates", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_AutomaticallyInstallUpdates_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_AutomaticallyInstallUpdates_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_AutomaticallySearchUpdates {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_AutomaticallySearchUpdates", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_AutomaticallySearchUpdates_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_AutomaticallySearchUpdates_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FileUpdateSourceFolder {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FileUpdateSourceFolder", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FileUpdateSourceFolder_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FileUpdateSourceFolder_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPAddress {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPAddress", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPAddress_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPAddress_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPPassword {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPPassword", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPPassword_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPPassword_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPUsername {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPUsername", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_FTPUsername_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_FTPUsername_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorKeywords {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorKeywords", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorKeywords_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorKeywords_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorServer {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorServer", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorServerBatchIpUpdate {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorServerBatchIpUpdate", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorServer_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorServer_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_OpenColorServerBatchIpUpdate_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_OpenColorServerBatchIpUpdate_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_SelectedDaysDisplayName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_SelectedDaysDisplayName", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_SelectedDaysDisplayName_Desc {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_SelectedDaysDisplayName_Desc", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_ServiceAddress {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_ServiceAddress", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_ServiceAddress_Decs {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_ServiceAddress_Decs", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_StartAt_Des {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_StartAt_Des", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofUpdateCenter_StartAtDisplayName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofUpdateCenter_StartAtDisplayName", _resourceCulture);
            }
        }

        public static string SystemSettings_ColorProofWarningsSettings {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ColorProofWarningsSettings", _resourceCulture);
            }
        }

        public static string SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorDescrption {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorDescrption", _resourceCulture);
            }
        }

        public static string SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_HistoryCenter_CleanupPeriod_PropertyEditorName", _resourceCulture);
            }
        }

        public static string SystemSettings_HistoryCenter_PropertyEditorGroupName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_HistoryCenter_PropertyEditorGroupName", _resourceCulture);
            }
        }

        public static string SystemSettings_MeasurementFolder_CleanupEnabled {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_MeasurementFolder_CleanupEnabled", _resourceCulture);
            }
        }

        public static string SystemSettings_MeasurementFolder_CleanupEnabledDescription {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_MeasurementFolder_CleanupEnabledDescription", _resourceCulture);
            }
        }

        public static string SystemSettings_MeasurementFolder_CleanupPeriodDays {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_MeasurementFolder_CleanupPeriodDays", _resourceCulture);
            }
        }

        public static string SystemSettings_MeasurementFolder_CleanupPeriodDaysDescription {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_MeasurementFolder_CleanupPeriodDaysDescription", _resourceCulture);
            }
        }

        public static string SystemSettings_MeasurementFolder_GroupName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_MeasurementFolder_GroupName", _resourceCulture);
            }
        }

        public static string SystemSettings_Productivity {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_Productivity", _resourceCulture);
            }
        }

        public static string SystemSettings_ProofReport_ActivateProofReport {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ProofReport_ActivateProofReport", _resourceCulture);
            }
        }

        public static string SystemSettings_ProofReport_ActivateProofReportDescription {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ProofReport_ActivateProofReportDescription", _resourceCulture);
            }
        }

        public static string SystemSettings_ProofReport_GroupName {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ProofReport_GroupName", _resourceCulture);
            }
        }

        public static string SystemSettings_ProofReport_OutputFormat {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ProofReport_OutputFormat", _resourceCulture);
            }
        }

        public static string SystemSettings_ProofReport_OutputFormatDescription {
            get {
                return Resources.ResourceManager.GetString("SystemSettings_ProofReport_OutputFormatDescription", _resourceCulture);
            }
        }

        public static string SystemSettingsDefaultSettingsColorManagement {
            get {
                return Resources.ResourceManager.GetString("SystemSettingsDefaultSettingsColorManagement", _resourceCulture);
            }
        }

        public static string SystemSettingsDefaultSettingsRevulytics {
            get {
                return Resources.ResourceManager.GetString("SystemSettingsDefaultSettingsRevulytics", _resourceCulture);
            }
        }

        public static string SystemSettingsDefaultSettingsAutoUpdate {
            get {
                return Resources.ResourceManager.GetString("SystemSettingsDefaultSettingsAutoUpdate", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_ButtonCancelText {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_ButtonCancelText", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_ButtonOkText {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_ButtonOkText", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_Description {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_Description", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_Media {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_Media", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_Printer {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_Printer", _resourceCulture);
            }
        }

        public static string SystemSettins_AdvancedMediaProperties_Title {
            get {
                return Resources.ResourceManager.GetString("SystemSettins_AdvancedMediaProperties_Title", _resourceCulture);
            }
        }

        public static string SystemSpotColor_OnExportSpotColor_SaveDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColor_OnExportSpotColor_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string SystemSpotColor_OnImportSpotColor_OpenDialogFilter {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColor_OnImportSpotColor_OpenDialogFilter", _resourceCulture);
            }
        }

        public static string SystemSpotColor_OnImportSpotColor_OpenDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColor_OnImportSpotColor_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Plural", _resourceCulture);
            }
        }

        public static string SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Singular", _resourceCulture);
            }
        }

        public static string SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Singular_Only {
            get {
                return Resources.ResourceManager.GetString("SystemSpotColors_UpdateSpotColorActivation_SpotColorCannotBeDeactivated_WarningMessage_Singular_Only", _resourceCulture);
            }
        }

        public static string SystemStandard_OnExportStandard_SaveDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemStandard_OnExportStandard_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string SystemStandard_OnImportStandard_OpenDialogFilter {
            get {
                return Resources.ResourceManager.GetString("SystemStandard_OnImportStandard_OpenDialogFilter", _resourceCulture);
            }
        }

        public static string SystemStandard_OnImportStandard_OpenDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemStandard_OnImportStandard_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string SystemStandardsFastArea_ContoneProfile {
            get {
                return Resources.ResourceManager.GetString("SystemStandardsFastArea_ContoneProfile", _resourceCulture);
            }
        }

        public static string SystemStandardsFastArea_DotProofProfile {
            get {
                return Resources.ResourceManager.GetString("SystemStandardsFastArea_DotProofProfile", _resourceCulture);
            }
        }

        public static string SystemStandardsFastArea_ICCCharProfile {
            get {
                return Resources.ResourceManager.GetString("SystemStandardsFastArea_ICCCharProfile", _resourceCulture);
            }
        }

        public static string SystemStandardsFastArea_InputProfile {
            get {
                return Resources.ResourceManager.GetString("SystemStandardsFastArea_InputProfile", _resourceCulture);
            }
        }

        public static string SystemStandardsFastArea_OutputProfile {
            get {
                return Resources.ResourceManager.GetString("SystemStandardsFastArea_OutputProfile", _resourceCulture);
            }
        }

        public static string SystemStrips_OnExportStrip_SaveDialogFilter {
            get {
                return Resources.ResourceManager.GetString("SystemStrips_OnExportStrip_SaveDialogFilter", _resourceCulture);
            }
        }

        public static string SystemStrips_OnExportStrip_SaveDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemStrips_OnExportStrip_SaveDialogTitle", _resourceCulture);
            }
        }

        public static string SystemStrips_OnImportStrip_OpenDialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemStrips_OnImportStrip_OpenDialogTitle", _resourceCulture);
            }
        }

        public static string SystemSupervisor_Error {
            get {
                return Resources.ResourceManager.GetString("SystemSupervisor_Error", _resourceCulture);
            }
        }

        public static string SystemSupervisor_SystemDefinedError {
            get {
                return Resources.ResourceManager.GetString("SystemSupervisor_SystemDefinedError", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntities_CalibrationSet {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntities_CalibrationSet", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntities_Detail {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntities_Detail", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntities_Media {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntities_Media", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntities_NoReferences {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntities_NoReferences", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_CalibrationSets_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_CalibrationSets_Plural", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_CalibrationSets_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_CalibrationSets_Singular", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ControlStrip_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ControlStrip_Plural", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ControlStrip_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ControlStrip_Singular", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_Custom {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_Custom", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_CustomWithReferences {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_CustomWithReferences", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogText {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogText", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitle {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitle", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_Media_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_Media_Plural", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_Media_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_Media_Singular", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_PrinterType_Plural {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_PrinterType_Plural", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_PrinterType_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_PrinterType_Singular", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ProofStandard_Singular {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ProofStandard_Singular", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_CaliContainer {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_CaliContainer", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_Job {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_Job", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_Media {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_Media", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_Printer {
            get {
                return Resources.ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_Printer", _resourceCulture);
            }
        }
    }
}
