namespace QUARORIO.Localized.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
    	public static string JobMsg_NumberofLayersUnknownFormat(object arg0) {
    	    return string.Format(_resourceCulture, JobMsg_NumberofLayersUnknown, arg0);
    	}
    	
    	public static string JobMsg_NumberofRotationsFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, JobMsg_NumberofRotations, arg0, arg1);
    	}
    	
    	public static string JobMsg_NumberofRotationsUnknownFormat(object arg0) {
    	    return string.Format(_resourceCulture, JobMsg_NumberofRotationsUnknown, arg0);
    	}
    	
    	public static string JobProtocoll_ReplaceFileFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, JobProtocoll_ReplaceFile, arg0, arg1);
    	}
    	
    	public static string JobProtocoll_ReprintFromFormat(object arg0) {
    	    return string.Format(_resourceCulture, JobProtocoll_ReprintFrom, arg0);
    	}
    	
    	public static string KbFormatFormat(object arg0) {
    	    return string.Format(_resourceCulture, KbFormat, arg0);
    	}
    	
    	public static string LabelPageCtrl_TreeNode_TitleValuePairFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, LabelPageCtrl_TreeNode_TitleValuePair, arg0, arg1);
    	}
    	
    	public static string LabelTemplateNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, LabelTemplateNameAndId, arg0, arg1);
    	}
    	
    	public static string LabelTemplatesConsistencyCheck_RemoveLabelFailedFormat(object arg0) {
    	    return string.Format(_resourceCulture, LabelTemplatesConsistencyCheck_RemoveLabelFailed, arg0);
    	}
    	
    	public static string LineSplitSentenceFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, LineSplitSentenceFormat, arg0, arg1);
    	}
    	
    	public static string LogBackupRestoreAddedMessageStringFormat(object arg0) {
    	    return string.Format(_resourceCulture, LogBackupRestoreAddedMessageString, arg0);
    	}
    	
    	public static string LogBackupRestoreMissingFilesStringForBackupFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, LogBackupRestoreMissingFilesStringForBackup, arg0, arg1);
    	}
    	
    	public static string LogBackupRestoreMissingFilesStringForRestoreFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, LogBackupRestoreMissingFilesStringForRestore, arg0, arg1);
    	}
    	
    	public static string LogBackupRestoreNotAddedMessageStringFormat(object arg0) {
    	    return string.Format(_resourceCulture, LogBackupRestoreNotAddedMessageString, arg0);
    	}
    	
    	public static string LogBackupStartedStringFormat(object arg0) {
    	    return string.Format(_resourceCulture, LogBackupStartedString, arg0);
    	}
    	
    	public static string LogJobInfo_RetriveImageFileName_MultipagePageNumberFormat(object arg0) {
    	    return string.Format(_resourceCulture, LogJobInfo_RetriveImageFileName_MultipagePageNumber, arg0);
    	}
    	
    	public static string LogRestoreStartedStringFormat(object arg0) {
    	    return string.Format(_resourceCulture, LogRestoreStartedString, arg0);
    	}
    	
    	public static string Main_ComponentNotFoundFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_ComponentNotFound, arg0);
    	}
    	
    	public static string Main_ComponentNotFound1Format(object arg0) {
    	    return string.Format(_resourceCulture, Main_ComponentNotFound1, arg0);
    	}
    	
    	public static string Main_CopyOfStringFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Main_CopyOfString, arg0, arg1);
    	}
    	
    	public static string Main_DeleteRipTempFolderFilesFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_DeleteRipTempFolderFiles, arg0);
    	}
    	
    	public static string Main_Printer_NotCalibratedFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_Printer_NotCalibrated, arg0);
    	}
    	
    	public static string Main_Printer_RemoveQFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_Printer_RemoveQ, arg0);
    	}
    	
    	public static string Main_System_ProofControlAddOnTabFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_System_ProofControlAddOnTab, arg0);
    	}
    	
    	public static string Main_Workflow_RemoveErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_Workflow_RemoveError, arg0);
    	}
    	
    	public static string Main_Workflow_RemoveInputFolderQFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_Workflow_RemoveInputFolderQ, arg0);
    	}
    	
    	public static string Main_Workflow_RemoveQFormat(object arg0) {
    	    return string.Format(_resourceCulture, Main_Workflow_RemoveQ, arg0);
    	}
    	
    	public static string MaxJobImagesReachedFormat(object arg0) {
    	    return string.Format(_resourceCulture, MaxJobImagesReached, arg0);
    	}
    	
    	public static string MbFormatFormat(object arg0) {
    	    return string.Format(_resourceCulture, MbFormat, arg0);
    	}
    	
    	public static string MCP_OpenColorProfileMissingInksFormat(object arg0) {
    	    return string.Format(_resourceCulture, MCP_OpenColorProfileMissingInks, arg0);
    	}
    	
    	public static string MCP_ServiceMessageFormat(object arg0) {
    	    return string.Format(_resourceCulture, MCP_ServiceMessage, arg0);
    	}
    	
    	public static string MCP_ServiceStatusFormat(object arg0, object arg1, object arg2) {
    	    return string.Format(_resourceCulture, MCP_ServiceStatus, arg0, arg1, arg2);
    	}
    	
    	public static string MediaComboPrefixFormat(object arg0) {
    	    return string.Format(_resourceCulture, MediaComboPrefix, arg0);
    	}
    	
    	public static string MediaNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MediaNameAndId, arg0, arg1);
    	}
    	
    	public static string MediaSizeNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MediaSizeNameAndId, arg0, arg1);
    	}
    	
    	public static string MenuActionHandler_DelHFFormat(object arg0) {
    	    return string.Format(_resourceCulture, MenuActionHandler_DelHF, arg0);
    	}
    	
    	public static string MenuActionHandler_DelHFsFormat(object arg0) {
    	    return string.Format(_resourceCulture, MenuActionHandler_DelHFs, arg0);
    	}
    	
    	public static string MenuActionHandler_DelWFFormat(object arg0) {
    	    return string.Format(_resourceCulture, MenuActionHandler_DelWF, arg0);
    	}
    	
    	public static string MenuActionHandler_DelWFsFormat(object arg0) {
    	    return string.Format(_resourceCulture, MenuActionHandler_DelWFs, arg0);
    	}
    	
    	public static string MenuActionHandler_ImageFileDeletingFailedFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MenuActionHandler_ImageFileDeletingFailed, arg0, arg1);
    	}
    	
    	public static string MenuActionHandler_ImageFilesDeletingFailedFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MenuActionHandler_ImageFilesDeletingFailed, arg0, arg1);
    	}
    	
    	public static string MenuActionHandler_JobImportExportErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, MenuActionHandler_JobImportExportError, arg0);
    	}
    	
    	public static string MessageBox_ListEllipsisWithNumberOfTruncatedElementsFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MessageBox_ListEllipsisWithNumberOfTruncatedElements, arg0, arg1);
    	}
    	
    	public static string MJMAndWorkflowValidatorErrorMessage_MxdProfileIsNotValidDotProofProfileFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMAndWorkflowValidatorErrorMessage_MxdProfileIsNotValidDotProofProfile, arg0);
    	}
    	
    	public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportMeasurementDeviceFilterFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportMeasurementDeviceFilter, arg0);
    	}
    	
    	public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintModeFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, arg0);
    	}
    	
    	public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileIsNotValidContoneProfileFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMAndWorkflowValidatorErrorMessage_MxnProfileIsNotValidContoneProfile, arg0);
    	}
    	
    	public static string MJMContoneNotPossible4MxnFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMContoneNotPossible4Mxn, arg0);
    	}
    	
    	public static string MJMOpenColorProofProfileRequiredForThisStripTypeFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMOpenColorProofProfileRequiredForThisStripType, arg0);
    	}
    	
    	public static string MJMStripErrorLicenceForOpenColorMissingChangeStripFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMStripErrorLicenceForOpenColorMissingChangeStrip, arg0);
    	}
    	
    	public static string MJMValidationWarningMessage_InkDoesNotMatchFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMValidationWarningMessage_InkDoesNotMatch, arg0);
    	}
    	
    	public static string MJMValidationWarningMessage_ScreenAngleDoesNotMatchFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMValidationWarningMessage_ScreenAngleDoesNotMatch, arg0);
    	}
    	
    	public static string MJMValidationWarningMessage_ScreenResolutionDoesNotMatchFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, MJMValidationWarningMessage_ScreenResolutionDoesNotMatch, arg0, arg1);
    	}
    	
    	public static string MJMValidationWarningMessage_ScreenRulingDoesNotMatchFormat(object arg0) {
    	    return string.Format(_resourceCulture, MJMValidationWarningMessage_ScreenRulingDoesNotMatch, arg0);
    	}
    	
    	public static string Msg_CurrentUsageFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Msg_CurrentUsage, arg0, arg1);
    	}
    	
    	public static string Msg_ImportPattern_SucessFormat(object arg0) {
    	    return string.Format(_resourceCulture, Msg_ImportPattern_Sucess, arg0);
    	}
    	
    	public static string Nesting_UnableToPlaceFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Nesting_UnableToPlace, arg0, arg1);
    	}
    	
    	public static string NestingImagePlacedPaperUsageFormat(object arg0) {
    	    return string.Format(_resourceCulture, NestingImagePlacedPaperUsage, arg0);
    	}
    	
    	public static string NestingNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, NestingNameAndId, arg0, arg1);
    	}
    	
    	public static string NestingWfNestingStrategyStoppedAddingFormat(object arg0) {
    	    return string.Format(_resourceCulture, NestingWfNestingStrategyStoppedAdding, arg0);
    	}
    	
    	public static string NestingWfProofTypeNotFitPrinterFormat(object arg0) {
    	    return string.Format(_resourceCulture, NestingWfProofTypeNotFitPrinter, arg0);
    	}
    	
    	public static string OpenColorVerification_AvgDeltaEFormat(object arg0) {
    	    return string.Format(_resourceCulture, OpenColorVerification_AvgDeltaE, arg0);
    	}
    	
    	public static string OpenColorVerification_MaxDeltaEFormat(object arg0) {
    	    return string.Format(_resourceCulture, OpenColorVerification_MaxDeltaE, arg0);
    	}
    	
    	public static string OperationProgress_UpdateSingleWorkflowFormat(object arg0) {
    	    return string.Format(_resourceCulture, OperationProgress_UpdateSingleWorkflow, arg0);
    	}
    	
    	public static string Output_FastArea_MediaLengthFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Output_FastArea_MediaLength, arg0, arg1);
    	}
    	
    	public static string Output_FastArea_MediaWidthFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Output_FastArea_MediaWidth, arg0, arg1);
    	}
    	
    	public static string OutputView_DeletePrinterMessageConfirmation_WithJobsNoWorkflowsFormat(object arg0) {
    	    return string.Format(_resourceCulture, OutputView_DeletePrinterMessageConfirmation_WithJobsNoWorkflows, arg0);
    	}
    	
    	public static string PaperFeedAdjustmentIterationFormat(object arg0) {
    	    return string.Format(_resourceCulture, PaperFeedAdjustmentIteration, arg0);
    	}
    	
    	public static string Parameter_Ntimes_FormatFormat(object arg0) {
    	    return string.Format(_resourceCulture, Parameter_Ntimes_Format, arg0);
    	}
    	
    	public static string PatternNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, PatternNameAndId, arg0, arg1);
    	}
    	
    	public static string PercentLoadingFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, PercentLoadingFormat, arg0, arg1);
    	}
    	
    	public static string PercentThroughTaskFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, PercentThroughTask, arg0, arg1);
    	}
    	
    	public static string PrepareEmailTemplateXml_DisclaimeractionFormat(object arg0) {
    	    return string.Format(_resourceCulture, PrepareEmailTemplateXml_Disclaimeraction, arg0);
    	}
    	
    	public static string PrepareEmailTemplateXml_DisclaimerexplanationFormat(object arg0) {
    	    return string.Format(_resourceCulture, PrepareEmailTemplateXml_Disclaimerexplanation, arg0);
    	}
    	
    	public static string PrinterComboPrefixFormat(object arg0) {
    	    return string.Format(_resourceCulture, PrinterComboPrefix, arg0);
    	}
    	
    	public static string PrinterNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, PrinterNameAndId, arg0, arg1);
    	}
    	
    	public static string PrintHeadFormat(object arg0) {
    	    return string.Format(_resourceCulture, PrintHead, arg0);
    	}
    	
    	public static string ProcessCanceledFormat(object arg0) {
    	    return string.Format(_resourceCulture, ProcessCanceled, arg0);
    	}
    	
    	public static string ProfileEditor_StartErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, ProfileEditor_StartError, arg0);
    	}
    	
    	public static string ProofControlVerification_AverageRuleFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, ProofControlVerification_AverageRule, arg0, arg1);
    	}
    	
    	public static string ProofControlVerification_MaximumRuleFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, ProofControlVerification_MaximumRule, arg0, arg1);
    	}
    	
    	public static string ProofControlVerification_QuantileRuleFormat(object arg0, object arg1, object arg2) {
    	    return string.Format(_resourceCulture, ProofControlVerification_QuantileRule, arg0, arg1, arg2);
    	}
    	
    	public static string ProofControlVerification_RuleTypeFormat(object arg0, object arg1, object arg2) {
    	    return string.Format(_resourceCulture, ProofControlVerification_RuleType, arg0, arg1, arg2);
    	}
    	
    	public static string ProofOutput_EmbeddedProfileFormat(object arg0) {
    	    return string.Format(_resourceCulture, ProofOutput_EmbeddedProfile, arg0);
    	}
    	
    	public static string QueueStripJobListNameFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripJobListName, arg0);
    	}
    	
    	public static string QueueStripKeepJobInStateFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, QueueStripKeepJobInState, arg0, arg1);
    	}
    	
    	public static string QueueStripKeepNewJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripKeepNewJob, arg0);
    	}
    	
    	public static string QueueStripPlaceJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripPlaceJob, arg0);
    	}
    	
    	public static string QueueStripPlaceJobInStateFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, QueueStripPlaceJobInState, arg0, arg1);
    	}
    	
    	public static string QueueStripPlaceNewJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripPlaceNewJob, arg0);
    	}
    	
    	public static string QueueStripReadingJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripReadingJob, arg0);
    	}
    	
    	public static string QueueStripRipListNameFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripRipListName, arg0);
    	}
    	
    	public static string QueueStripUpdateJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, QueueStripUpdateJob, arg0);
    	}
    	
    	public static string RemoteSiteNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, RemoteSiteNameAndId, arg0, arg1);
    	}
    	
    	public static string RemoteSiteUploadMessageFormat(object arg0, object arg1, object arg2) {
    	    return string.Format(_resourceCulture, RemoteSiteUploadMessage, arg0, arg1, arg2);
    	}
    	
    	public static string RemoveFrameFromJobFormat(object arg0) {
    	    return string.Format(_resourceCulture, RemoveFrameFromJob, arg0);
    	}
    	
    	public static string Removing_PrinterAndJobsFormat(object arg0) {
    	    return string.Format(_resourceCulture, Removing_PrinterAndJobs, arg0);
    	}
    	
    	public static string Report_Hotfolder_Generation_FailedFormat(object arg0) {
    	    return string.Format(_resourceCulture, Report_Hotfolder_Generation_Failed, arg0);
    	}
    	
    	public static string Resolution_Format_VertHorDifferentFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, Resolution_Format_VertHorDifferent, arg0, arg1);
    	}
    	
    	public static string Resolution_Format_VertHorEqualFormat(object arg0) {
    	    return string.Format(_resourceCulture, Resolution_Format_VertHorEqual, arg0);
    	}
    	
    	public static string ResolutionWithUnitsFormat(object arg0, object arg1, object arg2, object arg3) {
    	    return string.Format(_resourceCulture, ResolutionWithUnits, arg0, arg1, arg2, arg3);
    	}
    	
    	public static string SciwIterationCanceledFormat(object arg0) {
    	    return string.Format(_resourceCulture, SciwIterationCanceled, arg0);
    	}
    	
    	public static string SciwIterationFinishedFormat(object arg0) {
    	    return string.Format(_resourceCulture, SciwIterationFinished, arg0);
    	}
    	
    	public static string SciwJobCreatorErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, SciwJobCreatorError, arg0);
    	}
    	
    	public static string SciwJobFrameNameFormat(object arg0) {
    	    return string.Format(_resourceCulture, SciwJobFrameName, arg0);
    	}
    	
    	public static string SciwProofStandardPaperTintFormat(object arg0, object arg1, object arg2, object arg3) {
    	    return string.Format(_resourceCulture, SciwProofStandardPaperTint, arg0, arg1, arg2, arg3);
    	}
    	
    	public static string SciwSpotColorNotSupportedTypeFormat(object arg0) {
    	    return string.Format(_resourceCulture, SciwSpotColorNotSupportedType, arg0);
    	}
    	
    	public static string SelectEntitiesPage_InfoAboutNumberOfSelectedEntitiesFormat(object arg0) {
    	    return string.Format(_resourceCulture, SelectEntitiesPage_InfoAboutNumberOfSelectedEntities, arg0);
    	}
    	
    	public static string SelectEntitiesPage_LinkToSelectEntitiesDialogFormat(object arg0) {
    	    return string.Format(_resourceCulture, SelectEntitiesPage_LinkToSelectEntitiesDialog, arg0);
    	}
    	
    	public static string SemiColonDelimiterFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, SemiColonDelimiterFormat, arg0, arg1);
    	}
    	
    	public static string SendTestEmailBodyFormat(object arg0) {
    	    return string.Format(_resourceCulture, SendTestEmailBody, arg0);
    	}
    	
    	public static string SendTestEmailSubjectFormat(object arg0) {
    	    return string.Format(_resourceCulture, SendTestEmailSubject, arg0);
    	}
    	
    	public static string SentenceFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, SentenceFormat, arg0, arg1);
    	}
    	
    	public static string SeparatedListValuesFormat(object arg0) {
    	    return string.Format(_resourceCulture, SeparatedListValues, arg0);
    	}
    	
    	public static string ShortPercentThroughTaskFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, ShortPercentThroughTaskFormat, arg0, arg1);
    	}
    	
    	public static string SmartHotfolder_ContainsDetailWithFolderConditionWarningFormat(object arg0) {
    	    return string.Format(_resourceCulture, SmartHotfolder_ContainsDetailWithFolderConditionWarning, arg0);
    	}
    	
    	public static string SmartHotfolder_DeleteErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, SmartHotfolder_DeleteError, arg0);
    	}
    	
    	public static string SmartHotfolderRule_Import_NoSpotSetInDBFormat(object arg0) {
    	    return string.Format(_resourceCulture, SmartHotfolderRule_Import_NoSpotSetInDB, arg0);
    	}
    	
    	public static string SmartHotfolderRule_ImportNotAllowedFormat(object arg0) {
    	    return string.Format(_resourceCulture, SmartHotfolderRule_ImportNotAllowed, arg0);
    	}
    	
    	public static string SpotColor2Format(object arg0) {
    	    return string.Format(_resourceCulture, SpotColor2, arg0);
    	}
    	
    	public static string SpotColorComboPrefixFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorComboPrefix, arg0);
    	}
    	
    	public static string SpotColorDataBase_NotExistFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorDataBase_NotExist, arg0);
    	}
    	
    	public static string SpotColorEditor_StartErrorFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorEditor_StartError, arg0);
    	}
    	
    	public static string SpotColorNameFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorName, arg0);
    	}
    	
    	public static string SpotColorNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, SpotColorNameAndId, arg0, arg1);
    	}
    	
    	public static string SpotColorNotFoundFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorNotFound, arg0);
    	}
    	
    	public static string SpotColorVerificationAverageDeltaEAllColorsFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorVerificationAverageDeltaEAllColors, arg0);
    	}
    	
    	public static string SpotColorVerificationAverageDeltaEInGamutColorsFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorVerificationAverageDeltaEInGamutColors, arg0);
    	}
    	
    	public static string SpotColorVerificationMaxDeltaEAllColorsFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorVerificationMaxDeltaEAllColors, arg0);
    	}
    	
    	public static string SpotColorVerificationMaxDeltaEInGamutColorsFormat(object arg0) {
    	    return string.Format(_resourceCulture, SpotColorVerificationMaxDeltaEInGamutColors, arg0);
    	}
    	
    	public static string StandardComboPrefixFormat(object arg0) {
    	    return string.Format(_resourceCulture, StandardComboPrefix, arg0);
    	}
    	
    	public static string StandardNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, StandardNameAndId, arg0, arg1);
    	}
    	
    	public static string StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_PluralFormat(object arg0) {
    	    return string.Format(_resourceCulture, StandardPool_RemoveStandard_Msg_AskForDelHistoryJobsFromStdDel_Plural, arg0);
    	}
    	
    	public static string Standards_ProofControlAddOn_ButtonTextFormat(object arg0) {
    	    return string.Format(_resourceCulture, Standards_ProofControlAddOn_ButtonText, arg0);
    	}
    	
    	public static string Standards_ProofControlAddOn_OpenFileColumn_FilterFormat(object arg0) {
    	    return string.Format(_resourceCulture, Standards_ProofControlAddOn_OpenFileColumn_Filter, arg0);
    	}
    	
    	public static string Standards_ProofControlAddOn_ProofControlStandardColumn_HeaderTextFormat(object arg0) {
    	    return string.Format(_resourceCulture, Standards_ProofControlAddOn_ProofControlStandardColumn_HeaderText, arg0);
    	}
    	
    	public static string StandardsCombos_PrinterNameFormatFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, StandardsCombos_PrinterNameFormat, arg0, arg1);
    	}
    	
    	public static string StatusbarLicenseKlicksFormat(object arg0) {
    	    return string.Format(_resourceCulture, StatusbarLicenseKlicks, arg0);
    	}
    	
    	public static string StatusbarLicenseTimedFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, StatusbarLicenseTimed, arg0, arg1);
    	}
    	
    	public static string StringCombineForThreeFormat(object arg0, object arg1, object arg2) {
    	    return string.Format(_resourceCulture, StringCombineForThree, arg0, arg1, arg2);
    	}
    	
    	public static string Strip_Import_ProofControlDefinitionFile_TextFormat(object arg0) {
    	    return string.Format(_resourceCulture, Strip_Import_ProofControlDefinitionFile_Text, arg0);
    	}
    	
    	public static string Strip_Import_ProofControlDefinitionFile_ToolTipTextFormat(object arg0) {
    	    return string.Format(_resourceCulture, Strip_Import_ProofControlDefinitionFile_ToolTipText, arg0);
    	}
    	
    	public static string StripNameAndIdFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, StripNameAndId, arg0, arg1);
    	}
    	
    	public static string SysBcpRst_Folders_Rst_errorFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_Folders_Rst_error, arg0);
    	}
    	
    	public static string SysBcpRst_Invalid_CaliSets_Bcp_warning_messageFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_Invalid_CaliSets_Bcp_warning_message, arg0);
    	}
    	
    	public static string SysBcpRst_LabelTemplate_Rst_success_msgFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_LabelTemplate_Rst_success_msg, arg0);
    	}
    	
    	public static string SysBcpRst_Media_Bcp_cannotFoundPrinter_msgFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_Media_Bcp_cannotFoundPrinter_msg, arg0);
    	}
    	
    	public static string SysBcpRst_Media_Rst_failToUpdtPrnPoolObj_msgFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_Media_Rst_failToUpdtPrnPoolObj_msg, arg0);
    	}
    	
    	public static string SysBcpRst_MissingFullGamutFileFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_MissingFullGamutFile, arg0);
    	}
    	
    	public static string SysBcpRst_NoRootWarrning_msgFormat(object arg0, object arg1) {
    	    return string.Format(_resourceCulture, SysBcpRst_NoRootWarrning_msg, arg0, arg1);
    	}
    	
    	public static string SysBcpRst_NotExistSpotColorSetFormat(object arg0, object arg1, object arg2, object arg3) {
    	    return string.Format(_resourceCulture, SysBcpRst_NotExistSpotColorSet, arg0, arg1, arg2, arg3);
    	}
    	
    	public static string SysBcpRst_Printer_Rst_NoLicenseErr_msgFormat(object arg0) {
    	    return string.Format(_resourceCulture, SysBcpRst_Printer_Rst_NoLicenseErr_msg, arg0);
    	}
    }
}
