namespace QUARORIO.CP.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons ? new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-FlatIcons", typeof(Resources).Assembly) : new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-Default", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACWStep_Title {
            get {
                return ResourceManager.GetString("ACWStep_Title", resourceCulture);
            }
        }
        
        internal static string ACW_CallSource_CPGo {
            get {
                return ResourceManager.GetString("ACW_CallSource_CPGo", resourceCulture);
            }
        }
        
        internal static string ACW_CallSource_CPGo_Cancel {
            get {
                return ResourceManager.GetString("ACW_CallSource_CPGo_Cancel", resourceCulture);
            }
        }
        
        internal static string ACW_CallSource_Manual {
            get {
                return ResourceManager.GetString("ACW_CallSource_Manual", resourceCulture);
            }
        }
        
        internal static string ACW_CallSource_ProofControlObserver {
            get {
                return ResourceManager.GetString("ACW_CallSource_ProofControlObserver", resourceCulture);
            }
        }
        
        internal static string ACW_CallSource_Scheduled {
            get {
                return ResourceManager.GetString("ACW_CallSource_Scheduled", resourceCulture);
            }
        }
        
        internal static string ACW_CancelMsgBox_Msg {
            get {
                return ResourceManager.GetString("ACW_CancelMsgBox_Msg", resourceCulture);
            }
        }
        
        internal static string ACW_Common_Calibration_ErrorMsg {
            get {
                return ResourceManager.GetString("ACW_Common_Calibration_ErrorMsg", resourceCulture);
            }
        }
        
        internal static string ACW_Common_Printer_ErrorMsg {
            get {
                return ResourceManager.GetString("ACW_Common_Printer_ErrorMsg", resourceCulture);
            }
        }
        
        internal static string ACW_EmailAlert_WhenCanceled_AndUserAcceptOneIteration {
            get {
                return ResourceManager.GetString("ACW_EmailAlert_WhenCanceled_AndUserAcceptOneIteration", resourceCulture);
            }
        }
        
        internal static string ACW_EmailAlert_WhenMaxNumberOfIterationReached_AndUserAcceptOneIteration {
            get {
                return ResourceManager.GetString("ACW_EmailAlert_WhenMaxNumberOfIterationReached_AndUserAcceptOneIteration", resourceCulture);
            }
        }
        
        internal static string ACW_PauseMsgBox_Msg {
            get {
                return ResourceManager.GetString("ACW_PauseMsgBox_Msg", resourceCulture);
            }
        }
        
        internal static string ACW_UserDiscardAfterCalibrationFaileReachMaxIteration {
            get {
                return ResourceManager.GetString("ACW_UserDiscardAfterCalibrationFaileReachMaxIteration", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Accept_Enabled {
            get {
                object obj = ResourceManager.GetObject("Accept_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Beschneiden_Breite_Hoehe {
            get {
                object obj = ResourceManager.GetObject("Beschneiden_Breite_Hoehe", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Beschneiden_Raender {
            get {
                object obj = ResourceManager.GetObject("Beschneiden_Raender", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Beschneiden_Zwei_Punkte {
            get {
                object obj = ResourceManager.GetObject("Beschneiden_Zwei_Punkte", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CP05WF2Html {
            get {
                return ResourceManager.GetString("CP05WF2Html", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CP05_Nesting_Automatic_Icon {
            get {
                object obj = ResourceManager.GetObject("CP05_Nesting_Automatic_Icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CP05_Nesting_SingleLine_Icon {
            get {
                object obj = ResourceManager.GetObject("CP05_Nesting_SingleLine_Icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cancel_Enabled {
            get {
                object obj = ResourceManager.GetObject("Cancel_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ChangeMedia {
            get {
                object obj = ResourceManager.GetObject("ChangeMedia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ChannelMappingRuel_SameInputChannelNameAndAliasNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRuel_SameInputChannelNameAndAliasNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_EditRuleIsUsedByWorkflowWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_EditRuleIsUsedByWorkflowWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_EmptyRuleSetNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_EmptyRuleSetNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_ExistingRuleSetNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_ExistingRuleSetNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_MissingAliasNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_MissingAliasNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_MissingInputChannelNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_MissingInputChannelNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_MissingRuleDetailsWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_MissingRuleDetailsWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRule_SameInputChannelNameWarning {
            get {
                return ResourceManager.GetString("ChannelMappingRule_SameInputChannelNameWarning", resourceCulture);
            }
        }
        
        internal static string ChannelMappingRules_DeleteRule {
            get {
                return ResourceManager.GetString("ChannelMappingRules_DeleteRule", resourceCulture);
            }
        }
        
        internal static string ColorProof_Start_LicenseSystemError {
            get {
                return ResourceManager.GetString("ColorProof_Start_LicenseSystemError", resourceCulture);
            }
        }
        
        internal static string ColorProof_Updated {
            get {
                return ResourceManager.GetString("ColorProof_Updated", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ConfigPrinter {
            get {
                object obj = ResourceManager.GetObject("ConfigPrinter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Connect_ConnectionImage {
            get {
                object obj = ResourceManager.GetObject("Connect_ConnectionImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string EditChannelMappingRulesSetDialogTitle {
            get {
                return ResourceManager.GetString("EditChannelMappingRulesSetDialogTitle", resourceCulture);
            }
        }
        
        internal static string EditLabelDialogTitle {
            get {
                return ResourceManager.GetString("EditLabelDialogTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ExportDisabled {
            get {
                object obj = ResourceManager.GetObject("ExportDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap False_Enabled {
            get {
                object obj = ResourceManager.GetObject("False_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FormatItemName {
            get {
                return ResourceManager.GetString("FormatItemName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Green_Enabled {
            get {
                object obj = ResourceManager.GetObject("Green_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HotfolderConnection {
            get {
                object obj = ResourceManager.GetObject("HotfolderConnection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap HotfolderSpooler {
            get {
                object obj = ResourceManager.GetObject("HotfolderSpooler", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Hotfolder_hold {
            get {
                object obj = ResourceManager.GetObject("Hotfolder_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_archived_large {
            get {
                object obj = ResourceManager.GetObject("Infostatus_archived_large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_archived_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_archived_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_cancelled {
            get {
                object obj = ResourceManager.GetObject("Infostatus_cancelled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_error {
            get {
                object obj = ResourceManager.GetObject("Infostatus_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_error_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_error_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_finished {
            get {
                object obj = ResourceManager.GetObject("Infostatus_finished", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_finished_middle {
            get {
                object obj = ResourceManager.GetObject("Infostatus_finished_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_hold {
            get {
                object obj = ResourceManager.GetObject("Infostatus_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_hold_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_hold_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_printing {
            get {
                object obj = ResourceManager.GetObject("Infostatus_printing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_printing_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_printing_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_ready {
            get {
                object obj = ResourceManager.GetObject("Infostatus_ready", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_ready_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_ready_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_ripping {
            get {
                object obj = ResourceManager.GetObject("Infostatus_ripping", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_ripping_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_ripping_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_waiting_for_nesting {
            get {
                object obj = ResourceManager.GetObject("Infostatus_waiting_for_nesting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_waiting_for_nesting_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_waiting_for_nesting_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_waiting_for_user {
            get {
                object obj = ResourceManager.GetObject("Infostatus_waiting_for_user", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_waiting_for_user_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_waiting_for_user_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap JobFastArea_VerificationResults_IconFailed {
            get {
                object obj = ResourceManager.GetObject("JobFastArea_VerificationResults_IconFailed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap JobFastArea_VerificationResults_IconPassed {
            get {
                object obj = ResourceManager.GetObject("JobFastArea_VerificationResults_IconPassed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_cancel {
            get {
                object obj = ResourceManager.GetObject("Job_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_create {
            get {
                object obj = ResourceManager.GetObject("Job_create", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_delete {
            get {
                object obj = ResourceManager.GetObject("Job_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_hold {
            get {
                object obj = ResourceManager.GetObject("Job_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_print {
            get {
                object obj = ResourceManager.GetObject("Job_print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Job_properties {
            get {
                object obj = ResourceManager.GetObject("Job_properties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LabelTemplate_EmptyLabelTemplateNameWarning {
            get {
                return ResourceManager.GetString("LabelTemplate_EmptyLabelTemplateNameWarning", resourceCulture);
            }
        }
        
        internal static string LabelTemplate_ExistingLabelTemplateContentWarning {
            get {
                return ResourceManager.GetString("LabelTemplate_ExistingLabelTemplateContentWarning", resourceCulture);
            }
        }
        
        internal static string LabelTemplate_ExistingLabelTemplateNameWarning {
            get {
                return ResourceManager.GetString("LabelTemplate_ExistingLabelTemplateNameWarning", resourceCulture);
            }
        }
        
        internal static string LabelTemplate_LabelDesignerFileNotFound {
            get {
                return ResourceManager.GetString("LabelTemplate_LabelDesignerFileNotFound", resourceCulture);
            }
        }
        
        internal static string LabelTemplate_LabelTemplateEmpty {
            get {
                return ResourceManager.GetString("LabelTemplate_LabelTemplateEmpty", resourceCulture);
            }
        }
        
        internal static string LabelTemplate_TooLongLabelTemplateNameWarning {
            get {
                return ResourceManager.GetString("LabelTemplate_TooLongLabelTemplateNameWarning", resourceCulture);
            }
        }
        
        internal static string LabelsTemplate_DeleteLabelTemplate {
            get {
                return ResourceManager.GetString("LabelsTemplate_DeleteLabelTemplate", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Move_Left {
            get {
                object obj = ResourceManager.GetObject("Move_Left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Move_Right {
            get {
                object obj = ResourceManager.GetObject("Move_Right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Pause_Enabled {
            get {
                object obj = ResourceManager.GetObject("Pause_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PrinterHold {
            get {
                object obj = ResourceManager.GetObject("PrinterHold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PrinterReady {
            get {
                object obj = ResourceManager.GetObject("PrinterReady", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RCW_State_Connected_StatusMsg {
            get {
                return ResourceManager.GetString("RCW_State_Connected_StatusMsg", resourceCulture);
            }
        }
        
        internal static string RCW_State_Disabled_StatusMsg {
            get {
                return ResourceManager.GetString("RCW_State_Disabled_StatusMsg", resourceCulture);
            }
        }
        
        internal static string RCW_State_Disconnected_StatusMsg {
            get {
                return ResourceManager.GetString("RCW_State_Disconnected_StatusMsg", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Red_Enabled {
            get {
                object obj = ResourceManager.GetObject("Red_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RemoveDisabled {
            get {
                object obj = ResourceManager.GetObject("RemoveDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Resume_Enabled {
            get {
                object obj = ResourceManager.GetObject("Resume_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Right_Enabled {
            get {
                object obj = ResourceManager.GetObject("Right_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SearchUpdates_NotFound_MB {
            get {
                return ResourceManager.GetString("SearchUpdates_NotFound_MB", resourceCulture);
            }
        }
        
        internal static string SearchUpdates_Title {
            get {
                return ResourceManager.GetString("SearchUpdates_Title", resourceCulture);
            }
        }
        
        internal static string SearchUpdates_UpToDate_MB {
            get {
                return ResourceManager.GetString("SearchUpdates_UpToDate_MB", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Standard_128 {
            get {
                object obj = ResourceManager.GetObject("Standard_128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StartCali {
            get {
                object obj = ResourceManager.GetObject("StartCali", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string System_HistoryCenter_ClearHistoryToolbarButtonText {
            get {
                return ResourceManager.GetString("System_HistoryCenter_ClearHistoryToolbarButtonText", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_CheckboxText_DontShow {
            get {
                return ResourceManager.GetString("UpdateDialog_CheckboxText_DontShow", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_Info_MB {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_Info_MB", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_Install_Btn {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_Install_Btn", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_NotNow_Btn {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_NotNow_Btn", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_Question_MB {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_Question_MB", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_Title {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_Title", resourceCulture);
            }
        }
        
        internal static string UpdateDialog_NewVersionInstallation_WhatIsNew_GL {
            get {
                return ResourceManager.GetString("UpdateDialog_NewVersionInstallation_WhatIsNew_GL", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Upload_to_Connect {
            get {
                object obj = ResourceManager.GetObject("Upload_to_Connect", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ValidatorMessage_ChannelMappingRuleDialog_NotAllowedCombinationOfWildCardCharacters {
            get {
                return ResourceManager.GetString("ValidatorMessage_ChannelMappingRuleDialog_NotAllowedCombinationOfWildCardCharacters", resourceCulture);
            }
        }
        
        internal static string ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters {
            get {
                return ResourceManager.GetString("ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters", resourceCulture);
            }
        }
        
        internal static string WebClient_Connect {
            get {
                return ResourceManager.GetString("WebClient_Connect", resourceCulture);
            }
        }
        
        internal static string WebClient_Disconnect {
            get {
                return ResourceManager.GetString("WebClient_Disconnect", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Workflow_hold {
            get {
                object obj = ResourceManager.GetObject("Workflow_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_070330_Image_Labels {
            get {
                object obj = ResourceManager.GetObject("_0296_070330_Image_Labels", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_070330_Job_LableStripMarker {
            get {
                object obj = ResourceManager.GetObject("_0296_070330_Job_LableStripMarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_070402_Job_Drucker {
            get {
                object obj = ResourceManager.GetObject("_0296_070402_Job_Drucker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Automatische_Platzierung {
            get {
                object obj = ResourceManager.GetObject("_0296_Automatische_Platzierung", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Beschneiden {
            get {
                object obj = ResourceManager.GetObject("_0296_Beschneiden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Bild_Entfernen {
            get {
                object obj = ResourceManager.GetObject("_0296_Bild_Entfernen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Drehen_links {
            get {
                object obj = ResourceManager.GetObject("_0296_Drehen_links", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Drehen_rechts {
            get {
                object obj = ResourceManager.GetObject("_0296_Drehen_rechts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Magnetlinien {
            get {
                object obj = ResourceManager.GetObject("_0296_Magnetlinien", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Mehrfachkopien {
            get {
                object obj = ResourceManager.GetObject("_0296_Mehrfachkopien", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Position {
            get {
                object obj = ResourceManager.GetObject("_0296_Position", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Skalieren {
            get {
                object obj = ResourceManager.GetObject("_0296_Skalieren", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Spiegeln_Horizontal {
            get {
                object obj = ResourceManager.GetObject("_0296_Spiegeln_Horizontal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Spiegeln_Vertikal {
            get {
                object obj = ResourceManager.GetObject("_0296_Spiegeln_Vertikal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Vergroessern {
            get {
                object obj = ResourceManager.GetObject("_0296_Vergroessern", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Verkleinern {
            get {
                object obj = ResourceManager.GetObject("_0296_Verkleinern", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Zentrieren {
            get {
                object obj = ResourceManager.GetObject("_0296_Zentrieren", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0296_Zoom {
            get {
                object obj = ResourceManager.GetObject("_0296_Zoom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_delete {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_export {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_channel_depth {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_channel_depth", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_color_space {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_color_space", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_embedded_icc_prof {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_embedded_icc_prof", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_ignore {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_ignore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_input_format {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_input_format", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_naming_convention {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_naming_convention", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_filter_seperation_pattern {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_filter_seperation_pattern", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_import {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_output_cali_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_output_cali_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_output_cali_remove {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_output_cali_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_output_printer_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_output_printer_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_output_printer_duplicate {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_output_printer_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_sys_papers_media_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_sys_papers_media_advanced {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_advanced", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_sys_papers_media_duplicate {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_sys_papers_media_edit {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_sys_papers_media_size {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_add_TD {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_add_TD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_duplicate {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_export {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_import {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070612_system_remove {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070613_Info_Hotfolder {
            get {
                object obj = ResourceManager.GetObject("_0320_070613_Info_Hotfolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_070613_Info_Workflow {
            get {
                object obj = ResourceManager.GetObject("_0320_070613_Info_Workflow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_continue {
            get {
                object obj = ResourceManager.GetObject("_0320_continue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0320_hold {
            get {
                object obj = ResourceManager.GetObject("_0320_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0389_080430_Image_Preview {
            get {
                object obj = ResourceManager.GetObject("_0389_080430_Image_Preview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0389_080430_Rescan {
            get {
                object obj = ResourceManager.GetObject("_0389_080430_Rescan", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap activate_all {
            get {
                object obj = ResourceManager.GetObject("activate_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap activate_all_disabled {
            get {
                object obj = ResourceManager.GetObject("activate_all_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap autoCaliPreCheck_enabled {
            get {
                object obj = ResourceManager.GetObject("autoCaliPreCheck_enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap channel_mapping_edit {
            get {
                object obj = ResourceManager.GetObject("channel_mapping_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap collapse_all {
            get {
                object obj = ResourceManager.GetObject("collapse_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap copy_disabled {
            get {
                object obj = ResourceManager.GetObject("copy_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap deactivate_all {
            get {
                object obj = ResourceManager.GetObject("deactivate_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap default_image {
            get {
                object obj = ResourceManager.GetObject("default_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap delete_16 {
            get {
                object obj = ResourceManager.GetObject("delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap distribute {
            get {
                object obj = ResourceManager.GetObject("distribute", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap distribute_disabled {
            get {
                object obj = ResourceManager.GetObject("distribute_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap evaluate_enabled {
            get {
                object obj = ResourceManager.GetObject("evaluate_enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap expand_all {
            get {
                object obj = ResourceManager.GetObject("expand_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_add {
            get {
                object obj = ResourceManager.GetObject("hotfolder_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_duplicate {
            get {
                object obj = ResourceManager.GetObject("hotfolder_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_edit {
            get {
                object obj = ResourceManager.GetObject("hotfolder_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_export {
            get {
                object obj = ResourceManager.GetObject("hotfolder_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_import {
            get {
                object obj = ResourceManager.GetObject("hotfolder_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfolder_remove {
            get {
                object obj = ResourceManager.GetObject("hotfolder_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hotfoldercontinue {
            get {
                object obj = ResourceManager.GetObject("hotfoldercontinue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgDots {
            get {
                object obj = ResourceManager.GetObject("imgDots", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgError {
            get {
                object obj = ResourceManager.GetObject("imgError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgError_middle {
            get {
                object obj = ResourceManager.GetObject("imgError_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgInfo2 {
            get {
                object obj = ResourceManager.GetObject("imgInfo2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgWarning {
            get {
                object obj = ResourceManager.GetObject("imgWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap imgWarning_middle {
            get {
                object obj = ResourceManager.GetObject("imgWarning_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap info16 {
            get {
                object obj = ResourceManager.GetObject("info16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap info_collapse {
            get {
                object obj = ResourceManager.GetObject("info_collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap info_expand {
            get {
                object obj = ResourceManager.GetObject("info_expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap measure_enabled {
            get {
                object obj = ResourceManager.GetObject("measure_enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap mjm_cancel_job {
            get {
                object obj = ResourceManager.GetObject("mjm_cancel_job", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap mjm_pjt {
            get {
                object obj = ResourceManager.GetObject("mjm_pjt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap mjm_save {
            get {
                object obj = ResourceManager.GetObject("mjm_save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap mjm_show_help {
            get {
                object obj = ResourceManager.GetObject("mjm_show_help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap nav_44x44px_Printer {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_Printer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap open26 {
            get {
                object obj = ResourceManager.GetObject("open26", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap output_cali_create {
            get {
                object obj = ResourceManager.GetObject("output_cali_create", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap output_nest_temp_manage {
            get {
                object obj = ResourceManager.GetObject("output_nest_temp_manage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap paste {
            get {
                object obj = ResourceManager.GetObject("paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap paste_disabled {
            get {
                object obj = ResourceManager.GetObject("paste_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap print_enabled {
            get {
                object obj = ResourceManager.GetObject("print_enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_display_clear {
            get {
                object obj = ResourceManager.GetObject("search_display_clear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_display_search {
            get {
                object obj = ResourceManager.GetObject("search_display_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_display_show {
            get {
                object obj = ResourceManager.GetObject("search_display_show", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap settings_enabled {
            get {
                object obj = ResourceManager.GetObject("settings_enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap spiffygif_18x18 {
            get {
                object obj = ResourceManager.GetObject("spiffygif_18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap spotcolor_optimize {
            get {
                object obj = ResourceManager.GetObject("spotcolor_optimize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap status_32x32_Printer_NotCalibrated {
            get {
                object obj = ResourceManager.GetObject("status_32x32_Printer_NotCalibrated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap system_add {
            get {
                object obj = ResourceManager.GetObject("system_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap system_duplicate {
            get {
                object obj = ResourceManager.GetObject("system_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap system_export {
            get {
                object obj = ResourceManager.GetObject("system_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap system_import {
            get {
                object obj = ResourceManager.GetObject("system_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap system_remove {
            get {
                object obj = ResourceManager.GetObject("system_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_Image_CleanUpBackUp {
            get {
                object obj = ResourceManager.GetObject("tab_Image_CleanUpBackUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_Image_ColorManagement {
            get {
                object obj = ResourceManager.GetObject("tab_Image_ColorManagement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_Image_Datei {
            get {
                object obj = ResourceManager.GetObject("tab_Image_Datei", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_JobSettings {
            get {
                object obj = ResourceManager.GetObject("tab_JobSettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_dia_print_generalsettings {
            get {
                object obj = ResourceManager.GetObject("tab_dia_print_generalsettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_imageprocess {
            get {
                object obj = ResourceManager.GetObject("tab_imageprocess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_inputSettings {
            get {
                object obj = ResourceManager.GetObject("tab_inputSettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_lablestrip {
            get {
                object obj = ResourceManager.GetObject("tab_lablestrip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_CleanUp {
            get {
                object obj = ResourceManager.GetObject("tab_main_CleanUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_database {
            get {
                object obj = ResourceManager.GetObject("tab_main_database", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_history {
            get {
                object obj = ResourceManager.GetObject("tab_main_history", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_jobs {
            get {
                object obj = ResourceManager.GetObject("tab_main_jobs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_output {
            get {
                object obj = ResourceManager.GetObject("tab_main_output", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_system {
            get {
                object obj = ResourceManager.GetObject("tab_main_system", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tab_main_workflows {
            get {
                object obj = ResourceManager.GetObject("tab_main_workflows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_16x16_NewMX4ProofStandard {
            get {
                object obj = ResourceManager.GetObject("tb_16x16_NewMX4ProofStandard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_16x16_NewMXNProofStandard {
            get {
                object obj = ResourceManager.GetObject("tb_16x16_NewMXNProofStandard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_16x16px_Info {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_16x16px_Refresh {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_ActivateDeactivate {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_ActivateDeactivate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Add {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_AddMultiple {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_AddMultiple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Continue {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Continue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Delete {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Duplicate {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Edit {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Export {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tb_32x32px_Import {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_activate {
            get {
                object obj = ResourceManager.GetObject("workflow_activate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_add {
            get {
                object obj = ResourceManager.GetObject("workflow_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_continue {
            get {
                object obj = ResourceManager.GetObject("workflow_continue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_deactivate {
            get {
                object obj = ResourceManager.GetObject("workflow_deactivate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_duplicate {
            get {
                object obj = ResourceManager.GetObject("workflow_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_export {
            get {
                object obj = ResourceManager.GetObject("workflow_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_import {
            get {
                object obj = ResourceManager.GetObject("workflow_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_move_down {
            get {
                object obj = ResourceManager.GetObject("workflow_move_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflow_move_up {
            get {
                object obj = ResourceManager.GetObject("workflow_move_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflows_edit {
            get {
                object obj = ResourceManager.GetObject("workflows_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workflows_remove {
            get {
                object obj = ResourceManager.GetObject("workflows_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ADDFOLD {
            get {
                object obj = ResourceManager.GetObject("ADDFOLD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CP05_icon_i_Information_Enabled {
            get {
                object obj = ResourceManager.GetObject("CP05_icon_i_Information_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap horicontalChainClosed {
            get {
                object obj = ResourceManager.GetObject("horicontalChainClosed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap horicontalChainClosedGrayish {
            get {
                object obj = ResourceManager.GetObject("horicontalChainClosedGrayish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap horicontalChainOpenIndesignGray
        {
            get
            {
                object obj = ResourceManager.GetObject("horicontalChainOpenIndesignGray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap horicontalChainOpenIndesignGrayGrayish
        {
            get
            {
                object obj = ResourceManager.GetObject("horicontalChainOpenIndesignGrayGrayish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }


        internal static System.Drawing.Bitmap Infostatus_cancelled_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_cancelled_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Infostatus_finished_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_finished_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Property16 {
            get {
                object obj = ResourceManager.GetObject("Property16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TIP {
            get {
                object obj = ResourceManager.GetObject("TIP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
