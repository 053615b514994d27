/*
 * Supplies localized user-interface text through static read-only string properties. Each property
 * passes a literal key, identical to its own name, to ResourceManager.GetString together with the
 * shared _resourceCulture. Nothing is cached, formatted or checked in these getters: every read
 * asks the resource manager again, so whatever culture _resourceCulture holds at that moment
 * decides which translation comes back. The only state involved is those two static members, which
 * every property reads and none writes, so the properties can be read in any order. A key that no
 * resource set in the fallback chain contains comes back as null rather than raising an error.
 */
namespace QUARORIO.Localized.Resources.Properties
{
    public partial class Resources {
        /// <summary>
        /// Text for a missing-threshold error. The getter returns the stored text unchanged and
        /// attaches no error prefix or detail. AutoCaliWizardErrorPrefix, a separate entry further
        /// down, is not joined to it by this class.
        /// </summary>
        public static string AutoCaliWizardError_NoThresholdsGiven {
            get {
                // When _resourceCulture is null, GetString uses the calling thread's
                // CurrentUICulture; otherwise it uses _resourceCulture. From that culture it walks
                // the parent chain down to the neutral resources. For example, with
                // _resourceCulture set to de-AT, the entry is sought in de-AT, then de, then the
                // neutral set, and the first hit wins.
                return ResourceManager.GetString("AutoCaliWizardError_NoThresholdsGiven", _resourceCulture);
            }
        }
        public static string AutoCaliWizardError_WrongPreCheckThresholdGiven {
            get {
                // If this key exists in no resource set, the property yields null. C#
                // concatenation treats null as empty, so prefix +
                // AutoCaliWizardError_WrongPreCheckThresholdGiven quietly gives just the prefix.
                // Passing the same null to string.Format as the format argument throws
                // ArgumentNullException instead.
                return ResourceManager.GetString("AutoCaliWizardError_WrongPreCheckThresholdGiven", _resourceCulture);
            }
        }
        public static string AutoCaliWizardError_StoreCaliInDb {
            get {
                // If the value stored under this key is not a string, GetString throws
                // InvalidOperationException instead of returning it. The getter does not catch it,
                // so the exception reaches whoever reads the property.
                return ResourceManager.GetString("AutoCaliWizardError_StoreCaliInDb", _resourceCulture);
            }
        }
        public static string AutoCaliWizardErrorPrefix {
            get {
                // No separator or space is added after this text, and GetString returns it exactly
                // as stored, including any leading or trailing whitespace. A gap between this
                // prefix and a following message therefore exists only if the stored value
                // contains one.
                return ResourceManager.GetString("AutoCaliWizardErrorPrefix", _resourceCulture);
            }
        }
        public static string AutoCaliWizardInternalDeviceDisplayName {
            get {
                // The literal key and the property name are independent. Renaming the property
                // alone keeps the lookup working. Editing the string literal alone points the
                // getter at a different entry, which returns null if no such entry exists.
                return ResourceManager.GetString("AutoCaliWizardInternalDeviceDisplayName", _resourceCulture);
            }
        }
        public static string AutoCaliWizardPrelinError {
            get {
                // Lookup is case-sensitive unless ResourceManager.IgnoreCase is set. This key,
                // with its lowercase "lin", therefore does not match an entry spelled with an
                // uppercase "Lin", such as the one read by
                // AutoCaliWizardPreLinResultsExceedThresholds below.
                return ResourceManager.GetString("AutoCaliWizardPrelinError", _resourceCulture);
            }
        }
        public static string AutoCaliWizardPreLinResultsExceedThresholds {
            get {
                return ResourceManager.GetString("AutoCaliWizardPreLinResultsExceedThresholds", _resourceCulture);
            }
        }
        /// <summary>
        /// This text and AutoCaliWizardPreLinResultsExceedThresholds are looked up independently.
        /// If only one of them was translated, one can resolve in the requested culture while the
        /// other falls back to the neutral resources.
        /// </summary>
        public static string AutoCaliWizardPreCheckFailed {
            get {
                return ResourceManager.GetString("AutoCaliWizardPreCheckFailed", _resourceCulture);
            }
        }
        public static string AutoCaliWizardPrintError_JobCanceldByPrinter {
            get {
                // The resources are indexed by the exact characters of this key, and the lookup is
                // a plain string match with no normalization. The literal has to keep these
                // characters as written for the entry to be found.
                return ResourceManager.GetString("AutoCaliWizardPrintError_JobCanceldByPrinter", _resourceCulture);
            }
        }
        public static string AutoCaliWizardPrintError_JobDeleted {
            get {
                return ResourceManager.GetString("AutoCaliWizardPrintError_JobDeleted", _resourceCulture);
            }
        }
        /// <summary>
        /// This is one of three print-error texts, each read on its own. Nothing here maps a
        /// print-job state to one of them, so the choice between JobDeleted, JobFailed and
        /// JobCanceldByPrinter is not made by these getters.
        /// </summary>
        public static string AutoCaliWizardPrintError_JobFailed {
            get {
                return ResourceManager.GetString("AutoCaliWizardPrintError_JobFailed", _resourceCulture);
            }
        }
        public static string AutoCaliWizardPrintStepChartFileNotFound {
            get {
                // Only the message text is fetched. The getter never touches the file system, so
                // it returns the same text whether or not any chart file is present.
                return ResourceManager.GetString("AutoCaliWizardPrintStepChartFileNotFound", _resourceCulture);
            }
        }
        public static string AutoCaliWizardRgbPreLinFileNotFoundFormat {
            get {
                // The getter does not call string.Format. If the stored text contains placeholders
                // such as {0}, the reader supplies the values. A placeholder index at or beyond
                // the number of arguments makes string.Format throw FormatException, so the stored
                // text and the call site must agree on the count.
                return ResourceManager.GetString("AutoCaliWizardRgbPreLinFileNotFoundFormat", _resourceCulture);
            }
        }
        public static string AutoCheckAndCleanDaysInWeek {
            get {
                // There is no backing field, so reading this property twice calls GetString twice.
                // If _resourceCulture changes between the reads, the two results can differ. Code
                // that needs one consistent string across a longer operation can read it once into
                // a local.
                return ResourceManager.GetString("AutoCheckAndCleanDaysInWeek", _resourceCulture);
            }
        }
        public static string AutoCheckAndCleanRepeatIntervalInWeeks {
            get {
                return ResourceManager.GetString("AutoCheckAndCleanRepeatIntervalInWeeks", _resourceCulture);
            }
        }
        public static string AutoCheckAndCleanStartTime {
            get {
                return ResourceManager.GetString("AutoCheckAndCleanStartTime", _resourceCulture);
            }
        }
        public static string AutomatedJobImportfromFTPJobImportFTPSettingsDescription {
            get {
                // _resourceCulture is a static member shared by all these properties. Setting it
                // switches the language of every property at once, for all threads. Leaving it
                // null lets each thread's own CurrentUICulture pick the language instead.
                return ResourceManager.GetString("AutomatedJobImportfromFTPJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        public static string AutomatedJobImportfromFTPJobImportFTPSettingsDisplayName {
            get {
                return ResourceManager.GetString("AutomatedJobImportfromFTPJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        public static string AutomatedJobImportViaHotfolderJobImportHotfolderSettingsDescription {
            get {
                // Long keys are matched in full, with no prefix or partial matching. An entry
                // named with only the first part of this key would not be found by this getter.
                return ResourceManager.GetString("AutomatedJobImportViaHotfolderJobImportHotfolderSettingsDescription", _resourceCulture);
            }
        }
        public static string AutomatedJobImportViaHotfolderJobImportHotfolderSettingsDisplayName {
            get {
                return ResourceManager.GetString("AutomatedJobImportViaHotfolderJobImportHotfolderSettingsDisplayName", _resourceCulture);
            }
        }
        public static string AutomatedServices {
            get {
                return ResourceManager.GetString("AutomatedServices", _resourceCulture);
            }
        }
        /// <summary>
        /// AutomaticActions and AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated are
        /// unrelated entries to the resource manager. The underscore is an ordinary character in
        /// the key, not a path separator, so removing one entry leaves the other's lookup
        /// unchanged.
        /// </summary>
        public static string AutomaticActions {
            get {
                return ResourceManager.GetString("AutomaticActions", _resourceCulture);
            }
        }
        public static string AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated {
            get {
                return ResourceManager.GetString("AutomaticActions_StartAutoCaliWizardIfCaliStatusIsSetToOutdated", _resourceCulture);
            }
        }
        public static string AutomaticCalibrationScheduler {
            get {
                return ResourceManager.GetString("AutomaticCalibrationScheduler", _resourceCulture);
            }
        }
        public static string AutomaticCheckAndCleanScheduler {
            get {
                return ResourceManager.GetString("AutomaticCheckAndCleanScheduler", _resourceCulture);
            }
        }
        public static string AutomaticCut {
            get {
                return ResourceManager.GetString("AutomaticCut", _resourceCulture);
            }
        }
        public static string AutomaticPaperFeedAdjustment {
            get {
                return ResourceManager.GetString("AutomaticPaperFeedAdjustment", _resourceCulture);
            }
        }
        /// <summary>
        /// The Failed and Success texts for paper-feed adjustment come from two separate lookups.
        /// If only one of them is translated, fallback can return it in the requested language and
        /// the other in the neutral language. Nothing in these getters detects that mismatch.
        /// </summary>
        public static string AutomaticPaperFeedAdjustmentFailed {
            get {
                return ResourceManager.GetString("AutomaticPaperFeedAdjustmentFailed", _resourceCulture);
            }
        }
        public static string AutomaticPaperFeedAdjustmentSuccess {
            get {
                return ResourceManager.GetString("AutomaticPaperFeedAdjustmentSuccess", _resourceCulture);
            }
        }
        /// <summary>
        /// AutomaticService and AutomatedServices above are different keys that differ by more than
        /// a plural ending. Each must exist on its own in the resources to resolve.
        /// </summary>
        public static string AutomaticService {
            get {
                return ResourceManager.GetString("AutomaticService", _resourceCulture);
            }
        }
        public static string Automation {
            get {
                return ResourceManager.GetString("Automation", _resourceCulture);
            }
        }
        public static string AutoNozzleClean {
            get {
                return ResourceManager.GetString("AutoNozzleClean", _resourceCulture);
            }
        }
        public static string AutoPlacement {
            get {
                return ResourceManager.GetString("AutoPlacement", _resourceCulture);
            }
        }
        /// <summary>
        /// The Off and On texts are separate entries returned as plain strings. Nothing here
        /// converts them to or from a boolean or links them to any setting's state.
        /// </summary>
        public static string AutoPlacement_Off {
            get {
                return ResourceManager.GetString("AutoPlacement_Off", _resourceCulture);
            }
        }
        public static string AutoPlacement_On {
            get {
                return ResourceManager.GetString("AutoPlacement_On", _resourceCulture);
            }
        }
        public static string AutoReassign {
            get {
                return ResourceManager.GetString("AutoReassign", _resourceCulture);
            }
        }
        /// <summary>
        /// The Descr suffix marks an entry separate from AutoReassign. Reading one never loads the
        /// other, and either can be absent while the other resolves.
        /// </summary>
        public static string AutoReassignDescr {
            get {
                return ResourceManager.GetString("AutoReassignDescr", _resourceCulture);
            }
        }
        public static string AvailablePatternRecognitions {
            get {
                return ResourceManager.GetString("AvailablePatternRecognitions", _resourceCulture);
            }
        }
        public static string AvailablePrinters {
            get {
                return ResourceManager.GetString("AvailablePrinters", _resourceCulture);
            }
        }
        public static string AverageDeltaEForPreLinearization {
            get {
                return ResourceManager.GetString("AverageDeltaEForPreLinearization", _resourceCulture);
            }
        }
        /// <summary>
        /// BackfillX and BackfillY differ only in their last character, and the exact-match lookup
        /// keeps them distinct. Copying one getter to make another requires changing both the
        /// property name and the literal.
        /// </summary>
        public static string BackfillX {
            get {
                return ResourceManager.GetString("BackfillX", _resourceCulture);
            }
        }
        public static string BackfillY {
            get {
                return ResourceManager.GetString("BackfillY", _resourceCulture);
            }
        }
        public static string BackLabelEntryText {
            get {
                return ResourceManager.GetString("BackLabelEntryText", _resourceCulture);
            }
        }
        public static string BackupTo {
            get {
                return ResourceManager.GetString("BackupTo", _resourceCulture);
            }
        }
        public static string BackupUnfiltered {
            get {
                return ResourceManager.GetString("BackupUnfiltered", _resourceCulture);
            }
        }
        public static string BadScreeningChannel {
            get {
                return ResourceManager.GetString("BadScreeningChannel", _resourceCulture);
            }
        }
        public static string BarcoLen {
            get {
                return ResourceManager.GetString("BarcoLen", _resourceCulture);
            }
        }
        /// <summary>
        /// Short keys like this one carry no scope. C# rejects a second member with the same name
        /// anywhere in the class, across all its partial declarations, so the name cannot be reused
        /// for a different text.
        /// </summary>
        public static string Beta {
            get {
                return ResourceManager.GetString("Beta", _resourceCulture);
            }
        }
        public static string Bidir {
            get {
                return ResourceManager.GetString("Bidir", _resourceCulture);
            }
        }
        /// <summary>
        /// Bidir and Bidirectional are independent entries with no fallback between them. If
        /// Bidirectional is missing, it yields null, not the Bidir text.
        /// </summary>
        public static string Bidirectional {
            get {
                return ResourceManager.GetString("Bidirectional", _resourceCulture);
            }
        }
        public static string BigPreview_NoAdobeReaderInstalledMessage {
            get {
                // The getter only returns the message. It does not check whether any reader
                // program is installed, so the text is available whether or not that condition
                // holds.
                return ResourceManager.GetString("BigPreview_NoAdobeReaderInstalledMessage", _resourceCulture);
            }
        }
        public static string BigPreview_NotSupport {
            get {
                return ResourceManager.GetString("BigPreview_NotSupport", _resourceCulture);
            }
        }
        /// <summary>
        /// The three BigPreview tab captions are fetched on each read. A caption refreshed by
        /// reading the property again after _resourceCulture changes picks up the new language. A
        /// caption read once and stored keeps the old one.
        /// </summary>
        public static string BigPreview_PdfTabCaption {
            get {
                return ResourceManager.GetString("BigPreview_PdfTabCaption", _resourceCulture);
            }
        }
        public static string BigPreview_RasterTabCaption {
            get {
                return ResourceManager.GetString("BigPreview_RasterTabCaption", _resourceCulture);
            }
        }
        public static string BigPreview_SourceImageTabCaption {
            get {
                return ResourceManager.GetString("BigPreview_SourceImageTabCaption", _resourceCulture);
            }
        }
        public static string BindingNameAndId {
            get {
                // Name-and-id texts such as this one are returned raw. If they hold
                // composite-format placeholders, string.Format fills them at the call site using
                // the format provider given there. _resourceCulture only selects which text is
                // returned, not how the values inside it are formatted.
                return ResourceManager.GetString("BindingNameAndId", _resourceCulture);
            }
        }
        public static string Black {
            get {
                return ResourceManager.GetString("Black", _resourceCulture);
            }
        }
        public static string Black_Overprint {
            get {
                return ResourceManager.GetString("Black_Overprint", _resourceCulture);
            }
        }
        public static string BladeUpSpeedTypeSpecificCutDescriptionDisplay {
            get {
                return ResourceManager.GetString("BladeUpSpeedTypeSpecificCutDescriptionDisplay", _resourceCulture);
            }
        }
        /// <summary>
        /// The Description entry sits beside its Display entry but shares nothing with it at
        /// runtime. Each getter makes its own GetString call, so a missing description yields null
        /// even when the display text resolves.
        /// </summary>
        public static string BladeUpSpeedTypeSpecificCutDescriptionDisplayDescription {
            get {
                return ResourceManager.GetString("BladeUpSpeedTypeSpecificCutDescriptionDisplayDescription", _resourceCulture);
            }
        }
        public static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", _resourceCulture);
            }
        }
        public static string Box {
            get {
                return ResourceManager.GetString("Box", _resourceCulture);
            }
        }
        public static string BytesFormat {
            get {
                // No byte count is converted here; the text comes back unformatted. Numbers
                // inserted later are formatted by the culture handed to string.Format, or by the
                // thread's CurrentCulture if none is given, and that can differ from
                // _resourceCulture. With a specifier such as {0:N0}, the value 1536 shows as 1,536
                // under en-US and 1.536 under de-DE.
                return ResourceManager.GetString("BytesFormat", _resourceCulture);
            }
        }
        public static string C2 {
            get {
                return ResourceManager.GetString("C2", _resourceCulture);
            }
        }
        public static string CachedJob_SetStatusMessage_JobState_Printing {
            get {
                // The segments in this key are ordinary characters. The lookup does not relate the
                // key to any type or member of the same name, so renaming such a type does not
                // affect this entry.
                return ResourceManager.GetString("CachedJob_SetStatusMessage_JobState_Printing", _resourceCulture);
            }
        }
        public static string Calculating {
            get {
                return ResourceManager.GetString("Calculating", _resourceCulture);
            }
        }
        public static string CalculatingCaliResults {
            get {
                return ResourceManager.GetString("CalculatingCaliResults", _resourceCulture);
            }
        }
        public static string CaliAssistantForm_Title {
            get {
                return ResourceManager.GetString("CaliAssistantForm_Title", _resourceCulture);
            }
        }
        public static string Calibrate {
            get {
                return ResourceManager.GetString("Calibrate", _resourceCulture);
            }
        }
        public static string Calibrated {
            get {
                return ResourceManager.GetString("Calibrated", _resourceCulture);
            }
        }
        public static string CalibratePaperAdvance {
            get {
                return ResourceManager.GetString("CalibratePaperAdvance", _resourceCulture);
            }
        }
        public static string CalibratePrintHeads {
            get {
                return ResourceManager.GetString("CalibratePrintHeads", _resourceCulture);
            }
        }
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", _resourceCulture);
            }
        }
        /// <summary>
        /// CalibrationAssistantTip1 through CalibrationAssistantTip4 are four fixed getters, and no
        /// code here builds a key from a number. Adding a fifth tip needs both a new resource entry
        /// and a new property, and a caller cannot reach any tip by index.
        /// </summary>
        public static string CalibrationAssistantTip1 {
            get {
                return ResourceManager.GetString("CalibrationAssistantTip1", _resourceCulture);
            }
        }
        public static string CalibrationAssistantTip2 {
            get {
                return ResourceManager.GetString("CalibrationAssistantTip2", _resourceCulture);
            }
        }
        public static string CalibrationAssistantTip3 {
            get {
                return ResourceManager.GetString("CalibrationAssistantTip3", _resourceCulture);
            }
        }
        public static string CalibrationAssistantTip4 {
            get {
                return ResourceManager.GetString("CalibrationAssistantTip4", _resourceCulture);
            }
        }
        public static string CalibrationDataUnavailable {
            get {
                return ResourceManager.GetString("CalibrationDataUnavailable", _resourceCulture);
            }
        }
        public static string CalibrationJobChartNestingTemplates {
            get {
                return ResourceManager.GetString("CalibrationJobChartNestingTemplates", _resourceCulture);
            }
        }
        public static string CalibrationJobTemplates {
            get {
                return ResourceManager.GetString("CalibrationJobTemplates", _resourceCulture);
            }
        }
        public static string CalibrationRules_CustomerCalibrationRules {
            get {
                return ResourceManager.GetString("CalibrationRules_CustomerCalibrationRules", _resourceCulture);
            }
        }
        /// <summary>
        /// The company name inside the key is part of the lookup text. Changing its case, for
        /// example to "Quarorio", would no longer match this entry.
        /// </summary>
        public static string CalibrationRules_QUARORIOCalibrationRules {
            get {
                return ResourceManager.GetString("CalibrationRules_QUARORIOCalibrationRules", _resourceCulture);
            }
        }
        public static string CalibrationRules_QUARORIOCustomizedCalibrationRules {
            get {
                return ResourceManager.GetString("CalibrationRules_QUARORIOCustomizedCalibrationRules", _resourceCulture);
            }
        }
        /// <summary>
        /// CalibrationSet1 and CalibrationSet2 are looked up separately. If only one is present in
        /// the resources, the other returns null, and nothing here substitutes the one that is
        /// present.
        /// </summary>
        public static string CalibrationSet1 {
            get {
                return ResourceManager.GetString("CalibrationSet1", _resourceCulture);
            }
        }
        public static string CalibrationSet2 {
            get {
                return ResourceManager.GetString("CalibrationSet2", _resourceCulture);
            }
        }
        public static string CalibrationSetCtrl_RemoveCSDialog_Text {
            get {
                return ResourceManager.GetString("CalibrationSetCtrl_RemoveCSDialog_Text", _resourceCulture);
            }
        }
        public static string CalibrationSetCtrl_RemoveCSDialog_Title {
            get {
                return ResourceManager.GetString("CalibrationSetCtrl_RemoveCSDialog_Title", _resourceCulture);
            }
        }
        /// <summary>
        /// The SpotSet variant is a third, independent key beside the plain remove-dialog title and
        /// text. It does not act as a fallback for CalibrationSetCtrl_RemoveCSDialog_Text, nor that
        /// text for it.
        /// </summary>
        public static string CalibrationSetCtrl_RemoveCSDialogSpotSet_Text {
            get {
                return ResourceManager.GetString("CalibrationSetCtrl_RemoveCSDialogSpotSet_Text", _resourceCulture);
            }
        }
        public static string CalibrationStrip {
            get {
                return ResourceManager.GetString("CalibrationStrip", _resourceCulture);
            }
        }
        public static string CaliChartDrying {
            get {
                return ResourceManager.GetString("CaliChartDrying", _resourceCulture);
            }
        }
        public static string CaliContainerNameAndId {
            get {
                return ResourceManager.GetString("CaliContainerNameAndId", _resourceCulture);
            }
        }
        public static string CaliContainerPool_GetPrinterCaliContainerError {
            get {
                return ResourceManager.GetString("CaliContainerPool_GetPrinterCaliContainerError", _resourceCulture);
            }
        }
        /// <summary>
        /// Although these neighbouring keys mention read and write timeouts, the getters perform no
        /// locking or waiting. They only return text.
        /// </summary>
        public static string CaliContainerPool_ReadAccessTimeOutError {
            get {
                return ResourceManager.GetString("CaliContainerPool_ReadAccessTimeOutError", _resourceCulture);
            }
        }
        public static string CaliContainerPool_WriteAccessTimeOutError {
            get {
                return ResourceManager.GetString("CaliContainerPool_WriteAccessTimeOutError", _resourceCulture);
            }
        }
        public static string CaliCreationCalibrationSet {
            get {
                return ResourceManager.GetString("CaliCreationCalibrationSet", _resourceCulture);
            }
        }
        public static string CaliCreationComment {
            get {
                return ResourceManager.GetString("CaliCreationComment", _resourceCulture);
            }
        }
        /// <summary>
        /// GetString returns null, not an empty string, when an entry is missing. A check against
        /// string.Empty alone would treat a missing description as present; string.IsNullOrEmpty
        /// covers both cases.
        /// </summary>
        public static string CaliCreationCommentDescription {
            get {
                return ResourceManager.GetString("CaliCreationCommentDescription", _resourceCulture);
            }
        }
        public static string CaliCreationFilter {
            get {
                return ResourceManager.GetString("CaliCreationFilter", _resourceCulture);
            }
        }
        public static string CaliCreationFilterDescription {
            get {
                return ResourceManager.GetString("CaliCreationFilterDescription", _resourceCulture);
            }
        }
        public static string CaliCreationMeasurementSettings {
            get {
                return ResourceManager.GetString("CaliCreationMeasurementSettings", _resourceCulture);
            }
        }
        public static string CaliCreationMeasuringDevice {
            get {
                return ResourceManager.GetString("CaliCreationMeasuringDevice", _resourceCulture);
            }
        }
        public static string CaliCreationMeasuringDeviceDescription {
            get {
                return ResourceManager.GetString("CaliCreationMeasuringDeviceDescription", _resourceCulture);
            }
        }
        public static string CaliCreationName {
            get {
                return ResourceManager.GetString("CaliCreationName", _resourceCulture);
            }
        }
        public static string CaliCreationNameDescription {
            get {
                return ResourceManager.GetString("CaliCreationNameDescription", _resourceCulture);
            }
        }
        public static string CaliCreationVersion {
            get {
                return ResourceManager.GetString("CaliCreationVersion", _resourceCulture);
            }
        }
        public static string CaliCreationVersionDescription {
            get {
                return ResourceManager.GetString("CaliCreationVersionDescription", _resourceCulture);
            }
        }
        public static string CaliJobConfigXmlFile {
            get {
                return ResourceManager.GetString("CaliJobConfigXmlFile", _resourceCulture);
            }
        }
        public static string CaliProcessFinishedSuccessfully {
            get {
                return ResourceManager.GetString("CaliProcessFinishedSuccessfully", _resourceCulture);
            }
        }
        public static string CaliPrecheckProcessFinishedSuccessfully {
            get {
                return ResourceManager.GetString("CaliPrecheckProcessFinishedSuccessfully", _resourceCulture);
            }
        }
        public static string CaliSet {
            get {
                return ResourceManager.GetString("CaliSet", _resourceCulture);
            }
        }
        /// <summary>
        /// Prefix and separator texts such as this one, CaliSetElementSeparator and
        /// CaliSetNameSeparator are returned untrimmed, so stored surrounding spaces survive.
        /// string.Join treats a null separator as empty, so if a separator entry is missing,
        /// joining "A" and "B" gives "AB".
        /// </summary>
        public static string CaliSetComboPrefix {
            get {
                return ResourceManager.GetString("CaliSetComboPrefix", _resourceCulture);
            }
        }
        public static string CaliSetDetailsAveragedE {
            get {
                return ResourceManager.GetString("CaliSetDetailsAveragedE", _resourceCulture);
            }
        }
        public static string CaliSetDetailsAveragedL {
            get {
                return ResourceManager.GetString("CaliSetDetailsAveragedL", _resourceCulture);
            }
        }
        public static string CaliSetDetailsBidirectionalActivated {
            get {
                return ResourceManager.GetString("CaliSetDetailsBidirectionalActivated", _resourceCulture);
            }
        }
        /// <summary>
        /// Activated and NotActivated are two fixed texts, not one text with a negation. Nothing
        /// here composes the second from the first.
        /// </summary>
        public static string CaliSetDetailsBidirectionalNotActivated {
            get {
                return ResourceManager.GetString("CaliSetDetailsBidirectionalNotActivated", _resourceCulture);
            }
        }
        public static string CaliSetDetailsDay {
            get {
                return ResourceManager.GetString("CaliSetDetailsDay", _resourceCulture);
            }
        }
        /// <summary>
        /// Day and Days are both fetched as stored, and these getters do not pick singular or
        /// plural from a count. The choice for a value such as 1 versus 2 days rests entirely with
        /// the code that reads them.
        /// </summary>
        public static string CaliSetDetailsDays {
            get {
                return ResourceManager.GetString("CaliSetDetailsDays", _resourceCulture);
            }
        }
        public static string CaliSetDetailsInkSet {
            get {
                return ResourceManager.GetString("CaliSetDetailsInkSet", _resourceCulture);
            }
        }
        public static string CaliSetDetailsMaximumAge {
            get {
                return ResourceManager.GetString("CaliSetDetailsMaximumAge", _resourceCulture);
            }
        }
        public static string CaliSetDetailsMaximumdL {
            get {
                return ResourceManager.GetString("CaliSetDetailsMaximumdL", _resourceCulture);
            }
        }
        /// <summary>
        /// This key differs from CaliSetDetailsMaximumdL in more than its last letter. Each literal
        /// is matched character for character, so both must be kept exactly as written to reach
        /// their entries.
        /// </summary>
        public static string CaliSetDetailsMaxiumdE {
            get {
                return ResourceManager.GetString("CaliSetDetailsMaxiumdE", _resourceCulture);
            }
        }
        public static string CaliSetDetailsMode {
            get {
                return ResourceManager.GetString("CaliSetDetailsMode", _resourceCulture);
            }
        }
        public static string CaliSetDetailsResolution {
            get {
                return ResourceManager.GetString("CaliSetDetailsResolution", _resourceCulture);
            }
        }
        public static string CaliSetDetailsUv {
            get {
                return ResourceManager.GetString("CaliSetDetailsUv", _resourceCulture);
            }
        }
        public static string CaliSetElementSeparator {
            get {
                return ResourceManager.GetString("CaliSetElementSeparator", _resourceCulture);
            }
        }
        public static string CaliSetFilter_CustomCaliSet {
            get {
                return ResourceManager.GetString("CaliSetFilter_CustomCaliSet", _resourceCulture);
            }
        }
        /// <summary>
        /// The lowercase "Quarorio" here differs from the "QUARORIO" used in the CalibrationRules
        /// keys. Each spelling must match its own resource entry.
        /// </summary>
        public static string CaliSetFilter_QuarorioCaliSet {
            get {
                return ResourceManager.GetString("CaliSetFilter_QuarorioCaliSet", _resourceCulture);
            }
        }
        public static string CaliSetNameSeparator {
            get {
                return ResourceManager.GetString("CaliSetNameSeparator", _resourceCulture);
            }
        }
        public static string CaliSettings_FastPrint {
            get {
                return ResourceManager.GetString("CaliSettings_FastPrint", _resourceCulture);
            }
        }
        /// <summary>
        /// _Desc is one more suffix style next to Description and Descr elsewhere in this class.
        /// The suffix means nothing to the lookup; only the full literal does.
        /// </summary>
        public static string CaliSettings_FastPrint_Desc {
            get {
                return ResourceManager.GetString("CaliSettings_FastPrint_Desc", _resourceCulture);
            }
        }
        public static string CaliSettings_Passes {
            get {
                return ResourceManager.GetString("CaliSettings_Passes", _resourceCulture);
            }
        }
        public static string CaliStandardName {
            get {
                return ResourceManager.GetString("CaliStandardName", _resourceCulture);
            }
        }
        public static string CaliVerificationScheduler {
            get {
                return ResourceManager.GetString("CaliVerificationScheduler", _resourceCulture);
            }
        }
        /// <summary>
        /// The i1 segment is part of the key like any other characters. The lookup treats the whole
        /// literal as one opaque name.
        /// </summary>
        public static string CaliWizard_i1_MeasurementDirectionWarningForPreLin {
            get {
                return ResourceManager.GetString("CaliWizard_i1_MeasurementDirectionWarningForPreLin", _resourceCulture);
            }
        }
        public static string CaliWizard_No_Devices_For_Cali_Set_Error {
            get {
                return ResourceManager.GetString("CaliWizard_No_Devices_For_Cali_Set_Error", _resourceCulture);
            }
        }
        public static string CaliWizard_NoDevice_Selected {
            get {
                return ResourceManager.GetString("CaliWizard_NoDevice_Selected", _resourceCulture);
            }
        }
        public static string CaliWizard_Startup_Failed {
            get {
                return ResourceManager.GetString("CaliWizard_Startup_Failed", _resourceCulture);
            }
        }
        /// <summary>
        /// This failure text has no built-in default. If the key is missing, GetString returns
        /// null, and whatever displays the message receives null for this part.
        /// </summary>
        public static string CaliWizardFailedToLockResourcesError {
            get {
                return ResourceManager.GetString("CaliWizardFailedToLockResourcesError", _resourceCulture);
            }
        }
        public static string CaliWizardJobCreator_CaliStandardName {
            get {
                return ResourceManager.GetString("CaliWizardJobCreator_CaliStandardName", _resourceCulture);
            }
        }
        public static string CaliWizardJobCreator_FailedColorProcess {
            get {
                return ResourceManager.GetString("CaliWizardJobCreator_FailedColorProcess", _resourceCulture);
            }
        }
        /// <summary>
        /// Each read costs a GetString call because nothing is cached here. After the first call
        /// this is cheap, since the resource manager keeps its loaded resource sets. Code reading
        /// it in a tight loop can still hold it in a local.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", _resourceCulture);
            }
        }
        public static string CannotAddPrinter {
            get {
                return ResourceManager.GetString("CannotAddPrinter", _resourceCulture);
            }
        }
        public static string CannotCreatePreviewItem {
            get {
                return ResourceManager.GetString("CannotCreatePreviewItem", _resourceCulture);
            }
        }
        public static string CannotOpenHotfolderDialog {
            get {
                return ResourceManager.GetString("CannotOpenHotfolderDialog", _resourceCulture);
            }
        }
        public static string CannotRedoOperation {
            get {
                return ResourceManager.GetString("CannotRedoOperation", _resourceCulture);
            }
        }
        public static string CannotSetHotfolderPoolStateToDb {
            get {
                return ResourceManager.GetString("CannotSetHotfolderPoolStateToDb", _resourceCulture);
            }
        }
        public static string CannotShowPrinterProps {
            get {
                return ResourceManager.GetString("CannotShowPrinterProps", _resourceCulture);
            }
        }
        /// <summary>
        /// CannotUndoOperation and CannotRedoOperation are independent entries. The position of a
        /// getter inside the class has no effect on which entry it reads.
        /// </summary>
        public static string CannotUndoOperation {
            get {
                return ResourceManager.GetString("CannotUndoOperation", _resourceCulture);
            }
        }
        /// <summary>
        /// The next run of keys differs only in trailing digits and letters. Because matching is
        /// exact, a key with a suffix letter and the same key without it are separate entries. A
        /// missing suffix variant yields null instead of falling back to the shorter key.
        /// </summary>
        public static string CanoniPF6300 {
            get {
                return ResourceManager.GetString("CanoniPF6300", _resourceCulture);
            }
        }
        public static string CanoniPF6300S {
            get {
                return ResourceManager.GetString("CanoniPF6300S", _resourceCulture);
            }
        }
        public static string CanoniPF6350 {
            get {
                return ResourceManager.GetString("CanoniPF6350", _resourceCulture);
            }
        }
        public static string CanoniPF6400 {
            get {
                return ResourceManager.GetString("CanoniPF6400", _resourceCulture);
            }
        }
        public static string CanoniPF6400S {
            get {
                return ResourceManager.GetString("CanoniPF6400S", _resourceCulture);
            }
        }
        public static string CanoniPF6410 {
            get {
                return ResourceManager.GetString("CanoniPF6410", _resourceCulture);
            }
        }
        public static string CanoniPF6410S {
            get {
                return ResourceManager.GetString("CanoniPF6410S", _resourceCulture);
            }
        }
        public static string CanoniPF6450 {
            get {
                return ResourceManager.GetString("CanoniPF6450", _resourceCulture);
            }
        }
        public static string CanoniPF6460 {
            get {
                return ResourceManager.GetString("CanoniPF6460", _resourceCulture);
            }
        }
        public static string CanoniPF8300 {
            get {
                return ResourceManager.GetString("CanoniPF8300", _resourceCulture);
            }
        }
        public static string CanoniPF8300S {
            get {
                return ResourceManager.GetString("CanoniPF8300S", _resourceCulture);
            }
        }
        public static string CanoniPF8310 {
            get {
                return ResourceManager.GetString("CanoniPF8310", _resourceCulture);
            }
        }
        public static string CanoniPF8310S {
            get {
                return ResourceManager.GetString("CanoniPF8310S", _resourceCulture);
            }
        }
        public static string CanoniPF8400 {
            get {
                return ResourceManager.GetString("CanoniPF8400", _resourceCulture);
            }
        }
        public static string CanoniPF8400S {
            get {
                return ResourceManager.GetString("CanoniPF8400S", _resourceCulture);
            }
        }
        public static string CanoniPF8410 {
            get {
                return ResourceManager.GetString("CanoniPF8410", _resourceCulture);
            }
        }
        public static string CanoniPF8410S {
            get {
                return ResourceManager.GetString("CanoniPF8410S", _resourceCulture);
            }
        }
        public static string CanonW6400 {
            get {
                return ResourceManager.GetString("CanonW6400", _resourceCulture);
            }
        }
        public static string CanonW8400 {
            get {
                return ResourceManager.GetString("CanonW8400", _resourceCulture);
            }
        }
        public static string Caption_Information {
            get {
                return ResourceManager.GetString("Caption_Information", _resourceCulture);
            }
        }
        public static string Center {
            get {
                return ResourceManager.GetString("Center", _resourceCulture);
            }
        }
        /// <summary>
        /// Center, CenterH and CenterHandV are three distinct keys. GetString does no prefix
        /// matching, so CenterH never returns the Center text when its own entry is missing.
        /// </summary>
        public static string CenterH {
            get {
                return ResourceManager.GetString("CenterH", _resourceCulture);
            }
        }
        public static string CenterHandV {
            get {
                return ResourceManager.GetString("CenterHandV", _resourceCulture);
            }
        }
        public static string CentreCrop {
            get {
                return ResourceManager.GetString("CentreCrop", _resourceCulture);
            }
        }
        public static string CertifiedProcess {
            get {
                return ResourceManager.GetString("CertifiedProcess", _resourceCulture);
            }
        }
        public static string ChangePaper {
            get {
                return ResourceManager.GetString("ChangePaper", _resourceCulture);
            }
        }
        public static string ChannelControl_Sum {
            get {
                return ResourceManager.GetString("ChannelControl_Sum", _resourceCulture);
            }
        }
        public static string ChannelList_Header_Channel {
            get {
                return ResourceManager.GetString("ChannelList_Header_Channel", _resourceCulture);
            }
        }
        public static string ChannelList_Header_Color {
            get {
                return ResourceManager.GetString("ChannelList_Header_Color", _resourceCulture);
            }
        }
        public static string ChannelList_Header_Invert {
            get {
                return ResourceManager.GetString("ChannelList_Header_Invert", _resourceCulture);
            }
        }
        public static string ChannelMappingRule_DeleteError {
            get {
                return ResourceManager.GetString("ChannelMappingRule_DeleteError", _resourceCulture);
            }
        }
        /// <summary>
        /// This LabelTemplate key sits among the ChannelMappingRule keys. Placement has no effect,
        /// since each getter names its key in full.
        /// </summary>
        public static string LabelTemplate_DeleteError {
            get {
                return ResourceManager.GetString("LabelTemplate_DeleteError", _resourceCulture);
            }
        }
        public static string ChannelMappingRule_DeleteWarningLabel {
            get {
                return ResourceManager.GetString("ChannelMappingRule_DeleteWarningLabel", _resourceCulture);
            }
        }
        public static string ChannelMappingRule_ForbiddenCharactersInName {
            get {
                return ResourceManager.GetString("ChannelMappingRule_ForbiddenCharactersInName", _resourceCulture);
            }
        }
        public static string ChannelMappingRule_ImportNotAllowed {
            get {
                return ResourceManager.GetString("ChannelMappingRule_ImportNotAllowed", _resourceCulture);
            }
        }
        public static string ChannelMappingRuleEditDlg_AddDetail {
            get {
                return ResourceManager.GetString("ChannelMappingRuleEditDlg_AddDetail", _resourceCulture);
            }
        }
        public static string ChannelMappingRuleEditDlg_DeleteDetail {
            get {
                return ResourceManager.GetString("ChannelMappingRuleEditDlg_DeleteDetail", _resourceCulture);
            }
        }
        /// <summary>
        /// The four ChannelOrder texts are separate strings, and none is derived from the others.
        /// The getters return them without any link to how a channel order is chosen.
        /// </summary>
        public static string ChannelOrder_Custom {
            get {
                return ResourceManager.GetString("ChannelOrder_Custom", _resourceCulture);
            }
        }
        public static string ChannelOrder_FromOpenColorStandard {
            get {
                return ResourceManager.GetString("ChannelOrder_FromOpenColorStandard", _resourceCulture);
            }
        }
        public static string ChannelOrder_FromPdfFile {
            get {
                return ResourceManager.GetString("ChannelOrder_FromPdfFile", _resourceCulture);
            }
        }
        public static string ChannelOrder_FromXmpFile {
            get {
                return ResourceManager.GetString("ChannelOrder_FromXmpFile", _resourceCulture);
            }
        }
        public static string ChannelsCollection_Current {
            get {
                return ResourceManager.GetString("ChannelsCollection_Current", _resourceCulture);
            }
        }
        public static string ChannelsCollection_Total {
            get {
                return ResourceManager.GetString("ChannelsCollection_Total", _resourceCulture);
            }
        }
        public static string ChannelType_black {
            get {
                return ResourceManager.GetString("ChannelType_black", _resourceCulture);
            }
        }
        public static string ChannelType_blue {
            get {
                return ResourceManager.GetString("ChannelType_blue", _resourceCulture);
            }
        }
        /// <summary>
        /// ChannelType_ch_black is a different entry from ChannelType_black above. The inserted ch
        /// segment makes it a separate key, so the two can hold different text, and each must exist
        /// on its own to resolve.
        /// </summary>
        public static string ChannelType_ch_black {
            get {
                return ResourceManager.GetString("ChannelType_ch_black", _resourceCulture);
            }
        }
        public static string ChannelType_ch_blue {
            get {
                return ResourceManager.GetString("ChannelType_ch_blue", _resourceCulture);
            }
        }
        public static string ChannelType_ch_cut {
            get {
                return ResourceManager.GetString("ChannelType_ch_cut", _resourceCulture);
            }
        }
        public static string ChannelType_ch_cyan {
            get {
                return ResourceManager.GetString("ChannelType_ch_cyan", _resourceCulture);
            }
        }
        public static string ChannelType_ch_green {
            get {
                return ResourceManager.GetString("ChannelType_ch_green", _resourceCulture);
            }
        }
        public static string ChannelType_ch_magenta {
            get {
                return ResourceManager.GetString("ChannelType_ch_magenta", _resourceCulture);
            }
        }
        public static string ChannelType_ch_red {
            get {
                return ResourceManager.GetString("ChannelType_ch_red", _resourceCulture);
            }
        }
        /// <summary>
        /// The spot entry is looked up like the fixed colour channels. Nothing here adds a spot
        /// colour's own name to the text.
        /// </summary>
        public static string ChannelType_ch_spot {
            get {
                return ResourceManager.GetString("ChannelType_ch_spot", _resourceCulture);
            }
        }
        /// <summary>
        /// As with every getter here, a missing key gives null. GetString throws
        /// MissingManifestResourceException only when no resource set at all can be located for the
        /// culture chain, including the neutral resources.
        /// </summary>
        public static string ChannelType_ch_yellow {
            get {
                return ResourceManager.GetString("ChannelType_ch_yellow", _resourceCulture);
            }
        }
    }
}
