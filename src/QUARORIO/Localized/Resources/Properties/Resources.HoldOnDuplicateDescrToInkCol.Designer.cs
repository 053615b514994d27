#pragma warning disable 1591

namespace QUARORIO.Localized.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string HoldOnDuplicateDescr {
            get {
                return ResourceManager.GetString("HoldOnDuplicateDescr", _resourceCulture);
            }
        }
        
        public static string HostBasedMode {
            get {
                return ResourceManager.GetString("HostBasedMode", _resourceCulture);
            }
        }
            
        public static string HostIdenticalBasedMode {
            get {
                return ResourceManager.GetString("HostIdenticalBasedMode", _resourceCulture);
            }
        }
            
        public static string Hotfolder {
            get {
                return ResourceManager.GetString("Hotfolder", _resourceCulture);
            }
        }
            
        public static string Hotfolder_Cleanup_TabTitle {
            get {
                return ResourceManager.GetString("Hotfolder_Cleanup_TabTitle", _resourceCulture);
            }
        }
            
        public static string Hotfolder_Dialog_Cleanup_ButtonText {
            get {
                return ResourceManager.GetString("Hotfolder_Dialog_Cleanup_ButtonText", _resourceCulture);
            }
        }
            
        public static string Hotfolder_InputSettings_TabTitle {
            get {
                return ResourceManager.GetString("Hotfolder_InputSettings_TabTitle", _resourceCulture);
            }
        }
            
        public static string Hotfolder_WFOrder_TabTitle {
            get {
                return ResourceManager.GetString("Hotfolder_WFOrder_TabTitle", _resourceCulture);
            }
        }
            
        public static string HotfolderActivationError_DialogMessage {
            get {
                return ResourceManager.GetString("HotfolderActivationError_DialogMessage", _resourceCulture);
            }
        }
            
        public static string HotfolderComboPrefix {
            get {
                return ResourceManager.GetString("HotfolderComboPrefix", _resourceCulture);
            }
        }
            
        public static string HotFolderCopyName {
            get {
                return ResourceManager.GetString("HotFolderCopyName", _resourceCulture);
            }
        }
            
        public static string HotfolderDetails_NoActiveWorkflow {
            get {
                return ResourceManager.GetString("HotfolderDetails_NoActiveWorkflow", _resourceCulture);
            }
        }
            
        public static string HotfolderDetails_NoWorkflows {
            get {
                return ResourceManager.GetString("HotfolderDetails_NoWorkflows", _resourceCulture);
            }
        }
            
        public static string HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_JobTicketPart {
            get {
                return ResourceManager.GetString("HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_JobTicketPart", _resourceCulture);
            }
        }
            
        public static string HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_SmartPart {
            get {
                return ResourceManager.GetString("HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_SmartPart", _resourceCulture);
            }
        }
            
        public static string HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage {
            get {
                return ResourceManager.GetString("HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage", _resourceCulture);
            }
        }
            
        public static string HotFolderDragDrop_CopyErrorMessage {
            get {
                return ResourceManager.GetString("HotFolderDragDrop_CopyErrorMessage", _resourceCulture);
            }
        }
            
        public static string HotfolderDragDropMessage {
            get {
                return ResourceManager.GetString("HotfolderDragDropMessage", _resourceCulture);
            }
        }
            
        public static string HotFolderFileFilter {
            get {
                return ResourceManager.GetString("HotFolderFileFilter", _resourceCulture);
            }
        }
            
        public static string HotfolderNameAndId {
            get {
                return ResourceManager.GetString("HotfolderNameAndId", _resourceCulture);
            }
        }
            
        public static string HotfolderPoolCannotSerialize {
            get {
                return ResourceManager.GetString("HotfolderPoolCannotSerialize", _resourceCulture);
            }
        }
            
        public static string HotfolderPoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("HotfolderPoolRemoveFromDbFailed", _resourceCulture);
            }
        }
            
        public static string HotfolderPoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("HotfolderPoolWriteToDbFailed", _resourceCulture);
            }
        }
            
        public static string HotFolders_MainStatus_Error {
            get {
                return ResourceManager.GetString("HotFolders_MainStatus_Error", _resourceCulture);
            }
        }
            
        public static string HotFolders_MainStatus_Hold {
            get {
                return ResourceManager.GetString("HotFolders_MainStatus_Hold", _resourceCulture);
            }
        }
            
        public static string HotFolders_MainStatus_Ready {
            get {
                return ResourceManager.GetString("HotFolders_MainStatus_Ready", _resourceCulture);
            }
        }
            
        public static string HotfolderToUpdateNotExist {
            get {
                return ResourceManager.GetString("HotfolderToUpdateNotExist", _resourceCulture);
            }
        }
            
        public static string HotfolderValidationResults_DialogMessage {
            get {
                return ResourceManager.GetString("HotfolderValidationResults_DialogMessage", _resourceCulture);
            }
        }
            
        public static string HotfolderValidationResults_DialogTitle {
            get {
                return ResourceManager.GetString("HotfolderValidationResults_DialogTitle", _resourceCulture);
            }
        }
            
        public static string HotfolderValidationResultsForHFhold_DialogMessage {
            get {
                return ResourceManager.GetString("HotfolderValidationResultsForHFhold_DialogMessage", _resourceCulture);
            }
        }
            
        public static string HotfolderWithIdCannotUpdate {
            get {
                return ResourceManager.GetString("HotfolderWithIdCannotUpdate", _resourceCulture);
            }
        }
            
        public static string HowPaperMismatchHandled {
            get {
                return ResourceManager.GetString("HowPaperMismatchHandled", _resourceCulture);
            }
        }
            
        public static string Hp70PigmentInk {
            get {
                return ResourceManager.GetString("Hp70PigmentInk", _resourceCulture);
            }
        }
            
        public static string hp771PigmentInk {
            get {
                return ResourceManager.GetString("hp771PigmentInk", _resourceCulture);
            }
        }
            
        public static string Hp91PigmentInk {
            get {
                return ResourceManager.GetString("Hp91PigmentInk", _resourceCulture);
            }
        }
            
        public static string HPColorCalibration {
            get {
                return ResourceManager.GetString("HPColorCalibration", _resourceCulture);
            }
        }
            
        public static string HpDesignJet1050 {
            get {
                return ResourceManager.GetString("HpDesignJet1050", _resourceCulture);
            }
        }
            
        public static string HpDesignJet130 {
            get {
                return ResourceManager.GetString("HpDesignJet130", _resourceCulture);
            }
        }
            
        public static string HpDesignJet30 {
            get {
                return ResourceManager.GetString("HpDesignJet30", _resourceCulture);
            }
        }
            
        public static string HpDesignJet4000 {
            get {
                return ResourceManager.GetString("HpDesignJet4000", _resourceCulture);
            }
        }
            
        public static string HpDesignJet5000_42 {
            get {
                return ResourceManager.GetString("HpDesignJet5000_42", _resourceCulture);
            }
        }
            
        public static string HpDesignJet5000_60 {
            get {
                return ResourceManager.GetString("HpDesignJet5000_60", _resourceCulture);
            }
        }
            
        public static string HpDesignJet5500_42 {
            get {
                return ResourceManager.GetString("HpDesignJet5500_42", _resourceCulture);
            }
        }
            
        public static string HpDesignJet5500_60 {
            get {
                return ResourceManager.GetString("HpDesignJet5500_60", _resourceCulture);
            }
        }
            
        public static string HPL25500_60 {
            get {
                return ResourceManager.GetString("HPL25500_60", _resourceCulture);
            }
        }
            
        public static string HPZ_PrintModePart_DirectionBi {
            get {
                return ResourceManager.GetString("HPZ_PrintModePart_DirectionBi", _resourceCulture);
            }
        }
            
        public static string HPZ_PrintModePart_DirectionUni {
            get {
                return ResourceManager.GetString("HPZ_PrintModePart_DirectionUni", _resourceCulture);
            }
        }
            
        public static string HPZ_Resolution_VertHorDifferent {
            get {
                return ResourceManager.GetString("HPZ_Resolution_VertHorDifferent", _resourceCulture);
            }
        }
            
        public static string HPZ_Resolution_VertHorEqual {
            get {
                return ResourceManager.GetString("HPZ_Resolution_VertHorEqual", _resourceCulture);
            }
        }
            
        public static string HpZ2100_24 {
            get {
                return ResourceManager.GetString("HpZ2100_24", _resourceCulture);
            }
        }
            
        public static string HpZ2100_44 {
            get {
                return ResourceManager.GetString("HpZ2100_44", _resourceCulture);
            }
        }
            
        public static string HpZ3100_24 {
            get {
                return ResourceManager.GetString("HpZ3100_24", _resourceCulture);
            }
        }
            
        public static string HpZ3100_44 {
            get {
                return ResourceManager.GetString("HpZ3100_44", _resourceCulture);
            }
        }
            
        public static string HpZ3200_24 {
            get {
                return ResourceManager.GetString("HpZ3200_24", _resourceCulture);
            }
        }
            
        public static string HpZ3200_44 {
            get {
                return ResourceManager.GetString("HpZ3200_44", _resourceCulture);
            }
        }
            
        public static string HpZ5200_44 {
            get {
                return ResourceManager.GetString("HpZ5200_44", _resourceCulture);
            }
        }
            
        public static string HpZ6100_42 {
            get {
                return ResourceManager.GetString("HpZ6100_42", _resourceCulture);
            }
        }
            
        public static string Hpz6100_60 {
            get {
                return ResourceManager.GetString("Hpz6100_60", _resourceCulture);
            }
        }
            
        public static string HPZ6200_42 {
            get {
                return ResourceManager.GetString("HPZ6200_42", _resourceCulture);
            }
        }
            
        public static string HPZ6200_60 {
            get {
                return ResourceManager.GetString("HPZ6200_60", _resourceCulture);
            }
        }
            
        public static string HPZ62MediaSyncMaintenaceTaskTitle {
            get {
                return ResourceManager.GetString("HPZ62MediaSyncMaintenaceTaskTitle", _resourceCulture);
            }
        }
            
        public static string HPZ62MediaSyncTaskFailedMsg {
            get {
                return ResourceManager.GetString("HPZ62MediaSyncTaskFailedMsg", _resourceCulture);
            }
        }
            
        public static string HPZ62MediaSyncTaskFinishedMsg {
            get {
                return ResourceManager.GetString("HPZ62MediaSyncTaskFinishedMsg", _resourceCulture);
            }
        }
            
        public static string InkSet_HPLFPZ9 {
            get {
                return ResourceManager.GetString("HPLFPZ9Ink", _resourceCulture);
            }
        }
            
        public static string ICCICMProfileFileFilter {
            get {
                return ResourceManager.GetString("ICCICMProfileFileFilter", _resourceCulture);
            }
        }
            
        public static string ICCICMProfileNotSelected {
            get {
                return ResourceManager.GetString("ICCICMProfileNotSelected", _resourceCulture);
            }
        }
            
        public static string IccInput {
            get {
                return ResourceManager.GetString("IccInput", _resourceCulture);
            }
        }
            
        public static string IccInputProfileForImageConversionSeparation {
            get {
                return ResourceManager.GetString("IccInputProfileForImageConversionSeparation", _resourceCulture);
            }
        }
            
        public static string IccOutput {
            get {
                return ResourceManager.GetString("IccOutput", _resourceCulture);
            }
        }
            
        public static string IccOutputProfileForImageConversionSeparation {
            get {
                return ResourceManager.GetString("IccOutputProfileForImageConversionSeparation", _resourceCulture);
            }
        }
            
        public static string IccProfileType {
            get {
                return ResourceManager.GetString("IccProfileType", _resourceCulture);
            }
        }
            
        public static string ID2 {
            get {
                return ResourceManager.GetString("ID2", _resourceCulture);
            }
        }
            
        public static string IfCaliStepSelectedThenBadResults {
            get {
                return ResourceManager.GetString("IfCaliStepSelectedThenBadResults", _resourceCulture);
            }
        }
            
        public static string IgnoreCreation {
            get {
                return ResourceManager.GetString("IgnoreCreation", _resourceCulture);
            }
        }
            
        public static string IgnoreFileNameFilter {
            get {
                return ResourceManager.GetString("IgnoreFileNameFilter", _resourceCulture);
            }
        }
            
        public static string IgnoreModified {
            get {
                return ResourceManager.GetString("IgnoreModified", _resourceCulture);
            }
        }
            
        public static string IgnorePSColorMgmnt {
            get {
                return ResourceManager.GetString("IgnorePSColorMgmnt", _resourceCulture);
            }
        }
            
        public static string IgnoreSpoolerCopiesDisplayDescription {
            get {
                return ResourceManager.GetString("IgnoreSpoolerCopiesDisplayDescription", _resourceCulture);
            }
        }
            
        public static string IgnoreSpoolerCopiesDisplayName {
            get {
                return ResourceManager.GetString("IgnoreSpoolerCopiesDisplayName", _resourceCulture);
            }
        }
            
        public static string Image_Load_Error_Text {
            get {
                return ResourceManager.GetString("Image_Load_Error_Text", _resourceCulture);
            }
        }
            
        public static string Image_Save_Error_Text {
            get {
                return ResourceManager.GetString("Image_Save_Error_Text", _resourceCulture);
            }
        }
            
        public static string ImageAndAdditionalJobElementsOverlapped {
            get {
                return ResourceManager.GetString("ImageAndAdditionalJobElementsOverlapped", _resourceCulture);
            }
        }
            
        public static string ImageAndJobStripOverlapped {
            get {
                return ResourceManager.GetString("ImageAndJobStripOverlapped", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftAIF {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftAIF", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftDeltaDocument {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftDeltaDocument", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftDeltaList {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftDeltaList", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftQUARORIOImage {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftQUARORIOImage", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftJPEG {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftJPEG", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftLEN {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftLEN", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftPGB {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftPGB", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftPhotoshopDCS {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftPhotoshopDCS", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftPhotoshopEPS {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftPhotoshopEPS", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftPresstek {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftPresstek", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftRAW {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftRAW", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitex_CT_LW {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitex_CT_LW", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexAssign {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexAssign", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexCT_handshake {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexCT_handshake", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexCT_native {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexCT_native", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexLW_handshake {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexLW_handshake", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexLW_native {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexLW_native", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexPG_handshake {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexPG_handshake", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftScitexPG_native {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftScitexPG_native", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftSep {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftSep", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF_LZW {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF_LZW", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF_PackBits {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF_PackBits", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF_RLE {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF_RLE", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF_T4 {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF_T4", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTIFF_T6 {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTIFF_T6", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTiffIt_CT {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTiffIt_CT", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTiffIt_CT_LW {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTiffIt_CT_LW", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTiffIt_FP {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTiffIt_FP", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTiffIt_HC {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTiffIt_HC", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftTiffIt_LW {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftTiffIt_LW", _resourceCulture);
            }
        }
            
        public static string ImageCOMInfo_FileTypeString_iftUnknown {
            get {
                return ResourceManager.GetString("ImageCOMInfo_FileTypeString_iftUnknown", _resourceCulture);
            }
        }
            
        public static string ImageCountForJobExceeded {
            get {
                return ResourceManager.GetString("ImageCountForJobExceeded", _resourceCulture);
            }
        }
            
        public static string ImageFilesFilter {
            get {
                return ResourceManager.GetString("ImageFilesFilter", _resourceCulture);
            }
        }
            
        public static string ImageLabel_PrefixWithProcessIdentifier {
            get {
                return ResourceManager.GetString("ImageLabel_PrefixWithProcessIdentifier", _resourceCulture);
            }
        }
            
        public static string ImageProcessing {
            get {
                return ResourceManager.GetString("ImageProcessing", _resourceCulture);
            }
        }
            
        public static string Images {
            get {
                return ResourceManager.GetString("Images", _resourceCulture);
            }
        }
            
        public static string ImagesOutsidePaperArea {
            get {
                return ResourceManager.GetString("ImagesOutsidePaperArea", _resourceCulture);
            }
        }
            
        public static string ImagesOverlapping {
            get {
                return ResourceManager.GetString("ImagesOverlapping", _resourceCulture);
            }
        }
            
        public static string ImgName {
            get {
                return ResourceManager.GetString("ImgName", _resourceCulture);
            }
        }
            
        public static string ImportCalibrationFromFileDialogTitle {
            get {
                return ResourceManager.GetString("ImportCalibrationFromFileDialogTitle", _resourceCulture);
            }
        }
            
        public static string ImportCalibrationFromFileWarning {
            get {
                return ResourceManager.GetString("ImportCalibrationFromFileWarning", _resourceCulture);
            }
        }
            
        public static string ImportCaliContainer {
            get {
                return ResourceManager.GetString("ImportCaliContainer", _resourceCulture);
            }
        }
            
        public static string ImportCaliFromFileUIText {
            get {
                return ResourceManager.GetString("ImportCaliFromFileUIText", _resourceCulture);
            }
        }
            
        public static string ImportFilterSettings {
            get {
                return ResourceManager.GetString("ImportFilterSettings", _resourceCulture);
            }
        }
            
        public static string ImportHotFolderInaccessibleMsg_Formater {
            get {
                return ResourceManager.GetString("ImportHotFolderInaccessibleMsg_Formater", _resourceCulture);
            }
        }
            
        public static string ImportJobHandling {
            get {
                return ResourceManager.GetString("ImportJobHandling", _resourceCulture);
            }
        }
            
        public static string ImportMappingRule_OpenDialogTitle {
            get {
                return ResourceManager.GetString("ImportMappingRule_OpenDialogTitle", _resourceCulture);
            }
        }
            
        public static string ImportMedia {
            get {
                return ResourceManager.GetString("ImportMedia", _resourceCulture);
            }
        }
            
        public static string ImportNestingTemplate {
            get {
                return ResourceManager.GetString("ImportNestingTemplate", _resourceCulture);
            }
        }
            
        public static string ImportObject_GUIDAlreadyExists {
            get {
                return ResourceManager.GetString("ImportObject_GUIDAlreadyExists", _resourceCulture);
            }
        }
            
        public static string ImportObject_NoObjectForImport {
            get {
                return ResourceManager.GetString("ImportObject_NoObjectForImport", _resourceCulture);
            }
        }
            
        public static string ImportPattern {
            get {
                return ResourceManager.GetString("ImportPattern", _resourceCulture);
            }
        }
            
        public static string ImportSmartHotfolderRule_OpenFileDialog {
            get {
                return ResourceManager.GetString("ImportSmartHotfolderRule_OpenFileDialog", _resourceCulture);
            }
        }
            
        public static string ImportSpotColor {
            get {
                return ResourceManager.GetString("ImportSpotColor", _resourceCulture);
            }
        }
            
        public static string ImportStandard {
            get {
                return ResourceManager.GetString("ImportStandard", _resourceCulture);
            }
        }
            
        public static string ImportStrip {
            get {
                return ResourceManager.GetString("ImportStrip", _resourceCulture);
            }
        }
            
        public static string ImportTask_UnableToRestoreFile {
            get {
                return ResourceManager.GetString("ImportTask_UnableToRestoreFile", _resourceCulture);
            }
        }
            
        public static string ImpositionProoferManager_PrinterName {
            get {
                return ResourceManager.GetString("ImpositionProoferManager_PrinterName", _resourceCulture);
            }
        }
            
        public static string ImpositionProoferPrinterName {
            get {
                return ResourceManager.GetString("ImpositionProoferPrinterName", _resourceCulture);
            }
        }
            
        public static string Inches {
            get {
                return ResourceManager.GetString("Inches", _resourceCulture);
            }
        }
            
        public static string IncludeFileNameFilter {
            get {
                return ResourceManager.GetString("IncludeFileNameFilter", _resourceCulture);
            }
        }
            
        public static string InconsistentProofProfiles {
            get {
                return ResourceManager.GetString("InconsistentProofProfiles", _resourceCulture);
            }
        }
            
        public static string InconsistentSharperDotsInProfiles {
            get {
                return ResourceManager.GetString("InconsistentSharperDotsInProfiles", _resourceCulture);
            }
        }
            
        public static string IncorrectFileFormat {
            get {
                return ResourceManager.GetString("IncorrectFileFormat", _resourceCulture);
            }
        }
            
        public static string IncorrectFileNames {
            get {
                return ResourceManager.GetString("IncorrectFileNames", _resourceCulture);
            }
        }
            
        public static string IncorrectFileSize {
            get {
                return ResourceManager.GetString("IncorrectFileSize", _resourceCulture);
            }
        }
            
        public static string IndentedBulletPointFormat {
            get {
                return ResourceManager.GetString("IndentedBulletPointFormat", _resourceCulture);
            }
        }
            
        public static string Info_WFAddons_AffectRoll {
            get {
                return ResourceManager.GetString("Info_WFAddons_AffectRoll", _resourceCulture);
            }
        }
            
        public static string Info_WFAddons_PrinterError {
            get {
                return ResourceManager.GetString("Info_WFAddons_PrinterError", _resourceCulture);
            }
        }
            
        public static string Info_WFLabels_PrinterHold {
            get {
                return ResourceManager.GetString("Info_WFLabels_PrinterHold", _resourceCulture);
            }
        }
            
        public static string Info_WFLabels_Roll {
            get {
                return ResourceManager.GetString("Info_WFLabels_Roll", _resourceCulture);
            }
        }
            
        public static string Info_WFStrips_PrinterHold {
            get {
                return ResourceManager.GetString("Info_WFStrips_PrinterHold", _resourceCulture);
            }
        }
            
        public static string InfoMsg_AutoCaliWizard_Prelin {
            get {
                return ResourceManager.GetString("InfoMsg_AutoCaliWizard_Prelin", _resourceCulture);
            }
        }
            
        public static string InfoMsg_AutoCaliPreCheckWizard {
            get {
                return ResourceManager.GetString("InfoMsg_AutoCaliPreCheckWizard", _resourceCulture);
            }
        }
            
        public static string InfoMsg_CaliSet_CheckPrinterAdvanced {
            get {
                return ResourceManager.GetString("InfoMsg_CaliSet_CheckPrinterAdvanced", _resourceCulture);
            }
        }
            
        public static string InfoMsg_CaliStrip_Deactivated {
            get {
                return ResourceManager.GetString("InfoMsg_CaliStrip_Deactivated", _resourceCulture);
            }
        }
            
        public static string InfoMsg_CutChannel_NoCutLicense {
            get {
                return ResourceManager.GetString("InfoMsg_CutChannel_NoCutLicense", _resourceCulture);
            }
        }
            
        public static string InfoMsg_CutChannel_PrinterWithNoCut {
            get {
                return ResourceManager.GetString("InfoMsg_CutChannel_PrinterWithNoCut", _resourceCulture);
            }
        }
            
        public static string InfoMsg_DPProfiledSpot {
            get {
                return ResourceManager.GetString("InfoMsg_DPProfiledSpot", _resourceCulture);
            }
        }
            
        public static string InfoMsg_HF_CleanupInfo {
            get {
                return ResourceManager.GetString("InfoMsg_HF_CleanupInfo", _resourceCulture);
            }
        }
            
        public static string InfoMsg_JobLabelStandard {
            get {
                return ResourceManager.GetString("InfoMsg_JobLabelStandard", _resourceCulture);
            }
        }
            
        public static string InfoMsg_JobProofStrips {
            get {
                return ResourceManager.GetString("InfoMsg_JobProofStrips", _resourceCulture);
            }
        }
            
        public static string InfoMsg_MJMPDFConversion {
            get {
                return ResourceManager.GetString("InfoMsg_MJMPDFConversion", _resourceCulture);
            }
        }
            
        public static string InfoMsg_MJMPDFOutputIntentConversionUsedWithoutPDFX {
            get {
                return ResourceManager.GetString("InfoMsg_MJMPDFOutputIntentConversionUsedWithoutPDFX", _resourceCulture);
            }
        }
            
        public static string InfoMsg_MJMPDFPageNo {
            get {
                return ResourceManager.GetString("InfoMsg_MJMPDFPageNo", _resourceCulture);
            }
        }
            
        public static string InfoMsg_PDFXprozNotAvailableForRgbStandard {
            get {
                return ResourceManager.GetString("InfoMsg_PDFXprozNotAvailableForRgbStandard", _resourceCulture);
            }
        }
            
        public static string InfoMsg_Preproz_NoRdInt4DevLink {
            get {
                return ResourceManager.GetString("InfoMsg_Preproz_NoRdInt4DevLink", _resourceCulture);
            }
        }
            
        public static string InfoMsg_SpotOverPrintedByProcessAlwaysMultiplyMode {
            get {
                return ResourceManager.GetString("InfoMsg_SpotOverPrintedByProcessAlwaysMultiplyMode", _resourceCulture);
            }
        }
            
        public static string InfoMsg_StripMeasurementDeviceChange_LabelMessage {
            get {
                return ResourceManager.GetString("InfoMsg_StripMeasurementDeviceChange_LabelMessage", _resourceCulture);
            }
        }
            
        public static string InfoMsg_WF_CleanupInfo {
            get {
                return ResourceManager.GetString("InfoMsg_WF_CleanupInfo", _resourceCulture);
            }
        }
            
        public static string InfoMsg_WFImageStripsMeasInternal {
            get {
                return ResourceManager.GetString("InfoMsg_WFImageStripsMeasInternal", _resourceCulture);
            }
        }
            
        public static string InfoMsg_WFPDFConversion {
            get {
                return ResourceManager.GetString("InfoMsg_WFPDFConversion", _resourceCulture);
            }
        }
            
        public static string Information {
            get {
                return ResourceManager.GetString("Information", _resourceCulture);
            }
        }
            
        public static string InitEnhancedPreviewItemFailed {
            get {
                return ResourceManager.GetString("InitEnhancedPreviewItemFailed", _resourceCulture);
            }
        }
            
        public static string InitialPath {
            get {
                return ResourceManager.GetString("InitialPath", _resourceCulture);
            }
        }
            
        public static string InkCirculation {
            get {
                return ResourceManager.GetString("InkCirculation", _resourceCulture);
            }
        }
            
        public static string InkCol_AutoBlack {
            get {
                return ResourceManager.GetString("InkCol_AutoBlack", _resourceCulture);
            }
        }
            
        public static string InkCol_Black {
            get {
                return ResourceManager.GetString("InkCol_Black", _resourceCulture);
            }
        }
            
        public static string InkCol_Blue {
            get {
                return ResourceManager.GetString("InkCol_Blue", _resourceCulture);
            }
        }
            
        public static string InkCol_Cleaning {
            get {
                return ResourceManager.GetString("InkCol_Cleaning", _resourceCulture);
            }
        }
            
        public static string InkCol_Cleaning1 {
            get {
                return ResourceManager.GetString("InkCol_Cleaning1", _resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
