namespace QUARORIO.Localized.Resources.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources
    {
        public static string ConsistencyCheck_LabelTemplateFileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_LabelTemplateFileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardContoneProfileChecksumError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardContoneProfileChecksumError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardContoneProfileChecksumError_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardContoneProfileChecksumError_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardContoneProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardContoneProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardContoneProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardContoneProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardDotProofProfileChecksumError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardDotProofProfileChecksumError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardDotProofProfileChecksumError_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardDotProofProfileChecksumError_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardDotProofProfileProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardICCCharProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardICCCharProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_MXNStandardICCCharProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_MXNStandardICCCharProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_OpenMXError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_OpenMXError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_PaperNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_PaperNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_PrinterNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_PrinterNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_Repository_NotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_Repository_NotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFoundEsko {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFoundEsko", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFoundEsko_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFoundEsko_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFoundSun {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFoundSun", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_SpotFileNotFoundSun_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_SpotFileNotFoundSun_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileChecksumError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileChecksumError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileChecksumError_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileChecksumError_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileChecksumNotEmpty {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileChecksumNotEmpty", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileChecksumNotEmpty_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileChecksumNotEmpty_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardContoneProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardContoneProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileChecksumError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileChecksumError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileChecksumError_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileChecksumError_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileChecksumNotEmpty {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileChecksumNotEmpty", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileChecksumNotEmpty_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileChecksumNotEmpty_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardDotProofProfileProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardDotProofProfileProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCCharProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCCharProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCCharProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCCharProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCInputProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCInputProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCInputProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCInputProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCOutputProfileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCOutputProfileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardICCOutputProfileNotFound_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardICCOutputProfileNotFound_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StandardProofControlNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StandardProofControlNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripFileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripFileNotFound", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripInvalidInfoFromFile {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripInvalidInfoFromFile", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripNoInfoFromFile {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripNoInfoFromFile", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripReadingSizeError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripReadingSizeError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripReadXMLError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripReadXMLError", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripSizeMismatch {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripSizeMismatch", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripSizeMismatch_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripSizeMismatch_Short", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_StripWedgeFileNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_StripWedgeFileNotFound", _resourceCulture);
            }
        }
        
        public static string Cont {
            get {
                return ResourceManager.GetString("Cont", _resourceCulture);
            }
        }
        
        public static string ContainerServer_UploadDownload_ColumnName_FileType {
            get {
                return ResourceManager.GetString("ContainerServer_UploadDownload_ColumnName_FileType", _resourceCulture);
            }
        }
        
        public static string ContainerServer_UploadDownload_ColumnName_FileVersion {
            get {
                return ResourceManager.GetString("ContainerServer_UploadDownload_ColumnName_FileVersion", _resourceCulture);
            }
        }
        
        public static string ContainerServerControllerBase_ServerValidationError {
            get {
                return ResourceManager.GetString("ContainerServerControllerBase_ServerValidationError", _resourceCulture);
            }
        }
        
        public static string ContainerServerUploadCase_ConnectionFailed {
            get {
                return ResourceManager.GetString("ContainerServerUploadCase_ConnectionFailed", _resourceCulture);
            }
        }
        
        public static string ContainerServerUploadCase_ServerError {
            get {
                return ResourceManager.GetString("ContainerServerUploadCase_ServerError", _resourceCulture);
            }
        }
        
        public static string ContainerServerUploadCase_Unauthorized {
            get {
                return ResourceManager.GetString("ContainerServerUploadCase_Unauthorized", _resourceCulture);
            }
        }
        
        public static string ContainerServerUploadCase_UriEmpty {
            get {
                return ResourceManager.GetString("ContainerServerUploadCase_UriEmpty", _resourceCulture);
            }
        }
        
        public static string ContainerServerUploadCase_UriWrong {
            get {
                return ResourceManager.GetString("ContainerServerUploadCase_UriWrong", _resourceCulture);
            }
        }
        
        public static string ContinuePrinter {
            get {
                return ResourceManager.GetString("ContinuePrinter", _resourceCulture);
            }
        }
        
        public static string Conversion_CT_LW {
            get {
                return ResourceManager.GetString("Conversion_CT_LW", _resourceCulture);
            }
        }
        
        public static string Copies {
            get {
                return ResourceManager.GetString("Copies", _resourceCulture);
            }
        }
        
        public static string Copy_Appendix {
            get {
                return ResourceManager.GetString("Copy_Appendix", _resourceCulture);
            }
        }
        
        public static string CopyCreator {
            get {
                return ResourceManager.GetString("CopyCreator", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Advanced {
            get {
                return ResourceManager.GetString("CP_TabPage_Advanced", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Channels {
            get {
                return ResourceManager.GetString("CP_TabPage_Channels", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Clean {
            get {
                return ResourceManager.GetString("CP_TabPage_Clean", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_ConvCT {
            get {
                return ResourceManager.GetString("CP_TabPage_ConvCT", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_ConvLW {
            get {
                return ResourceManager.GetString("CP_TabPage_ConvLW", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_JobLabel {
            get {
                return ResourceManager.GetString("CP_TabPage_JobLabel", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_JobStrip {
            get {
                return ResourceManager.GetString("CP_TabPage_JobStrip", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Label {
            get {
                return ResourceManager.GetString("CP_TabPage_Label", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Markers {
            get {
                return ResourceManager.GetString("CP_TabPage_Markers", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Merge {
            get {
                return ResourceManager.GetString("CP_TabPage_Merge", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Printer {
            get {
                return ResourceManager.GetString("CP_TabPage_Printer", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_PrintLayers {
            get {
                return ResourceManager.GetString("CP_TabPage_PrintLayers", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_ProofOutput {
            get {
                return ResourceManager.GetString("CP_TabPage_ProofOutput", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_RIPOutput {
            get {
                return ResourceManager.GetString("CP_TabPage_RIPOutput", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_RIPSettings {
            get {
                return ResourceManager.GetString("CP_TabPage_RIPSettings", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Screen {
            get {
                return ResourceManager.GetString("CP_TabPage_Screen", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Settings {
            get {
                return ResourceManager.GetString("CP_TabPage_Settings", _resourceCulture);
            }
        }
        
        public static string CP_TabPage_Strip {
            get {
                return ResourceManager.GetString("CP_TabPage_Strip", _resourceCulture);
            }
        }
        
        public static string CP_Version {
            get {
                return ResourceManager.GetString("CP_Version", _resourceCulture);
            }
        }
        
        public static string CP05EmailSettings_SendTestEmailBtn_Text {
            get {
                return ResourceManager.GetString("CP05EmailSettings_SendTestEmailBtn_Text", _resourceCulture);
            }
        }
        
        public static string CP05ReceivingProofJobsSettings_EditBtn_Text {
            get {
                return ResourceManager.GetString("CP05ReceivingProofJobsSettings_EditBtn_Text", _resourceCulture);
            }
        }
        
        public static string CP05SendingProofJobsSettings_EditBtn_Text {
            get {
                return ResourceManager.GetString("CP05SendingProofJobsSettings_EditBtn_Text", _resourceCulture);
            }
        }
        
        public static string CP05Startup_ProgressDilaogText_UpdateLabelTemplates_UserInfo {
            get {
                return ResourceManager.GetString("CP05Startup_ProgressDilaogText_UpdateLabelTemplates_UserInfo", _resourceCulture);
            }
        }
        
        public static string CP05Startup_ProgressDilaogText_UpdateWfLabelTemplates_UserInfo {
            get {
                return ResourceManager.GetString("CP05Startup_ProgressDilaogText_UpdateWfLabelTemplates_UserInfo", _resourceCulture);
            }
        }
        
        public static string CPEmailService_JobPreview_FileName {
            get {
                return ResourceManager.GetString("CPEmailService_JobPreview_FileName", _resourceCulture);
            }
        }
        
        public static string CPEmailService_PrepareEmailTemplateXml_Intro {
            get {
                return ResourceManager.GetString("CPEmailService_PrepareEmailTemplateXml_Intro", _resourceCulture);
            }
        }
        
        public static string CPEmailService_PrepareEmailTemplateXml_JobDetails {
            get {
                return ResourceManager.GetString("CPEmailService_PrepareEmailTemplateXml_JobDetails", _resourceCulture);
            }
        }
        
        public static string CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText {
            get {
                return ResourceManager.GetString("CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText", _resourceCulture);
            }
        }
        
        public static string CPEmailService_PrepareEmailTemplateXml_ProductVersionLabel {
            get {
                return ResourceManager.GetString("CPEmailService_PrepareEmailTemplateXml_ProductVersionLabel", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_JobReportCleanup_DisplayValue {
            get {
                return ResourceManager.GetString("CPSystemDefaults_JobReportCleanup_DisplayValue", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_JobReportSettings_CategoryValue {
            get {
                return ResourceManager.GetString("CPSystemDefaults_JobReportSettings_CategoryValue", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_LoggerEnableBackup_Description {
            get {
                return ResourceManager.GetString("CPSystemDefaults_LoggerEnableBackup_Description", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_LoggerEnableBackup_DisplayValue {
            get {
                return ResourceManager.GetString("CPSystemDefaults_LoggerEnableBackup_DisplayValue", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_LoggerTimeLimit_DisplayValue {
            get {
                return ResourceManager.GetString("CPSystemDefaults_LoggerTimeLimit_DisplayValue", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_LoggerTimeUnit_DisplayValue {
            get {
                return ResourceManager.GetString("CPSystemDefaults_LoggerTimeUnit_DisplayValue", _resourceCulture);
            }
        }
        
        public static string CPSystemDefaults_LoggerTimeUnits_Description {
            get {
                return ResourceManager.GetString("CPSystemDefaults_LoggerTimeUnits_Description", _resourceCulture);
            }
        }
        
        public static string CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_Message_Caption {
            get {
                return ResourceManager.GetString("CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_Message_Caption", _resourceCulture);
            }
        }
        
        public static string CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_MessageFailed_Text {
            get {
                return ResourceManager.GetString("CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_MessageFailed_Text", _resourceCulture);
            }
        }
        
        public static string CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_MessageSuccess_Text {
            get {
                return ResourceManager.GetString("CPToolsControls_ImageAddOns_Label_MarkerPage_markerControl1_ButtonSetAsDefaultClick_MessageSuccess_Text", _resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", _resourceCulture);
            }
        }
        
        public static string CreateHotfoler {
            get {
                return ResourceManager.GetString("CreateHotfoler", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_AddButton {
            get {
                return ResourceManager.GetString("CreateJobDialog_AddButton", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_NoImageXmlFromJob {
            get {
                return ResourceManager.GetString("CreateJobDialog_NoImageXmlFromJob", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_NoJobsFromFiles {
            get {
                return ResourceManager.GetString("CreateJobDialog_NoJobsFromFiles", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_NoJobXmlFromJob {
            get {
                return ResourceManager.GetString("CreateJobDialog_NoJobXmlFromJob", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_Title4AddImages {
            get {
                return ResourceManager.GetString("CreateJobDialog_Title4AddImages", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_Title4AddProofStrips {
            get {
                return ResourceManager.GetString("CreateJobDialog_Title4AddProofStrips", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_WriteFrameXmlToDBFailed {
            get {
                return ResourceManager.GetString("CreateJobDialog_WriteFrameXmlToDBFailed", _resourceCulture);
            }
        }
        
        public static string CreateJobDialog_WriteJobXmlToDBFailed {
            get {
                return ResourceManager.GetString("CreateJobDialog_WriteJobXmlToDBFailed", _resourceCulture);
            }
        }
        
        public static string CreateJobDialogFileProcessingProgressViewActionText {
            get {
                return ResourceManager.GetString("CreateJobDialogFileProcessingProgressViewActionText", _resourceCulture);
            }
        }
        
        public static string CreateMestingDlg_InUseMessage {
            get {
                return ResourceManager.GetString("CreateMestingDlg_InUseMessage", _resourceCulture);
            }
        }
        
        public static string CreateNestingTemplate {
            get {
                return ResourceManager.GetString("CreateNestingTemplate", _resourceCulture);
            }
        }
        
        public static string CreateNewCaliContainer {
            get {
                return ResourceManager.GetString("CreateNewCaliContainer", _resourceCulture);
            }
        }
        
        public static string CreateNewHotfolder {
            get {
                return ResourceManager.GetString("CreateNewHotfolder", _resourceCulture);
            }
        }
        
        public static string CreateNewMCPStandard {
            get {
                return ResourceManager.GetString("CreateNewMCPStandard", _resourceCulture);
            }
        }
        
        public static string CreateNewSpotColor {
            get {
                return ResourceManager.GetString("CreateNewSpotColor", _resourceCulture);
            }
        }
        
        public static string CreateNewStandard {
            get {
                return ResourceManager.GetString("CreateNewStandard", _resourceCulture);
            }
        }
        
        public static string CreateNewStrip {
            get {
                return ResourceManager.GetString("CreateNewStrip", _resourceCulture);
            }
        }
        
        public static string CreateNewWorkflow {
            get {
                return ResourceManager.GetString("CreateNewWorkflow", _resourceCulture);
            }
        }
        
        public static string Crop {
            get {
                return ResourceManager.GetString("Crop", _resourceCulture);
            }
        }
        
        public static string CropMode_Borders {
            get {
                return ResourceManager.GetString("CropMode_Borders", _resourceCulture);
            }
        }
        
        public static string CropMode_TwoPoints {
            get {
                return ResourceManager.GetString("CropMode_TwoPoints", _resourceCulture);
            }
        }
        
        public static string CropMode_WidthHeight {
            get {
                return ResourceManager.GetString("CropMode_WidthHeight", _resourceCulture);
            }
        }
        
        public static string CtlwOffsetWithUnits {
            get {
                return ResourceManager.GetString("CtlwOffsetWithUnits", _resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", _resourceCulture);
            }
        }
        
        public static string Custom_Cali_File_Copy_Error {
            get {
                return ResourceManager.GetString("Custom_Cali_File_Copy_Error", _resourceCulture);
            }
        }
        
        public static string Custom_Cali_Prefix {
            get {
                return ResourceManager.GetString("Custom_Cali_Prefix", _resourceCulture);
            }
        }
        
        public static string Custom1 {
            get {
                return ResourceManager.GetString("Custom1", _resourceCulture);
            }
        }
        
        public static string Custom2 {
            get {
                return ResourceManager.GetString("Custom2", _resourceCulture);
            }
        }
        
        public static string Custom3 {
            get {
                return ResourceManager.GetString("Custom3", _resourceCulture);
            }
        }
        
        public static string CustomCalibration {
            get {
                return ResourceManager.GetString("CustomCalibration", _resourceCulture);
            }
        }
        
        public static string CustomDialog_TooMuchJobsForJobListDuringRuntime {
            get {
                return ResourceManager.GetString("CustomDialog_TooMuchJobsForJobListDuringRuntime", _resourceCulture);
            }
        }
        
        public static string CustomDialog_TooMuchJobsForJobListDuringStartup {
            get {
                return ResourceManager.GetString("CustomDialog_TooMuchJobsForJobListDuringStartup", _resourceCulture);
            }
        }
        
        public static string CustomDialog_TooMuchJobsForJobListHistoryDuringRuntime {
            get {
                return ResourceManager.GetString("CustomDialog_TooMuchJobsForJobListHistoryDuringRuntime", _resourceCulture);
            }
        }
        
        public static string CustomDialog_TooMuchJobsForJobListHistoryDuringStartup {
            get {
                return ResourceManager.GetString("CustomDialog_TooMuchJobsForJobListHistoryDuringStartup", _resourceCulture);
            }
        }
        
        public static string CustomDialog_TooMuchRessourcesUsed {
            get {
                return ResourceManager.GetString("CustomDialog_TooMuchRessourcesUsed", _resourceCulture);
            }
        }
        
        public static string CustomDotProofStripDialog_Title {
            get {
                return ResourceManager.GetString("CustomDotProofStripDialog_Title", _resourceCulture);
            }
        }
        
        public static string CustomStandard {
            get {
                return ResourceManager.GetString("CustomStandard", _resourceCulture);
            }
        }
        
        public static string CustomStandardName {
            get {
                return ResourceManager.GetString("CustomStandardName", _resourceCulture);
            }
        }
        
        public static string CustomStripTabName4AdditionalPage {
            get {
                return ResourceManager.GetString("CustomStripTabName4AdditionalPage", _resourceCulture);
            }
        }
        
        public static string CustomStripTabName4GeneralPage {
            get {
                return ResourceManager.GetString("CustomStripTabName4GeneralPage", _resourceCulture);
            }
        }
        
        public static string CutDialogCuttingOptionsCategoryName {
            get {
                return ResourceManager.GetString("CutDialogCuttingOptionsCategoryName", _resourceCulture);
            }
        }
        
        public static string CutDialogPerforationOptionsCategoryName {
            get {
                return ResourceManager.GetString("CutDialogPerforationOptionsCategoryName", _resourceCulture);
            }
        }
        
        public static string CutPassTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("CutPassTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string CutPassTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("CutPassTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string CutSpeedTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("CutSpeedTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string CutSpeedTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("CutSpeedTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string CuttingPressure {
            get {
                return ResourceManager.GetString("CuttingPressure", _resourceCulture);
            }
        }
        
        public static string CutUsePerforationTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("CutUsePerforationTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string CutUsePerforationTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("CutUsePerforationTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string CW_EmailAlert_CalibrationSource {
            get {
                return ResourceManager.GetString("CW_EmailAlert_CalibrationSource", _resourceCulture);
            }
        }
        
        public static string CW_EmailAlert_WhenFinished_AndUserAcceptIteration {
            get {
                return ResourceManager.GetString("CW_EmailAlert_WhenFinished_AndUserAcceptIteration", _resourceCulture);
            }
        }
        
        public static string CW_EmailAlert_WhenMaxNumberOfIterationReached_AndUserAcceptOneIteration {
            get {
                return ResourceManager.GetString("CW_EmailAlert_WhenMaxNumberOfIterationReached_AndUserAcceptOneIteration", _resourceCulture);
            }
        }
        
        public static string Cycle {
            get {
                return ResourceManager.GetString("Cycle", _resourceCulture);
            }
        }
        
        public static string Dailog_AddPrinter_SNMPShortPassword {
            get {
                return ResourceManager.GetString("Dailog_AddPrinter_SNMPShortPassword", _resourceCulture);
            }
        }
        
        public static string DatabaseConcistencyCheckVersion_Message {
            get {
                return ResourceManager.GetString("DatabaseConcistencyCheckVersion_Message", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_ColumnHeader_SpotColor {
            get {
                return ResourceManager.GetString("DatabaseTab_ColumnHeader_SpotColor", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_ColumnHeader_Standard {
            get {
                return ResourceManager.GetString("DatabaseTab_ColumnHeader_Standard", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Filter_ShowCalibrated {
            get {
                return ResourceManager.GetString("DatabaseTab_Filter_ShowCalibrated", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Filter_ShowCustom {
            get {
                return ResourceManager.GetString("DatabaseTab_Filter_ShowCustom", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Filter_ShowQUARORIO {
            get {
                return ResourceManager.GetString("DatabaseTab_Filter_ShowQUARORIO", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Filter_ShowNotCalibrated {
            get {
                return ResourceManager.GetString("DatabaseTab_Filter_ShowNotCalibrated", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Toolbar_Button_Collapse {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Collapse", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Toolbar_Button_Duplicate {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Duplicate", _resourceCulture);
            }
        }
        
        public static string DatabaseTab_Toolbar_Button_Edit {
            get {
                return ResourceManager.GetString("DatabaseTab_Toolbar_Button_Edit", _resourceCulture);
            }
        }
    }
}
