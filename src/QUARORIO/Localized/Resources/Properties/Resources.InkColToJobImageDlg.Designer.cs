#pragma warning disable 1591

namespace QUARORIO.Localized.Resources.Properties {
    
    
    public partial class Resources {
        
        public static string InkCol_Cleaning2 {
            get {
                return ResourceManager.GetString("InkCol_Cleaning2", _resourceCulture);
            }
        }
        
        public static string InkCol_Cyan {
            get {
                return ResourceManager.GetString("InkCol_Cyan", _resourceCulture);
            }
        }
        
        public static string InkCol_DarkGray {
            get {
                return ResourceManager.GetString("InkCol_DarkGray", _resourceCulture);
            }
        }
        
        public static string InkCol_Gloss {
            get {
                return ResourceManager.GetString("InkCol_Gloss", _resourceCulture);
            }
        }
        
        public static string InkCol_GlossEnhancer {
            get {
                return ResourceManager.GetString("InkCol_GlossEnhancer", _resourceCulture);
            }
        }
        
        public static string InkCol_Gray {
            get {
                return ResourceManager.GetString("InkCol_Gray", _resourceCulture);
            }
        }
        
        public static string InkCol_Green {
            get {
                return ResourceManager.GetString("InkCol_Green", _resourceCulture);
            }
        }
        
        public static string InkCol_LightBlack {
            get {
                return ResourceManager.GetString("InkCol_LightBlack", _resourceCulture);
            }
        }
        
        public static string InkCol_LightCyan {
            get {
                return ResourceManager.GetString("InkCol_LightCyan", _resourceCulture);
            }
        }
        
        public static string InkCol_LightGray {
            get {
                return ResourceManager.GetString("InkCol_LightGray", _resourceCulture);
            }
        }
        
        public static string InkCol_LightLightBlack {
            get {
                return ResourceManager.GetString("InkCol_LightLightBlack", _resourceCulture);
            }
        }
        
        public static string InkCol_LightMagenta {
            get {
                return ResourceManager.GetString("InkCol_LightMagenta", _resourceCulture);
            }
        }
        
        public static string InkCol_Magenta {
            get {
                return ResourceManager.GetString("InkCol_Magenta", _resourceCulture);
            }
        }
        
        public static string InkCol_MaintenanceTank {
            get {
                return ResourceManager.GetString("InkCol_MaintenanceTank", _resourceCulture);
            }
        }
        
        public static string InkCol_ChromaticRed {
            get {
                return ResourceManager.GetString("InkCol_ChromaticRed", _resourceCulture);
            }
        }
        
        public static string InkCol_ChromaticGreen {
            get {
                return ResourceManager.GetString("InkCol_ChromaticGreen", _resourceCulture);
            }
        }
        
        public static string InkCol_ChromaticBlue {
            get {
                return ResourceManager.GetString("InkCol_ChromaticBlue", _resourceCulture);
            }
        }
        
        public static string InkCol_MatteBlack {
            get {
                return ResourceManager.GetString("InkCol_MatteBlack", _resourceCulture);
            }
        }
        
        public static string InkCol_MetallicSilver {
            get {
                return ResourceManager.GetString("InkCol_MetallicSilver", _resourceCulture);
            }
        }
        
        public static string InkCol_Primer {
            get {
                return ResourceManager.GetString("InkCol_Primer", _resourceCulture);
            }
        }
        
        public static string InkCol_Orange {
            get {
                return ResourceManager.GetString("InkCol_Orange", _resourceCulture);
            }
        }
        
        public static string InkCol_PhotoBlack {
            get {
                return ResourceManager.GetString("InkCol_PhotoBlack", _resourceCulture);
            }
        }
        
        public static string InkCol_PhotoCyan {
            get {
                return ResourceManager.GetString("InkCol_PhotoCyan", _resourceCulture);
            }
        }
        
        public static string InkCol_PhotoGray {
            get {
                return ResourceManager.GetString("InkCol_PhotoGray", _resourceCulture);
            }
        }
        
