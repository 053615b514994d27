namespace QUARORIO.Localized.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string Removing_Printer {
            get {
                return ResourceManager.GetString("Removing_Printer", _resourceCulture);
            }
        }
        
        public static string Removing_PrinterAndJobs {
            get {
                return ResourceManager.GetString("Removing_PrinterAndJobs", _resourceCulture);
            }
        }
        
        public static string RenderingIntent {
            get {
                return ResourceManager.GetString("RenderingIntent", _resourceCulture);
            }
        }
        
        public static string Report_Hotfolder_Generation_Failed {
            get {
                return ResourceManager.GetString("Report_Hotfolder_Generation_Failed", _resourceCulture);
            }
        }
        
        public static string Report_Workflow_NoWorkflowsToCreateReport_MessageBox {
            get {
                return ResourceManager.GetString("Report_Workflow_NoWorkflowsToCreateReport_MessageBox", _resourceCulture);
            }
        }
        
        public static string Rescan {
            get {
                return ResourceManager.GetString("Rescan", _resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", _resourceCulture);
            }
        }
        
        public static string ResetFileLogYesNo {
            get {
                return ResourceManager.GetString("ResetFileLogYesNo", _resourceCulture);
            }
        }
        
        public static string ResetLogFileCaption {
            get {
                return ResourceManager.GetString("ResetLogFileCaption", _resourceCulture);
            }
        }
        
        public static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", _resourceCulture);
            }
        }
        
        public static string Resolution_10ppm {
            get {
                return ResourceManager.GetString("Resolution_10ppm", _resourceCulture);
            }
        }
        
        public static string Resolution_1200dpi {
            get {
                return ResourceManager.GetString("Resolution_1200dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_12ppm {
            get {
                return ResourceManager.GetString("Resolution_12ppm", _resourceCulture);
            }
        }
        
        public static string Resolution_1440dpi {
            get {
                return ResourceManager.GetString("Resolution_1440dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_1440dpi4pass {
            get {
                return ResourceManager.GetString("Resolution_1440dpi4pass", _resourceCulture);
            }
        }
        
        public static string Resolution_1440dpi8pass {
            get {
                return ResourceManager.GetString("Resolution_1440dpi8pass", _resourceCulture);
            }
        }
        
        public static string Resolution_1440x720dpi {
            get {
                return ResourceManager.GetString("Resolution_1440x720dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_1500dpi {
            get {
                return ResourceManager.GetString("Resolution_1500dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_200dpi {
            get {
                return ResourceManager.GetString("Resolution_200dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_240dpi {
            get {
                return ResourceManager.GetString("Resolution_240dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_24ppm {
            get {
                return ResourceManager.GetString("Resolution_24ppm", _resourceCulture);
            }
        }
        
        public static string Resolution_2880dpi {
            get {
                return ResourceManager.GetString("Resolution_2880dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_300dpi {
            get {
                return ResourceManager.GetString("Resolution_300dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_300dpiMaxQuality {
            get {
                return ResourceManager.GetString("Resolution_300dpiMaxQuality", _resourceCulture);
            }
        }
        
        public static string Resolution_300dpiMaxSpeed {
            get {
                return ResourceManager.GetString("Resolution_300dpiMaxSpeed", _resourceCulture);
            }
        }
        
        public static string Resolution_300dpiProductivity {
            get {
                return ResourceManager.GetString("Resolution_300dpiProductivity", _resourceCulture);
            }
        }
        
        public static string Resolution_360dpi {
            get {
                return ResourceManager.GetString("Resolution_360dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_360dpiFullOverlap {
            get {
                return ResourceManager.GetString("Resolution_360dpiFullOverlap", _resourceCulture);
            }
        }
        
        public static string Resolution_360dpiMaxQuality {
            get {
                return ResourceManager.GetString("Resolution_360dpiMaxQuality", _resourceCulture);
            }
        }
        
        public static string Resolution_360dpiMicroWeaving {
            get {
                return ResourceManager.GetString("Resolution_360dpiMicroWeaving", _resourceCulture);
            }
        }
        
        public static string Resolution_360x720dpi {
            get {
                return ResourceManager.GetString("Resolution_360x720dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_540dpi {
            get {
                return ResourceManager.GetString("Resolution_540dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_600dpi {
            get {
                return ResourceManager.GetString("Resolution_600dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_600dpiMaxQuality {
            get {
                return ResourceManager.GetString("Resolution_600dpiMaxQuality", _resourceCulture);
            }
        }
        
        public static string Resolution_600dpiMaxSpeed {
            get {
                return ResourceManager.GetString("Resolution_600dpiMaxSpeed", _resourceCulture);
            }
        }
        
        public static string Resolution_600dpiProductivity {
            get {
                return ResourceManager.GetString("Resolution_600dpiProductivity", _resourceCulture);
            }
        }
        
        public static string Resolution_720dpi {
            get {
                return ResourceManager.GetString("Resolution_720dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_720x1440dpi {
            get {
                return ResourceManager.GetString("Resolution_720x1440dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_750dpi {
            get {
                return ResourceManager.GetString("Resolution_750dpi", _resourceCulture);
            }
        }
        
        public static string Resolution_8ppm {
            get {
                return ResourceManager.GetString("Resolution_8ppm", _resourceCulture);
            }
        }
        
        public static string Resolution_Desc {
            get {
                return ResourceManager.GetString("Resolution_Desc", _resourceCulture);
            }
        }
        
        public static string Resolution_Format_VertHorDifferent {
            get {
                return ResourceManager.GetString("Resolution_Format_VertHorDifferent", _resourceCulture);
            }
        }
        
        public static string Resolution_Format_VertHorEqual {
            get {
                return ResourceManager.GetString("Resolution_Format_VertHorEqual", _resourceCulture);
            }
        }
        
        public static string ResolutionOfPrinter {
            get {
                return ResourceManager.GetString("ResolutionOfPrinter", _resourceCulture);
            }
        }
        
        public static string ResolutionUnit {
            get {
                return ResourceManager.GetString("ResolutionUnit", _resourceCulture);
            }
        }
        
        public static string ResolutionUnitOfSystem {
            get {
                return ResourceManager.GetString("ResolutionUnitOfSystem", _resourceCulture);
            }
        }
        
        public static string ResolutionWithUnits {
            get {
                return ResourceManager.GetString("ResolutionWithUnits", _resourceCulture);
            }
        }
        
        public static string RestartColorProof {
            get {
                return ResourceManager.GetString("RestartColorProof", _resourceCulture);
            }
        }
        
        public static string Results {
            get {
                return ResourceManager.GetString("Results", _resourceCulture);
            }
        }
        
        public static string Resume {
            get {
                return ResourceManager.GetString("Resume", _resourceCulture);
            }
        }
        
        public static string RGB {
            get {
                return ResourceManager.GetString("RGB", _resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", _resourceCulture);
            }
        }
        
        public static string RipOutput {
            get {
                return ResourceManager.GetString("RipOutput", _resourceCulture);
            }
        }
        
        public static string RipOutputFolder {
            get {
                return ResourceManager.GetString("RipOutputFolder", _resourceCulture);
            }
        }
        
        public static string RipOutputFolder2 {
            get {
                return ResourceManager.GetString("RipOutputFolder2", _resourceCulture);
            }
        }
        
        public static string RipSeparationType_AllSep {
            get {
                return ResourceManager.GetString("RipSeparationType_AllSep", _resourceCulture);
            }
        }
        
        public static string RipSeparationType_AllToCmykSepFiles {
            get {
                return ResourceManager.GetString("RipSeparationType_AllToCmykSepFiles", _resourceCulture);
            }
        }
        
        public static string RipSeparationType_AllToRgbSepFiles {
            get {
                return ResourceManager.GetString("RipSeparationType_AllToRgbSepFiles", _resourceCulture);
            }
        }
        
        public static string RIPServerSep {
            get {
                return ResourceManager.GetString("RIPServerSep", _resourceCulture);
            }
        }
        
        public static string RIPSettings {
            get {
                return ResourceManager.GetString("RIPSettings", _resourceCulture);
            }
        }
        
        public static string RolandHiFiJetFj500 {
            get {
                return ResourceManager.GetString("RolandHiFiJetFj500", _resourceCulture);
            }
        }
        
        public static string RolandHiFiJetFj540 {
            get {
                return ResourceManager.GetString("RolandHiFiJetFj540", _resourceCulture);
            }
        }
        
        public static string RollTension {
            get {
                return ResourceManager.GetString("RollTension", _resourceCulture);
            }
        }
        
        public static string RollTension_High {
            get {
                return ResourceManager.GetString("RollTension_High", _resourceCulture);
            }
        }
        
        public static string RollTension_Higher {
            get {
                return ResourceManager.GetString("RollTension_Higher", _resourceCulture);
            }
        }
        
        public static string RollTension_Standard {
            get {
                return ResourceManager.GetString("RollTension_Standard", _resourceCulture);
            }
        }
        
        public static string RollTensionDescription {
            get {
                return ResourceManager.GetString("RollTensionDescription", _resourceCulture);
            }
        }
        
        public static string Rotate {
            get {
                return ResourceManager.GetString("Rotate", _resourceCulture);
            }
        }
        
        public static string RotateCentreCrop {
            get {
                return ResourceManager.GetString("RotateCentreCrop", _resourceCulture);
            }
        }
        
        public static string RotateScaleToFit {
            get {
                return ResourceManager.GetString("RotateScaleToFit", _resourceCulture);
            }
        }
        
        public static string RunInFastMode {
            get {
                return ResourceManager.GetString("RunInFastMode", _resourceCulture);
            }
        }
        
        public static string RunInFastMode2 {
            get {
                return ResourceManager.GetString("RunInFastMode2", _resourceCulture);
            }
        }
        
        public static string ScaleFactor {
            get {
                return ResourceManager.GetString("ScaleFactor", _resourceCulture);
            }
        }
        
        public static string ScaleOption_Bicubic {
            get {
                return ResourceManager.GetString("ScaleOption_Bicubic", _resourceCulture);
            }
        }
        
        public static string ScaleOption_Bilinear {
            get {
                return ResourceManager.GetString("ScaleOption_Bilinear", _resourceCulture);
            }
        }
        
        public static string ScaleOption_NearestNeighbour {
            get {
                return ResourceManager.GetString("ScaleOption_NearestNeighbour", _resourceCulture);
            }
        }
        
        public static string ScaleOption_RepeatPixel {
            get {
                return ResourceManager.GetString("ScaleOption_RepeatPixel", _resourceCulture);
            }
        }
        
        public static string ScaleOption_SuperSamp {
            get {
                return ResourceManager.GetString("ScaleOption_SuperSamp", _resourceCulture);
            }
        }
        
        public static string ScaleToFit {
            get {
                return ResourceManager.GetString("ScaleToFit", _resourceCulture);
            }
        }
        
        public static string ScaleToFitLongEdge {
            get {
                return ResourceManager.GetString("ScaleToFitLongEdge", _resourceCulture);
            }
        }
        
        public static string ScaleToFitShortEdge {
            get {
                return ResourceManager.GetString("ScaleToFitShortEdge", _resourceCulture);
            }
        }
        
        public static string Scaling {
            get {
                return ResourceManager.GetString("Scaling", _resourceCulture);
            }
        }
        
        public static string ScalingFactor {
            get {
                return ResourceManager.GetString("ScalingFactor", _resourceCulture);
            }
        }
        
        public static string ScalingMethod {
            get {
                return ResourceManager.GetString("ScalingMethod", _resourceCulture);
            }
        }
        
        public static string ScanDryingTime {
            get {
                return ResourceManager.GetString("ScanDryingTime", _resourceCulture);
            }
        }
        
        public static string ScanSpeed {
            get {
                return ResourceManager.GetString("ScanSpeed", _resourceCulture);
            }
        }
        
        public static string ScitexCtLw {
            get {
                return ResourceManager.GetString("ScitexCtLw", _resourceCulture);
            }
        }
        
        public static string Sciw10PercentGradientChartName {
            get {
                return ResourceManager.GetString("Sciw10PercentGradientChartName", _resourceCulture);
            }
        }
        
        public static string SciwCreatingJobs {
            get {
                return ResourceManager.GetString("SciwCreatingJobs", _resourceCulture);
            }
        }
        
        public static string SciwCustomStandardComboEntry {
            get {
                return ResourceManager.GetString("SciwCustomStandardComboEntry", _resourceCulture);
            }
        }
        
        public static string SciwCustomStandardFileNotFound {
            get {
                return ResourceManager.GetString("SciwCustomStandardFileNotFound", _resourceCulture);
            }
        }
        
        public static string SciwErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("SciwErrorMessageBoxTitle", _resourceCulture);
            }
        }
        
        public static string SciwFulltoneChartName {
            get {
                return ResourceManager.GetString("SciwFulltoneChartName", _resourceCulture);
            }
        }
        
        public static string SciwIterationCanceled {
            get {
                return ResourceManager.GetString("SciwIterationCanceled", _resourceCulture);
            }
        }
        
        public static string SciwIterationFinished {
            get {
                return ResourceManager.GetString("SciwIterationFinished", _resourceCulture);
            }
        }
        
        public static string SciwJobCreatorError {
            get {
                return ResourceManager.GetString("SciwJobCreatorError", _resourceCulture);
            }
        }
        
        public static string SciwJobCreatorFrameError {
            get {
                return ResourceManager.GetString("SciwJobCreatorFrameError", _resourceCulture);
            }
        }
        
        public static string SciwJobFrameName {
            get {
                return ResourceManager.GetString("SciwJobFrameName", _resourceCulture);
            }
        }
        
        public static string SciwNoCalibratedPrinterErrorMessageMB {
            get {
                return ResourceManager.GetString("SciwNoCalibratedPrinterErrorMessageMB", _resourceCulture);
            }
        }
        
        public static string SciwNoCalibratedPrinterErrorTitleMB {
            get {
                return ResourceManager.GetString("SciwNoCalibratedPrinterErrorTitleMB", _resourceCulture);
            }
        }
        
        public static string SciwProofStandardPaperTint {
            get {
                return ResourceManager.GetString("SciwProofStandardPaperTint", _resourceCulture);
            }
        }
        
        public static string SciwRippingImages {
            get {
                return ResourceManager.GetString("SciwRippingImages", _resourceCulture);
            }
        }
        
        public static string SciwSaveJob {
            get {
                return ResourceManager.GetString("SciwSaveJob", _resourceCulture);
            }
        }
        
        public static string SciwSpotColorFulltoneType {
            get {
                return ResourceManager.GetString("SciwSpotColorFulltoneType", _resourceCulture);
            }
        }
        
        public static string SciwSpotColorGradientType {
            get {
                return ResourceManager.GetString("SciwSpotColorGradientType", _resourceCulture);
            }
        }
        
        public static string SciwSpotColorNotSupportedType {
            get {
                return ResourceManager.GetString("SciwSpotColorNotSupportedType", _resourceCulture);
            }
        }
        
        public static string SciwSpotColorUnknownType {
            get {
                return ResourceManager.GetString("SciwSpotColorUnknownType", _resourceCulture);
            }
        }
        
        public static string SciwUnableToReadCustomStandardProfile {
            get {
                return ResourceManager.GetString("SciwUnableToReadCustomStandardProfile", _resourceCulture);
            }
        }
        
        public static string SciwUncalibratedPrinterErrorMessageMB {
            get {
                return ResourceManager.GetString("SciwUncalibratedPrinterErrorMessageMB", _resourceCulture);
            }
        }
        
        public static string SciwUncalibratedPrinterErrorTitleMB {
            get {
                return ResourceManager.GetString("SciwUncalibratedPrinterErrorTitleMB", _resourceCulture);
            }
        }
        
        public static string SciwUnsupportedMediaErrorMessageMB {
            get {
                return ResourceManager.GetString("SciwUnsupportedMediaErrorMessageMB", _resourceCulture);
            }
        }
        
        public static string SciwUnsupportedMediaErrorTitleMB {
            get {
                return ResourceManager.GetString("SciwUnsupportedMediaErrorTitleMB", _resourceCulture);
            }
        }
        
        public static string SciwWrongCustomStandardProfileType {
            get {
                return ResourceManager.GetString("SciwWrongCustomStandardProfileType", _resourceCulture);
            }
        }
        
        public static string SciwWrongSpotcolorErrorTitleMB {
            get {
                return ResourceManager.GetString("SciwWrongSpotcolorErrorTitleMB", _resourceCulture);
            }
        }
        
        public static string SciwWrongSptoColorErrorMessageMB {
            get {
                return ResourceManager.GetString("SciwWrongSptoColorErrorMessageMB", _resourceCulture);
            }
        }
        
        public static string ScopeAndDelimiter {
            get {
                return ResourceManager.GetString("ScopeAndDelimiter", _resourceCulture);
            }
        }
        
        public static string ScreenFrequencyUnitOfSystem {
            get {
                return ResourceManager.GetString("ScreenFrequencyUnitOfSystem", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_AdaptiveScreenInfo {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_AdaptiveScreenInfo", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_AdaptiveScreenInfo1 {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_AdaptiveScreenInfo1", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_ScreenInfo {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_ScreenInfo", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_ScreenInfo1 {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_ScreenInfo1", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_WriteFrameXmlToDBFailed {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_WriteFrameXmlToDBFailed", _resourceCulture);
            }
        }
        
        public static string ScreenInfoCalc_WriteFrameXmlToDBFailed1 {
            get {
                return ResourceManager.GetString("ScreenInfoCalc_WriteFrameXmlToDBFailed1", _resourceCulture);
            }
        }
        
        public static string ScreeningRulesDiffer {
            get {
                return ResourceManager.GetString("ScreeningRulesDiffer", _resourceCulture);
            }
        }
        
        public static string ScreenInput {
            get {
                return ResourceManager.GetString("ScreenInput", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_Angle {
            get {
                return ResourceManager.GetString("ScreenTable_Header_Angle", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_Channel {
            get {
                return ResourceManager.GetString("ScreenTable_Header_Channel", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_DotForm {
            get {
                return ResourceManager.GetString("ScreenTable_Header_DotForm", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_Frequency {
            get {
                return ResourceManager.GetString("ScreenTable_Header_Frequency", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_Screened {
            get {
                return ResourceManager.GetString("ScreenTable_Header_Screened", _resourceCulture);
            }
        }
        
        public static string ScreenTable_Header_Unit {
            get {
                return ResourceManager.GetString("ScreenTable_Header_Unit", _resourceCulture);
            }
        }
        
        public static string ScreenUnit {
            get {
                return ResourceManager.GetString("ScreenUnit", _resourceCulture);
            }
        }
        
        public static string SearchColor {
            get {
                return ResourceManager.GetString("SearchColor", _resourceCulture);
            }
        }
        
        public static string SearchSubfolder {
            get {
                return ResourceManager.GetString("SearchSubfolder", _resourceCulture);
            }
        }
        
        public static string SelectCaliStepOrCancelProcess {
            get {
                return ResourceManager.GetString("SelectCaliStepOrCancelProcess", _resourceCulture);
            }
        }
        
        public static string SelectEntitiesPage_InfoAboutNumberOfSelectedEntities {
            get {
                return ResourceManager.GetString("SelectEntitiesPage_InfoAboutNumberOfSelectedEntities", _resourceCulture);
            }
        }
        
        public static string SelectEntitiesPage_LinkToSelectEntitiesDialog {
            get {
                return ResourceManager.GetString("SelectEntitiesPage_LinkToSelectEntitiesDialog", _resourceCulture);
            }
        }
        
        public static string SelectNewFile {
            get {
                return ResourceManager.GetString("SelectNewFile", _resourceCulture);
            }
        }
        
        public static string SelectPatternTestFiles {
            get {
                return ResourceManager.GetString("SelectPatternTestFiles", _resourceCulture);
            }
        }
        
        public static string SelectSettings {
            get {
                return ResourceManager.GetString("SelectSettings", _resourceCulture);
            }
        }
        
        public static string SelectSettings_Description {
            get {
                return ResourceManager.GetString("SelectSettings_Description", _resourceCulture);
            }
        }
        
        public static string SelectUpdatesDialogController_DependencieMissing {
            get {
                return ResourceManager.GetString("SelectUpdatesDialogController_DependencieMissing", _resourceCulture);
            }
        }
        
        public static string SelectUpdatesDialogController_FailedToExtract {
            get {
                return ResourceManager.GetString("SelectUpdatesDialogController_FailedToExtract", _resourceCulture);
            }
        }
        
        public static string SemiColonDelimiterFormat {
            get {
                return ResourceManager.GetString("SemiColonDelimiterFormat", _resourceCulture);
            }
        }
        
        public static string SendEmailNotification_InkCartridgeEmpty {
            get {
                return ResourceManager.GetString("SendEmailNotification_InkCartridgeEmpty", _resourceCulture);
            }
        }
        
        public static string SendEmailNotification_JobWentToTheFollowingState {
            get {
                return ResourceManager.GetString("SendEmailNotification_JobWentToTheFollowingState", _resourceCulture);
            }
        }
        
        public static string SendEmailNotification_PrinterOutOfMedia {
            get {
                return ResourceManager.GetString("SendEmailNotification_PrinterOutOfMedia", _resourceCulture);
            }
        }
        
        public static string SendEmailNotification_PropertyChanged {
            get {
                return ResourceManager.GetString("SendEmailNotification_PropertyChanged", _resourceCulture);
            }
        }
        
        public static string SendEmailNotification_SystemAlertPropertiesChanged {
            get {
                return ResourceManager.GetString("SendEmailNotification_SystemAlertPropertiesChanged", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationCaliSource {
            get {
                return ResourceManager.GetString("SendEmailNotificationCaliSource", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationChecksumOfProfile {
            get {
                return ResourceManager.GetString("SendEmailNotificationChecksumOfProfile", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationComputerName {
            get {
                return ResourceManager.GetString("SendEmailNotificationComputerName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationCRMTFSNumber {
            get {
                return ResourceManager.GetString("SendEmailNotificationCRMTFSNumber", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationDateOfLastCalibration {
            get {
                return ResourceManager.GetString("SendEmailNotificationDateOfLastCalibration", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationDateString {
            get {
                return ResourceManager.GetString("SendEmailNotificationDateString", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationFileNamesString {
            get {
                return ResourceManager.GetString("SendEmailNotificationFileNamesString", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationHotFolderName {
            get {
                return ResourceManager.GetString("SendEmailNotificationHotFolderName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationImageDetails {
            get {
                return ResourceManager.GetString("SendEmailNotificationImageDetails", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationImageName {
            get {
                return ResourceManager.GetString("SendEmailNotificationImageName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationImageNumber {
            get {
                return ResourceManager.GetString("SendEmailNotificationImageNumber", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationJobNoString {
            get {
                return ResourceManager.GetString("SendEmailNotificationJobNoString", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationPage {
            get {
                return ResourceManager.GetString("SendEmailNotificationPage", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationPrinterName {
            get {
                return ResourceManager.GetString("SendEmailNotificationPrinterName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationPrinterType {
            get {
                return ResourceManager.GetString("SendEmailNotificationPrinterType", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationProofMediaString {
            get {
                return ResourceManager.GetString("SendEmailNotificationProofMediaString", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationProofStandardName {
            get {
                return ResourceManager.GetString("SendEmailNotificationProofStandardName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationRemoteComputerName {
            get {
                return ResourceManager.GetString("SendEmailNotificationRemoteComputerName", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationTimeString {
            get {
                return ResourceManager.GetString("SendEmailNotificationTimeString", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationUnrecognizedFile {
            get {
                return ResourceManager.GetString("SendEmailNotificationUnrecognizedFile", _resourceCulture);
            }
        }
        
        public static string SendEmailNotificationUserName {
            get {
                return ResourceManager.GetString("SendEmailNotificationUserName", _resourceCulture);
            }
        }
        
        public static string SenderEmailAddressEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("SenderEmailAddressEmailNotificationSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SenderEmailAddressEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("SenderEmailAddressEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SendingChartData {
            get {
                return ResourceManager.GetString("SendingChartData", _resourceCulture);
            }
        }
        
        public static string SendTestEmailBody {
            get {
                return ResourceManager.GetString("SendTestEmailBody", _resourceCulture);
            }
        }
        
        public static string SendTestEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("SendTestEmailNotificationSettingsDescription", _resourceCulture);
            }
        }
        
        public static string SendTestEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("SendTestEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }
        
        public static string SendTestEmailSubject {
            get {
                return ResourceManager.GetString("SendTestEmailSubject", _resourceCulture);
            }
        }
        
        public static string SentenceFormat {
            get {
                return ResourceManager.GetString("SentenceFormat", _resourceCulture);
            }
        }
        
        public static string SeparatedListValues {
            get {
                return ResourceManager.GetString("SeparatedListValues", _resourceCulture);
            }
        }
        
        public static string SeparationPattern {
            get {
                return ResourceManager.GetString("SeparationPattern", _resourceCulture);
            }
        }
        
        public static string SeparationPatternWizard {
            get {
                return ResourceManager.GetString("SeparationPatternWizard", _resourceCulture);
            }
        }
        
        public static string Separations {
            get {
                return ResourceManager.GetString("Separations", _resourceCulture);
            }
        }
        
        public static string SeparationType {
            get {
                return ResourceManager.GetString("SeparationType", _resourceCulture);
            }
        }
        
        public static string SepparationPattern_ExportPattern_SaveDialogTitle {
            get {
                return ResourceManager.GetString("SepparationPattern_ExportPattern_SaveDialogTitle", _resourceCulture);
            }
        }
        
        public static string SepparationPattern_ImportPattern_OpenDialogTitle {
            get {
                return ResourceManager.GetString("SepparationPattern_ImportPattern_OpenDialogTitle", _resourceCulture);
            }
        }
        
        public static string SequenceHeader {
            get {
                return ResourceManager.GetString("SequenceHeader", _resourceCulture);
            }
        }
        
        public static string Sequency {
            get {
                return ResourceManager.GetString("Sequency", _resourceCulture);
            }
        }
        
        public static string ServiceError {
            get {
                return ResourceManager.GetString("ServiceError", _resourceCulture);
            }
        }
        
        public static string SetupVerAppVerMismatch {
            get {
                return ResourceManager.GetString("SetupVerAppVerMismatch", _resourceCulture);
            }
        }
        
        public static string ShareWinPrinter {
            get {
                return ResourceManager.GetString("ShareWinPrinter", _resourceCulture);
            }
        }
        
        public static string ShortByte {
            get {
                return ResourceManager.GetString("ShortByte", _resourceCulture);
            }
        }
        
        public static string ShortKiloByte {
            get {
                return ResourceManager.GetString("ShortKiloByte", _resourceCulture);
            }
        }
        
        public static string ShortMegaByte {
            get {
                return ResourceManager.GetString("ShortMegaByte", _resourceCulture);
            }
        }
        
        public static string ShortPercentThroughTaskFormat {
            get {
                return ResourceManager.GetString("ShortPercentThroughTaskFormat", _resourceCulture);
            }
        }
        
        public static string ShortPostscript {
            get {
                return ResourceManager.GetString("ShortPostscript", _resourceCulture);
            }
        }
        
        public static string ShowCalibration {
            get {
                return ResourceManager.GetString("ShowCalibration", _resourceCulture);
            }
        }
        
        public static string ShowCaption {
            get {
                return ResourceManager.GetString("ShowCaption", _resourceCulture);
            }
        }
        
        public static string ShowJobName {
            get {
                return ResourceManager.GetString("ShowJobName", _resourceCulture);
            }
        }
        
        public static string ShowMediaType {
            get {
                return ResourceManager.GetString("ShowMediaType", _resourceCulture);
            }
        }
        
        public static string ShowProfiles {
            get {
                return ResourceManager.GetString("ShowProfiles", _resourceCulture);
            }
        }
        
        public static string ShowProoferName {
            get {
                return ResourceManager.GetString("ShowProoferName", _resourceCulture);
            }
        }
        
        public static string ShowStationName {
            get {
                return ResourceManager.GetString("ShowStationName", _resourceCulture);
            }
        }
        
        public static string ShowTime {
            get {
                return ResourceManager.GetString("ShowTime", _resourceCulture);
            }
        }
        
        public static string ShowUserNotes {
            get {
                return ResourceManager.GetString("ShowUserNotes", _resourceCulture);
            }
        }
        
        public static string ShowWorkflowVersion {
            get {
                return ResourceManager.GetString("ShowWorkflowVersion", _resourceCulture);
            }
        }
        
        public static string SimilarScreeningChannels {
            get {
                return ResourceManager.GetString("SimilarScreeningChannels", _resourceCulture);
            }
        }
        
        public static string Size2 {
            get {
                return ResourceManager.GetString("Size2", _resourceCulture);
            }
        }
        
        public static string SlowCut {
            get {
                return ResourceManager.GetString("SlowCut", _resourceCulture);
            }
        }
    }
}
