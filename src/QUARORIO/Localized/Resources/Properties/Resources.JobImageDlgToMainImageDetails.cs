/*
 * Exposes a block of the application's localized texts as read-only static properties, each
 * returning the string stored under one fixed key. Every getter passes its key, which in this part
 * always equals the property name, together with the shared _resourceCulture field to the class's
 * shared ResourceManager member, so all lookups here go through the same two members. Nothing is
 * cached: each read repeats the lookup, so the text follows whatever culture _resourceCulture
 * holds at that moment. The properties do not depend on one another and can be read in any order.
 */
namespace QUARORIO.Localized.Resources.Properties {
    public partial class Resources {
        
        /// <summary>
        /// The property name and the key literal match, but only the literal drives the lookup.
        /// Renaming the property leaves the text intact. Changing the literal makes the getter look
        /// for a different entry, which must exist in the resource data for every culture.
        /// </summary>
        public static string JobImageDlg_JobLabels_Layout {
            get {
                // Because the shared _resourceCulture is passed instead of a culture chosen per
                // getter, one change of that field switches every getter in the class to another
                // language at once. The key literal is the only part that differs between getters.
                return ResourceManager.GetString("JobImageDlg_JobLabels_Layout", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the stored text unchanged and takes no arguments. Any count shown
        /// with this message has to be inserted by the caller after the lookup.
        /// </summary>
        public static string JobImageDlg_MsgCount {
            get {
                return ResourceManager.GetString("JobImageDlg_MsgCount", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three JobImageDlg_ getters form a group only by their shared prefix. Nothing in the
        /// code ties them together, and each can be read on its own.
        /// </summary>
        public static string JobImageDlg_Printer_Cali {
            get {
                return ResourceManager.GetString("JobImageDlg_Printer_Cali", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The property is static and get-only, so callers can read the text but never replace it.
        /// Changing the wording means editing the resource entry for each culture, not this getter.
        /// </summary>
        public static string JobImportFTPSettings {
            get {
                return ResourceManager.GetString("JobImportFTPSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key spells "HotFolder" with a capital F, while the JobImportHotfolderSettings key
        /// further down uses a lower-case f. They are separate literals, and each must match its
        /// own entry exactly as written.
        /// </summary>
        public static string JobImportHotFolderInaccessibleMsg {
            get {
                return ResourceManager.GetString("JobImportHotFolderInaccessibleMsg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter and the next share one long prefix and differ only in the Description and
        /// DisplayName suffixes. They are two independent entries, so translating one leaves the
        /// other unchanged.
        /// </summary>
        public static string JobImportHotFolderJobImportHotfolderSettingsDescription {
            get {
                return ResourceManager.GetString("JobImportHotFolderJobImportHotfolderSettingsDescription", _resourceCulture);
            }
        }
        
        public static string JobImportHotFolderJobImportHotfolderSettingsDisplayName {
            get {
                return ResourceManager.GetString("JobImportHotFolderJobImportHotfolderSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is distinct from the two longer JobImportHotFolder... keys above. Reading it
        /// triggers its own lookup and never reuses the result of those.
        /// </summary>
        public static string JobImportHotfolderSettings {
            get {
                return ResourceManager.GetString("JobImportHotfolderSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The JobInfoDialog_ getters come as plain names plus four names ending in GroupTitle
        /// (ImageInfo, JobInfo, MeasurementInfo, ProfileInfo). They are not kept in strict
        /// alphabetical order here; ProfileInfoGroupTitle comes before MediaType. A new key of this
        /// group can therefore be placed anywhere without affecting the others.
        /// </summary>
        public static string JobInfoDialog_DateCreated {
            get {
                return ResourceManager.GetString("JobInfoDialog_DateCreated", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_Dimensions {
            get {
                return ResourceManager.GetString("JobInfoDialog_Dimensions", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_ImageInfoGroupTitle {
            get {
                return ResourceManager.GetString("JobInfoDialog_ImageInfoGroupTitle", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_ImageType {
            get {
                return ResourceManager.GetString("JobInfoDialog_ImageType", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_JobInfoGroupTitle {
            get {
                return ResourceManager.GetString("JobInfoDialog_JobInfoGroupTitle", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_MeasurementDevice {
            get {
                return ResourceManager.GetString("JobInfoDialog_MeasurementDevice", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_MeasurementFilter {
            get {
                return ResourceManager.GetString("JobInfoDialog_MeasurementFilter", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_MeasurementInfoGroupTitle {
            get {
                return ResourceManager.GetString("JobInfoDialog_MeasurementInfoGroupTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This GroupTitle key sits between the other JobInfoDialog_ entries rather than next to
        /// the other three group titles. Declaration order has no effect on lookups.
        /// </summary>
        public static string JobInfoDialog_ProfileInfoGroupTitle {
            get {
                return ResourceManager.GetString("JobInfoDialog_ProfileInfoGroupTitle", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_MediaType {
            get {
                return ResourceManager.GetString("JobInfoDialog_MediaType", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_PageNumber {
            get {
                return ResourceManager.GetString("JobInfoDialog_PageNumber", _resourceCulture);
            }
        }
        
        public static string JobInfoDialog_PdfCompliant {
            get {
                return ResourceManager.GetString("JobInfoDialog_PdfCompliant", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next differ only in "AllPages" versus "Page". Nothing here chooses
        /// between the two texts; the caller decides which to read.
        /// </summary>
        public static string JobInRipAllPagesOfFileInformation {
            get {
                return ResourceManager.GetString("JobInRipAllPagesOfFileInformation", _resourceCulture);
            }
        }
        
        public static string JobInRipPageOfFileInformation {
            get {
                return ResourceManager.GetString("JobInRipPageOfFileInformation", _resourceCulture);
            }
        }
        
        /// <summary>
        /// JobLabel and JobLabel_PrefixForReassignedJob are separate entries. The prefix text is
        /// not combined with anything in this getter, so any joining with a job label happens at
        /// the caller.
        /// </summary>
        public static string JobLabel {
            get {
                return ResourceManager.GetString("JobLabel", _resourceCulture);
            }
        }
        
        public static string JobLabel_PrefixForReassignedJob {
            get {
                return ResourceManager.GetString("JobLabel_PrefixForReassignedJob", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Error texts such as this one are fetched the same way as captions. A getter gives no
        /// hint whether its text is a heading, a message or a format, and only the stored entry
        /// decides that.
        /// </summary>
        public static string JobLabelPositioningValidatorError {
            get {
                return ResourceManager.GetString("JobLabelPositioningValidatorError", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This long key must be matched character for character, with every segment exactly as
        /// written. Editing any segment in this literal alone would point the getter at an entry
        /// that may not exist.
        /// </summary>
        public static string JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20 {
            get {
                return ResourceManager.GetString("JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the previous one share the long
        /// JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_ prefix and
        /// differ only in their last segment. Each is still a complete, independent key.
        /// </summary>
        public static string JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_NoPCIStandardsDefinitionsInProofStandard {
            get {
                return ResourceManager.GetString("JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_NoPCIStandardsDefinitionsInProofStandard", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This filter text and the next are separate entries for exported and imported jobs. The
        /// getter does not filter anything itself; it only supplies the text.
        /// </summary>
        public static string JobListFilterComboBoxTextForExportedJobs {
            get {
                return ResourceManager.GetString("JobListFilterComboBoxTextForExportedJobs", _resourceCulture);
            }
        }
        
        public static string JobListFilterComboBoxTextForImportedJobs {
            get {
                return ResourceManager.GetString("JobListFilterComboBoxTextForImportedJobs", _resourceCulture);
            }
        }
        
        public static string JobListStateWithMessage {
            get {
                return ResourceManager.GetString("JobListStateWithMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The JobListView_HistoryListView_ set and the JobListView_JobListView_ set below are
        /// independent keys. Some names appear in both (Copies, Created, Height, JobID, JobName,
        /// Nesting, Printer, Priority, Width), but only the history set has AutoPlacement, and only
        /// the other set has JobType and Status. Editing a text in one set does not change its
        /// namesake in the other.
        /// </summary>
        public static string JobListView_HistoryListView_AutoPlacement {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_AutoPlacement", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Copies {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Copies", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Created {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Created", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Height {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Height", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_JobID {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_JobID", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_JobName {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_JobName", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Nesting {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Nesting", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Printer {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Printer", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Priority {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Priority", _resourceCulture);
            }
        }
        
        public static string JobListView_HistoryListView_Width {
            get {
                return ResourceManager.GetString("JobListView_HistoryListView_Width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Auto and Manual are a pair of sibling keys. Nothing here maps a job's mode to one of
        /// them, so that choice belongs to the caller.
        /// </summary>
        public static string JobListView_Job_Auto {
            get {
                return ResourceManager.GetString("JobListView_Job_Auto", _resourceCulture);
            }
        }
        
        public static string JobListView_Job_Manual {
            get {
                return ResourceManager.GetString("JobListView_Job_Manual", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This set repeats names from the HistoryListView set with a different middle segment. The
        /// lookups never fall back from one set to the other, so each culture needs entries for
        /// both.
        /// </summary>
        public static string JobListView_JobListView_Copies {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Copies", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Created {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Created", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Height {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Height", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_JobID {
            get {
                return ResourceManager.GetString("JobListView_JobListView_JobID", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_JobName {
            get {
                return ResourceManager.GetString("JobListView_JobListView_JobName", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_JobType {
            get {
                return ResourceManager.GetString("JobListView_JobListView_JobType", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Nesting {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Nesting", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Printer {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Printer", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Priority {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Priority", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Status {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Status", _resourceCulture);
            }
        }
        
        public static string JobListView_JobListView_Width {
            get {
                return ResourceManager.GetString("JobListView_JobListView_Width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// NestingActive and NestingInactive are separate entries, so either can be worded without
        /// touching the other.
        /// </summary>
        public static string JobListView_NestingActive {
            get {
                return ResourceManager.GetString("JobListView_NestingActive", _resourceCulture);
            }
        }
        
        public static string JobListView_NestingInactive {
            get {
                return ResourceManager.GetString("JobListView_NestingInactive", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns only the stored placeholder text. Deciding when a property counts as
        /// empty and showing this text instead is left to the caller.
        /// </summary>
        public static string JobListViewEmptyPropertyPlaceHolder {
            get {
                return ResourceManager.GetString("JobListViewEmptyPropertyPlaceHolder", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three JobMsg_Nesting... keys are looked up one by one, and no shared part of their
        /// text is factored out here. A wording change common to all three means editing each
        /// entry.
        /// </summary>
        public static string JobMsg_NestingComplete {
            get {
                return ResourceManager.GetString("JobMsg_NestingComplete", _resourceCulture);
            }
        }
        
        public static string JobMsg_NestingJobCanceled {
            get {
                return ResourceManager.GetString("JobMsg_NestingJobCanceled", _resourceCulture);
            }
        }
        
        public static string JobMsg_NestingJobPrinted {
            get {
                return ResourceManager.GetString("JobMsg_NestingJobPrinted", _resourceCulture);
            }
        }
        
        public static string JobMsg_NumberofCopies {
            get {
                return ResourceManager.GetString("JobMsg_NumberofCopies", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the following ...Unknown key form a pair, and the same holds for the two
        /// NumberofRotations keys below. The getters do not decide whether a number is known; the
        /// caller picks the matching key.
        /// </summary>
        public static string JobMsg_NumberofLayers {
            get {
                return ResourceManager.GetString("JobMsg_NumberofLayers", _resourceCulture);
            }
        }
        
        public static string JobMsg_NumberofLayersUnknown {
            get {
                return ResourceManager.GetString("JobMsg_NumberofLayersUnknown", _resourceCulture);
            }
        }
        
        public static string JobMsg_NumberofRotations {
            get {
                return ResourceManager.GetString("JobMsg_NumberofRotations", _resourceCulture);
            }
        }
        
        public static string JobMsg_NumberofRotationsUnknown {
            get {
                return ResourceManager.GetString("JobMsg_NumberofRotationsUnknown", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns only the message text and performs no check that a job actually
        /// contains an image.
        /// </summary>
        public static string JobMustContainAtLeastOneImage {
            get {
                return ResourceManager.GetString("JobMustContainAtLeastOneImage", _resourceCulture);
            }
        }
        
        public static string JobName {
            get {
                return ResourceManager.GetString("JobName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// JobName and JobName_PreLinearization are two distinct entries. The second is not built
        /// from the first in this code.
        /// </summary>
        public static string JobName_PreLinearization {
            get {
                return ResourceManager.GetString("JobName_PreLinearization", _resourceCulture);
            }
        }
        
        public static string JobParamInAutoPlacement {
            get {
                return ResourceManager.GetString("JobParamInAutoPlacement", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three JobProtocoll_ keys spell Protocoll with a double l, while
        /// JobProtocolValidationMediaWedgeCouldNotMeasured below uses a single l. Each literal is
        /// kept exactly as written so that it keeps matching its entry.
        /// </summary>
        public static string JobProtocoll_ReplaceFile {
            get {
                return ResourceManager.GetString("JobProtocoll_ReplaceFile", _resourceCulture);
            }
        }
        
        public static string JobProtocoll_Reprint {
            get {
                return ResourceManager.GetString("JobProtocoll_Reprint", _resourceCulture);
            }
        }
        
        public static string JobProtocoll_ReprintFrom {
            get {
                return ResourceManager.GetString("JobProtocoll_ReprintFrom", _resourceCulture);
            }
        }
        
        public static string JobProtocolValidationMediaWedgeCouldNotMeasured {
            get {
                return ResourceManager.GetString("JobProtocolValidationMediaWedgeCouldNotMeasured", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The four JobReassignPrinterManager_ getters give one text per outcome name:
        /// PaperNotCompatible, PrinterNotCompatible, UnexpectedException and WrongState. Any
        /// exception details shown alongside them would have to be added by the caller.
        /// </summary>
        public static string JobReassignPrinterManager_PaperNotCompatible {
            get {
                return ResourceManager.GetString("JobReassignPrinterManager_PaperNotCompatible", _resourceCulture);
            }
        }
        
        public static string JobReassignPrinterManager_PrinterNotCompatible {
            get {
                return ResourceManager.GetString("JobReassignPrinterManager_PrinterNotCompatible", _resourceCulture);
            }
        }
        
        public static string JobReassignPrinterManager_UnexpectedException {
            get {
                return ResourceManager.GetString("JobReassignPrinterManager_UnexpectedException", _resourceCulture);
            }
        }
        
        public static string JobReassignPrinterManager_WrongState {
            get {
                return ResourceManager.GetString("JobReassignPrinterManager_WrongState", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The JobReport_ keys mix plain names, ..._Header names and ..._Title names. Each is
        /// fetched separately, so a report built from several of them performs one lookup per text.
        /// </summary>
        public static string JobReport_Calibration {
            get {
                return ResourceManager.GetString("JobReport_Calibration", _resourceCulture);
            }
        }
        
        public static string JobReport_ColorValues_Header_Silver {
            get {
                return ResourceManager.GetString("JobReport_ColorValues_Header_Silver", _resourceCulture);
            }
        }
        
        public static string JobReport_ColorValues_Title {
            get {
                return ResourceManager.GetString("JobReport_ColorValues_Title", _resourceCulture);
            }
        }
        
        public static string JobReport_Image_Header {
            get {
                return ResourceManager.GetString("JobReport_Image_Header", _resourceCulture);
            }
        }
        
        public static string JobReport_ProcessColors_Header {
            get {
                return ResourceManager.GetString("JobReport_ProcessColors_Header", _resourceCulture);
            }
        }
        
        public static string JobReport_Profile_Header {
            get {
                return ResourceManager.GetString("JobReport_Profile_Header", _resourceCulture);
            }
        }
        
        public static string JobReport_RollSize {
            get {
                return ResourceManager.GetString("JobReport_RollSize", _resourceCulture);
            }
        }
        
        public static string JobReport_ScreeningWidth_Title {
            get {
                return ResourceManager.GetString("JobReport_ScreeningWidth_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Multiply and plain variants of the SpotColors title are separate entries. Reading
        /// one never returns the other.
        /// </summary>
        public static string JobReport_SpotColors_Multiply_Title {
            get {
                return ResourceManager.GetString("JobReport_SpotColors_Multiply_Title", _resourceCulture);
            }
        }
        
        public static string JobReport_SpotColors_Title {
            get {
                return ResourceManager.GetString("JobReport_SpotColors_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        /// JobReportCleanupDescription, JobReportFolder and JobReportFolderDescription are three
        /// unrelated lookups despite their shared JobReport prefix.
        /// </summary>
        public static string JobReportCleanupDescription {
            get {
                return ResourceManager.GetString("JobReportCleanupDescription", _resourceCulture);
            }
        }
        
        public static string JobReportFolder {
            get {
                return ResourceManager.GetString("JobReportFolder", _resourceCulture);
            }
        }
        
        public static string JobReportFolderDescription {
            get {
                return ResourceManager.GetString("JobReportFolderDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Jobs and JobsToAccumulate are distinct keys. The shorter one is not a prefix match for
        /// the longer, because a lookup uses the whole key.
        /// </summary>
        public static string Jobs {
            get {
                return ResourceManager.GetString("Jobs", _resourceCulture);
            }
        }
        
        public static string JobsToAccumulate {
            get {
                return ResourceManager.GetString("JobsToAccumulate", _resourceCulture);
            }
        }
        
        public static string JobStripsCreationFrameVisitor {
            get {
                return ResourceManager.GetString("JobStripsCreationFrameVisitor", _resourceCulture);
            }
        }
        
        public static string JobTicketHotfolder_ExportWorkflowMessage {
            get {
                return ResourceManager.GetString("JobTicketHotfolder_ExportWorkflowMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Short keys like this one are resolved exactly like the longer ones, through the same
        /// ResourceManager call with the same culture.
        /// </summary>
        public static string Jpeg {
            get {
                return ResourceManager.GetString("Jpeg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter looks up the entry keyed "K2"; it does nothing beyond that lookup.
        /// </summary>
        public static string K2 {
            get {
                return ResourceManager.GetString("K2", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned without being applied to any value. If the stored entry holds
        /// placeholders, a caller must fill them before display.
        /// </summary>
        public static string KbFormat {
            get {
                return ResourceManager.GetString("KbFormat", _resourceCulture);
            }
        }
        
        public static string KodakVerisProofer {
            get {
                return ResourceManager.GetString("KodakVerisProofer", _resourceCulture);
            }
        }
        
        public static string LAB {
            get {
                return ResourceManager.GetString("LAB", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Label_ getters use an underscore after Label, unlike keys such as
        /// LabelAutomaticNestingInfo. Both spellings are separate literals, and each has to match
        /// its own entry.
        /// </summary>
        public static string Label_AutomaticPlacement {
            get {
                return ResourceManager.GetString("Label_AutomaticPlacement", _resourceCulture);
            }
        }
        
        public static string Label_CenterImage {
            get {
                return ResourceManager.GetString("Label_CenterImage", _resourceCulture);
            }
        }
        
        public static string Label_FrameDistance {
            get {
                return ResourceManager.GetString("Label_FrameDistance", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This heading and the four options that follow (Automatic, Landscape, NoRotate, Portrait)
        /// are five separate entries. The stand-alone Landscape key further down is yet another
        /// entry, so both landscape texts must be kept in step by hand if they should read the
        /// same.
        /// </summary>
        public static string Label_ImageOrientation {
            get {
                return ResourceManager.GetString("Label_ImageOrientation", _resourceCulture);
            }
        }
        
        public static string Label_ImageOrientationAutomatic {
            get {
                return ResourceManager.GetString("Label_ImageOrientationAutomatic", _resourceCulture);
            }
        }
        
        public static string Label_ImageOrientationLandscape {
            get {
                return ResourceManager.GetString("Label_ImageOrientationLandscape", _resourceCulture);
            }
        }
        
        public static string Label_ImageOrientationNoRotate {
            get {
                return ResourceManager.GetString("Label_ImageOrientationNoRotate", _resourceCulture);
            }
        }
        
        public static string Label_ImageOrientationPortrait {
            get {
                return ResourceManager.GetString("Label_ImageOrientationPortrait", _resourceCulture);
            }
        }
        
        public static string Label_MaxImageAge {
            get {
                return ResourceManager.GetString("Label_MaxImageAge", _resourceCulture);
            }
        }
        
        public static string Label_NestingStrategy {
            get {
                return ResourceManager.GetString("Label_NestingStrategy", _resourceCulture);
            }
        }
        
        public static string Label_PaperWidthFillDegree {
            get {
                return ResourceManager.GetString("Label_PaperWidthFillDegree", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The roll settings have three keys (the heading, MaxPaperLength and MinPaper), while the
        /// sheet settings below have only the heading and MinPaper.
        /// </summary>
        public static string Label_RollSettings {
            get {
                return ResourceManager.GetString("Label_RollSettings", _resourceCulture);
            }
        }
        
        public static string Label_RollSettingsMaxPaperLength {
            get {
                return ResourceManager.GetString("Label_RollSettingsMaxPaperLength", _resourceCulture);
            }
        }
        
        public static string Label_RollSettingsMinPaper {
            get {
                return ResourceManager.GetString("Label_RollSettingsMinPaper", _resourceCulture);
            }
        }
        
        public static string Label_SheetSettings {
            get {
                return ResourceManager.GetString("Label_SheetSettings", _resourceCulture);
            }
        }
        
        public static string Label_SheetSettingsMinPaper {
            get {
                return ResourceManager.GetString("Label_SheetSettingsMinPaper", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and Label_turnedOn begin with a lower-case t after the underscore. Lookups use
        /// the literal exactly as written, so that letter case has to stay.
        /// </summary>
        public static string Label_turnedOff {
            get {
                return ResourceManager.GetString("Label_turnedOff", _resourceCulture);
            }
        }
        
        public static string Label_turnedOn {
            get {
                return ResourceManager.GetString("Label_turnedOn", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ...NestingInfo keys (Automatic, OneInputFilePerJob, SingleLine) are spread
        /// across this part rather than grouped. Each one is read on its own.
        /// </summary>
        public static string LabelAutomaticNestingInfo {
            get {
                return ResourceManager.GetString("LabelAutomaticNestingInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The five LabelFormat_ keys appear in alphabetical rather than numeric order (Five, Four,
        /// One, Three, Two). Nothing here maps a row count to a key, so a caller that needs, say,
        /// three rows must pick LabelFormat_ThreeRows itself.
        /// </summary>
        public static string LabelFormat_FiveRows {
            get {
                return ResourceManager.GetString("LabelFormat_FiveRows", _resourceCulture);
            }
        }
        
        public static string LabelFormat_FourRows {
            get {
                return ResourceManager.GetString("LabelFormat_FourRows", _resourceCulture);
            }
        }
        
        public static string LabelFormat_OneRow {
            get {
                return ResourceManager.GetString("LabelFormat_OneRow", _resourceCulture);
            }
        }
        
        public static string LabelFormat_ThreeRows {
            get {
                return ResourceManager.GetString("LabelFormat_ThreeRows", _resourceCulture);
            }
        }
        
        public static string LabelFormat_TwoRows {
            get {
                return ResourceManager.GetString("LabelFormat_TwoRows", _resourceCulture);
            }
        }
        
        public static string LabelOneInputFilePerJobNestingInfo {
            get {
                return ResourceManager.GetString("LabelOneInputFilePerJobNestingInfo", _resourceCulture);
            }
        }
        
        public static string LabelPageCtrl_TreeNode_TitleValuePair {
            get {
                return ResourceManager.GetString("LabelPageCtrl_TreeNode_TitleValuePair", _resourceCulture);
            }
        }
        
        /// <summary>
        /// LabelPosition_ offers four keys (Bottom, LongEdge, Right, ShortEdge). The
        /// Main_ImageDetails_Position_ set near the end has eight. The two sets share no entries
        /// even where the final word matches.
        /// </summary>
        public static string LabelPosition_Bottom {
            get {
                return ResourceManager.GetString("LabelPosition_Bottom", _resourceCulture);
            }
        }
        
        public static string LabelPosition_LongEdge {
            get {
                return ResourceManager.GetString("LabelPosition_LongEdge", _resourceCulture);
            }
        }
        
        public static string LabelPosition_Right {
            get {
                return ResourceManager.GetString("LabelPosition_Right", _resourceCulture);
            }
        }
        
        public static string LabelPosition_ShortEdge {
            get {
                return ResourceManager.GetString("LabelPosition_ShortEdge", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Labels and LabelStrips are independent entries. Reading either one does not load or
        /// affect the other.
        /// </summary>
        public static string Labels {
            get {
                return ResourceManager.GetString("Labels", _resourceCulture);
            }
        }
        
        public static string LabelSingleLineNestingInfo {
            get {
                return ResourceManager.GetString("LabelSingleLineNestingInfo", _resourceCulture);
            }
        }
        
        public static string LabelStrips {
            get {
                return ResourceManager.GetString("LabelStrips", _resourceCulture);
            }
        }
        
        public static string LabelsViews_CustomLabelTemplate {
            get {
                return ResourceManager.GetString("LabelsViews_CustomLabelTemplate", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The LabelTemplate... getters differ by suffix (none, _ForbiddenCharactersInName,
        /// NameAndId, s, ConsistencyCheck..., XmlFile). The message about forbidden characters is
        /// only text and does not validate any name itself.
        /// </summary>
        public static string LabelTemplate {
            get {
                return ResourceManager.GetString("LabelTemplate", _resourceCulture);
            }
        }
        
        public static string LabelTemplate_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("LabelTemplate_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        
        public static string LabelTemplateNameAndId {
            get {
                return ResourceManager.GetString("LabelTemplateNameAndId", _resourceCulture);
            }
        }
        
        public static string LabelTemplates {
            get {
                return ResourceManager.GetString("LabelTemplates", _resourceCulture);
            }
        }
        
        public static string LabelTemplatesConsistencyCheck_RemoveLabelFailed {
            get {
                return ResourceManager.GetString("LabelTemplatesConsistencyCheck_RemoveLabelFailed", _resourceCulture);
            }
        }
        
        public static string LabelTemplateXmlFile {
            get {
                return ResourceManager.GetString("LabelTemplateXmlFile", _resourceCulture);
            }
        }
        
        public static string Landscape {
            get {
                return ResourceManager.GetString("Landscape", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A getter named after a validator still only supplies text; no validation logic is
        /// reached through it.
        /// </summary>
        public static string LayoutValidator {
            get {
                return ResourceManager.GetString("LayoutValidator", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the ...SelectOneItem key below share the LblMigrationHFDialog prefix. Each
        /// lookup is complete on its own.
        /// </summary>
        public static string LblMigrationHFDialog {
            get {
                return ResourceManager.GetString("LblMigrationHFDialog", _resourceCulture);
            }
        }
        
        public static string LblMigrationHFDialogSelectOneItem {
            get {
                return ResourceManager.GetString("LblMigrationHFDialogSelectOneItem", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Left is a separate entry from Main_ImageDetails_Position_Left further down, so changing
        /// one does not update the other.
        /// </summary>
        public static string Left {
            get {
                return ResourceManager.GetString("Left", _resourceCulture);
            }
        }
        
        public static string LengthUnitOfSystem {
            get {
                return ResourceManager.GetString("LengthUnitOfSystem", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The two LevelOfOverprint... keys differ only in their ending (BlackLineArt and
        /// TextBlack). Each is looked up by its full name.
        /// </summary>
        public static string LevelOfOverprintBlackLineArt {
            get {
                return ResourceManager.GetString("LevelOfOverprintBlackLineArt", _resourceCulture);
            }
        }
        
        public static string LevelOfOverprintTextBlack {
            get {
                return ResourceManager.GetString("LevelOfOverprintTextBlack", _resourceCulture);
            }
        }
        
        public static string LIL_EskoSpotColorSet {
            get {
                return ResourceManager.GetString("LIL_EskoSpotColorSet", _resourceCulture);
            }
        }
        
        public static string LIL_SunSpotColorSet {
            get {
                return ResourceManager.GetString("LIL_SunSpotColorSet", _resourceCulture);
            }
        }
        
        public static string Linear {
            get {
                return ResourceManager.GetString("Linear", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like KbFormat, this text is returned unformatted; any splitting or substitution happens
        /// at the caller.
        /// </summary>
        public static string LineSplitSentenceFormat {
            get {
                return ResourceManager.GetString("LineSplitSentenceFormat", _resourceCulture);
            }
        }
        
        public static string LinotypeHellDeltaList {
            get {
                return ResourceManager.GetString("LinotypeHellDeltaList", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key separates every word with underscores, unlike
        /// LoadingUpdateItems_ProgressMessage below. The literals are used exactly as they stand.
        /// </summary>
        public static string Load_Update_Error_Text {
            get {
                return ResourceManager.GetString("Load_Update_Error_Text", _resourceCulture);
            }
        }
        
        public static string LoadBalancingAndNesting {
            get {
                return ResourceManager.GetString("LoadBalancingAndNesting", _resourceCulture);
            }
        }
        
        public static string LoadingUpdateItems_ProgressMessage {
            get {
                return ResourceManager.GetString("LoadingUpdateItems_ProgressMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The LogBackupRestore... keys are several distinct entries, including separate
        /// missing-files texts for backup and for restore. The texts are only returned here and are
        /// not written anywhere.
        /// </summary>
        public static string LogBackupRestoreAddedMessageString {
            get {
                return ResourceManager.GetString("LogBackupRestoreAddedMessageString", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreFilesString {
            get {
                return ResourceManager.GetString("LogBackupRestoreFilesString", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreFileSuccessfullyArchieved {
            get {
                return ResourceManager.GetString("LogBackupRestoreFileSuccessfullyArchieved", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreMissingFilesStringForBackup {
            get {
                return ResourceManager.GetString("LogBackupRestoreMissingFilesStringForBackup", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreMissingFilesStringForRestore {
            get {
                return ResourceManager.GetString("LogBackupRestoreMissingFilesStringForRestore", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreNotAddedMessageString {
            get {
                return ResourceManager.GetString("LogBackupRestoreNotAddedMessageString", _resourceCulture);
            }
        }
        
        public static string LogBackupRestoreSettingsString {
            get {
                return ResourceManager.GetString("LogBackupRestoreSettingsString", _resourceCulture);
            }
        }
        
        /// <summary>
        /// LogBackupStartedString and LogRestoreStartedString are separate entries rather than one
        /// text shared by both operations.
        /// </summary>
        public static string LogBackupStartedString {
            get {
                return ResourceManager.GetString("LogBackupStartedString", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next share the LogJobInfo_RetriveImageFileName_ prefix, kept exactly as
        /// spelled, and differ only in their last segment.
        /// </summary>
        public static string LogJobInfo_RetriveImageFileName_CombinedFromFiles {
            get {
                return ResourceManager.GetString("LogJobInfo_RetriveImageFileName_CombinedFromFiles", _resourceCulture);
            }
        }
        
        public static string LogJobInfo_RetriveImageFileName_MultipagePageNumber {
            get {
                return ResourceManager.GetString("LogJobInfo_RetriveImageFileName_MultipagePageNumber", _resourceCulture);
            }
        }
        
        public static string LogMsg_ImageRotated {
            get {
                return ResourceManager.GetString("LogMsg_ImageRotated", _resourceCulture);
            }
        }
        
        public static string LogRestoreStartedString {
            get {
                return ResourceManager.GetString("LogRestoreStartedString", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Low and Lowest are two separate entries, each fetched with its own whole key.
        /// </summary>
        public static string Low {
            get {
                return ResourceManager.GetString("Low", _resourceCulture);
            }
        }
        
        public static string Lowest {
            get {
                return ResourceManager.GetString("Lowest", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter looks up the entry keyed "M2"; it does nothing beyond that lookup.
        /// </summary>
        public static string M2 {
            get {
                return ResourceManager.GetString("M2", _resourceCulture);
            }
        }
        
        public static string MagnetLines {
            get {
                return ResourceManager.GetString("MagnetLines", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Main_ getters from here on share one prefix but are otherwise unrelated lookups.
        /// Reading any of them has no side effect beyond the resource lookup.
        /// </summary>
        public static string Main_AddToJob {
            get {
                return ResourceManager.GetString("Main_AddToJob", _resourceCulture);
            }
        }
        
        public static string Main_ComponentNotFound {
            get {
                return ResourceManager.GetString("Main_ComponentNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Main_ComponentNotFound1 is a separate entry from Main_ComponentNotFound above, not a
        /// numbered variant that the lookup derives. The same holds for Main_DongleNotFound1 below.
        /// </summary>
        public static string Main_ComponentNotFound1 {
            get {
                return ResourceManager.GetString("Main_ComponentNotFound1", _resourceCulture);
            }
        }
        
        public static string Main_CopyOfString {
            get {
                return ResourceManager.GetString("Main_CopyOfString", _resourceCulture);
            }
        }
        
        public static string Main_CreateJob {
            get {
                return ResourceManager.GetString("Main_CreateJob", _resourceCulture);
            }
        }
        
        public static string Main_Database_Tab {
            get {
                return ResourceManager.GetString("Main_Database_Tab", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This text and Main_DeleteJob_Progress are only message strings. Checking whether
        /// processing has been canceled before a delete is not done here.
        /// </summary>
        public static string Main_DeleteJob_ProcessingMustBeCanceled {
            get {
                return ResourceManager.GetString("Main_DeleteJob_ProcessingMustBeCanceled", _resourceCulture);
            }
        }
        
        public static string Main_DeleteJob_Progress {
            get {
                return ResourceManager.GetString("Main_DeleteJob_Progress", _resourceCulture);
            }
        }
        
        public static string Main_DeleteRipTempFolderFiles {
            get {
                return ResourceManager.GetString("Main_DeleteRipTempFolderFiles", _resourceCulture);
            }
        }
        
        public static string Main_DongleNotFound {
            get {
                return ResourceManager.GetString("Main_DongleNotFound", _resourceCulture);
            }
        }
        
        public static string Main_DongleNotFound1 {
            get {
                return ResourceManager.GetString("Main_DongleNotFound1", _resourceCulture);
            }
        }
        
        public static string Main_History_Tab {
            get {
                return ResourceManager.GetString("Main_History_Tab", _resourceCulture);
            }
        }
        
        /// <summary>
        /// These four keys carry the names of the four ICC rendering intents (absolute and relative
        /// colorimetric, perceptual, saturation), with "Absolut" spelled as it stands in the key.
        /// Each is a separate entry.
        /// </summary>
        public static string Main_ICC_RenderingIntent_Absolut {
            get {
                return ResourceManager.GetString("Main_ICC_RenderingIntent_Absolut", _resourceCulture);
            }
        }
        
        public static string Main_ICC_RenderingIntent_Colorimetric {
            get {
                return ResourceManager.GetString("Main_ICC_RenderingIntent_Colorimetric", _resourceCulture);
            }
        }
        
        public static string Main_ICC_RenderingIntent_Perceptual {
            get {
                return ResourceManager.GetString("Main_ICC_RenderingIntent_Perceptual", _resourceCulture);
            }
        }
        
        public static string Main_ICC_RenderingIntent_Saturation {
            get {
                return ResourceManager.GetString("Main_ICC_RenderingIntent_Saturation", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Main_ImageDetails_ keys start with LoadBalancing and NoStrip, followed by a
        /// Position_ set. All of them are independent lookups.
        /// </summary>
        public static string Main_ImageDetails_LoadBalancing {
            get {
                return ResourceManager.GetString("Main_ImageDetails_LoadBalancing", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_NoStrip {
            get {
                return ResourceManager.GetString("Main_ImageDetails_NoStrip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Position_ set has eight keys: All, Bottom, Left, LongEdge, None, Right, ShortEdge
        /// and Top. Mapping a position value to one of them is done by the caller, since this code
        /// only returns the text for each key.
        /// </summary>
        public static string Main_ImageDetails_Position_All {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_All", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_Bottom {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_Bottom", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_Left {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_Left", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_LongEdge {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_LongEdge", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_None {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_None", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_Right {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_Right", _resourceCulture);
            }
        }
        
        public static string Main_ImageDetails_Position_ShortEdge {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_ShortEdge", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last getter in this part. A new key can be added at any point in this class,
        /// because each getter stands alone and declaration order does not matter.
        /// </summary>
        public static string Main_ImageDetails_Position_Top {
            get {
                return ResourceManager.GetString("Main_ImageDetails_Position_Top", _resourceCulture);
            }
        }
    }
}