        public static string InkCol_PhotoMagenta {
            get {
                return ResourceManager.GetString("InkCol_PhotoMagenta", _resourceCulture);
            }
        }
        
        public static string InkCol_Red {
            get {
                return ResourceManager.GetString("InkCol_Red", _resourceCulture);
            }
        }
        
        public static string InkCol_Violet {
            get {
                return ResourceManager.GetString("InkCol_Violet", _resourceCulture);
            }
        }
        
        public static string InkCol_White {
            get {
                return ResourceManager.GetString("InkCol_White", _resourceCulture);
            }
        }
        
        public static string InkCol_Wiper {
            get {
                return ResourceManager.GetString("InkCol_Wiper", _resourceCulture);
            }
        }
        
        public static string InkCol_Yellow {
            get {
                return ResourceManager.GetString("InkCol_Yellow", _resourceCulture);
            }
        }
        
        public static string InkDensity {
            get {
                return ResourceManager.GetString("InkDensity", _resourceCulture);
            }
        }
        
        public static string InkDensityExplanation {
            get {
                return ResourceManager.GetString("InkDensityExplanation", _resourceCulture);
            }
        }
        
        public static string InkDensityMetal {
            get {
                return ResourceManager.GetString("InkDensityMetal", _resourceCulture);
            }
        }
        
        public static string InkDensityWhite {
            get {
                return ResourceManager.GetString("InkDensityWhite", _resourceCulture);
            }
        }
        
        public static string InkSet {
            get {
                return ResourceManager.GetString("InkSet", _resourceCulture);
            }
        }
        
        public static string InkStatus {
            get {
                return ResourceManager.GetString("InkStatus", _resourceCulture);
            }
        }
        
        public static string InkType_2x4c {
            get {
                return ResourceManager.GetString("InkType_2x4c", _resourceCulture);
            }
        }
        
        public static string InkType_ArchivalInk {
            get {
                return ResourceManager.GetString("InkType_ArchivalInk", _resourceCulture);
            }
        }
        
        public static string InkType_CanoniPFseriesInk {
            get {
                return ResourceManager.GetString("InkType_CanoniPFseriesInk", _resourceCulture);
            }
        }
        
