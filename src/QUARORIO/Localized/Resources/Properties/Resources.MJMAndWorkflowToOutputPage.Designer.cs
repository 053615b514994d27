namespace QUARORIO.Localized.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string MJMAndWorkflowValidatorErrorMessage_MxdProfileIsNotValidDotProofProfile {
            get {
                return ResourceManager.GetString("MJMAndWorkflowValidatorErrorMessage_MxdProfileIsNotValidDotProofProfile", _resourceCulture);
            }
        }
        
        public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportMeasurementDeviceFilter {
            get {
                return ResourceManager.GetString("MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportMeasurementDeviceFilter" +
                        "", _resourceCulture);
            }
        }
        
        public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode {
            get {
                return ResourceManager.GetString("MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPr" +
                        "intMode", _resourceCulture);
            }
        }
        
        public static string MJMAndWorkflowValidatorErrorMessage_MxnProfileIsNotValidContoneProfile {
            get {
                return ResourceManager.GetString("MJMAndWorkflowValidatorErrorMessage_MxnProfileIsNotValidContoneProfile", _resourceCulture);
            }
        }
        
        public static string MJMContoneNotPossible4Mxn {
            get {
                return ResourceManager.GetString("MJMContoneNotPossible4Mxn", _resourceCulture);
            }
        }
        
        public static string MJMOpenColorProofProfileRequiredForThisStripType {
            get {
                return ResourceManager.GetString("MJMOpenColorProofProfileRequiredForThisStripType", _resourceCulture);
            }
        }
        
        public static string MJMStripErrorLicenceForOpenColorMissingChangeStrip {
            get {
                return ResourceManager.GetString("MJMStripErrorLicenceForOpenColorMissingChangeStrip", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_InkDoesNotMatch {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_InkDoesNotMatch", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenAngleDoesNotMatch {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenAngleDoesNotMatch", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenAngleDoesNotMatchRIP {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenAngleDoesNotMatchRIP", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenResolutionDoesNotMatch {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenResolutionDoesNotMatch", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenResolutionDoesNotMatchRIP {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenResolutionDoesNotMatchRIP", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenRulingDoesNotMatch {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenRulingDoesNotMatch", _resourceCulture);
            }
        }
        
        public static string MJMValidationWarningMessage_ScreenRulingDoesNotMatchRIP {
            get {
                return ResourceManager.GetString("MJMValidationWarningMessage_ScreenRulingDoesNotMatchRIP", _resourceCulture);
            }
        }
        
        public static string ModeXPrint {
            get {
                return ResourceManager.GetString("ModeXPrint", _resourceCulture);
            }
        }
        
        public static string Module {
            get {
                return ResourceManager.GetString("Module", _resourceCulture);
            }
        }
        
        public static string MoveWorkflowDown {
            get {
                return ResourceManager.GetString("MoveWorkflowDown", _resourceCulture);
            }
        }
        
        public static string MoveWorkflowUp {
            get {
                return ResourceManager.GetString("MoveWorkflowUp", _resourceCulture);
            }
        }
        
        public static string Msg_CurrentUsage {
            get {
                return ResourceManager.GetString("Msg_CurrentUsage", _resourceCulture);
            }
        }
        
        public static string Msg_DefineHotfolder {
            get {
                return ResourceManager.GetString("Msg_DefineHotfolder", _resourceCulture);
            }
        }
        
        public static string Msg_DefinePrinter {
            get {
                return ResourceManager.GetString("Msg_DefinePrinter", _resourceCulture);
            }
        }
        
        public static string MSG_DeleteNestingTemplateConfirm {
            get {
                return ResourceManager.GetString("MSG_DeleteNestingTemplateConfirm", _resourceCulture);
            }
        }
        
        public static string Msg_HotfolderMigrationValidationFailed {
            get {
                return ResourceManager.GetString("Msg_HotfolderMigrationValidationFailed", _resourceCulture);
            }
        }
        
        public static string Msg_ImportPattern_Sucess {
            get {
                return ResourceManager.GetString("Msg_ImportPattern_Sucess", _resourceCulture);
            }
        }
        
        public static string Msg_NoFilesSelected {
            get {
                return ResourceManager.GetString("Msg_NoFilesSelected", _resourceCulture);
            }
        }
        
        public static string MultiColour {
            get {
                return ResourceManager.GetString("MultiColour", _resourceCulture);
            }
        }
        
        public static string MultiCopy {
            get {
                return ResourceManager.GetString("MultiCopy", _resourceCulture);
            }
        }
        
        public static string Multiple {
            get {
                return ResourceManager.GetString("Multiple", _resourceCulture);
            }
        }
        
        public static string MultipleSymbol {
            get {
                return ResourceManager.GetString("MultipleSymbol", _resourceCulture);
            }
        }
        
        public static string MultiplyChannels {
            get {
                return ResourceManager.GetString("MultiplyChannels", _resourceCulture);
            }
        }
        
        public static string MxnProfileType {
            get {
                return ResourceManager.GetString("MxnProfileType", _resourceCulture);
            }
        }
        
        public static string MxProcessing {
            get {
                return ResourceManager.GetString("MxProcessing", _resourceCulture);
            }
        }
        
        public static string MxProfile {
            get {
                return ResourceManager.GetString("MxProfile", _resourceCulture);
            }
        }
        
        public static string MxProfileForImageConversionSeparation {
            get {
                return ResourceManager.GetString("MxProfileForImageConversionSeparation", _resourceCulture);
            }
        }
        
        public static string MyDocuments {
            get {
                return ResourceManager.GetString("MyDocuments", _resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", _resourceCulture);
            }
        }
        
        public static string NameAlreadyExists {
            get {
                return ResourceManager.GetString("NameAlreadyExists", _resourceCulture);
            }
        }
        
        public static string NaturalDryingTime {
            get {
                return ResourceManager.GetString("NaturalDryingTime", _resourceCulture);
            }
        }
        
        public static string NaturalDryingTimeForWedge {
            get {
                return ResourceManager.GetString("NaturalDryingTimeForWedge", _resourceCulture);
            }
        }
        
        public static string NColorSpotColorOnly {
            get {
                return ResourceManager.GetString("NColorSpotColorOnly", _resourceCulture);
            }
        }
        
        public static string Nesting {
            get {
                return ResourceManager.GetString("Nesting", _resourceCulture);
            }
        }
        
        public static string Nesting_UnableToPlace {
            get {
                return ResourceManager.GetString("Nesting_UnableToPlace", _resourceCulture);
            }
        }
        
        public static string NestingAnalyzerJobsTemplateIdNotFound {
            get {
                return ResourceManager.GetString("NestingAnalyzerJobsTemplateIdNotFound", _resourceCulture);
            }
        }
        
        public static string NestingImagePlacedPaperUsage {
            get {
                return ResourceManager.GetString("NestingImagePlacedPaperUsage", _resourceCulture);
            }
        }
        
        public static string NestingNameAndId {
            get {
                return ResourceManager.GetString("NestingNameAndId", _resourceCulture);
            }
        }
        
        public static string NestingStartegyName_Auto {
            get {
                return ResourceManager.GetString("NestingStartegyName_Auto", _resourceCulture);
            }
        }
        
        public static string NestingStartegyName_Clustering {
            get {
                return ResourceManager.GetString("NestingStartegyName_Clustering", _resourceCulture);
            }
        }
        
        public static string NestingStartegyName_OneImagePerPrint {
            get {
                return ResourceManager.GetString("NestingStartegyName_OneImagePerPrint", _resourceCulture);
            }
        }
        
        public static string NestingStategyParamsCannotBeEdited {
            get {
                return ResourceManager.GetString("NestingStategyParamsCannotBeEdited", _resourceCulture);
            }
        }
        
        public static string NestingStrategyAuto {
            get {
                return ResourceManager.GetString("NestingStrategyAuto", _resourceCulture);
            }
        }
        
        public static string NestingStrategyClustering {
            get {
                return ResourceManager.GetString("NestingStrategyClustering", _resourceCulture);
            }
        }
        
        public static string NestingStrategyName_OneInputFilePerJob {
            get {
                return ResourceManager.GetString("NestingStrategyName_OneInputFilePerJob", _resourceCulture);
            }
        }
        
        public static string NestingStrategyName_SingleLine {
            get {
                return ResourceManager.GetString("NestingStrategyName_SingleLine", _resourceCulture);
            }
        }
        
        public static string NestingStrategyOneImage {
            get {
                return ResourceManager.GetString("NestingStrategyOneImage", _resourceCulture);
            }
        }
        
        public static string NestingTemplateDeserializationFailed {
            get {
                return ResourceManager.GetString("NestingTemplateDeserializationFailed", _resourceCulture);
            }
        }
        
        public static string NestingTemplateDeserialize {
            get {
                return ResourceManager.GetString("NestingTemplateDeserialize", _resourceCulture);
            }
        }
        
        public static string NestingTemplateFileFilter {
            get {
                return ResourceManager.GetString("NestingTemplateFileFilter", _resourceCulture);
            }
        }
        
        public static string NestingTemplateImportViewControl_JobControlStrip_CheckboxText {
            get {
                return ResourceManager.GetString("NestingTemplateImportViewControl_JobControlStrip_CheckboxText", _resourceCulture);
            }
        }
        
        public static string NestingTemplateImportViewControl_JobLabel_CheckboxText {
            get {
                return ResourceManager.GetString("NestingTemplateImportViewControl_JobLabel_CheckboxText", _resourceCulture);
            }
        }
        
        public static string NestingTemplateImportViewControl_UseMeasurableAreaForNestingStrips_CheckboxText {
            get {
                return ResourceManager.GetString("NestingTemplateImportViewControl_UseMeasurableAreaForNestingStrips_CheckboxText", _resourceCulture);
            }
        }
        
        public static string NestingTemplatePoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("NestingTemplatePoolRemoveFromDbFailed", _resourceCulture);
            }
        }
        
        public static string NestingTemplatePoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("NestingTemplatePoolWriteToDbFailed", _resourceCulture);
            }
        }
        
        public static string NestingTemplateSerializationFailed {
            get {
                return ResourceManager.GetString("NestingTemplateSerializationFailed", _resourceCulture);
            }
        }
        
        public static string NestingTemplateValidator_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("NestingTemplateValidator_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        
        public static string NestingTemplInUseAppendix {
            get {
                return ResourceManager.GetString("NestingTemplInUseAppendix", _resourceCulture);
            }
        }
        
        public static string NestingTemplMgmtDlg__buttonExport_Click_SaveDialogTitle {
            get {
                return ResourceManager.GetString("NestingTemplMgmtDlg__buttonExport_Click_SaveDialogTitle", _resourceCulture);
            }
        }
        
        public static string NestingTemplMgmtDlg__buttonImport_Click_OpenDialogTitle {
            get {
                return ResourceManager.GetString("NestingTemplMgmtDlg__buttonImport_Click_OpenDialogTitle", _resourceCulture);
            }
        }
        
        public static string NestingWfNestingStrategyStoppedAdding {
            get {
                return ResourceManager.GetString("NestingWfNestingStrategyStoppedAdding", _resourceCulture);
            }
        }
        
        public static string NestingWfProofTypeNotFitPrinter {
            get {
                return ResourceManager.GetString("NestingWfProofTypeNotFitPrinter", _resourceCulture);
            }
        }
        
        public static string NestingWfSpotColorSettingsNotMatch {
            get {
                return ResourceManager.GetString("NestingWfSpotColorSettingsNotMatch", _resourceCulture);
            }
        }
        
        public static string NewFilterTemplateName {
            get {
                return ResourceManager.GetString("NewFilterTemplateName", _resourceCulture);
            }
        }
        
        public static string NewHotfolderName {
            get {
                return ResourceManager.GetString("NewHotfolderName", _resourceCulture);
            }
        }
        
        public static string NewJob_ToMuchPagesInAllImages {
            get {
                return ResourceManager.GetString("NewJob_ToMuchPagesInAllImages", _resourceCulture);
            }
        }
        
        public static string NewJob_ToMuchPagesInSomeImages {
            get {
                return ResourceManager.GetString("NewJob_ToMuchPagesInSomeImages", _resourceCulture);
            }
        }
        
        public static string NewJobsStarter_FailedJobSerialize {
            get {
                return ResourceManager.GetString("NewJobsStarter_FailedJobSerialize", _resourceCulture);
            }
        }
        
        public static string NewJobsStarter_NoImageXmlFromJob {
            get {
                return ResourceManager.GetString("NewJobsStarter_NoImageXmlFromJob", _resourceCulture);
            }
        }
        
        public static string NewJobsStarter_NoJobsFromFiles {
            get {
                return ResourceManager.GetString("NewJobsStarter_NoJobsFromFiles", _resourceCulture);
            }
        }
        
        public static string NewJobStarter_WriteFrameXmlToDBFailed {
            get {
                return ResourceManager.GetString("NewJobStarter_WriteFrameXmlToDBFailed", _resourceCulture);
            }
        }
        
        public static string NewJobStarter_WriteJobXmlToDBFailed {
            get {
                return ResourceManager.GetString("NewJobStarter_WriteJobXmlToDBFailed", _resourceCulture);
            }
        }
        
        public static string NewManualJobCreation_OrAddImageToExistingJob_NoActiveCalibrationSetsAvaliable_MessageBox {
            get {
                return ResourceManager.GetString("NewManualJobCreation_OrAddImageToExistingJob_NoActiveCalibrationSetsAvaliable_MessageBox" +
                        "", _resourceCulture);
            }
        }
        
        public static string NewScreenSetName {
            get {
                return ResourceManager.GetString("NewScreenSetName", _resourceCulture);
            }
        }
        
        public static string NewWorkflowName {
            get {
                return ResourceManager.GetString("NewWorkflowName", _resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", _resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", _resourceCulture);
            }
        }
        
        public static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", _resourceCulture);
            }
        }
        
        public static string NoEcdConnection {
            get {
                return ResourceManager.GetString("NoEcdConnection", _resourceCulture);
            }
        }
        
        public static string NoImageSelected {
            get {
                return ResourceManager.GetString("NoImageSelected", _resourceCulture);
            }
        }
        
        public static string NoInternalDevice {
            get {
                return ResourceManager.GetString("NoInternalDevice", _resourceCulture);
            }
        }
        
        public static string NoJobInHistory {
            get {
                return ResourceManager.GetString("NoJobInHistory", _resourceCulture);
            }
        }
        
        public static string NoMeasure {
            get {
                return ResourceManager.GetString("NoMeasure", _resourceCulture);
            }
        }
        
        public static string NoMessage {
            get {
                return ResourceManager.GetString("NoMessage", _resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", _resourceCulture);
            }
        }
        
        public static string None2 {
            get {
                return ResourceManager.GetString("None2", _resourceCulture);
            }
        }
        
        public static string NoNesting {
            get {
                return ResourceManager.GetString("NoNesting", _resourceCulture);
            }
        }
        
        public static string NoNestingTemplate {
            get {
                return ResourceManager.GetString("NoNestingTemplate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NonProdArrow {
            get {
                object obj = ResourceManager.GetObject("NonProdArrow", _resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NoPdfX_Filter {
            get {
                return ResourceManager.GetString("NoPdfX_Filter", _resourceCulture);
            }
        }
        
        public static string NothingForRedo {
            get {
                return ResourceManager.GetString("NothingForRedo", _resourceCulture);
            }
        }
        
        public static string NoUnitId {
            get {
                return ResourceManager.GetString("NoUnitId", _resourceCulture);
            }
        }
        
        public static string NoVersionInfoFound {
            get {
                return ResourceManager.GetString("NoVersionInfoFound", _resourceCulture);
            }
        }
        
        public static string NoWorkflowConnected {
            get {
                return ResourceManager.GetString("NoWorkflowConnected", _resourceCulture);
            }
        }
        
        public static string NozzlePatternAfter {
            get {
                return ResourceManager.GetString("NozzlePatternAfter", _resourceCulture);
            }
        }
        
        public static string NozzlePatternBefore {
            get {
                return ResourceManager.GetString("NozzlePatternBefore", _resourceCulture);
            }
        }
        
        public static string NozzleTest {
            get {
                return ResourceManager.GetString("NozzleTest", _resourceCulture);
            }
        }
        
        public static string NozzleTestFrequencyInJobs {
            get {
                return ResourceManager.GetString("NozzleTestFrequencyInJobs", _resourceCulture);
            }
        }
        
        public static string NumberFilesConsecutively {
            get {
                return ResourceManager.GetString("NumberFilesConsecutively", _resourceCulture);
            }
        }
        
        public static string NumberOfPage {
            get {
                return ResourceManager.GetString("NumberOfPage", _resourceCulture);
            }
        }
        
        public static string NumberOfPasses {
            get {
                return ResourceManager.GetString("NumberOfPasses", _resourceCulture);
            }
        }
        
        public static string OffsetTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("OffsetTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string OffsetTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("OffsetTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string OFFtimemode {
            get {
                return ResourceManager.GetString("OFFtimemode", _resourceCulture);
            }
        }
        
        public static string OFFtimemodeDescription {
            get {
                return ResourceManager.GetString("OFFtimemodeDescription", _resourceCulture);
            }
        }
        
        public static string OKI_C9500 {
            get {
                return ResourceManager.GetString("OKI_C9500", _resourceCulture);
            }
        }
        
        public static string OKI_C96x0 {
            get {
                return ResourceManager.GetString("OKI_C96x0", _resourceCulture);
            }
        }
        
        public static string OKIScreens {
            get {
                return ResourceManager.GetString("OKIScreens", _resourceCulture);
            }
        }
        
        public static string OKIScreenUsedByPrinter {
            get {
                return ResourceManager.GetString("OKIScreenUsedByPrinter", _resourceCulture);
            }
        }
        
        public static string OneBit {
            get {
                return ResourceManager.GetString("OneBit", _resourceCulture);
            }
        }
        
        public static string OneBitList_ButtonText_Research {
            get {
                return ResourceManager.GetString("OneBitList_ButtonText_Research", _resourceCulture);
            }
        }
        
        public static string OneBitList_Header_Color {
            get {
                return ResourceManager.GetString("OneBitList_Header_Color", _resourceCulture);
            }
        }
        
        public static string OneBitList_Header_ScreenAngle {
            get {
                return ResourceManager.GetString("OneBitList_Header_ScreenAngle", _resourceCulture);
            }
        }
        
        public static string OneBitList_Header_ScreenSize {
            get {
                return ResourceManager.GetString("OneBitList_Header_ScreenSize", _resourceCulture);
            }
        }
        
        public static string OneBitList_Header_ScreenType {
            get {
                return ResourceManager.GetString("OneBitList_Header_ScreenType", _resourceCulture);
            }
        }
        
        public static string OneBitList_Header_Unit {
            get {
                return ResourceManager.GetString("OneBitList_Header_Unit", _resourceCulture);
            }
        }
        
        public static string OneBitList_ProofType {
            get {
                return ResourceManager.GetString("OneBitList_ProofType", _resourceCulture);
            }
        }
        
        public static string OneBitList_RasterState_sptFull {
            get {
                return ResourceManager.GetString("OneBitList_RasterState_sptFull", _resourceCulture);
            }
        }
        
        public static string OneBitList_RasterState_sptNo {
            get {
                return ResourceManager.GetString("OneBitList_RasterState_sptNo", _resourceCulture);
            }
        }
        
        public static string OneBitList_RasterState_sptScreen {
            get {
                return ResourceManager.GetString("OneBitList_RasterState_sptScreen", _resourceCulture);
            }
        }
        
        public static string OneBitList_RasterState_sptSearch {
            get {
                return ResourceManager.GetString("OneBitList_RasterState_sptSearch", _resourceCulture);
            }
        }
        
        public static string OneBitPage_ScreenSetComboBox_DefaultText {
            get {
                return ResourceManager.GetString("OneBitPage_ScreenSetComboBox_DefaultText", _resourceCulture);
            }
        }
        
        public static string OneBitStripImportFilesFilter {
            get {
                return ResourceManager.GetString("OneBitStripImportFilesFilter", _resourceCulture);
            }
        }
        
        public static string OnHold {
            get {
                return ResourceManager.GetString("OnHold", _resourceCulture);
            }
        }
        
        public static string Opacity {
            get {
                return ResourceManager.GetString("Opacity", _resourceCulture);
            }
        }
        
        public static string Opacity1 {
            get {
                return ResourceManager.GetString("Opacity1", _resourceCulture);
            }
        }
        
        public static string OpenColorVerification_AvgDeltaE {
            get {
                return ResourceManager.GetString("OpenColorVerification_AvgDeltaE", _resourceCulture);
            }
        }
        
        public static string OpenColorVerification_MaxDeltaE {
            get {
                return ResourceManager.GetString("OpenColorVerification_MaxDeltaE", _resourceCulture);
            }
        }
        
        public static string OpenFileDialog_FileNameLbl {
            get {
                return ResourceManager.GetString("OpenFileDialog_FileNameLbl", _resourceCulture);
            }
        }
        
        public static string OpenFileDialog_FileTypeLbl {
            get {
                return ResourceManager.GetString("OpenFileDialog_FileTypeLbl", _resourceCulture);
            }
        }
        
        public static string OpenFileDialogEx_Title {
            get {
                return ResourceManager.GetString("OpenFileDialogEx_Title", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_CouldNotProduceImages {
            get {
                return ResourceManager.GetString("OpenImageDialog_CouldNotProduceImages", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Device_DefaultDescription {
            get {
                return ResourceManager.GetString("OpenImageDialog_Device_DefaultDescription", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Device_DefaultName {
            get {
                return ResourceManager.GetString("OpenImageDialog_Device_DefaultName", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_ImagesWithWarning {
            get {
                return ResourceManager.GetString("OpenImageDialog_ImagesWithWarning", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_ImageType_DefaultDescription {
            get {
                return ResourceManager.GetString("OpenImageDialog_ImageType_DefaultDescription", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_ImageType_DefaultName {
            get {
                return ResourceManager.GetString("OpenImageDialog_ImageType_DefaultName", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_NotRecognizedImages {
            get {
                return ResourceManager.GetString("OpenImageDialog_NotRecognizedImages", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Pattern_DefaultDescription {
            get {
                return ResourceManager.GetString("OpenImageDialog_Pattern_DefaultDescription", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Pattern_DefaultName {
            get {
                return ResourceManager.GetString("OpenImageDialog_Pattern_DefaultName", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_RecognizedImages {
            get {
                return ResourceManager.GetString("OpenImageDialog_RecognizedImages", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Views_Details {
            get {
                return ResourceManager.GetString("OpenImageDialog_Views_Details", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Views_LargeIcons {
            get {
                return ResourceManager.GetString("OpenImageDialog_Views_LargeIcons", _resourceCulture);
            }
        }
        
        public static string OpenImageDialog_Views_List {
            get {
                return ResourceManager.GetString("OpenImageDialog_Views_List", _resourceCulture);
            }
        }
        
        public static string OperationProgress_ActivateUpdates {
            get {
                return ResourceManager.GetString("OperationProgress_ActivateUpdates", _resourceCulture);
            }
        }
        
        public static string OperationProgress_Create_Defaults {
            get {
                return ResourceManager.GetString("OperationProgress_Create_Defaults", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreateCaliContainers {
            get {
                return ResourceManager.GetString("OperationProgress_CreateCaliContainers", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreatePaperPool {
            get {
                return ResourceManager.GetString("OperationProgress_CreatePaperPool", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreatePrinters {
            get {
                return ResourceManager.GetString("OperationProgress_CreatePrinters", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreatePrintersCalibrations {
            get {
                return ResourceManager.GetString("OperationProgress_CreatePrintersCalibrations", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreatePrintersPaper {
            get {
                return ResourceManager.GetString("OperationProgress_CreatePrintersPaper", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreatePrinterTypes {
            get {
                return ResourceManager.GetString("OperationProgress_CreatePrinterTypes", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreateSpotColors {
            get {
                return ResourceManager.GetString("OperationProgress_CreateSpotColors", _resourceCulture);
            }
        }
        
        public static string OperationProgress_CreateStandards {
            get {
                return ResourceManager.GetString("OperationProgress_CreateStandards", _resourceCulture);
            }
        }
        
        public static string OperationProgress_DeleteFiles {
            get {
                return ResourceManager.GetString("OperationProgress_DeleteFiles", _resourceCulture);
            }
        }
        
        public static string OperationProgress_FinalizingWorkflowsUpdate {
            get {
                return ResourceManager.GetString("OperationProgress_FinalizingWorkflowsUpdate", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitDefaults {
            get {
                return ResourceManager.GetString("OperationProgress_InitDefaults", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitDynamicPaperPrintModes {
            get {
                return ResourceManager.GetString("OperationProgress_InitDynamicPaperPrintModes", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitHotfolders {
            get {
                return ResourceManager.GetString("OperationProgress_InitHotfolders", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitPatterns {
            get {
                return ResourceManager.GetString("OperationProgress_InitPatterns", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitPools {
            get {
                return ResourceManager.GetString("OperationProgress_InitPools", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitPrinterConnections {
            get {
                return ResourceManager.GetString("OperationProgress_InitPrinterConnections", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitPrintersPaperPool {
            get {
                return ResourceManager.GetString("OperationProgress_InitPrintersPaperPool", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitScreenSets {
            get {
                return ResourceManager.GetString("OperationProgress_InitScreenSets", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitSpotSets {
            get {
                return ResourceManager.GetString("OperationProgress_InitSpotSets", _resourceCulture);
            }
        }
        
        public static string OperationProgress_InitWorkflows {
            get {
                return ResourceManager.GetString("OperationProgress_InitWorkflows", _resourceCulture);
            }
        }
        
        public static string OperationProgress_PrepareWorkflowsForUpdate {
            get {
                return ResourceManager.GetString("OperationProgress_PrepareWorkflowsForUpdate", _resourceCulture);
            }
        }
        
        public static string OperationProgress_UpdateColorProof {
            get {
                return ResourceManager.GetString("OperationProgress_UpdateColorProof", _resourceCulture);
            }
        }
        
        public static string OperationProgress_UpdateSingleWorkflow {
            get {
                return ResourceManager.GetString("OperationProgress_UpdateSingleWorkflow", _resourceCulture);
            }
        }
        
        public static string OptiPaper {
            get {
                return ResourceManager.GetString("OptiPaper", _resourceCulture);
            }
        }
        
        public static string Output_FastArea_MediaLength {
            get {
                return ResourceManager.GetString("Output_FastArea_MediaLength", _resourceCulture);
            }
        }
        
        public static string Output_FastArea_MediaNotAvailable {
            get {
                return ResourceManager.GetString("Output_FastArea_MediaNotAvailable", _resourceCulture);
            }
        }
        
        public static string Output_FastArea_MediaWidth {
            get {
                return ResourceManager.GetString("Output_FastArea_MediaWidth", _resourceCulture);
            }
        }
        
        public static string OutputIccProfile {
            get {
                return ResourceManager.GetString("OutputIccProfile", _resourceCulture);
            }
        }
        
        public static string OutputIntentFilter {
            get {
                return ResourceManager.GetString("OutputIntentFilter", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_CaliLockedOnRemoval {
            get {
                return ResourceManager.GetString("OutputPage_Error_CaliLockedOnRemoval", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_CaliSetLockedOnEdit {
            get {
                return ResourceManager.GetString("OutputPage_Error_CaliSetLockedOnEdit", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_CaliSetLockedOnRemoval {
            get {
                return ResourceManager.GetString("OutputPage_Error_CaliSetLockedOnRemoval", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_MediaLockedOnEdit {
            get {
                return ResourceManager.GetString("OutputPage_Error_MediaLockedOnEdit", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_MediaLockedOnRemoval {
            get {
                return ResourceManager.GetString("OutputPage_Error_MediaLockedOnRemoval", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_PrinterLockedOnPaperChange {
            get {
                return ResourceManager.GetString("OutputPage_Error_PrinterLockedOnPaperChange", _resourceCulture);
            }
        }
        
        public static string OutputPage_Error_PrinterLockedOnRemove {
            get {
                return ResourceManager.GetString("OutputPage_Error_PrinterLockedOnRemove", _resourceCulture);
            }
        }
    }
}
