namespace QUARORIO.Localized.Resources.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Strip.
        /// </summary>
        public static string Strip_Import_StripName {
            get {
                // GetString looks the key up in the resources for _resourceCulture. When that is
                // null, the current UI culture is used. A key missing from every culture returns
                // null rather than throwing, so callers that concatenate or format this text must
                // cope with null.
                return ResourceManager.GetString("Strip_Import_StripName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strip &quot;{0}&quot; with name &quot;{1}&quot; is imported successfully..
        /// </summary>
        public static string StripImport_CustomInternalMeasurementDeviceStripIsImported_Info {
            // The text has two placeholders. {0} is the strip and {1} is its name, so
            // string.Format needs at least two arguments in that order. With fewer, it throws
            // FormatException when the text is used.
            get {
                return ResourceManager.GetString("StripImport_CustomInternalMeasurementDeviceStripIsImported_Info", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart QUARORIO Color system in order the strip to be available.
        /// </summary>
        public static string StripImport_CustomInternalMeasurementDeviceStripIsImported_RestartInfo {
            // This is shown next to the imported-strip message. The text says the strip is only
            // available after the system restarts.
            get {
                return ResourceManager.GetString("StripImport_CustomInternalMeasurementDeviceStripIsImported_RestartInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name (ID).
        /// </summary>
        public static string StripNameAndId {
            get {
                return ResourceManager.GetString("StripNameAndId", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strips.
        /// </summary>
        public static string Strips {
            get {
                return ResourceManager.GetString("Strips", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a Control Strip.
        /// </summary>
        public static string StripsValidator {
            get {
                return ResourceManager.GetString("StripsValidator", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string StripType {
            get {
                return ResourceManager.GetString("StripType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suffix.
        /// </summary>
        public static string Suffix {
            get {
                return ResourceManager.GetString("Suffix", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to proceed?.
        /// </summary>
        public static string SureToProceed_PartOfMessagesUsedForFormatting {
            // The key marks this text as a fragment joined onto other messages. Translations must
            // read as a sentence that can be appended to them.
            get {
                return ResourceManager.GetString("SureToProceed_PartOfMessagesUsedForFormatting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media active on proofer {0} is now switched to {1}. The color measurements and reference data of media {1} are now driving the proofer..
        /// </summary>
        public static string SwitchToNewMediaCompleted_MessageBoxText {
            // {1} appears twice in the text, so one argument fills both places. For example,
            // Format(text, "P1", "Gloss") names Gloss as both the new active media and the source
            // of the measurements.
            get {
                return ResourceManager.GetString("SwitchToNewMediaCompleted_MessageBoxText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync active media.
        /// </summary>
        public static string SyncActiveMedia {
            get {
                return ResourceManager.GetString("SyncActiveMedia", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync active media now.
        /// </summary>
        public static string SyncActiveMediaNow {
            get {
                return ResourceManager.GetString("SyncActiveMediaNow", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Bindings have been updated successfully!.
        /// </summary>
        public static string SysBcpRst_Bindings_Bcp_success_msg {
            // The text starts with a space, as do most backup and restore messages here. The
            // leading space separates the text from whatever it is appended to, so translations
            // should keep it.
            get {
                return ResourceManager.GetString("SysBcpRst_Bindings_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to restore the following bindings:.
        /// </summary>
        public static string SysBcpRst_Bindings_Rst_failedToRst_msg {
            // This heading ends with a colon. The failed binding names are expected to follow it.
            get {
                return ResourceManager.GetString("SysBcpRst_Bindings_Rst_failedToRst_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update the following updated bindings:.
        /// </summary>
        public static string SysBcpRst_Bindings_Rst_failedToUpdate_msg {
            // This is separate from the restore-failure heading. Here the bindings were found but
            // their update failed.
            get {
                return ResourceManager.GetString("SysBcpRst_Bindings_Rst_failedToUpdate_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Bindings have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_Bindings_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Bindings_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This property has no summary text. Its key is read like the others, and it returns null
        /// if no resource with this key exists.
        /// </summary>
        public static string SysBcpRst_Bindings_Rst_zeroFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Bindings_Rst_zeroFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All cali-sets has been successfully updated!.
        /// </summary>
        public static string SysBcpRst_CaliSets_Bcp_success_message {
            // The key says Bcp, but the text speaks of an update. The Bcp/Rst part of the key, not
            // the wording, tells the two message sets apart.
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSets_Bcp_success_message", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  error updating the following cali-sets:.
        /// </summary>
        public static string SysBcpRst_CaliSets_Rst_error_update_msg {
            // The text starts in lower case after its leading space. It reads as a continuation of
            // a preceding message.
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSets_Rst_error_update_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  cali-sets have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_CaliSets_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSets_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. The key names the case where a restore finds no cali-sets, and the
        /// text comes only from the resource file.
        /// </summary>
        public static string SysBcpRst_CaliSets_Rst_zeroCaliSets_found_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSets_Rst_zeroCaliSets_found_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cali-set Bindings.
        /// </summary>
        public static string SysBcpRst_CaliSets_task_name {
            // This key's text is "Cali-set Bindings", while the CaliSetsBinding key below reads
            // "Cali-Set". The pairing goes by key, not by wording.
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSets_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cali-Set.
        /// </summary>
        public static string SysBcpRst_CaliSetsBinding_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_CaliSetsBinding_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Channel Mapping Bcp failed with the following creations:.
        /// </summary>
        public static string SysBcpRst_ChannelMappingRuleSets_Bcp_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ChannelMappingRuleSets_Bcp_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Channel Mapping have been created successfully!.
        /// </summary>
        public static string SysBcpRst_ChannelMappingRuleSets_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ChannelMappingRuleSets_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Channel Mapping rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_ChannelMappingRuleSets_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ChannelMappingRuleSets_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Channel Mappings have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_ChannelMappingRuleSets_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ChannelMappingRuleSets_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ChannelMapping.
        /// </summary>
        public static string SysBcpRst_ChannelMappingRuleSets_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_ChannelMappingRuleSets_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Color Conversions have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_ColorConvers_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ColorConvers_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  failed to restore the following color conversions:.
        /// </summary>
        public static string SysBcpRst_ColorConvers_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ColorConvers_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Color Conversions have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_ColorConvers_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ColorConvers_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. Its key belongs to the color conversion restore when none are
        /// found, and the text is resolved only at run time.
        /// </summary>
        public static string SysBcpRst_ColorConvers_Rst_zeroColorCons_found_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_ColorConvers_Rst_zeroColorCons_found_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Conversions.
        /// </summary>
        public static string SysBcpRst_ColorConvers_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_ColorConvers_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Creating Archive: .
        /// </summary>
        public static string SysBcpRst_CreatingArchive_task_name {
            // The text ends with a colon and a space. The archive name is expected to be appended
            // directly.
            get {
                return ResourceManager.GetString("SysBcpRst_CreatingArchive_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Diverses have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Diverse_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Diverse_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to restore the following Diverses:.
        /// </summary>
        public static string SysBcpRst_Diverse_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Diverse_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Diverses have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_Diverse_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Diverse_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diverses.
        /// </summary>
        public static string SysBcpRst_Diverse_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Diverse_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. The key keeps its spelling as it stands, and renaming it would also
        /// require renaming the resource entry, or the lookup returns null.
        /// </summary>
        public static string SysBcpRst_FileNotFoundWarrning_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FileNotFoundWarrning_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Filter templates have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to restore the following filter templates:.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_Rst_failedToRst_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_Rst_failedToRst_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update the following updated filter templates:.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_Rst_failedToUpdate_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_Rst_failedToUpdate_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Filter templates have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is the filter template counterpart of the other "zero found"
        /// keys.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_Rst_zeroFilterTmpltsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_Rst_zeroFilterTmpltsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter templates.
        /// </summary>
        public static string SysBcpRst_FilterTemplates_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_FilterTemplates_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Error restoring folders.
        /// </summary>
        public static string SysBcpRst_Folders_Rst_error {
            // This text starts with a bullet. Bulleted texts like this one appear to be lines
            // listed under one of the "failed" headings.
            get {
                return ResourceManager.GetString("SysBcpRst_Folders_Rst_error", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        public static string SysBcpRst_Folders_Rst_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Folders_Rst_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All hotFolders have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Hotfolder_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolder_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  No PPD file found for:.
        /// </summary>
        public static string SysBcpRst_Hotfolder_noPPDfile_msg {
            // This ends with a colon, so the hotfolder name follows the text.
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolder_noPPDfile_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  HotFolders rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_Hotfolder_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolder_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HotFolders.
        /// </summary>
        public static string SysBcpRst_Hotfolder_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolder_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not restore Hotfolder:.
        /// </summary>
        public static string SysBcpRst_Hotfolder_unableToRestore_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolder_unableToRestore_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Error restoring.
        /// </summary>
        public static string SysBcpRst_Hotfolders_error_restoring_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolders_error_restoring_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All hotFolders have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_Hotfolders_hf_restored_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolders_hf_restored_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Found unknown HF name for xml item:.
        /// </summary>
        public static string SysBcpRst_Hotfolders_Rst_unknownHFname {
            // This ends with a colon, so the identifier of the xml item follows the text.
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolders_Rst_unknownHFname", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It covers the hotfolder restore finding none, and its text lives
        /// only in the resource file.
        /// </summary>
        public static string SysBcpRst_Hotfolders_Rst_zeroHffound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Hotfolders_Rst_zeroHffound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find or validate Color Conversion &apos;{0}&apos;.
        /// </summary>
        public static string SysBcpRst_Invalid_CaliSets_Bcp_warning_message {
            // The key names cali-sets, but the text names a Color Conversion in {0}. One argument
            // is required.
            get {
                return ResourceManager.GetString("SysBcpRst_Invalid_CaliSets_Bcp_warning_message", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Label Template rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_LabelTemplate_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_LabelTemplate_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Label Templates have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_LabelTemplate_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_LabelTemplate_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Label Templates have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_LabelTemplates_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_LabelTemplates_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label Templates.
        /// </summary>
        public static string SysBcpRst_LabelTemplates_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_LabelTemplates_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Cannot find printer:.
        /// </summary>
        public static string SysBcpRst_Media_Bcp_cannotFoundPrinter_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Bcp_cannotFoundPrinter_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All media have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Media_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to update printer of media:.
        /// </summary>
        public static string SysBcpRst_Media_Rst_failToUpdatePrn_msg {
            // The bullet-led texts from here to the pool messages each end with a colon. The media
            // name is appended after it.
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_failToUpdatePrn_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • failed to update media:.
        /// </summary>
        public static string SysBcpRst_Media_Rst_failToUpdateSize_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_failToUpdateSize_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to update media pool of media:.
        /// </summary>
        public static string SysBcpRst_Media_Rst_failToUpdtPrnPool_msg {
            // This key and the PoolObj key below carry the same English text. They are two lookups
            // and can diverge per culture.
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_failToUpdtPrnPool_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to update media pool of media:.
        /// </summary>
        public static string SysBcpRst_Media_Rst_failToUpdtPrnPoolObj_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_failToUpdtPrnPoolObj_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to update printer with media :.
        /// </summary>
        public static string SysBcpRst_Media_Rst_fialToUpdtPrnWithMedia_msg {
            // The key keeps its spelling as it stands. The lookup string must match the resource
            // entry exactly.
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_fialToUpdtPrnWithMedia_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All media have been restored sucdessfully!.
        /// </summary>
        public static string SysBcpRst_Media_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is the media restore's "none found" text.
        /// </summary>
        public static string SysBcpRst_Media_Rst_zeroMediaFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_Rst_zeroMediaFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media.
        /// </summary>
        public static string SysBcpRst_Media_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Media_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All previously selected Medias have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_MediaSizes_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to restore the following Medias:.
        /// </summary>
        public static string SysBcpRst_MediaSizes_Rst_failedToRst_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_Rst_failedToRst_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update the following updated Medias:.
        /// </summary>
        public static string SysBcpRst_MediaSizes_Rst_failedToUpdate_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_Rst_failedToUpdate_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Medias have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_MediaSizes_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No media found in importation file.
        /// </summary>
        public static string SysBcpRst_MediaSizes_Rst_zeroMSizezFound_msg {
            // Unlike its neighbours, this text has no leading space. It is likely shown on its own
            // rather than appended.
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_Rst_zeroMSizezFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media Sizes.
        /// </summary>
        public static string SysBcpRst_MediaSizes_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_MediaSizes_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Missing full gamut file.
        /// </summary>
        public static string SysBcpRst_MissingFullGamutFile {
            get {
                return ResourceManager.GetString("SysBcpRst_MissingFullGamutFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Nestings have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Nesting_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Nesting_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. The key names a deserialization error in the nesting restore.
        /// </summary>
        public static string SysBcpRst_Nesting_Rst_deserialization_error_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Nesting_Rst_deserialization_error_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find ny Nesting in imported file.
        /// </summary>
        public static string SysBcpRst_Nesting_Rst_noItemsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Nesting_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nesting.
        /// </summary>
        public static string SysBcpRst_Nesting_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Nesting_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. The key keeps its spelling as it stands, and the text is resolved
        /// only at run time.
        /// </summary>
        public static string SysBcpRst_NoRootWarrning_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_NoRootWarrning_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Required Solid Ink Set could not be found.
        /// </summary>
        public static string SysBcpRst_NotExistSpotColorSet {
            get {
                return ResourceManager.GetString("SysBcpRst_NotExistSpotColorSet", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All patterns have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Pattern_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Pattern_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find ny Patterns in imported file.
        /// </summary>
        public static string SysBcpRst_Pattern_Rst_noItemsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Pattern_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Pattern rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_Pattern_Rst_rstFailed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Pattern_Rst_rstFailed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Patterns.
        /// </summary>
        public static string SysBcpRst_Pattern_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Pattern_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All proofer have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Printer_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is the proofer restore text for when the import has no items.
        /// </summary>
        public static string SysBcpRst_Printer_Rst_noItems_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Rst_noItems_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to import printer &quot;{0}&quot;, because no license exists and available for proofer type &quot;{1}&quot;.
        /// </summary>
        public static string SysBcpRst_Printer_Rst_NoLicenseErr_msg {
            // {0} is the printer and {1} is the proofer type. Both arguments are needed, in that
            // order.
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Rst_NoLicenseErr_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to import printer &apos;{0}&apos;, because no license for QUARORIO Imposition Proofer exists..
        /// </summary>
        public static string SysBcpRst_Printer_Rst_NoLicenseForThisImpositionProoferPrinter_msg {
            // This takes only the printer name in {0}.
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Rst_NoLicenseForThisImpositionProoferPrinter_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to restore proofer :.
        /// </summary>
        public static string SysBcpRst_Printer_Rst_restoreError_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Rst_restoreError_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  You MUST restart QUARORIO Dispatcher from &apos;Windows Services Manager&apos; for changes to take place successfully!.
        /// </summary>
        public static string SysBcpRst_Printer_Rst_SpoolerWarning {
            // The text tells the user a service restart is needed before restored proofers take
            // effect.
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_Rst_SpoolerWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proofer.
        /// </summary>
        public static string SysBcpRst_Printer_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Printer_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to add to proofer &quot;{0}&quot; the following calibration set &quot;{1}&quot;.
        /// </summary>
        public static string SysBcpRst_Printers_Rst_AddCali_fail_msg {
            // The argument order here is proofer, then calibration set. The success text on the
            // next key reverses it, with set first and proofer second. Callers must pass the
            // arguments to match each key.
            get {
                return ResourceManager.GetString("SysBcpRst_Printers_Rst_AddCali_fail_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Successfully added calibration set &quot;{0}&quot; to proofer &quot;{1}&quot;.
        /// </summary>
        public static string SysBcpRst_Printers_Rst_caliAdd_succ_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Printers_Rst_caliAdd_succ_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to delete from proofer &quot;{0}&quot; calibration set &quot;{1}&quot;.
        /// </summary>
        public static string SysBcpRst_Printers_Rst_caliDel_fail_msg {
            // The order here is proofer, then calibration set, the same as the add-failure text.
            get {
                return ResourceManager.GetString("SysBcpRst_Printers_Rst_caliDel_fail_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Successfully added new proofer &quot;{0}&quot; to group &quot;{1}&quot;.
        /// </summary>
        public static string SysBcpRst_Printers_Rst_printerAdded_msg {
            // {0} is the new proofer and {1} is the group it was added to.
            get {
                return ResourceManager.GetString("SysBcpRst_Printers_Rst_printerAdded_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All remote proofing links have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_RemoteProofing_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteProofing_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  RemoteProof rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_RemoteProofing_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteProofing_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All remote proofing have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_RemoteProofing_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteProofing_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RemoteProofingProfiles.
        /// </summary>
        public static string SysBcpRst_RemoteProofing_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteProofing_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All remote sites have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_RemoteSites_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteSites_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find remote sit &quot;{0}&quot; for server &quot;{1}&quot; because mahine name is missing.
        /// </summary>
        public static string SysBcpRst_RemoteSites_Rst_machineNameWrong_msg {
            // {0} is the remote site and {1} is the server.
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteSites_Rst_machineNameWrong_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All remote sites have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_RemoteSites_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteSites_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  No remote sites to be restored.
        /// </summary>
        public static string SysBcpRst_RemoteSites_Rst_zeroRemoteSitesFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteSites_Rst_zeroRemoteSitesFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote sites.
        /// </summary>
        public static string SysBcpRst_RemoteSites_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_RemoteSites_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  • Failed to restore printer with media:.
        /// </summary>
        public static string SysBcpRst_RestorePrinterWithMediaFailed {
            get {
                return ResourceManager.GetString("SysBcpRst_RestorePrinterWithMediaFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Smart Hotfolder rule creation Bcp failed with the following erros:.
        /// </summary>
        public static string SysBcpRst_SmartHotfolderRuleSets_Bcp_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_SmartHotfolderRuleSets_Bcp_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Smart Hotfolder Rules have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_SmartHotfolderRuleSets_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_SmartHotfolderRuleSets_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Smart Hotfolder rule finction Rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_SmartHotfolderRuleSets_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_SmartHotfolderRuleSets_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Hotfolder Rule Sets.
        /// </summary>
        public static string SysBcpRst_SmartHotfolderRuleSets_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_SmartHotfolderRuleSets_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Smart Hotfolder Rules have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_SmartHotfolderuleSets_Rst_success_msg {
            // The key is spelled Hotfolderule with a single r. That exact string must be used for
            // the lookup.
            get {
                return ResourceManager.GetString("SysBcpRst_SmartHotfolderuleSets_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Solid Inks have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Spot_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Spot_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Solid Ink rest failed with the following errors.
        /// </summary>
        public static string SysBcpRst_Spot_Rst_failed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Spot_Rst_failed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find any solid inks in imported file.
        /// </summary>
        public static string SysBcpRst_Spot_Rst_noItemsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Spot_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Solid Inks have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_Spot_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Spot_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid Inks.
        /// </summary>
        public static string SysBcpRst_Spot_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Spot_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Calibration Set &apos;{0}&apos; could not be found and won&apos;t be restored!.
        /// </summary>
        public static string SysBcpRst_Standard_Rst_misssingCaliSet_msg {
            // {0} is the calibration set. The text says that set is skipped, not that the whole
            // restore fails.
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_Rst_misssingCaliSet_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Could not find any standard device in imported file!.
        /// </summary>
        public static string SysBcpRst_Standard_Rst_noItemsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update pool objects for:.
        /// </summary>
        public static string SysBcpRst_Standard_Rst_poolUpdateFailed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_Rst_poolUpdateFailed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to restore the following profiles:.
        /// </summary>
        public static string SysBcpRst_Standard_Rst_rstFailed_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_Rst_rstFailed_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All standard devices have been restored successfully!.
        /// </summary>
        public static string SysBcpRst_Standard_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Device Profiles.
        /// </summary>
        public static string SysBcpRst_Standard_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Standard_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All standard devices have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Stnadard_Bcp_success_msg {
            // The key keeps its spelling as it stands. The lookup must match the resource entry
            // character for character.
            get {
                return ResourceManager.GetString("SysBcpRst_Stnadard_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All Strips have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Strip_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Strip_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Strip found in importation file.
        /// </summary>
        public static string SysBcpRst_Strip_Rst_noItemsFound_msg {
            // This has no leading space, like the media sizes "none found" text.
            get {
                return ResourceManager.GetString("SysBcpRst_Strip_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update pool objects of strips:.
        /// </summary>
        public static string SysBcpRst_Strip_Rst_PoolUpdtFail_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Strip_Rst_PoolUpdtFail_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is the strip restore success text.
        /// </summary>
        public static string SysBcpRst_Strip_Rst_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Strip_Rst_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control Strips.
        /// </summary>
        public static string SysBcpRst_Strip_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Strip_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. Its key uses "succes", unlike the "success" used by the
        /// neighbouring keys.
        /// </summary>
        public static string SysBcpRst_Workflow_Rst_succes_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Workflow_Rst_succes_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  All workflows have been successfully updated!.
        /// </summary>
        public static string SysBcpRst_Workflows_Bcp_success_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_Bcp_success_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is the workflow restore text for an import with no items.
        /// </summary>
        public static string SysBcpRst_Workflows_Rst_noItemsFound_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_Rst_noItemsFound_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Failed to update the following workflows:.
        /// </summary>
        public static string SysBcpRst_Workflows_Rst_oneOrMoreFail_msg {
            // This heading lists workflows whose update failed. The restoreFail key below covers
            // errors in the restore itself.
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_Rst_oneOrMoreFail_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Workflow rst failed with the following errors:.
        /// </summary>
        public static string SysBcpRst_Workflows_Rst_restoreFail_msg {
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_Rst_restoreFail_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workflows.
        /// </summary>
        public static string SysBcpRst_Workflows_task_name {
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_task_name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following non-archived profiles were created and assigned to a workflow.
        /// </summary>
        public static string SysBcpRst_Workflows_WarningMessage_NonArchivedProfiles {
            // The text gives no colon or format slot. Any profile names would have to be added
            // separately.
            get {
                return ResourceManager.GetString("SysBcpRst_Workflows_WarningMessage_NonArchivedProfiles", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This has no summary. It is an entity-level variant of the file-not-found warning, with
        /// its own key.
        /// </summary>
        public static string SysBcpRstEntity_FileNotFoundWarrning_msg {
            get {
                return ResourceManager.GetString("SysBcpRstEntity_FileNotFoundWarrning_msg", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eskosmart Color / Spot sets.
        /// </summary>
        public static string System_EskoSmartColourSpotSets {
            get {
                return ResourceManager.GetString("System_EskoSmartColourSpotSets", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause.
        /// </summary>
        public static string System_ProofControlInline_Toolbar_Pause {
            get {
                return ResourceManager.GetString("System_ProofControlInline_Toolbar_Pause", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpause.
        /// </summary>
        public static string System_ProofControlInline_Toolbar_Unpause {
            get {
                return ResourceManager.GetString("System_ProofControlInline_Toolbar_Unpause", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System alert.
        /// </summary>
        public static string SystemAlertEmail {
            get {
                return ResourceManager.GetString("SystemAlertEmail", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration statistics.
        /// </summary>
        public static string SystemAlertEmail_CalibrationStatistics {
            get {
                return ResourceManager.GetString("SystemAlertEmail_CalibrationStatistics", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration statistics (last 24h): Criteria are met to inform the production process that no measurement target is available for the moment..
        /// </summary>
        public static string SystemAlertEmail_CalibrationStatisticsDescription {
            // The text says the statistics cover the last 24 hours. Any change to that window is
            // made in the resource text for each culture, not here.
            get {
                return ResourceManager.GetString("SystemAlertEmail_CalibrationStatisticsDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMTP configuration does not exist.
        /// </summary>
        public static string SystemAlertEmail_Configure_SMTP_Address_MessageBox {
            get {
                return ResourceManager.GetString("SystemAlertEmail_Configure_SMTP_Address_MessageBox", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The e-mail address has an incorrect format.
        /// </summary>
        public static string SystemAlertEmail_EmailNotValid {
            get {
                return ResourceManager.GetString("SystemAlertEmail_EmailNotValid", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job media does not match the printer media.
        /// </summary>
        public static string SystemAlertEmail_JobAndPrinterMediaMismatch {
            // This is the short alert title. Its longer explanation is under the matching
            // Description key.
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobAndPrinterMediaMismatch", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The media of a job assigned or waiting for an output device does not match the media of that device..
        /// </summary>
        public static string SystemAlertEmail_JobAndPrinterMediaMismatchDescription {
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobAndPrinterMediaMismatchDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job in status error.
        /// </summary>
        public static string SystemAlertEmail_JobInStatusError {
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobInStatusError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A job is in status error and it requires action..
        /// </summary>
        public static string SystemAlertEmail_JobInStatusErrorDescription {
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobInStatusErrorDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer being printed is not calibrated.
        /// </summary>
        public static string SystemAlertEmail_JobInStatusPrinterNotCalibrated {
            // This is the short alert title, paired with the Description key that follows.
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobInStatusPrinterNotCalibrated", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to While printing a job, the proofer was not calibrated..
        /// </summary>
        public static string SystemAlertEmail_JobInStatusPrinterNotCalibratedDescription {
            get {
                return ResourceManager.GetString("SystemAlertEmail_JobInStatusPrinterNotCalibratedDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer cartridge is empty.
        /// </summary>
        public static string SystemAlertEmail_PrinterInStatusInkCartridgeEmpty {
            get {
                return ResourceManager.GetString("SystemAlertEmail_PrinterInStatusInkCartridgeEmpty", _resourceCulture);
            }
        }
    }
}
