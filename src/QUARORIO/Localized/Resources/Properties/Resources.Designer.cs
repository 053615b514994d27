namespace QUARORIO.Localized.Resources.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager _resourceManager;

        private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        public Resources()
        {
        }

        public static object InternalSyncObject
        {
            get
            {
                if ((_internalSyncObject == null))
                {
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((_resourceManager == null))
                {
                    lock (InternalSyncObject)
                    {
                        if ((_resourceManager == null))
                        {
                            System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("QUARORIO.Localized.Resources.Properties.Resources", typeof(Resources).Assembly));
                        }
                    }
                }
                return _resourceManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                _resourceCulture = value;
            }
        }

        public static string AppForm_GalvaFen_Connected
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_Connected", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_ConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_ConnectionFailed", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_Disconnected
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_Disconnected", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_ServiceNotAvailable
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_ServiceNotAvailable", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_Timeout
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_Timeout", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_UnspecifiedError
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_UnspecifiedError", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_UriAddressEmpty
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_UriAddressEmpty", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_UriAddressWrong
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_UriAddressWrong", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_WrongPassword
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_WrongPassword", _resourceCulture);
            }
        }

        public static string AppForm_GalvaFen_WrongUsername
        {
            get
            {
                return ResourceManager.GetString("AppForm_GalvaFen_WrongUsername", _resourceCulture);
            }
        }

        public static string ApplicationEventGalvaFen_Deliver
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventGalvaFen_Deliver", _resourceCulture);
            }
        }

        public static string ApplicationEvent_GalvaFenData_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_GalvaFenData_SendingFailed", _resourceCulture);
            }
        }

        public static string ChangeColor
        {
            get
            {
                return ResourceManager.GetString("ChangeColor", _resourceCulture);
            }
        }

        public static string CzContainerServerSystem_DownloadData
        {
            get
            {
                return ResourceManager.GetString("CzContainerServerSystem_DownloadData", _resourceCulture);
            }
        }

        public static string CzContainerServerSystem_InstallData
        {
            get
            {
                return ResourceManager.GetString("CzContainerServerSystem_InstallData", _resourceCulture);
            }
        }

        public static string CzContainerServerSystem_SearchForData
        {
            get
            {
                return ResourceManager.GetString("CzContainerServerSystem_SearchForData", _resourceCulture);
            }
        }

        public static string CzSubControllerDownload_WorkflowDeleted
        {
            get
            {
                return ResourceManager.GetString("CzSubControllerDownload_WorkflowDeleted", _resourceCulture);
            }
        }

        public static string CzSubControllerJobTicketCancel_CancelNotPossible
        {
            get
            {
                return ResourceManager.GetString("CzSubControllerJobTicketCancel_CancelNotPossible", _resourceCulture);
            }
        }

        public static string FileUpdateWizard_ContainerServerAddress
        {
            get
            {
                return ResourceManager.GetString("FileUpdateWizard_ContainerServerAddress", _resourceCulture);
            }
        }

        public static string FileUpdateWizard_DescriptionContainerServer
        {
            get
            {
                return ResourceManager.GetString("FileUpdateWizard_DescriptionContainerServer", _resourceCulture);
            }
        }

        public static string FileUpdateWizard_TitleContainerServer
        {
            get
            {
                return ResourceManager.GetString("FileUpdateWizard_TitleContainerServer", _resourceCulture);
            }
        }

        public static string Main_System_GalvaFen
        {
            get
            {
                return ResourceManager.GetString("Main_System_GalvaFen", _resourceCulture);
            }
        }

        public static string MoveToBottom
        {
            get
            {
                return ResourceManager.GetString("MoveToBottom", _resourceCulture);
            }
        }

        public static string MoveToDown
        {
            get
            {
                return ResourceManager.GetString("MoveToDown", _resourceCulture);
            }
        }

        public static string MoveToTop
        {
            get
            {
                return ResourceManager.GetString("MoveToTop", _resourceCulture);
            }
        }

        public static string MoveToUp
        {
            get
            {
                return ResourceManager.GetString("MoveToUp", _resourceCulture);
            }
        }

        public static string Resort
        {
            get
            {
                return ResourceManager.GetString("Resort", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadLoginPage_Description
        {
            get
            {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_Description", _resourceCulture);
            }
        }

        public static string StartByQUARORIO_ExeHint
        {
            get
            {
                return ResourceManager.GetString("StartByQUARORIO_ExeHint", _resourceCulture);
            }
        }

        public static string About
        {
            get
            {
                return ResourceManager.GetString("About", _resourceCulture);
            }
        }

        public static string About_CPU_SIMD_capabilities
        {
            get
            {
                return ResourceManager.GetString("About_CPU_SIMD_capabilities", _resourceCulture);
            }
        }

        public static string About_CPU_SIMD_capabilities_warning
        {
            get
            {
                return ResourceManager.GetString("About_CPU_SIMD_capabilities_warning", _resourceCulture);
            }
        }

        public static string About_CPU_SIMD_capabilities_warning_insufficient
        {
            get
            {
                return ResourceManager.GetString("About_CPU_SIMD_capabilities_warning_insufficient", _resourceCulture);
            }
        }

        public static string About_CPU_SIMD_capabilities_warning_suboptimal
        {
            get
            {
                return ResourceManager.GetString("About_CPU_SIMD_capabilities_warning_suboptimal", _resourceCulture);
            }
        }

        public static string About_ExportDlg_WithBaseLineVersion
        {
            get
            {
                return ResourceManager.GetString("About_ExportDlg_WithBaseLineVersion", _resourceCulture);
            }
        }

        public static string About_SerialNumber
        {
            get
            {
                return ResourceManager.GetString("About_SerialNumber", _resourceCulture);
            }
        }

        public static string AbsobtionFanDescription
        {
            get
            {
                return ResourceManager.GetString("AbsobtionFanDescription", _resourceCulture);
            }
        }

        public static string AbsorptionFan
        {
            get
            {
                return ResourceManager.GetString("AbsorptionFan", _resourceCulture);
            }
        }

        public static string AcceptIteration
        {
            get
            {
                return ResourceManager.GetString("AcceptIteration", _resourceCulture);
            }
        }

        public static string ActionCannotBeUndone_PartOfMessagesUsedForFormatting
        {
            get
            {
                return ResourceManager.GetString("ActionCannotBeUndone_PartOfMessagesUsedForFormatting", _resourceCulture);
            }
        }

        public static string ActivateAllItems_ProgressBarMessage_CalibrationActivated
        {
            get
            {
                return ResourceManager.GetString("ActivateAllItems_ProgressBarMessage_CalibrationActivated", _resourceCulture);
            }
        }

        public static string ActivateAllItems_ProgressBarMessage_MediaActivated
        {
            get
            {
                return ResourceManager.GetString("ActivateAllItems_ProgressBarMessage_MediaActivated", _resourceCulture);
            }
        }

        public static string ActivateAllItems_ProgressBarMessage_PrinterActivated
        {
            get
            {
                return ResourceManager.GetString("ActivateAllItems_ProgressBarMessage_PrinterActivated", _resourceCulture);
            }
        }

        public static string ActivateAllItems_ProgressBarMessage_SpotColorActivated
        {
            get
            {
                return ResourceManager.GetString("ActivateAllItems_ProgressBarMessage_SpotColorActivated", _resourceCulture);
            }
        }

        public static string ActivateAllItems_ProgressBarMessage_StandardActivated
        {
            get
            {
                return ResourceManager.GetString("ActivateAllItems_ProgressBarMessage_StandardActivated", _resourceCulture);
            }
        }

        public static string ActivateWorkflow
        {
            get
            {
                return ResourceManager.GetString("ActivateWorkflow", _resourceCulture);
            }
        }

        public static string ActivationStatus_Activated
        {
            get
            {
                return ResourceManager.GetString("ActivationStatus_Activated", _resourceCulture);
            }
        }

        public static string ActivationStatus_Deactivated
        {
            get
            {
                return ResourceManager.GetString("ActivationStatus_Deactivated", _resourceCulture);
            }
        }

        public static string ActivationStatuses_UnknownState
        {
            get
            {
                return ResourceManager.GetString("ActivationStatuses_UnknownState", _resourceCulture);
            }
        }

        public static string Active
        {
            get
            {
                return ResourceManager.GetString("Active", _resourceCulture);
            }
        }

        public static string ActiveDryingTime
        {
            get
            {
                return ResourceManager.GetString("ActiveDryingTime", _resourceCulture);
            }
        }

        public static string ActiveDryingTimeDescription
        {
            get
            {
                return ResourceManager.GetString("ActiveDryingTimeDescription", _resourceCulture);
            }
        }

        public static string ActiveMediaNotInDb
        {
            get
            {
                return ResourceManager.GetString("ActiveMediaNotInDb", _resourceCulture);
            }
        }

        public static string ActiveMediaSelected
        {
            get
            {
                return ResourceManager.GetString("ActiveMediaSelected", _resourceCulture);
            }
        }

        public static string Add_Custom_Cali_Dialog_Title
        {
            get
            {
                return ResourceManager.GetString("Add_Custom_Cali_Dialog_Title", _resourceCulture);
            }
        }

        public static string AddCaliSetDialog_Filter_PrinterPaperFromSelectedCaliSet
        {
            get
            {
                return ResourceManager.GetString("AddCaliSetDialog_Filter_PrinterPaperFromSelectedCaliSet", _resourceCulture);
            }
        }

        public static string AddEmbeddedIccProfileFilter
        {
            get
            {
                return ResourceManager.GetString("AddEmbeddedIccProfileFilter", _resourceCulture);
            }
        }

        public static string AddFileToImageTitle
        {
            get
            {
                return ResourceManager.GetString("AddFileToImageTitle", _resourceCulture);
            }
        }

        public static string AddIgnoreFileNameFilter
        {
            get
            {
                return ResourceManager.GetString("AddIgnoreFileNameFilter", _resourceCulture);
            }
        }

        public static string AddImage_ToMuchPagesInAllImages
        {
            get
            {
                return ResourceManager.GetString("AddImage_ToMuchPagesInAllImages", _resourceCulture);
            }
        }

        public static string AddImage_ToMuchPagesInSomeImages
        {
            get
            {
                return ResourceManager.GetString("AddImage_ToMuchPagesInSomeImages", _resourceCulture);
            }
        }

        public static string AddImages
        {
            get
            {
                return ResourceManager.GetString("AddImages", _resourceCulture);
            }
        }

        public static string AddImagesToJob
        {
            get
            {
                return ResourceManager.GetString("AddImagesToJob", _resourceCulture);
            }
        }

        public static string AddImagesToJobFailed
        {
            get
            {
                return ResourceManager.GetString("AddImagesToJobFailed", _resourceCulture);
            }
        }

        public static string AddImagesToJobSuccess
        {
            get
            {
                return ResourceManager.GetString("AddImagesToJobSuccess", _resourceCulture);
            }
        }

        public static string AddIncFileNameFilter
        {
            get
            {
                return ResourceManager.GetString("AddIncFileNameFilter", _resourceCulture);
            }
        }

        public static string AdditionalJobElementsOverlapped
        {
            get
            {
                return ResourceManager.GetString("AdditionalJobElementsOverlapped", _resourceCulture);
            }
        }

        public static string AdditionalStatus
        {
            get
            {
                return ResourceManager.GetString("AdditionalStatus", _resourceCulture);
            }
        }

        public static string AddJobStripsToJobFailed
        {
            get
            {
                return ResourceManager.GetString("AddJobStripsToJobFailed", _resourceCulture);
            }
        }

        public static string AddJobStripsToJobFailedForMXNBasedStandard
        {
            get
            {
                return ResourceManager.GetString("AddJobStripsToJobFailedForMXNBasedStandard", _resourceCulture);
            }
        }

        public static string AddJobStripsToJobFailedForOpenColorStandard
        {
            get
            {
                return ResourceManager.GetString("AddJobStripsToJobFailedForOpenColorStandard", _resourceCulture);
            }
        }

        public static string AddNestingTemplate
        {
            get
            {
                return ResourceManager.GetString("AddNestingTemplate", _resourceCulture);
            }
        }

        public static string AddPrinter
        {
            get
            {
                return ResourceManager.GetString("AddPrinter", _resourceCulture);
            }
        }

        public static string AddPrinterWizard
        {
            get
            {
                return ResourceManager.GetString("AddPrinterWizard", _resourceCulture);
            }
        }

        public static string AddSepPatternFilter
        {
            get
            {
                return ResourceManager.GetString("AddSepPatternFilter", _resourceCulture);
            }
        }

        public static string AddStandard_StandardNameTooLongError
        {
            get
            {
                return ResourceManager.GetString("AddStandard_StandardNameTooLongError", _resourceCulture);
            }
        }

        public static string AdjustmentOfPaperFeed
        {
            get
            {
                return ResourceManager.GetString("AdjustmentOfPaperFeed", _resourceCulture);
            }
        }

        public static string AdjustmentOfPaperFeedMilimeter
        {
            get
            {
                return ResourceManager.GetString("AdjustmentOfPaperFeedMilimeter", _resourceCulture);
            }
        }

        public static string Advanced
        {
            get
            {
                return ResourceManager.GetString("Advanced", _resourceCulture);
            }
        }

        public static string AdvancedMediaSettings
        {
            get
            {
                return ResourceManager.GetString("AdvancedMediaSettings", _resourceCulture);
            }
        }

        public static string AdvancedPaper
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaper", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_ArtificialDryingTimeDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_ArtificialDryingTimeDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_ArtificialDryingVolumeDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_ArtificialDryingVolumeDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_DryingLimit
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_DryingLimit", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_DryingLimitDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_DryingLimitDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_DryingPosition
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_DryingPosition", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_DryingPositionDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_DryingPositionDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_PaperFeedAdjustmentDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_PaperFeedAdjustmentDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_PaperFeedSpeed
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_PaperFeedSpeed", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_PaperFeedSpeedDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_PaperFeedSpeedDescription", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_UseDryingLimit
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_UseDryingLimit", _resourceCulture);
            }
        }

        public static string AdvancedPaperSettings_UseDryingLimitDescription
        {
            get
            {
                return ResourceManager.GetString("AdvancedPaperSettings_UseDryingLimitDescription", _resourceCulture);
            }
        }

        public static string AdvancedProfileParameterNotSupported
        {
            get
            {
                return ResourceManager.GetString("AdvancedProfileParameterNotSupported", _resourceCulture);
            }
        }

        public static string AdvancedSettings
        {
            get
            {
                return ResourceManager.GetString("AdvancedSettings", _resourceCulture);
            }
        }

        public static string AlignFrequency
        {
            get
            {
                return ResourceManager.GetString("AlignFrequency", _resourceCulture);
            }
        }

        public static string AlignPrintHeads
        {
            get
            {
                return ResourceManager.GetString("AlignPrintHeads", _resourceCulture);
            }
        }

        public static string AllImageFormatsFilterDescription
        {
            get
            {
                return ResourceManager.GetString("AllImageFormatsFilterDescription", _resourceCulture);
            }
        }

        public static string AllowDefaultFont
        {
            get
            {
                return ResourceManager.GetString("AllowDefaultFont", _resourceCulture);
            }
        }

        public static string AllowsDefaultFont
        {
            get
            {
                return ResourceManager.GetString("AllowsDefaultFont", _resourceCulture);
            }
        }

        public static string AlternativeImageConversion
        {
            get
            {
                return ResourceManager.GetString("AlternativeImageConversion", _resourceCulture);
            }
        }

        public static string AmazonSettings_Category
        {
            get
            {
                return ResourceManager.GetString("AmazonSettings_Category", _resourceCulture);
            }
        }

        public static string AmazonSettings_Enabled
        {
            get
            {
                return ResourceManager.GetString("AmazonSettings_Enabled", _resourceCulture);
            }
        }

        public static string AmazonSettings_Enabled_description
        {
            get
            {
                return ResourceManager.GetString("AmazonSettings_Enabled_description", _resourceCulture);
            }
        }

        public static string And_Others
        {
            get
            {
                return ResourceManager.GetString("And_Others", _resourceCulture);
            }
        }

        public static string Antialiasing
        {
            get
            {
                return ResourceManager.GetString("Antialiasing", _resourceCulture);
            }
        }

        public static string Antialiasing_Quality
        {
            get
            {
                return ResourceManager.GetString("Antialiasing_Quality", _resourceCulture);
            }
        }

        public static string AppForm_Caption_AdminMode
        {
            get
            {
                return ResourceManager.GetString("AppForm_Caption_AdminMode", _resourceCulture);
            }
        }

        public static string ApplicationEvent_AccelLogEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_AccelLogEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_AccelLogEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_AccelLogEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalibrationFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalibrationFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalibrationFinished
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalibrationFinished", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalibrationStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalibrationStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalibrationStatisticsEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalibrationStatisticsEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalibrationStatisticsEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalibrationStatisticsEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CaliCheck
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CaliCheck", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CaliCheckStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CaliCheckStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_CalisOutdated
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_CalisOutdated", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ConnectedToOpenColorService
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ConnectedToOpenColorService", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ConnectionToOpenColorFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ConnectionToOpenColorFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_EnvBackupFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_EnvBackupFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_EnvBackupFailureEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_EnvBackupFailureEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_EnvBackupFailureEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_EnvBackupFailureEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_EnvBackupFinished
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_EnvBackupFinished", _resourceCulture);
            }
        }

        public static string ApplicationEvent_EnvBackupStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_EnvBackupStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_FileLoadServiceUpdatesSummary
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_FileLoadServiceUpdatesSummary", _resourceCulture);
            }
        }

        public static string ApplicationEvent_FtpUploadEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_FtpUploadEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_FtpUploadEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_FtpUploadEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_HotfolderInfoEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_HotfolderInfoEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_HotfolderInfoEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_HotfolderInfoEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ImportedJobWithNameStatusEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ImportedJobWithNameStatusEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_JobIsNotReassigned
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_JobIsNotReassigned", _resourceCulture);
            }
        }

        public static string ApplicationEvent_JobIsReassigned
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_JobIsReassigned", _resourceCulture);
            }
        }

        public static string ApplicationEvent_JobWithNameStatusEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_JobWithNameStatusEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_JobWithNameStatusEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_JobWithNameStatusEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_OpenColorNewStandardsInfo
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_OpenColorNewStandardsInfo", _resourceCulture);
            }
        }

        public static string ApplicationEvent_OpenColorUpdatedStandardsInfo
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_OpenColorUpdatedStandardsInfo", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterAutocleaningHeadsStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterAutocleaningHeadsStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterAutocleaningStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterAutocleaningStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterCleaningHeadsStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterCleaningHeadsStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterHeadsAlignmentStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterHeadsAlignmentStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterNeedCalibration
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterNeedCalibration", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterStatusEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterStatusEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrinterStatusEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrinterStatusEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_PrintNozzlePatternStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_PrintNozzlePatternStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ProofControlXmlGenerated
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ProofControlXmlGenerated", _resourceCulture);
            }
        }

        public static string ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_SearchForUpdatesStarted
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_SearchForUpdatesStarted", _resourceCulture);
            }
        }

        public static string ApplicationEvent_SystemAlertEmail_SendingFailed
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_SystemAlertEmail_SendingFailed", _resourceCulture);
            }
        }

        public static string ApplicationEvent_SystemAlertEmail_Sent
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_SystemAlertEmail_Sent", _resourceCulture);
            }
        }

        public static string ApplicationEvent_ValidationFailedPrinterSetToPaused
        {
            get
            {
                return ResourceManager.GetString("ApplicationEvent_ValidationFailedPrinterSetToPaused", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_AutoCalibration
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_AutoCalibration", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_Backup
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_Backup", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_DownloadCenterFileLoadService
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_DownloadCenterFileLoadService", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_DownloadCenterOpenColor
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_DownloadCenterOpenColor", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_Email
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_Email", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_File
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_File", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_OpenColor
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_OpenColor", _resourceCulture);
            }
        }

        public static string ApplicationEventSource_Task
        {
            get
            {
                return ResourceManager.GetString("ApplicationEventSource_Task", _resourceCulture);
            }
        }

        public static string Apply
        {
            get
            {
                return ResourceManager.GetString("Apply", _resourceCulture);
            }
        }

        public static string ArtificialDrying
        {
            get
            {
                return ResourceManager.GetString("ArtificialDrying", _resourceCulture);
            }
        }

        public static string ArtificialDryingTime
        {
            get
            {
                return ResourceManager.GetString("ArtificialDryingTime", _resourceCulture);
            }
        }

        public static string ArtificialDryingTimeForWedge
        {
            get
            {
                return ResourceManager.GetString("ArtificialDryingTimeForWedge", _resourceCulture);
            }
        }

        public static string ArtificialDryingVolume
        {
            get
            {
                return ResourceManager.GetString("ArtificialDryingVolume", _resourceCulture);
            }
        }

        public static string Auto
        {
            get
            {
                return ResourceManager.GetString("Auto", _resourceCulture);
            }
        }

        public static string AutoCalibration_CalibrateAllCalibrationsForMedia
        {
            get
            {
                return ResourceManager.GetString("AutoCalibration_CalibrateAllCalibrationsForMedia", _resourceCulture);
            }
        }

        public static string AutoCalibration_NotActivated
        {
            get
            {
                return ResourceManager.GetString("AutoCalibration_NotActivated", _resourceCulture);
            }
        }

        public static string AutoCalibration_PropertyGroup
        {
            get
            {
                return ResourceManager.GetString("AutoCalibration_PropertyGroup", _resourceCulture);
            }
        }

        public static string AutoCalibrationCanceledByUser
        {
            get
            {
                return ResourceManager.GetString("AutoCalibrationCanceledByUser", _resourceCulture);
            }
        }

        public static string AutoCalibrationConstraints
        {
            get
            {
                return ResourceManager.GetString("AutoCalibrationConstraints", _resourceCulture);
            }
        }

        public static string AutoCalibrationConstraints_PreferThresholdsFromCaliSet
        {
            get
            {
                return ResourceManager.GetString("AutoCalibrationConstraints_PreferThresholdsFromCaliSet", _resourceCulture);
            }
        }

        public static string AutoCalibrationConstraints_PreferThresholdsFromPrinter
        {
            get
            {
                return ResourceManager.GetString("AutoCalibrationConstraints_PreferThresholdsFromPrinter", _resourceCulture);
            }
        }

        public static string AutoCalibrationWizard1
        {
            get
            {
                return ResourceManager.GetString("AutoCalibrationWizard1", _resourceCulture);
            }
        }

        public static string AutoCaliDaysInWeek
        {
            get
            {
                return ResourceManager.GetString("AutoCaliDaysInWeek", _resourceCulture);
            }
        }

        public static string AutoCaliEnableAutoCaliPreCheck
        {
            get
            {
                return ResourceManager.GetString("AutoCaliEnableAutoCaliPreCheck", _resourceCulture);
            }
        }

        public static string AutoCaliPreCheckThreshold
        {
            get
            {
                return ResourceManager.GetString("AutoCaliPreCheckThreshold", _resourceCulture);
            }
        }

        public static string AutoCaliNotPossible
        {
            get
            {
                return ResourceManager.GetString("AutoCaliNotPossible", _resourceCulture);
            }
        }

        public static string AutoCaliRepeatIntervalInWeeks
        {
            get
            {
                return ResourceManager.GetString("AutoCaliRepeatIntervalInWeeks", _resourceCulture);
            }
        }

        public static string AutoCaliStartTime
        {
            get
            {
                return ResourceManager.GetString("AutoCaliStartTime", _resourceCulture);
            }
        }

        public static string AutoCaliWizard
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageBlueDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageBlueDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageDeltaL
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageDeltaL", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageGreenDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageGreenDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageOrangeDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageOrangeDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AveragePreLinDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AveragePreLinDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_AverageRedDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_AverageRedDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxBlueDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxBlueDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxDeltaL
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxDeltaL", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxGreenDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxGreenDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxOrangeDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxOrangeDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxPreLinDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxPreLinDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizard_MaxRedDeltaE
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizard_MaxRedDeltaE", _resourceCulture);
            }
        }

        public static string AutoCaliWizardError_AlreadyCalibrating
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizardError_AlreadyCalibrating", _resourceCulture);
            }
        }

        public static string AutoCaliWizardError_FilePathIsTooLong_Message
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizardError_FilePathIsTooLong_Message", _resourceCulture);
            }
        }

        public static string AutoCaliWizardError_NoInternalDevice
        {
            get
            {
                return ResourceManager.GetString("AutoCaliWizardError_NoInternalDevice", _resourceCulture);
            }
        }
    }
}
