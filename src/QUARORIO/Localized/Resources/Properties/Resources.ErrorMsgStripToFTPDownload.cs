namespace QUARORIO.Localized.Resources.Properties {
    using System;
    
    
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string for the strip validator error message.
        /// </summary>
        public static string ErrorMsg_StripValidator {
            get {
                // The key is passed as a literal and is matched case-sensitively against the
                // resource names, so renaming this property is harmless but editing the string
                // breaks the lookup. On a missing key GetString returns null rather than throwing,
                // so callers receive null instead of text. When _resourceCulture is null, the
                // lookup uses the thread's CurrentUICulture.
                return ResourceManager.GetString("ErrorMsg_StripValidator", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; image strips are not allowed for this Workflow..
        /// </summary>
        public static string ErrorMsg_WFImageStrips {
            get {
                // The text holds one composite-format item, {0}, so callers must pass it through
                // String.Format with at least one argument. With no arguments, the literal "{0}"
                // appears in the message.
                return ResourceManager.GetString("ErrorMsg_WFImageStrips", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workflow Image Strips not allowed for Proof colour domain..
        /// </summary>
        public static string ErrorMsg_WorkflowImageStripsNotAllowedForProofColorDomain {
            get {
                return ResourceManager.GetString("ErrorMsg_WorkflowImageStripsNotAllowedForProofColorDomain", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workflow Image Strips not allowed for Multi-colour ICC profile..
        /// </summary>
        public static string ErrorMsg_WorkflowImageStripsNotAllowedForThisMultiColourICC {
            get {
                return ResourceManager.GetString("ErrorMsg_WorkflowImageStripsNotAllowedForThisMultiColourICC", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to find the Custom Strip Template &apos;{0}&apos;. It may have been deleted..
        /// </summary>
        public static string ErrorMsgOnMissingTemplFile4CustomStrip {
            get {
                // The template name is substituted at {0}. A translation must keep exactly that
                // item, because a stray single brace makes String.Format throw FormatException.
                return ResourceManager.GetString("ErrorMsgOnMissingTemplFile4CustomStrip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Reading File: {0} The file may have moved or is invalid..
        /// </summary>
        public static string ErrorReadingFile {
            get {
                // {0} receives the file path. Translations must keep the placeholder, even if they
                // reorder the sentence around it.
                return ResourceManager.GetString("ErrorReadingFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access Denied.
        /// </summary>
        public static string Errors_AccessDenied {
            get {
                return ResourceManager.GetString("Errors_AccessDenied", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error reading server cached %QUARORIO_CommonAppData% job template definitions in path %0. %1.
        /// </summary>
        public static string ErrReadingCachedJobTemplateDefs {
            get {
                return ResourceManager.GetString("ErrReadingCachedJobTemplateDefs", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error reading job template configuration from path &apos;{0}&apos;. {1}.
        /// </summary>
        public static string ErrReadingJobTemplateConfig {
            get {
                // Two items are expected: {0} is the configuration path and {1} is trailing detail
                // appended after the sentence. Passing only one argument makes String.Format
                // throw.
                return ResourceManager.GetString("ErrReadingJobTemplateConfig", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting Color Probes.
        /// </summary>
        public static string EvaluateFinalizeCali {
            get {
                return ResourceManager.GetString("EvaluateFinalizeCali", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluating Calibration.
        /// </summary>
        public static string Evaluating {
            get {
                return ResourceManager.GetString("Evaluating", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluating Calibration Results.
        /// </summary>
        public static string EvaluatingCaliResults {
            get {
                return ResourceManager.GetString("EvaluatingCaliResults", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error in getting calibrations results&apos; details. Please raise a support ticket..
        /// </summary>
        public static string EvalutionMxnErrorMessage {
            get {
                return ResourceManager.GetString("EvalutionMxnErrorMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expected version is {0}.x.
        /// </summary>
        public static string ExpectedVersion {
            get {
                // {0} is only the major part of the version. For example, an argument of 5 yields
                // "The expected version is 5.x".
                return ResourceManager.GetString("ExpectedVersion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Calibration....
        /// </summary>
        public static string ExportCaliContainer {
            get {
                return ResourceManager.GetString("ExportCaliContainer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation not matching.
        /// </summary>
        public static string ExportControl_SaveDialog_FileOk_ConfirmPasswordFailed {
            get {
                return ResourceManager.GetString("ExportControl_SaveDialog_FileOk_ConfirmPasswordFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password has to be 8 characters at least and contain letters as well as digits..
        /// </summary>
        public static string ExportControl_SaveDialog_FileOk_EnterPasswordFailed {
            get {
                return ResourceManager.GetString("ExportControl_SaveDialog_FileOk_EnterPasswordFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export filter settings....
        /// </summary>
        public static string ExportFilterSettings {
            get {
                return ResourceManager.GetString("ExportFilterSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; cannot be processed due to stream limitation:
        ///
        ///{1}.
        /// </summary>
        public static string ExportImportProgressDialog_CheckExportImportCapabilities_GenericNotAllowed {
            get {
                // The text spans several lines with a blank line between the file name at {0} and
                // the reason at {1}. For example, ("a.pdf", "reason text") yields the name line,
                // an empty line, then "reason text".
                return ResourceManager.GetString("ExportImportProgressDialog_CheckExportImportCapabilities_GenericNotAllowed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A PDF which contains multiple pages cannot be processed in parallel within background artwork due to PDF transparencies..
        /// </summary>
        public static string ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_BackgroundChannel {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_BackgroundChannel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An AI file which contains multiple layers cannot be processed due to overlay limitation..
        /// </summary>
        public static string ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_Layer {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_Layer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An AI or PDF file which contains multiple pages cannot be processed in parallel within process white..
        /// </summary>
        public static string ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_ProcessWhite {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_ProcessWhite", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; contains a cut channel which cannot be copied from a different file format. Thus, the cut channel will appear as a normal spot channel in &apos;{1}&apos;..
        /// </summary>
        public static string ExportImportProgressDialog_CheckExportImportCapabilities_ImportWarning_CutChannel {
            get {
                // {0} and {1} are two distinct file names, source then target, so argument order
                // matters when formatting.
                return ResourceManager.GetString("ExportImportProgressDialog_CheckExportImportCapabilities_ImportWarning_CutChannel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locate {0} file &apos;{1}&apos; located somewhere on the network. You will be prompted for the images directory afterwards..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFile {
            get {
                // {0} is a file-type label and {1} is the file name. The text also tells the user
                // a second folder prompt follows, so the calling sequence must keep that order.
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (*{1})|*{1}|All Files (*.*)|*.*.
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFileExtension {
            get {
                // This is a file-dialog filter: label|pattern pairs separated by '|', which must
                // stay an even number of segments or setting FileDialog.Filter throws. {1} is used
                // twice and is written after "*", so it must include the dot. For example,
                // ("TIFF", ".tif") gives "TIFF (*.tif)|*.tif|All Files (*.*)|*.*".
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFileExtension", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locate images directory by selecting a file containted in that folder..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFolder {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image repair canceled..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_ImageRepairCanceled {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_ImageRepairCanceled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; repaired using &apos;{1}&apos; and &apos;{2}&apos;..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_ImageRepaired {
            get {
                // Three items: the repaired image at {0} and the two sources at {1} and {2}.
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_ImageRepaired", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export/import canceled..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_ImportCanceled {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_ImportCanceled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;*&apos; is missing. Thus, image cropping information cannot be set. You may apply the settings via batch process later on. Continue anyway?.
        /// </summary>
        public static string ExportImportProgressDialog_CheckFileExistence_MissingImageIgnored {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFileExistence_MissingImageIgnored", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; is missing. All files which are not found within &apos;{1}&apos; will be removed from the printjob..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFolderExistence_ImageRepairCanceled {
            get {
                // {0} is the missing folder and {1} is the folder whose files are kept. Files not
                // found there are dropped, as the text states.
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFolderExistence_ImageRepairCanceled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files within &apos;{0}&apos; were joined..
        /// </summary>
        public static string ExportImportProgressDialog_CheckFolderExistence_ImageRepaired {
            get {
                return ResourceManager.GetString("ExportImportProgressDialog_CheckFolderExistence_ImageRepaired", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; has to be copied automatically from:
        ///
        ///&apos;{1}&apos;.
        /// </summary>
        public static string ExportImportProgressDialog_OfdSetNewImageDirecory_FileOk_MessageBoxText {
            get {
                // The text contains a blank line between the file name at {0} and the source path
                // at {1}. Translations must keep the line breaks for the same layout.
                return ResourceManager.GetString("ExportImportProgressDialog_OfdSetNewImageDirecory_FileOk_MessageBoxText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export nesting rule....
        /// </summary>
        public static string ExportMappingRule_SaveDialogTitle {
            get {
                return ResourceManager.GetString("ExportMappingRule_SaveDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Media sizes....
        /// </summary>
        public static string ExportMedia {
            get {
                return ResourceManager.GetString("ExportMedia", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export pattern....
        /// </summary>
        public static string ExportPattern {
            get {
                return ResourceManager.GetString("ExportPattern", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export hotfolder rule....
        /// </summary>
        public static string ExportSmartHotfolderRule_SaveDialogTitle {
            get {
                return ResourceManager.GetString("ExportSmartHotfolderRule_SaveDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Spot Color Definitions....
        /// </summary>
        public static string ExportSpotColor {
            get {
                return ResourceManager.GetString("ExportSpotColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Media Standards....
        /// </summary>
        public static string ExportStandard {
            get {
                return ResourceManager.GetString("ExportStandard", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export strip template....
        /// </summary>
        public static string ExportStrip {
            get {
                return ResourceManager.GetString("ExportStrip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to get nesting template.
        /// </summary>
        public static string FailedToGetNestingTemplate {
            get {
                return ResourceManager.GetString("FailedToGetNestingTemplate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to substitute job addons...
        /// </summary>
        public static string FailedToSubstituteJobAddons {
            get {
                return ResourceManager.GetString("FailedToSubstituteJobAddons", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print head fan during recording.
        /// </summary>
        public static string FanDuringPrintingEnabled {
            get {
                return ResourceManager.GetString("FanDuringPrintingEnabled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation Status.
        /// </summary>
        public static string FastArea_ActivationStatusGroupBoxTitle {
            get {
                return ResourceManager.GetString("FastArea_ActivationStatusGroupBoxTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basics.
        /// </summary>
        public static string FastDialog_Basics {
            get {
                return ResourceManager.GetString("FastDialog_Basics", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nesting.
        /// </summary>
        public static string FastDialog_Nesting {
            get {
                return ResourceManager.GetString("FastDialog_Nesting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing.
        /// </summary>
        public static string FastDialog_Processing {
            get {
                return ResourceManager.GetString("FastDialog_Processing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feed Speed.
        /// </summary>
        public static string FeedSpeed {
            get {
                return ResourceManager.GetString("FeedSpeed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Description:.
        /// </summary>
        public static string FileDescription {
            get {
                return ResourceManager.GetString("FileDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Begins With.
        /// </summary>
        public static string FIleFilter_SearchMatch_BeginsWith {
            get {
                // The key keeps the capital "I" in "FIleFilter". Since matching is case-sensitive,
                // the resource entry must use the same spelling.
                return ResourceManager.GetString("FIleFilter_SearchMatch_BeginsWith", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains.
        /// </summary>
        public static string FIleFilter_SearchMatch_Contains {
            get {
                return ResourceManager.GetString("FIleFilter_SearchMatch_Contains", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains File Path.
        /// </summary>
        public static string FIleFilter_SearchMatch_ContainsFilePath {
            get {
                return ResourceManager.GetString("FIleFilter_SearchMatch_ContainsFilePath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ends With.
        /// </summary>
        public static string FIleFilter_SearchMatch_EndsWith {
            get {
                return ResourceManager.GetString("FIleFilter_SearchMatch_EndsWith", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File or folder filter already exists.
        /// </summary>
        public static string FileFilterAlreadyExists {
            get {
                return ResourceManager.GetString("FileFilterAlreadyExists", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File or folder filter already exists within the ignore list..
        /// </summary>
        public static string FileFilterAlreadyUsedInIgnore {
            get {
                return ResourceManager.GetString("FileFilterAlreadyUsedInIgnore", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File or folder filter already exists within the include list..
        /// </summary>
        public static string FileFilterAlreadyUsedInInclude {
            get {
                return ResourceManager.GetString("FileFilterAlreadyUsedInInclude", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Digital Print Data|*.pdd;*.pdz|Adobe Illustrator 8.0 or later (For Macintosh)|*.aim|Adobe Illustrator 8.0 or later|*.ai|Adobe Photoshop (For Macintosh)|*.pim|Adobe Photoshop 6.0 or later|*.psd|Computer Graphics Metafile|*.cgm|DICOM image file|*.dcm|EPS PhotoCD (For Macintosh)|*.eim|EPS TIFF Preview (For Macintosh)|*.eti|Encapsulated Postscript|*.eps|Graphics Interchange Format|*.gif|HDR Image File|*.hdr|HD Photo|*.jxr;*.wdp|JTIF|*.jtif|JPEG File Interchange Format|*.jpg|MS Enhanced Metafile|*.emf|MS Word Data|*.doc|Ov [rest of string was truncated]&quot;;.
        /// </summary>
        public static string FileFormatFilter {
            // A long filter in description|pattern pairs, where one entry can list several
            // patterns joined by ';', such as "*.pdd;*.pdz". Translators may change only the
            // descriptions; every '|' and pattern must stay, or FileDialog.Filter throws on an odd
            // segment count.
            get {
                return ResourceManager.GetString("FileFormatFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Info.
        /// </summary>
        public static string FileInfo_Caption {
            get {
                return ResourceManager.GetString("FileInfo_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Byte(s).
        /// </summary>
        public static string FileInfo_Text_Bytes {
            get {
                return ResourceManager.GetString("FileInfo_Text_Bytes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created Time:.
        /// </summary>
        public static string FileInfo_Text_CreateTime {
            get {
                return ResourceManager.GetString("FileInfo_Text_CreateTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CTL/W offset (inch):.
        /// </summary>
        public static string FileInfo_Text_CTLWOffset {
            get {
                return ResourceManager.GetString("FileInfo_Text_CTLWOffset", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File does not exist!.
        /// </summary>
        public static string FileInfo_Text_File_NotExist {
            get {
                return ResourceManager.GetString("FileInfo_Text_File_NotExist", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name:.
        /// </summary>
        public static string FileInfo_Text_FileName {
            get {
                return ResourceManager.GetString("FileInfo_Text_FileName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Type:.
        /// </summary>
        public static string FileInfo_Text_FileType {
            get {
                return ResourceManager.GetString("FileInfo_Text_FileType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Only:.
        /// </summary>
        public static string FileInfo_Text_ReadOnly {
            get {
                return ResourceManager.GetString("FileInfo_Text_ReadOnly", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolution (X-resolution, Y-resolution):.
        /// </summary>
        public static string FileInfo_Text_Resolution {
            get {
                return ResourceManager.GetString("FileInfo_Text_Resolution", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size (Width, Height):.
        /// </summary>
        public static string FileInfo_Text_Size {
            get {
                return ResourceManager.GetString("FileInfo_Text_Size", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name.
        /// </summary>
        public static string FileList_Header_File {
            get {
                return ResourceManager.GetString("FileList_Header_File", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset X.
        /// </summary>
        public static string FileList_Header_OffsetX {
            get {
                return ResourceManager.GetString("FileList_Header_OffsetX", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Y.
        /// </summary>
        public static string FileList_Header_OffsetY {
            get {
                return ResourceManager.GetString("FileList_Header_OffsetY", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file reference object is missing in a file &apos;{0}&apos; that you are trying to update..
        /// </summary>
        public static string FileLoadService_FileEntityReferenceMissing {
            get {
                return ResourceManager.GetString("FileLoadService_FileEntityReferenceMissing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown type of file {0}..
        /// </summary>
        public static string FileLoadService_FileUpdateTypeError {
            get {
                return ResourceManager.GetString("FileLoadService_FileUpdateTypeError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File download failed for the maximum number of retries.
        /// </summary>
        public static string FileLoadServiceCloud_MaximumRetryExceeded {
            get {
                return ResourceManager.GetString("FileLoadServiceCloud_MaximumRetryExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to the Internet..
        /// </summary>
        public static string FileLoadServiceCloud_NoInternetConnection {
            get {
                return ResourceManager.GetString("FileLoadServiceCloud_NoInternetConnection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not copy BraraNex Repository file {0} from {1} to {2}.
        /// </summary>
        public static string FileLoadServiceFile_CopyFileError {
            get {
                // Three ordered items: the file name at {0}, the source at {1} and the destination
                // at {2}.
                return ResourceManager.GetString("FileLoadServiceFile_CopyFileError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CaliSet Dependency Name.
        /// </summary>
        public static string FileLoadServiceFile_DependenciesNameCaliSet {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_DependenciesNameCaliSet", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media Name.
        /// </summary>
        public static string FileLoadServiceFile_DependenciesNameMedia {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_DependenciesNameMedia", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Name.
        /// </summary>
        public static string FileLoadServiceFile_DependenciesNamePrinter {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_DependenciesNamePrinter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media Size Name.
        /// </summary>
        public static string FileLoadServiceFile_DependenciesNameSize {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_DependenciesNameSize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download {0} to {1} failed. Please try again or contact your system administrator..
        /// </summary>
        public static string FileLoadServiceFile_DownloadFailed {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_DownloadFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not find BraraNex Repository file &apos;{0}&apos; in the repository folder.
        /// </summary>
        public static string FileLoadServiceFile_FileNotFoundInRepositoryFolder {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_FileNotFoundInRepositoryFolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BraraNex Repository File with serverId {0} (folder path &apos;{1}&apos;).
        /// </summary>
        public static string FileLoadServiceFile_SourceFile {
            get {
                // {0} is the server id and {1} is a folder path. The FTP, Import and OpenColor
                // variants below follow the same id-first order.
                return ResourceManager.GetString("FileLoadServiceFile_SourceFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BraraNex Repository FTP1 with serverId {0} (ip address &apos;{1}&apos;).
        /// </summary>
        public static string FileLoadServiceFile_SourceFTP {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_SourceFTP", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BraraNex Repository Folder Import with serverId {0} (folder path &apos;{1}&apos;).
        /// </summary>
        public static string FileLoadServiceFile_SourceImport {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_SourceImport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BraraNex Repository OpenColor with serverId {0}, login &apos;{1}&apos; and URL  &apos;{2}&apos;.
        /// </summary>
        public static string FileLoadServiceFile_SourceOpenColor {
            get {
                // Three items: the server id, the login and the URL, in that order.
                return ResourceManager.GetString("FileLoadServiceFile_SourceOpenColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected exception occurred while updating BraraNex Repository files, reason &apos;{0}&apos;.
        /// </summary>
        public static string FileLoadServiceFile_UnexpectedError {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UnexpectedError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another file is already being downloaded, please try later.
        /// </summary>
        public static string FileLoadServiceFile_UpdateAlreadyInProgress {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UpdateAlreadyInProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown type of file {0}..
        /// </summary>
        public static string FileLoadServiceFile_UpdateTypeError {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UpdateTypeError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installed from Repository.
        /// </summary>
        public static string FileLoadServiceFile_UpdateTypeInstalled {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UpdateTypeInstalled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New in Repository.
        /// </summary>
        public static string FileLoadServiceFile_UpdateTypeNew {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UpdateTypeNew", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Repository.
        /// </summary>
        public static string FileLoadServiceFile_UpdateTypeUpdate {
            get {
                return ResourceManager.GetString("FileLoadServiceFile_UpdateTypeUpdate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file name already exists in the local system as:.
        /// </summary>
        public static string FileLoadServiceFileBase_ConflictingName {
            get {
                return ResourceManager.GetString("FileLoadServiceFileBase_ConflictingName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred while updating OpenColor files.
        /// Message: {0}.
        /// </summary>
        public static string FileLoadServiceOpenColor_Error {
            // The text contains a line break before "Message:", so the detail at {0} appears on
            // its own line.
            get {
                return ResourceManager.GetString("FileLoadServiceOpenColor_Error", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot download file &apos;{0}&apos; because the referred Calibration Set file &apos;{1}&apos; does not exist in OpenColor..
        /// </summary>
        public static string FileLoadServiceOpenColor_MissingCaliSet {
            get {
                return ResourceManager.GetString("FileLoadServiceOpenColor_MissingCaliSet", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update already in progress.
        /// </summary>
        public static string FileLoadServiceOpenColor_UpdateAlreadyInProgress {
            get {
                return ResourceManager.GetString("FileLoadServiceOpenColor_UpdateAlreadyInProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not find BraraNex Repository file with id &apos;{0}&apos; in the repository folder &apos;{1}&apos;, please re-try updating or contact your system administrator..
        /// </summary>
        public static string FileLoadServiceRepository_FileNotFoundInRepository {
            get {
                return ResourceManager.GetString("FileLoadServiceRepository_FileNotFoundInRepository", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not copy repository files &apos;{0}&apos; because the source repository &apos;{1}&apos; has not been defined on {2}, please contact your system administrator..
        /// </summary>
        public static string FileLoadServiceRepository_RepositoryNotFoundInFolder {
            get {
                // {2} names where the repository should have been defined. All three arguments are
                // required.
                return ResourceManager.GetString("FileLoadServiceRepository_RepositoryNotFoundInFolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to extract file(s). {0}.
        /// </summary>
        public static string FileLoadServiceRepository_UnableToExtractFile {
            get {
                return ResourceManager.GetString("FileLoadServiceRepository_UnableToExtractFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following files required for the operation are missing: &apos;{0}&apos;. These files were originally set on {1} in repository &apos;{2}&apos;..
        /// </summary>
        public static string FileLoadServiceSingleSource_FilesAreMissing {
            get {
                // Three items: the missing files at {0}, the place they were set at {1} and the
                // repository at {2}.
                return ResourceManager.GetString("FileLoadServiceSingleSource_FilesAreMissing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Filename Chars: {0}.
        /// </summary>
        public static string FileNameFilterInvalidChars {
            get {
                return ResourceManager.GetString("FileNameFilterInvalidChars", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name Ignore Filter.
        /// </summary>
        public static string FileNameIgnoreFilter {
            get {
                return ResourceManager.GetString("FileNameIgnoreFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name Include Filter.
        /// </summary>
        public static string FileNameIncludeFilter {
            get {
                return ResourceManager.GetString("FileNameIncludeFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Not Found.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Hotfolder.
        /// </summary>
        public static string FileProcessState_InHotfolder {
            get {
                return ResourceManager.GetString("FileProcessState_InHotfolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processed.
        /// </summary>
        public static string FileProcessState_Processed {
            get {
                return ResourceManager.GetString("FileProcessState_Processed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing....
        /// </summary>
        public static string FileProcessState_Processing {
            get {
                return ResourceManager.GetString("FileProcessState_Processing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid.
        /// </summary>
        public static string FileProcessState_Recognized {
            get {
                return ResourceManager.GetString("FileProcessState_Recognized", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Valid.
        /// </summary>
        public static string FileProcessState_Unrecognized {
            get {
                return ResourceManager.GetString("FileProcessState_Unrecognized", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Size:.
        /// </summary>
        public static string FileSize2 {
            get {
                return ResourceManager.GetString("FileSize2", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically Install Updates.
        /// </summary>
        public static string FileUpdateWizard_AutomaticallyInstalUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_AutomaticallyInstalUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string FileUpdateWizard_Cancel {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Cancel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking for updates....
        /// </summary>
        public static string FileUpdateWizard_CheckingForUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_CheckingForUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string FileUpdateWizard_Close {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Close", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Location:.
        /// </summary>
        public static string FileUpdateWizard_DatabaseLocation {
            get {
                return ResourceManager.GetString("FileUpdateWizard_DatabaseLocation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the folder you would like to search. Calibration Sets will be automatically installed with new or updated files..
        /// </summary>
        public static string FileUpdateWizard_DescriptionEnterSearchFolder {
            get {
                return ResourceManager.GetString("FileUpdateWizard_DescriptionEnterSearchFolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse registered OpenColor server for the QUARORIO files. If missing files are downloaded, dependent Calibration Sets will be automatically installed..
        /// </summary>
        public static string FileUpdateWizard_DescriptionOpenColor {
            get {
                return ResourceManager.GetString("FileUpdateWizard_DescriptionOpenColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the files you would like to update.  You may choose to select all or specific files..
        /// </summary>
        public static string FileUpdateWizard_DescriptionSelectUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_DescriptionSelectUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Repository has installed the selected files..
        /// </summary>
        public static string FileUpdateWizard_DescriptionWizardFinished {
            get {
                return ResourceManager.GetString("FileUpdateWizard_DescriptionWizardFinished", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install.
        /// </summary>
        public static string FileUpdateWizard_Install {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Install", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installing Updates....
        /// </summary>
        public static string FileUpdateWizard_InstallingUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_InstallingUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string FileUpdateWizard_Next {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Next", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no new updates to be installed on the selected folder..
        /// </summary>
        public static string FileUpdateWizard_NoNewUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_NoNewUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending Updates.
        /// </summary>
        public static string FileUpdateWizard_PendingUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_PendingUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous.
        /// </summary>
        public static string FileUpdateWizard_Previous {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Previous", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Names.
        /// </summary>
        public static string FileUpdateWizard_ResultTableHeaderColumn_Names {
            get {
                return ResourceManager.GetString("FileUpdateWizard_ResultTableHeaderColumn_Names", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity.
        /// </summary>
        public static string FileUpdateWizard_ResultTableHeaderColumn_Quantity {
            get {
                return ResourceManager.GetString("FileUpdateWizard_ResultTableHeaderColumn_Quantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        public static string FileUpdateWizard_Retry {
            get {
                return ResourceManager.GetString("FileUpdateWizard_Retry", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Folder:.
        /// </summary>
        public static string FileUpdateWizard_SearchFolderPath {
            get {
                return ResourceManager.GetString("FileUpdateWizard_SearchFolderPath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Updates.
        /// </summary>
        public static string FileUpdateWizard_SelectedUpdates {
            get {
                return ResourceManager.GetString("FileUpdateWizard_SelectedUpdates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse OpenColor.
        /// </summary>
        public static string FileUpdateWizard_TitleOpenColor {
            get {
                return ResourceManager.GetString("FileUpdateWizard_TitleOpenColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Folder.
        /// </summary>
        public static string FileUpdateWizard_TitleSelectFolder {
            get {
                return ResourceManager.GetString("FileUpdateWizard_TitleSelectFolder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating is Complete.
        /// </summary>
        public static string FileUpdateWizard_TitleWizardFinished {
            get {
                return ResourceManager.GetString("FileUpdateWizard_TitleWizardFinished", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Modified.
        /// </summary>
        public static string FileViewList_ColumnLastMod {
            get {
                return ResourceManager.GetString("FileViewList_ColumnLastMod", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string FileViewList_ColumnName {
            get {
                return ResourceManager.GetString("FileViewList_ColumnName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string FileViewList_ColumnSize {
            get {
                return ResourceManager.GetString("FileViewList_ColumnSize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string FileViewList_ColumnType {
            get {
                return ResourceManager.GetString("FileViewList_ColumnType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OpenColor Server Connection.
        /// </summary>
        public static string FileViewList_ServerConn {
            get {
                return ResourceManager.GetString("FileViewList_ServerConn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter already exists.
        /// </summary>
        public static string FilterAlreadyExists {
            get {
                return ResourceManager.GetString("FilterAlreadyExists", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        public static string Filters {
            get {
                return ResourceManager.GetString("Filters", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Filter Settings.
        /// </summary>
        public static string FiltersInputSettingsWFCtrl_ExportFilterSettingsButtonClick_SaveDialogTitle {
            get {
                return ResourceManager.GetString("FiltersInputSettingsWFCtrl_ExportFilterSettingsButtonClick_SaveDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Filter Settings.
        /// </summary>
        public static string FiltersInputSettingsWFCtrl_ImportFilterSettingsButtonClick_OpenDialogTitle {
            get {
                return ResourceManager.GetString("FiltersInputSettingsWFCtrl_ImportFilterSettingsButtonClick_OpenDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error During Deserialization of {0}.
        /// </summary>
        public static string FilterTemplateDeserializationFailed {
            get {
                return ResourceManager.GetString("FilterTemplateDeserializationFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Template (.xml)|*.xml.
        /// </summary>
        public static string FilterTemplateFileFilter {
            get {
                // This is a dialog filter with a single label|pattern pair, so it holds exactly
                // one '|'.
                return ResourceManager.GetString("FilterTemplateFileFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name = &apos;{0}&apos; Id = &apos;{1}&apos;.
        /// </summary>
        public static string FilterTemplateNameAndId {
            get {
                // {0} is the name and {1} is the id, each wrapped in quotes in the output. For
                // example, ("A", "7") yields "Name = 'A' Id = '7'".
                return ResourceManager.GetString("FilterTemplateNameAndId", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing filter template from DB failed.
        /// </summary>
        public static string FilterTemplatePoolRemoveFromDbFailed {
            get {
                return ResourceManager.GetString("FilterTemplatePoolRemoveFromDbFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing filter template from FS failed.
        /// </summary>
        public static string FilterTemplatePoolRemoveFromFileSystemFailed {
            get {
                return ResourceManager.GetString("FilterTemplatePoolRemoveFromFileSystemFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error During Serialization.
        /// </summary>
        public static string FilterTemplatePoolSerializationFailed {
            get {
                return ResourceManager.GetString("FilterTemplatePoolSerializationFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing filter template to DB failed.
        /// </summary>
        public static string FilterTemplatePoolWriteToDbFailed {
            get {
                return ResourceManager.GetString("FilterTemplatePoolWriteToDbFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing filter template to FS failed.
        /// </summary>
        public static string FilterTemplatePoolWriteToFileSystemFailed {
            get {
                return ResourceManager.GetString("FilterTemplatePoolWriteToFileSystemFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finishing.
        /// </summary>
        public static string Finishing {
            get {
                return ResourceManager.GetString("Finishing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to Height.
        /// </summary>
        public static string Fit2Height {
            get {
                return ResourceManager.GetString("Fit2Height", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to Width.
        /// </summary>
        public static string Fit2Width {
            get {
                return ResourceManager.GetString("Fit2Width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QUARORIO Software Installation, do you want to continue?.
        /// </summary>
        public static string FograLicMessage {
            get {
                return ResourceManager.GetString("FograLicMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Media Edge print mode.
        /// </summary>
        public static string ForceShortCut {
            get {
                return ResourceManager.GetString("ForceShortCut", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Foil Edge print mode.
        /// </summary>
        public static string ForceShortCutOnFoil {
            get {
                return ResourceManager.GetString("ForceShortCutOnFoil", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Form.
        /// </summary>
        public static string Form {
            get {
                return ResourceManager.GetString("Form", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}/{1}.
        /// </summary>
        public static string ForwardSlashDelimiterFormat {
            get {
                // A pure layout format with no words. For example, (3, 10) gives "3/10".
                // Translations could reorder the two values if needed.
                return ResourceManager.GetString("ForwardSlashDelimiterFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame color profile incompatible with artwork.
        /// </summary>
        public static string FrameCPnotCompatible {
            get {
                return ResourceManager.GetString("FrameCPnotCompatible", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame with profile {0} is not compatible with media profile {1}. Please select a different frame..
        /// </summary>
        public static string FrameNotComplatible {
            get {
                // {0} is the frame profile and {1} is the media profile. Swapping the arguments
                // reverses the meaning of the message.
                return ResourceManager.GetString("FrameNotComplatible", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame not placed on selected media.
        /// </summary>
        public static string FrameNotPlacedOnMedia {
            get {
                return ResourceManager.GetString("FrameNotPlacedOnMedia", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame placed on selected media.
        /// </summary>
        public static string FramePlacedOnMedia {
            get {
                return ResourceManager.GetString("FramePlacedOnMedia", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Waiting (hot folder).
        /// </summary>
        public static string FrmMsg_PrintWaiting {
            get {
                return ResourceManager.GetString("FrmMsg_PrintWaiting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RIP Waiting (hot folder).
        /// </summary>
        public static string FrmMsg_RipWaiting {
            get {
                return ResourceManager.GetString("FrmMsg_RipWaiting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the maximum number of times QUARORIO Color Server will try to download the file. The default number of retries is 3..
        /// </summary>
        public static string FTPDownloadNumberOfRetriesJobImportFTPSettingsDescription {
            get {
                // The retry count of 3 here is only wording in the text. The value actually used
                // is set elsewhere, so the two must be kept consistent by hand.
                return ResourceManager.GetString("FTPDownloadNumberOfRetriesJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Retries.
        /// </summary>
        public static string FTPDownloadNumberOfRetriesJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadNumberOfRetriesJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the password to log in on the FTP server..
        /// </summary>
        public static string FTPDownloadPasswordJobImportFTPSettingsDescription {
            get {
                return ResourceManager.GetString("FTPDownloadPasswordJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string FTPDownloadPasswordJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadPasswordJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the server port. In most cases, this setting should be left empty..
        /// </summary>
        public static string FTPDownloadPortJobImportFTPSettingsDescription {
            get {
                // This describes a field that may be left empty. The text does not define what an
                // empty port means.
                return ResourceManager.GetString("FTPDownloadPortJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port (optional).
        /// </summary>
        public static string FTPDownloadPortJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadPortJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the server FTP URL. In general, this URL should only include a root folder..
        /// </summary>
        public static string FTPDownloadServerURLJobImportFTPSettingsDescription {
            get {
                return ResourceManager.GetString("FTPDownloadServerURLJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP Server URL.
        /// </summary>
        public static string FTPDownloadServerURLJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadServerURLJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the target to where the file and its contents will be copied. If no directory is set, the file will be copied into the QUARORIO Color Server download directory..
        /// </summary>
        public static string FTPDownloadTargetDirectoryJobImportFTPSettingsDescription {
            get {
                // The fallback to the download directory when no target is set is described here
                // as text only.
                return ResourceManager.GetString("FTPDownloadTargetDirectoryJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Directory (optional).
        /// </summary>
        public static string FTPDownloadTargetDirectoryJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("FTPDownloadTargetDirectoryJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the username to log in on the FTP server..
        /// </summary>
        public static string FTPDownloadUserNameJobImportFTPSettingsDescription {
            get {
                return ResourceManager.GetString("FTPDownloadUserNameJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
    }
}
