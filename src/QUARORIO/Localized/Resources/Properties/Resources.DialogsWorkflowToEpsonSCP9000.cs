/*
 * Exposes a block of localized UI texts as static, read-only string properties, one property per
 * resource key, inside the partial Resources class. Each getter passes its own key, spelled the
 * same as the property name, together with the shared _resourceCulture value to
 * ResourceManager.GetString, so the text comes from the resource data rather than from code.
 * Nothing is cached here: every read repeats the lookup, so a change to _resourceCulture takes
 * effect on the next read. No property depends on another, so there is no call order to keep
 * beyond ResourceManager and _resourceCulture being usable when a getter runs.
 */
namespace QUARORIO.Localized.Resources.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources
    {
        
        /// <summary>
        /// Each read looks up the key "Dialogs_Workflow_InputPage_NoChannelDepthSelTip" afresh. The
        /// text comes from the resource data for that key, so changing the wording means editing
        /// the resource entry, not this getter.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_NoChannelDepthSelTip
        {
            get
            {
                // GetString matches the key and uses _resourceCulture. When that culture lacks the
                // entry, the lookup falls back through parent cultures to the neutral resources.
                // For example, a request for de-AT tries de-AT, then de, then the neutral set, and
                // returns the first match it finds.
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoChannelDepthSelTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The property is static and get-only, so callers read it without an instance, and nothing
        /// in this class can assign a different text to it at run time.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_NoColorSpaceSelTip
        {
            get
            {
                // If no resource set in the fallback chain holds this key, GetString returns null
                // instead of throwing. A caller that measures, formats or displays the text must
                // therefore allow for null.
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoColorSpaceSelTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter in this file, this one keeps no cached copy, so two reads in a row
        /// perform two lookups. A caller that needs the text many times can read it once into a
        /// local.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_NoFormatSelTip
        {
            get
            {
                // When _resourceCulture is null, GetString falls back to the calling thread's
                // CurrentUICulture. The same property can then return different text on threads
                // that have different UI cultures.
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoFormatSelTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal key and the property name are independent strings. Renaming the property
        /// leaves the literal untouched, and the lookup keeps working only while that literal still
        /// matches an entry in the resource data.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_NoNameTip
        {
            get
            {
                // Matching is by exact key. Unless IgnoreCase is set on the ResourceManager
                // instance, a key that differs only in letter case, such as
                // "dialogs_workflow_inputpage_nonametip", finds nothing and yields null.
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoNameTip", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_InputPage_NoOutFolderTip
        {
            get
            {
                // GetString throws MissingManifestResourceException, rather than returning null,
                // when no resource set at all can be located for the requested culture or any of
                // its fallbacks. A single absent key inside a set that was found yields null
                // instead.
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoOutFolderTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the key differs from the neighbouring getters. The culture argument and the call
        /// are the same, so every text in this block follows whatever culture is in effect at the
        /// moment of the read.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_NoPrinterSelTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_NoPrinterSelTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Despite the Title suffix, the getter applies no formatting or trimming. The caller
        /// receives the stored string exactly as the resource data holds it for the resolved
        /// culture.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_PostScriptTitle
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_PostScriptTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Any placeholders such as {0} in the stored text come back unexpanded. A string.Format
        /// step belongs to the caller, and it must pass enough arguments for the text in every
        /// culture, or Format throws FormatException.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_UsedNameTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_UsedNameTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A change to _resourceCulture made before this read is picked up at once, because the
        /// culture is passed on each call rather than captured when the class is first used.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_VirtPrinterTitle
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_VirtPrinterTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Dialogs_Workflow_InputPage_WarningCustom" is compared as one whole string. Its
        /// underscores and prefix give no structure to the lookup, so grouping by prefix exists
        /// only in the naming, not in how entries are found.
        /// </summary>
        public static string Dialogs_Workflow_InputPage_WarningCustom
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputPage_WarningCustom", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and Dialogs_Workflow_InputSameAsNonImageBackup below are separate entries. Each
        /// getter reads only its own, so updating one text leaves the other unchanged.
        /// </summary>
        public static string Dialogs_Workflow_InputSameAsImageBackup
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputSameAsImageBackup", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_InputSameAsNonImageBackup
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_InputSameAsNonImageBackup", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Label_ getters from here on each fetch one independent entry. Adding another label
        /// text needs both a new entry in the neutral resource data and a new getter whose literal
        /// matches that entry.
        /// </summary>
        public static string Dialogs_Workflow_Label_AutoPos
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_AutoPos", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_BottomPos
        {
            get
            {
                // A key present only in a culture-specific resource file returns null for any
                // culture whose fallback chain never reaches that file, including the neutral
                // culture itself.
                return ResourceManager.GetString("Dialogs_Workflow_Label_BottomPos", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_Caption
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_Caption", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_Left
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_Left", _resourceCulture);
            }
        }
        
        /// <summary>
        /// LongPos and ShortPos below are looked up separately. Nothing here relates one to the
        /// other, so any choice between the two texts is made by the caller.
        /// </summary>
        public static string Dialogs_Workflow_Label_LongPos
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_LongPos", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_NoStripTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_NoStripTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// OneLine and TwoLine are two distinct keys, and the text is not built from a count. Any
        /// further option would need its own resource entry and its own getter.
        /// </summary>
        public static string Dialogs_Workflow_Label_OneLine
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_OneLine", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The result depends only on the key and the resolved culture. No setting such as a
        /// selected printer or workflow affects which text comes back.
        /// </summary>
        public static string Dialogs_Workflow_Label_PaperTint
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_PaperTint", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_RightPos
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_RightPos", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_ShortPos
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_ShortPos", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Label_TwoLine
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Label_TwoLine", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_LabelsItemName
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_LabelsItemName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must agree with the resource entry character for character, spelling
        /// included. Changing the spelling in only one of the two places makes this property return
        /// null.
        /// </summary>
        public static string Dialogs_Workflow_NoImportStripImegeWrongPath
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_NoImportStripImegeWrongPath", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no InputPage segment, unlike the Tip getters above. It is still a separate
        /// lookup that shares no entry with Dialogs_Workflow_InputPage_NoOutFolderTip.
        /// </summary>
        public static string Dialogs_Workflow_NoOutTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_NoOutTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Caption getters for different dialog sections, such as this one, PreProz, Print and Rip
        /// further down, each read their own key and share no text.
        /// </summary>
        public static string Dialogs_Workflow_OptPlacement_Caption
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_OptPlacement_Caption", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_OutputItemName
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_OutputItemName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The five PDFBBox getters (Art, Bleed, Crop, Media, Trim) read five separate entries.
        /// Nothing here maps a box type to its key, so code choosing among them must pick the
        /// matching property itself.
        /// </summary>
        public static string Dialogs_Workflow_PostScript_PDFBBoxArt
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFBBoxArt", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFBBoxBleed
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFBBoxBleed", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFBBoxCrop
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFBBoxCrop", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFBBoxMedia
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFBBoxMedia", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFBBoxTrim
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFBBoxTrim", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three PDFImageCod getters (Flat, Orig, Uncod) and the four PDFPageCod getters that
        /// follow are independent lookups. An image variant and a page variant with the same suffix
        /// do not share an entry.
        /// </summary>
        public static string Dialogs_Workflow_PostScript_PDFImageCodFlat
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFImageCodFlat", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFImageCodOrig
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFImageCodOrig", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFImageCodUncod
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFImageCodUncod", _resourceCulture);
            }
        }
        
        /// <summary>
        /// DCT appears only among the page variants, so there is no image-side key for it. A caller
        /// iterating over both groups must not assume the two lists line up one to one.
        /// </summary>
        public static string Dialogs_Workflow_PostScript_PDFPageCodDCT
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFPageCodDCT", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFPageCodFlat
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFPageCodFlat", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFPageCodOrig
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFPageCodOrig", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PostScript_PDFPageCodUncod
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PostScript_PDFPageCodUncod", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PreProz_Caption
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PreProz_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Print getters read three unrelated entries. The Tip texts here are returned as plain
        /// strings and carry no information about which standard triggered them.
        /// </summary>
        public static string Dialogs_Workflow_Print_AddStandardWrongTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Print_AddStandardWrongTip", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Print_Caption
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Print_Caption", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Print_NoStandardTip
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Print_NoStandardTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// CenterAndCrop and CenterAndCropOnly are two separate keys. The Only variant is not
        /// derived by appending text to the first, so each wording is maintained in the resource
        /// data on its own.
        /// </summary>
        public static string Dialogs_Workflow_Process_CenterAndCrop
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_CenterAndCrop", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Process_CenterAndCropOnly
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_CenterAndCropOnly", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three Mirror getters (Horizontal, None, Vertical) return stored text only, with no
        /// value attached. Any mapping from a displayed text back to a mirror setting lives in the
        /// caller.
        /// </summary>
        public static string Dialogs_Workflow_Process_MirrorHorizontal
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_MirrorHorizontal", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Process_MirrorNone
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_MirrorNone", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Process_MirrorVertical
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_MirrorVertical", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Process_RotateOnly
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_RotateOnly", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ScaleToFit and ScaleToFitOnly follow the same pairing as the CenterAndCrop getters: two
        /// literals, two entries, and no shared text.
        /// </summary>
        public static string Dialogs_Workflow_Process_ScaleToFit
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_ScaleToFit", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Process_ScaleToFitOnly
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_ScaleToFitOnly", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Dialogs_Workflow_Process_Tilling" is matched exactly as written. A differently
        /// spelled search in the resource data will not find the entry this getter reads.
        /// </summary>
        public static string Dialogs_Workflow_Process_Tilling
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Process_Tilling", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_PropertiesGroupName
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_PropertiesGroupName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter only fetches a text and has no effect on any filter list. Reading it never
        /// changes state anywhere.
        /// </summary>
        public static string Dialogs_Workflow_RemoveIccFilters
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RemoveIccFilters", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The RendInt getters (Absolut, BlackPointCompensation, Colorimetric, Ignore, Perceptual)
        /// are five independent lookups, one entry each. Their order in this file has no effect on
        /// lookup.
        /// </summary>
        public static string Dialogs_Workflow_RendIntAbsolut
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RendIntAbsolut", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_RendIntBlackPointCompensation
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RendIntBlackPointCompensation", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_RendIntColorimetric
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RendIntColorimetric", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_RendIntIgnore
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RendIntIgnore", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_RendIntPerceptual
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RendIntPerceptual", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Rip_Caption
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Rip_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Rot getters (Rot0, Rot180, Rot270, Rot90, RotNone) each read one fixed key. The text
        /// is not computed from an angle, so supporting another angle needs its own entry and
        /// getter.
        /// </summary>
        public static string Dialogs_Workflow_Rot0
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Rot0", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Rot180
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Rot180", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Rot270
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Rot270", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Rot90
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Rot90", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_RotNone
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_RotNone", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ScreenSerchMode getters (Adaptive, FullSize, Standard) read separate entries.
        /// The key literals keep the spelling shown, and the resource entries must use the same
        /// spelling.
        /// </summary>
        public static string Dialogs_Workflow_ScreenSerchMode_Adaptive
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenSerchMode_Adaptive", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenSerchMode_FullSize
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenSerchMode_FullSize", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenSerchMode_Standard
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenSerchMode_Standard", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The five ScreenType getters (ColProperty, ColStandard, ColValue, Screen, Solid) fetch
        /// independent texts. The Col ones are looked up the same way as the others, with no column
        /// logic here.
        /// </summary>
        public static string Dialogs_Workflow_ScreenType_ColProperty
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenType_ColProperty", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenType_ColStandard
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenType_ColStandard", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenType_ColValue
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenType_ColValue", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenType_Screen
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenType_Screen", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_ScreenType_Solid
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_ScreenType_Solid", _resourceCulture);
            }
        }
        
        public static string Dialogs_Workflow_Title
        {
            get
            {
                return ResourceManager.GetString("Dialogs_Workflow_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This property name lacks the Dialogs_Workflow_ prefix. Lookup does not depend on any
        /// prefix, so it works the same way as the getters above.
        /// </summary>
        public static string DialogStandardOutputIntentIccMissing
        {
            get
            {
                return ResourceManager.GetString("DialogStandardOutputIntentIccMissing", _resourceCulture);
            }
        }
        
        public static string Differences
        {
            get
            {
                return ResourceManager.GetString("Differences", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The result is the stored text for DirectoryPath, not a path read from the file system.
        /// Nothing here touches directories.
        /// </summary>
        public static string DirectoryPath
        {
            get
            {
                return ResourceManager.GetString("DirectoryPath", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Each Display...InLabel getter reads one entry for the resolved culture. Reading the text
        /// does not turn any label option on or off.
        /// </summary>
        public static string DisplayCaliStateInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayCaliStateInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayCaptionInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayCaptionInLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        /// WebPortalConnectionModeDescription sits among the Display getters, but member position
        /// inside the class has no effect. Lookup depends only on the literal key passed to
        /// GetString.
        /// </summary>
        public static string WebPortalConnectionModeDescription
        {
            get
            {
                return ResourceManager.GetString("WebPortalConnectionModeDescription", _resourceCulture);
            }
        }
        
        public static string DisplayJobNameInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayJobNameInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayNestingManagement
        {
            get
            {
                return ResourceManager.GetString("DisplayNestingManagement", _resourceCulture);
            }
        }
        
        public static string DisplayPaperTypeInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayPaperTypeInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayProoferNameInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayProoferNameInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayStationNameInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayStationNameInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayTimeInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayTimeInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayUsedProfilesInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayUsedProfilesInLabel", _resourceCulture);
            }
        }
        
        public static string DisplayUserCommentInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayUserCommentInLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps the spelling "Verison", and the resource entry must match it exactly,
        /// or the property returns null.
        /// </summary>
        public static string DisplayWorkflowVerisonInLabel
        {
            get
            {
                return ResourceManager.GetString("DisplayWorkflowVerisonInLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Distance and Distance_Description are two separate entries. A caller that shows both a
        /// name and a description performs two lookups, and either one can be null independently.
        /// </summary>
        public static string Distance
        {
            get
            {
                return ResourceManager.GetString("Distance", _resourceCulture);
            }
        }
        
        public static string Distance_Description
        {
            get
            {
                return ResourceManager.GetString("Distance_Description", _resourceCulture);
            }
        }
        
        public static string DistanceBetweenFrames
        {
            get
            {
                return ResourceManager.GetString("DistanceBetweenFrames", _resourceCulture);
            }
        }
        
        /// <summary>
        /// DistanceX and DistanceY are separate keys. Nothing here ties them to axis values, so
        /// they are just two texts.
        /// </summary>
        public static string DistanceX
        {
            get
            {
                return ResourceManager.GetString("DistanceX", _resourceCulture);
            }
        }
        
        public static string DistanceY
        {
            get
            {
                return ResourceManager.GetString("DistanceY", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The four DlgTitle getters read separate entries for new and properties dialogs of
        /// hotfolders and workflows. No title is composed from parts at run time.
        /// </summary>
        public static string DlgTitle_HotfolderNew
        {
            get
            {
                return ResourceManager.GetString("DlgTitle_HotfolderNew", _resourceCulture);
            }
        }
        
        public static string DlgTitle_HotfolderProps
        {
            get
            {
                return ResourceManager.GetString("DlgTitle_HotfolderProps", _resourceCulture);
            }
        }
        
        public static string DlgTitle_WorkflowNew
        {
            get
            {
                return ResourceManager.GetString("DlgTitle_WorkflowNew", _resourceCulture);
            }
        }
        
        public static string DlgTitle_WorkflowProps
        {
            get
            {
                return ResourceManager.GetString("DlgTitle_WorkflowProps", _resourceCulture);
            }
        }
        
        public static string DoAutoCalibration
        {
            get
            {
                return ResourceManager.GetString("DoAutoCalibration", _resourceCulture);
            }
        }
        
        public static string DocumentsAndSettings
        {
            get
            {
                return ResourceManager.GetString("DocumentsAndSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This Description getter and the DisplayName getter after it use two literals. If only
        /// one of the two entries is reachable in a culture's fallback chain, one property returns
        /// text and the other returns null.
        /// </summary>
        public static string DongleSerialNumberProtectionDescription
        {
            get
            {
                return ResourceManager.GetString("DongleSerialNumberProtectionDescription", _resourceCulture);
            }
        }
        
        public static string DongleSerialNumberProtectionDisplayName
        {
            get
            {
                return ResourceManager.GetString("DongleSerialNumberProtectionDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the text is returned. Whether Photoshop files are ripped is decided elsewhere and
        /// is not read or changed by this getter.
        /// </summary>
        public static string DontRipPhotoshopFiles
        {
            get
            {
                return ResourceManager.GetString("DontRipPhotoshopFiles", _resourceCulture);
            }
        }
        
        /// <summary>
        /// DotProof and DotproofStripsWithoutScreens spell the same stem with different letter
        /// case. Each literal must match the case of its own entry unless the ResourceManager
        /// instance ignores case.
        /// </summary>
        public static string DotProof
        {
            get
            {
                return ResourceManager.GetString("DotProof", _resourceCulture);
            }
        }
        
        public static string DotproofStripsWithoutScreens
        {
            get
            {
                return ResourceManager.GetString("DotproofStripsWithoutScreens", _resourceCulture);
            }
        }
        
        public static string DotProofValidator
        {
            get
            {
                return ResourceManager.GetString("DotProofValidator", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Validator getters supply message text only and run no validation. They return the
        /// same string whatever screen set is present.
        /// </summary>
        public static string DotProofValidator_ScreenSetRequired
        {
            get
            {
                return ResourceManager.GetString("DotProofValidator_ScreenSetRequired", _resourceCulture);
            }
        }
        
        public static string DotsPerInch
        {
            get
            {
                return ResourceManager.GetString("DotsPerInch", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The FTP settings Description and DisplayName are again two independent lookups. This
        /// getter neither reads nor stores any FTP configuration.
        /// </summary>
        public static string DownloadFromFTPHotFolderJobImportFTPSettingsDescription
        {
            get
            {
                return ResourceManager.GetString("DownloadFromFTPHotFolderJobImportFTPSettingsDescription", _resourceCulture);
            }
        }
        
        public static string DownloadFromFTPHotFolderJobImportFTPSettingsDisplayName
        {
            get
            {
                return ResourceManager.GetString("DownloadFromFTPHotFolderJobImportFTPSettingsDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The DPStripDialog getters from here on each fetch one entry. Button, title and message
        /// texts share only a key prefix, which the lookup ignores.
        /// </summary>
        public static string DPStripDialog_BtnAddToSystem
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_BtnAddToSystem", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_ExportContoneStrip
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_ExportContoneStrip", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_ExportFilesDialogTitle
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_ExportFilesDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key spelling DPStripDialog_QUARORIO_Exteranl_Screening is part of the lookup and
        /// must be kept as it is.
        /// </summary>
        public static string DPStripDialog_QUARORIO_Exteranl_Screening
        {
            // This getter and DPStripDialog_QUARORIO_Internal_Screening below pass different
            // literals. The external and internal texts are therefore stored and translated
            // separately.
            get
            {
                return ResourceManager.GetString("DPStripDialog_QUARORIO_Exteranl_Screening", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_QUARORIO_Internal_Screening
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_QUARORIO_Internal_Screening", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_ImportFiles
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_ImportFiles", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_InfoCtrl_External
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_InfoCtrl_External", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_InfoCtrl_Internal
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_InfoCtrl_Internal", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_InputFilesDialogTitle
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_InputFilesDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// CreationFailed and CreationSuccess, like the ExportFail and ExportSuccess pair below,
        /// are four separate entries. Choosing which one to show based on an outcome is left
        /// entirely to the caller.
        /// </summary>
        public static string DPStripDialog_MB_CreationFailed
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_MB_CreationFailed", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_MB_CreationSuccess
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_MB_CreationSuccess", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_MB_ExportFail
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_MB_ExportFail", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_MB_ExportSuccess
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_MB_ExportSuccess", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_ScreeningSettings
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_ScreeningSettings", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_StripName
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_StripName", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_StripTemplate
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_StripTemplate", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned message is fixed text from the resources. It does not include or check the
        /// actual number of input files, so any count shown must be added by the caller.
        /// </summary>
        public static string DPStripDialog_Validator_IncorectNoOfImputFiles
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_Validator_IncorectNoOfImputFiles", _resourceCulture);
            }
        }
        
        public static string DPStripDialog_Validator_NoContoneStripForDevice
        {
            get
            {
                return ResourceManager.GetString("DPStripDialog_Validator_NoContoneStripForDevice", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Dryer and Dryer_Desc read separate entries, following the same name-and-description
        /// split as the DryerTemperature pair below.
        /// </summary>
        public static string Dryer
        {
            get
            {
                return ResourceManager.GetString("Dryer", _resourceCulture);
            }
        }
        
        public static string Dryer_Desc
        {
            get
            {
                return ResourceManager.GetString("Dryer_Desc", _resourceCulture);
            }
        }
        
        public static string DryerTemperature
        {
            get
            {
                return ResourceManager.GetString("DryerTemperature", _resourceCulture);
            }
        }
        
        public static string DryerTemperature_Desc
        {
            get
            {
                return ResourceManager.GetString("DryerTemperature_Desc", _resourceCulture);
            }
        }
        
        public static string Drying
        {
            get
            {
                return ResourceManager.GetString("Drying", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The six DryingTime getters each read their own key. None of them returns a duration
        /// value, only the stored text for the resolved culture.
        /// </summary>
        public static string DryingTime
        {
            get
            {
                return ResourceManager.GetString("DryingTime", _resourceCulture);
            }
        }
        
        public static string DryingTimeForInternalMeasureDevice
        {
            get
            {
                return ResourceManager.GetString("DryingTimeForInternalMeasureDevice", _resourceCulture);
            }
        }
        
        public static string DryingTimePerPage
        {
            get
            {
                return ResourceManager.GetString("DryingTimePerPage", _resourceCulture);
            }
        }
        
        public static string DryingTimePerScan
        {
            get
            {
                return ResourceManager.GetString("DryingTimePerScan", _resourceCulture);
            }
        }
        
        public static string DryingTimeWhenNotUsingFan
        {
            get
            {
                return ResourceManager.GetString("DryingTimeWhenNotUsingFan", _resourceCulture);
            }
        }
        
        public static string DryingTimeWhenUsingFan
        {
            get
            {
                return ResourceManager.GetString("DryingTimeWhenUsingFan", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The six Duplicate getters (CaliContainer, Hotfolder, Media, SpotColor, Standard,
        /// Workflow) return text only. Reading them duplicates nothing.
        /// </summary>
        public static string DuplicateCaliContainer
        {
            get
            {
                return ResourceManager.GetString("DuplicateCaliContainer", _resourceCulture);
            }
        }
        
        public static string DuplicateHotfolder
        {
            get
            {
                return ResourceManager.GetString("DuplicateHotfolder", _resourceCulture);
            }
        }
        
        public static string DuplicateMedia
        {
            get
            {
                return ResourceManager.GetString("DuplicateMedia", _resourceCulture);
            }
        }
        
        public static string DuplicateSpotColor
        {
            get
            {
                return ResourceManager.GetString("DuplicateSpotColor", _resourceCulture);
            }
        }
        
        public static string DuplicateStandard
        {
            get
            {
                return ResourceManager.GetString("DuplicateStandard", _resourceCulture);
            }
        }
        
        public static string DuplicateWorkflow
        {
            get
            {
                return ResourceManager.GetString("DuplicateWorkflow", _resourceCulture);
            }
        }
        
        public static string EditControlStrip
        {
            get
            {
                return ResourceManager.GetString("EditControlStrip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// EditIgnoreFileNameFilter and EditIncFileNameFilter are distinct entries. The getters do
        /// not inspect or edit any filter.
        /// </summary>
        public static string EditIgnoreFileNameFilter
        {
            get
            {
                return ResourceManager.GetString("EditIgnoreFileNameFilter", _resourceCulture);
            }
        }
        
        public static string EditIncFileNameFilter
        {
            get
            {
                return ResourceManager.GetString("EditIncFileNameFilter", _resourceCulture);
            }
        }
        
        public static string EditMedia
        {
            get
            {
                return ResourceManager.GetString("EditMedia", _resourceCulture);
            }
        }
        
        public static string EditNestingTemplate
        {
            get
            {
                return ResourceManager.GetString("EditNestingTemplate", _resourceCulture);
            }
        }
        
        public static string EditSepPatternFilter
        {
            get
            {
                return ResourceManager.GetString("EditSepPatternFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is looked up, not built from the numbers eight and sixteen. Changing it means
        /// changing the resource entry.
        /// </summary>
        public static string EightSixteenBit
        {
            get
            {
                return ResourceManager.GetString("EightSixteenBit", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The text comes from the resources, so it can differ by culture and is null when the
        /// entry is absent. Concatenating with + treats null as empty, but calling a method on the
        /// result throws NullReferenceException.
        /// </summary>
        public static string Ellipsis
        {
            get
            {
                return ResourceManager.GetString("Ellipsis", _resourceCulture);
            }
        }
        
        public static string EmailAddressReceiveEmailNotificationsFromRemoteSitesDescription
        {
            get
            {
                return ResourceManager.GetString("EmailAddressReceiveEmailNotificationsFromRemoteSitesDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The longest keys here are matched like any other, with no length limit applied by these
        /// getters.
        /// </summary>
        public static string EmailAddressReceiveEmailNotificationsFromRemoteSitesDisplayName
        {
            get
            {
                return ResourceManager.GetString("EmailAddressReceiveEmailNotificationsFromRemoteSitesDisplayName", _resourceCulture);
            }
        }
        
        public static string EmailNotificationSettings
        {
            get
            {
                return ResourceManager.GetString("EmailNotificationSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        /// EmbeddedIcc and the EmbeddedICC_ getters spell "ICC" with different letter case. Each
        /// literal must match its entry exactly unless case is ignored by the ResourceManager
        /// instance.
        /// </summary>
        public static string EmbeddedIcc
        {
            get
            {
                return ResourceManager.GetString("EmbeddedIcc", _resourceCulture);
            }
        }
        
        public static string EmbeddedICC_DefinedProfile
        {
            get
            {
                return ResourceManager.GetString("EmbeddedICC_DefinedProfile", _resourceCulture);
            }
        }
        
        public static string EmbeddedICC_Embedded
        {
            get
            {
                return ResourceManager.GetString("EmbeddedICC_Embedded", _resourceCulture);
            }
        }
        
        public static string EmbeddedICC_EmbeddedIfDefined
        {
            get
            {
                return ResourceManager.GetString("EmbeddedICC_EmbeddedIfDefined", _resourceCulture);
            }
        }
        
        public static string EmbeddedICCFilter
        {
            get
            {
                return ResourceManager.GetString("EmbeddedICCFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The placeholder text is returned as stored. An empty stored value comes back as an empty
        /// string, which differs from the null returned for a missing key.
        /// </summary>
        public static string EmptyJobPlaceHolder
        {
            get
            {
                return ResourceManager.GetString("EmptyJobPlaceHolder", _resourceCulture);
            }
        }
        
        public static string EnablesHighResPrinting
        {
            get
            {
                return ResourceManager.GetString("EnablesHighResPrinting", _resourceCulture);
            }
        }
        
        public static string EnablesPrinterToCutPaper
        {
            get
            {
                return ResourceManager.GetString("EnablesPrinterToCutPaper", _resourceCulture);
            }
        }
        
        public static string EnterAlternativePatternName
        {
            get
            {
                return ResourceManager.GetString("EnterAlternativePatternName", _resourceCulture);
            }
        }
        
        public static string EnterFilterPattern
        {
            get
            {
                return ResourceManager.GetString("EnterFilterPattern", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The EnterValid getters return prompt texts only. They perform no validation of file
        /// names, patterns or ICC files.
        /// </summary>
        public static string EnterValidFileNameFilter
        {
            get
            {
                return ResourceManager.GetString("EnterValidFileNameFilter", _resourceCulture);
            }
        }
        
        public static string EnterValidIccFile
        {
            get
            {
                return ResourceManager.GetString("EnterValidIccFile", _resourceCulture);
            }
        }
        
        public static string EnterValidPatternName
        {
            get
            {
                return ResourceManager.GetString("EnterValidPatternName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// EntityChange_LoginPage_Welcome_Message and EntityChange_Title are unrelated lookups
        /// despite the shared prefix.
        /// </summary>
        public static string EntityChange_LoginPage_Welcome_Message
        {
            get
            {
                return ResourceManager.GetString("EntityChange_LoginPage_Welcome_Message", _resourceCulture);
            }
        }
        
        public static string EntityChange_Title
        {
            get
            {
                return ResourceManager.GetString("EntityChange_Title", _resourceCulture);
            }
        }
        
        public static string EnvironmentBackupSchedulerBackupFailed
        {
            get
            {
                return ResourceManager.GetString("EnvironmentBackupSchedulerBackupFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The message text for a corrupt file is returned as is. This getter neither opens nor
        /// checks any file.
        /// </summary>
        public static string EnvRest_CorruptFile
        {
            get
            {
                return ResourceManager.GetString("EnvRest_CorruptFile", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Each Epson model name is its own entry. The getter for one model never falls back to
        /// another model's entry, only to the same key in parent cultures.
        /// </summary>
        public static string EpsonSCP10000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP10000", _resourceCulture);
            }
        }
        
        public static string EpsonSCP20000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP20000", _resourceCulture);
            }
        }
        
        public static string EpsonSCP5000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP5000", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Llk variants use keys distinct from their base model keys, so EpsonSCP5000 and
        /// EpsonSCP5000Llk can hold different texts.
        /// </summary>
        public static string EpsonSCP5000Llk
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP5000Llk", _resourceCulture);
            }
        }
        
        public static string EpsonSCP6000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP6000", _resourceCulture);
            }
        }
        
        public static string EpsonSCP7000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP7000", _resourceCulture);
            }
        }
        
        public static string EpsonSCP7000Llk
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP7000Llk", _resourceCulture);
            }
        }
        
        public static string EpsonSCP8000
        {
            get
            {
                return ResourceManager.GetString("EpsonSCP8000", _resourceCulture);
            }
        }
        
        public static string EpsonSCP9000
        {
            get
            {
                // As with each getter in this file, the return value is passed through unchanged,
                // so a null from a missing entry reaches the caller as null.
                return ResourceManager.GetString("EpsonSCP9000", _resourceCulture);
            }
        }
    }
}
