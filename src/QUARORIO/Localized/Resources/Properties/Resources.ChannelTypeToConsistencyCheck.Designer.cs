namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {

        public static string ChannelType_cyan {
            get {
                return ResourceManager.GetString("ChannelType_cyan", _resourceCulture);
            }
        }

        public static string ChannelType_green {
            get {
                return ResourceManager.GetString("ChannelType_green", _resourceCulture);
            }
        }

        public static string ChannelType_magenta {
            get {
                return ResourceManager.GetString("ChannelType_magenta", _resourceCulture);
            }
        }

        public static string ChannelType_red {
            get {
                return ResourceManager.GetString("ChannelType_red", _resourceCulture);
            }
        }

        public static string ChannelType_yellow {
            get {
                return ResourceManager.GetString("ChannelType_yellow", _resourceCulture);
            }
        }

        public static string Check_Update_Error_Text {
            get {
                return ResourceManager.GetString("Check_Update_Error_Text", _resourceCulture);
            }
        }

        public static string CheckAndClean {
            get {
                return ResourceManager.GetString("CheckAndClean", _resourceCulture);
            }
        }

        public static string CheckAndCleanFrequencyInJobs {
            get {
                return ResourceManager.GetString("CheckAndCleanFrequencyInJobs", _resourceCulture);
            }
        }

        public static string CheckCalibration {
            get {
                return ResourceManager.GetString("CheckCalibration", _resourceCulture);
            }
        }

        public static string CheckPrinterHardwareAndMedia {
            get {
                return ResourceManager.GetString("CheckPrinterHardwareAndMedia", _resourceCulture);
            }
        }

        public static string Checksum {
            get {
                return ResourceManager.GetString("Checksum", _resourceCulture);
            }
        }

        public static string ChooseAlternativeFile {
            get {
                return ResourceManager.GetString("ChooseAlternativeFile", _resourceCulture);
            }
        }

        public static string ChooseColorFromMulticolorDialog_Caption {
            get {
                return ResourceManager.GetString("ChooseColorFromMulticolorDialog_Caption", _resourceCulture);
            }
        }

        public static string ChooseColorFromMulticolorDialog_CaptionError {
            get {
                return ResourceManager.GetString("ChooseColorFromMulticolorDialog_CaptionError", _resourceCulture);
            }
        }

        public static string ChooseColorFromMulticolorDialog_CaptionLoading {
            get {
                return ResourceManager.GetString("ChooseColorFromMulticolorDialog_CaptionLoading", _resourceCulture);
            }
        }

        public static string CleanHeadFrequencyInJobs {
            get {
                return ResourceManager.GetString("CleanHeadFrequencyInJobs", _resourceCulture);
            }
        }

        public static string CleanHeads {
            get {
                return ResourceManager.GetString("CleanHeads", _resourceCulture);
            }
        }

        public static string CleanHeadsMedium {
            get {
                return ResourceManager.GetString("CleanHeadsMedium", _resourceCulture);
            }
        }

        public static string CleanHeadsNormal {
            get {
                return ResourceManager.GetString("CleanHeadsNormal", _resourceCulture);
            }
        }

        public static string CleanHeadsStrong {
            get {
                return ResourceManager.GetString("CleanHeadsStrong", _resourceCulture);
            }
        }

        public static string CleanupBackup {
            get {
                return ResourceManager.GetString("CleanupBackup", _resourceCulture);
            }
        }

        public static string CleanupParamsValidator {
            get {
                return ResourceManager.GetString("CleanupParamsValidator", _resourceCulture);
            }
        }

        public static string CleanupParamsValidatorNullArgs {
            get {
                return ResourceManager.GetString("CleanupParamsValidatorNullArgs", _resourceCulture);
            }
        }

        public static string CleanupTimeout {
            get {
                return ResourceManager.GetString("CleanupTimeout", _resourceCulture);
            }
        }

        public static string CleanupUnrecFiles {
            get {
                return ResourceManager.GetString("CleanupUnrecFiles", _resourceCulture);
            }
        }

        public static string Close {
            get {
                return ResourceManager.GetString("Close", _resourceCulture);
            }
        }

        public static string CloseInfoDialog {
            get {
                return ResourceManager.GetString("CloseInfoDialog", _resourceCulture);
            }
        }

        public static string ClsidManifestMismatch {
            get {
                return ResourceManager.GetString("ClsidManifestMismatch", _resourceCulture);
            }
        }

        public static string CMYK {
            get {
                return ResourceManager.GetString("CMYK", _resourceCulture);
            }
        }

        public static string CMYK_Overprint {
            get {
                return ResourceManager.GetString("CMYK_Overprint", _resourceCulture);
            }
        }

        public static string CMYK_ProofStandards {
            get {
                return ResourceManager.GetString("CMYK_ProofStandards", _resourceCulture);
            }
        }

        public static string CmykChannelsUsingSameAngle {
            get {
                return ResourceManager.GetString("CmykChannelsUsingSameAngle", _resourceCulture);
            }
        }

        public static string CmykPlusSpotColor {
            get {
                return ResourceManager.GetString("CmykPlusSpotColor", _resourceCulture);
            }
        }

        public static string CmykPlusSpotColors {
            get {
                return ResourceManager.GetString("CmykPlusSpotColors", _resourceCulture);
            }
        }

        public static string CoatingChannel {
            get {
                return ResourceManager.GetString("CoatingChannel", _resourceCulture);
            }
        }

        public static string Collection_Load_Error_Text {
            get {
                return ResourceManager.GetString("Collection_Load_Error_Text", _resourceCulture);
            }
        }

        public static string Collection_Save_Error_Text {
            get {
                return ResourceManager.GetString("Collection_Save_Error_Text", _resourceCulture);
            }
        }

        public static string ColMode_10c {
            get {
                return ResourceManager.GetString("ColMode_10c", _resourceCulture);
            }
        }

        public static string ColMode_4c {
            get {
                return ResourceManager.GetString("ColMode_4c", _resourceCulture);
            }
        }

        public static string ColMode_6c {
            get {
                return ResourceManager.GetString("ColMode_6c", _resourceCulture);
            }
        }

        public static string ColMode_6cD {
            get {
                return ResourceManager.GetString("ColMode_6cD", _resourceCulture);
            }
        }

        public static string ColMode_7c {
            get {
                return ResourceManager.GetString("ColMode_7c", _resourceCulture);
            }
        }

        public static string ColMode_8c {
            get {
                return ResourceManager.GetString("ColMode_8c", _resourceCulture);
            }
        }

        public static string ColonDelimiterFormat {
            get {
                return ResourceManager.GetString("ColonDelimiterFormat", _resourceCulture);
            }
        }

        public static string Color {
            get {
                return ResourceManager.GetString("Color", _resourceCulture);
            }
        }

        public static string ColorBox_ChooseColorFromOpenColor {
            get {
                return ResourceManager.GetString("ColorBox_ChooseColorFromOpenColor", _resourceCulture);
            }
        }

        public static string ColorBox_DefineCutChannel {
            get {
                return ResourceManager.GetString("ColorBox_DefineCutChannel", _resourceCulture);
            }
        }

        public static string ColorBox_FreeSpotColor {
            get {
                return ResourceManager.GetString("ColorBox_FreeSpotColor", _resourceCulture);
            }
        }

        public static string ColorBox_FromEskoInkBook {
            get {
                return ResourceManager.GetString("ColorBox_FromEskoInkBook", _resourceCulture);
            }
        }

        public static string ColorBox_SpotColorDialog {
            get {
                return ResourceManager.GetString("ColorBox_SpotColorDialog", _resourceCulture);
            }
        }

        public static string ColorBox_UseCxfData {
            get {
                return ResourceManager.GetString("ColorBox_UseCxfData", _resourceCulture);
            }
        }

        public static string ColorConversionFormat {
            get {
                return ResourceManager.GetString("ColorConversionFormat", _resourceCulture);
            }
        }

        public static string ColorDepthFilter {
            get {
                return ResourceManager.GetString("ColorDepthFilter", _resourceCulture);
            }
        }

        public static string ColorManagement {
            get {
                return ResourceManager.GetString("ColorManagement", _resourceCulture);
            }
        }

        public static string ColorManagementXmlFile {
            get {
                return ResourceManager.GetString("ColorManagementXmlFile", _resourceCulture);
            }
        }

        public static string ColorMange_CMYK {
            get {
                return ResourceManager.GetString("ColorMange_CMYK", _resourceCulture);
            }
        }

        public static string ColorMange_Gray {
            get {
                return ResourceManager.GetString("ColorMange_Gray", _resourceCulture);
            }
        }

        public static string ColorMange_MultiColor {
            get {
                return ResourceManager.GetString("ColorMange_MultiColor", _resourceCulture);
            }
        }

        public static string ColorMange_RGB {
            get {
                return ResourceManager.GetString("ColorMange_RGB", _resourceCulture);
            }
        }

        public static string ColorMode {
            get {
                return ResourceManager.GetString("ColorMode", _resourceCulture);
            }
        }

        public static string ColorMode_Desc {
            get {
                return ResourceManager.GetString("ColorMode_Desc", _resourceCulture);
            }
        }

        public static string ColorMode_Separator {
            get {
                return ResourceManager.GetString("ColorMode_Separator", _resourceCulture);
            }
        }

        public static string ColorProcessOpenColorStandardHasChanged {
            get {
                return ResourceManager.GetString("ColorProcessOpenColorStandardHasChanged", _resourceCulture);
            }
        }

        public static string ColorProcessUnsupportedOpenColorStandard {
            get {
                return ResourceManager.GetString("ColorProcessUnsupportedOpenColorStandard", _resourceCulture);
            }
        }

        public static string ColorProof_QuarorioNewCaliContainerDialog_ImportedCalibrationSet_DialogTitle {
            get {
                return ResourceManager.GetString("ColorProof_QuarorioNewCaliContainerDialog_ImportedCalibrationSet_DialogTitle", _resourceCulture);
            }
        }

        public static string ColorProof_QUARORIOStandardSettingsDialog_ImportedStandard_DialogTitle {
            get {
                return ResourceManager.GetString("ColorProof_QUARORIOStandardSettingsDialog_ImportedStandard_DialogTitle", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Caption_PrinterTypeRipSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Caption_PrinterTypeRipSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorCleanup_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorCleanup_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorImageStrips_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorImageStrips_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorJobPrioCopy_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorJobPrioCopy_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorJobStrips_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageErrorJobStrips_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageSuccess_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_MessageSuccess_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_buttonSetAsDefault_Click_PrinterTypeRipSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_buttonSetAsDefault_Click_PrinterTypeRipSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_JobLabels_buttonSetAsDefault_Click_Message_Caption {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_JobLabels_buttonSetAsDefault_Click_Message_Caption", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_JobLabels_buttonSetAsDefault_Click_MessageFailed_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_JobLabels_buttonSetAsDefault_Click_MessageFailed_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_MainSettingsControl_ColorManagementPage_SaveAsDefaultImagePrintOrder_Message_Caption {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_MainSettingsControl_ColorManagementPage_SaveAsDefaultImagePrintO" +
                        "rder_Message_Caption", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_MainSettingsControl_ColorManagementPage_SaveAsDefaultImagePrintOrder_MessageFailed_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_MainSettingsControl_ColorManagementPage_SaveAsDefaultImagePrintO" +
                        "rder_MessageFailed_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_MainSettingsControl_labelPage_SaveAsDefaultStartedOnLabelControl_Message_Caption {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_MainSettingsControl_labelPage_SaveAsDefaultStartedOnLabelControl" +
                        "_Message_Caption", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_MainSettingsControl_labelPage_SaveAsDefaultStartedOnLabelControl_MessageFailed_Text {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_MainSettingsControl_labelPage_SaveAsDefaultStartedOnLabelControl" +
                        "_MessageFailed_Text", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorPaperTintSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorPaperTintSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorScreensetSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorScreensetSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorSharpeningSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorSharpeningSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorSpotColorSetSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Caption_ErrorSpotColorSetSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorPaperTintSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorPaperTintSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorScreensetSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorScreensetSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorSharpeningSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorSharpeningSettings", _resourceCulture);
            }
        }

        public static string ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorSpotColorSetSettings {
            get {
                return ResourceManager.GetString("ColorProof_JobImageDlg_OnButtonSetAsDefault_Click_Message_ErrorSpotColorSetSettings", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExist {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExist", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSet {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSet", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_PrintLabel_LabelPrintingError {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_PrintLabel_LabelPrintingError", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_PrintReport_ReportPrintingError {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_PrintReport_ReportPrintingError", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_RulesReading_ErrorMessage {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_RulesReading_ErrorMessage", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError", _resourceCulture);
            }
        }

        public static string ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist {
            get {
                return ResourceManager.GetString("ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist", _resourceCulture);
            }
        }

        public static string ColorProof_SpotColorDialog_ImportedSpotColor_DialogTitle {
            get {
                return ResourceManager.GetString("ColorProof_SpotColorDialog_ImportedSpotColor_DialogTitle", _resourceCulture);
            }
        }

        public static string ColorProofCaliSetFilter {
            get {
                return ResourceManager.GetString("ColorProofCaliSetFilter", _resourceCulture);
            }
        }

        public static string ColorProofJobFileFilter {
            get {
                return ResourceManager.GetString("ColorProofJobFileFilter", _resourceCulture);
            }
        }

        public static string ColorProofMediaFilter {
            get {
                return ResourceManager.GetString("ColorProofMediaFilter", _resourceCulture);
            }
        }

        public static string ColorProofMustBeRestarted {
            get {
                return ResourceManager.GetString("ColorProofMustBeRestarted", _resourceCulture);
            }
        }

        public static string ColorSetFormat {
            get {
                return ResourceManager.GetString("ColorSetFormat", _resourceCulture);
            }
        }

        public static string ColorSpace {
            get {
                return ResourceManager.GetString("ColorSpace", _resourceCulture);
            }
        }

        public static string ColorSpace_Gray {
            get {
                return ResourceManager.GetString("ColorSpace_Gray", _resourceCulture);
            }
        }

        public static string ColorSpace2 {
            get {
                return ResourceManager.GetString("ColorSpace2", _resourceCulture);
            }
        }

        public static string ColorSpaceFilter {
            get {
                return ResourceManager.GetString("ColorSpaceFilter", _resourceCulture);
            }
        }

        public static string ColorValidator_CxFDataUsageValidation {
            get {
                return ResourceManager.GetString("ColorValidator_CxFDataUsageValidation", _resourceCulture);
            }
        }

        public static string CombineEqual {
            get {
                return ResourceManager.GetString("CombineEqual", _resourceCulture);
            }
        }

        public static string ComboBox_CaliContainer_CalibratedNameExt {
            get {
                return ResourceManager.GetString("ComboBox_CaliContainer_CalibratedNameExt", _resourceCulture);
            }
        }

        public static string CommaDelimiterFormat {
            get {
                return ResourceManager.GetString("CommaDelimiterFormat", _resourceCulture);
            }
        }

        public static string Common_ButtonText_Cancel {
            get {
                return ResourceManager.GetString("Common_ButtonText_Cancel", _resourceCulture);
            }
        }

        public static string NewStdUserNotificationLabel {
            get {
                return ResourceManager.GetString("NewStdUserNotificationLabel", _resourceCulture);
            }
        }

        public static string NewStdNotificationDlgHeader {
            get {
                return ResourceManager.GetString("NewStdNotificationDlgHeader", _resourceCulture);
            }
        }

        public static string NewStdNotificationActivateAndClose {
            get {
                return ResourceManager.GetString("NewStdNotificationActivateAndClose", _resourceCulture);
            }
        }

        public static string NewStdNotificationSelectAll {
            get {
                return ResourceManager.GetString("NewStdNotificationSelectAll", _resourceCulture);
            }
        }

        public static string NewStdNotificationDeselectAll {
            get {
                return ResourceManager.GetString("NewStdNotificationDeselectAll", _resourceCulture);
            }
        }

        public static string Common_Settings {
            get {
                return ResourceManager.GetString("Common_Settings", _resourceCulture);
            }
        }

        public static string CompleteValidation {
            get {
                return ResourceManager.GetString("CompleteValidation", _resourceCulture);
            }
        }

        public static string ConfigurationOf {
            get {
                return ResourceManager.GetString("ConfigurationOf", _resourceCulture);
            }
        }

        public static string ConfigurePrinter {
            get {
                return ResourceManager.GetString("ConfigurePrinter", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_AbortAndClose {
            get {
                return ResourceManager.GetString("ConsistencyCheck_AbortAndClose", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ButtonSaveLogFile {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ButtonSaveLogFile", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ButtonStart {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ButtonStart", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ButtonStop {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ButtonStop", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerGamutFileMissing {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerGamutFileMissing", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerGamutFileMissing_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerGamutFileMissing_Short", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerHasNoDetails {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerHasNoDetails", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerHasNoDetails_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerHasNoDetails_Short", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerNoBinding {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerNoBinding", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerNoGamutFileDefined {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerNoGamutFileDefined", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerNoGamutFileDefined_Short {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerNoGamutFileDefined_Short", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerNoInitCalibration {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerNoInitCalibration", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerPrinterICCMissing {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerPrinterICCMissing", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliContainerPrinterICCNotDefined {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliContainerPrinterICCNotDefined", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CaliSetNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CaliSetNotFound", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ChartNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ChartNotFound", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ChartNoXMLFile {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ChartNoXMLFile", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ChartReadError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ChartReadError", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_ChartTemplateNotDefined {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ChartTemplateNotDefined", _resourceCulture);
            }
        }
        
        public static string ConsistencyCheck_ChartTemplateNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_ChartTemplateNotFound", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckAborted {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckAborted", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckFinished {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckFinished", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Calibrations {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Calibrations", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Database {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Database", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_DataType {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_DataType", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_DBEntries {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_DBEntries", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_HotfolderWorkflow {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_HotfolderWorkflow", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Inconsistencies {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Inconsistencies", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_LabelTemplates {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_LabelTemplates", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_PrinterCalibration {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_PrinterCalibration", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Progress {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Progress", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_SpotcolorDatabase {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_SpotcolorDatabase", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Standards {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Standards", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_Strips {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_Strips", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CheckItemsListView_TestChart {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CheckItemsListView_TestChart", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_CopyingRepository {
            get {
                return ResourceManager.GetString("ConsistencyCheck_CopyingRepository", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_DialogTitle {
            get {
                return ResourceManager.GetString("ConsistencyCheck_DialogTitle", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_GamutFileNotValid {
            get {
                return ResourceManager.GetString("ConsistencyCheck_GamutFileNotValid", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_GetGamutFromMXError {
            get {
                return ResourceManager.GetString("ConsistencyCheck_GetGamutFromMXError", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_GetGamutFromMXErrorShort {
            get {
                return ResourceManager.GetString("ConsistencyCheck_GetGamutFromMXErrorShort", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_InternalGamutNotFound {
            get {
                return ResourceManager.GetString("ConsistencyCheck_InternalGamutNotFound", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_InternalGamutNotFoundShort {
            get {
                return ResourceManager.GetString("ConsistencyCheck_InternalGamutNotFoundShort", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_LabelErrorLog {
            get {
                return ResourceManager.GetString("ConsistencyCheck_LabelErrorLog", _resourceCulture);
            }
        }

        public static string ConsistencyCheck_LabelInfo {
            get {
                return ResourceManager.GetString("ConsistencyCheck_LabelInfo", _resourceCulture);
            }
        }
    }
}
