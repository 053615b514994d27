/*
 * Exposes localized text as read-only static properties, each returning the entry whose key is
 * spelled the same as the property. Every getter passes its key, together with the shared
 * _resourceCulture value, to ResourceManager.GetString at the moment it is read. Nothing is stored
 * between reads, so a change to that culture value affects the next read of any property. The
 * getters do not depend on one another and can be called in any order. Their order in the file has
 * no effect on what they return.
 */
namespace QUARORIO.Localized.Resources.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// Only a getter is declared, so callers can read this text but never assign it. The value
        /// always comes from the resource lookup rather than from a field.
        /// </summary>
        public static string EpsonSCP9000Llk {
            get {
                // The literal key must stay identical to the resource entry name. Renaming the
                // property with a refactoring tool leaves this string untouched, so the property
                // name and the key have to be edited together to keep returning the same text.
                return ResourceManager.GetString("EpsonSCP9000Llk", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property twice performs two lookups, because the result is not kept
        /// anywhere in this class. A caller that stores the returned string will not see a later
        /// change of _resourceCulture.
        /// </summary>
        public static string EpsonSCPx0000_CalibaratePrinterHeads {
            get {
                // The key goes to GetString verbatim, with the same spelling, capitals and
                // underscore as the property name. Any rename of the resource entry therefore has
                // to keep this exact character sequence.
                return ResourceManager.GetString("EpsonSCPx0000_CalibaratePrinterHeads", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Shares its leading part with the key above but is a separate lookup. Editing the text
        /// behind one entry leaves the other unchanged.
        /// </summary>
        public static string EpsonSCPx0000_CalibarationDataInstruction {
            get {
                return ResourceManager.GetString("EpsonSCPx0000_CalibarationDataInstruction", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Static, so no Resources instance is needed. Because every property reads the same shared
        /// culture field, they all change language together when that field is set to another
        /// culture.
        /// </summary>
        public static string EpsonSCS80600 {
            get {
                return ResourceManager.GetString("EpsonSCS80600", _resourceCulture);
            }
        }
        
        public static string EpsonSCS9100 {
            get {
                return ResourceManager.GetString("EpsonSCS9100", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The position of a getter in this file plays no part in the lookup. Properties can be
        /// reordered or regrouped without changing any returned text, as long as each key literal
        /// stays the same.
        /// </summary>
        public static string EpsonSCP20500 {
            get {
                return ResourceManager.GetString("EpsonSCP20500", _resourceCulture);
            }
        }
        
        public static string EpsonSCP5300 {
            get {
                return ResourceManager.GetString("EpsonSCP5300", _resourceCulture);
            }
        }
        
        public static string EpsonSCP7300 {
            get {
                return ResourceManager.GetString("EpsonSCP7300", _resourceCulture);
            }
        }
        
        public static string EpsonSCP9300 {
            get {
                return ResourceManager.GetString("EpsonSCP9300", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The entry below differs from this one only by a trailing suffix, yet each resolves to
        /// its own entry with its own text. Neither lookup falls back to the other.
        /// </summary>
        public static string EpsonStylusPro10000 {
            get {
                return ResourceManager.GetString("EpsonStylusPro10000", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix is part of the key, so removing it here would make this getter read the entry
        /// of the property above instead of its own.
        /// </summary>
        public static string EpsonStylusPro10000Cf {
            get {
                return ResourceManager.GetString("EpsonStylusPro10000Cf", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro10600 {
            get {
                return ResourceManager.GetString("EpsonStylusPro10600", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro11880 {
            get {
                return ResourceManager.GetString("EpsonStylusPro11880", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4000 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4000", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4400 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4400", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4450 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4450", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4800 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4800", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4880 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4880", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro4900 {
            get {
                return ResourceManager.GetString("EpsonStylusPro4900", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7400 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7400", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7450 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7450", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7600 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7600", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7800 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7800", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7880 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7880", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7890 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7890", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro7900 {
            get {
                return ResourceManager.GetString("EpsonStylusPro7900", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9400 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9400", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9450 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9450", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9600 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9600", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9800 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9800", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9880 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9880", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9890 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9890", _resourceCulture);
            }
        }
        
        public static string EpsonStylusPro9900 {
            get {
                return ResourceManager.GetString("EpsonStylusPro9900", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads a single entry like its neighbours. No grouping or lookup by prefix happens, so
        /// related keys must each be added as a separate property if new ones are needed.
        /// </summary>
        public static string EpsonStylusProWhite {
            get {
                return ResourceManager.GetString("EpsonStylusProWhite", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore before the last word is part of the key. Keys in this block mix names
        /// with and without that underscore, and each literal must be kept exactly as it stands.
        /// </summary>
        public static string EpsonUltraChromeHDR_Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromeHDR_Ink", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromeHDRWhite_Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromeHDRWhite_Ink", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromeHDX_Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromeHDX_Ink", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits inside this key and the next one are literal characters of the name, not
        /// parameters. The two properties read two unrelated entries whose texts can differ freely.
        /// </summary>
        public static string EpsonUltraChromePro12Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromePro12Ink", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromePro10Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromePro10Ink", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromeK3_Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromeK3_Ink", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromeK3_VividMagenta {
            get {
                return ResourceManager.GetString("EpsonUltraChromeK3_VividMagenta", _resourceCulture);
            }
        }
        
        public static string EpsonUltraChromePro_Ink {
            get {
                return ResourceManager.GetString("EpsonUltraChromePro_Ink", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired by name with the key below, but the two lookups are independent. Showing both
        /// texts in sequence is up to the caller, since nothing here links them.
        /// </summary>
        public static string EpsonWhite_InkShakeDone {
            get {
                return ResourceManager.GetString("EpsonWhite_InkShakeDone", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns only the raw entry text for the current culture. Any joining with the entry
        /// above, or filling of placeholders, has to be done by the code that reads it.
        /// </summary>
        public static string EpsonWhite_InkShakeInstruction {
            get {
                return ResourceManager.GetString("EpsonWhite_InkShakeInstruction", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Err_DirectoryNotExist and ErrMsg_DirectoryNotExist further down name different keys
        /// despite their similar wording. Changing the text of one has no effect on the other, and
        /// a caller picks between them only by which property it reads.
        /// </summary>
        public static string Err_DirectoryNotExist {
            get {
                return ResourceManager.GetString("Err_DirectoryNotExist", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit inside the key belongs to the literal name and must be kept when the resource
        /// entry is edited or renamed. Otherwise this getter no longer finds the entry.
        /// </summary>
        public static string Err_Msg_MissingFiles4Job {
            get {
                return ResourceManager.GetString("Err_Msg_MissingFiles4Job", _resourceCulture);
            }
        }
        
        public static string Err_Msg_NoDatabaseAccess {
            get {
                return ResourceManager.GetString("Err_Msg_NoDatabaseAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key must match the resource entry character for character, including the exact form
        /// of every word. Changing the spelling here alone would point the lookup at a name the
        /// entry does not carry.
        /// </summary>
        public static string Err_MultiColourICCProofAmbigiousImageChannels {
            get {
                return ResourceManager.GetString("Err_MultiColourICCProofAmbigiousImageChannels", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the one below share their leading words but end differently. They are
        /// looked up separately, and both need matching entries in every culture that should show
        /// localized text.
        /// </summary>
        public static string Err_MultiColourICCProofForImageFailed {
            get {
                return ResourceManager.GetString("Err_MultiColourICCProofForImageFailed", _resourceCulture);
            }
        }
        
        public static string Err_MultiColourICCProofNotFoundImageChannels {
            get {
                return ResourceManager.GetString("Err_MultiColourICCProofNotFoundImageChannels", _resourceCulture);
            }
        }
        
        public static string Err_OpenColorNotFoundImageChannels {
            get {
                return ResourceManager.GetString("Err_OpenColorNotFoundImageChannels", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Forms a pair with ErrMsg_ActivateStandard below. The shared prefix only groups the
        /// names; each getter reads its own entry.
        /// </summary>
        public static string ErrMsg_ActivateCali {
            get {
                return ResourceManager.GetString("ErrMsg_ActivateCali", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ActivateStandard {
            get {
                return ResourceManager.GetString("ErrMsg_ActivateStandard", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_AutoNestingNoFinishingRules and ErrMsg_ClusterNestingNoFinishingRules further
        /// down differ only in their first word. They are distinct keys, so the text of one can be
        /// changed without touching the other.
        /// </summary>
        public static string ErrMsg_AutoNestingNoFinishingRules {
            get {
                return ResourceManager.GetString("ErrMsg_AutoNestingNoFinishingRules", _resourceCulture);
            }
        }
        
        public static string ErrMsg_BuildRequiredMcp_ImageWithoutXmpInfo {
            get {
                return ResourceManager.GetString("ErrMsg_BuildRequiredMcp_ImageWithoutXmpInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The import-related keys here (ImportFailed and ImportFromFile) are separate entries read
        /// by separate properties. A caller that shows both must read each property on its own.
        /// </summary>
        public static string ErrMsg_CalibrationImportFailed {
            get {
                return ResourceManager.GetString("ErrMsg_CalibrationImportFailed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CalibrationImportFromFile {
            get {
                return ResourceManager.GetString("ErrMsg_CalibrationImportFromFile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CaliContainerIDNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_CaliContainerIDNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is passed exactly as written, so any rename of the entry has to
        /// reproduce the same letters, including those in the middle of its name.
        /// </summary>
        public static string ErrMsg_CaliContainerlInUse {
            get {
                return ResourceManager.GetString("ErrMsg_CaliContainerlInUse", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CaliNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_CaliNotExist", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The prefix of this key is written in capitals, while most of its neighbours use mixed
        /// case. The string is handed over with its capitals unchanged, so a renamed entry should
        /// keep the same casing.
        /// </summary>
        public static string ERRMSG_CannotResetPrnCalibration {
            get {
                return ResourceManager.GetString("ERRMSG_CannotResetPrnCalibration", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_Chanels_GradationFileInvalid and ErrMsg_GradationFileInvalid further down end
        /// with the same words but are different keys. Each returns its own text.
        /// </summary>
        public static string ErrMsg_Chanels_GradationFileInvalid {
            get {
                return ResourceManager.GetString("ErrMsg_Chanels_GradationFileInvalid", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_AdditionalRGBImageChannelsNotPrintable {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_AdditionalRGBImageChannelsNotPrintable", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ErrMsg_Channel_ getters that follow share one prefix but make no use of it. Each
        /// passes its full key, so adding, removing or renaming one affects only that property.
        /// </summary>
        public static string ErrMsg_Channel_AllDBsDisabled {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_AllDBsDisabled", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_AllSetsDisabled {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_AllSetsDisabled", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_AllSpotSetsNotActive {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_AllSpotSetsNotActive", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_ColorNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_ColorNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_ColourFoundInProfileButNotInCali {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_ColourFoundInProfileButNotInCali", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_ColourNotFoundInProfile {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_ColourNotFoundInProfile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_DbDisabled {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_DbDisabled", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_Channel_DBNotExist and ErrMsg_Channel_DbNotFound below differ in wording and in
        /// the casing of the middle part. Both are kept verbatim and refer to two separate entries.
        /// </summary>
        public static string ErrMsg_Channel_DBNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_DBNotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_DbNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_DbNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_Invalid {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_Invalid", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, it takes no arguments. Any detail a caller wants in the message
        /// has to be added to the returned text after the lookup.
        /// </summary>
        public static string ErrMsg_Channel_InvalidPrintOrder {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_InvalidPrintOrder", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_OpenColorDidNotFoundMatchMyColor {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_OpenColorDidNotFoundMatchMyColor", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_SetDisabled {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_SetDisabled", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_SetNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_SetNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Channel_SpotNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Channel_SpotNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ClusterNestingNoFinishingRules {
            get {
                return ResourceManager.GetString("ErrMsg_ClusterNestingNoFinishingRules", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_ColConvInvalidCS and ErrMsg_ColConvInvalidCS1 below are two keys. The trailing
        /// digit makes the second a separate entry, not a numbered variant picked automatically.
        /// </summary>
        public static string ErrMsg_ColConvInvalidCS {
            get {
                return ResourceManager.GetString("ErrMsg_ColConvInvalidCS", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the entry whose key ends in 1. Nothing in this class chooses between this
        /// property and the one above; the caller decides which text it reads.
        /// </summary>
        public static string ErrMsg_ColConvInvalidCS1 {
            get {
                return ResourceManager.GetString("ErrMsg_ColConvInvalidCS1", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ColorProz_InputCS {
            get {
                return ResourceManager.GetString("ErrMsg_ColorProz_InputCS", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_ConfigLoadingError and ErrMsg_ConfigLoadingErrorNoBackup below are independent
        /// entries. The longer key is not built from the shorter one at run time.
        /// </summary>
        public static string ErrMsg_ConfigLoadingError {
            get {
                return ResourceManager.GetString("ErrMsg_ConfigLoadingError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ConfigLoadingErrorNoBackup {
            get {
                return ResourceManager.GetString("ErrMsg_ConfigLoadingErrorNoBackup", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit 4 inside the next key is a literal character of its name. It must appear in
        /// the resource entry name too for the lookup to succeed.
        /// </summary>
        public static string ErrMsg_Contone_JobStrip_NotAllowed {
            get {
                return ResourceManager.GetString("ErrMsg_Contone_JobStrip_NotAllowed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Contone4Contone_Strip_NotExist {
            get {
                return ResourceManager.GetString("ErrMsg_Contone4Contone_Strip_NotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CP_ColorSpaceVal {
            get {
                return ResourceManager.GetString("ErrMsg_CP_ColorSpaceVal", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ErrMsg_CPCali_ getters, like the ErrMsg_CPPrinterICC_ trio after them, end
        /// with the same three suffixes. Each suffix gives its own key, so every combination needs
        /// its own entry.
        /// </summary>
        public static string ErrMsg_CPCali_FileNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_CPCali_FileNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPCali_NotDefined {
            get {
                return ResourceManager.GetString("ErrMsg_CPCali_NotDefined", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPCali_ProfileInfo {
            get {
                return ResourceManager.GetString("ErrMsg_CPCali_ProfileInfo", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPPrinterICC_FileNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_CPPrinterICC_FileNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPPrinterICC_NotDefined {
            get {
                return ResourceManager.GetString("ErrMsg_CPPrinterICC_NotDefined", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPPrinterICC_ProfileInfo {
            get {
                return ResourceManager.GetString("ErrMsg_CPPrinterICC_ProfileInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ErrMsg_CPStd_ getters from here on are individual keys. The shared prefix creates no
        /// link between their texts, and each can be localized or changed alone.
        /// </summary>
        public static string ErrMsg_CPStd_ChechsumMismatch {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_ChechsumMismatch", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_FileNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_FileNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ForStrip variant of the key above is a separate entry. Reading it never falls back
        /// to ErrMsg_CPStd_FileNotFound, even though the names overlap.
        /// </summary>
        public static string ErrMsg_CPStd_FileNotFoundForStrip {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_FileNotFoundForStrip", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_NoStandard {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_NoStandard", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_NotDefined {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_NotDefined", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_NotDefinedForStrip {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_NotDefinedForStrip", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_ProfileInfo {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_ProfileInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_CPStd_ProofType and ErrMsg_CPStd_ProofTypeStd below overlap in their first part.
        /// The longer key is looked up in full and never matched by its prefix.
        /// </summary>
        public static string ErrMsg_CPStd_ProofType {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_ProofType", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CPStd_ProofTypeStd {
            get {
                return ResourceManager.GetString("ErrMsg_CPStd_ProofTypeStd", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CustomCalibration {
            get {
                return ResourceManager.GetString("ErrMsg_CustomCalibration", _resourceCulture);
            }
        }
        
        public static string ErrMsg_CutChannel_ProcessChannelAsCut {
            get {
                return ResourceManager.GetString("ErrMsg_CutChannel_ProcessChannelAsCut", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from Err_DirectoryNotExist earlier in the class. The two prefixes produce two
        /// keys, and this property always reads the ErrMsg_ one.
        /// </summary>
        public static string ErrMsg_DirectoryNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_DirectoryNotExist", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Dotproof_Needs_ProcessColor {
            get {
                return ResourceManager.GetString("ErrMsg_Dotproof_Needs_ProcessColor", _resourceCulture);
            }
        }
        
        public static string ErrMsg_DotProofNotSupportedFromStandardPrinter {
            get {
                return ResourceManager.GetString("ErrMsg_DotProofNotSupportedFromStandardPrinter", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The DP_ keys here are looked up like all others. Their shared prefix is just part of
        /// each literal and has no effect on how the entry is resolved.
        /// </summary>
        public static string ErrMsg_DP_ContoneCaliJobStrips_NotAllowed {
            get {
                return ResourceManager.GetString("ErrMsg_DP_ContoneCaliJobStrips_NotAllowed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_DP_ProofJobStrip_NotAllowed {
            get {
                return ResourceManager.GetString("ErrMsg_DP_ProofJobStrip_NotAllowed", _resourceCulture);
            }
        }
        
        public static string ErrMsg_EmptyBackupDirectory {
            get {
                return ResourceManager.GetString("ErrMsg_EmptyBackupDirectory", _resourceCulture);
            }
        }
        
        public static string ErrMsg_FileNotExist {
            get {
                return ResourceManager.GetString("ErrMsg_FileNotExist", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_FrameHeightOverlap, ErrMsg_FrameToLarge and ErrMsg_FrameWidthOverlap are three
        /// independent entries. A caller reporting more than one condition must read each property.
        /// </summary>
        public static string ErrMsg_FrameHeightOverlap {
            get {
                return ResourceManager.GetString("ErrMsg_FrameHeightOverlap", _resourceCulture);
            }
        }
        
        public static string ErrMsg_FrameToLarge {
            get {
                return ResourceManager.GetString("ErrMsg_FrameToLarge", _resourceCulture);
            }
        }
        
        public static string ErrMsg_FrameWidthOverlap {
            get {
                return ResourceManager.GetString("ErrMsg_FrameWidthOverlap", _resourceCulture);
            }
        }
        
        public static string ErrMsg_GradationFileInvalid {
            get {
                return ResourceManager.GetString("ErrMsg_GradationFileInvalid", _resourceCulture);
            }
        }
        
        public static string ErrMsg_GrayStandard {
            get {
                return ResourceManager.GetString("ErrMsg_GrayStandard", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns plain entry text for the current culture, with nothing from any exception added.
        /// Combining it with exception details is the caller's task.
        /// </summary>
        public static string ErrMsg_HandledException {
            get {
                return ResourceManager.GetString("ErrMsg_HandledException", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_Help_CMYK through ErrMsg_Help_RGB are five lookups that differ only in their last
        /// part. Adding another variant means adding both a property here and a matching resource
        /// entry.
        /// </summary>
        public static string ErrMsg_Help_CMYK {
            get {
                return ResourceManager.GetString("ErrMsg_Help_CMYK", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Help_Gray {
            get {
                return ResourceManager.GetString("ErrMsg_Help_Gray", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Help_LAB {
            get {
                return ResourceManager.GetString("ErrMsg_Help_LAB", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Help_Multi {
            get {
                return ResourceManager.GetString("ErrMsg_Help_Multi", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Help_RGB {
            get {
                return ResourceManager.GetString("ErrMsg_Help_RGB", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The whole long key is passed to GetString. The resource entry name must be this entire
        /// string, not a shortened form, or the property no longer finds its text.
        /// </summary>
        public static string ErrMsg_HotfolderDialog_BackupPathCannotBeTheSameAsHfPathOrSubfolderOfIt {
            get {
                return ResourceManager.GetString("ErrMsg_HotfolderDialog_BackupPathCannotBeTheSameAsHfPathOrSubfolderOfIt", _resourceCulture);
            }
        }
        
        public static string ErrMsg_IdenticalGrad {
            get {
                return ResourceManager.GetString("ErrMsg_IdenticalGrad", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_AllChannelsDisabled {
            get {
                return ResourceManager.GetString("ErrMsg_Image_AllChannelsDisabled", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ErrMsg_Image_Channels_ getters share a prefix but read four distinct entries.
        /// Changing the wording of one message does not touch the others.
        /// </summary>
        public static string ErrMsg_Image_Channels_AmbigiousPrintOrderForSpotColorChannels {
            get {
                return ResourceManager.GetString("ErrMsg_Image_Channels_AmbigiousPrintOrderForSpotColorChannels", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_Channels_DifferentPrintOrderForNonSpotColours {
            get {
                return ResourceManager.GetString("ErrMsg_Image_Channels_DifferentPrintOrderForNonSpotColours", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Even very long keys are plain literals. Each character of this one, including those in
        /// the middle, has to match the entry name for the lookup to find it.
        /// </summary>
        public static string ErrMsg_Image_Channels_HighestPrintOrderForNonSpotBiggerThenLowestPrintOrderForSpot {
            get {
                return ResourceManager.GetString("ErrMsg_Image_Channels_HighestPrintOrderForNonSpotBiggerThenLowestPrintOrderForSpot", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_Channels_InconsistentPrintOrder {
            get {
                return ResourceManager.GetString("ErrMsg_Image_Channels_InconsistentPrintOrder", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_DisabledRGBChannel {
            get {
                return ResourceManager.GetString("ErrMsg_Image_DisabledRGBChannel", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_IccWithFASpot {
            get {
                return ResourceManager.GetString("ErrMsg_Image_IccWithFASpot", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_NoBackgroundChannelColorDefinition {
            get {
                return ResourceManager.GetString("ErrMsg_Image_NoBackgroundChannelColorDefinition", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Image_SpotColorNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Image_SpotColorNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_ImageLabel_ and ErrMsg_JobLabel_ further down each have a CustomerLogoNotFound
        /// and an InvalidFile key. These are four separate entries, not two shared between the
        /// label kinds.
        /// </summary>
        public static string ErrMsg_ImageLabel_CustomerLogoNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_ImageLabel_CustomerLogoNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ImageLabel_InvalidFile {
            get {
                return ResourceManager.GetString("ErrMsg_ImageLabel_InvalidFile", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The two ErrMsg_ImportPattern_ keys are read separately. Returning one text never implies
        /// anything about the other.
        /// </summary>
        public static string ErrMsg_ImportPattern_NameAlreadyExists {
            get {
                return ResourceManager.GetString("ErrMsg_ImportPattern_NameAlreadyExists", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ImportPattern_NotSucess {
            get {
                return ResourceManager.GetString("ErrMsg_ImportPattern_NotSucess", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ImpositionNetworkPrinterAndUACEnabled {
            get {
                return ResourceManager.GetString("ErrMsg_ImpositionNetworkPrinterAndUACEnabled", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ImpositionSpoolerDoesNotExistOnSystem {
            get {
                return ResourceManager.GetString("ErrMsg_ImpositionSpoolerDoesNotExistOnSystem", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Another key with a capitalised prefix. As with the other one, its exact casing and
        /// spelling are passed through unchanged, so the entry name must use the same letters.
        /// </summary>
        public static string ERRMSG_InitialPrinterCalieFileNotFound {
            get {
                return ResourceManager.GetString("ERRMSG_InitialPrinterCalieFileNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_InputProfileColorSpaceMismatch {
            get {
                return ResourceManager.GetString("ErrMsg_InputProfileColorSpaceMismatch", _resourceCulture);
            }
        }
        
        public static string ErrMsg_InvaldRes {
            get {
                return ResourceManager.GetString("ErrMsg_InvaldRes", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_invalidBackupPath begins its last part in lower case, unlike most keys here. That
        /// casing is part of the literal passed to the lookup.
        /// </summary>
        public static string ErrMsg_invalidBackupPath {
            get {
                return ResourceManager.GetString("ErrMsg_invalidBackupPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_InvalidCaliFile {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidCaliFile", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_InvalidCharcterForPostPrefix and the same name ending in 1 below are two keys.
        /// Each property always returns its own entry and never the other's.
        /// </summary>
        public static string ErrMsg_InvalidCharcterForPostPrefix {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidCharcterForPostPrefix", _resourceCulture);
            }
        }
        
        public static string ErrMsg_InvalidCharcterForPostPrefix1 {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidCharcterForPostPrefix1", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The HF and WF backup-path keys, together with the HF input-path key, are three separate
        /// lookups. A caller must read the property that matches the path being reported.
        /// </summary>
        public static string ErrMsg_invalidHFBackupPath {
            get {
                return ResourceManager.GetString("ErrMsg_invalidHFBackupPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_invalidHFInputPath {
            get {
                return ResourceManager.GetString("ErrMsg_invalidHFInputPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_InvalidQuality {
            get {
                return ResourceManager.GetString("ErrMsg_InvalidQuality", _resourceCulture);
            }
        }
        
        public static string ErrMsg_invalidWFBackupPath {
            get {
                return ResourceManager.GetString("ErrMsg_invalidWFBackupPath", _resourceCulture);
            }
        }
        
        public static string ErrMsg_JobLabel_CustomerLogoNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_JobLabel_CustomerLogoNotFound", _resourceCulture);
            }
        }
        
        public static string ErrMsg_JobLabel_InvalidFile {
            get {
                return ResourceManager.GetString("ErrMsg_JobLabel_InvalidFile", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read returns a fresh lookup result for the current culture. The class holds no
        /// per-job or per-printer state, so every caller gets the same text for the same culture.
        /// </summary>
        public static string ErrMsg_JobPrinterIDError {
            get {
                return ResourceManager.GetString("ErrMsg_JobPrinterIDError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_JobProofStrip_MXPhotoProofProfile {
            get {
                return ResourceManager.GetString("ErrMsg_JobProofStrip_MXPhotoProofProfile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_JobProofStrip_NotAllowedForJobsWithRGBImages {
            get {
                return ResourceManager.GetString("ErrMsg_JobProofStrip_NotAllowedForJobsWithRGBImages", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit in this key is literal. The key is matched as one string, with no parsing of
        /// the number inside it.
        /// </summary>
        public static string ErrMsg_JobStrip_1BitCreation {
            get {
                return ResourceManager.GetString("ErrMsg_JobStrip_1BitCreation", _resourceCulture);
            }
        }
        
        public static string ErrMsg_ManualJobJobProofStripNotAllowedForThisMultiColourICCProfile {
            get {
                return ResourceManager.GetString("ErrMsg_ManualJobJobProofStripNotAllowedForThisMultiColourICCProfile", _resourceCulture);
            }
        }
        
        public static string ErrMsg_Marker_CutFormat {
            get {
                return ResourceManager.GetString("ErrMsg_Marker_CutFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ErrMsg_McpCreate_ getters that follow are eight independent keys. The shared prefix
        /// groups them only by name, so a new variant needs both a property and an entry.
        /// </summary>
        public static string ErrMsg_McpCreate_AllColorsNotSupported {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_AllColorsNotSupported", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_ColorIsMissing {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_ColorIsMissing", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_FinishError {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_FinishError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_JobUpdateError {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_JobUpdateError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_NoServiceConnection {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_NoServiceConnection", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_ProcessingError {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_ProcessingError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_StartError {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_StartError", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpCreate_WrongParams {
            get {
                return ResourceManager.GetString("ErrMsg_McpCreate_WrongParams", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_McpProfileSupportsSpotStripOnly and ErrMsg_McpSupportsSpotStripOnly below differ
        /// by one word. They are distinct keys, and each needs its own entry to return text.
        /// </summary>
        public static string ErrMsg_McpProfileSupportsSpotStripOnly {
            get {
                return ResourceManager.GetString("ErrMsg_McpProfileSupportsSpotStripOnly", _resourceCulture);
            }
        }
        
        public static string ErrMsg_McpSupportsSpotStripOnly {
            get {
                return ResourceManager.GetString("ErrMsg_McpSupportsSpotStripOnly", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_name_exists and ErrMsg_no_name use lower case after the prefix. The literals keep
        /// that casing, and the matching entry names should keep it too.
        /// </summary>
        public static string ErrMsg_name_exists {
            get {
                return ResourceManager.GetString("ErrMsg_name_exists", _resourceCulture);
            }
        }
        
        public static string ErrMsg_no_name {
            get {
                return ResourceManager.GetString("ErrMsg_no_name", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ErrMsg_no_PPD and ErrMsg_no_spoolerName below mix cases within one key. The mixed casing
        /// is passed through as written.
        /// </summary>
        public static string ErrMsg_no_PPD {
            get {
                return ResourceManager.GetString("ErrMsg_no_PPD", _resourceCulture);
            }
        }
        
        public static string ErrMsg_no_spoolerName {
            get {
                return ResourceManager.GetString("ErrMsg_no_spoolerName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads the entry for the culture held in _resourceCulture at call time. If that field
        /// changes, the next read of this property follows the new culture.
        /// </summary>
        public static string ErrMsg_NoCaliDefined {
            get {
                return ResourceManager.GetString("ErrMsg_NoCaliDefined", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter in this class, it returns whatever the lookup yields for the current
        /// _resourceCulture. It adds no fallback text, formatting or caching of its own.
        /// </summary>
        public static string ErrMsg_NoChannelMappingRuleSet {
            get {
                return ResourceManager.GetString("ErrMsg_NoChannelMappingRuleSet", _resourceCulture);
            }
        }
    }
}
