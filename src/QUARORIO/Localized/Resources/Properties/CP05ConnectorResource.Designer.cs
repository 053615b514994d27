namespace QUARORIO.Localized.Resources.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class CP05ConnectorResource {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public CP05ConnectorResource() {
        }
        
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceManager == null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if ((_resourceManager == null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("QUARORIO.Localized.Resources.Properties.CP05ConnectorResource", typeof(CP05ConnectorResource).Assembly));
                        }
                    }
                    finally {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        public static string AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServer {
            get {
                return ResourceManager.GetString("AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServer", _resourceCulture);
            }
        }
        
        public static string AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobs {
            get {
                return ResourceManager.GetString("AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobs", _resourceCulture);
            }
        }
        
        public static string Bundle_MultipagePageNumber {
            get {
                return ResourceManager.GetString("Bundle_MultipagePageNumber", _resourceCulture);
            }
        }
        
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", _resourceCulture);
            }
        }
        
        public static string CanNotBeUploaded {
            get {
                return ResourceManager.GetString("CanNotBeUploaded", _resourceCulture);
            }
        }
        
        public static string Connect_ButtonUploadDownloadUploadText {
            get {
                return ResourceManager.GetString("Connect_ButtonUploadDownloadUploadText", _resourceCulture);
            }
        }
        
        public static string Connect_Connected {
            get {
                return ResourceManager.GetString("Connect_Connected", _resourceCulture);
            }
        }
        
        public static string Connect_Disconnected {
            get {
                return ResourceManager.GetString("Connect_Disconnected", _resourceCulture);
            }
        }
        
        public static string Connect_Paused {
            get {
                return ResourceManager.GetString("Connect_Paused", _resourceCulture);
            }
        }
        
        public static string Connect_PendingDisconnect {
            get {
                return ResourceManager.GetString("Connect_PendingDisconnect", _resourceCulture);
            }
        }
        
        public static string Connect_ResourceNameExists {
            get {
                return ResourceManager.GetString("Connect_ResourceNameExists", _resourceCulture);
            }
        }
        
        public static string Connect_ResourceNameExists_Question {
            get {
                return ResourceManager.GetString("Connect_ResourceNameExists_Question", _resourceCulture);
            }
        }
        
        public static string Connect_ResourceNameLabelText {
            get {
                return ResourceManager.GetString("Connect_ResourceNameLabelText", _resourceCulture);
            }
        }
        
        public static string Connect_StartFailed {
            get {
                return ResourceManager.GetString("Connect_StartFailed", _resourceCulture);
            }
        }
        
        public static string Connect_StopFailed {
            get {
                return ResourceManager.GetString("Connect_StopFailed", _resourceCulture);
            }
        }
        
        public static string WebPortal_JobSync {
            get {
                return ResourceManager.GetString("WebPortal_JobSync", _resourceCulture);
            }
        }
        
        public static string WebPortal_NoJobSync {
            get {
                return ResourceManager.GetString("WebPortal_NoJobSync", _resourceCulture);
            }
        }
        
        public static string WebPortalMsg {
            get {
                return ResourceManager.GetString("WebPortalMsg", _resourceCulture);
            }
        }
        
        public static string Connect_Template {
            get {
                return ResourceManager.GetString("Connect_Template", _resourceCulture);
            }
        }
        
        public static string Connect_UploadControlText {
            get {
                return ResourceManager.GetString("Connect_UploadControlText", _resourceCulture);
            }
        }
        
        public static string Connect_UploadDownloadValidation_NameEmptyText {
            get {
                return ResourceManager.GetString("Connect_UploadDownloadValidation_NameEmptyText", _resourceCulture);
            }
        }
        
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", _resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", _resourceCulture);
            }
        }
        
        public static string DefaultConnectManagerDescriptionValue {
            get {
                return ResourceManager.GetString("DefaultConnectManagerDescriptionValue", _resourceCulture);
            }
        }
        
        public static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", _resourceCulture);
            }
        }
        
        public static string Gammut {
            get {
                return ResourceManager.GetString("Gammut", _resourceCulture);
            }
        }
        
        public static string QuarorioBaseCP05ConnectorResource_DownloadedSuffix {
            get {
                return ResourceManager.GetString("QuarorioBaseCP05ConnectorResource_DownloadedSuffix", _resourceCulture);
            }
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPart {
            get {
                return ResourceManager.GetString("QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPart", _resourceCulture);
            }
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitle {
            get {
                return ResourceManager.GetString("QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitle", _resourceCulture);
            }
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_StartError {
            get {
                return ResourceManager.GetString("QUARORIOConnectorUIQuarorioConnectManagerOpen_StartError", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05Connector_ActivationMessage {
            get {
                return ResourceManager.GetString("QuarorioCP05Connector_ActivationMessage", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05Connector_ActivationMessageTitle {
            get {
                return ResourceManager.GetString("QuarorioCP05Connector_ActivationMessageTitle", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05Connector_DeactivationMessage {
            get {
                return ResourceManager.GetString("QuarorioCP05Connector_DeactivationMessage", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_AuthenticationType_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_AuthenticationType_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_AuthenticationType_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_AuthenticationType_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_LoadBalancingSettings_CategoryName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_LoadBalancingSettings_CategoryName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_NetworkSettings_CategoryName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_NetworkSettings_CategoryName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityDomain_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityDomain_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityDomain_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityDomain_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityLogin_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityLogin_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityLogin_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityLogin_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityPassword_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityPassword_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SecurityPassword_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SecurityPassword_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ServerName_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ServerName_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ServerName_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ServerName_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ServerPort_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ServerPort_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_ServerPort_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_ServerPort_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SystemLogFile_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SystemLogFile_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SystemLogFile_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SystemLogFile_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_SystemLogSettings_CategoryName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_SystemLogSettings_CategoryName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_UseAuthentication_DisplayDescription {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_UseAuthentication_DisplayDescription", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorConfig_UseAuthentication_DisplayName {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorConfig_UseAuthentication_DisplayName", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorDisplayDialog_ErrorLog {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorDisplayDialog_ErrorLog", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorDisplayDialog_SystemLog {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorDisplayDialog_SystemLog", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDisplay {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDispl" +
                        "ay", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_LogFileParsingError {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_LogFileParsingError" +
                        "", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_DeleteErrorCaption {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_DeleteErrorCaption", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_Question {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_Question", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_QuestionCaption {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_QuestionCaption", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_DialogErrorText {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_DialogErrorText", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_DialogText {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogDisplayDialog_DialogText", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05ConnectorLogger_JobNameColumn {
            get {
                return ResourceManager.GetString("QuarorioCP05ConnectorLogger_JobNameColumn", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05Constants_AuthenticationType_UseAlternativeCredentials {
            get {
                return ResourceManager.GetString("QuarorioCP05Constants_AuthenticationType_UseAlternativeCredentials", _resourceCulture);
            }
        }
        
        public static string QuarorioCP05Constants_AuthenticationType_UseSystemCredentials {
            get {
                return ResourceManager.GetString("QuarorioCP05Constants_AuthenticationType_UseSystemCredentials", _resourceCulture);
            }
        }
        
        public static string QuarorioErrorLogDataGridView_CreateDateColumn {
            get {
                return ResourceManager.GetString("QuarorioErrorLogDataGridView_CreateDateColumn", _resourceCulture);
            }
        }
        
        public static string QuarorioErrorLogDataGridView_JobNameColumn {
            get {
                return ResourceManager.GetString("QuarorioErrorLogDataGridView_JobNameColumn", _resourceCulture);
            }
        }
        
        public static string QuarorioErrorLogDataGridView_LogTypeColumn {
            get {
                return ResourceManager.GetString("QuarorioErrorLogDataGridView_LogTypeColumn", _resourceCulture);
            }
        }
        
        public static string QuarorioErrorLogDataGridView_MessageColumn {
            get {
                return ResourceManager.GetString("QuarorioErrorLogDataGridView_MessageColumn", _resourceCulture);
            }
        }
        
        public static string Gradation {
            get {
                return ResourceManager.GetString("Gradation", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfo {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfo", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoConnectorJobName {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoConnectorJobName", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoCreationDate {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoCreationDate", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorConnectorName {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorConnectorName", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorPCName {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorPCName", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImages {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImages", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImage {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImage", _resourceCulture);
            }
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoTemplateName {
            get {
                return ResourceManager.GetString("GUIElements_JobDetailsBaseInfo_ConnectInfoTemplateName", _resourceCulture);
            }
        }
        
        public static string IsCP05ConnectActive {
            get {
                return ResourceManager.GetString("IsCP05ConnectActive", _resourceCulture);
            }
        }
        
        public static string IsCP05ConnectActiveDescription {
            get {
                return ResourceManager.GetString("IsCP05ConnectActiveDescription", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceled {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceled", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXml {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXml", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorName {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorName", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_DotProofValidationFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_DotProofValidationFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFrames {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFrames", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImages {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImages", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFails {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFails", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateMultiImageFrames {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_CreateMultiImageFrames", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandard {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandard", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDB {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDB", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuported {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuported", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSaving {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSaving", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSaving {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSaving", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobDownloader_ColorSubstitutionInvalidSpotSetOverride {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobDownloader_ColorSubstitutionInvalidSpotSetOverride", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_CreationFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_CreationFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverride {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverride", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_DotProofLicenseNotFound {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_DotProofLicenseNotFound", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFound {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFound", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFoundOneProcessor {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFoundOneProcessor", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissing {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissing", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_SpotColorMatchNotFound {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorJobTransfer_SpotColorMatchNotFound", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExist {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExist", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLong {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLong", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCp05ConnectorProofExJob_GeneralError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCp05ConnectorProofExJob_GeneralError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorProofExJob_UpdateInfoMessage_MultipleColorProofJobsForImages {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorProofExJob_UpdateInfoMessage_MultipleColorProofJobsForImages", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorResource_UploadCanceled {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorResource_UploadCanceled", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_CouldNotCreateOrOpenSystemLogFile {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_CouldNotCreateOrOpenSystemLogFile", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_CP05NotStarted {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_CP05NotStarted", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_ErrorInUpdatesCollectorEventHandling {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_ErrorInUpdatesCollectorEventHandling", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfo {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfo", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHash {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHash", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_GeneralError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_GeneralError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_JobKeepAliveFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_JobKeepAliveFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnect {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnect", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletion {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletion", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMedia {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMedia", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinter {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinter", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColor {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColor", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandard {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandard", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletion {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletion", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletion {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletion", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletion {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletion", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockError {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockError", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_AlreadyConnected {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_AlreadyCo" +
                        "nnected", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_LicenseExpired {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_LicenseExp" +
                        "ired", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_NotConnected {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_NotConnec" +
                        "ted", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_RegistrationFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Registrat" +
                        "ionFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_SecurityConfiguration {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Security" +
                        "Configuration", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_ServiceDown {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_ServiceDow" +
                        "n", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Unknown {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Unknown", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJob {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJob", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkEx {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkEx", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailed {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailed", _resourceCulture);
            }
        }
        
        public static string Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCali {
            get {
                return ResourceManager.GetString("Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCali", _resourceCulture);
            }
        }
        
        public static string Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreation {
            get {
                return ResourceManager.GetString("Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreation", _resourceCulture);
            }
        }
        
        public static string Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassed {
            get {
                return ResourceManager.GetString("Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassed", _resourceCulture);
            }
        }
        
        public static string Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreation {
            get {
                return ResourceManager.GetString("Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreation", _resourceCulture);
            }
        }
        
        public static string Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreation {
            get {
                return ResourceManager.GetString("Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreation", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05 {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05Connector_ReportingJobsFailed {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05Connector_ReportingJobsFailed", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessful {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessful", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChanged {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChanged", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloaded {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloaded", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploaded {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploaded", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloading {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloading", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloaded {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloaded", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaported {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaported", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFound {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFound", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploaded {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploaded", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceUploading {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_ResourceUploading", _resourceCulture);
            }
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessful {
            get {
                return ResourceManager.GetString("Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessful", _resourceCulture);
            }
        }
        
        public static string Log_ServiceStateChanged {
            get {
                return ResourceManager.GetString("Log_ServiceStateChanged", _resourceCulture);
            }
        }
        
        public static string Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarning {
            get {
                return ResourceManager.GetString("Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarning", _resourceCulture);
            }
        }
        
        public static string Main_System_ConnectorTab {
            get {
                return ResourceManager.GetString("Main_System_ConnectorTab", _resourceCulture);
            }
        }
        
        public static string Media {
            get {
                return ResourceManager.GetString("Media", _resourceCulture);
            }
        }
        
        public static string MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflow {
            get {
                return ResourceManager.GetString("MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflow", _resourceCulture);
            }
        }
        
        public static string MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowCustomProfiles {
            get {
                return ResourceManager.GetString("MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowCustomProfiles", _resourceCulture);
            }
        }
        
        public static string MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessing {
            get {
                return ResourceManager.GetString("MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessing", _resourceCulture);
            }
        }
        
        public static string Nesting_Upload_Workflow {
            get {
                return ResourceManager.GetString("Nesting_Upload_Workflow", _resourceCulture);
            }
        }
        
        public static string Nesting_Upload_Workflow_Title {
            get {
                return ResourceManager.GetString("Nesting_Upload_Workflow_Title", _resourceCulture);
            }
        }
        
        public static string PageNo {
            get {
                return ResourceManager.GetString("PageNo", _resourceCulture);
            }
        }
        
        public static string PendingDisconnect {
            get {
                return ResourceManager.GetString("PendingDisconnect", _resourceCulture);
            }
        }
        
        public static string PrinterType {
            get {
                return ResourceManager.GetString("PrinterType", _resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", _resourceCulture);
            }
        }
        
        public static string ProgressBarUploadDownloadUploadText {
            get {
                return ResourceManager.GetString("ProgressBarUploadDownloadUploadText", _resourceCulture);
            }
        }
        
        public static string ProofStandard {
            get {
                return ResourceManager.GetString("ProofStandard", _resourceCulture);
            }
        }
        
        public static string ReportingJobsToConnectServer {
            get {
                return ResourceManager.GetString("ReportingJobsToConnectServer", _resourceCulture);
            }
        }
        
        public static string SpotColor {
            get {
                return ResourceManager.GetString("SpotColor", _resourceCulture);
            }
        }
        
        public static string SpotColorDatabase {
            get {
                return ResourceManager.GetString("SpotColorDatabase", _resourceCulture);
            }
        }
        
        public static string StandardDetail {
            get {
                return ResourceManager.GetString("StandardDetail", _resourceCulture);
            }
        }
        
        public static string StateError {
            get {
                return ResourceManager.GetString("StateError", _resourceCulture);
            }
        }
        
        public static string StateInitial {
            get {
                return ResourceManager.GetString("StateInitial", _resourceCulture);
            }
        }
        
        public static string StatePendingStart {
            get {
                return ResourceManager.GetString("StatePendingStart", _resourceCulture);
            }
        }
        
        public static string StatePendingStop {
            get {
                return ResourceManager.GetString("StatePendingStop", _resourceCulture);
            }
        }
        
        public static string StateStarted {
            get {
                return ResourceManager.GetString("StateStarted", _resourceCulture);
            }
        }
        
        public static string StateStoped {
            get {
                return ResourceManager.GetString("StateStoped", _resourceCulture);
            }
        }
        
        public static string Strip {
            get {
                return ResourceManager.GetString("Strip", _resourceCulture);
            }
        }
        
        public static string Strip_Upload_OneBitStrip_Workflow {
            get {
                return ResourceManager.GetString("Strip_Upload_OneBitStrip_Workflow", _resourceCulture);
            }
        }
        
        public static string Strip_Upload_OneBitStripMessageTitle {
            get {
                return ResourceManager.GetString("Strip_Upload_OneBitStripMessageTitle", _resourceCulture);
            }
        }
        
        public static string SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessage {
            get {
                return ResourceManager.GetString("SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessage", _resourceCulture);
            }
        }
        
        public static string SystemConnector_ValidateProperties_NumberOfJobsIsNotPositive_ErrorMessage {
            get {
                return ResourceManager.GetString("SystemConnector_ValidateProperties_NumberOfJobsIsNotPositive_ErrorMessage", _resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", _resourceCulture);
            }
        }
        
        public static string TryingToConnect {
            get {
                return ResourceManager.GetString("TryingToConnect", _resourceCulture);
            }
        }
        
        public static string UploadWorkflow {
            get {
                return ResourceManager.GetString("UploadWorkflow", _resourceCulture);
            }
        }
        
        public static string Workflow {
            get {
                return ResourceManager.GetString("Workflow", _resourceCulture);
            }
        }
        
        public static string AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServerFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServer, arg0, arg1);
        }
        
        public static string AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobsFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobs, arg0);
        }
        
        public static string Bundle_MultipagePageNumberFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Bundle_MultipagePageNumber, arg0, arg1);
        }
        
        public static string Connect_ResourceNameExists_QuestionFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_ResourceNameExists_Question, arg0, arg1, arg2);
        }
        
        public static string Connect_ResourceNameLabelTextFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_ResourceNameLabelText, arg0);
        }
        
        public static string Connect_StartFailedFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_StartFailed, arg0, arg1);
        }
        
        public static string Connect_StopFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_StopFailed, arg0);
        }
        
        public static string Connect_UploadControlTextFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_UploadControlText, arg0, arg1);
        }
        
        public static string Connect_UploadDownloadValidation_NameEmptyTextFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Connect_UploadDownloadValidation_NameEmptyText, arg0);
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPartFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPart, arg0, arg1);
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitleFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitle, arg0);
        }
        
        public static string QUARORIOConnectorUIQuarorioConnectManagerOpen_StartErrorFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QUARORIOConnectorUIQuarorioConnectManagerOpen_StartError, arg0, arg1);
        }
        
        public static string QuarorioCP05Connector_ActivationMessageFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QuarorioCP05Connector_ActivationMessage, arg0, arg1);
        }
        
        public static string QuarorioCP05Connector_ActivationMessageTitleFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QuarorioCP05Connector_ActivationMessageTitle, arg0);
        }
        
        public static string QuarorioCP05Connector_DeactivationMessageFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QuarorioCP05Connector_DeactivationMessage, arg0, arg1);
        }
        
        public static string QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDisplayFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDisplay, arg0);
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImagesFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImages, arg0, arg1);
        }
        
        public static string GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImageFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImage, arg0);
        }
        
        public static string IsCP05ConnectActiveFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, IsCP05ConnectActive, arg0);
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceledFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceled, arg0);
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailed, arg0);
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXmlFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXml, arg0);
        }
        
        public static string Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailed, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorNameFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorName, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailed, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFramesFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFrames, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImagesFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImages, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailedFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailed, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailed, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFailsFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFails, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandardFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandard, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDBFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDB, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuportedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuported, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSavingFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSaving, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSaving, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverrideFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverride, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailed, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissingFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissing, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExistFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExist, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLongFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLong, arg0);
        }
        
        public static string Log_Err_QuarorioCp05ConnectorProofExJob_GeneralErrorFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCp05ConnectorProofExJob_GeneralError, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailedFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailed, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorResource_UploadCanceledFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorResource_UploadCanceled, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_CP05NotStartedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_CP05NotStarted, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfoFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfo, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHashFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHash, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_GeneralErrorFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_GeneralError, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnectFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnect, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletionFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletion, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMediaFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMedia, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinterFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinter, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColorFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColor, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandardFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandard, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletionFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletion, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletionFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletion, arg0, arg1);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletionFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletion, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockErrorFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockError, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnectedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJobFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJob, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkExFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkEx, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailed, arg0);
        }
        
        public static string Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCaliFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCali, arg0);
        }
        
        public static string Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreation, arg0);
        }
        
        public static string Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassed, arg0);
        }
        
        public static string Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreationFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreation, arg0);
        }
        
        public static string Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreationFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreation, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05Format(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05Connector_ReportingJobsFailedFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05Connector_ReportingJobsFailed, arg0, arg1);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessfulFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessful, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChangedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChanged, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloadedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloaded, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploadedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploaded, arg0);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloadingFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloading, arg0, arg1);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloadedFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloaded, arg0, arg1, arg2);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaportedFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaported, arg0, arg1, arg2);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFoundFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFound, arg0, arg1, arg2);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploadedFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploaded, arg0, arg1, arg2);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_ResourceUploadingFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_ResourceUploading, arg0, arg1);
        }
        
        public static string Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessfulFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessful, arg0);
        }
        
        public static string Log_ServiceStateChangedFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_ServiceStateChanged, arg0);
        }
        
        public static string Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarningFormat(object arg0, object arg1, object arg2) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarning, arg0, arg1, arg2);
        }
        
        public static string MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflowFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflow, arg0, arg1);
        }
        
        public static string MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessingFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessing, arg0);
        }
        
        public static string PageNoFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, PageNo, arg0);
        }
        
        public static string Strip_Upload_OneBitStrip_WorkflowFormat(object arg0, object arg1) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, Strip_Upload_OneBitStrip_Workflow, arg0, arg1);
        }
        
        public static string SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessageFormat(object arg0) {
            return string.Format((global::System.IFormatProvider)_resourceCulture, SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessage, arg0);
        }
        
        /// <summary>
        ///  Provides a list containing the names of string resources available at runtime. With the help of this list you are able to interrogate these resources at runtime.
        /// </summary>
        public class ResourceNames {
            
            public const string AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServer = "AppForm_ChangeSatusBarConnectServerState_StateOfQuarorioConnectServer";
            
            public const string AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobs = "AppForm_ChangeSatusBarNumberOfJobs_NumberOfConnectorJobs";
            
            public const string Bundle_MultipagePageNumber = "Bundle_MultipagePageNumber";
            
            public const string Calibration = "Calibration";
            
            public const string CanNotBeUploaded = "CanNotBeUploaded";
            
            public const string Connect_ButtonUploadDownloadUploadText = "Connect_ButtonUploadDownloadUploadText";
            
            public const string Connect_Connected = "Connect_Connected";
            
            public const string Connect_Disconnected = "Connect_Disconnected";
            
            public const string Connect_Paused = "Connect_Paused";
            
            public const string Connect_PendingDisconnect = "Connect_PendingDisconnect";
            
            public const string Connect_ResourceNameExists = "Connect_ResourceNameExists";
            
            public const string Connect_ResourceNameExists_Question = "Connect_ResourceNameExists_Question";
            
            public const string Connect_ResourceNameLabelText = "Connect_ResourceNameLabelText";
            
            public const string Connect_StartFailed = "Connect_StartFailed";
            
            public const string Connect_StopFailed = "Connect_StopFailed";
            
            public const string WebPortal_JobSync = "WebPortal_JobSync";
            
            public const string WebPortal_NoJobSync = "WebPortal_NoJobSync";
            
            public const string WebPortalMsg = "WebPortalMsg";
            
            public const string Connect_Template = "Connect_Template";
            
            public const string Connect_UploadControlText = "Connect_UploadControlText";
            
            public const string Connect_UploadDownloadValidation_NameEmptyText = "Connect_UploadDownloadValidation_NameEmptyText";
            
            public const string Connected = "Connected";
            
            public const string Custom = "Custom";
            
            public const string DefaultConnectManagerDescriptionValue = "DefaultConnectManagerDescriptionValue";
            
            public const string Disconnected = "Disconnected";
            
            public const string Gammut = "Gammut";
            
            public const string QuarorioBaseCP05ConnectorResource_DownloadedSuffix = "QuarorioBaseCP05ConnectorResource_DownloadedSuffix";
            
            public const string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPart = "QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorDescription_FirstPart";
            
            public const string QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitle = "QUARORIOConnectorUIQuarorioConnectManagerOpen_OpenErrorTitle";
            
            public const string QUARORIOConnectorUIQuarorioConnectManagerOpen_StartError = "QUARORIOConnectorUIQuarorioConnectManagerOpen_StartError";
            
            public const string QuarorioCP05Connector_ActivationMessage = "QuarorioCP05Connector_ActivationMessage";
            
            public const string QuarorioCP05Connector_ActivationMessageTitle = "QuarorioCP05Connector_ActivationMessageTitle";
            
            public const string QuarorioCP05Connector_DeactivationMessage = "QuarorioCP05Connector_DeactivationMessage";
            
            public const string QuarorioCP05ConnectorConfig_AuthenticationType_DisplayDescription = "QuarorioCP05ConnectorConfig_AuthenticationType_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_AuthenticationType_DisplayName = "QuarorioCP05ConnectorConfig_AuthenticationType_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayDescription = "QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayName = "QuarorioCP05ConnectorConfig_ConnectorDescription_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayDescription = "QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayName = "QuarorioCP05ConnectorConfig_DisconnectAfter_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_LoadBalancingSettings_CategoryName = "QuarorioCP05ConnectorConfig_LoadBalancingSettings_CategoryName";
            
            public const string QuarorioCP05ConnectorConfig_NetworkSettings_CategoryName = "QuarorioCP05ConnectorConfig_NetworkSettings_CategoryName";
            
            public const string QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayDescription = "QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayName = "QuarorioCP05ConnectorConfig_NumberOfJobs_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayDescription = "QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayName = "QuarorioCP05ConnectorConfig_SaveSystemLogFile_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SecurityDomain_DisplayDescription = "QuarorioCP05ConnectorConfig_SecurityDomain_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_SecurityDomain_DisplayName = "QuarorioCP05ConnectorConfig_SecurityDomain_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SecurityLogin_DisplayDescription = "QuarorioCP05ConnectorConfig_SecurityLogin_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_SecurityLogin_DisplayName = "QuarorioCP05ConnectorConfig_SecurityLogin_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SecurityPassword_DisplayDescription = "QuarorioCP05ConnectorConfig_SecurityPassword_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_SecurityPassword_DisplayName = "QuarorioCP05ConnectorConfig_SecurityPassword_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_ServerName_DisplayDescription = "QuarorioCP05ConnectorConfig_ServerName_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_ServerName_DisplayName = "QuarorioCP05ConnectorConfig_ServerName_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_ServerPort_DisplayDescription = "QuarorioCP05ConnectorConfig_ServerPort_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_ServerPort_DisplayName = "QuarorioCP05ConnectorConfig_ServerPort_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SystemLogFile_DisplayDescription = "QuarorioCP05ConnectorConfig_SystemLogFile_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_SystemLogFile_DisplayName = "QuarorioCP05ConnectorConfig_SystemLogFile_DisplayName";
            
            public const string QuarorioCP05ConnectorConfig_SystemLogSettings_CategoryName = "QuarorioCP05ConnectorConfig_SystemLogSettings_CategoryName";
            
            public const string QuarorioCP05ConnectorConfig_UseAuthentication_DisplayDescription = "QuarorioCP05ConnectorConfig_UseAuthentication_DisplayDescription";
            
            public const string QuarorioCP05ConnectorConfig_UseAuthentication_DisplayName = "QuarorioCP05ConnectorConfig_UseAuthentication_DisplayName";
            
            public const string QuarorioCP05ConnectorDisplayDialog_ErrorLog = "QuarorioCP05ConnectorDisplayDialog_ErrorLog";
            
            public const string QuarorioCP05ConnectorDisplayDialog_SystemLog = "QuarorioCP05ConnectorDisplayDialog_SystemLog";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDisplay = "QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_InErrorMessageDisplay";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_LogFileParsingError = "QuarorioCP05ConnectorLogDisplayDialog_BackgroundWorker_DoWork_LoadData_LogFileParsingError";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_DeleteErrorCaption = "QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_DeleteErrorCaption";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_Question = "QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_Question";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_QuestionCaption = "QuarorioCP05ConnectorLogDisplayDialog_ButtonDeleteAllEntries_Click_QuestionCaption";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_DialogErrorText = "QuarorioCP05ConnectorLogDisplayDialog_DialogErrorText";
            
            public const string QuarorioCP05ConnectorLogDisplayDialog_DialogText = "QuarorioCP05ConnectorLogDisplayDialog_DialogText";
            
            public const string QuarorioCP05ConnectorLogger_JobNameColumn = "QuarorioCP05ConnectorLogger_JobNameColumn";
            
            public const string QuarorioCP05Constants_AuthenticationType_UseAlternativeCredentials = "QuarorioCP05Constants_AuthenticationType_UseAlternativeCredentials";
            
            public const string QuarorioCP05Constants_AuthenticationType_UseSystemCredentials = "QuarorioCP05Constants_AuthenticationType_UseSystemCredentials";
            
            public const string QuarorioErrorLogDataGridView_CreateDateColumn = "QuarorioErrorLogDataGridView_CreateDateColumn";
            
            public const string QuarorioErrorLogDataGridView_JobNameColumn = "QuarorioErrorLogDataGridView_JobNameColumn";
            
            public const string QuarorioErrorLogDataGridView_LogTypeColumn = "QuarorioErrorLogDataGridView_LogTypeColumn";
            
            public const string QuarorioErrorLogDataGridView_MessageColumn = "QuarorioErrorLogDataGridView_MessageColumn";
            
            public const string Gradation = "Gradation";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfo = "GUIElements_JobDetailsBaseInfo_ConnectInfo";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoConnectorJobName = "GUIElements_JobDetailsBaseInfo_ConnectInfoConnectorJobName";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoCreationDate = "GUIElements_JobDetailsBaseInfo_ConnectInfoCreationDate";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorConnectorName = "GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorConnectorName";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorPCName = "GUIElements_JobDetailsBaseInfo_ConnectInfoCreatorPCName";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImages = "GUIElements_JobDetailsBaseInfo_ConnectInfoNumberOfConnectImages";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImage = "GUIElements_JobDetailsBaseInfo_ConnectInfoOneConnectImage";
            
            public const string GUIElements_JobDetailsBaseInfo_ConnectInfoTemplateName = "GUIElements_JobDetailsBaseInfo_ConnectInfoTemplateName";
            
            public const string IsCP05ConnectActive = "IsCP05ConnectActive";
            
            public const string IsCP05ConnectActiveDescription = "IsCP05ConnectActiveDescription";
            
            public const string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceled = "Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadCanceled";
            
            public const string Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailed = "Log_Err_QuarorioBaseCP05ConnectorTransfer_DownloadFailed";
            
            public const string Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXml = "Log_Err_QuarorioBaseCP05ConnectorTransfer_FileUploadDownload_InvalidXml";
            
            public const string Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailed = "Log_Err_QuarorioBaseCP05ConnectorTransfer_UploadFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorName = "Log_Err_QuarorioCP05ConnectorFramesCreator_ColorSubstitutionInvalidProcessColorName";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_DotProofValidationFailed = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_DotProofValidationFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailed = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_FindColorInDbFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFrames = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoFrames";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImages = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_NoImages";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailed = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_SpotColorValidationFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailed = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_UpdateSpotColorFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFails = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateFrames_ValidationOfOverridenStripFails";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_CreateMultiImageFrames = "Log_Err_QuarorioCP05ConnectorFramesCreator_CreateMultiImageFrames";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandard = "Log_Err_QuarorioCP05ConnectorFramesCreator_GetColorProcessStandard_NoStandard";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsError = "Log_Err_QuarorioCP05ConnectorFramesCreator_GetStrips_GettingStripsError";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDB = "Log_Err_QuarorioCP05ConnectorFramesCreator_GetWorkflowConstraints_NoTemplateInDB";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuported = "Log_Err_QuarorioCP05ConnectorFramesCreator_OneBitfilesNotSuported";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingError = "Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FrameSavingError";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSaving = "Log_Err_QuarorioCP05ConnectorFramesCreator_SaveFrames_FramesSaving";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSaving = "Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSaving";
            
            public const string Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingError = "Log_Err_QuarorioCP05ConnectorFramesCreator_SaveTemplate_TemplateSavingError";
            
            public const string Log_Err_QuarorioCP05ConnectorJobDownloader_ColorSubstitutionInvalidSpotSetOverride = "Log_Err_QuarorioCP05ConnectorJobDownloader_ColorSubstitutionInvalidSpotSetOverride";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_CreationFailed = "Log_Err_QuarorioCP05ConnectorJobTransfer_CreationFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverride = "Log_Err_QuarorioCP05ConnectorJobTransfer_CustomizeTemplate_TemplateOverride";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_DotProofLicenseNotFound = "Log_Err_QuarorioCP05ConnectorJobTransfer_DotProofLicenseNotFound";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFound = "Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFound";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFoundOneProcessor = "Log_Err_QuarorioCP05ConnectorJobTransfer_MatchNotFoundOneProcessor";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailed = "Log_Err_QuarorioCP05ConnectorJobTransfer_OverrideLabelComment_LabelCommentOverrideFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissing = "Log_Err_QuarorioCP05ConnectorJobTransfer_ReferencedResourceIsMissing";
            
            public const string Log_Err_QuarorioCP05ConnectorJobTransfer_SpotColorMatchNotFound = "Log_Err_QuarorioCP05ConnectorJobTransfer_SpotColorMatchNotFound";
            
            public const string Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteError = "Log_Err_QuarorioCP05ConnectorLogger_DeleteAllData_DeleteError";
            
            public const string Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteError = "Log_Err_QuarorioCP05ConnectorLogger_DeleteErrorData_DeleteError";
            
            public const string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadError = "Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_FileReadError";
            
            public const string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExist = "Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileDoesNotExist";
            
            public const string Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLong = "Log_Err_QuarorioCP05ConnectorLogManager_ExtractData_LogFileToLong";
            
            public const string Log_Err_QuarorioCp05ConnectorProofExJob_GeneralError = "Log_Err_QuarorioCp05ConnectorProofExJob_GeneralError";
            
            public const string Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailed = "Log_Err_QuarorioCp05ConnectorProofExJob_JobValidationFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorProofExJob_UpdateInfoMessage_MultipleColorProofJobsForImages = "Log_Err_QuarorioCP05ConnectorProofExJob_UpdateInfoMessage_MultipleColorProofJobsForImages";
            
            public const string Log_Err_QuarorioCP05ConnectorResource_UploadCanceled = "Log_Err_QuarorioCP05ConnectorResource_UploadCanceled";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_CouldNotCreateOrOpenSystemLogFile = "Log_Err_QuarorioCP05ConnectorServer_CouldNotCreateOrOpenSystemLogFile";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_CP05NotStarted = "Log_Err_QuarorioCP05ConnectorServer_CP05NotStarted";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_ErrorInUpdatesCollectorEventHandling = "Log_Err_QuarorioCP05ConnectorServer_ErrorInUpdatesCollectorEventHandling";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfo = "Log_Err_QuarorioCP05ConnectorServer_ErrorReadingProfileInfo";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHash = "Log_Err_QuarorioCP05ConnectorServer_FailedToCalculateHash";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_GeneralError = "Log_Err_QuarorioCP05ConnectorServer_GeneralError";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_JobKeepAliveFailed = "Log_Err_QuarorioCP05ConnectorServer_JobKeepAliveFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnect = "Log_Err_QuarorioCP05ConnectorServer_network_FailedToReconnect";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletion = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportMediaDeletion";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMedia = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewMedia";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinter = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewPrinter";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColor = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewSpotColor";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandard = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportNewStandard";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletion = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportPrinterDeletion";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletion = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportSpotColorDeletion";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletion = "Log_Err_QuarorioCP05ConnectorServer_Network_FailedToReportStandardDeletion";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockError = "Log_Err_QuarorioCP05ConnectorServer_network_JobSubmitted_NetworkJobSubmitionLockError";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_AlreadyConnected = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_AlreadyConnected";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_LicenseExpired = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_LicenseExpired";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_NotConnected = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_NotConnected";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_RegistrationFailed = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_RegistrationFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_SecurityConfiguration = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_SecurityConfiguration";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_ServiceDown = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_ServiceDown";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Unknown = "Log_Err_QuarorioCP05ConnectorServer_network_SignalDisconnected_NetworkDisconnected_Unknown";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJob = "Log_Err_QuarorioCP05ConnectorServer_NotACP05ConnectoServerJob";
            
            public const string Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkEx = "Log_Err_QuarorioCP05ConnectorServer_Start_NettworkConnectionFailureNetworkEx";
            
            public const string Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailed = "Log_Err_QuarorioCP05ConnectorServerResourceProvider_FileResourceDownloadFailed";
            
            public const string Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCali = "Log_Err_QuarorioCP05ConnectorTemplateTransfer_WorkflowUseCustomCali";
            
            public const string Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreation = "Log_Info_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreation";
            
            public const string Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassed = "Log_Info_QuarorioCP05ConnectorJobProofEx_ValidateJob_CP05JobValidationNotPassed";
            
            public const string Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreation = "Log_Info_QuarorioCP05ConnectorProofExJob_CreateTemplate_TemplateCreation";
            
            public const string Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreation = "Log_Info_QuarorioCP05ConnectorProofExJob_Proces_ColorProofFramesCreation";
            
            public const string Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05 = "Log_Prog_QuarorioCP05Connector_JobRestartedFromCP05";
            
            public const string Log_Prog_QuarorioCP05Connector_ReportingJobsFailed = "Log_Prog_QuarorioCP05Connector_ReportingJobsFailed";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessful = "Log_Prog_QuarorioCP05ConnectorResource_DownloadCompletedSuccessful";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChanged = "Log_Prog_QuarorioCP05ConnectorResource_Logging_ProgressChanged";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloaded = "Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceDownloaded";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploaded = "Log_Prog_QuarorioCP05ConnectorResource_Logging_ResourceUploaded";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloading = "Log_Prog_QuarorioCP05ConnectorResource_ResourceDownloading";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloaded = "Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceDownloaded";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaported = "Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceReaported";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFound = "Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceSpotDbNotFound";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploaded = "Log_Prog_QuarorioCP05ConnectorResource_ResourceReferenceUploaded";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_ResourceUploading = "Log_Prog_QuarorioCP05ConnectorResource_ResourceUploading";
            
            public const string Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessful = "Log_Prog_QuarorioCP05ConnectorResource_UploadCompletedSuccessful";
            
            public const string Log_ServiceStateChanged = "Log_ServiceStateChanged";
            
            public const string Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarning = "Log_Wng_QuarorioCP05ConnectorFramesCreator_CreateFrames_FramesCreationWarning";
            
            public const string Main_System_ConnectorTab = "Main_System_ConnectorTab";
            
            public const string Media = "Media";
            
            public const string MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflow = "MsgBox_QuarorioCP05ConnectorTemplateTransfer_OneBitColorDepthWorkflow";
            
            public const string MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowCustomProfiles = "MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowCustomProfiles";
            
            public const string MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessing = "MsgBox_QuarorioCP05ConnectorTemplateTransfer_WorkflowPDFXProcessing";
            
            public const string Nesting_Upload_Workflow = "Nesting_Upload_Workflow";
            
            public const string Nesting_Upload_Workflow_Title = "Nesting_Upload_Workflow_Title";
            
            public const string PageNo = "PageNo";
            
            public const string PendingDisconnect = "PendingDisconnect";
            
            public const string PrinterType = "PrinterType";
            
            public const string Profile = "Profile";
            
            public const string ProgressBarUploadDownloadUploadText = "ProgressBarUploadDownloadUploadText";
            
            public const string ProofStandard = "ProofStandard";
            
            public const string ReportingJobsToConnectServer = "ReportingJobsToConnectServer";
            
            public const string SpotColor = "SpotColor";
            
            public const string SpotColorDatabase = "SpotColorDatabase";
            
            public const string StandardDetail = "StandardDetail";
            
            public const string StateError = "StateError";
            
            public const string StateInitial = "StateInitial";
            
            public const string StatePendingStart = "StatePendingStart";
            
            public const string StatePendingStop = "StatePendingStop";
            
            public const string StateStarted = "StateStarted";
            
            public const string StateStoped = "StateStoped";
            
            public const string Strip = "Strip";
            
            public const string Strip_Upload_OneBitStrip_Workflow = "Strip_Upload_OneBitStrip_Workflow";
            
            public const string Strip_Upload_OneBitStripMessageTitle = "Strip_Upload_OneBitStripMessageTitle";
            
            public const string SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessage = "SystemConnector_ValidateProperties_ErrorCreatingLogFile_ErrorMessage";
            
            public const string SystemConnector_ValidateProperties_NumberOfJobsIsNotPositive_ErrorMessage = "SystemConnector_ValidateProperties_NumberOfJobsIsNotPositive_ErrorMessage";
            
            public const string Template = "Template";
            
            public const string TryingToConnect = "TryingToConnect";
            
            public const string UploadWorkflow = "UploadWorkflow";
            
            public const string Workflow = "Workflow";
            
            public ResourceNames() {
            }
        }
    }
}
