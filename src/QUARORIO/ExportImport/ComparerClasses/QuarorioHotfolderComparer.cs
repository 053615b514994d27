/*
 * Compares an installed hotfolder (a) with an imported one (b), property by property, in two
 * modes. The overload without a list returns 1 at the first differing property. The overload with
 * a list records each difference with b's value and keeps going, except that a null on one side or
 * a differing ID records one entry and returns at once. Cleanup settings go through
 * QuarorioComparerHelper and file filters through CompareIFileFilter; both receive the list or
 * null, so they follow the same stop-or-collect rule. CurrentState and Message are checked only by
 * the overload without a list.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Types;
using QUARORIO.Workflow;
using QUARORIO.ExportImport.ComparerClasses.ExceptionClasses;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Compares an installed hotfolder (a) with an imported one (b). Returns 0 when equal and 1
    /// when different. Any exception thrown during the comparison is rethrown as
    /// QuarorioComparerException, and the original exception is not attached.
    /// </summary>
    class QuarorioHotfolderComparer : IQuarorioTypeComparer<IHotfolder>
    {
        /// <summary>
        /// Stops at the first difference, so the order of the checks affects only how much work is
        /// done, not the result.
        /// </summary>
        public int CompareTo(IHotfolder a, IHotfolder b)
        {

            int returnValue = 0;

            try
            {
                if (a == null && b == null)
                    return returnValue;

                if (a == null || b == null)
                    return 1;

                // After the null checks the ID comes first, so hotfolders with different IDs are
                // never compared field by field.
                if (a.ID != b.ID)
                    return 1;

                // The cleanup comparison is given null for the list, so it only reports whether
                // the settings differ.
                if (QuarorioComparerHelper.CompareCleanupSettings(a.CleanupSettings, b.CleanupSettings, QuarorioExportImportResource.Workflow, null) == 1)
                    return 1;


                if (a.CurrentState != b.CurrentState)
                    return 1;

                if (CompareIFileFilter(a.Filter, b.Filter, QuarorioExportImportResource.Hotfolder, null) == 1)
                    return 1;

                if (a.IgnoreCreationTime != b.IgnoreCreationTime)
                    return 1;

                if (a.IgnoreModificationTime != b.IgnoreModificationTime)
                    return 1;

                if (a.Message != b.Message)
                    return 1;

                if (a.Name != b.Name)
                    return 1;

                if (a.NTSpooler != b.NTSpooler)
                    return 1;

                if (a.Path != b.Path)
                    return 1;

                if (a.HotfolderType != b.HotfolderType)
                    return 1;

                if (a.RulesetForSmartHotfolder != b.RulesetForSmartHotfolder)
                    return 1;

                if (a.PPDFile != b.PPDFile)
                    return 1;
                
                if (a.Recursive != b.Recursive)
                    return 1;

                if (a.SearchSubFolder != b.SearchSubFolder)
                    return 1;

                if (a.SubFolderType != b.SubFolderType)
                    return 1;

                if (a.UseAsAppleTalkPrinter != b.UseAsAppleTalkPrinter)
                    return 1;

                if (a.UseNTPrinter != b.UseNTPrinter)
                    return 1;

                if (a.WaitBeforeProcessing != b.WaitBeforeProcessing)
                    return 1;

            }
            catch (Exception)
            {

                // Wrapping here gives callers one exception type for any failure inside the
                // comparison, including a null property such as Filter.
                throw new QuarorioComparerException(Constants.QuarorioComparerConstantsEnums.QuarorioComparerExceptionType.QuarorioHotfolderComparerException, "Exception occurred in Hotfolder comparer");
            }

            return returnValue;
        }

        /// <summary>
        /// The differences list is created before any check, so it exists on every path that
        /// returns; on an exception the method throws instead and the caller gets no list.
        /// </summary>
        public int CompareTo(IHotfolder a, IHotfolder b, out List<KeyValuePair<string, string>> differences)
        {

            int returnValue = 0;

            try
            {
                differences = new List<KeyValuePair<string, string>>();

                if (a == null && b == null)
                    return returnValue;

                if (a == null || b == null)
                {
                    // Unlike the filter template comparer, a single null is recorded here, under
                    // the Hotfolder label with a fixed null-instance message.
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Hotfolder, QuarorioExportImportResourceInternal.NullInstanceMessage);
                    return 1;
                }


                if (a.ID != b.ID)
                {
                    // A different ID ends the comparison with this single entry, so no other
                    // property of two different hotfolders is recorded.
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderID, b.ID.ToString());
                    return 1;
                }

                // The helper and filter comparisons add their own entries to the same list; their
                // 1 raises the result, but a 0 never lowers it.
                if (QuarorioComparerHelper.CompareCleanupSettings(a.CleanupSettings, b.CleanupSettings, QuarorioExportImportResource.Hotfolder, differences) == 1)
                    returnValue = 1;

                if (CompareIFileFilter(a.Filter, b.Filter, QuarorioExportImportResource.Hotfolder, differences) == 1)
                    returnValue = 1;

                if (a.IgnoreCreationTime != b.IgnoreCreationTime)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderIgnoreCreationTime, b.IgnoreCreationTime.ToString());
                    returnValue = 1;
                }


                if (a.IgnoreModificationTime != b.IgnoreModificationTime)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderIgnoreModificationTime, b.IgnoreModificationTime.ToString());
                    returnValue = 1;
                }


                // Each differing property adds an entry keyed by its resource label, carrying b's
                // value, and none of these checks returns early, so one call can record many
                // entries.
                if (a.Name != b.Name)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderName, b.Name);
                    returnValue = 1;
                }

                if (a.NTSpooler != b.NTSpooler)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderNTSpooler, b.NTSpooler);
                    returnValue = 1;
                }

                if (a.Path != b.Path)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderPath, b.Path);
                    returnValue = 1;
                }

                if (a.HotfolderType != b.HotfolderType)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderType, b.HotfolderType.ToString());
                    returnValue = 1;
                }

                if (a.RulesetForSmartHotfolder != b.RulesetForSmartHotfolder)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderSmartHotfolderRuleset, b.RulesetForSmartHotfolder.ToString());
                    returnValue = 1;
                }

                if (a.PPDFile != b.PPDFile)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderPPDFile, b.PPDFile);
                    returnValue = 1;
                }

                if (a.Recursive != b.Recursive)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderRecursive, b.Recursive.ToString());
                    returnValue = 1;
                }

                if (a.SearchSubFolder != b.SearchSubFolder)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderSearchSubFolder, b.SearchSubFolder.ToString());
                    returnValue = 1;
                }

                if (a.SubFolderType != b.SubFolderType)
                {
                    // SubFolderType, like Name, NTSpooler, Path and PPDFile, is passed without
                    // ToString, while the other properties are converted with ToString.
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderSubFolderType, b.SubFolderType);
                    returnValue = 1;
                }

                if (a.UseAsAppleTalkPrinter != b.UseAsAppleTalkPrinter)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderUseAsAppleTalkPrinter, b.UseAsAppleTalkPrinter.ToString());
                    returnValue = 1;
                }

                if (a.UseNTPrinter != b.UseNTPrinter)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderUseNTPrinter, b.UseNTPrinter.ToString());
                    returnValue = 1;
                }

                if (a.WaitBeforeProcessing != b.WaitBeforeProcessing)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.HotfolderWaitBeforeProcessing, b.WaitBeforeProcessing.ToString());
                    returnValue = 1;
                }


            }
            catch (Exception)
            {

                throw new QuarorioComparerException(Constants.QuarorioComparerConstantsEnums.QuarorioComparerExceptionType.QuarorioHotfolderComparerException, "Exception occurred in Hotfolder comparer");
            }
            // Returns 0 only when the cleanup settings, the file filter lists and every checked
            // property matched.
            return returnValue;
        }




        #region Private methods

        /// <summary>
        /// Compares the appendix, name and prefix ignore lists of two file filters through
        /// CompareListOfStrings, all under the HotfolderFilter label and the caller's dataType.
        /// Without a list it returns at the first differing list; with one it checks all three, so
        /// each list's differences are recorded. If either filter is null, the property access
        /// throws NullReferenceException, which the public callers catch and rethrow.
        /// </summary>
        private int CompareIFileFilter(IFileFilter a, IFileFilter b, string dataType, List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;

            if (QuarorioComparerHelper.CompareListOfStrings(a.AppendixIgnoreFilters, b.AppendixIgnoreFilters, dataType, QuarorioExportImportResourceInternal.HotfolderFilter, differences) == 1)
            {
                returnValue = 1;
                if (differences == null)
                    return returnValue;
            }

            if (QuarorioComparerHelper.CompareListOfStrings(a.NameIgnoreFilters, b.NameIgnoreFilters, dataType, QuarorioExportImportResourceInternal.HotfolderFilter, differences) == 1)
            {
                returnValue = 1;
                if (differences == null)
                    return returnValue;
            }

            // The last list needs no early return, since nothing follows it.
            if (QuarorioComparerHelper.CompareListOfStrings(a.PrefixIgnoreFilters, b.PrefixIgnoreFilters, dataType, QuarorioExportImportResourceInternal.HotfolderFilter, differences) == 1)
            {
                returnValue = 1;
            }


            return returnValue;
        }
        #endregion
    }
}
