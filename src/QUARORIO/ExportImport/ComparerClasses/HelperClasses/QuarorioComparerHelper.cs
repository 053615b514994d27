/*
 * Compares two versions of configuration data, called A and B, and reports where they differ,
 * along with two small string utilities for paths and pattern expressions. Each comparer returns 0
 * when nothing differs and 1 when something does; the two calibration-set overloads return a
 * compare-result enum instead. Differences are appended to a caller-supplied list of key/value
 * pairs through AddDifference. The key is built from dataType plus localized section and field
 * names, and the value is usually the B-side value. Channel comparison nests: a channel collection
 * is compared channel by channel, and each channel in turn compares its color definition, that
 * definition's color values and its screen info. When the differences list is null, nothing can be
 * recorded, so many of the comparers stop at the first mismatch instead of scanning every field.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Caching.Interfaces;
using System;

namespace QUARORIO.ExportImport.ComparerClasses.HelperClasses
{
    /// <summary>
    /// Stateless set of static helpers. Every method works only on its arguments, so calls can be
    /// made in any order and from any comparer.
    /// </summary>
    public class QuarorioComparerHelper
    {
        /// <summary>
        /// Method used to compare collections of guid-s (no order)
        /// </summary>
        /// <param name="collectionA"></param>
        /// <param name="collectionB"></param>
        /// <returns>Returns equal if the two collections have same guids(no order).</returns>
        public static QuarorioComparerConstantsEnums.QuarorioCompareResult CheckRelatedCalibrationSets(List<Guid> collectionA, List<Guid> collectionB)
        {
			// Both lists are required. A null on either side throws instead of being treated as an
			// empty collection.
			if (collectionA == null || collectionB == null)
				throw new ArgumentNullException();

            // Starts as Equal and is only ever lowered to NotEqual, so an empty list against an
            // empty list stays Equal.
            QuarorioComparerConstantsEnums.QuarorioCompareResult result = QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;

            // The count check runs first so that the membership loop below only has to look from A
            // into B. With equal counts, every item of A being in B is taken as equality.
            if (collectionA.Count != collectionB.Count)
            {
                result = QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
            }
            else
            {
                // Only membership is checked, not multiplicity. For example, {x, x, y} against {x,
                // y, y} has equal counts, and every item of A is found in B, so the result is
                // Equal. Each Contains is a linear scan, so the loop costs up to Count squared
                // comparisons.
                foreach (Guid data in collectionA)
                {
                    if (!collectionB.Contains(data))
                    {
                        result = QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        // One missing guid settles the result, so the scan stops there.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method used to compare collections of guid-s and collect differences in a procedural manner
        /// </summary>
        /// <param name="collectionA"></param>
        /// <param name="collectionB"></param>
        /// <returns>Returns equal if the two collections have same guids(no order)</returns>
        public static QuarorioComparerConstantsEnums.QuarorioCompareResult CheckRelatedCalibrationSets(List<Guid> collectionA, List<Guid> collectionB, string localizedParentEntityType, List<KeyValuePair<string, string>> differences)
        {
			// Same comparison as the two-argument overload, but it also records why the lists
			// differ. The entity-type label is used inside the messages, so an empty label is
			// rejected along with null lists and a null differences list.
			if (collectionA == null || collectionB == null || String.IsNullOrEmpty(localizedParentEntityType) || differences == null)
				throw new ArgumentNullException();

            QuarorioComparerConstantsEnums.QuarorioCompareResult result = QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;

            // A count mismatch produces one entry whose value message carries the parent entity
            // label and B's count. For example, 3 guids in A and 2 in B records B's count "2". The
            // guids themselves are then not inspected.
            if (collectionA.Count != collectionB.Count)
            {
                result = QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_NumberOfCaliContainers,
                    String.Format(QuarorioExportImportResourceInternal.QuarorioComparers_NumberOfCaliContainers_ValueMessage,
                        localizedParentEntityType, collectionB.Count.ToString()));
            }
            else
            {
                // With equal counts, the first guid of A that is missing from B produces a single
                // entry. The key is the formatted related-container message, and the value is
                // empty. Later missing guids are not reported, because of the break.
                foreach (Guid data in collectionA)
                {
                    if (!collectionB.Contains(data))
                    {
                        result = QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        AddDifference(differences, String.Format(QuarorioExportImportResourceInternal.QuarorioComparers_RelatedCaliContainer, localizedParentEntityType), String.Empty);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method used to ass differences to the list of differences
        /// </summary>
        /// <param name="difference"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void AddDifference(List<KeyValuePair<string, string>> difference, string key, string value)
        {
            // A null list is silently ignored. This is what lets the comparers below pass a null
            // differences list when they only need the 0/1 answer.
            if ( difference != null )
            {
                difference.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        /// <summary>
        /// Method used to compare printer types that are advanced and allocated to the same pool
        /// </summary>
        /// <param name="cpSystem"></param>
        /// <param name="advancedPaperBase">Advanced paper supported by a printer type</param>
        /// <param name="guid"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int ComparePrinterTypes(ICPSystem cpSystem, Dictionary<Guid, IAdvancedPaper> advancedPaperBase, Guid guid, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Returns 1 when the printer types filtered by the paper guid don't match the keys of
            // advancedPaperBase, and 0 otherwise. A null advancedPaperBase counts as no
            // difference.
            int result = 0;

            if (advancedPaperBase == null)
            {
                return result;
            }
            
            // Asks the system's printer-type pool for the printer types associated with the paper
            // guid. The cast assumes cpSystem.SystemPools implements IPrinterPaperPools; otherwise
            // an InvalidCastException is thrown.
            QUARORIO.CPTypes.Types.GUIControlingElement[] printerTypes = ((IPrinterPaperPools)cpSystem.SystemPools).PrinterTypePool.GetPrinterTypesFilteredByPaper(guid);

            // Both sides must exist before their sizes can be compared. advancedPaperBase is
            // already known to be non-null here, so the else branch below handles a null
            // printerTypes array.
            if (printerTypes != null && advancedPaperBase != null)
            {
                // Different sizes are reported with one generic entry, without naming which
                // printer types are extra or missing.
                if (printerTypes.Length != advancedPaperBase.Count)
                {
                    result = 1;
                    
                    if (differences != null)
                    {
                        AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.PrinterTypes), QuarorioExportImportResourceInternal.PrinterTypesDifferentNumberOfItems);
                    }
                }
                else
                {
                    //checking if the list of printer types are the same
                    for (int i = 0; i < printerTypes.Length; i++)
                    {
                        // With equal sizes, each printer type's id is looked up as a key in
                        // advancedPaperBase. Each unmatched type is recorded by name, and the loop
                        // keeps going, so all unmatched types are listed even when no list is
                        // given.
                        if (!advancedPaperBase.ContainsKey(printerTypes[i].id))
                        {
                            if (differences != null)
                            {
                                AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.PrinterTypes), printerTypes[i].name);
                            }

                            result = 1;
                        }
                    }
                }
            }
            else if (printerTypes != null || advancedPaperBase != null)
            {
                // Reached when the pool returned no array while advancedPaperBase has entries.
                // This is reported as a count difference.
                result = 1;
                if (differences != null)
                {
                    AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.PrinterTypes), QuarorioExportImportResourceInternal.PrinterTypesDifferentNumberOfItems);
                }
            }

            return result;
        }

        /// <summary>
        /// Method used to compare collections of guid-s
        /// </summary>
        /// <param name="guidListA"></param>
        /// <param name="guidListB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int CompareGuidCollection(List<Guid> guidListA, List<Guid> guidListB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;

            if (guidListA == null && guidListB == null)
            {
                return result = 1;
            }

            // Exactly one side missing is reported as different, with no entry added to the list.
            if ((guidListA == null && guidListB != null) || (guidListA != null && guidListB == null))
            {
                return result = 1;
            }

            // A count mismatch adds one entry with a generic message and returns at once, without
            // checking individual guids.
            if (guidListA.Count != guidListB.Count)
            {
                AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.ComparerGuid), QuarorioExportImportResourceInternal.ComparerGuidNumberOfItems);
                return result = 1;
            }

            // The direction is B into A, so the entries name guids that exist in B but are absent
            // from A. As with the calibration-set check, duplicates are not counted separately.
            foreach (Guid guidData in guidListB)
            {
                if (!guidListA.Contains(guidData))
                {
                    result = 1;
                    // The guid's default string form, such as
                    // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx", becomes the entry value.
                    AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.ComparerGuid), guidData.ToString());

                    // Without a list, the first missing guid is enough to decide the result. With
                    // a list, the loop continues so that every missing guid is recorded.
                    if ( differences == null )
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method used to compare cleanup settings for collections allocated on cc, cwp and wpcs
        /// </summary>
        /// <param name="cleanupBackupParamsA"></param>
        /// <param name="cleanupBackupParamsB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int CompareCleanupSettings(QUARORIO.Caching.Interfaces.ICleanupBackupParams cleanupBackupParamsA, QUARORIO.Caching.Interfaces.ICleanupBackupParams cleanupBackupParamsB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares cleanup and backup settings field by field, in a fixed order. Each mismatch
            // adds an entry keyed "dataType: section: field" with B's value as the value.
            int result = 0;

            if (cleanupBackupParamsA == null && cleanupBackupParamsB == null)
            {
                return result;
            }

            if (cleanupBackupParamsA == null || cleanupBackupParamsB == null)
            {
                return result = 0;
            }

            // Each block follows the same pattern: record the difference, set the result to 1, and
            // return early only when there is no list to fill. With a list, all mismatching fields
            // are reported in this order.
            if (cleanupBackupParamsA.DeleteFile != cleanupBackupParamsB.DeleteFile)
            {
                // Non-string fields are recorded through ToString, so the entry value is B's value
                // in its default text form.
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDeleteFile), cleanupBackupParamsB.DeleteFile.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.DeleteFileTime != cleanupBackupParamsB.DeleteFileTime)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDeleteFileTime), cleanupBackupParamsB.DeleteFileTime.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.DeleteFileTimeUnit != cleanupBackupParamsB.DeleteFileTimeUnit)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDeleteFileTimeUnit), cleanupBackupParamsB.DeleteFileTimeUnit.ToString());

                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.DoBackup != cleanupBackupParamsB.DoBackup)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDoBackup), cleanupBackupParamsB.DoBackup.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            // Trailing backslashes are stripped before comparing, so "C:\backup\" and "C:\backup"
            // count as the same folder. The entry still records B's folder exactly as stored,
            // including any trailing backslash.
            if (cleanupBackupParamsA.DestinationFolder.TrimEnd('\\') != cleanupBackupParamsB.DestinationFolder.TrimEnd('\\'))
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDestinationFolder), cleanupBackupParamsB.DestinationFolder);
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            // Prefix and suffix are compared with ordinal string equality, so a difference in
            // letter case counts as a difference.
            if (cleanupBackupParamsA.BackupSuffix != cleanupBackupParamsB.BackupSuffix)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsBackupSuffix), cleanupBackupParamsB.BackupSuffix);
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.BackupPrefix != cleanupBackupParamsB.BackupPrefix)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsBackupPrefix), cleanupBackupParamsB.BackupPrefix);
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.Overwrite != cleanupBackupParamsB.Overwrite)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsOverwrite), cleanupBackupParamsB.Overwrite.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.DeleteFromBackupFolder != cleanupBackupParamsB.DeleteFromBackupFolder)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsDeleteFromBackupFolder), cleanupBackupParamsB.DeleteFromBackupFolder.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (cleanupBackupParamsA.BackupDeleteFileTime != cleanupBackupParamsB.BackupDeleteFileTime)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsBackupDeleteFileTime), cleanupBackupParamsB.BackupDeleteFileTime.ToString());
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            // This is the last field in the sequence, so returning here gives the same result as
            // falling through to the final return.
            if (cleanupBackupParamsA.BackupDeleteFileTimeUnit != cleanupBackupParamsB.BackupDeleteFileTimeUnit)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.CleanupBackupParams, QuarorioExportImportResourceInternal.CleanupBackupParamsBackupDeleteFileTimeUnit), cleanupBackupParamsB.BackupDeleteFileTimeUnit.ToString());

                result = 1;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Method used to compare instances of paper settings
        /// </summary>
        /// <param name="jobPaperSettingsA"></param>
        /// <param name="jobPaperSettingsB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int ComparePaperSettings(QUARORIO.Caching.Interfaces.IJobPaperSettings jobPaperSettingsA, QUARORIO.Caching.Interfaces.IJobPaperSettings jobPaperSettingsB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares job paper settings field by field: the borderless margins, normal margins,
            // fixed-length options, orientation and printer margins. Entries use the PaperSettings
            // section name in the key.
            int result = 0;

            if (jobPaperSettingsA == null && jobPaperSettingsB == null)
            {
                return result;
            }

            if (jobPaperSettingsA == null || jobPaperSettingsB == null)
            {
                // When only one side exists, an entry with the null-instance message is added, and
                // the method returns without comparing any field.
                AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.PaperSettings), QuarorioExportImportResourceInternal.NullInstanceMessage);
                return result = 0;
            }

            // Each margin is compared with !=, so any difference in value counts, with no
            // tolerance. The early return happens only when there is no list to fill.
            if (jobPaperSettingsA.BorderlessBottomMargin != jobPaperSettingsB.BorderlessBottomMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsBorderlessBottomMargin), jobPaperSettingsB.BorderlessBottomMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.BorderlessLeftMargin != jobPaperSettingsB.BorderlessLeftMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsBorderlessLeftMargin), jobPaperSettingsB.BorderlessLeftMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.BorderlessRightMargin != jobPaperSettingsB.BorderlessRightMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsBorderlessRightMargin), jobPaperSettingsB.BorderlessRightMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.BorderlessTopMargin != jobPaperSettingsB.BorderlessTopMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsBorderlessTopMargin), jobPaperSettingsB.BorderlessTopMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.BottomMargin != jobPaperSettingsB.BottomMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsBottomMargin), jobPaperSettingsB.BottomMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // FixedLength, FixedLengthSize and MaxFixedLength are checked independently. A change
            // in the flag alone, or in a size alone, each produces its own entry.
            if (jobPaperSettingsA.FixedLength != jobPaperSettingsB.FixedLength)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsFixedLength), jobPaperSettingsB.FixedLength.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.FixedLengthSize != jobPaperSettingsB.FixedLengthSize)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsFixedLengthSize), jobPaperSettingsB.FixedLengthSize.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.HorizontalBorderless != jobPaperSettingsB.HorizontalBorderless)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsHorizontalBorderless), jobPaperSettingsB.HorizontalBorderless.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.LeftMargin != jobPaperSettingsB.LeftMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsLeftMargin), jobPaperSettingsB.LeftMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.MaxFixedLength != jobPaperSettingsB.MaxFixedLength)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings,  QuarorioExportImportResourceInternal.PaperSettingsMaxFixedLength), jobPaperSettingsB.MaxFixedLength.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // PaperOrientation is recorded through ToString, which gives B's value in its default
            // text form.
            if (jobPaperSettingsA.PaperOrientation != jobPaperSettingsB.PaperOrientation)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsPaperOrientation), jobPaperSettingsB.PaperOrientation.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.PrinterBottomMargin != jobPaperSettingsB.PrinterBottomMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,  QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsPrinterBottomMargin), jobPaperSettingsB.PrinterBottomMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.PrinterLeftMargin != jobPaperSettingsB.PrinterLeftMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}" ,  dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsPrinterLeftMargin), jobPaperSettingsB.PrinterLeftMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.PrinterRightMargin != jobPaperSettingsB.PrinterRightMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings,  QuarorioExportImportResourceInternal.PaperSettingsPrinterRightMargin), jobPaperSettingsB.PrinterRightMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.PrinterTopMargin != jobPaperSettingsB.PrinterTopMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}",dataType,  QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsPrinterTopMargin), jobPaperSettingsB.PrinterTopMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.RightMargin != jobPaperSettingsB.RightMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsRightMargin), jobPaperSettingsB.RightMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (jobPaperSettingsA.TopMargin != jobPaperSettingsB.TopMargin)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsTopMargin), jobPaperSettingsB.TopMargin.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // VerticalBorderless is the last field, so the return here is equivalent to falling
            // through.
            if (jobPaperSettingsA.VerticalBorderless != jobPaperSettingsB.VerticalBorderless)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.PaperSettings, QuarorioExportImportResourceInternal.PaperSettingsVerticalBorderless), jobPaperSettingsB.VerticalBorderless.ToString());
                return result;
            }

            return result;
        }

        /// <summary>
        /// Method used to generically compare lists of strings
        /// </summary>
        /// <param name="listOfStringsA"></param>
        /// <param name="listOfStringsB"></param>
        /// <param name="dataType"></param>
        /// <param name="internalResourceTypeMessage"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int CompareListOfStrings(List<string> listOfStringsA, List<string> listOfStringsB, string dataType, string internalResourceTypeMessage, List<KeyValuePair<string, string>> differences)
        {
            // Compares two string lists as unordered collections. Both null counts as equal.
            int result = 0;

            if (listOfStringsA == null && listOfStringsB == null)
            {
                return result;
            }

            // Exactly one null list is a difference, recorded with the caller's resource message
            // in the key and the null-instance message as the value.
            if (listOfStringsA == null || listOfStringsB == null)
            {
                AddDifference(differences, string.Format("{0}: {1}", dataType, internalResourceTypeMessage), QuarorioExportImportResourceInternal.NullInstanceMessage);
                return result = 1;
            }

            // Unequal counts are reported once with a generic count message, and individual
            // strings are not examined.
            if (listOfStringsA.Count != listOfStringsB.Count)
            {
                AddDifference(differences, string.Format("{0}: {1}", dataType, internalResourceTypeMessage), QuarorioExportImportResourceInternal.ColorValDifferentNumberOfItems);
                return result = 1;
            }

            // Each string of B is looked up in A with ordinal, case-sensitive matching. For
            // example, A {"Cyan","Black"} and B {"cyan","Black"} records "cyan".
            foreach (String data in listOfStringsB)
            {
                if (!listOfStringsA.Contains(data))
                {
                    result = 1;
                    // Unlike the other entries, this key is just dataType, without the resource
                    // message. The value is the string from B that A lacks.
                    AddDifference(differences, dataType, data);
                    if (differences == null)
                    {
                        // Without a list, one missing string decides the result, so the scan
                        // stops.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Compare collections of IChannels
        /// </summary>
        /// <param name="channelCollectionA"></param>
        /// <param name="channelCollectionB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int CompareChannelCollection(IEnumerable<IChannel> channelCollectionA, IEnumerable<IChannel> channelCollectionB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares channel collections position by position, so the same channels in a
            // different order count as different. Each pair is handled by CompareChannel.
            int result = 0;

            if (channelCollectionA == null && channelCollectionB == null)
            {
                return result;
            }

            // Exactly one null collection returns 1 without adding an entry.
            if (channelCollectionA == null || channelCollectionB == null)
            {
                return result = 1;
            }

            // The indexed loop needs list access, so both sequences are read as List<IChannel>.
            List<IChannel> channelsA = channelCollectionA as List<IChannel>;
            List<IChannel> channelsB = channelCollectionB as List<IChannel>;

            // Only equal-length collections are compared element by element.
            if (channelsA.Count == channelsB.Count)
            {
                // The loop does not stop at the first differing channel. Every pair is visited, so
                // each channel can add its own entries even when no list is given.
                for (int channelIndex = 0; channelIndex < channelsA.Count; channelIndex++)
                {
                    if (CompareChannel(channelsA[channelIndex], channelsB[channelIndex], dataType, differences) == 1)
                    {
                        result = 1;
                    }
                }
            }
            else
            {
                // A length mismatch uses a literal English key built from dataType, and B's
                // channel count as the value. For example, 4 channels in A and 3 in B records "3".
                result = 1;
                AddDifference(differences, string.Format("{0} Different number of channels.", dataType), channelsB.Count.ToString());
                return result;
            }

            return result;
        }
        
        /// <summary>
        /// Compare IChannel instances
        /// </summary>
        /// <param name="channelA"></param>
        /// <param name="channelB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        private static int CompareChannel(IChannel channelA, IChannel channelB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares one channel pair: the ID first, then the name, the color definition, the
            // flags, the multi-ICC name and finally the screen info.
            int result = 0;

            if (channelA == null && channelB == null)
            {
                return result;
            }

            if (channelA == null || channelB == null)
            {
                return result = 0;
            }

            // A different ID means the two entries are different channels, so only the ID is
            // reported and no other field is compared.
            if (channelA.ID != channelB.ID)
            {
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,  QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelID), channelB.ID.ToString());
                return 1;
            }

            // This key is joined with commas, unlike the colon-joined keys used elsewhere.
            if (channelA.ChannelName != channelB.ChannelName)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}, {1}, {2}", dataType, QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelChannelName), channelB.ChannelName);
                if ( differences == null )
                {
                    return result;
                }
            }

            // The nested color-definition comparison adds its own entries. Only its 0/1 result is
            // used here to decide whether to continue.
            if (CompareColorDefinition(channelA.ColorDefinition, channelB.ColorDefinition, dataType, differences) == 1)
            {
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (channelA.Enabled != channelB.Enabled)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelEnabled), channelB.Enabled.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (channelA.Inverted != channelB.Inverted)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}" , dataType, QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelInverted), channelB.Inverted.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (channelA.IsMultiICC != channelB.IsMultiICC)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,  QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelIsMultiICC), channelB.IsMultiICC.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (channelA.MultiICCChannelName != channelB.MultiICCChannelName)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,  QuarorioExportImportResourceInternal.Channel, QuarorioExportImportResourceInternal.ChannelMultiICCChannelName), channelB.MultiICCChannelName);
                if ( differences == null )
                {
                    return result;
                }
            }

            // Screen info is the last check, so its result only sets the flag, and the method
            // falls through to return.
            if (CompareScreenInfoRegion(channelA.ScreenInfo, channelB.ScreenInfo, dataType, differences) == 1)
            {
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Compare IScreenInfo instances
        /// </summary>
        /// <param name="screenInfoA"></param>
        /// <param name="screenInfoB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        private static int CompareScreenInfoRegion(IScreenInfo screenInfoA, IScreenInfo screenInfoB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares the frequency unit, search mode, angle, frequency and screen type of two
            // screen-info entries. Entries use the ScreenInfo section name in the key.
            int result = 0;

            if (screenInfoA == null && screenInfoB == null)
            {
                return result;
            }

            if (screenInfoA == null || screenInfoB == null)
            {
                return result = 0;
            }

            // The same record-then-return-if-no-list pattern applies to each field. With a list,
            // every differing field is reported.
            if (screenInfoA.FreqUnit != screenInfoB.FreqUnit)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ScreenInfo, QuarorioExportImportResourceInternal.ScreenInfoFreqUnit), screenInfoB.FreqUnit.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (screenInfoA.ModeOfLastSearch != screenInfoB.ModeOfLastSearch)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}" ,dataType, QuarorioExportImportResourceInternal.ScreenInfo, QuarorioExportImportResourceInternal.ScreenInfoModeOfLastSearch), screenInfoB.ModeOfLastSearch.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (screenInfoA.ScreenAngle != screenInfoB.ScreenAngle)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ScreenInfo, QuarorioExportImportResourceInternal.ScreenInfoScreenAngle), screenInfoB.ScreenAngle.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // ScreenFreq is compared with !=, so any change in value counts, with no tolerance.
            if (screenInfoA.ScreenFreq != screenInfoB.ScreenFreq)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ScreenInfo, QuarorioExportImportResourceInternal.ScreenInfoScreenFreq), screenInfoB.ScreenFreq.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // ScreenType is the final field, so returning here matches falling through.
            if (screenInfoA.ScreenType != screenInfoB.ScreenType)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType ,QuarorioExportImportResourceInternal.ScreenInfo, QuarorioExportImportResourceInternal.ScreenInfoScreenType), screenInfoB.ScreenType.ToString());
                return result;
            }

            return result;
        }

        /// <summary>
        /// Compare IColorDefinition instances
        /// </summary>
        /// <param name="colorDefinitionA"></param>
        /// <param name="colorDefinitionB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        private static int CompareColorDefinition(IColorDefinition colorDefinitionA, IColorDefinition colorDefinitionB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares the color-definition fields in a fixed order, with the color-value list
            // compared positionally in the middle of the sequence.
            int result = 0;

            if (colorDefinitionA == null && colorDefinitionB == null)
            {
                return result;
            }

            if (colorDefinitionA == null || colorDefinitionB == null)
            {
                return result = 0;
            }

            // ChannelColor is compared with != and recorded through ToString, so any change in
            // value counts.
            if (colorDefinitionA.ChannelColor != colorDefinitionB.ChannelColor)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType,  QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionChannelColor), colorDefinitionB.ChannelColor.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.ChannelTypeString != colorDefinitionB.ChannelTypeString)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionChannelTypeString), colorDefinitionB.ChannelTypeString);
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.ColorName != colorDefinitionB.ColorName)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionColorName), colorDefinitionB.ColorName);
                if ( differences == null )
                {
                    return result;
                }
            }

            // A count mismatch or any element mismatch in the color values is reported by
            // CompareColorValCollections. This method only reads the 0/1 result.
            if (CompareColorValCollections(colorDefinitionA.ColorVal, colorDefinitionB.ColorVal, dataType, differences) == 1)
            {
                result = 1;
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.CombineType != colorDefinitionB.CombineType)
            {
                result = 1;
                // This key uses the ColorVal combine-type field name, together with the
                // ColorDefinition section name.
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition,QuarorioExportImportResourceInternal.ColorValCombineType), colorDefinitionB.CombineType.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.DotGainNode != colorDefinitionB.DotGainNode)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionDotGainNode), colorDefinitionB.DotGainNode);
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.Gradation != colorDefinitionB.Gradation)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionGradation), colorDefinitionB.Gradation);
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.IsMultiICC != colorDefinitionB.IsMultiICC)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionIsMultiICC), colorDefinitionB.IsMultiICC.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.MultiICCName != colorDefinitionB.MultiICCName)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionMultiICCName), colorDefinitionB.MultiICCName);
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.Opacity != colorDefinitionB.Opacity)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionOpacity), colorDefinitionB.Opacity.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorDefinitionA.WithColorProfile != colorDefinitionB.WithColorProfile)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionWithColorProfile), colorDefinitionB.WithColorProfile.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // WithPrinterCalibration is the final field, so the return here is the same as falling
            // through.
            if (colorDefinitionA.WithPrinterCalibration != colorDefinitionB.WithPrinterCalibration)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorDefinition, QuarorioExportImportResourceInternal.ColorDefinitionWithPrinterCalibration), colorDefinitionB.WithPrinterCalibration.ToString());
                return result;
            }

            return result;
        }

        /// <summary>
        /// Compare collections of color vals
        /// </summary>
        /// <param name="colorValA"></param>
        /// <param name="colorValB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        public static int CompareColorValCollections(IList<ColorVal> colorValA, IList<ColorVal> colorValB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares two color-value lists element by element, by position.
            int result = 0;

            if (colorValA == null && colorValB == null)
            {
                return result;
            }

            if (colorValA == null || colorValB == null)
            {
                return result = 0;
            }

            // Different lengths are reported once with a generic count message, and no elements
            // are compared.
            if (colorValA.Count != colorValB.Count)
            {
                AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.ColorVal), QuarorioExportImportResourceInternal.ColorValDifferentNumberOfItems);
                return result = 1;
            }

            // Every index is compared, even after a mismatch and even without a list, and each
            // differing element adds its own entries.
            for (int colorValIndex = 0; colorValIndex < colorValA.Count; colorValIndex++)
            {
                if (CompareColorVal(colorValA[colorValIndex], colorValB[colorValIndex], dataType, differences) == 1)
                {
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Compare IColorVal instances
        /// </summary>
        /// <param name="colorValA"></param>
        /// <param name="colorValB"></param>
        /// <param name="dataType"></param>
        /// <param name="differences"></param>
        /// <returns></returns>
        private static int CompareColorVal(ColorVal colorValA, ColorVal colorValB, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares the channel value, channel type and spot color name of one pair of color
            // values.
            int result = 0;

            if (colorValA == null && colorValB == null)
            {
                return result;
            }

            if (colorValA == null || colorValB == null)
            {
                return result = 0;
            }

            // ChannelValue is compared with !=, and B's value is recorded as text.
            if (colorValA.ChannelValue != colorValB.ChannelValue)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorVal, QuarorioExportImportResourceInternal.ColorValChannelValue), colorValB.ChannelValue.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            if (colorValA.ChType != colorValB.ChType)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorVal, QuarorioExportImportResourceInternal.ColorValChType), colorValB.ChType.ToString());
                if ( differences == null )
                {
                    return result;
                }
            }

            // The spot color name is the last field, and it is compared with ordinal,
            // case-sensitive equality.
            if (colorValA.SpotcolorName != colorValB.SpotcolorName)
            {
                result = 1;
                AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.ColorVal, QuarorioExportImportResourceInternal.ColorValSpotcolorName), colorValB.SpotcolorName);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Method retrieving the last folder from a path
        /// </summary>
        /// <param name="path">full path of the profile</param>
        /// <returns></returns>
        public static string GetLastFolderFromPath(string path)
        {
            // Returns the last backslash-separated segment of the path, or null when there is
            // none.
            string result = null;

            try
            {
                // Empty entries are dropped, so doubled and trailing backslashes are ignored. For
                // example, "C:\Profiles\Printer1\" splits to "C:", "Profiles" and "Printer1".
                // Forward slashes are not separators.
                string[] folders = path.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

                // A path with no backslash is returned whole. For an empty string, the array is
                // empty and index -1 throws, which the catch turns into null.
                result = folders[folders.Length - 1];
            }
            catch
            {
                // Any failure, including a null path, which throws on Split, gives null instead of
                // an exception.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Method cleaning the xmls tags for patterns
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string CheckPatternExpression(string expression)
        {
            // A null expression throws when Contains is first called, because no null check is
            // made.
            string result = expression;

            // The tags are removed and the escaped angle brackets are restored. For example,
            // "<expression>a &lt; b</expression>" becomes "a < b".
            Dictionary<string, string> replacementPatterns = new Dictionary<string, string>();
            replacementPatterns.Add("<expression>", string.Empty);
            replacementPatterns.Add("</expression>", string.Empty);
            replacementPatterns.Add("&lt;", "<");
            replacementPatterns.Add("&gt;", ">");

            // Each key is replaced everywhere it occurs in the current result, so later
            // replacements work on the output of earlier ones.
            foreach (KeyValuePair<string, string> pair in replacementPatterns )
            {
                // Replace would return the same text when there is no match, so this check only
                // skips work when nothing needs replacing.
                if (result.Contains(pair.Key))
                {
                    result = result.Replace(pair.Key, pair.Value);
                }
            }

            return result;
        }
    }
}
