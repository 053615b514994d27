namespace QUARORIO.Localized.Resources.Properties {
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public partial class Resources {

        public static string WorkflowsOverviewToolbar_ClearFilter_ButtonTooltipText {
            get {
                return ResourceManager.GetString("WorkflowsOverviewToolbar_ClearFilter_ButtonTooltipText", _resourceCulture);
            }
        }
        public static string WorkflowsOverviewToolbar_PauseAllHFandWF_ButtonTooltipText {
            get {
                return ResourceManager.GetString("WorkflowsOverviewToolbar_PauseAllHFandWF_ButtonTooltipText", _resourceCulture);
            }
        }
        public static string WorkflowsOverviewToolbar_PopUpMessage_PauseAllHFandWF {
            get {
                return ResourceManager.GetString("WorkflowsOverviewToolbar_PopUpMessage_PauseAllHFandWF", _resourceCulture);
            }
        }
        public static string WorkflowsOverviewToolbar_PopUpMessage_ResumeAllHFandWF {
            get {
                return ResourceManager.GetString("WorkflowsOverviewToolbar_PopUpMessage_ResumeAllHFandWF", _resourceCulture);
            }
        }
        public static string WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText {
            get {
                return ResourceManager.GetString("WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText", _resourceCulture);
            }
        }
        public static string WorkflowStandardForPrinterICCProfilesUpdated {
            get {
                return ResourceManager.GetString("WorkflowStandardForPrinterICCProfilesUpdated", _resourceCulture);
            }
        }
        public static string WorkflowStandardForPrinterMXProfilesUpdated {
            get {
                return ResourceManager.GetString("WorkflowStandardForPrinterMXProfilesUpdated", _resourceCulture);
            }
        }
        public static string WorkflowStandardForPrinterResetPleaseCheckIfFullfillsYourProofCondition {
            get {
                return ResourceManager.GetString("WorkflowStandardForPrinterResetPleaseCheckIfFullfillsYourProofCondition", _resourceCulture);
            }
        }
        public static string WorkflowToolBar_FilterTextForHotfolderType_Imposition {
            get {
                return ResourceManager.GetString("WorkflowToolBar_FilterTextForHotfolderType_Imposition", _resourceCulture);
            }
        }
        public static string WorkflowToolBar_FilterTextForHotfolderType_JobTicket {
            get {
                return ResourceManager.GetString("WorkflowToolBar_FilterTextForHotfolderType_JobTicket", _resourceCulture);
            }
        }
        public static string WorkflowToolBar_FilterTextForHotfolderType_Normal {
            get {
                return ResourceManager.GetString("WorkflowToolBar_FilterTextForHotfolderType_Normal", _resourceCulture);
            }
        }
        public static string WorkflowToolBar_FilterTextForHotfolderType_Smart {
            get {
                return ResourceManager.GetString("WorkflowToolBar_FilterTextForHotfolderType_Smart", _resourceCulture);
            }
        }
        public static string WorkflowWasModifiedForStandardChanges {
            get {
                return ResourceManager.GetString("WorkflowWasModifiedForStandardChanges", _resourceCulture);
            }
        }
        public static string WriteJobAndFramesBackToDbFailed {
            get {
                return ResourceManager.GetString("WriteJobAndFramesBackToDbFailed", _resourceCulture);
            }
        }
        public static string WriteJobXmlToDBFailed {
            get {
                return ResourceManager.GetString("WriteJobXmlToDBFailed", _resourceCulture);
            }
        }
        public static string WrnMsg_1bitCreatorForOpenColor {
            get {
                return ResourceManager.GetString("WrnMsg_1bitCreatorForOpenColor", _resourceCulture);
            }
        }
        public static string WrnMsg_1bitStrips_ScreeningAngleDiffers {
            get {
                return ResourceManager.GetString("WrnMsg_1bitStrips_ScreeningAngleDiffers", _resourceCulture);
            }
        }
        public static string WrnMsg_1bitStrips_ScreeningRuleDiffers {
            get {
                return ResourceManager.GetString("WrnMsg_1bitStrips_ScreeningRuleDiffers", _resourceCulture);
            }
        }
        public static string WrnMsg_AutomaticMeasurementNotPossible {
            get {
                return ResourceManager.GetString("WrnMsg_AutomaticMeasurementNotPossible", _resourceCulture);
            }
        }
        public static string WrnMsg_CalibrationRulesChange {
            get {
                return ResourceManager.GetString("WrnMsg_CalibrationRulesChange", _resourceCulture);
            }
        }
        public static string WrnMsg_CalibrationRulesReset {
            get {
                return ResourceManager.GetString("WrnMsg_CalibrationRulesReset", _resourceCulture);
            }
        }
        public static string WrnMsg_CalibrationRulesResetTitle {
            get {
                return ResourceManager.GetString("WrnMsg_CalibrationRulesResetTitle", _resourceCulture);
            }
        }
        public static string WrnMsg_Channel_AllChannelsDefinedAsSpot {
            get {
                return ResourceManager.GetString("WrnMsg_Channel_AllChannelsDefinedAsSpot", _resourceCulture);
            }
        }
        public static string WrnMsg_CmykControlStripNotEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_CmykControlStripNotEnabled", _resourceCulture);
            }
        }
        public static string WrnMsg_DeleteFileTimeSeparationCountWaitingTimeConflict {
            get {
                return ResourceManager.GetString("WrnMsg_DeleteFileTimeSeparationCountWaitingTimeConflict", _resourceCulture);
            }
        }
        public static string WrnMsg_FolderCreateFail {
            get {
                return ResourceManager.GetString("WrnMsg_FolderCreateFail", _resourceCulture);
            }
        }
        public static string WrnMsg_ImageStripsDifferentFiltersDetected {
            get {
                return ResourceManager.GetString("WrnMsg_ImageStripsDifferentFiltersDetected", _resourceCulture);
            }
        }
        public static string WrnMsg_MJMJobStripsCustomStandardHasNotDefaultStrip {
            get {
                return ResourceManager.GetString("WrnMsg_MJMJobStripsCustomStandardHasNotDefaultStrip", _resourceCulture);
            }
        }
        public static string WrnMsg_NoScreeningParametersDefined {
            get {
                return ResourceManager.GetString("WrnMsg_NoScreeningParametersDefined", _resourceCulture);
            }
        }
        public static string WrnMsg_NoSpotSetEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_NoSpotSetEnabled", _resourceCulture);
            }
        }
        public static string WrnMsg_NoValidPrinterICC {
            get {
                return ResourceManager.GetString("WrnMsg_NoValidPrinterICC", _resourceCulture);
            }
        }
        public static string WrnMsg_OpenColorControlStripNotEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_OpenColorControlStripNotEnabled", _resourceCulture);
            }
        }
        public static string WrnMsg_PrinterICCDefined {
            get {
                return ResourceManager.GetString("WrnMsg_PrinterICCDefined", _resourceCulture);
            }
        }
        public static string WrnMsg_PrinterICCNotExist {
            get {
                return ResourceManager.GetString("WrnMsg_PrinterICCNotExist", _resourceCulture);
            }
        }
        public static string WrnMsg_RipTempPathTooLong {
            get {
                return ResourceManager.GetString("WrnMsg_RipTempPathTooLong", _resourceCulture);
            }
        }
        public static string WrnMsg_SpotColorControlStripNotEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_SpotColorControlStripNotEnabled", _resourceCulture);
            }
        }
        public static string WrnMsg_StripToLarge {
            get {
                return ResourceManager.GetString("WrnMsg_StripToLarge", _resourceCulture);
            }
        }
        public static string WrnMsg_WFImageStripNotSupportedByAllInstalledPrinterMD {
            get {
                return ResourceManager.GetString("WrnMsg_WFImageStripNotSupportedByAllInstalledPrinterMD", _resourceCulture);
            }
        }
        public static string WrnMsg_WFImageStripsCustomStandardHasNotDefaultStrip {
            get {
                return ResourceManager.GetString("WrnMsg_WFImageStripsCustomStandardHasNotDefaultStrip", _resourceCulture);
            }
        }
        public static string WrnMsg_WFOpenColorControlStripNotEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_WFOpenColorControlStripNotEnabled", _resourceCulture);
            }
        }
        public static string WrnMsg_WFSpotColorControlStripNotEnabled {
            get {
                return ResourceManager.GetString("WrnMsg_WFSpotColorControlStripNotEnabled", _resourceCulture);
            }
        }
        public static string Wrong_Upload_CredentialsMessagePass {
            get {
                return ResourceManager.GetString("Wrong_Upload_CredentialsMessagePass", _resourceCulture);
            }
        }
        public static string Wrong_Upload_CredentialsMessageUserName {
            get {
                return ResourceManager.GetString("Wrong_Upload_CredentialsMessageUserName", _resourceCulture);
            }
        }
        public static string WrongFileType {
            get {
                return ResourceManager.GetString("WrongFileType", _resourceCulture);
            }
        }
        public static string WrongJobPrintState {
            get {
                return ResourceManager.GetString("WrongJobPrintState", _resourceCulture);
            }
        }
        public static string WrongUnderCoatModeForPrinterChoosenInkset {
            get {
                return ResourceManager.GetString("WrongUnderCoatModeForPrinterChoosenInkset", _resourceCulture);
            }
        }
        public static string X1X3DefAvailableSign {
            get {
                return ResourceManager.GetString("X1X3DefAvailableSign", _resourceCulture);
            }
        }
        public static string Y2 {
            get {
                return ResourceManager.GetString("Y2", _resourceCulture);
            }
        }
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", _resourceCulture);
            }
        }
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", _resourceCulture);
            }
        }
        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", _resourceCulture);
            }
        }
        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", _resourceCulture);
            }
        }
        public static string About_ExportDlg_WithBaseLineVersionFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, About_ExportDlg_WithBaseLineVersion, arg0, arg1);
        }
        public static string AcceptIterationFormat(object arg0) {
            return string.Format(_resourceCulture, AcceptIteration, arg0);
        }
        public static string ActivateAllItems_ProgressBarMessage_CalibrationActivatedFormat(object arg0) {
            return string.Format(_resourceCulture, ActivateAllItems_ProgressBarMessage_CalibrationActivated, arg0);
        }
        public static string ActivateAllItems_ProgressBarMessage_MediaActivatedFormat(object arg0) {
            return string.Format(_resourceCulture, ActivateAllItems_ProgressBarMessage_MediaActivated, arg0);
        }
        public static string ActivateAllItems_ProgressBarMessage_PrinterActivatedFormat(object arg0) {
            return string.Format(_resourceCulture, ActivateAllItems_ProgressBarMessage_PrinterActivated, arg0);
        }
        public static string ActivateAllItems_ProgressBarMessage_SpotColorActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ActivateAllItems_ProgressBarMessage_SpotColorActivated, arg0, arg1);
        }
        public static string ActivateAllItems_ProgressBarMessage_StandardActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ActivateAllItems_ProgressBarMessage_StandardActivated, arg0, arg1);
        }
        public static string ApplicationEvent_CalisOutdatedFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_CalisOutdated, arg0);
        }
        public static string ApplicationEvent_FileLoadServiceUpdatesSummaryFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ApplicationEvent_FileLoadServiceUpdatesSummary, arg0, arg1, arg2);
        }
        public static string ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailedFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed, arg0);
        }
        public static string ApplicationEvent_ImportedJobWithNameStatusEmail_SentFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_ImportedJobWithNameStatusEmail_Sent, arg0);
        }
        public static string ApplicationEvent_JobIsReassignedFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_JobIsReassigned, arg0);
        }
        public static string ApplicationEvent_JobWithNameStatusEmail_SendingFailedFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_JobWithNameStatusEmail_SendingFailed, arg0);
        }
        public static string ApplicationEvent_JobWithNameStatusEmail_SentFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_JobWithNameStatusEmail_Sent, arg0);
        }
        public static string ApplicationEvent_OpenColorNewStandardsInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_OpenColorNewStandardsInfo, arg0);
        }
        public static string ApplicationEvent_OpenColorUpdatedStandardsInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_OpenColorUpdatedStandardsInfo, arg0);
        }
        public static string ApplicationEvent_PrinterNeedCalibrationFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_PrinterNeedCalibration, arg0);
        }
        public static string ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SendingFailedFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SendingFailed, arg0);
        }
        public static string ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SentFormat(object arg0) {
            return string.Format(_resourceCulture, ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_Sent, arg0);
        }
        public static string AutoCaliWizardError_FilePathIsTooLong_MessageFormat(object arg0) {
            return string.Format(_resourceCulture, AutoCaliWizardError_FilePathIsTooLong_Message, arg0);
        }
        public static string AutoCaliWizardErrorPrefixFormat(object arg0) {
            return string.Format(_resourceCulture, AutoCaliWizardErrorPrefix, arg0);
        }
        public static string AutoCaliWizardPrelinErrorFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, AutoCaliWizardPrelinError, arg0, arg1);
        }
        public static string AutoCaliWizardPrintError_JobFailedFormat(object arg0) {
            return string.Format(_resourceCulture, AutoCaliWizardPrintError_JobFailed, arg0);
        }
        public static string AutoCaliWizardPrintStepChartFileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, AutoCaliWizardPrintStepChartFileNotFound, arg0);
        }
        public static string AutoCaliWizardRgbPreLinFileNotFoundFormatFormat(object arg0) {
            return string.Format(_resourceCulture, AutoCaliWizardRgbPreLinFileNotFoundFormat, arg0);
        }
        public static string AutomaticPaperFeedAdjustmentFailedFormat(object arg0) {
            return string.Format(_resourceCulture, AutomaticPaperFeedAdjustmentFailed, arg0);
        }
        public static string AutomaticPaperFeedAdjustmentSuccessFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, AutomaticPaperFeedAdjustmentSuccess, arg0, arg1);
        }
        public static string BindingNameAndIdFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, BindingNameAndId, arg0, arg1);
        }
        public static string BytesFormatFormat(object arg0) {
            return string.Format(_resourceCulture, BytesFormat, arg0);
        }
        public static string CalibrationSet2Format(object arg0) {
            return string.Format(_resourceCulture, CalibrationSet2, arg0);
        }
        public static string CaliContainerNameAndIdFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, CaliContainerNameAndId, arg0, arg1);
        }
        public static string CaliSetComboPrefixFormat(object arg0) {
            return string.Format(_resourceCulture, CaliSetComboPrefix, arg0);
        }
        public static string CaliSetDetailsDaysFormat(object arg0) {
            return string.Format(_resourceCulture, CaliSetDetailsDays, arg0);
        }
        public static string CaliWizard_Startup_FailedFormat(object arg0) {
            return string.Format(_resourceCulture, CaliWizard_Startup_Failed, arg0);
        }
        public static string CaliWizardFailedToLockResourcesErrorFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, CaliWizardFailedToLockResourcesError, arg0, arg1);
        }
        public static string ChannelMappingRule_DeleteErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ChannelMappingRule_DeleteError, arg0);
        }
        public static string LabelTemplate_DeleteErrorFormat(object arg0) {
            return string.Format(_resourceCulture, LabelTemplate_DeleteError, arg0);
        }
        public static string ChannelMappingRule_ImportNotAllowedFormat(object arg0) {
            return string.Format(_resourceCulture, ChannelMappingRule_ImportNotAllowed, arg0);
        }
        public static string ChecksumFormat(object arg0) {
            return string.Format(_resourceCulture, Checksum, arg0);
        }
        public static string ColonDelimiterFormatFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ColonDelimiterFormat, arg0, arg1);
        }
        public static string ColorConversionFormatFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ColorConversionFormat, arg0, arg1, arg2);
        }
        public static string ColorProof_QuarorioNewCaliContainerDialog_ImportedCalibrationSet_DialogTitleFormat(object arg0) {
            return string.Format(_resourceCulture, ColorProof_QuarorioNewCaliContainerDialog_ImportedCalibrationSet_DialogTitle, arg0);
        }
        public static string ColorProof_QUARORIOStandardSettingsDialog_ImportedStandard_DialogTitleFormat(object arg0) {
            return string.Format(_resourceCulture, ColorProof_QUARORIOStandardSettingsDialog_ImportedStandard_DialogTitle, arg0);
        }
        public static string ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExistFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExist, arg0, arg1, arg2);
        }
        public static string ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSetFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSet, arg0, arg1);
        }
        public static string ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExistFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist, arg0, arg1, arg2);
        }
        public static string ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSetFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet, arg0, arg1);
        }
        public static string ColorProof_ProofVerificationInfoControl_RulesReading_ErrorMessageFormat(object arg0) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_RulesReading_ErrorMessage, arg0);
        }
        public static string ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExistFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist, arg0, arg1, arg2);
        }
        public static string ColorSetFormatFormat(object arg0) {
            return string.Format(_resourceCulture, ColorSetFormat, arg0);
        }
        public static string ComboBox_CaliContainer_CalibratedNameExtFormat(object arg0) {
            return string.Format(_resourceCulture, ComboBox_CaliContainer_CalibratedNameExt, arg0);
        }
        public static string CommaDelimiterFormatFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, CommaDelimiterFormat, arg0, arg1);
        }
        public static string ConfigurationOfFormat(object arg0) {
            return string.Format(_resourceCulture, ConfigurationOf, arg0);
        }
        public static string ConsistencyCheck_CaliContainerGamutFileMissingFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerGamutFileMissing, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_CaliContainerGamutFileMissing_ShortFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerGamutFileMissing_Short, arg0, arg1);
        }
        public static string ConsistencyCheck_CaliContainerHasNoDetailsFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerHasNoDetails, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_CaliContainerHasNoDetails_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerHasNoDetails_Short, arg0);
        }
        public static string ConsistencyCheck_CaliContainerNoBindingFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerNoBinding, arg0);
        }
        public static string ConsistencyCheck_CaliContainerNoGamutFileDefinedFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerNoGamutFileDefined, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_CaliContainerNoGamutFileDefined_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerNoGamutFileDefined_Short, arg0);
        }
        public static string ConsistencyCheck_CaliContainerNoInitCalibrationFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerNoInitCalibration, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_CaliContainerPrinterICCMissingFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerPrinterICCMissing, arg0, arg1);
        }
        public static string ConsistencyCheck_CaliContainerPrinterICCNotDefinedFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_CaliContainerPrinterICCNotDefined, arg0);
        }
        public static string ConsistencyCheck_ChartNotFoundFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_ChartNotFound, arg0, arg1);
        }
        public static string ConsistencyCheck_ChartNoXMLFileFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_ChartNoXMLFile, arg0);
        }
        public static string ConsistencyCheck_ChartReadErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_ChartReadError, arg0);
        }
        public static string ConsistencyCheck_ChartTemplateNotDefinedFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_ChartTemplateNotDefined, arg0);
        }
        public static string ConsistencyCheck_ChartTemplateNotFoundFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_ChartTemplateNotFound, arg0, arg1);
        }
        public static string ConsistencyCheck_GamutFileNotValidFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_GamutFileNotValid, arg0, arg1);
        }
        public static string ConsistencyCheck_GetGamutFromMXErrorFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_GetGamutFromMXError, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_GetGamutFromMXErrorShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_GetGamutFromMXErrorShort, arg0);
        }
        public static string ConsistencyCheck_InternalGamutNotFoundFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_InternalGamutNotFound, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_InternalGamutNotFoundShortFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_InternalGamutNotFoundShort, arg0, arg1);
        }
        public static string ConsistencyCheck_LabelTemplateFileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_LabelTemplateFileNotFound, arg0);
        }
        public static string ConsistencyCheck_MXNStandardContoneProfileChecksumErrorFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardContoneProfileChecksumError, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_MXNStandardContoneProfileChecksumError_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardContoneProfileChecksumError_Short, arg0);
        }
        public static string ConsistencyCheck_MXNStandardContoneProfileNotFoundFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardContoneProfileNotFound, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_MXNStandardContoneProfileNotFound_ShortFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardContoneProfileNotFound_Short, arg0, arg1);
        }
        public static string ConsistencyCheck_MXNStandardDotProofProfileChecksumErrorFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardDotProofProfileChecksumError, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        public static string ConsistencyCheck_MXNStandardDotProofProfileChecksumError_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardDotProofProfileChecksumError_Short, arg0);
        }
        public static string ConsistencyCheck_MXNStandardDotProofProfileProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound_Short, arg0);
        }
        public static string ConsistencyCheck_MXNStandardICCCharProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardICCCharProfileNotFound, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_MXNStandardICCCharProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_MXNStandardICCCharProfileNotFound_Short, arg0);
        }
        public static string ConsistencyCheck_OpenMXErrorFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_OpenMXError, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_Repository_NotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_Repository_NotFound, arg0);
        }
        public static string ConsistencyCheck_SpotFileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFound, arg0, arg1, arg2);
        }
        public static string ConsistencyCheck_SpotFileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFound_Short, arg0);
        }
    }
}
