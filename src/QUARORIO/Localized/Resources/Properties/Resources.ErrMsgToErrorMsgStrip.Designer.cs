namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
        
        public static string ErrMsg_NoColorDepthFilter {
            get {
                return ResourceManager.GetString("ErrMsg_NoColorDepthFilter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoColorSpaceFilter {
            get {
                return ResourceManager.GetString("ErrMsg_NoColorSpaceFilter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoDefaultICCFound {
            get {
                return ResourceManager.GetString("ErrMsg_NoDefaultICCFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoFileTypeFilter {
            get {
                return ResourceManager.GetString("ErrMsg_NoFileTypeFilter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_noHFBackupPath {
            get {
                return ResourceManager.GetString("ErrMsg_noHFBackupPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_noHFpath {
            get {
                return ResourceManager.GetString("ErrMsg_noHFpath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoInputICC {
            get {
                return ResourceManager.GetString("ErrMsg_NoInputICC", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoMx3 {
            get {
                return ResourceManager.GetString("ErrMsg_NoMx3", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoNestingTemplateName {
            get {
                return ResourceManager.GetString("ErrMsg_NoNestingTemplateName", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoOutputICC {
            get {
                return ResourceManager.GetString("ErrMsg_NoOutputICC", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoPaperSize {
            get {
                return ResourceManager.GetString("ErrMsg_NoPaperSize", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoPreprocessingAllowedForUndercoat {
            get {
                return ResourceManager.GetString("ErrMsg_NoPreprocessingAllowedForUndercoat", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoPrinters {
            get {
                return ResourceManager.GetString("ErrMsg_NoPrinters", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoProfile {
            get {
                return ResourceManager.GetString("ErrMsg_NoProfile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoScaleDP {
            get {
                return ResourceManager.GetString("ErrMsg_NoScaleDP", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoSharpDP {
            get {
                return ResourceManager.GetString("ErrMsg_NoSharpDP", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoSpotColor {
            get {
                return ResourceManager.GetString("ErrMsg_NoSpotColor", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NotCalibrated {
            get {
                return ResourceManager.GetString("ErrMsg_NotCalibrated", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoUniqueName {
            get {
                return ResourceManager.GetString("ErrMsg_NoUniqueName", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoValidCali {
            get {
                return ResourceManager.GetString("ErrMsg_NoValidCali", _resourceCulture);
            }
        }
        
        public static string ErrMsg_NoValidCaliAccordingToChoosenStandardDetail {
            get {
                return ResourceManager.GetString("ErrMsg_NoValidCaliAccordingToChoosenStandardDetail", _resourceCulture);
            }
        }
        
        public static string ErrMsg_noWFBackupPath {
            get {
                return ResourceManager.GetString("ErrMsg_noWFBackupPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OneBit_JobStrip_NotAllowed {
            get {
                return ResourceManager.GetString("ErrMsg_OneBit_JobStrip_NotAllowed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OneBit4Dotproof_OneStrip {
            get {
                return ResourceManager.GetString("ErrMsg_OneBit4Dotproof_OneStrip", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OneBit4Dotproof_Strip_NotExist {
            get {
                return ResourceManager.GetString("ErrMsg_OneBit4Dotproof_Strip_NotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OtherMediaInPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_OtherMediaInPrinter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OutOfMaxHistoryJobs {
            get {
                return ResourceManager.GetString("ErrMsg_OutOfMaxHistoryJobs", _resourceCulture);
            }
        }
        
        public static string ErrMsg_OutOfMaxHistoryJobTime {
            get {
                return ResourceManager.GetString("ErrMsg_OutOfMaxHistoryJobTime", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PaperSize_PaperNotFoundJob {
            get {
                return ResourceManager.GetString("ErrMsg_PaperSize_PaperNotFoundJob", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PaperSize_PaperNotFoundPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_PaperSize_PaperNotFoundPrinter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PaperSize_WrongPaperSize {
            get {
                return ResourceManager.GetString("ErrMsg_PaperSize_WrongPaperSize", _resourceCulture);
            }
        }
        
        public static string ErrMsg_path_exists {
            get {
                return ResourceManager.GetString("ErrMsg_path_exists", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProcessing_BPCFalseCombination {
            get {
                return ResourceManager.GetString("ErrMsg_PreProcessing_BPCFalseCombination", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_CSMismatch {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_CSMismatch", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_CTPrinterCaliNotUsed {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_CTPrinterCaliNotUsed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_CTPrinterCaliNotUsed1 {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_CTPrinterCaliNotUsed1", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_DotProofPrinterCaliNotUsed {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_DotProofPrinterCaliNotUsed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_FileNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_FileNotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_FileNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_FileNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_InputProfileND {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_InputProfileND", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_InvalidCS {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_InvalidCS", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_InvalidProfile {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_InvalidProfile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_MxnDotProofPrinterCaliNotUsed {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_MxnDotProofPrinterCaliNotUsed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_NotDefinded {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_NotDefinded", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_PrinterCaliNotUsed {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_PrinterCaliNotUsed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_ProfileInfo {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_ProfileInfo", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_ProfileND {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_ProfileND", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PreProz_SameICC {
            get {
                return ResourceManager.GetString("ErrMsg_PreProz_SameICC", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Preproz_WrongProfileType {
            get {
                return ResourceManager.GetString("ErrMsg_Preproz_WrongProfileType", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_CalibrationFileWithInksNotSupportedByPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_CalibrationFileWithInksNotSupportedByPrinter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_ContoneAndDPJob_NotAllowd {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_ContoneAndDPJob_NotAllowd", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_Hardware {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_Hardware", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_InValidCalibrationFile {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_InValidCalibrationFile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_Settings {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_Settings", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_WrongCalibrationFile {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_WrongCalibrationFile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Printer_WrongPaper {
            get {
                return ResourceManager.GetString("ErrMsg_Printer_WrongPaper", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrinterAdvancedSettings {
            get {
                return ResourceManager.GetString("ErrMsg_PrinterAdvancedSettings", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrinterResolution {
            get {
                return ResourceManager.GetString("ErrMsg_PrinterResolution", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrinterSettings_Custom {
            get {
                return ResourceManager.GetString("ErrMsg_PrinterSettings_Custom", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrintLayer_ColorModeIntesection {
            get {
                return ResourceManager.GetString("ErrMsg_PrintLayer_ColorModeIntesection", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrintLayer_WrongColorMode {
            get {
                return ResourceManager.GetString("ErrMsg_PrintLayer_WrongColorMode", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrintMediaToSmall {
            get {
                return ResourceManager.GetString("ErrMsg_PrintMediaToSmall", _resourceCulture);
            }
        }
        
        public static string ErrMsg_PrintSettings_Custom {
            get {
                return ResourceManager.GetString("ErrMsg_PrintSettings_Custom", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ProofStandardIsNotSupportedByPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_ProofStandardIsNotSupportedByPrinter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ReadProfileInfo {
            get {
                return ResourceManager.GetString("ErrMsg_ReadProfileInfo", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_AdvancedXml {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_AdvancedXml", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_AntialiasingFilter {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_AntialiasingFilter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_AntialiasingQuality {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_AntialiasingQuality", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_CMYKoutputImageHaveSpotColor {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_CMYKoutputImageHaveSpotColor", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_ExtraXml {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_ExtraXml", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_NoColorManagementOnPreseparatedFile {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_NoColorManagementOnPreseparatedFile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_NumberOfSpotColorsShouldNotBeLargerThen27 {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_NumberOfSpotColorsShouldNotBeLargerThen27", _resourceCulture);
            }
        }
        
        public static string ErrMsg_RipProperties_PDFBox {
            get {
                return ResourceManager.GetString("ErrMsg_RipProperties_PDFBox", _resourceCulture);
            }
        }
        
        public static string ErrMsg_SFGFileInvalid {
            get {
                return ResourceManager.GetString("ErrMsg_SFGFileInvalid", _resourceCulture);
            }
        }
        
        public static string ErrMsg_spoolerNameNotUnique {
            get {
                return ResourceManager.GetString("ErrMsg_spoolerNameNotUnique", _resourceCulture);
            }
        }
        
        public static string ErrMsg_SpotColorSetIsInUseByJob {
            get {
                return ResourceManager.GetString("ErrMsg_SpotColorSetIsInUseByJob", _resourceCulture);
            }
        }
        
        public static string ErrMsg_SpotColorSetIsInUseByWorkflow {
            get {
                return ResourceManager.GetString("ErrMsg_SpotColorSetIsInUseByWorkflow", _resourceCulture);
            }
        }
        
        public static string ErrMsg_SpotSet_DBDirectoryNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_SpotSet_DBDirectoryNotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_SpotStrip_Requires_SpotColorsInImage {
            get {
                return ResourceManager.GetString("ErrMsg_SpotStrip_Requires_SpotColorsInImage", _resourceCulture);
            }
        }
        
        public static string ErrMsg_StandardDetailIDNotFoundInDB {
            get {
                return ResourceManager.GetString("ErrMsg_StandardDetailIDNotFoundInDB", _resourceCulture);
            }
        }
        
        public static string ErrMsg_StandardDetailInUse {
            get {
                return ResourceManager.GetString("ErrMsg_StandardDetailInUse", _resourceCulture);
            }
        }
        
        public static string ErrMsg_TechnicalErrorWithRelatedTechnicalLog {
            get {
                return ResourceManager.GetString("ErrMsg_TechnicalErrorWithRelatedTechnicalLog", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnableLoadStandardAndCaliContainer {
            get {
                return ResourceManager.GetString("ErrMsg_UnableLoadStandardAndCaliContainer", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnableSaveStandardAndCaliContainer {
            get {
                return ResourceManager.GetString("ErrMsg_UnableSaveStandardAndCaliContainer", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UndercoatModeNonWhiteNotAllowed {
            get {
                return ResourceManager.GetString("ErrMsg_UndercoatModeNonWhiteNotAllowed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Unexpected_End_Of_Job {
            get {
                return ResourceManager.GetString("ErrMsg_Unexpected_End_Of_Job", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnhandledException {
            get {
                return ResourceManager.GetString("ErrMsg_UnhandledException", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnhandledExceptionAppDomain {
            get {
                return ResourceManager.GetString("ErrMsg_UnhandledExceptionAppDomain", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnhandledExceptionAppThread {
            get {
                return ResourceManager.GetString("ErrMsg_UnhandledExceptionAppThread", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnknownColourDomain {
            get {
                return ResourceManager.GetString("ErrMsg_UnknownColourDomain", _resourceCulture);
            }
        }
        
        public static string ErrMsg_UnsupportedOpenColorStandardVersion {
            get {
                return ResourceManager.GetString("ErrMsg_UnsupportedOpenColorStandardVersion", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ValueLessThanZero {
            get {
                return ResourceManager.GetString("ErrMsg_ValueLessThanZero", _resourceCulture);
            }
        }
        
        public static string ErrMsg_WfNameExists {
            get {
                return ResourceManager.GetString("ErrMsg_WfNameExists", _resourceCulture);
            }
        }
        
        public static string ErrMsg_WfNotAssignedToHf {
            get {
                return ResourceManager.GetString("ErrMsg_WfNotAssignedToHf", _resourceCulture);
            }
        }
        
        public static string ErrMsg_WFPrinter_CalibrationFileWithInksNotSupportedByPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_WFPrinter_CalibrationFileWithInksNotSupportedByPrinter", _resourceCulture);
            }
        }
        
        public static string ErrMsg_WorkflowValidatorUnassignCaliSets {
            get {
                return ResourceManager.GetString("ErrMsg_WorkflowValidatorUnassignCaliSets", _resourceCulture);
            }
        }
        
        public static string ErrMsg_WrongCalibrationFile {
            get {
                return ResourceManager.GetString("ErrMsg_WrongCalibrationFile", _resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", _resourceCulture);
            }
        }
        
        public static string Error_AddFileToImage_FileIsCTAndImageHasNoLW {
            get {
                return ResourceManager.GetString("Error_AddFileToImage_FileIsCTAndImageHasNoLW", _resourceCulture);
            }
        }
        
        public static string Error_AddFileToImage_FileIsNotCTOrOneChannelImage {
            get {
                return ResourceManager.GetString("Error_AddFileToImage_FileIsNotCTOrOneChannelImage", _resourceCulture);
            }
        }
        
        public static string Error_AddFileToImage_FileIsNotImage {
            get {
                return ResourceManager.GetString("Error_AddFileToImage_FileIsNotImage", _resourceCulture);
            }
        }
        
        public static string Error_AddFileToImage_Universal {
            get {
                return ResourceManager.GetString("Error_AddFileToImage_Universal", _resourceCulture);
            }
        }
        
        public static string Error_AddFileToImage_Universal_File {
            get {
                return ResourceManager.GetString("Error_AddFileToImage_Universal_File", _resourceCulture);
            }
        }
        
        public static string Error_AlreadyInCombination {
            get {
                return ResourceManager.GetString("Error_AlreadyInCombination", _resourceCulture);
            }
        }
        
        public static string ERROR_CouldNotCreateNestingTemplate {
            get {
                return ResourceManager.GetString("ERROR_CouldNotCreateNestingTemplate", _resourceCulture);
            }
        }
        
        public static string Error_CreateXmlJob {
            get {
                return ResourceManager.GetString("Error_CreateXmlJob", _resourceCulture);
            }
        }
        
        public static string Error_DatabaseError {
            get {
                return ResourceManager.GetString("Error_DatabaseError", _resourceCulture);
            }
        }
        
        public static string Error_DeletingMeasurementResult {
            get {
                return ResourceManager.GetString("Error_DeletingMeasurementResult", _resourceCulture);
            }
        }
        
        public static string Error_GettingMeasurementResult {
            get {
                return ResourceManager.GetString("Error_GettingMeasurementResult", _resourceCulture);
            }
        }
        
        public static string Error_InsertingEvaluationResults {
            get {
                return ResourceManager.GetString("Error_InsertingEvaluationResults", _resourceCulture);
            }
        }
        
        public static string Error_InsertingMeasurementResult {
            get {
                return ResourceManager.GetString("Error_InsertingMeasurementResult", _resourceCulture);
            }
        }
        
        public static string Error_LWShouldLeft {
            get {
                return ResourceManager.GetString("Error_LWShouldLeft", _resourceCulture);
            }
        }
        
        public static string ERROR_MediaMngmtFailed {
            get {
                return ResourceManager.GetString("ERROR_MediaMngmtFailed", _resourceCulture);
            }
        }
        
        public static string ERROR_MediaMngmtParentPaper {
            get {
                return ResourceManager.GetString("ERROR_MediaMngmtParentPaper", _resourceCulture);
            }
        }
        
        public static string ERROR_NestingStrategyNotFound {
            get {
                return ResourceManager.GetString("ERROR_NestingStrategyNotFound", _resourceCulture);
            }
        }
        
        public static string Error_NoCali {
            get {
                return ResourceManager.GetString("Error_NoCali", _resourceCulture);
            }
        }
        
        public static string Error_NoMeasurementResult {
            get {
                return ResourceManager.GetString("Error_NoMeasurementResult", _resourceCulture);
            }
        }
        
        public static string Error_NotImplemented {
            get {
                return ResourceManager.GetString("Error_NotImplemented", _resourceCulture);
            }
        }
        
        public static string Error_RemoveFileFromImage_OneFile {
            get {
                return ResourceManager.GetString("Error_RemoveFileFromImage_OneFile", _resourceCulture);
            }
        }
        
        public static string Error_RemoveFileFromImage_Universal {
            get {
                return ResourceManager.GetString("Error_RemoveFileFromImage_Universal", _resourceCulture);
            }
        }
        
        public static string Error_WriteFileInfo {
            get {
                return ResourceManager.GetString("Error_WriteFileInfo", _resourceCulture);
            }
        }
        
        public static string Error1 {
            get {
                return ResourceManager.GetString("Error1", _resourceCulture);
            }
        }
        
        public static string Error2 {
            get {
                return ResourceManager.GetString("Error2", _resourceCulture);
            }
        }
        
        public static string Error3 {
            get {
                return ResourceManager.GetString("Error3", _resourceCulture);
            }
        }
        
        public static string ErrorImportingFile {
            get {
                return ResourceManager.GetString("ErrorImportingFile", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_Descreening_InvalidChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Descreening_InvalidChannels", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_DotProof_Scaled {
            get {
                return ResourceManager.GetString("ErrorMsg_DotProof_Scaled", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageAddOnsValidator_InternalMeasurementStripNotSupportedWithSheetMedia {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageAddOnsValidator_InternalMeasurementStripNotSupportedWithSheetMedia", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageFileNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageFileNotFound", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageFileNotFoundNull {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageFileNotFoundNull", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_ChannelsDontMap {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_ChannelsDontMap", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_Prefix {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_Prefix", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_WrongColorSpace {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_WrongColorSpace", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_NoCMYKForMulticolorStrip {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_NoCMYKForMulticolorStrip", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_NoCMYKForSpotcolorMXNStrip {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_NoCMYKForSpotcolorMXNStrip", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_MultiStripIDAlliance {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_MultiStripIDAlliance", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_MultiStripOCMapping {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_MultiStripOCMapping", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_MultiStripDisabledChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_MultiStripDisabledChannels", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_MultiStripImageNotMapped {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_MultiStripImageNotMapped", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrip_MultiStripNotMapped {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrip_MultiStripNotMapped", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStripNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStripNotFound", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ImageStrips {
            get {
                return ResourceManager.GetString("ErrorMsg_ImageStrips", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_InternalMeasurementStripNotSupportedWithSheetMedia {
            get {
                return ResourceManager.GetString("ErrorMsg_InternalMeasurementStripNotSupportedWithSheetMedia", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobInvalidOpenColorFilter {
            get {
                return ResourceManager.GetString("ErrorMsg_JobInvalidOpenColorFilter", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobPaperSizeValidator_PrinterDoesNotSupportSameSizeAsMedia {
            get {
                return ResourceManager.GetString("ErrorMsg_JobPaperSizeValidator_PrinterDoesNotSupportSameSizeAsMedia", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobStrip_JobStripWithICCProfileNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_JobStrip_JobStripWithICCProfileNotSupported", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobStrip_Prefix {
            get {
                return ResourceManager.GetString("ErrorMsg_JobStrip_Prefix", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobStrip_WrongColorSpace {
            get {
                return ResourceManager.GetString("ErrorMsg_JobStrip_WrongColorSpace", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobStripNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_JobStripNotFound", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_JobStripsValidator_InternalMeasurementStripNotSupportedWithSheetMedia {
            get {
                return ResourceManager.GetString("ErrorMsg_JobStripsValidator_InternalMeasurementStripNotSupportedWithSheetMedia", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_License_Expiered {
            get {
                return ResourceManager.GetString("ErrorMsg_License_Expiered", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC {
            get {
                return ResourceManager.GetString("ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_NoCalibrationSet {
            get {
                return ResourceManager.GetString("ErrorMsg_NoCalibrationSet", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_80600DotProofPrintMode {
            get {
                return ResourceManager.GetString("ErrorMsg_80600DotProofPrintMode", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_NoCalibrationSetWF {
            get {
                return ResourceManager.GetString("ErrorMsg_NoCalibrationSetWF", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_NoLicenseForSpotColor {
            get {
                return ResourceManager.GetString("ErrorMsg_NoLicenseForSpotColor", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_PaperSizeIDNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_PaperSizeIDNotFound", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_PaperTypeIDNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_PaperTypeIDNotFound", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_PrinterLic {
            get {
                return ResourceManager.GetString("ErrorMsg_PrinterLic", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_PrinterRollMismatch {
            get {
                return ResourceManager.GetString("ErrorMsg_PrinterRollMismatch", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_PrinterSheetMismatch {
            get {
                return ResourceManager.GetString("ErrorMsg_PrinterSheetMismatch", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ProofStandardValidator_NoM1Device {
            get {
                return ResourceManager.GetString("ErrorMsg_ProofStandardValidator_NoM1Device", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching {
            get {
                return ResourceManager.GetString("ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_ProofVerification_MJM_Prefix {
            get {
                return ResourceManager.GetString("ErrorMsg_ProofVerification_MJM_Prefix", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_SameICC {
            get {
                return ResourceManager.GetString("ErrorMsg_SameICC", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_SpotColorTypeNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_SpotColorTypeNotSupported", _resourceCulture);
            }
        }
        
        public static string ErrorMsg_Strip_MeasureChartCombination {
            get {
                return ResourceManager.GetString("ErrorMsg_Strip_MeasureChartCombination", _resourceCulture);
            }
        }
    }
}
