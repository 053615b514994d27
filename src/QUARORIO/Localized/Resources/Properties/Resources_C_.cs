/*
 * Exposes dialog texts as static, read-only string properties of the partial Resources class, one
 * property per resource key. Each getter passes a string literal equal to its own name, together
 * with _resourceCulture, to ResourceManager.GetString and returns that result unchanged, so no
 * text is held in the property and every read performs a new lookup. The culture applied is
 * whatever _resourceCulture holds at the moment of the read, so two reads separated by a change of
 * that field can yield text for different cultures. The properties share no state besides
 * ResourceManager and _resourceCulture and need no particular call order.
 */
namespace QUARORIO.Localized.Resources.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// The key is a string literal, so renaming the property through a refactoring tool leaves
        /// the looked-up key unchanged, while editing the literal alone silently changes which
        /// entry is read. For example, reading Dialogs_Image_Print_StdDefined asks for the entry
        /// named exactly "Dialogs_Image_Print_StdDefined" and nothing else.
        /// </summary>
        public static string Dialogs_Image_Print_StdDefined { get { return ResourceManager.GetString("Dialogs_Image_Print_StdDefined", _resourceCulture); } }

        public static string Dialogs_Image_Print_Tiling { get { return ResourceManager.GetString("Dialogs_Image_Print_Tiling", _resourceCulture); } }

        /// <summary>
        /// Lookups match the whole key exactly, not a prefix: reading Dialogs_Image_Printer
        /// requests only "Dialogs_Image_Printer" and never touches the Dialogs_Image_Print_*
        /// entries above, even though the names share their first characters.
        /// </summary>
        public static string Dialogs_Image_Printer { get { return ResourceManager.GetString("Dialogs_Image_Printer", _resourceCulture); } }

        /// <summary>
        /// The two Processing keys are independent entries, and each getter returns only its own
        /// text, so a caller that needs both must read both properties.
        /// </summary>
        public static string Dialogs_Image_Processing_PhotoProof { get { return ResourceManager.GetString("Dialogs_Image_Processing_PhotoProof", _resourceCulture); } }

        public static string Dialogs_Image_Processing_Sharp { get { return ResourceManager.GetString("Dialogs_Image_Processing_Sharp", _resourceCulture); } }

        /// <summary>
        /// Dialogs_Image_Separation_ICC and Dialogs_Image_Separation_ICC_Embedded are separate
        /// keys, and the getter for the shorter name never falls back to or merges with the longer
        /// one.
        /// </summary>
        public static string Dialogs_Image_Separation_ICC { get { return ResourceManager.GetString("Dialogs_Image_Separation_ICC", _resourceCulture); } }

        public static string Dialogs_Image_Separation_ICC_Embedded { get { return ResourceManager.GetString("Dialogs_Image_Separation_ICC_Embedded", _resourceCulture); } }

        public static string Dialogs_Image_Separation_Profile { get { return ResourceManager.GetString("Dialogs_Image_Separation_Profile", _resourceCulture); } }

        /// <summary>
        /// Because there is no setter, callers cannot replace this title. Changing the displayed
        /// text means changing the resource entry or _resourceCulture, not this property.
        /// </summary>
        public static string Dialogs_Image_Title { get { return ResourceManager.GetString("Dialogs_Image_Title", _resourceCulture); } }

        /// <summary>
        /// The Job messages are static, so any code can read them without an instance, and each
        /// read reflects the current value of _resourceCulture rather than the value in effect when
        /// the dialog opened.
        /// </summary>
        public static string Dialogs_Job_Info_ExportDoesntAllowModifications { get { return ResourceManager.GetString("Dialogs_Job_Info_ExportDoesntAllowModifications", _resourceCulture); } }

        /// <summary>
        /// The singular and plural forms are kept under two keys. The getter takes no count, so
        /// choosing between Dialogs_Job_Info_ReadOnlyJob and Dialogs_Job_Info_ReadOnlyJob_Plural is
        /// left entirely to the caller, for example reading the plural property when two jobs are
        /// affected.
        /// </summary>
        public static string Dialogs_Job_Info_ReadOnlyJob { get { return ResourceManager.GetString("Dialogs_Job_Info_ReadOnlyJob", _resourceCulture); } }

        public static string Dialogs_Job_Info_ReadOnlyJob_Plural { get { return ResourceManager.GetString("Dialogs_Job_Info_ReadOnlyJob_Plural", _resourceCulture); } }

        public static string Dialogs_Job_Info_TheCurrentJobStateDoesntAllowModifications { get { return ResourceManager.GetString("Dialogs_Job_Info_TheCurrentJobStateDoesntAllowModifications", _resourceCulture); } }

        public static string Dialogs_Job_Title { get { return ResourceManager.GetString("Dialogs_Job_Title", _resourceCulture); } }

        public static string Dialogs_OpenFile_Caption { get { return ResourceManager.GetString("Dialogs_OpenFile_Caption", _resourceCulture); } }

        /// <summary>
        /// This key begins with Dialogs_Paper_ while its neighbours use Dialogs_Papers_. Because
        /// lookup is exact, the literal must keep that spelling to reach its entry.
        /// </summary>
        public static string Dialogs_Paper_ResetDefaultsMBMessage { get { return ResourceManager.GetString("Dialogs_Paper_ResetDefaultsMBMessage", _resourceCulture); } }

        public static string Dialogs_PaperChangeDialog_Text { get { return ResourceManager.GetString("Dialogs_PaperChangeDialog_Text", _resourceCulture); } }

        public static string Dialogs_Papers_AddButtonDesc { get { return ResourceManager.GetString("Dialogs_Papers_AddButtonDesc", _resourceCulture); } }

        public static string Dialogs_Papers_AddSize { get { return ResourceManager.GetString("Dialogs_Papers_AddSize", _resourceCulture); } }

        public static string Dialogs_Papers_CheckAdvancedSettings { get { return ResourceManager.GetString("Dialogs_Papers_CheckAdvancedSettings", _resourceCulture); } }

        /// <summary>
        /// The getter returns the raw entry with no formatting applied, so any insertion of a size
        /// name or other value into this message happens in the calling code.
        /// </summary>
        public static string Dialogs_Papers_DelSizeMsg { get { return ResourceManager.GetString("Dialogs_Papers_DelSizeMsg", _resourceCulture); } }

        public static string Dialogs_Papers_Duplicate { get { return ResourceManager.GetString("Dialogs_Papers_Duplicate", _resourceCulture); } }

        public static string Dialogs_Papers_EditButtonDesc { get { return ResourceManager.GetString("Dialogs_Papers_EditButtonDesc", _resourceCulture); } }

        public static string Dialogs_Papers_EditSize { get { return ResourceManager.GetString("Dialogs_Papers_EditSize", _resourceCulture); } }

        public static string Dialogs_Papers_ForbiddenCharactersInName { get { return ResourceManager.GetString("Dialogs_Papers_ForbiddenCharactersInName", _resourceCulture); } }

        /// <summary>
        /// The four in-use messages that follow are separate keys with no shared lookup. Code that
        /// reports where a paper is in use selects one property per case; the getters do not decide
        /// between them.
        /// </summary>
        public static string Dialogs_Papers_InUse { get { return ResourceManager.GetString("Dialogs_Papers_InUse", _resourceCulture); } }

        public static string Dialogs_Papers_MediumInUseInJob { get { return ResourceManager.GetString("Dialogs_Papers_MediumInUseInJob", _resourceCulture); } }

        public static string Dialogs_Papers_MediumInUseInPrinter { get { return ResourceManager.GetString("Dialogs_Papers_MediumInUseInPrinter", _resourceCulture); } }

        public static string Dialogs_Papers_MediumInUseInWF { get { return ResourceManager.GetString("Dialogs_Papers_MediumInUseInWF", _resourceCulture); } }

        public static string Dialogs_Papers_NewPaper { get { return ResourceManager.GetString("Dialogs_Papers_NewPaper", _resourceCulture); } }

        public static string Dialogs_Papers_NoPaperName { get { return ResourceManager.GetString("Dialogs_Papers_NoPaperName", _resourceCulture); } }

        public static string Dialogs_Papers_NoPaperSizeName { get { return ResourceManager.GetString("Dialogs_Papers_NoPaperSizeName", _resourceCulture); } }

        public static string Dialogs_Papers_NoParentMediaWarning { get { return ResourceManager.GetString("Dialogs_Papers_NoParentMediaWarning", _resourceCulture); } }

        public static string Dialogs_Papers_NoRoomForMediaWarning { get { return ResourceManager.GetString("Dialogs_Papers_NoRoomForMediaWarning", _resourceCulture); } }

        public static string Dialogs_Papers_NoWidthHeight { get { return ResourceManager.GetString("Dialogs_Papers_NoWidthHeight", _resourceCulture); } }

        /// <summary>
        /// This is its own key, not a joining of Dialogs_Papers_NoWidthHeight and
        /// Dialogs_Papers_ForbiddenCharactersInName. Reading it performs one lookup of the combined
        /// name and does not read either shorter entry.
        /// </summary>
        public static string Dialogs_Papers_NoWidthHeight_ForbiddenCharactersInName { get { return ResourceManager.GetString("Dialogs_Papers_NoWidthHeight_ForbiddenCharactersInName", _resourceCulture); } }

        public static string Dialogs_Papers_PaperNameInUse { get { return ResourceManager.GetString("Dialogs_Papers_PaperNameInUse", _resourceCulture); } }

        public static string Dialogs_Papers_PaperProperties { get { return ResourceManager.GetString("Dialogs_Papers_PaperProperties", _resourceCulture); } }

        /// <summary>
        /// The add and remove button texts are looked up independently, so a culture change between
        /// the two reads can give buttons whose labels come from different cultures.
        /// </summary>
        public static string Dialogs_Papers_PaperProperties_ButtonAddText { get { return ResourceManager.GetString("Dialogs_Papers_PaperProperties_ButtonAddText", _resourceCulture); } }

        public static string Dialogs_Papers_PaperProperties_ButtonRemoveText { get { return ResourceManager.GetString("Dialogs_Papers_PaperProperties_ButtonRemoveText", _resourceCulture); } }

        public static string Dialogs_Papers_ReadOnly { get { return ResourceManager.GetString("Dialogs_Papers_ReadOnly", _resourceCulture); } }

        public static string Dialogs_Papers_RemoveButtonDesc { get { return ResourceManager.GetString("Dialogs_Papers_RemoveButtonDesc", _resourceCulture); } }

        public static string Dialogs_Papers_ResetDefaultsMBTitle { get { return ResourceManager.GetString("Dialogs_Papers_ResetDefaultsMBTitle", _resourceCulture); } }

        /// <summary>
        /// The roll and sheet type labels are two entries. Nothing here links either one to a paper
        /// type value; mapping a type to its label is done by whoever reads these properties.
        /// </summary>
        public static string Dialogs_Papers_RollType { get { return ResourceManager.GetString("Dialogs_Papers_RollType", _resourceCulture); } }

        public static string Dialogs_Papers_SelectPaperSizes { get { return ResourceManager.GetString("Dialogs_Papers_SelectPaperSizes", _resourceCulture); } }

        public static string Dialogs_Papers_SelectPrintersForPaper { get { return ResourceManager.GetString("Dialogs_Papers_SelectPrintersForPaper", _resourceCulture); } }

        public static string Dialogs_Papers_SheetType { get { return ResourceManager.GetString("Dialogs_Papers_SheetType", _resourceCulture); } }

        public static string Dialogs_Papers_SizeNameInUse { get { return ResourceManager.GetString("Dialogs_Papers_SizeNameInUse", _resourceCulture); } }

        public static string Dialogs_Papers_System { get { return ResourceManager.GetString("Dialogs_Papers_System", _resourceCulture); } }

        /// <summary>
        /// A failed lookup is not handled here: whatever GetString produces for this key, including
        /// any exception it throws, reaches the caller unchanged.
        /// </summary>
        public static string Dialogs_Papers_UpdateMediaFailureWarning { get { return ResourceManager.GetString("Dialogs_Papers_UpdateMediaFailureWarning", _resourceCulture); } }

        /// <summary>
        /// The spot color group begins here. Like every property in this class, each getter is an
        /// expression of one call with no caching, so reading the same property in a loop repeats
        /// the lookup on each pass.
        /// </summary>
        public static string Dialogs_SpotColor_EskoSpotDirectoryNotFoundCheckSystemSettings { get { return ResourceManager.GetString("Dialogs_SpotColor_EskoSpotDirectoryNotFoundCheckSystemSettings", _resourceCulture); } }

        public static string Dialogs_SpotColor_ForbiddenCharactersInName { get { return ResourceManager.GetString("Dialogs_SpotColor_ForbiddenCharactersInName", _resourceCulture); } }

        /// <summary>
        /// The literal includes the QUARORIO part of the name exactly as written, and changing it
        /// in either the property or the resource entry alone breaks the match.
        /// </summary>
        public static string Dialogs_SpotColor_QUARORIOSpotColor { get { return ResourceManager.GetString("Dialogs_SpotColor_QUARORIOSpotColor", _resourceCulture); } }

        public static string Dialogs_SpotColor_HasDuplicates { get { return ResourceManager.GetString("Dialogs_SpotColor_HasDuplicates", _resourceCulture); } }

        public static string Dialogs_SpotColor_SpotColorFilter { get { return ResourceManager.GetString("Dialogs_SpotColor_SpotColorFilter", _resourceCulture); } }

        public static string Dialogs_SpotColor_SpotSetIsNotUnique { get { return ResourceManager.GetString("Dialogs_SpotColor_SpotSetIsNotUnique", _resourceCulture); } }

        public static string Dialogs_SpotColor_WrongSettings { get { return ResourceManager.GetString("Dialogs_SpotColor_WrongSettings", _resourceCulture); } }

        /// <summary>
        /// The standard dialog texts start here. Every getter passes _resourceCulture explicitly
        /// instead of relying on any thread culture inside the getter, so a change to that field
        /// affects all of these properties on their next read.
        /// </summary>
        public static string Dialogs_Standard_ChangeStandard { get { return ResourceManager.GetString("Dialogs_Standard_ChangeStandard", _resourceCulture); } }

        public static string Dialogs_Standard_ContoneFilter { get { return ResourceManager.GetString("Dialogs_Standard_ContoneFilter", _resourceCulture); } }

        public static string Dialogs_Standard_DifferencesBetweenTheMeasurementsAreTooHigh_MessageBox { get { return ResourceManager.GetString("Dialogs_Standard_DifferencesBetweenTheMeasurementsAreTooHigh_MessageBox", _resourceCulture); } }

        public static string Dialogs_Standard_FA_Caption { get { return ResourceManager.GetString("Dialogs_Standard_FA_Caption", _resourceCulture); } }

        public static string Dialogs_Standard_FileOut_Caption { get { return ResourceManager.GetString("Dialogs_Standard_FileOut_Caption", _resourceCulture); } }

        public static string Dialogs_Standard_HasDuplicates { get { return ResourceManager.GetString("Dialogs_Standard_HasDuplicates", _resourceCulture); } }

        public static string Dialogs_Standard_ICCFilter { get { return ResourceManager.GetString("Dialogs_Standard_ICCFilter", _resourceCulture); } }

        /// <summary>
        /// The filter keys in this run are read one at a time. Combining several of them into a
        /// single string, if needed, is done outside these getters.
        /// </summary>
        public static string Dialogs_Standard_MX5Filter { get { return ResourceManager.GetString("Dialogs_Standard_MX5Filter", _resourceCulture); } }

        public static string Dialogs_Standard_MxdDotProofFilter { get { return ResourceManager.GetString("Dialogs_Standard_MxdDotProofFilter", _resourceCulture); } }

        public static string Dialogs_Standard_MxnContoneFilter { get { return ResourceManager.GetString("Dialogs_Standard_MxnContoneFilter", _resourceCulture); } }

        public static string Dialogs_Standard_Printer_Caption { get { return ResourceManager.GetString("Dialogs_Standard_Printer_Caption", _resourceCulture); } }

        public static string Dialogs_Standard_Printers_RemoveTabWarning { get { return ResourceManager.GetString("Dialogs_Standard_Printers_RemoveTabWarning", _resourceCulture); } }

        /// <summary>
        /// Dialogs_Standard_ProofControlStandardDuplicatedConfigurations and the
        /// Dialogs_Standard_ValidationMessage_ variant further down are different keys. Reading one
        /// never returns the other's text, so callers must pick the property for their own message.
        /// </summary>
        public static string Dialogs_Standard_ProofControlStandardDuplicatedConfigurations { get { return ResourceManager.GetString("Dialogs_Standard_ProofControlStandardDuplicatedConfigurations", _resourceCulture); } }

        public static string Dialogs_Standard_ProofControlStandardFileNotValid { get { return ResourceManager.GetString("Dialogs_Standard_ProofControlStandardFileNotValid", _resourceCulture); } }

        public static string Dialogs_Standard_ProofControlStandardFilePathIsEmpty { get { return ResourceManager.GetString("Dialogs_Standard_ProofControlStandardFilePathIsEmpty", _resourceCulture); } }

        public static string Dialogs_Standard_ProofControlStandardsNotSet { get { return ResourceManager.GetString("Dialogs_Standard_ProofControlStandardsNotSet", _resourceCulture); } }

        public static string Dialogs_Standard_SelectedXmlFileIsNotProofControlStandardXml_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Standard_SelectedXmlFileIsNotProofControlStandardXml_ErrorMessage", _resourceCulture); } }

        public static string Dialogs_Standard_Title { get { return ResourceManager.GetString("Dialogs_Standard_Title", _resourceCulture); } }

        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurations { get { return ResourceManager.GetString("Dialogs_Standard_ValidationMessage_ProofControlStandardDuplicatedConfigurations", _resourceCulture); } }

        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExist { get { return ResourceManager.GetString("Dialogs_Standard_ValidationMessage_ProofControlStandardFilePathNotExist", _resourceCulture); } }

        public static string Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefined { get { return ResourceManager.GetString("Dialogs_Standard_ValidationMessage_ProofControlStandardHasNoBackingDefined", _resourceCulture); } }

        public static string Dialogs_Standard_WrongSettings { get { return ResourceManager.GetString("Dialogs_Standard_WrongSettings", _resourceCulture); } }

        /// <summary>
        /// The strip dialog texts start here. The error message, caption and tip names are only
        /// keys; the getter attaches no meaning to those suffixes and treats every entry as a plain
        /// string.
        /// </summary>
        public static string Dialogs_Strip_CMYKChannelTifsMissing_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Strip_CMYKChannelTifsMissing_ErrorMessage", _resourceCulture); } }

        public static string Dialogs_Strip_GeneralPage_Caption { get { return ResourceManager.GetString("Dialogs_Strip_GeneralPage_Caption", _resourceCulture); } }

        public static string Dialogs_Strip_Import_Caption { get { return ResourceManager.GetString("Dialogs_Strip_Import_Caption", _resourceCulture); } }

        /// <summary>
        /// The three import errors for the definition file are separate entries, one per case, so
        /// code that checks the file reads the property matching the failure it found.
        /// </summary>
        public static string Dialogs_Strip_Import_DefinitionFileNotExist_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Strip_Import_DefinitionFileNotExist_ErrorMessage", _resourceCulture); } }

        public static string Dialogs_Strip_Import_DefinitionFileNotValid_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Strip_Import_DefinitionFileNotValid_ErrorMessage", _resourceCulture); } }

        public static string Dialogs_Strip_Import_NoDefinitionFile_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Strip_Import_NoDefinitionFile_ErrorMessage", _resourceCulture); } }

        public static string Dialogs_Strip_Import_NoImportTip { get { return ResourceManager.GetString("Dialogs_Strip_Import_NoImportTip", _resourceCulture); } }

        public static string Dialogs_Strip_Import_NoNameTip { get { return ResourceManager.GetString("Dialogs_Strip_Import_NoNameTip", _resourceCulture); } }

        public static string Dialogs_Strip_Import_NoStrip { get { return ResourceManager.GetString("Dialogs_Strip_Import_NoStrip", _resourceCulture); } }

        public static string Dialogs_Strip_Import_NoStripTip { get { return ResourceManager.GetString("Dialogs_Strip_Import_NoStripTip", _resourceCulture); } }

        public static string Dialogs_Strip_Import_Question_Import { get { return ResourceManager.GetString("Dialogs_Strip_Import_Question_Import", _resourceCulture); } }

        public static string Dialogs_Strip_Import_SameNameTip { get { return ResourceManager.GetString("Dialogs_Strip_Import_SameNameTip", _resourceCulture); } }

        /// <summary>
        /// The three NoImportStripImage tips share a prefix but are looked up by their full names,
        /// so requesting the WrongOneBit text never yields the shorter
        /// Dialogs_Strip_NoImportStripImageTip entry.
        /// </summary>
        public static string Dialogs_Strip_NoImportStripImageTip { get { return ResourceManager.GetString("Dialogs_Strip_NoImportStripImageTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoImportStripImageWrongOneBitTip { get { return ResourceManager.GetString("Dialogs_Strip_NoImportStripImageWrongOneBitTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoImportStripImageWrongTypeTip { get { return ResourceManager.GetString("Dialogs_Strip_NoImportStripImageWrongTypeTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoImportTip { get { return ResourceManager.GetString("Dialogs_Strip_NoImportTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoMeasurementDeviceTip { get { return ResourceManager.GetString("Dialogs_Strip_NoMeasurementDeviceTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoStripNameTip { get { return ResourceManager.GetString("Dialogs_Strip_NoStripNameTip", _resourceCulture); } }

        public static string Dialogs_Strip_NoStripTypeTip { get { return ResourceManager.GetString("Dialogs_Strip_NoStripTypeTip", _resourceCulture); } }

        public static string Dialogs_Strip_SameNameTip { get { return ResourceManager.GetString("Dialogs_Strip_SameNameTip", _resourceCulture); } }

        public static string Dialogs_Strip_StripNameContainsForbiddenCharacters_ErrorMessage { get { return ResourceManager.GetString("Dialogs_Strip_StripNameContainsForbiddenCharacters_ErrorMessage", _resourceCulture); } }

        /// <summary>
        /// Strip settings errors begin here. Each property returns only the text; validating
        /// template files, patch distances or row counts is left to other code.
        /// </summary>
        public static string Dialogs_StripSettings_NoTemplateFileError { get { return ResourceManager.GetString("Dialogs_StripSettings_NoTemplateFileError", _resourceCulture); } }

        public static string Dialogs_StripSettings_PatchDistanceError { get { return ResourceManager.GetString("Dialogs_StripSettings_PatchDistanceError", _resourceCulture); } }

        public static string Dialogs_StripSettings_PatchRowCountNotFitError { get { return ResourceManager.GetString("Dialogs_StripSettings_PatchRowCountNotFitError", _resourceCulture); } }

        public static string Dialogs_StripSettings_PatchRowCountToHighError { get { return ResourceManager.GetString("Dialogs_StripSettings_PatchRowCountToHighError", _resourceCulture); } }

        public static string Dialogs_StripSettings_ProofCtrlDefInvalidError { get { return ResourceManager.GetString("Dialogs_StripSettings_ProofCtrlDefInvalidError", _resourceCulture); } }

        public static string Dialogs_StripSettings_StripImportFailed { get { return ResourceManager.GetString("Dialogs_StripSettings_StripImportFailed", _resourceCulture); } }

        public static string Dialogs_StripSettings_TemplateFileExistError { get { return ResourceManager.GetString("Dialogs_StripSettings_TemplateFileExistError", _resourceCulture); } }

        /// <summary>
        /// The workflow dialog texts start here and run to the end of the class. Their keys follow
        /// the same rule of exact literal matching.
        /// </summary>
        public static string Dialogs_Workflow_CleanUp_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_CleanUp_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_CleanUp_NoImageBackupTip { get { return ResourceManager.GetString("Dialogs_Workflow_CleanUp_NoImageBackupTip", _resourceCulture); } }

        public static string Dialogs_Workflow_CleanUp_NoNonImageBackupTip { get { return ResourceManager.GetString("Dialogs_Workflow_CleanUp_NoNonImageBackupTip", _resourceCulture); } }

        /// <summary>
        /// Each orientation and mode label is its own entry. Turning a chosen option into one of
        /// these strings is the caller's task, since these getters take no arguments.
        /// </summary>
        public static string Dialogs_Workflow_Collect_AsOrigOrient { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_AsOrigOrient", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_AutoOrient { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_AutoOrient", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_LandOrient { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_LandOrient", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_NoRotate { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_NoRotate", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_PortraitOrient { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_PortraitOrient", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_RollMode { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_RollMode", _resourceCulture); } }

        public static string Dialogs_Workflow_Collect_SheetMode { get { return ResourceManager.GetString("Dialogs_Workflow_Collect_SheetMode", _resourceCulture); } }

        /// <summary>
        /// This key uses ColorManage while the next entries use ColorManagement. Because lookup is
        /// exact, the two spellings name different entries and must stay as written.
        /// </summary>
        public static string Dialogs_Workflow_ColorManage_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManage_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_ColorManagement_ChannelMapping { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManagement_ChannelMapping", _resourceCulture); } }

        public static string Dialogs_Workflow_ColorManagement_ConversionCT { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManagement_ConversionCT", _resourceCulture); } }

        public static string Dialogs_Workflow_ColorManagement_ConversionLW { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManagement_ConversionLW", _resourceCulture); } }

        public static string Dialogs_Workflow_ColorManagement_ProofOutput { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManagement_ProofOutput", _resourceCulture); } }

        /// <summary>
        /// This key adds _ComboBox_More to the Dialogs_Workflow_ColorManagement_ProofOutput name.
        /// Reading either property asks only for its own full key.
        /// </summary>
        public static string Dialogs_Workflow_ColorManagement_ProofOutput_ComboBox_More { get { return ResourceManager.GetString("Dialogs_Workflow_ColorManagement_ProofOutput_ComboBox_More", _resourceCulture); } }

        public static string Dialogs_Workflow_ColorServer_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_ColorServer_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_DefinitionsGroupName { get { return ResourceManager.GetString("Dialogs_Workflow_DefinitionsGroupName", _resourceCulture); } }

        /// <summary>
        /// The file output labels from here to Dialogs_Workflow_FileOut_JpegVeryLow give one entry
        /// per format or quality level. No getter maps a numeric quality to a label; the caller
        /// chooses the property.
        /// </summary>
        public static string Dialogs_Workflow_FileOut_Auto { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_Auto", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsAscii { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsAscii", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsBin { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsBin", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsJpegHighQual { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsJpegHighQual", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsJpegLowQual { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsJpegLowQual", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsJpegMediumQual { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsJpegMediumQual", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_EpsJpegVeryHighQual { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_EpsJpegVeryHighQual", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_FormatAsOrig { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_FormatAsOrig", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_JpegHigh { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_JpegHigh", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_JpegLow { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_JpegLow", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_JpegMedium { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_JpegMedium", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_JpegVeryHigh { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_JpegVeryHigh", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_JpegVeryLow { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_JpegVeryLow", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_NoNameTip { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_NoNameTip", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_NoOutPathTip { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_NoOutPathTip", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_NoProcessTip { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_NoProcessTip", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_RemoveTabWarning { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_RemoveTabWarning", _resourceCulture); } }

        public static string Dialogs_Workflow_FileOut_SaveImage { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_SaveImage", _resourceCulture); } }

        /// <summary>
        /// Dialogs_Workflow_FileOut_TiffNone is read like the other file output labels. Its text
        /// comes only from the resource entry of the same name under the current _resourceCulture.
        /// </summary>
        public static string Dialogs_Workflow_FileOut_TiffNone { get { return ResourceManager.GetString("Dialogs_Workflow_FileOut_TiffNone", _resourceCulture); } }

        public static string Dialogs_Workflow_ImageProcessing_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_ImageProcessing_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_ImageProcessingItemName { get { return ResourceManager.GetString("Dialogs_Workflow_ImageProcessingItemName", _resourceCulture); } }

        public static string Dialogs_Workflow_InfoMsg_ActivateStandard { get { return ResourceManager.GetString("Dialogs_Workflow_InfoMsg_ActivateStandard", _resourceCulture); } }

        public static string Dialogs_Workflow_InkOptimizer_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_InkOptimizer_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_InputItemName { get { return ResourceManager.GetString("Dialogs_Workflow_InputItemName", _resourceCulture); } }

        /// <summary>
        /// The two filter grid column headers are read separately, so a grid that sets both headers
        /// performs two lookups.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_Advanced_FilterGrid_ColExcluded { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Advanced_FilterGrid_ColExcluded", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_Advanced_FilterGrid_ColName { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Advanced_FilterGrid_ColName", _resourceCulture); } }

        /// <summary>
        /// The three recursion labels are independent entries: Limited, No and Unlimited each need
        /// their own property read, and none of them is derived from another.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_Advanced_RecursionLimited { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Advanced_RecursionLimited", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_Advanced_RecursionNo { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Advanced_RecursionNo", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_Advanced_RecursionUnlimited { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Advanced_RecursionUnlimited", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_AdvancedTitle { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_AdvancedTitle", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_Caption { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_Caption", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_DotProofTitle { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_DotProofTitle", _resourceCulture); } }

        public static string Dialogs_Workflow_InputPage_EmptyPathTip { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_EmptyPathTip", _resourceCulture); } }

        /// <summary>
        /// Like each property above, this getter returns the lookup result without trimming,
        /// defaulting or checking for an empty value, so what callers display is exactly the stored
        /// entry.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_JTFTitle { get { return ResourceManager.GetString("Dialogs_Workflow_InputPage_JTFTitle", _resourceCulture); } }
    }
}
