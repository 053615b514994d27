namespace QUARORIO.Localized.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaLBlack {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaLBlack", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxAge {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxAge", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaEColor {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaEColor", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaLBlack {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaLBlack", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblCaliStatus {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblCaliStatus", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblLastCalibration {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblLastCalibration", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblNestCalibrationRequired {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblNestCalibrationRequired", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesQuarorioDriver {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesQuarorioDriver", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesMediaType {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesMediaType", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesPrintType {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesPrintType", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_lblUsedMsrDevice {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_lblUsedMsrDevice", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_MeasuringDevices {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_MeasuringDevices", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_PrinterCalibrationRules {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_PrinterCalibrationRules", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_PrintModes {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_PrintModes", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_StatusMsg_Calibrated {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_StatusMsg_Calibrated", _resourceCulture);
            }
        }
        
        public static string GuiElemements_OutputDetail_PrinterCalibration_StatusMsg_NotCalibrated {
            get {
                return ResourceManager.GetString("GuiElemements_OutputDetail_PrinterCalibration_StatusMsg_NotCalibrated", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_Description {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_Description", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_MeasurementDevices {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_MeasurementDevices", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_Media {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_Media", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_Printer {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_Printer", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_PrinterCalibrationRules {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_PrinterCalibrationRules", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_PrinterICC {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_PrinterICC", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_PrinterSettings {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_PrinterSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_PrintSettings {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_PrintSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_CalibrationSetFastAreaGeneral_Version {
            get {
                return ResourceManager.GetString("GUIElements_CalibrationSetFastAreaGeneral_Version", _resourceCulture);
            }
        }
        
        public static string GUIElements_QuarorioStandardDataBaseConnectionCtrl_Refresh {
            get {
                return ResourceManager.GetString("GUIElements_QuarorioStandardDataBaseConnectionCtrl_Refresh", _resourceCulture);
            }
        }
        
        public static string GUIElements_HotfolderDetails_ConnectedWorkflows {
            get {
                return ResourceManager.GetString("GUIElements_HotfolderDetails_ConnectedWorkflows", _resourceCulture);
            }
        }
        
        public static string GUIElements_HotfolderDetails_Connection {
            get {
                return ResourceManager.GetString("GUIElements_HotfolderDetails_Connection", _resourceCulture);
            }
        }
        
        public static string GUIElements_HotfolderDetails_Status {
            get {
                return ResourceManager.GetString("GUIElements_HotfolderDetails_Status", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetails_TabPageInformation_Title {
            get {
                return ResourceManager.GetString("GUIElements_JobDetails_TabPageInformation_Title", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_CTOutputIntent {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_CTOutputIntent", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_Errors {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_Errors", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ImageGroupShowRelatedJobsButton {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ImageGroupShowRelatedJobsButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ImageSettings {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ImageSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobCreated {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobCreated", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobGroupShowRelatedJobsButton {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobGroupShowRelatedJobsButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobHotfolder {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobHotfolder", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobPrinted {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobPrinted", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobPrinter {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobPrinter", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobSettings {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobStatus {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobStatus", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobType {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobType", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobType_Manual {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobType_Manual", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_JobWorkflow {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_JobWorkflow", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_LWOutputIntent {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_LWOutputIntent", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_PdfOutputIntent {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_PdfOutputIntent", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_PdfOutputIntentInfo {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_PdfOutputIntentInfo", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_PdfOutputIntentProfile {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_PdfOutputIntentProfile", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_PrintSettings {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_PrintSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ProcessIdentifier {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ProcessIdentifier", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_SaveFileDialog_Filter {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_SaveFileDialog_Filter", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_SaveFileDialog_Title {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_SaveFileDialog_Title", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_SaveJobReportProtocolButton {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_SaveJobReportProtocolButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ShowProtocolButton {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ShowProtocolButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsProof_AddOverviewGroupBox_JobOverview_NameFormatter {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsProof_AddOverviewGroupBox_JobOverview_NameFormatter", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsProof_OpenColorVerificationGroupBoxTitle {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsProof_OpenColorVerificationGroupBoxTitle", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsProof_OverviewProofVerificationGroupBoxTitle {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsProof_OverviewProofVerificationGroupBoxTitle", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsProof_ProofVerificationGroupBoxTitle {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsProof_ProofVerificationGroupBoxTitle", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsProof_SpotColorVerificationGroupBoxTitle {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsProof_SpotColorVerificationGroupBoxTitle", _resourceCulture);
            }
        }
        
        public static string GUIElements_MediaFastAreaGeneral_Printer {
            get {
                return ResourceManager.GetString("GUIElements_MediaFastAreaGeneral_Printer", _resourceCulture);
            }
        }
        
        public static string GUIElements_MediaFastAreaGeneral_Sizes {
            get {
                return ResourceManager.GetString("GUIElements_MediaFastAreaGeneral_Sizes", _resourceCulture);
            }
        }
        
        public static string GUIElements_NedstingFastAreaGeneral_Media {
            get {
                return ResourceManager.GetString("GUIElements_NedstingFastAreaGeneral_Media", _resourceCulture);
            }
        }
        
        public static string GUIElements_NedstingFastAreaGeneral_NestingParameters {
            get {
                return ResourceManager.GetString("GUIElements_NedstingFastAreaGeneral_NestingParameters", _resourceCulture);
            }
        }
        
        public static string GUIElements_NedstingFastAreaGeneral_Printer {
            get {
                return ResourceManager.GetString("GUIElements_NedstingFastAreaGeneral_Printer", _resourceCulture);
            }
        }
        
        public static string GUIElements_NedstingFastAreaGeneral_Workflows {
            get {
                return ResourceManager.GetString("GUIElements_NedstingFastAreaGeneral_Workflows", _resourceCulture);
            }
        }
        
        public static string GUIElements_Output_TabPage_Printers_Title {
            get {
                return ResourceManager.GetString("GUIElements_Output_TabPage_Printers_Title", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGenera_UnloadableMedial_Generic_Error {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGenera_UnloadableMedial_Generic_Error", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_Connection {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_Connection", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_GeneralRefreshButton {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_GeneralRefreshButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_InkSet {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_InkSet", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_JobsInQueue {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_JobsInQueue", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_LoadedMedia {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_LoadedMedia", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_LoadedMediumInPrinterPrompt {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_LoadedMediumInPrinterPrompt", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_PrinterType {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_PrinterType", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_SelectedMediaPrompt {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_SelectedMediaPrompt", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_Status {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_Status", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_UnloadableMedia {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_UnloadableMedia", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_UnloadableMedia_Instruction {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_UnloadableMedia_Instruction", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_UnloadableMedia_MCT_NotInstalled {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_UnloadableMedia_MCT_NotInstalled", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_UnloadableMedia_Success {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_UnloadableMedia_Success", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputDetailsGeneral_UploadMediaFailed {
            get {
                return ResourceManager.GetString("GUIElements_OutputDetailsGeneral_UploadMediaFailed", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputPrinter_CaliListView_ColumnHeader_AvailableCalibrations {
            get {
                return ResourceManager.GetString("GUIElements_OutputPrinter_CaliListView_ColumnHeader_AvailableCalibrations", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputPrinter_CaliListView_ColumnHeader_Check {
            get {
                return ResourceManager.GetString("GUIElements_OutputPrinter_CaliListView_ColumnHeader_Check", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputPrinter_CaliListView_ColumnHeader_LastCalibrated {
            get {
                return ResourceManager.GetString("GUIElements_OutputPrinter_CaliListView_ColumnHeader_LastCalibrated", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputPrinter_CheckCalibrationMessage {
            get {
                return ResourceManager.GetString("GUIElements_OutputPrinter_CheckCalibrationMessage", _resourceCulture);
            }
        }
        
        public static string GUIElements_OutputPrinter_CheckCalibrationMessage_Title {
            get {
                return ResourceManager.GetString("GUIElements_OutputPrinter_CheckCalibrationMessage_Title", _resourceCulture);
            }
        }
        
        public static string GUIElements_SpotColorDetailsFastAreaGeneral_Calibration {
            get {
                return ResourceManager.GetString("GUIElements_SpotColorDetailsFastAreaGeneral_Calibration", _resourceCulture);
            }
        }
        
        public static string GUIElements_SpotColorDetailsFastAreaGeneral_Media {
            get {
                return ResourceManager.GetString("GUIElements_SpotColorDetailsFastAreaGeneral_Media", _resourceCulture);
            }
        }
        
        public static string GUIElements_SpotColorDetailsFastAreaGeneral_Printer {
            get {
                return ResourceManager.GetString("GUIElements_SpotColorDetailsFastAreaGeneral_Printer", _resourceCulture);
            }
        }
        
        public static string GUIElements_StripDetailsFastAreaGeneral_MeasureDevice {
            get {
                return ResourceManager.GetString("GUIElements_StripDetailsFastAreaGeneral_MeasureDevice", _resourceCulture);
            }
        }
        
        public static string GUIElements_StripDetailsFastAreaGeneral_Type {
            get {
                return ResourceManager.GetString("GUIElements_StripDetailsFastAreaGeneral_Type", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastArea_StandardTabPage_Title {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastArea_StandardTabPage_Title", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_AdvancedSettings {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_AdvancedSettings", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Calibration {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Calibration", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_ColorManagement {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_ColorManagement", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Connection {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Connection", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_ConnectionDB {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_ConnectionDB", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Description {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Description", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Media {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Media", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_OpenColorProject {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_OpenColorProject", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Printer {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Printer", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_PrintingConditions {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_PrintingConditions", _resourceCulture);
            }
        }
        
        public static string GUIElements_SystemStandardsFastAreaGeneral_Version {
            get {
                return ResourceManager.GetString("GUIElements_SystemStandardsFastAreaGeneral_Version", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_ColorDepthFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_ColorDepthFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_ColorSpacesWorkflowFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_ColorSpacesWorkflowFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_Connection {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_Connection", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_EmbeddedIccProfileWorkflowFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_EmbeddedIccProfileWorkflowFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_FileFormatWorkflowFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_FileFormatWorkflowFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_Filters {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_Filters", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_IgnoreFileNameWorkflowFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_IgnoreFileNameWorkflowFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_IncludeFileNameWorkflowFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_IncludeFileNameWorkflowFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_NestingTemplate {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_NestingTemplate", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_PDFPropertyFilterDetail {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_PDFPropertyFilterDetail", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_Priority {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_Priority", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_ProofStandard {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_ProofStandard", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_ShowProtocolButton {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_ShowProtocolButton", _resourceCulture);
            }
        }
        
        public static string GUIElements_WorkflowDetails_Status {
            get {
                return ResourceManager.GetString("GUIElements_WorkflowDetails_Status", _resourceCulture);
            }
        }
        
        public static string HeadAlignAdvancedDescription {
            get {
                return ResourceManager.GetString("HeadAlignAdvancedDescription", _resourceCulture);
            }
        }
        
        public static string HeadAlignAdvancedName {
            get {
                return ResourceManager.GetString("HeadAlignAdvancedName", _resourceCulture);
            }
        }
        
        public static string HeadAlignExpansionDescription {
            get {
                return ResourceManager.GetString("HeadAlignExpansionDescription", _resourceCulture);
            }
        }
        
        public static string HeadAlignExpansionName {
            get {
                return ResourceManager.GetString("HeadAlignExpansionName", _resourceCulture);
            }
        }
        
        public static string HeadAlignInitialDescription {
            get {
                return ResourceManager.GetString("HeadAlignInitialDescription", _resourceCulture);
            }
        }
        
        public static string HeadAlignInitialName {
            get {
                return ResourceManager.GetString("HeadAlignInitialName", _resourceCulture);
            }
        }
        
        public static string HeadAlignSimpleDescription {
            get {
                return ResourceManager.GetString("HeadAlignSimpleDescription", _resourceCulture);
            }
        }
        
        public static string HeadAlignSimpleName {
            get {
                return ResourceManager.GetString("HeadAlignSimpleName", _resourceCulture);
            }
        }
        
        public static string HeadAlignStandardDescription {
            get {
                return ResourceManager.GetString("HeadAlignStandardDescription", _resourceCulture);
            }
        }
        
        public static string HeadAlignStandardName {
            get {
                return ResourceManager.GetString("HeadAlignStandardName", _resourceCulture);
            }
        }
        
        public static string Header_Tool {
            get {
                return ResourceManager.GetString("Header_Tool", _resourceCulture);
            }
        }
        
        public static string HeadHeight {
            get {
                return ResourceManager.GetString("HeadHeight", _resourceCulture);
            }
        }
        
        public static string Height {
            get {
                return ResourceManager.GetString("Height", _resourceCulture);
            }
        }
        
        public static string HeightOfHeadFromMedia {
            get {
                return ResourceManager.GetString("HeightOfHeadFromMedia", _resourceCulture);
            }
        }
        
        public static string HFInputValidator_ValidateSmartJobticketLic {
            get {
                return ResourceManager.GetString("HFInputValidator_ValidateSmartJobticketLic", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_CombineHFFilesEnter {
            get {
                return ResourceManager.GetString("HFService_Protocol_CombineHFFilesEnter", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_Files {
            get {
                return ResourceManager.GetString("HFService_Protocol_Files", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_ImageCreationForCombinationFilesFailedFallbackUsed {
            get {
                return ResourceManager.GetString("HFService_Protocol_ImageCreationForCombinationFilesFailedFallbackUsed", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_StartHFCombine {
            get {
                return ResourceManager.GetString("HFService_Protocol_StartHFCombine", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_TryImageCreationForFiles {
            get {
                return ResourceManager.GetString("HFService_Protocol_TryImageCreationForFiles", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_TryImageCreationForFilesFailed {
            get {
                return ResourceManager.GetString("HFService_Protocol_TryImageCreationForFilesFailed", _resourceCulture);
            }
        }
        
        public static string HFService_Protocol_TryImageCreationForFilesSuccessfullyFinished {
            get {
                return ResourceManager.GetString("HFService_Protocol_TryImageCreationForFilesSuccessfullyFinished", _resourceCulture);
            }
        }
        
        public static string High {
            get {
                return ResourceManager.GetString("High", _resourceCulture);
            }
        }
        
        public static string HistoryCenterToolbar_ClearFilter_ButtonTooltipText {
            get {
                return ResourceManager.GetString("HistoryCenterToolbar_ClearFilter_ButtonTooltipText", _resourceCulture);
            }
        }
        
        public static string HistoryCenterToolbar_FilterDropDown_DropDownItemText {
            get {
                return ResourceManager.GetString("HistoryCenterToolbar_FilterDropDown_DropDownItemText", _resourceCulture);
            }
        }
        
        public static string HoldFinishedJobs {
            get {
                return ResourceManager.GetString("HoldFinishedJobs", _resourceCulture);
            }
        }
        
        public static string HoldOnDuplicate {
            get {
                return ResourceManager.GetString("HoldOnDuplicate", _resourceCulture);
            }
        }
    }
}
