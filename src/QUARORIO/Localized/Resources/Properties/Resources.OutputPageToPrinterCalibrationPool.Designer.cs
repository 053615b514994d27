namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
        
        public static string OutputPage_Error_PrinterLockedOnSettingsChange {
            get {
                return ResourceManager.GetString("OutputPage_Error_PrinterLockedOnSettingsChange", _resourceCulture);
            }
        }
        
        public static string OutputPage_WhiteLinWizard_Tooltip {
            get {
                return ResourceManager.GetString("OutputPage_WhiteLinWizard_Tooltip", _resourceCulture);
            }
        }
        
        public static string OutputView_DeletePrinterMessageConfirmation_NoJobsNoWorkflows {
            get {
                return ResourceManager.GetString("OutputView_DeletePrinterMessageConfirmation_NoJobsNoWorkflows", _resourceCulture);
            }
        }
        
        public static string OutputView_DeletePrinterMessageConfirmation_WithJobsNoWorkflows {
            get {
                return ResourceManager.GetString("OutputView_DeletePrinterMessageConfirmation_WithJobsNoWorkflows", _resourceCulture);
            }
        }
        
        public static string Overprint {
            get {
                return ResourceManager.GetString("Overprint", _resourceCulture);
            }
        }
        
        public static string Overprint_Desc {
            get {
                return ResourceManager.GetString("Overprint_Desc", _resourceCulture);
            }
        }
        
        public static string OverprintBlackLineArtLevel {
            get {
                return ResourceManager.GetString("OverprintBlackLineArtLevel", _resourceCulture);
            }
        }
        
        public static string OverprintBlackLineArtLevelMessage {
            get {
                return ResourceManager.GetString("OverprintBlackLineArtLevelMessage", _resourceCulture);
            }
        }
        
        public static string OverprintTextBlackLevel {
            get {
                return ResourceManager.GetString("OverprintTextBlackLevel", _resourceCulture);
            }
        }
        
        public static string OverprintTextBlackLevelMessage {
            get {
                return ResourceManager.GetString("OverprintTextBlackLevelMessage", _resourceCulture);
            }
        }
        
        public static string Overview {
            get {
                return ResourceManager.GetString("Overview", _resourceCulture);
            }
        }
        
        public static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", _resourceCulture);
            }
        }
        
        public static string OverwriteExistingFile {
            get {
                return ResourceManager.GetString("OverwriteExistingFile", _resourceCulture);
            }
        }
        
        public static string Page {
            get {
                return ResourceManager.GetString("Page", _resourceCulture);
            }
        }
        
        public static string PageDryingTime {
            get {
                return ResourceManager.GetString("PageDryingTime", _resourceCulture);
            }
        }
        
        public static string Paper {
            get {
                return ResourceManager.GetString("Paper", _resourceCulture);
            }
        }
        
        public static string Paper_Mismatch_OnlyPrinterMedium {
            get {
                return ResourceManager.GetString("Paper_Mismatch_OnlyPrinterMedium", _resourceCulture);
            }
        }
        
        public static string PaperChangeDialog_LoadedPaperNotAvailable {
            get {
                return ResourceManager.GetString("PaperChangeDialog_LoadedPaperNotAvailable", _resourceCulture);
            }
        }
        
        public static string PaperChangeDialog_Property_SyncWithPrinter {
            get {
                return ResourceManager.GetString("PaperChangeDialog_Property_SyncWithPrinter", _resourceCulture);
            }
        }
        
        public static string PaperFeed {
            get {
                return ResourceManager.GetString("PaperFeed", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustment {
            get {
                return ResourceManager.GetString("PaperFeedAdjustment", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustmentIteration {
            get {
                return ResourceManager.GetString("PaperFeedAdjustmentIteration", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustmentMilimeter {
            get {
                return ResourceManager.GetString("PaperFeedAdjustmentMilimeter", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustmentMode {
            get {
                return ResourceManager.GetString("PaperFeedAdjustmentMode", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustmentModeDescription {
            get {
                return ResourceManager.GetString("PaperFeedAdjustmentModeDescription", _resourceCulture);
            }
        }
        
        public static string PaperFeedAdjustmentPercent {
            get {
                return ResourceManager.GetString("PaperFeedAdjustmentPercent", _resourceCulture);
            }
        }
        
        public static string PaperFeedCorrection {
            get {
                return ResourceManager.GetString("PaperFeedCorrection", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_AdditionalSizeCheck {
            get {
                return ResourceManager.GetString("PaperJobSize_AdditionalSizeCheck", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Col_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_Col_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_ColSize_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_ColSize_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Custom {
            get {
                return ResourceManager.GetString("PaperJobSize_Custom", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Landscape_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_Landscape_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Paper_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_Paper_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_PaperSize_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_PaperSize_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Portrait_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_Portrait_Text", _resourceCulture);
            }
        }
        
        public static string PaperJobSize_Roll_Text {
            get {
                return ResourceManager.GetString("PaperJobSize_Roll_Text", _resourceCulture);
            }
        }
        
        public static string PaperMismatch_HoldPrinter {
            get {
                return ResourceManager.GetString("PaperMismatch_HoldPrinter", _resourceCulture);
            }
        }
        
        public static string PaperMismatch_IgnorePrinter {
            get {
                return ResourceManager.GetString("PaperMismatch_IgnorePrinter", _resourceCulture);
            }
        }
        
        public static string PaperMismatch_MediumNotAvailable {
            get {
                return ResourceManager.GetString("PaperMismatch_MediumNotAvailable", _resourceCulture);
            }
        }
        
        public static string PaperMismatch_Solve {
            get {
                return ResourceManager.GetString("PaperMismatch_Solve", _resourceCulture);
            }
        }
        
        public static string PaperMismatch_UsePrinter {
            get {
                return ResourceManager.GetString("PaperMismatch_UsePrinter", _resourceCulture);
            }
        }
        
        public static string PaperMismatchAction {
            get {
                return ResourceManager.GetString("PaperMismatchAction", _resourceCulture);
            }
        }
        
        public static string PaperPath_Cassette {
            get {
                return ResourceManager.GetString("PaperPath_Cassette", _resourceCulture);
            }
        }
        
        public static string PaperPath_Manual {
            get {
                return ResourceManager.GetString("PaperPath_Manual", _resourceCulture);
            }
        }
        
        public static string PaperPath_ManualFront {
            get {
                return ResourceManager.GetString("PaperPath_ManualFront", _resourceCulture);
            }
        }
        
        public static string PaperPath_ManualTop {
            get {
                return ResourceManager.GetString("PaperPath_ManualTop", _resourceCulture);
            }
        }
        
        public static string PaperPath_PrinterDefault {
            get {
                return ResourceManager.GetString("PaperPath_PrinterDefault", _resourceCulture);
            }
        }
        
        public static string PaperPath_Rear {
            get {
                return ResourceManager.GetString("PaperPath_Rear", _resourceCulture);
            }
        }
        
        public static string PaperPath_Roll {
            get {
                return ResourceManager.GetString("PaperPath_Roll", _resourceCulture);
            }
        }
        
        public static string PaperPath_Thick {
            get {
                return ResourceManager.GetString("PaperPath_Thick", _resourceCulture);
            }
        }
        
        public static string PaperPath_Tray_1 {
            get {
                return ResourceManager.GetString("PaperPath_Tray_1", _resourceCulture);
            }
        }
        
        public static string PaperPath_Tray_2 {
            get {
                return ResourceManager.GetString("PaperPath_Tray_2", _resourceCulture);
            }
        }
        
        public static string PaperPath_Tray_3 {
            get {
                return ResourceManager.GetString("PaperPath_Tray_3", _resourceCulture);
            }
        }
        
        public static string PaperPath_Tray_4 {
            get {
                return ResourceManager.GetString("PaperPath_Tray_4", _resourceCulture);
            }
        }
        
        public static string PaperPath_Tray_5 {
            get {
                return ResourceManager.GetString("PaperPath_Tray_5", _resourceCulture);
            }
        }
        
        public static string PaperThickness {
            get {
                return ResourceManager.GetString("PaperThickness", _resourceCulture);
            }
        }
        
        public static string PaperToDerivePrintModes {
            get {
                return ResourceManager.GetString("PaperToDerivePrintModes", _resourceCulture);
            }
        }
        
        public static string Parameter_Ntimes_Format {
            get {
                return ResourceManager.GetString("Parameter_Ntimes_Format", _resourceCulture);
            }
        }
        
        public static string ParentPaper {
            get {
                return ResourceManager.GetString("ParentPaper", _resourceCulture);
            }
        }
        
        public static string PartsPerMillimetre {
            get {
                return ResourceManager.GetString("PartsPerMillimetre", _resourceCulture);
            }
        }
        
        public static string PassesPerLine {
            get {
                return ResourceManager.GetString("PassesPerLine", _resourceCulture);
            }
        }
        
        public static string Patches_Label_Text {
            get {
                return ResourceManager.GetString("Patches_Label_Text", _resourceCulture);
            }
        }
        
        public static string PathsReplacementDialog_FormClosing_Cancel_Message {
            get {
                return ResourceManager.GetString("PathsReplacementDialog_FormClosing_Cancel_Message", _resourceCulture);
            }
        }
        
        public static string PatternController_PatternValidation_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("PatternController_PatternValidation_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        
        public static string PatternMissingCombinationFiles {
            get {
                return ResourceManager.GetString("PatternMissingCombinationFiles", _resourceCulture);
            }
        }
        
        public static string PatternNameAndId {
            get {
                return ResourceManager.GetString("PatternNameAndId", _resourceCulture);
            }
        }
        
        public static string PatternPoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("PatternPoolRemoveFromDbFailed", _resourceCulture);
            }
        }
        
        public static string PatternTemplateDeserializeFailed {
            get {
                return ResourceManager.GetString("PatternTemplateDeserializeFailed", _resourceCulture);
            }
        }
        
        public static string PatternTemplatePoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("PatternTemplatePoolWriteToDbFailed", _resourceCulture);
            }
        }
        
        public static string PatternTemplateSerializeFailed {
            get {
                return ResourceManager.GetString("PatternTemplateSerializeFailed", _resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", _resourceCulture);
            }
        }
        
        public static string PCIConformanceLevel {
            get {
                return ResourceManager.GetString("PCIConformanceLevel", _resourceCulture);
            }
        }
        
        public static string PDF {
            get {
                return ResourceManager.GetString("PDF", _resourceCulture);
            }
        }
        
        public static string PDFAutoFontReplacement {
            get {
                return ResourceManager.GetString("PDFAutoFontReplacement", _resourceCulture);
            }
        }
        
        public static string PDFBoundingBox {
            get {
                return ResourceManager.GetString("PDFBoundingBox", _resourceCulture);
            }
        }
        
        public static string PdfPropertyFilter {
            get {
                return ResourceManager.GetString("PdfPropertyFilter", _resourceCulture);
            }
        }
        
        public static string PdfX {
            get {
                return ResourceManager.GetString("PdfX", _resourceCulture);
            }
        }
        
        public static string PDFxProperty_1a {
            get {
                return ResourceManager.GetString("PDFxProperty_1a", _resourceCulture);
            }
        }
        
        public static string PDFxProperty_3 {
            get {
                return ResourceManager.GetString("PDFxProperty_3", _resourceCulture);
            }
        }
        
        public static string PercentLoadingFormat {
            get {
                return ResourceManager.GetString("PercentLoadingFormat", _resourceCulture);
            }
        }
        
        public static string PercentThroughTask {
            get {
                return ResourceManager.GetString("PercentThroughTask", _resourceCulture);
            }
        }
        
        public static string PerforationBarLenghtTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("PerforationBarLenghtTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string PerforationBarLenghtTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("PerforationBarLenghtTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string PerforationCutLenghtTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("PerforationCutLenghtTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string PerforationCutLenghtTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("PerforationCutLenghtTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string PerforationPressureTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("PerforationPressureTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string PhotoProofStandards {
            get {
                return ResourceManager.GetString("PhotoProofStandards", _resourceCulture);
            }
        }
        
        public static string PhotoShopDCS {
            get {
                return ResourceManager.GetString("PhotoShopDCS", _resourceCulture);
            }
        }
        
        public static string PhotoShopEPS {
            get {
                return ResourceManager.GetString("PhotoShopEPS", _resourceCulture);
            }
        }
        
        public static string PhotoshopFileNotRipped {
            get {
                return ResourceManager.GetString("PhotoshopFileNotRipped", _resourceCulture);
            }
        }
        
        public static string PlatenGap {
            get {
                return ResourceManager.GetString("PlatenGap", _resourceCulture);
            }
        }
        
        public static string PlatenGap_Large {
            get {
                return ResourceManager.GetString("PlatenGap_Large", _resourceCulture);
            }
        }
        
        public static string PlatenGap_Medium {
            get {
                return ResourceManager.GetString("PlatenGap_Medium", _resourceCulture);
            }
        }
        
        public static string PlatenGap_Minimum {
            get {
                return ResourceManager.GetString("PlatenGap_Minimum", _resourceCulture);
            }
        }
        
        public static string PlatenGap_Small {
            get {
                return ResourceManager.GetString("PlatenGap_Small", _resourceCulture);
            }
        }
        
        public static string PlatenGapDescription {
            get {
                return ResourceManager.GetString("PlatenGapDescription", _resourceCulture);
            }
        }
        
        public static string PleaseSelectOneImage {
            get {
                return ResourceManager.GetString("PleaseSelectOneImage", _resourceCulture);
            }
        }
        
        public static string Policy {
            get {
                return ResourceManager.GetString("Policy", _resourceCulture);
            }
        }
        
        public static string Pools_CreationFailure {
            get {
                return ResourceManager.GetString("Pools_CreationFailure", _resourceCulture);
            }
        }
        
        public static string Pools_NoObjectToInsert {
            get {
                return ResourceManager.GetString("Pools_NoObjectToInsert", _resourceCulture);
            }
        }
        
        public static string Pools_RemoveFailure {
            get {
                return ResourceManager.GetString("Pools_RemoveFailure", _resourceCulture);
            }
        }
        
        public static string PoolsCreationFailure {
            get {
                return ResourceManager.GetString("PoolsCreationFailure", _resourceCulture);
            }
        }
        
        public static string Portrait {
            get {
                return ResourceManager.GetString("Portrait", _resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", _resourceCulture);
            }
        }
        
        public static string PossibleReasons {
            get {
                return ResourceManager.GetString("PossibleReasons", _resourceCulture);
            }
        }
        
        public static string Postheatertemperature {
            get {
                return ResourceManager.GetString("Postheatertemperature", _resourceCulture);
            }
        }
        
        public static string PostheatertemperatureDescription {
            get {
                return ResourceManager.GetString("PostheatertemperatureDescription", _resourceCulture);
            }
        }
        
        public static string PostProcessing {
            get {
                return ResourceManager.GetString("PostProcessing", _resourceCulture);
            }
        }
        
        public static string PostProcessXmlFile {
            get {
                return ResourceManager.GetString("PostProcessXmlFile", _resourceCulture);
            }
        }
        
        public static string Postscript {
            get {
                return ResourceManager.GetString("Postscript", _resourceCulture);
            }
        }
        
        public static string PostScript_Screening {
            get {
                return ResourceManager.GetString("PostScript_Screening", _resourceCulture);
            }
        }
        
        public static string PowerCleanHeads {
            get {
                return ResourceManager.GetString("PowerCleanHeads", _resourceCulture);
            }
        }
        
        public static string PPD {
            get {
                return ResourceManager.GetString("PPD", _resourceCulture);
            }
        }
        
        public static string Pre_Linearization {
            get {
                return ResourceManager.GetString("Pre_Linearization", _resourceCulture);
            }
        }
        
        public static string PreferredProductionFocus {
            get {
                return ResourceManager.GetString("PreferredProductionFocus", _resourceCulture);
            }
        }
        
        public static string PreferThisAutoCaliThresholds {
            get {
                return ResourceManager.GetString("PreferThisAutoCaliThresholds", _resourceCulture);
            }
        }
        
        public static string Prefix {
            get {
                return ResourceManager.GetString("Prefix", _resourceCulture);
            }
        }
        
        public static string Preheatertemperature {
            get {
                return ResourceManager.GetString("Preheatertemperature", _resourceCulture);
            }
        }
        
        public static string PreheatertemperatureDescription {
            get {
                return ResourceManager.GetString("PreheatertemperatureDescription", _resourceCulture);
            }
        }
        
        public static string PreHeating {
            get {
                return ResourceManager.GetString("PreHeating", _resourceCulture);
            }
        }
        
        public static string AutoCaliPreCheck {
            get {
                return ResourceManager.GetString("AutoCaliPreCheck", _resourceCulture);
            }
        }
        
        public static string PreLinearization {
            get {
                return ResourceManager.GetString("PreLinearization", _resourceCulture);
            }
        }
        
        public static string PreLinFinishedUnsuccessfully {
            get {
                return ResourceManager.GetString("PreLinFinishedUnsuccessfully", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_AutoAccelLog {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_AutoAccelLog", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_AveragedE {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_AveragedE", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_ControlStrip {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_ControlStrip", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Disclaimeraction {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Disclaimeraction", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Disclaimerexplanation {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Disclaimerexplanation", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_JobName {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_JobName", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_JobState {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_JobState", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_MaxdE {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_MaxdE", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_MediaInJob {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_MediaInJob", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_MediaInPrinter {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_MediaInPrinter", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Result {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Result", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Result_Failed {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Result_Failed", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Result_Passed {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Result_Passed", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_ResultDependingOn {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_ResultDependingOn", _resourceCulture);
            }
        }
        
        public static string PrepareEmailTemplateXml_Type {
            get {
                return ResourceManager.GetString("PrepareEmailTemplateXml_Type", _resourceCulture);
            }
        }
        
        public static string PreparingMeasureCaliChart {
            get {
                return ResourceManager.GetString("PreparingMeasureCaliChart", _resourceCulture);
            }
        }
        
        public static string PreparingToMeasure {
            get {
                return ResourceManager.GetString("PreparingToMeasure", _resourceCulture);
            }
        }
        
        public static string Preprocessing {
            get {
                return ResourceManager.GetString("Preprocessing", _resourceCulture);
            }
        }
        
        public static string Preprocessing2 {
            get {
                return ResourceManager.GetString("Preprocessing2", _resourceCulture);
            }
        }
        
        public static string Presstek {
            get {
                return ResourceManager.GetString("Presstek", _resourceCulture);
            }
        }
        
        public static string PressureTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("PressureTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        
        public static string PressureTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("PressureTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        
        public static string Preview_ChannelPal_Avg {
            get {
                return ResourceManager.GetString("Preview_ChannelPal_Avg", _resourceCulture);
            }
        }
        
        public static string Preview_ChannelPal_Pos {
            get {
                return ResourceManager.GetString("Preview_ChannelPal_Pos", _resourceCulture);
            }
        }
        
        public static string Preview_Error_Critical {
            get {
                return ResourceManager.GetString("Preview_Error_Critical", _resourceCulture);
            }
        }
        
        public static string Preview_Error_Init {
            get {
                return ResourceManager.GetString("Preview_Error_Init", _resourceCulture);
            }
        }
        
        public static string Preview_Error_ReadBlock {
            get {
                return ResourceManager.GetString("Preview_Error_ReadBlock", _resourceCulture);
            }
        }
        
        public static string Preview_Load_Error_Text {
            get {
                return ResourceManager.GetString("Preview_Load_Error_Text", _resourceCulture);
            }
        }
        
        public static string Preview_NoSoftProof {
            get {
                return ResourceManager.GetString("Preview_NoSoftProof", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Channels {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Channels", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_DP {
            get {
                return ResourceManager.GetString("Preview_ToolTip_DP", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Filter {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Filter", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Filter_SpotColor {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Filter_SpotColor", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Hand {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Hand", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Pipette {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Pipette", _resourceCulture);
            }
        }
        
        public static string Preview_ToolTip_Zoom {
            get {
                return ResourceManager.GetString("Preview_ToolTip_Zoom", _resourceCulture);
            }
        }
        
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", _resourceCulture);
            }
        }
        
        public static string PrevJobImportHotFolderInaccessibleMsg {
            get {
                return ResourceManager.GetString("PrevJobImportHotFolderInaccessibleMsg", _resourceCulture);
            }
        }
        
        public static string Print_Head_Alignment_Adv {
            get {
                return ResourceManager.GetString("Print_Head_Alignment_Adv", _resourceCulture);
            }
        }
        
        public static string Print_Head_Alignment_Exp {
            get {
                return ResourceManager.GetString("Print_Head_Alignment_Exp", _resourceCulture);
            }
        }
        
        public static string PrintCaliChart {
            get {
                return ResourceManager.GetString("PrintCaliChart", _resourceCulture);
            }
        }
        
        public static string Printer {
            get {
                return ResourceManager.GetString("Printer", _resourceCulture);
            }
        }
        
        public static string Printer_NeedsCalibration {
            get {
                return ResourceManager.GetString("Printer_NeedsCalibration", _resourceCulture);
            }
        }
        
        public static string Printer_PrinterGeneralSettings_PrinterLabel_Text {
            get {
                return ResourceManager.GetString("Printer_PrinterGeneralSettings_PrinterLabel_Text", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_CuringIntensity {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_CuringIntensity", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_CuringIntensityDescription {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_CuringIntensityDescription", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_CuringMode {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_CuringMode", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_CuringModeDescription {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_CuringModeDescription", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_PaperFeedAmount {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_PaperFeedAmount", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_PaperFeedAmount_Desc {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_PaperFeedAmount_Desc", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_UVLampIrradiation {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_UVLampIrradiation", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_UVLampIrradiation_Desc {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_UVLampIrradiation_Desc", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSetting_PaperFeedAmount_Description {
            get {
                return ResourceManager.GetString("PrinterAdvancedSetting_PaperFeedAmount_Description", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanInterval {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanInterval", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanInterval_Description {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanInterval_Description", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanLevel {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanLevel", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanLevel_Description {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanLevel_Description", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanWhilePrinting {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanWhilePrinting", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_CleanWhilePrinting_Description {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_CleanWhilePrinting_Description", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_Description_ReturnToOrigin {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_Description_ReturnToOrigin", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_DryingFeed {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_DryingFeed", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_DryingFeed_Desc {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_DryingFeed_Desc", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_PaperFeed {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_PaperFeed", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_PaperFeed_Description {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_PaperFeed_Description", _resourceCulture);
            }
        }
        
        public static string PrinterAdvancedSettings_Property_ReturnToOrigin {
            get {
                return ResourceManager.GetString("PrinterAdvancedSettings_Property_ReturnToOrigin", _resourceCulture);
            }
        }
        
        public static string PrinterBasedMode {
            get {
                return ResourceManager.GetString("PrinterBasedMode", _resourceCulture);
            }
        }
        
        public static string PrinterCalibration {
            get {
                return ResourceManager.GetString("PrinterCalibration", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationPool_AccessTimeOutError {
            get {
                return ResourceManager.GetString("PrinterCalibrationPool_AccessTimeOutError", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationPool_FailedToGetCalisFromDB {
            get {
                return ResourceManager.GetString("PrinterCalibrationPool_FailedToGetCalisFromDB", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationPool_FailedToRemoveCaliFromDB {
            get {
                return ResourceManager.GetString("PrinterCalibrationPool_FailedToRemoveCaliFromDB", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationPool_FailedToRemoveUnusedCalisFromDB {
            get {
                return ResourceManager.GetString("PrinterCalibrationPool_FailedToRemoveUnusedCalisFromDB", _resourceCulture);
            }
        }
        
        public static string PrinterCalibrationPool_FailedToSetCaliInDB {
            get {
                return ResourceManager.GetString("PrinterCalibrationPool_FailedToSetCaliInDB", _resourceCulture);
            }
        }
    }
}
