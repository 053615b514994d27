/*
 * Exposes localized strings as static read-only properties of the partial Resources class. Each
 * getter resolves its text when it is read by passing one fixed key to ResourceManager.GetString
 * together with _resourceCulture. No property stores a value, so the culture used is whatever
 * _resourceCulture holds at the moment of the read. Each key literal spells out its property's own
 * name, but only the literal ties a property to an entry in the resource data. The properties
 * share only ResourceManager and _resourceCulture, have no setters and need no call order among
 * themselves.
 */
namespace QUARORIO.Localized.Resources.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        /// <summary>
        /// The four SystemTab_DeleteEntity_ReferenceType_ keys (ProofStandard, ReadOnly, SpotColor,
        /// Workflow) are four separate entries. The getter passes the whole literal, so the shared
        /// prefix plays no part in the lookup, and one member can be renamed or removed without
        /// affecting the other three.
        /// </summary>
        public static string SystemTab_DeleteEntity_ReferenceType_ProofStandard {
            get {
                // Reading this property calls GetString with
                // "SystemTab_DeleteEntity_ReferenceType_ProofStandard" and the current
                // _resourceCulture, then returns that result with no check, trimming or default of
                // its own.
                return ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_ProofStandard", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_ReadOnly {
            get {
                return ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_ReadOnly", _resourceCulture);
            }
        }

        /// <summary>
        /// This key and SystemTab_DeleteEntity_SpotColor_Singular further down both contain
        /// SpotColor, but their literals differ, so they name two entries. Editing the text of one
        /// leaves the other unchanged.
        /// </summary>
        public static string SystemTab_DeleteEntity_ReferenceType_SpotColor {
            get {
                return ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_SpotColor", _resourceCulture);
            }
        }

        public static string SystemTab_DeleteEntity_ReferenceType_Workflow {
            get {
                return ResourceManager.GetString("SystemTab_DeleteEntity_ReferenceType_Workflow", _resourceCulture);
            }
        }

        /// <summary>
        /// _Singular is fixed text inside the key, not a switch. The getter does no pluralisation,
        /// so a plural wording would need its own key and property.
        /// </summary>
        public static string SystemTab_DeleteEntity_SpotColor_Singular {
            get {
                return ResourceManager.GetString("SystemTab_DeleteEntity_SpotColor_Singular", _resourceCulture);
            }
        }

        /// <summary>
        /// ColorProofLightVersion and ColorProofLightVersionMessage are declared between the
        /// SystemTab_ and TabDelimiterFormat members. Declaration order has no effect on which
        /// entry is read, because only the key literal reaches the lookup.
        /// </summary>
        public static string ColorProofLightVersion {
            get {
                return ResourceManager.GetString("ColorProofLightVersion", _resourceCulture);
            }
        }

        /// <summary>
        /// The Message suffix makes this key different from ColorProofLightVersion. The two entries
        /// are fetched independently by separate getters.
        /// </summary>
        public static string ColorProofLightVersionMessage {
            get {
                return ResourceManager.GetString("ColorProofLightVersionMessage", _resourceCulture);
            }
        }

        /// <summary>
        /// Unlike the ReferenceType_ keys above, this literal has no further segment after the
        /// entity part. The getter treats it as one opaque name, the same as all the others.
        /// </summary>
        public static string SystemTab_DeleteEntity_WithReferences {
            get {
                return ResourceManager.GetString("SystemTab_DeleteEntity_WithReferences", _resourceCulture);
            }
        }

        /// <summary>
        /// This name ends in Format, yet the stored text is returned untouched. This getter calls
        /// no string.Format, so filling in any placeholders falls to the code that reads it.
        /// </summary>
        public static string TabDelimiterFormat {
            get {
                return ResourceManager.GetString("TabDelimiterFormat", _resourceCulture);
            }
        }

        /// <summary>
        /// Despite Value in its name, this property is typed string like every other member here.
        /// Any conversion of the returned text into a number is left to the reader.
        /// </summary>
        public static string TempCleanupValue {
            get {
                return ResourceManager.GetString("TempCleanupValue", _resourceCulture);
            }
        }

        /// <summary>
        /// The text comes from the localized resources, so it depends on _resourceCulture at the
        /// time of each read, not at the time the class was first used.
        /// </summary>
        public static string TemporaryFolder {
            get {
                return ResourceManager.GetString("TemporaryFolder", _resourceCulture);
            }
        }

        /// <summary>
        /// TextFilter and TiffAndJpegFileFilter are plain fetched text. This getter does not
        /// validate whatever syntax a consumer expects, so a resource entry that breaks that syntax
        /// only shows up where the string is used.
        /// </summary>
        public static string TextFilter {
            get {
                return ResourceManager.GetString("TextFilter", _resourceCulture);
            }
        }

        /// <summary>
        /// TheColorSpace, TheScaleFactor, TheScalingMethod and TheSeparations each make one
        /// GetString call with their own literal. Renaming one of these properties keeps its lookup
        /// working only while the literal inside stays as it is.
        /// </summary>
        public static string TheColorSpace {
            get {
                return ResourceManager.GetString("TheColorSpace", _resourceCulture);
            }
        }

        public static string TheScaleFactor {
            get {
                return ResourceManager.GetString("TheScaleFactor", _resourceCulture);
            }
        }

        public static string TheScalingMethod {
            get {
                return ResourceManager.GetString("TheScalingMethod", _resourceCulture);
            }
        }

        public static string TheSeparations {
            get {
                return ResourceManager.GetString("TheSeparations", _resourceCulture);
            }
        }

        /// <summary>
        /// Each access repeats the lookup instead of keeping the result in a field. A caller that
        /// reads this property inside a loop therefore makes one GetString call per iteration.
        /// </summary>
        public static string ThicknessOfPaper {
            get {
                return ResourceManager.GetString("ThicknessOfPaper", _resourceCulture);
            }
        }

        /// <summary>
        /// Nothing in this getter depends on another property. Reading it before or after any
        /// sibling gives the same lookup for the same culture.
        /// </summary>
        public static string ThisPropertyIsAlwaysInUse {
            get {
                return ResourceManager.GetString("ThisPropertyIsAlwaysInUse", _resourceCulture);
            }
        }

        public static string ThreeDSharpness {
            get {
                return ResourceManager.GetString("ThreeDSharpness", _resourceCulture);
            }
        }

        /// <summary>
        /// Tiff, TiffIt and TiffAndJpegFileFilter are three independent keys. Their shared start
        /// plays no role in the lookup, so Tiff neither falls back to nor feeds the other two.
        /// </summary>
        public static string Tiff {
            get {
                return ResourceManager.GetString("Tiff", _resourceCulture);
            }
        }

        public static string TiffAndJpegFileFilter {
            get {
                return ResourceManager.GetString("TiffAndJpegFileFilter", _resourceCulture);
            }
        }

        public static string TiffIt {
            get {
                return ResourceManager.GetString("TiffIt", _resourceCulture);
            }
        }

        public static string Tile {
            get {
                return ResourceManager.GetString("Tile", _resourceCulture);
            }
        }

        /// <summary>
        /// The seven Time_ keys (Days, Hours, Minutes, Months, Seconds, Weeks, Year) each have
        /// their own property. These getters take no unit argument, so choosing a unit at run time
        /// means choosing which property to read. For example, reading Time_Days calls
        /// GetString("Time_Days", _resourceCulture).
        /// </summary>
        public static string Time_Days {
            get {
                return ResourceManager.GetString("Time_Days", _resourceCulture);
            }
        }

        public static string Time_Hours {
            get {
                return ResourceManager.GetString("Time_Hours", _resourceCulture);
            }
        }

        public static string Time_Minutes {
            get {
                return ResourceManager.GetString("Time_Minutes", _resourceCulture);
            }
        }

        public static string Time_Months {
            get {
                return ResourceManager.GetString("Time_Months", _resourceCulture);
            }
        }

        public static string Time_Seconds {
            get {
                return ResourceManager.GetString("Time_Seconds", _resourceCulture);
            }
        }

        public static string Time_Weeks {
            get {
                return ResourceManager.GetString("Time_Weeks", _resourceCulture);
            }
        }

        /// <summary>
        /// Time_Year is the only singular key in the Time_ group. If this property were renamed to
        /// match its siblings, the literal would still have to stay Time_Year unless the resource
        /// entry were renamed too.
        /// </summary>
        public static string Time_Year {
            get {
                return ResourceManager.GetString("Time_Year", _resourceCulture);
            }
        }

        public static string TimeLimitDescription {
            get {
                return ResourceManager.GetString("TimeLimitDescription", _resourceCulture);
            }
        }

        public static string TimeTakenToDry {
            get {
                return ResourceManager.GetString("TimeTakenToDry", _resourceCulture);
            }
        }

        /// <summary>
        /// Tool_Network and Tool_NoNetwork are separate entries. The getters do no negation or
        /// selection, so a caller that chooses between them must read the one that fits its own
        /// condition.
        /// </summary>
        public static string Tool_Network {
            get {
                return ResourceManager.GetString("Tool_Network", _resourceCulture);
            }
        }

        public static string Tool_NoNetwork {
            get {
                return ResourceManager.GetString("Tool_NoNetwork", _resourceCulture);
            }
        }

        public static string Tool_OperatingSystem {
            get {
                return ResourceManager.GetString("Tool_OperatingSystem", _resourceCulture);
            }
        }

        /// <summary>
        /// Only the stored text is returned. Any count shown alongside it has to come from the
        /// caller, because this property takes no input.
        /// </summary>
        public static string Tool_ProcessorCount {
            get {
                return ResourceManager.GetString("Tool_ProcessorCount", _resourceCulture);
            }
        }

        public static string ToolBar_Filter_SpotColor_Name {
            get {
                return ResourceManager.GetString("ToolBar_Filter_SpotColor_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// The suffixes 1, 3 and 5 are fixed text in three keys, not parameters. Only those three
        /// values have getters here, and nothing maps a number onto one of them.
        /// </summary>
        public static string ToolBar_Pipette_1 {
            get {
                return ResourceManager.GetString("ToolBar_Pipette_1", _resourceCulture);
            }
        }

        public static string ToolBar_Pipette_3 {
            get {
                return ResourceManager.GetString("ToolBar_Pipette_3", _resourceCulture);
            }
        }

        public static string ToolBar_Pipette_5 {
            get {
                return ResourceManager.GetString("ToolBar_Pipette_5", _resourceCulture);
            }
        }

        /// <summary>
        /// ToolBar_Zoom_Original, _Screen and _Width are independent keys. ToolBar_Zoom_Width is
        /// not the plain Width property further down, so changing one of those entries leaves the
        /// other's text as it was.
        /// </summary>
        public static string ToolBar_Zoom_Original {
            get {
                return ResourceManager.GetString("ToolBar_Zoom_Original", _resourceCulture);
            }
        }

        public static string ToolBar_Zoom_Screen {
            get {
                return ResourceManager.GetString("ToolBar_Zoom_Screen", _resourceCulture);
            }
        }

        public static string ToolBar_Zoom_Width {
            get {
                return ResourceManager.GetString("ToolBar_Zoom_Width", _resourceCulture);
            }
        }

        public static string Top {
            get {
                return ResourceManager.GetString("Top", _resourceCulture);
            }
        }

        /// <summary>
        /// This text is read through _resourceCulture like every other string here. Whether a given
        /// culture yields its own wording depends on the resource data, not on this getter.
        /// </summary>
        public static string Trademark_Statement {
            get {
                return ResourceManager.GetString("Trademark_Statement", _resourceCulture);
            }
        }

        public static string Triangle {
            get {
                return ResourceManager.GetString("Triangle", _resourceCulture);
            }
        }

        public static string TryCancel {
            get {
                return ResourceManager.GetString("TryCancel", _resourceCulture);
            }
        }

        /// <summary>
        /// TwoCutMode and UseTwoCutMode far below are separate keys read by separate properties.
        /// Editing one entry never changes the other's text.
        /// </summary>
        public static string TwoCutMode {
            get {
                return ResourceManager.GetString("TwoCutMode", _resourceCulture);
            }
        }

        /// <summary>
        /// A long key literal like this one must match the entry name character for character. A
        /// single differing letter makes the getter ask for another entry.
        /// </summary>
        public static string TwoInputScreenChannelsUsingSameAngle {
            get {
                return ResourceManager.GetString("TwoInputScreenChannelsUsingSameAngle", _resourceCulture);
            }
        }

        /// <summary>
        /// Inside the Resources class, the simple name Type used in an expression binds to this
        /// string property. Code in this class that calls a static member of System.Type therefore
        /// has to write the qualified name System.Type.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", _resourceCulture);
            }
        }

        /// <summary>
        /// TypeOfConversionSeparation, TypeOfInk, TypeOfMedia and TypeOfUsedInk share the TypeOf
        /// start only in their names. Each is its own lookup, and none is derived from the Type
        /// property above.
        /// </summary>
        public static string TypeOfConversionSeparation {
            get {
                return ResourceManager.GetString("TypeOfConversionSeparation", _resourceCulture);
            }
        }

        public static string TypeOfInk {
            get {
                return ResourceManager.GetString("TypeOfInk", _resourceCulture);
            }
        }

        public static string TypeOfMedia {
            get {
                return ResourceManager.GetString("TypeOfMedia", _resourceCulture);
            }
        }

        /// <summary>
        /// TypeOfUsedInk and the later UsedInk are distinct literals. The shorter key is not a part
        /// of the longer one as far as the lookup is concerned.
        /// </summary>
        public static string TypeOfUsedInk {
            get {
                return ResourceManager.GetString("TypeOfUsedInk", _resourceCulture);
            }
        }

        /// <summary>
        /// UltraViolet and the later UV are two keys, so the long and short forms are stored and
        /// read separately.
        /// </summary>
        public static string UltraViolet {
            get {
                return ResourceManager.GetString("UltraViolet", _resourceCulture);
            }
        }

        public static string UnableToSaveFrameState {
            get {
                return ResourceManager.GetString("UnableToSaveFrameState", _resourceCulture);
            }
        }

        /// <summary>
        /// UndercoatCtrl_Header and the two UndercoatCtrl_ModeCombo_LI_ keys are fetched one at a
        /// time. No getter here returns them as a set, so any grouping or order among them is set
        /// by the code that reads them.
        /// </summary>
        public static string UndercoatCtrl_Header {
            get {
                return ResourceManager.GetString("UndercoatCtrl_Header", _resourceCulture);
            }
        }

        public static string UndercoatCtrl_ModeCombo_LI_FullFrame {
            get {
                return ResourceManager.GetString("UndercoatCtrl_ModeCombo_LI_FullFrame", _resourceCulture);
            }
        }

        public static string UndercoatCtrl_ModeCombo_LI_OnlyNonWhiteAreas {
            get {
                return ResourceManager.GetString("UndercoatCtrl_ModeCombo_LI_OnlyNonWhiteAreas", _resourceCulture);
            }
        }

        public static string UndeterminedFreeAreaOffset {
            get {
                return ResourceManager.GetString("UndeterminedFreeAreaOffset", _resourceCulture);
            }
        }

        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", _resourceCulture);
            }
        }

        /// <summary>
        /// Unidir and Unidirectional are separate entries. The short key is not cut from the long
        /// one, so each can hold its own text.
        /// </summary>
        public static string Unidir {
            get {
                return ResourceManager.GetString("Unidir", _resourceCulture);
            }
        }

        public static string Unidirectional {
            get {
                return ResourceManager.GetString("Unidirectional", _resourceCulture);
            }
        }

        public static string UnifiedDrying_PropertyGroup {
            get {
                return ResourceManager.GetString("UnifiedDrying_PropertyGroup", _resourceCulture);
            }
        }

        public static string UniOrBiDirPrinting {
            get {
                return ResourceManager.GetString("UniOrBiDirPrinting", _resourceCulture);
            }
        }

        /// <summary>
        /// Unit, Units and Unit_MBit are three independent keys. No getter derives a plural or adds
        /// a suffix, so each form has to exist as its own entry.
        /// </summary>
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", _resourceCulture);
            }
        }

        public static string Unit_MBit {
            get {
                return ResourceManager.GetString("Unit_MBit", _resourceCulture);
            }
        }

        public static string Units {
            get {
                return ResourceManager.GetString("Units", _resourceCulture);
            }
        }

        /// <summary>
        /// The other getters never use Unknown as a fallback. When a lookup for another key finds
        /// nothing matching, nothing in these getters puts this text in its place.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", _resourceCulture);
            }
        }

        public static string UnknownColourDomain {
            get {
                return ResourceManager.GetString("UnknownColourDomain", _resourceCulture);
            }
        }

        public static string UnknownSymbol {
            get {
                return ResourceManager.GetString("UnknownSymbol", _resourceCulture);
            }
        }

        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", _resourceCulture);
            }
        }

        public static string UnrecognisedUnknownFile {
            get {
                return ResourceManager.GetString("UnrecognisedUnknownFile", _resourceCulture);
            }
        }

        public static string UnsharpMask {
            get {
                return ResourceManager.GetString("UnsharpMask", _resourceCulture);
            }
        }

        /// <summary>
        /// OwnerIdWrong and OwnerIdWrongForReference differ only by the ForReference suffix. Both
        /// literals must stay distinct, or the two properties would read the same entry.
        /// </summary>
        public static string UpdateCenter_UploadController_OwnerIdWrong {
            get {
                return ResourceManager.GetString("UpdateCenter_UploadController_OwnerIdWrong", _resourceCulture);
            }
        }

        public static string UpdateCenter_UploadController_OwnerIdWrongForReference {
            get {
                return ResourceManager.GetString("UpdateCenter_UploadController_OwnerIdWrongForReference", _resourceCulture);
            }
        }

        public static string UpdateWorkflowForStandardChanges {
            get {
                return ResourceManager.GetString("UpdateWorkflowForStandardChanges", _resourceCulture);
            }
        }

        /// <summary>
        /// This key has no UpdateCenter_ prefix, unlike the two OwnerIdWrong keys above. It names a
        /// separate entry even though the UploadController_ part of the text matches.
        /// </summary>
        public static string UploadController_UploadTransferFailed {
            get {
                return ResourceManager.GetString("UploadController_UploadTransferFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// The UploadWizard_ keys that follow are grouped by page (UploadLoginPage, UploadProgress,
        /// UploadResultPage) only in their text. Each page's Title, InfoLabel and other parts are
        /// separate entries, each read only when its property is read.
        /// </summary>
        public static string UploadWizard_Title {
            get {
                return ResourceManager.GetString("UploadWizard_Title", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadLoginPage_InfoLabel {
            get {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_InfoLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Like UserName and SaveCredentials nearby, this property has no setter, so nothing
        /// entered at run time can be written back through it. It only returns the entry for its
        /// key.
        /// </summary>
        public static string UploadWizard_UploadLoginPage_Password {
            get {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_Password", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadLoginPage_SaveCredentials {
            get {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_SaveCredentials", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadLoginPage_Title {
            get {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_Title", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadLoginPage_UserName {
            get {
                return ResourceManager.GetString("UploadWizard_UploadLoginPage_UserName", _resourceCulture);
            }
        }

        /// <summary>
        /// The UploadProgress keys lack the Page suffix used by UploadLoginPage and
        /// UploadResultPage. The literal must be kept as written, because adding Page would change
        /// the key passed to the lookup.
        /// </summary>
        public static string UploadWizard_UploadProgress_Description {
            get {
                return ResourceManager.GetString("UploadWizard_UploadProgress_Description", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadProgress_InfoLabel {
            get {
                return ResourceManager.GetString("UploadWizard_UploadProgress_InfoLabel", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadProgress_Title {
            get {
                return ResourceManager.GetString("UploadWizard_UploadProgress_Title", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadResultPage_Description {
            get {
                return ResourceManager.GetString("UploadWizard_UploadResultPage_Description", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadResultPage_EntityColumn {
            get {
                return ResourceManager.GetString("UploadWizard_UploadResultPage_EntityColumn", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadResultPage_InfoLabel {
            get {
                return ResourceManager.GetString("UploadWizard_UploadResultPage_InfoLabel", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadResultPage_Message {
            get {
                return ResourceManager.GetString("UploadWizard_UploadResultPage_Message", _resourceCulture);
            }
        }

        public static string UploadWizard_UploadResultPage_Title {
            get {
                return ResourceManager.GetString("UploadWizard_UploadResultPage_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// This key is also resolved through _resourceCulture. The returned text can therefore
        /// differ between cultures wherever the resource data holds culture-specific entries for
        /// it.
        /// </summary>
        public static string UrlOfQuarorioManualNormalizerService {
            get {
                return ResourceManager.GetString("UrlOfQuarorioManualNormalizerService", _resourceCulture);
            }
        }

        public static string UrlOfQuarorioManualRipService {
            get {
                return ResourceManager.GetString("UrlOfQuarorioManualRipService", _resourceCulture);
            }
        }

        public static string UsedInk {
            get {
                return ResourceManager.GetString("UsedInk", _resourceCulture);
            }
        }

        public static string UseEmbeddedIccForImageConversionSeparation {
            get {
                return ResourceManager.GetString("UseEmbeddedIccForImageConversionSeparation", _resourceCulture);
            }
        }

        public static string UseFollowingFile {
            get {
                return ResourceManager.GetString("UseFollowingFile", _resourceCulture);
            }
        }

        public static string UseFontReplacement {
            get {
                return ResourceManager.GetString("UseFontReplacement", _resourceCulture);
            }
        }

        /// <summary>
        /// UseInternalFan, UseInternalFanForWedge and the later VolumeOfInternalFan are three
        /// unrelated lookups. The shared InternalFan text in their names does not link them.
        /// </summary>
        public static string UseInternalFan {
            get {
                return ResourceManager.GetString("UseInternalFan", _resourceCulture);
            }
        }

        public static string UseInternalFanForWedge {
            get {
                return ResourceManager.GetString("UseInternalFanForWedge", _resourceCulture);
            }
        }

        /// <summary>
        /// UseOverprint and UseOverprintDescription are two keys read separately. The same split
        /// into a main key and a Description key recurs with Vacuum and VacuumDescription.
        /// </summary>
        public static string UseOverprint {
            get {
                return ResourceManager.GetString("UseOverprint", _resourceCulture);
            }
        }

        public static string UseOverprintDescription {
            get {
                return ResourceManager.GetString("UseOverprintDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// The eight UserAction_ keys run from CalibratePrinter to Restart_Unit. Each is fetched by
        /// its own getter, and none of them reads or combines another.
        /// </summary>
        public static string UserAction_CalibratePrinter {
            get {
                return ResourceManager.GetString("UserAction_CalibratePrinter", _resourceCulture);
            }
        }

        /// <summary>
        /// Large and Small are fixed parts of two different keys. The getters pick neither one, so
        /// the caller decides which of the two to read.
        /// </summary>
        public static string UserAction_ChangePaperLarge {
            get {
                return ResourceManager.GetString("UserAction_ChangePaperLarge", _resourceCulture);
            }
        }

        public static string UserAction_ChangePaperSmall {
            get {
                return ResourceManager.GetString("UserAction_ChangePaperSmall", _resourceCulture);
            }
        }

        public static string UserAction_JobAndPrinterMediaMismatch {
            get {
                return ResourceManager.GetString("UserAction_JobAndPrinterMediaMismatch", _resourceCulture);
            }
        }

        public static string UserAction_OpenColorProfileNotFound {
            get {
                return ResourceManager.GetString("UserAction_OpenColorProfileNotFound", _resourceCulture);
            }
        }

        /// <summary>
        /// UserAction_PaperMismatch and UserAction_JobAndPrinterMediaMismatch are distinct entries.
        /// Reading one never returns the other's text.
        /// </summary>
        public static string UserAction_PaperMismatch {
            get {
                return ResourceManager.GetString("UserAction_PaperMismatch", _resourceCulture);
            }
        }

        public static string UserAction_RecalculateProfile {
            get {
                return ResourceManager.GetString("UserAction_RecalculateProfile", _resourceCulture);
            }
        }

        /// <summary>
        /// Restart_Unit keeps an underscore inside the action part of the key. It is still one
        /// literal and must keep that underscore to address the same entry.
        /// </summary>
        public static string UserAction_Restart_Unit {
            get {
                return ResourceManager.GetString("UserAction_Restart_Unit", _resourceCulture);
            }
        }

        public static string UserComment {
            get {
                return ResourceManager.GetString("UserComment", _resourceCulture);
            }
        }

        public static string UserDefined {
            get {
                return ResourceManager.GetString("UserDefined", _resourceCulture);
            }
        }

        public static string UserDefinedColor {
            get {
                return ResourceManager.GetString("UserDefinedColor", _resourceCulture);
            }
        }

        public static string UserNotes {
            get {
                return ResourceManager.GetString("UserNotes", _resourceCulture);
            }
        }

        /// <summary>
        /// Description and DisplayName halves, as here and in the later WebPortalPairing and
        /// WhenImportintgJobs… pairs, are fetched on their own. A caller that shows both halves
        /// makes two lookups.
        /// </summary>
        public static string UseSSLEmailNotificationSettingsDescription {
            get {
                return ResourceManager.GetString("UseSSLEmailNotificationSettingsDescription", _resourceCulture);
            }
        }

        public static string UseSSLEmailNotificationSettingsDisplayName {
            get {
                return ResourceManager.GetString("UseSSLEmailNotificationSettingsDisplayName", _resourceCulture);
            }
        }

        public static string UseTwoCutMode {
            get {
                return ResourceManager.GetString("UseTwoCutMode", _resourceCulture);
            }
        }

        public static string Utilities {
            get {
                return ResourceManager.GetString("Utilities", _resourceCulture);
            }
        }

        public static string UV {
            get {
                return ResourceManager.GetString("UV", _resourceCulture);
            }
        }

        public static string Vacuum {
            get {
                return ResourceManager.GetString("Vacuum", _resourceCulture);
            }
        }

        public static string VacuumDescription {
            get {
                return ResourceManager.GetString("VacuumDescription", _resourceCulture);
            }
        }

        public static string VacuumPower {
            get {
                return ResourceManager.GetString("VacuumPower", _resourceCulture);
            }
        }

        /// <summary>
        /// The 2 in VacuumPower2 is just part of a distinct key, not a second value of VacuumPower.
        /// The same holds for Warning2, ValueExtaInfoFormat2 and WidthHeightUnitsFormat2.
        /// </summary>
        public static string VacuumPower2 {
            get {
                return ResourceManager.GetString("VacuumPower2", _resourceCulture);
            }
        }

        public static string ValidationIncomplete {
            get {
                return ResourceManager.GetString("ValidationIncomplete", _resourceCulture);
            }
        }

        /// <summary>
        /// The three ValidatorMessage_ keys each carry the dialog or manager they name as a
        /// segment. The getter checks no characters itself; it only returns the message text.
        /// </summary>
        public static string ValidatorMessage_HotfolderDialog_ForbiddenCharactersInHotfolderName {
            get {
                return ResourceManager.GetString("ValidatorMessage_HotfolderDialog_ForbiddenCharactersInHotfolderName", _resourceCulture);
            }
        }

        public static string ValidatorMessage_ManualJobManager_ForbiddenCharactersInJobName {
            get {
                return ResourceManager.GetString("ValidatorMessage_ManualJobManager_ForbiddenCharactersInJobName", _resourceCulture);
            }
        }

        public static string ValidatorMessage_WorkflowDialog_ForbiddenCharactersInWorkflowName {
            get {
                return ResourceManager.GetString("ValidatorMessage_WorkflowDialog_ForbiddenCharactersInWorkflowName", _resourceCulture);
            }
        }

        /// <summary>
        /// There is no underscore after ValidatorMessage here. This is therefore a separate key
        /// from the three ValidatorMessage_ ones above rather than a member of their group.
        /// </summary>
        public static string ValidatorMessageComposition {
            get {
                return ResourceManager.GetString("ValidatorMessageComposition", _resourceCulture);
            }
        }

        /// <summary>
        /// ValueDashValueFormat, ValueGtValueFormat and ValueUnitsFormat are returned as raw text.
        /// Any arguments they take are supplied by the reader's own formatting call, not here.
        /// </summary>
        public static string ValueDashValueFormat {
            get {
                return ResourceManager.GetString("ValueDashValueFormat", _resourceCulture);
            }
        }

        /// <summary>
        /// The literal reads ValueExtaInfoFormat, matching the property name letter for letter.
        /// Changing the spelling of only the name would break callers, while changing only the
        /// literal would address a different entry.
        /// </summary>
        public static string ValueExtaInfoFormat {
            get {
                return ResourceManager.GetString("ValueExtaInfoFormat", _resourceCulture);
            }
        }

        public static string ValueExtaInfoFormat2 {
            get {
                return ResourceManager.GetString("ValueExtaInfoFormat2", _resourceCulture);
            }
        }

        public static string ValueGtValueFormat {
            get {
                return ResourceManager.GetString("ValueGtValueFormat", _resourceCulture);
            }
        }

        public static string ValueUnitsFormat {
            get {
                return ResourceManager.GetString("ValueUnitsFormat", _resourceCulture);
            }
        }

        /// <summary>
        /// Within Resources, an expression using the simple name Version binds to this string
        /// property. Code in this class that needs System.Version must qualify it.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", _resourceCulture);
            }
        }

        public static string VersionComboPrefix {
            get {
                return ResourceManager.GetString("VersionComboPrefix", _resourceCulture);
            }
        }

        public static string VersionInfoDate {
            get {
                return ResourceManager.GetString("VersionInfoDate", _resourceCulture);
            }
        }

        public static string VersionMustBeUnique {
            get {
                return ResourceManager.GetString("VersionMustBeUnique", _resourceCulture);
            }
        }

        public static string VolumeOfInternalFan {
            get {
                return ResourceManager.GetString("VolumeOfInternalFan", _resourceCulture);
            }
        }

        /// <summary>
        /// The six Warning_ keys place BeforeClose in three ways: as a middle segment here, after
        /// an underscore in the two JobFTP keys, and run together in the other three. Each literal
        /// must be kept exactly as written.
        /// </summary>
        public static string Warning_BeforeClose_Generic {
            get {
                return ResourceManager.GetString("Warning_BeforeClose_Generic", _resourceCulture);
            }
        }

        public static string Warning_CaliWizardsRunningBeforeClose {
            get {
                return ResourceManager.GetString("Warning_CaliWizardsRunningBeforeClose", _resourceCulture);
            }
        }

        public static string Warning_JobFTPDownloads_BeforeClose {
            get {
                return ResourceManager.GetString("Warning_JobFTPDownloads_BeforeClose", _resourceCulture);
            }
        }

        public static string Warning_JobFTPUploads_BeforeClose {
            get {
                return ResourceManager.GetString("Warning_JobFTPUploads_BeforeClose", _resourceCulture);
            }
        }

        public static string Warning_JobPrintingBeforeClose {
            get {
                return ResourceManager.GetString("Warning_JobPrintingBeforeClose", _resourceCulture);
            }
        }

        public static string Warning_JobReassigningBeforeClose {
            get {
                return ResourceManager.GetString("Warning_JobReassigningBeforeClose", _resourceCulture);
            }
        }

        public static string Warning2 {
            get {
                return ResourceManager.GetString("Warning2", _resourceCulture);
            }
        }

        public static string WarningMessageWhenUserWantToDeactivatePrinterTypeAndRemovePrinter {
            get {
                return ResourceManager.GetString("WarningMessageWhenUserWantToDeactivatePrinterTypeAndRemovePrinter", _resourceCulture);
            }
        }

        /// <summary>
        /// This is the only key spelled WarningMsg_. The many keys below use WarnMsg_, and the two
        /// prefixes cannot be swapped in a literal without changing the entry read.
        /// </summary>
        public static string WarningMsg_Channel_RemovePapertintForOpenColorIgnored {
            get {
                return ResourceManager.GetString("WarningMsg_Channel_RemovePapertintForOpenColorIgnored", _resourceCulture);
            }
        }

        /// <summary>
        /// The WarnMsg_ keys from here on are independent lookups. A shared segment such as
        /// Channel_, Marker_ or Descreening_ groups them by name only.
        /// </summary>
        public static string WarnMsg_CaliSet_StandardsNotAvailable {
            get {
                return ResourceManager.GetString("WarnMsg_CaliSet_StandardsNotAvailable", _resourceCulture);
            }
        }

        public static string WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage {
            get {
                return ResourceManager.GetString("WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage", _resourceCulture);
            }
        }

        public static string WarnMsg_ChannelWillNotBePrinted {
            get {
                return ResourceManager.GetString("WarnMsg_ChannelWillNotBePrinted", _resourceCulture);
            }
        }

        public static string WarnMsg_CpStd_CustomCali {
            get {
                return ResourceManager.GetString("WarnMsg_CpStd_CustomCali", _resourceCulture);
            }
        }

        /// <summary>
        /// This literal writes CPStd, while WarnMsg_CpStd_CustomCali above writes CpStd. Making the
        /// capitals match in one literal changes the key passed to the lookup.
        /// </summary>
        public static string WarnMsg_CPStd_EmbeddedStd {
            get {
                return ResourceManager.GetString("WarnMsg_CPStd_EmbeddedStd", _resourceCulture);
            }
        }

        public static string WarnMsg_CurrentColorModeOfDoesntAllowWhiteSpotColors {
            get {
                return ResourceManager.GetString("WarnMsg_CurrentColorModeOfDoesntAllowWhiteSpotColors", _resourceCulture);
            }
        }

        /// <summary>
        /// WarnMsg_Descreening_Angle and WarnMsg_Descreening_ScreenSize are two entries. Reading
        /// one never produces the other's text.
        /// </summary>
        public static string WarnMsg_Descreening_Angle {
            get {
                return ResourceManager.GetString("WarnMsg_Descreening_Angle", _resourceCulture);
            }
        }

        public static string WarnMsg_Descreening_ScreenSize {
            get {
                return ResourceManager.GetString("WarnMsg_Descreening_ScreenSize", _resourceCulture);
            }
        }

        public static string WarnMsg_GaplessPaperTintNotUsed {
            get {
                return ResourceManager.GetString("WarnMsg_GaplessPaperTintNotUsed", _resourceCulture);
            }
        }

        public static string WarnMsg_JobPaperTintSimulation {
            get {
                return ResourceManager.GetString("WarnMsg_JobPaperTintSimulation", _resourceCulture);
            }
        }

        public static string WarnMsg_JobPrinterStatusError {
            get {
                return ResourceManager.GetString("WarnMsg_JobPrinterStatusError", _resourceCulture);
            }
        }

        /// <summary>
        /// ErrMsg_JobPrinterStatusErrorRotary1 and Rotary2 are declared among the WarnMsg_ keys but
        /// carry an ErrMsg_ prefix. Their placement in the class does not change the key, so they
        /// are looked up under ErrMsg_.
        /// </summary>
        public static string ErrMsg_JobPrinterStatusErrorRotary1 {
            get {
                return ResourceManager.GetString("ErrMsg_JobPrinterStatusErrorRotary1", _resourceCulture);
            }
        }

        public static string ErrMsg_JobPrinterStatusErrorRotary2 {
            get {
                return ResourceManager.GetString("ErrMsg_JobPrinterStatusErrorRotary2", _resourceCulture);
            }
        }

        public static string WarnMsg_JobStrip_OutOfTolerances {
            get {
                return ResourceManager.GetString("WarnMsg_JobStrip_OutOfTolerances", _resourceCulture);
            }
        }

        public static string WarnMsg_Marker_Overlapped {
            get {
                return ResourceManager.GetString("WarnMsg_Marker_Overlapped", _resourceCulture);
            }
        }

        public static string WarnMsg_Marker_PaperTint {
            get {
                return ResourceManager.GetString("WarnMsg_Marker_PaperTint", _resourceCulture);
            }
        }

        public static string WarnMsg_PaperSize_Oversize {
            get {
                return ResourceManager.GetString("WarnMsg_PaperSize_Oversize", _resourceCulture);
            }
        }

        public static string WarnMsg_Postprocessing {
            get {
                return ResourceManager.GetString("WarnMsg_Postprocessing", _resourceCulture);
            }
        }

        public static string WarnMsg_Preproz_DefaultICC {
            get {
                return ResourceManager.GetString("WarnMsg_Preproz_DefaultICC", _resourceCulture);
            }
        }

        public static string WarnMsg_Printer_NotCalibrated {
            get {
                return ResourceManager.GetString("WarnMsg_Printer_NotCalibrated", _resourceCulture);
            }
        }

        /// <summary>
        /// The keys WarnMsg_PrinterWithoutWhite and the later White are separate, so the text
        /// returned for one has no bearing on the other.
        /// </summary>
        public static string WarnMsg_PrinterWithoutWhite {
            get {
                return ResourceManager.GetString("WarnMsg_PrinterWithoutWhite", _resourceCulture);
            }
        }

        public static string WarnMsg_RipProperties_Channels {
            get {
                return ResourceManager.GetString("WarnMsg_RipProperties_Channels", _resourceCulture);
            }
        }

        public static string WarnMsg_UndercoatWillNotBePrinted {
            get {
                return ResourceManager.GetString("WarnMsg_UndercoatWillNotBePrinted", _resourceCulture);
            }
        }

        /// <summary>
        /// The three WebPortal keys are read independently. Pairing and ConnectionMode appear only
        /// as text inside their literals.
        /// </summary>
        public static string WebPortalConnectionModeDisplayName {
            get {
                return ResourceManager.GetString("WebPortalConnectionModeDisplayName", _resourceCulture);
            }
        }

        public static string WebPortalPairingDescription {
            get {
                return ResourceManager.GetString("WebPortalPairingDescription", _resourceCulture);
            }
        }

        public static string WebPortalPairingDisplayName {
            get {
                return ResourceManager.GetString("WebPortalPairingDisplayName", _resourceCulture);
            }
        }

        public static string WedgeMeasurementOptions_PropertyGroup {
            get {
                return ResourceManager.GetString("WedgeMeasurementOptions_PropertyGroup", _resourceCulture);
            }
        }

        /// <summary>
        /// The keys from here down to WFStripErrorLicenceForOpenColorMissingChangeStrip mix Wf and
        /// WF at the start. Each getter passes its own literal, so the capitals of each must be
        /// kept as written.
        /// </summary>
        public static string WfCheckSumMissing {
            get {
                return ResourceManager.GetString("WfCheckSumMissing", _resourceCulture);
            }
        }

        public static string WFDialog_NavigationButtonText_PrintSettings {
            get {
                return ResourceManager.GetString("WFDialog_NavigationButtonText_PrintSettings", _resourceCulture);
            }
        }

        public static string WfManager_NoDefaultWfFound {
            get {
                return ResourceManager.GetString("WfManager_NoDefaultWfFound", _resourceCulture);
            }
        }

        public static string WFOpenColorProofProfileRequiredForThisStripType {
            get {
                return ResourceManager.GetString("WFOpenColorProofProfileRequiredForThisStripType", _resourceCulture);
            }
        }

        public static string WFOrder {
            get {
                return ResourceManager.GetString("WFOrder", _resourceCulture);
            }
        }

        public static string WfPrinterSyncFailed {
            get {
                return ResourceManager.GetString("WfPrinterSyncFailed", _resourceCulture);
            }
        }

        public static string WfPrinterValidator_NoPrinterSettingsForWf {
            get {
                return ResourceManager.GetString("WfPrinterValidator_NoPrinterSettingsForWf", _resourceCulture);
            }
        }

        /// <summary>
        /// The two LoadBalancingNotPossible_ keys differ only in their last segment,
        /// MediaTypeMismatch versus PrinterTypeMismatch. Each of the two must keep that segment to
        /// stay distinct.
        /// </summary>
        public static string WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_MediaTypeMismatch {
            get {
                return ResourceManager.GetString("WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_MediaTypeMismatch", _resourceCulture);
            }
        }

        public static string WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_PrinterTypeMismatch {
            get {
                return ResourceManager.GetString("WfPrinterValidator_StandardAPI_LoadBalancingNotPossible_PrinterTypeMismatch", _resourceCulture);
            }
        }

        public static string WFPrintSettings_PrinterNotUsedByExistingWf {
            get {
                return ResourceManager.GetString("WFPrintSettings_PrinterNotUsedByExistingWf", _resourceCulture);
            }
        }

        public static string WFProtocol_ToMuchPagesInImageFile {
            get {
                return ResourceManager.GetString("WFProtocol_ToMuchPagesInImageFile", _resourceCulture);
            }
        }

        public static string WFStripErrorLicenceForOpenColorMissingChangeStrip {
            get {
                return ResourceManager.GetString("WFStripErrorLicenceForOpenColorMissingChangeStrip", _resourceCulture);
            }
        }

        /// <summary>
        /// This Description key and the DisplayName key that follows share their whole name up to
        /// the suffix. The getters keep the spelling ImportintgJobs in both literals, and both must
        /// match the resource entries as written.
        /// </summary>
        public static string WhenImportintgJobsWithTooBigPaperSizeImportJobHandlingDescription {
            get {
                return ResourceManager.GetString("WhenImportintgJobsWithTooBigPaperSizeImportJobHandlingDescription", _resourceCulture);
            }
        }

        public static string WhenImportintgJobsWithTooBigPaperSizeImportJobHandlingDisplayName {
            get {
                return ResourceManager.GetString("WhenImportintgJobsWithTooBigPaperSizeImportJobHandlingDisplayName", _resourceCulture);
            }
        }

        public static string White {
            get {
                return ResourceManager.GetString("White", _resourceCulture);
            }
        }

        /// <summary>
        /// WhiteLinWizard_Startup_Failed is not derived from the White key above. The getter asks
        /// for its full literal only.
        /// </summary>
        public static string WhiteLinWizard_Startup_Failed {
            get {
                return ResourceManager.GetString("WhiteLinWizard_Startup_Failed", _resourceCulture);
            }
        }

        public static string Width {
            get {
                return ResourceManager.GetString("Width", _resourceCulture);
            }
        }

        /// <summary>
        /// WidthHeightUnitsFormat and WidthHeightUnitsFormat2 are returned as stored text with no
        /// arguments applied. Whatever values they describe are supplied later by the code that
        /// formats them.
        /// </summary>
        public static string WidthHeightUnitsFormat {
            get {
                return ResourceManager.GetString("WidthHeightUnitsFormat", _resourceCulture);
            }
        }

        public static string WidthHeightUnitsFormat2 {
            get {
                return ResourceManager.GetString("WidthHeightUnitsFormat2", _resourceCulture);
            }
        }

        public static string Windows {
            get {
                return ResourceManager.GetString("Windows", _resourceCulture);
            }
        }

        public static string WinNTPrinter {
            get {
                return ResourceManager.GetString("WinNTPrinter", _resourceCulture);
            }
        }

        /// <summary>
        /// WithCali and WithProfile close the list and, like the getters above, keep no state. A
        /// new string means a new property whose literal matches an entry in the resource data.
        /// </summary>
        public static string WithCali {
            get {
                return ResourceManager.GetString("WithCali", _resourceCulture);
            }
        }

        public static string WithProfile {
            get {
                return ResourceManager.GetString("WithProfile", _resourceCulture);
            }
        }
    }
}
