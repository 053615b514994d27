#pragma warning disable 1591

namespace QUARORIO.Localized.Resources.Properties {
    
    
    public partial class Resources {
        /// <summary>
        /// The three arguments fill {0}, {1} and {2} of the long template. If the template refers
        /// to an index of 3 or more, string.Format throws FormatException instead of returning
        /// partial text.
        /// </summary>
        public static string ConsistencyCheck_SpotFileNotFoundEskoFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFoundEsko, arg0, arg1, arg2);
        }
        
        /// <summary>
        /// Pairs with the three-argument method above but takes a single value, so only {0} is
        /// available to its template. A null arg0 is written as an empty string rather than causing
        /// an error.
        /// </summary>
        public static string ConsistencyCheck_SpotFileNotFoundEsko_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFoundEsko_Short, arg0);
        }
        
        /// <summary>
        /// Has the same shape as the long variant above it but reads a different template member,
        /// so swapping the two methods changes only the wording, not how the arguments are placed.
        /// </summary>
        public static string ConsistencyCheck_SpotFileNotFoundSunFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFoundSun, arg0, arg1, arg2);
        }
        
        public static string ConsistencyCheck_SpotFileNotFoundSun_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_SpotFileNotFoundSun_Short, arg0);
        }
        
        /// <summary>
        /// Four values exceed the three-argument overloads of string.Format that take a format
        /// provider, so the arguments go through the params object[] overload in the statement
        /// below.
        /// </summary>
        public static string ConsistencyCheck_StandardContoneProfileChecksumErrorFormat(object arg0, object arg1, object arg2, object arg3) {
            // The array order is the placeholder order: element 0 is {0} and element 3 is {3}.
            // Reordering the entries would move values to different places in the message without
            // any error.
            return string.Format(_resourceCulture, ConsistencyCheck_StandardContoneProfileChecksumError, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Takes two values where the long checksum message takes four. A template may repeat {0}
        /// several times, and each occurrence prints the same value.
        /// </summary>
        public static string ConsistencyCheck_StandardContoneProfileChecksumError_ShortFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardContoneProfileChecksumError_Short, arg0, arg1);
        }
        
        /// <summary>
        /// Braces meant as literal text in this template must be doubled as {{ and }}. A single
        /// stray brace makes string.Format throw FormatException when this is called.
        /// </summary>
        public static string ConsistencyCheck_StandardContoneProfileChecksumNotEmptyFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardContoneProfileChecksumNotEmpty, arg0, arg1);
        }
        
        /// <summary>
        /// Built like the checksum-error method: the four arguments are packed into an object array
        /// and routed through the params overload, with the same mapping from index to position.
        /// </summary>
        public static string ConsistencyCheck_StandardContoneProfileNotFoundFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardContoneProfileNotFound, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public static string ConsistencyCheck_StandardContoneProfileNotFound_ShortFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardContoneProfileNotFound_Short, arg0, arg1);
        }
        
        /// <summary>
        /// string.Format ignores arguments beyond the highest placeholder the template uses, so
        /// passing all four is harmless even if the wording shows fewer.
        /// </summary>
        public static string ConsistencyCheck_StandardDotProofProfileChecksumErrorFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardDotProofProfileChecksumError, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Takes one argument only. A template written with {1} would make this call throw
        /// FormatException, so the template and the argument count must stay in step.
        /// </summary>
        public static string ConsistencyCheck_StandardDotProofProfileChecksumError_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardDotProofProfileChecksumError_Short, arg0);
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileChecksumNotEmptyFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardDotProofProfileChecksumNotEmpty, arg0, arg1);
        }
        
        /// <summary>
        /// Three separate arguments fit a direct string.Format overload, so no array is built here,
        /// unlike the four-argument methods.
        /// </summary>
        public static string ConsistencyCheck_StandardDotProofProfileProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardDotProofProfileProfileNotFound, arg0, arg1, arg2);
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardDotProofProfileProfileNotFound_Short, arg0);
        }
        
        /// <summary>
        /// The arguments are typed object, so numbers, dates or strings may be passed. Values that
        /// implement IFormattable are formatted with _resourceCulture as the provider; other values
        /// are inserted through their ToString.
        /// </summary>
        public static string ConsistencyCheck_StandardICCCharProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCCharProfileNotFound, arg0, arg1, arg2);
        }
        
        public static string ConsistencyCheck_StandardICCCharProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCCharProfileNotFound_Short, arg0);
        }
        
        public static string ConsistencyCheck_StandardICCInputProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCInputProfileNotFound, arg0, arg1, arg2);
        }
        
        public static string ConsistencyCheck_StandardICCInputProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCInputProfileNotFound_Short, arg0);
        }
        
        public static string ConsistencyCheck_StandardICCOutputProfileNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCOutputProfileNotFound, arg0, arg1, arg2);
        }
        
        public static string ConsistencyCheck_StandardICCOutputProfileNotFound_ShortFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardICCOutputProfileNotFound_Short, arg0);
        }
        
        /// <summary>
        /// Two arguments map to {0} and {1}. A template containing a format specifier such as
        /// {1:N2} applies that numeric format to arg1 under _resourceCulture.
        /// </summary>
        public static string ConsistencyCheck_StandardProofControlNotFoundFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConsistencyCheck_StandardProofControlNotFound, arg0, arg1);
        }
        
        /// <summary>
        /// For example, with a template such as "File {0} not found" and arg0 set to a path, the
        /// result is that text with the path in place of {0}.
        /// </summary>
        public static string ConsistencyCheck_StripFileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripFileNotFound, arg0);
        }
        
        /// <summary>
        /// The strip messages from here to the size-mismatch method each take a single value, so
        /// each of their templates can show only one item.
        /// </summary>
        public static string ConsistencyCheck_StripInvalidInfoFromFileFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripInvalidInfoFromFile, arg0);
        }
        
        public static string ConsistencyCheck_StripNoInfoFromFileFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripNoInfoFromFile, arg0);
        }
        
        public static string ConsistencyCheck_StripReadingSizeErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripReadingSizeError, arg0);
        }
        
        public static string ConsistencyCheck_StripReadXMLErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripReadXMLError, arg0);
        }
        
        /// <summary>
        /// Six values is the most of any method here, well past the three-argument overloads, so
        /// they travel in an object array. arg0 to arg5 map to {0} through {5}.
        /// </summary>
        public static string ConsistencyCheck_StripSizeMismatchFormat(object arg0, object arg1, object arg2, object arg3, object arg4, object arg5) {
            // A template can use alignment such as {2,8} to pad a value to a fixed width. The
            // padding is computed on the formatted text of the matching element in this array.
            return string.Format(_resourceCulture, ConsistencyCheck_StripSizeMismatch, new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5});
        }
        
        public static string ConsistencyCheck_StripWedgeFileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ConsistencyCheck_StripWedgeFileNotFound, arg0);
        }
        
        /// <summary>
        /// Culture-sensitive formatting of arg0 follows _resourceCulture. When that member is null,
        /// string.Format falls back to the current thread culture.
        /// </summary>
        public static string CPEmailService_PrepareEmailTemplateXml_IntroFormat(object arg0) {
            return string.Format(_resourceCulture, CPEmailService_PrepareEmailTemplateXml_Intro, arg0);
        }
        
        /// <summary>
        /// Fills two values, {0} and {1}. The method returns the string rather than writing it
        /// anywhere, so the caller decides where the text goes.
        /// </summary>
        public static string CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailTextFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText, arg0, arg1);
        }
        
        public static string CPEmailService_PrepareEmailTemplateXml_ProductVersionLabelFormat(object arg0) {
            return string.Format(_resourceCulture, CPEmailService_PrepareEmailTemplateXml_ProductVersionLabel, arg0);
        }
        
        public static string CreateMestingDlg_InUseMessageFormat(object arg0) {
            return string.Format(_resourceCulture, CreateMestingDlg_InUseMessage, arg0);
        }
        
        /// <summary>
        /// Fills three values. Any unit text or numeric formatting comes from the template and the
        /// argument types; this method only forwards them.
        /// </summary>
        public static string CtlwOffsetWithUnitsFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, CtlwOffsetWithUnits, arg0, arg1, arg2);
        }
        
        public static string Custom_Cali_File_Copy_ErrorFormat(object arg0) {
            return string.Format(_resourceCulture, Custom_Cali_File_Copy_Error, arg0);
        }
        
        /// <summary>
        /// The result is built fresh on every call and nothing is cached, so a change to
        /// _resourceCulture between calls changes later output.
        /// </summary>
        public static string Custom_Cali_PrefixFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Custom_Cali_Prefix, arg0, arg1);
        }
        
        public static string DatabaseConcistencyCheckVersion_MessageFormat(object arg0) {
            return string.Format(_resourceCulture, DatabaseConcistencyCheckVersion_Message, arg0);
        }
        
        /// <summary>
        /// Format appears twice in the name, but the method follows the same rule as the rest: the
        /// DateTimeFormat member is the template and the two arguments fill it. A DateTime argument
        /// under a placeholder such as {0:d} is rendered with the date pattern of _resourceCulture.
        /// </summary>
        public static string DateTimeFormatFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DateTimeFormat, arg0, arg1);
        }
        
        /// <summary>
        /// The five progress-message methods starting here differ only in template and in how many
        /// values they take. The calibration, media and printer ones take one value; the spot
        /// colour and standard ones take two.
        /// </summary>
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_CalibrationDeactivatedFormat(object arg0) {
            return string.Format(_resourceCulture, DeactivateUnusedItemsAfterupdate_ProgressBarMessage_CalibrationDeactivated, arg0);
        }
        
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_MediaDeactivatedFormat(object arg0) {
            return string.Format(_resourceCulture, DeactivateUnusedItemsAfterupdate_ProgressBarMessage_MediaDeactivated, arg0);
        }
        
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrinterDeactivatedFormat(object arg0) {
            return string.Format(_resourceCulture, DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrinterDeactivated, arg0);
        }
        
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_SpotColorDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DeactivateUnusedItemsAfterupdate_ProgressBarMessage_SpotColorDeactivated, arg0, arg1);
        }
        
        public static string DeactivateUnusedItemsAfterupdate_ProgressBarMessage_StandardDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DeactivateUnusedItemsAfterupdate_ProgressBarMessage_StandardDeactivated, arg0, arg1);
        }
        
        /// <summary>
        /// For example, with arg0 = 3, arg1 = 5 and a template such as "Delete {0} of {1}?", the
        /// result reads "Delete 3 of 5?". The integers are boxed into the object parameters before
        /// formatting.
        /// </summary>
        public static string DeleteJobConfirmationDialog_DeleteAllQuestionMessageFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DeleteJobConfirmationDialog_DeleteAllQuestionMessage, arg0, arg1);
        }
        
        public static string DeletePrinter_WarningMessage_PrinterUsedInJobsFormat(object arg0) {
            return string.Format(_resourceCulture, DeletePrinter_WarningMessage_PrinterUsedInJobs, arg0);
        }
        
        /// <summary>
        /// This method and the following dialog methods up to the container title take one value
        /// each, so each of their templates is limited to {0}.
        /// </summary>
        public static string Dialog_CaliContainer_NoInitialCaliTipFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_CaliContainer_NoInitialCaliTip, arg0);
        }
        
        public static string Dialog_CaliContainer_ProfileCaliTypeMismatchFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_CaliContainer_ProfileCaliTypeMismatch, arg0);
        }
        
        public static string Dialog_Printer_InUseFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Printer_InUse, arg0);
        }
        
        public static string Dialog_PrinterDialog_Title_PrinterConfigurationFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_PrinterDialog_Title_PrinterConfiguration, arg0);
        }
        
        public static string Dialog_SpotColor_ErrorDeleteFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_SpotColor_ErrorDelete, arg0);
        }
        
        public static string Dialog_SpotColor_InUseFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_SpotColor_InUse, arg0);
        }
        
        public static string Dialog_Standard_ContoneNotExistTipFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_ContoneNotExistTip, arg0);
        }
        
        public static string Dialog_Standard_DotProofNotExistTipFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_DotProofNotExistTip, arg0);
        }
        
        public static string Dialog_Standard_ErrorDeleteFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_ErrorDelete, arg0);
        }
        
        public static string Dialog_Standard_IccCharacNotExistTipFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_IccCharacNotExistTip, arg0);
        }
        
        public static string Dialog_Standard_MxnContoneNotExistTipFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_MxnContoneNotExistTip, arg0);
        }
        
        public static string Dialog_Standard_MxnFilterMismatchFormat(object arg0) {
            return string.Format(_resourceCulture, Dialog_Standard_MxnFilterMismatch, arg0);
        }
        
        public static string Dialogs_CaliContainer_NotExistingInitialCaliFileFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_CaliContainer_NotExistingInitialCaliFile, arg0);
        }
        
        public static string Dialogs_CaliContainer_PrinterUseContainerFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_CaliContainer_PrinterUseContainer, arg0);
        }
        
        /// <summary>
        /// Title text that takes two values. If arg1 is an empty string, its slot simply disappears
        /// and any surrounding punctuation in the template stays in place.
        /// </summary>
        public static string Dialogs_CaliContainer_TitleFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_CaliContainer_Title, arg0, arg1);
        }
        
        public static string Dialogs_CaliContainer_WrongGamutFileFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_CaliContainer_WrongGamutFile, arg0);
        }
        
        /// <summary>
        /// Singular form. The plural counterpart below takes the same single argument, and the
        /// choice between them is left to the caller, since neither method looks at the value.
        /// </summary>
        public static string Dialogs_Job_Info_ReadOnlyJobFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Job_Info_ReadOnlyJob, arg0);
        }
        
        public static string Dialogs_Job_Info_ReadOnlyJob_PluralFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Job_Info_ReadOnlyJob_Plural, arg0);
        }
        
        public static string Dialogs_PaperChangeDialog_TextFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_PaperChangeDialog_Text, arg0);
        }
        
        public static string Dialogs_Papers_DelSizeMsgFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Papers_DelSizeMsg, arg0);
        }
        
        public static string Dialogs_Papers_SizeNameInUseFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Papers_SizeNameInUse, arg0);
        }
        
        public static string Dialogs_Standard_Printers_RemoveTabWarningFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Standard_Printers_RemoveTabWarning, arg0);
        }
        
        public static string Dialogs_Standard_ProofControlStandardDuplicatedConfigurationsFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Standard_ProofControlStandardDuplicatedConfigurations, arg0);
        }
        
        /// <summary>
        /// Passing an argument that itself contains braces is fine: only the template is parsed for
        /// placeholders, and argument text is inserted exactly as it is.
        /// </summary>
        public static string Dialogs_Standard_ProofControlStandardFileNotValidFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_ProofControlStandardFileNotValid, arg0, arg1);
        }
        
        public static string Dialogs_Standard_ProofControlStandardFilePathIsEmptyFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Standard_ProofControlStandardFilePathIsEmpty, arg0);
        }
        
        public static string Dialogs_Standard_ProofControlStandardsNotSetFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Standard_ProofControlStandardsNotSet, arg0);
        }
        
        /// <summary>
        /// Uses the same two-value pattern. An exception thrown by an argument's ToString during
        /// formatting propagates to the caller, because nothing here catches it.
        /// </summary>
        public static string Dialogs_Standard_SelectedXmlFileIsNotProofControlStandardXml_ErrorMessageFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_SelectedXmlFileIsNotProofControlStandardXml_ErrorMessage, arg0, arg1);
        }
        
        public static string Dialogs_Standard_TitleFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_Title, arg0, arg1);
        }
        
        /// <summary>
        /// The validation-message methods here each take two values, so their templates can use {0}
        /// and {1}.
        /// </summary>
        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurationsFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurations, arg0, arg1);
        }
        
        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExistFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExist, arg0, arg1);
        }
        
        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefinedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefined, arg0, arg1);
        }
        
        public static string Dialogs_StripSettings_ProofCtrlDefInvalidErrorFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Dialogs_StripSettings_ProofCtrlDefInvalidError, arg0, arg1);
        }
        
        public static string Dialogs_Workflow_FileOut_RemoveTabWarningFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Workflow_FileOut_RemoveTabWarning, arg0);
        }
        
        /// <summary>
        /// Takes three values for the activation notice. ErrMsg_ActivateStandardFormat further down
        /// takes the same number of values.
        /// </summary>
        public static string Dialogs_Workflow_InfoMsg_ActivateStandardFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, Dialogs_Workflow_InfoMsg_ActivateStandard, arg0, arg1, arg2);
        }
        
        public static string Dialogs_Workflow_TitleFormat(object arg0) {
            return string.Format(_resourceCulture, Dialogs_Workflow_Title, arg0);
        }
        
        public static string DotproofStripsWithoutScreensFormat(object arg0) {
            return string.Format(_resourceCulture, DotproofStripsWithoutScreens, arg0);
        }
        
        public static string DPStripDialog_Validator_IncorectNoOfImputFilesFormat(object arg0) {
            return string.Format(_resourceCulture, DPStripDialog_Validator_IncorectNoOfImputFiles, arg0);
        }
        
        /// <summary>
        /// Takes a single value. The inserted text is whatever arg0 formats to, so passing a whole
        /// object instead of a chosen property puts that type's ToString text into the message.
        /// </summary>
        public static string EnvironmentBackupSchedulerBackupFailedFormat(object arg0) {
            return string.Format(_resourceCulture, EnvironmentBackupSchedulerBackupFailed, arg0);
        }
        
        public static string Err_Msg_MissingFiles4JobFormat(object arg0) {
            return string.Format(_resourceCulture, Err_Msg_MissingFiles4Job, arg0);
        }
        
        /// <summary>
        /// Performs no validation of its inputs; checking that the values make sense is left to the
        /// caller. An error is raised here only by a malformed template or a placeholder index
        /// beyond the arguments.
        /// </summary>
        public static string Err_MultiColourICCProofAmbigiousImageChannelsFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Err_MultiColourICCProofAmbigiousImageChannels, arg0, arg1);
        }
        
        /// <summary>
        /// Takes three values for batch information. Numeric arguments are formatted with
        /// _resourceCulture, so digit grouping and decimal marks can differ from the machine's
        /// regional settings.
        /// </summary>
        public static string IpBatch_InfoFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, IpBatch_Info, arg0, arg1, arg2);
        }
        
        public static string IpBatch_Succ_UpdatedFormat(object arg0) {
            return string.Format(_resourceCulture, IpBatch_Succ_Updated, arg0);
        }
        
        public static string Err_MultiColourICCProofForImageFailedFormat(object arg0) {
            return string.Format(_resourceCulture, Err_MultiColourICCProofForImageFailed, arg0);
        }
        
        public static string Err_MultiColourICCProofNotFoundImageChannelsFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Err_MultiColourICCProofNotFoundImageChannels, arg0, arg1);
        }
        
        public static string Err_OpenColorNotFoundImageChannelsFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Err_OpenColorNotFoundImageChannels, arg0, arg1);
        }
        
        /// <summary>
        /// Takes three values for the calibration activation error, the same number as the standard
        /// activation error right after it, so a call site can switch between the two without
        /// changing its arguments.
        /// </summary>
        public static string ErrMsg_ActivateCaliFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ErrMsg_ActivateCali, arg0, arg1, arg2);
        }
        
        public static string ErrMsg_ActivateStandardFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ErrMsg_ActivateStandard, arg0, arg1, arg2);
        }
        
        public static string ErrMsg_BuildRequiredMcp_ImageWithoutXmpInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_BuildRequiredMcp_ImageWithoutXmpInfo, arg0);
        }
        
        public static string ErrMsg_CaliNotExistFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_CaliNotExist, arg0, arg1);
        }
        
        public static string ERRMSG_CannotResetPrnCalibrationFormat(object arg0) {
            return string.Format(_resourceCulture, ERRMSG_CannotResetPrnCalibration, arg0);
        }
        
        public static string ErrMsg_Chanels_GradationFileInvalidFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_Chanels_GradationFileInvalid, arg0);
        }
        
        /// <summary>
        /// Takes three values for a channel colour lookup failure. The channel methods after it
        /// take one or two values each.
        /// </summary>
        public static string ErrMsg_Channel_ColorNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ErrMsg_Channel_ColorNotFound, arg0, arg1, arg2);
        }
        
        public static string ErrMsg_Channel_ColourFoundInProfileButNotInCaliFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_ColourFoundInProfileButNotInCali, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_ColourNotFoundInProfileFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_ColourNotFoundInProfile, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_DbDisabledFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_DbDisabled, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_DBNotExistFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_Channel_DBNotExist, arg0);
        }
        
        public static string ErrMsg_Channel_DbNotFoundFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_DbNotFound, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_OpenColorDidNotFoundMatchMyColorFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_OpenColorDidNotFoundMatchMyColor, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_SetDisabledFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_SetDisabled, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_SetNotFoundFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_Channel_SetNotFound, arg0, arg1);
        }
        
        public static string ErrMsg_Channel_SpotNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_Channel_SpotNotFound, arg0);
        }
        
        public static string ErrMsg_ColConvInvalidCSFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_ColConvInvalidCS, arg0);
        }
        
        /// <summary>
        /// Differs from ErrMsg_ColConvInvalidCSFormat only in which template member it reads; both
        /// take one value.
        /// </summary>
        public static string ErrMsg_ColConvInvalidCS1Format(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_ColConvInvalidCS1, arg0);
        }
        
        public static string ErrMsg_CPCali_FileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPCali_FileNotFound, arg0);
        }
        
        public static string ErrMsg_CPCali_ProfileInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPCali_ProfileInfo, arg0);
        }
        
        public static string ErrMsg_CPPrinterICC_FileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPPrinterICC_FileNotFound, arg0);
        }
        
        public static string ErrMsg_CPPrinterICC_ProfileInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPPrinterICC_ProfileInfo, arg0);
        }
        
        /// <summary>
        /// The ErrMsg_CPStd methods here each take one value. The ForStrip variants use their own
        /// templates with the same single argument.
        /// </summary>
        public static string ErrMsg_CPStd_ChechsumMismatchFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_ChechsumMismatch, arg0);
        }
        
        public static string ErrMsg_CPStd_FileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_FileNotFound, arg0);
        }
        
        public static string ErrMsg_CPStd_FileNotFoundForStripFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_FileNotFoundForStrip, arg0);
        }
        
        public static string ErrMsg_CPStd_NoStandardFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_NoStandard, arg0);
        }
        
        public static string ErrMsg_CPStd_NotDefinedFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_NotDefined, arg0);
        }
        
        public static string ErrMsg_CPStd_NotDefinedForStripFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_NotDefinedForStrip, arg0);
        }
        
        public static string ErrMsg_CPStd_ProfileInfoFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CPStd_ProfileInfo, arg0);
        }
        
        public static string ErrMsg_CustomCalibrationFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_CustomCalibration, arg0);
        }
        
        public static string ErrMsg_DotProofNotSupportedFromStandardPrinterFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_DotProofNotSupportedFromStandardPrinter, arg0);
        }
        
        public static string ErrMsg_FileNotExistFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_FileNotExist, arg0);
        }
        
        public static string ErrMsg_IdenticalGradFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_IdenticalGrad, arg0);
        }
        
        public static string ErrMsg_Image_SpotColorNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_Image_SpotColorNotFound, arg0);
        }
        
        public static string ErrMsg_ImportPattern_NameAlreadyExistsFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_ImportPattern_NameAlreadyExists, arg0);
        }
        
        /// <summary>
        /// Fills two values, {0} and {1}. Like every method here, it makes one string.Format call
        /// and returns that result unchanged.
        /// </summary>
        public static string ErrMsg_ImportPattern_NotSucessFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_ImportPattern_NotSucess, arg0, arg1);
        }
        
        public static string ERRMSG_InitialPrinterCalieFileNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ERRMSG_InitialPrinterCalieFileNotFound, arg0);
        }
        
        public static string ErrMsg_InputProfileColorSpaceMismatchFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_InputProfileColorSpaceMismatch, arg0);
        }
        
        public static string ErrMsg_InvaldResFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_InvaldRes, arg0);
        }
        
        public static string ErrMsg_invalidBackupPathFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_invalidBackupPath, arg0);
        }
        
        public static string ErrMsg_InvalidQualityFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_InvalidQuality, arg0);
        }
        
        public static string ErrMsg_McpCreate_ColorIsMissingFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_McpCreate_ColorIsMissing, arg0);
        }
        
        public static string ErrMsg_NoCaliDefinedFormat(object arg0) {
            return string.Format(_resourceCulture, ErrMsg_NoCaliDefined, arg0);
        }
        
        /// <summary>
        /// Takes three values. Any placeholder index above 2 in the template throws FormatException
        /// when this runs.
        /// </summary>
        public static string ErrMsg_NoDefaultICCFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ErrMsg_NoDefaultICCFound, arg0, arg1, arg2);
        }
        
        /// <summary>
        /// Last method of the group, taking two values and forwarding them like the rest. Adding a
        /// message means adding a template member and a method whose parameter count is at least
        /// the template's highest placeholder index plus one.
        /// </summary>
        public static string ErrMsg_NoMx3Format(object arg0, object arg1) {
            return string.Format(_resourceCulture, ErrMsg_NoMx3, arg0, arg1);
        }
    }
}