        public static string InkType_Dye {
            get {
                return ResourceManager.GetString("InkType_Dye", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkOR {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkOR", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkORGW {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkORGW", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkLlkV {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkLlkV", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkLlkOGV {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkLlkOGV", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkORMt {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkORMt", _resourceCulture);
            }
        }
        
        public static string InkType_Epson_CMYKLcLmLkORW {
            get {
                return ResourceManager.GetString("InkType_Epson_CMYKLcLmLkORW", _resourceCulture);
            }
        }
        
        public static string InkType_Equipoise {
            get {
                return ResourceManager.GetString("InkType_Equipoise", _resourceCulture);
            }
        }
        
        public static string InkType_GraphicsArt {
            get {
                return ResourceManager.GetString("InkType_GraphicsArt", _resourceCulture);
            }
        }
        
        public static string InkType_Hp80DyeInk {
            get {
                return ResourceManager.GetString("InkType_Hp80DyeInk", _resourceCulture);
            }
        }
        
        public static string InkType_Hp90DyeInk {
            get {
                return ResourceManager.GetString("InkType_Hp90DyeInk", _resourceCulture);
            }
        }
        
        public static string InkType_HpLatex {
            get {
                return ResourceManager.GetString("InkType_HpLatex", _resourceCulture);
            }
        }
        
        public static string InkType_HpViveraDyeInk {
            get {
                return ResourceManager.GetString("InkType_HpViveraDyeInk", _resourceCulture);
            }
        }
        
        public static string InkType_IndustrialDesign {
            get {
                return ResourceManager.GetString("InkType_IndustrialDesign", _resourceCulture);
            }
        }
        
        public static string InkType_LaserToner {
            get {
                return ResourceManager.GetString("InkType_LaserToner", _resourceCulture);
            }
        }
        
        public static string InkType_MatteBlack {
            get {
                return ResourceManager.GetString("InkType_MatteBlack", _resourceCulture);
            }
        }
        
        public static string InkType_Mimaki_JV33 {
            get {
                return ResourceManager.GetString("InkType_Mimaki_JV33", _resourceCulture);
            }
        }
        
        public static string InkType_Mimaki_UJF3042 {
            get {
                return ResourceManager.GetString("InkType_Mimaki_UJF3042", _resourceCulture);
            }
        }
        
        public static string InkType_Mimaki_UJF706 {
            get {
                return ResourceManager.GetString("InkType_Mimaki_UJF706", _resourceCulture);
            }
        }
        
        public static string InkType_PhotoBlack {
            get {
                return ResourceManager.GetString("InkType_PhotoBlack", _resourceCulture);
            }
        }
        
        public static string InkType_PhotoDye {
            get {
                return ResourceManager.GetString("InkType_PhotoDye", _resourceCulture);
            }
        }
        
        public static string InkType_Pigment {
            get {
                return ResourceManager.GetString("InkType_Pigment", _resourceCulture);
            }
        }
        
        public static string InkType_PigmentLcLm {
            get {
                return ResourceManager.GetString("InkType_PigmentLcLm", _resourceCulture);
            }
        }
        
        public static string InkType_PigmentOG {
            get {
                return ResourceManager.GetString("InkType_PigmentOG", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKGlGl {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKGlGl", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKGlW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKGlW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYK {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYK", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKGlGlWW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKGlGlWW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKOrReGlW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKOrReGlW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKOrReWW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKOrReWW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKPrGlWW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKPrGlWW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKRePrGlW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKRePrGlW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmLk {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmLk", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmLkW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmLkW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmLkW_Short {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmLkW_Short", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmLkOr {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmLkOr", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmOrGr {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmOrGr", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLkOrGr {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLkOrGr", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLkOrGrW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLkOrGrW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKLcLmWMt {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKLcLmWMt", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKWW {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKWW", _resourceCulture);
            }
        }
        
        public static string InkType_Roland_CMYKWW_S {
            get {
                return ResourceManager.GetString("InkType_Roland_CMYKWW_S", _resourceCulture);
            }
        }
        
        public static string InkType_Ultrachrome {
            get {
                return ResourceManager.GetString("InkType_Ultrachrome", _resourceCulture);
            }
        }
        
        public static string InkType_VerisProPackGA {
            get {
                return ResourceManager.GetString("InkType_VerisProPackGA", _resourceCulture);
            }
        }
        
        public static string InkType_VerisProPackGAPlus {
            get {
                return ResourceManager.GetString("InkType_VerisProPackGAPlus", _resourceCulture);
            }
        }
        
        public static string InputIccProfile {
            get {
                return ResourceManager.GetString("InputIccProfile", _resourceCulture);
            }
        }
        
        public static string InputRenderingIntent {
            get {
                return ResourceManager.GetString("InputRenderingIntent", _resourceCulture);
            }
        }
        
        public static string InputRenderingIntentForImageConversionSeparation {
            get {
                return ResourceManager.GetString("InputRenderingIntentForImageConversionSeparation", _resourceCulture);
            }
        }
        
        public static string InputSettings {
            get {
                return ResourceManager.GetString("InputSettings", _resourceCulture);
            }
        }
        
        public static string InputSettingsHFControl_HotfolderTypeAutomation {
            get {
                return ResourceManager.GetString("InputSettingsHFControl_HotfolderTypeAutomation", _resourceCulture);
            }
        }
        
        public static string InputSettingsHFControl_HotfolderTypeImposition {
            get {
                return ResourceManager.GetString("InputSettingsHFControl_HotfolderTypeImposition", _resourceCulture);
            }
        }
        
        public static string InputSettingsHFControl_HotfolderTypeRegular {
            get {
                return ResourceManager.GetString("InputSettingsHFControl_HotfolderTypeRegular", _resourceCulture);
            }
        }
        
        public static string InputSettingsHFControl_HotfolderTypeSmartHotfolder {
            get {
                return ResourceManager.GetString("InputSettingsHFControl_HotfolderTypeSmartHotfolder", _resourceCulture);
            }
        }
        
        public static string InstalledPrinterComboPrefix {
            get {
                return ResourceManager.GetString("InstalledPrinterComboPrefix", _resourceCulture);
            }
        }
        
        public static string InternalCalibration {
            get {
                return ResourceManager.GetString("InternalCalibration", _resourceCulture);
            }
        }
        
        public static string InternalChangeBackgroundView {
            get {
                return ResourceManager.GetString("InternalChangeBackgroundView", _resourceCulture);
            }
        }
        
        public static string InternalDevice {
            get {
                return ResourceManager.GetString("InternalDevice", _resourceCulture);
            }
        }
        
        public static string InternalDeviceILS25M1 {
            get {
                return ResourceManager.GetString("InternalDeviceILS25M1", _resourceCulture);
            }
        }
        
        public static string InternalDeviceILS25M2 {
            get {
                return ResourceManager.GetString("InternalDeviceILS25M2", _resourceCulture);
            }
        }
        
        public static string InternalDeviceILS30M0 {
            get {
                return ResourceManager.GetString("InternalDeviceILS30M0", _resourceCulture);
            }
        }
        
        public static string InternalDeviceILS30M1 {
            get {
                return ResourceManager.GetString("InternalDeviceILS30M1", _resourceCulture);
            }
        }
        
        public static string InternalDeviceILS30M2 {
            get {
                return ResourceManager.GetString("InternalDeviceILS30M2", _resourceCulture);
            }
        }
        
        public static string InternalUVDevice {
            get {
                return ResourceManager.GetString("InternalUVDevice", _resourceCulture);
            }
        }
        
        public static string InvalidColor {
            get {
                return ResourceManager.GetString("InvalidColor", _resourceCulture);
            }
        }
        
        public static string InvalidFilePath {
            get {
                return ResourceManager.GetString("InvalidFilePath", _resourceCulture);
            }
        }
        
        public static string InvalidFilterPattern {
            get {
                return ResourceManager.GetString("InvalidFilterPattern", _resourceCulture);
            }
        }
        
        public static string InvalidHfCleanupBackupSettings {
            get {
                return ResourceManager.GetString("InvalidHfCleanupBackupSettings", _resourceCulture);
            }
        }
        
        public static string InvalidHfInputSettings {
            get {
                return ResourceManager.GetString("InvalidHfInputSettings", _resourceCulture);
            }
        }
        
        public static string InvalidNestTemplateSettings {
            get {
                return ResourceManager.GetString("InvalidNestTemplateSettings", _resourceCulture);
            }
        }
        
        public static string InvalidParamCreatingJobPreview {
            get {
                return ResourceManager.GetString("InvalidParamCreatingJobPreview", _resourceCulture);
            }
        }
        
        public static string InvalidPrinterCaliFile {
            get {
                return ResourceManager.GetString("InvalidPrinterCaliFile", _resourceCulture);
            }
        }
        
        public static string InvalidWfCleanupBackupSettings {
            get {
                return ResourceManager.GetString("InvalidWfCleanupBackupSettings", _resourceCulture);
            }
        }
        
        public static string InvalidWfColorProcSettings {
            get {
                return ResourceManager.GetString("InvalidWfColorProcSettings", _resourceCulture);
            }
        }
        
        public static string InvalidWfFilterSettings {
            get {
                return ResourceManager.GetString("InvalidWfFilterSettings", _resourceCulture);
            }
        }
        
        public static string InvalidWfInputSettings {
            get {
                return ResourceManager.GetString("InvalidWfInputSettings", _resourceCulture);
            }
        }
        
        public static string InvalidWfPrinterSettings {
            get {
                return ResourceManager.GetString("InvalidWfPrinterSettings", _resourceCulture);
            }
        }
        
        public static string InvalidWfSeparationSettings {
            get {
                return ResourceManager.GetString("InvalidWfSeparationSettings", _resourceCulture);
            }
        }
        
        public static string Iris2Print {
            get {
                return ResourceManager.GetString("Iris2Print", _resourceCulture);
            }
        }
        
        public static string IsTempCleanupEnabled {
            get {
                return ResourceManager.GetString("IsTempCleanupEnabled", _resourceCulture);
            }
        }
        
        public static string ItemValueFormat {
            get {
                return ResourceManager.GetString("ItemValueFormat", _resourceCulture);
            }
        }
        
        public static string Iteration {
            get {
                return ResourceManager.GetString("Iteration", _resourceCulture);
            }
        }
        
        public static string Iteration2 {
            get {
                return ResourceManager.GetString("Iteration2", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_AddImageToJob {
            get {
                return ResourceManager.GetString("JID_ContextMenu_AddImageToJob", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_AutoPlacement {
            get {
                return ResourceManager.GetString("JID_ContextMenu_AutoPlacement", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Copy {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Copy", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Cut {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Cut", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Duplicate {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Duplicate", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_FitToHeight {
            get {
                return ResourceManager.GetString("JID_ContextMenu_FitToHeight", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_FitToWidth {
            get {
                return ResourceManager.GetString("JID_ContextMenu_FitToWidth", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Insert {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Insert", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Preview {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Preview", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_PreviewAll {
            get {
                return ResourceManager.GetString("JID_ContextMenu_PreviewAll", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Redo {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Redo", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Remove {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Remove", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_ReplaceImage {
            get {
                return ResourceManager.GetString("JID_ContextMenu_ReplaceImage", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Reset {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Reset", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_ResetCrop {
            get {
                return ResourceManager.GetString("JID_ContextMenu_ResetCrop", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_ResetScale {
            get {
                return ResourceManager.GetString("JID_ContextMenu_ResetScale", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_Undo {
            get {
                return ResourceManager.GetString("JID_ContextMenu_Undo", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_ZoomIn {
            get {
                return ResourceManager.GetString("JID_ContextMenu_ZoomIn", _resourceCulture);
            }
        }
        
        public static string JID_ContextMenu_ZoomOut {
            get {
                return ResourceManager.GetString("JID_ContextMenu_ZoomOut", _resourceCulture);
            }
        }
        
        public static string JID_NavigationBackupButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationBackupButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationBackupToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationBackupToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationCMButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationCMButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationCMMToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationCMMToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationFileButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationFileButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationFileToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationFileToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationImageToolbarTitle {
            get {
                return ResourceManager.GetString("JID_NavigationImageToolbarTitle", _resourceCulture);
            }
        }
        
        public static string JID_NavigationJobToolbarTitle {
            get {
                return ResourceManager.GetString("JID_NavigationJobToolbarTitle", _resourceCulture);
            }
        }
        
        public static string JID_NavigationLabelButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationLabelButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationLabelToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationLabelToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationLSMButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationLSMButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationMarksToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationMarksToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationPrinterButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationPrinterButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationPrinterToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationPrinterToolTip", _resourceCulture);
            }
        }
        
        public static string JID_NavigationSettingButtonTag {
            get {
                return ResourceManager.GetString("JID_NavigationSettingButtonTag", _resourceCulture);
            }
        }
        
        public static string JID_NavigationSettingButtonToolTip {
            get {
                return ResourceManager.GetString("JID_NavigationSettingButtonToolTip", _resourceCulture);
            }
        }
        
        public static string Job_State {
            get {
                return ResourceManager.GetString("Job_State", _resourceCulture);
            }
        }
        
        public static string JobAccountingInfoNotProvided {
            get {
                return ResourceManager.GetString("JobAccountingInfoNotProvided", _resourceCulture);
            }
        }
        
        public static string JobAccountingInformation {
            get {
                return ResourceManager.GetString("JobAccountingInformation", _resourceCulture);
            }
        }
        
        public static string JobAccountingInkUsage {
            get {
                return ResourceManager.GetString("JobAccountingInkUsage", _resourceCulture);
            }
        }
        
        public static string JobAccountingMediaUsage {
            get {
                return ResourceManager.GetString("JobAccountingMediaUsage", _resourceCulture);
            }
        }
        
        public static string JobAccountingPrompt {
            get {
                return ResourceManager.GetString("JobAccountingPrompt", _resourceCulture);
            }
        }
        
        public static string JobControlStrips {
            get {
                return ResourceManager.GetString("JobControlStrips", _resourceCulture);
            }
        }
        
        public static string JobCount {
            get {
                return ResourceManager.GetString("JobCount", _resourceCulture);
            }
        }
        
        public static string JobCreation_ReadProfileInfoErrorMessage_MxdProfileIsNotValidDotProofProfile {
            get {
                return ResourceManager.GetString("JobCreation_ReadProfileInfoErrorMessage_MxdProfileIsNotValidDotProofProfile", _resourceCulture);
            }
        }
        
        public static string JobCreation_ReadProfileInfoErrorMessage_MxnProfileIsNotValidContoneProfile {
            get {
                return ResourceManager.GetString("JobCreation_ReadProfileInfoErrorMessage_MxnProfileIsNotValidContoneProfile", _resourceCulture);
            }
        }
        
        public static string JobErrMsg_FrameCannotAdded {
            get {
                return ResourceManager.GetString("JobErrMsg_FrameCannotAdded", _resourceCulture);
            }
        }
        
        public static string JobErrMsg_ImageTooLarge {
            get {
                return ResourceManager.GetString("JobErrMsg_ImageTooLarge", _resourceCulture);
            }
        }
        
        public static string JobErrMsg_NestingCannotNotSaveToDB {
            get {
                return ResourceManager.GetString("JobErrMsg_NestingCannotNotSaveToDB", _resourceCulture);
            }
        }
        
        public static string JobErrMsg_NestingError {
            get {
                return ResourceManager.GetString("JobErrMsg_NestingError", _resourceCulture);
            }
        }
        
        public static string JobFilter_AllJobs {
            get {
                return ResourceManager.GetString("JobFilter_AllJobs", _resourceCulture);
            }
        }
        
        public static string JobFilter_AllRules {
            get {
                return ResourceManager.GetString("JobFilter_AllRules", _resourceCulture);
            }
        }
        
        public static string JobFtpDownloadHotFolderInaccessibleMsg {
            get {
                return ResourceManager.GetString("JobFtpDownloadHotFolderInaccessibleMsg", _resourceCulture);
            }
        }
        
        public static string JobID {
            get {
                return ResourceManager.GetString("JobID", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnCaliCol_HeaderText {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnCaliCol_HeaderText", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnCaliCol_ToolTip {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnCaliCol_ToolTip", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnChannelName_HeaderText {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnChannelName_HeaderText", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnColorName_HeaderText {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnColorName_HeaderText", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnEnable_ToolTip {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnEnable_ToolTip", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnGradation_HeaderText {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnGradation_HeaderText", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ChannelsControl_CBColumnInvert_HeaderText {
            get {
                return ResourceManager.GetString("JobImageDlg_ChannelsControl_CBColumnInvert_HeaderText", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_ImagePreviewControl_ImageList {
            get {
                return ResourceManager.GetString("JobImageDlg_ImagePreviewControl_ImageList", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Cancel {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Cancel", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_ColorSpace {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_ColorSpace", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Export {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Export", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Filename {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Filename", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_ImagePreview {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_ImagePreview", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Media {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Media", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_OK {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_OK", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Printer {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Printer", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_PrinterType {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_PrinterType", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_ProofStandard {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_ProofStandard", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_SaveDefaults {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_SaveDefaults", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_SendTo {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_SendTo", _resourceCulture);
            }
        }
        
        public static string JobImageDlg_JobImage_Title {
            get {
                return ResourceManager.GetString("JobImageDlg_JobImage_Title", _resourceCulture);
            }
        }
    }
}
