namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
    
    public static string Dialog_PageSelection_Subset_AllPages {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_Subset_AllPages", _resourceCulture);
        }
    }
    
    public static string Dialog_PageSelection_Subset_AllPagesInRange {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_Subset_AllPagesInRange", _resourceCulture);
        }
    }
    
    public static string Dialog_PageSelection_Subset_EvenPagesOnly {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_Subset_EvenPagesOnly", _resourceCulture);
        }
    }
    
    public static string Dialog_PageSelection_Subset_OddPagesOnly {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_Subset_OddPagesOnly", _resourceCulture);
        }
    }
    
    public static string Dialog_PageSelection_TextBoxInvalidEntry {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_TextBoxInvalidEntry", _resourceCulture);
        }
    }
    
    public static string Dialog_PageSelection_WrongOrderOfPageRange {
        get {
            return ResourceManager.GetString("Dialog_PageSelection_WrongOrderOfPageRange", _resourceCulture);
        }
    }
    
    public static string Dialog_Printer_InUse {
        get {
            return ResourceManager.GetString("Dialog_Printer_InUse", _resourceCulture);
        }
    }
    
    public static string Dialog_PrinterDialog_TabPageAdvanced_Title {
        get {
            return ResourceManager.GetString("Dialog_PrinterDialog_TabPageAdvanced_Title", _resourceCulture);
        }
    }
    
    public static string Dialog_PrinterDialog_TabPageGeneral_Title {
        get {
            return ResourceManager.GetString("Dialog_PrinterDialog_TabPageGeneral_Title", _resourceCulture);
        }
    }
    
    public static string Dialog_PrinterDialog_TabPageJobDefaults_Title {
        get {
            return ResourceManager.GetString("Dialog_PrinterDialog_TabPageJobDefaults_Title", _resourceCulture);
        }
    }
    
    public static string Dialog_PrinterDialog_Title_AddPrinter {
        get {
            return ResourceManager.GetString("Dialog_PrinterDialog_Title_AddPrinter", _resourceCulture);
        }
    }
    
    public static string Dialog_PrinterDialog_Title_PrinterConfiguration {
        get {
            return ResourceManager.GetString("Dialog_PrinterDialog_Title_PrinterConfiguration", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_ErrorDelete {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_ErrorDelete", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_InUse {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_InUse", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoCaliSetTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoCaliSetTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoDefaultCaliSetTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoDefaultCaliSetTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoExistSpotColorTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoExistSpotColorTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoNameTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoNameTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoPaperTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoPaperTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoPrinterTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoPrinterTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoSelectSpotColorTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoSelectSpotColorTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoSpotColorTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoSpotColorTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_NoVersionStringTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_NoVersionStringTip", _resourceCulture);
        }
    }
    
    public static string Dialog_SpotColor_SpotColorWrongTypeTip {
        get {
            return ResourceManager.GetString("Dialog_SpotColor_SpotColorWrongTypeTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_ContoneNoLicenceTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_ContoneNoLicenceTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_ContoneNotExistTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_ContoneNotExistTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_ContoneWrongTypeTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_ContoneWrongTypeTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_CSMismatch {
        get {
            return ResourceManager.GetString("Dialog_Standard_CSMismatch", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_DotProofNoLicenceTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_DotProofNoLicenceTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_DotProofNotExistTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_DotProofNotExistTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_DotProofWrongTypeTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_DotProofWrongTypeTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_DotProofXGNoLicenceTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_DotProofXGNoLicenceTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_ErrorDelete {
        get {
            return ResourceManager.GetString("Dialog_Standard_ErrorDelete", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_GrayICCStandard {
        get {
            return ResourceManager.GetString("Dialog_Standard_GrayICCStandard", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_IccCharacNotExistTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_IccCharacNotExistTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_ICCEqual {
        get {
            return ResourceManager.GetString("Dialog_Standard_ICCEqual", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MeasurementTemplateMismatch {
        get {
            return ResourceManager.GetString("Dialog_Standard_MeasurementTemplateMismatch", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MultiStandard {
        get {
            return ResourceManager.GetString("Dialog_Standard_MultiStandard", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxContoneWrongChecksum {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxContoneWrongChecksum", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxDotProofWrongChecksum {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxDotProofWrongChecksum", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnContoneNotExistTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnContoneNotExistTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnContoneWrongChecksum {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnContoneWrongChecksum", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnContoneWrongTypeTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnContoneWrongTypeTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnDotProofWrongChecksum {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnDotProofWrongChecksum", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnDotProofWrongTypeTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnDotProofWrongTypeTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_MxnFilterMismatch {
        get {
            return ResourceManager.GetString("Dialog_Standard_MxnFilterMismatch", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoCaliTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoCaliTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoMxnTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoMxnTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoMxTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoMxTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoNameTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoNameTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoProfileTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoProfileTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_NoVersionStringTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_NoVersionStringTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_OutputICC {
        get {
            return ResourceManager.GetString("Dialog_Standard_OutputICC", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_WrongIccCharacTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_WrongIccCharacTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_WrongIccTip {
        get {
            return ResourceManager.GetString("Dialog_Standard_WrongIccTip", _resourceCulture);
        }
    }
    
    public static string Dialog_Standard_WrongOutCS {
        get {
            return ResourceManager.GetString("Dialog_Standard_WrongOutCS", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddCaliSet_ChangeFilterMsgBox_Text {
        get {
            return ResourceManager.GetString("Dialogs_AddCaliSet_ChangeFilterMsgBox_Text", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddCaliSet_ChangeFilterMsgBox_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddCaliSet_ChangeFilterMsgBox_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddCaliSet_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddCaliSet_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddMulticolorProofStandard_NameWarningText {
        get {
            return ResourceManager.GetString("Dialogs_AddMulticolorProofStandard_NameWarningText", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddMulticolorProofStandard_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddMulticolorProofStandard_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddProofStandard_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddProofStandard_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddSpotColor_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddSpotColor_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_AddStrip_Title {
        get {
            return ResourceManager.GetString("Dialogs_AddStrip_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_BaseDialog_TipsCaption {
        get {
            return ResourceManager.GetString("Dialogs_BaseDialog_TipsCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Button_Apply {
        get {
            return ResourceManager.GetString("Dialogs_Button_Apply", _resourceCulture);
        }
    }
    
    public static string Dialogs_CalibratePrinter_NoCaliFile {
        get {
            return ResourceManager.GetString("Dialogs_CalibratePrinter_NoCaliFile", _resourceCulture);
        }
    }
    
    public static string Dialogs_CalibratePrinter_Reset {
        get {
            return ResourceManager.GetString("Dialogs_CalibratePrinter_Reset", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_AgainCalibration {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_AgainCalibration", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_CaliTypeError {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_CaliTypeError", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_GamutFilter {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_GamutFilter", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_GeneralPage_Caption {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_GeneralPage_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_QUARORIOCalibration {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_QUARORIOCalibration", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_HasDuplicates {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_HasDuplicates", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_ICCFilter {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_ICCFilter", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_MX3AndMXCFilter {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_MX3AndMXCFilter", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_MX3Filter {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_MX3Filter", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_NotExistingInitialCaliFile {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_NotExistingInitialCaliFile", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_PrinterUseContainer {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_PrinterUseContainer", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_Settings_MeasurementTabPage_ButtonCaption {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_Settings_MeasurementTabPage_ButtonCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_Settings_PrintSettingsTabPage_ButtonCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_Settings_PropertiesTabPage_ButtonCaption {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_Settings_PropertiesTabPage_ButtonCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_Settings_RulesTabPage_ButtonCaption {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_Settings_RulesTabPage_ButtonCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_SystemMode {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_SystemMode", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_Title {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_Title", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_WrongGamutFile {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_WrongGamutFile", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_WrongPrinterICC {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_WrongPrinterICC", _resourceCulture);
        }
    }
    
    public static string Dialogs_CaliContainer_WrongSettings {
        get {
            return ResourceManager.GetString("Dialogs_CaliContainer_WrongSettings", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_Caption {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_ConfirmPassword_label {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_ConfirmPassword_label", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_EmptyNewOrConfirmPassword {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_EmptyNewOrConfirmPassword", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_InvalidNewAndConfirmPassword {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_InvalidNewAndConfirmPassword", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_InvalidOldPassword {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_InvalidOldPassword", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_InvalidPassword {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_InvalidPassword", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_NewPassword_label {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_NewPassword_label", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioChangePasswordDialog_OldPassword_label {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioChangePasswordDialog_OldPassword_label", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioDeleteJobImageDialog_DeleteImagesMsg {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioDeleteJobImageDialog_DeleteImagesMsg", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioDeleteJobImageDialog_DeleteMsg {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioDeleteJobImageDialog_DeleteMsg", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioDeleteJobImageDialog_DeleteMsgCaption {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioDeleteJobImageDialog_DeleteMsgCaption", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioEnterPasswordDialog_Information {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioEnterPasswordDialog_Information", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioEnterPasswordDialog_InvalidPassword {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioEnterPasswordDialog_InvalidPassword", _resourceCulture);
        }
    }
    
    public static string Dialogs_QuarorioEnterPasswordDialog_Text {
        get {
            return ResourceManager.GetString("Dialogs_QuarorioEnterPasswordDialog_Text", _resourceCulture);
        }
    }
    
    public static string Dialogs_HotfolderDetails_AppleTalkPrinter {
        get {
            return ResourceManager.GetString("Dialogs_HotfolderDetails_AppleTalkPrinter", _resourceCulture);
        }
    }
    
    public static string Dialogs_HotfolderDetails_AppleTalkShared {
        get {
            return ResourceManager.GetString("Dialogs_HotfolderDetails_AppleTalkShared", _resourceCulture);
        }
    }
    
    public static string Dialogs_HotfolderDetails_WindowsNTPrinter {
        get {
            return ResourceManager.GetString("Dialogs_HotfolderDetails_WindowsNTPrinter", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Async_Calculation {
        get {
            return ResourceManager.GetString("Dialogs_Image_Async_Calculation", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Async_Dsc {
        get {
            return ResourceManager.GetString("Dialogs_Image_Async_Dsc", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Async_InitPreview {
        get {
            return ResourceManager.GetString("Dialogs_Image_Async_InitPreview", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Async_Preview {
        get {
            return ResourceManager.GetString("Dialogs_Image_Async_Preview", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_AddImage {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_AddImage", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_Center {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_Center", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_Collection {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_Collection", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_DelImage {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_DelImage", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_DupImage {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_DupImage", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_Optimize {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_Optimize", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_Preview {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_Preview", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Btn_PreviewAll {
        get {
            return ResourceManager.GetString("Dialogs_Image_Btn_PreviewAll", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_CenterHor {
        get {
            return ResourceManager.GetString("Dialogs_Image_CenterHor", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Channels_Conversion {
        get {
            return ResourceManager.GetString("Dialogs_Image_Channels_Conversion", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Channels_Sep {
        get {
            return ResourceManager.GetString("Dialogs_Image_Channels_Sep", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Channels_Spot {
        get {
            return ResourceManager.GetString("Dialogs_Image_Channels_Spot", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ChannelsPage_Caption {
        get {
            return ResourceManager.GetString("Dialogs_Image_ChannelsPage_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Collection_Caption {
        get {
            return ResourceManager.GetString("Dialogs_Image_Collection_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_Colortrans {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_Colortrans", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_CT {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_CT", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_DotProofType {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_DotProofType", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_ICCEmbedded {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_ICCEmbedded", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_ICCInProfile {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_ICCInProfile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_ICCIntent {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_ICCIntent", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_ICCOutProfile {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_ICCOutProfile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_LW {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_LW", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_MxProfile {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_MxProfile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_SameCT {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_SameCT", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColorMange_SpotSet {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColorMange_SpotSet", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_ColSize {
        get {
            return ResourceManager.GetString("Dialogs_Image_ColSize", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_CopyOf {
        get {
            return ResourceManager.GetString("Dialogs_Image_CopyOf", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Error_FileNotExist {
        get {
            return ResourceManager.GetString("Dialogs_Image_Error_FileNotExist", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_FctFailed {
        get {
            return ResourceManager.GetString("Dialogs_Image_FctFailed", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_FilesPage_Button_AddFiles {
        get {
            return ResourceManager.GetString("Dialogs_Image_FilesPage_Button_AddFiles", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_FilesPage_Caption {
        get {
            return ResourceManager.GetString("Dialogs_Image_FilesPage_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_FilesPage_EmbeddedProfile {
        get {
            return ResourceManager.GetString("Dialogs_Image_FilesPage_EmbeddedProfile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_FilesPage_Special {
        get {
            return ResourceManager.GetString("Dialogs_Image_FilesPage_Special", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Image {
        get {
            return ResourceManager.GetString("Dialogs_Image_Image", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Info_CalcParams {
        get {
            return ResourceManager.GetString("Dialogs_Image_Info_CalcParams", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Info_Caption {
        get {
            return ResourceManager.GetString("Dialogs_Image_Info_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Info_InitDialog {
        get {
            return ResourceManager.GetString("Dialogs_Image_Info_InitDialog", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Info_LoadImage {
        get {
            return ResourceManager.GetString("Dialogs_Image_Info_LoadImage", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Info_MakePreview {
        get {
            return ResourceManager.GetString("Dialogs_Image_Info_MakePreview", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Job_Caption {
        get {
            return ResourceManager.GetString("Dialogs_Image_Job_Caption", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_AddFile {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_AddFile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_ColExists {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_ColExists", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_NoAddFile {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_NoAddFile", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_NoAddFileNative {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_NoAddFileNative", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_NoDeleteFileList {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_NoDeleteFileList", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Msg_NoPossSubType {
        get {
            return ResourceManager.GetString("Dialogs_Image_Msg_NoPossSubType", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Paper_Variable {
        get {
            return ResourceManager.GetString("Dialogs_Image_Paper_Variable", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_PapSize {
        get {
            return ResourceManager.GetString("Dialogs_Image_PapSize", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_CaliNotDefined {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_CaliNotDefined", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Caption_Color {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Caption_Color", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Caption_Media {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Caption_Media", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Caption_Print {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Caption_Print", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Paper {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Paper", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Paper_Defined {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Paper_Defined", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_PaperSize {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_PaperSize", _resourceCulture);
        }
    }
    
    public static string Dialogs_Image_Print_Select {
        get {
            return ResourceManager.GetString("Dialogs_Image_Print_Select", _resourceCulture);
        }
    }
}
}
