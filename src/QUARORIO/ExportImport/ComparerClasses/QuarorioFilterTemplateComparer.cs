/*
 * Compares an installed filter template (a) with an imported one (b), returning 0 when they match
 * and 1 when they differ; the ImportContext given at construction picks which properties count.
 * Full checks the ID first and then the shared content checks, which include the name, while
 * Version523 skips both ID and name. Both public overloads feed into the same private methods. The
 * overload without a list passes null, so each check returns at the first difference; the other
 * passes a fresh list, so checks keep going and record each difference as a key and value pair.
 * Two nulls compare as equal and a single null as different, with no difference recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Types;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.ExportImport.ComparerClasses.ExceptionClasses;
using QUARORIO.ExportImport.Enums;
using BasicTools.FileHash;

namespace QUARORIO.ExportImport.ComparerClasses
{
    class QuarorioFilterTemplateComparer : IQuarorioTypeComparer<IFilterTemplate>
    {
        /// <summary>
        /// Chooses which comparison CompareTo runs; the parameterless constructor leaves it at
        /// default(ImportContext), so that value decides the path for instances built that way.
        /// </summary>
        ImportContext _importContext;
        public QuarorioFilterTemplateComparer() { }
        public QuarorioFilterTemplateComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }
        /// <summary>
        /// Compares without collecting details. An ImportContext other than Full or Version523
        /// matches no case, so the result stays 0 and the two templates count as equal.
        /// </summary>
        public int CompareTo(IFilterTemplate a, IFilterTemplate b)
        {
            int returnValue = 0;
            switch (_importContext)
            {
                case ImportContext.Full:
                    {
                        returnValue = CompareFilterTemplateFullVersion(a, b, null);
                        break;
                    }
                case ImportContext.Version523:
                    {
                        returnValue = CompareFilterTemplate523Version(a, b, null);
                        break;
                    }
            }
            return returnValue;
        }

        /// <summary>
        /// Same dispatch as the overload above, but differences is always a new list, even when the
        /// result is 0 or the context matches no case, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public int CompareTo(IFilterTemplate a, IFilterTemplate b, out List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;
            differences = new List<KeyValuePair<string, string>>();

            switch (_importContext)
            {
                case ImportContext.Full:
                    {
                        returnValue = CompareFilterTemplateFullVersion(a, b, differences);
                        break;
                    }
                case ImportContext.Version523:
                    {
                        returnValue = CompareFilterTemplate523Version(a, b, differences);
                        break;
                    }
            }

            return returnValue;

        }

        #region Private methods

        #region Full Version

        /// <summary>
        /// Full-context comparison: null handling first, then the ID, then the content checks that
        /// include the name.
        /// </summary>
        private int CompareFilterTemplateFullVersion(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;

            if (a == null && b == null)
                return returnValue;

            if (a == null || b == null)
                return 1;


            //Check referenced entities
            if (a.ID != b.ID)
            {
                returnValue = 1;
                // The reported value is b's ID. With a list the scan goes on so every other
                // difference is also recorded; without one the result is already known and the
                // method stops here.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateID, b.ID.ToString());
                if (differences == null)
                    return returnValue;
            }

            return CompareFilterTemplateContentWithoutFilterID(a, b, differences);
        }

        #endregion

        #region 523 Version

        /// <summary>
        /// Version523 comparison: same null handling as the full path but with no ID check, and the
        /// content check it calls also leaves out the name, so templates that differ only in ID or
        /// name compare as equal.
        /// </summary>
        private int CompareFilterTemplate523Version(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;

            if (a == null && b == null)
                return returnValue;

            if (a == null || b == null)
                return 1;


            return CompareFilterTemplateContentWithoutFilterIDAndName(a, b, differences);


        }



        #endregion


        /// <summary>
        /// Matches each ICC profile in a to one in b with the same CheckSum whose file hash and
        /// RenderingIntent also agree. Matching is by value, not by position, so the order of the
        /// two collections does not matter. Only a's side is scanned: with a = {X, X} and b = {X,
        /// Y}, counts are equal and both of a's profiles match b's X, so the result is 0.
        /// </summary>
        private int CompareICCProfileCollection(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {

            int returnValue = 0;
            bool matchFound = false;
            // A count mismatch skips the per-profile scan and records b's count; the result is
            // returned at the end rather than right away, even with no list.
            if (a.ICCProfileCollection.Count != b.ICCProfileCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateICCProfileCollectionDifferentNumber, b.ICCProfileCollection.Count.ToString());
            }
            else
            {
                // returnValue is never reset inside this loop, so a difference found for one pair
                // of profiles stays in the result.
                foreach (IICCProfileFilter profFilterA in a.ICCProfileCollection)
                {
                    matchFound = false;
                    foreach (IICCProfileFilter profFilterB in b.ICCProfileCollection)
                    {
                        if (profFilterB.CheckSum != profFilterA.CheckSum)
                        {
                            // A different checksum means a different profile, so the scan moves
                            // on to the next profile in b.
                            continue;
                        }
                        // Tracks whether this b profile failed any check, kept apart from
                        // returnValue, which stays 1 once set.
                        bool pairDiffers = false;
                        // File content is compared through QuarorioFileHashTool rather than by
                        // comparing the file strings, and the reported value is b's file.
                        if (!QuarorioFileHashTool.AreEqual(profFilterB.ICCProfileFile, profFilterA.ICCProfileFile))
                        {
                            returnValue = 1;
                            pairDiffers = true;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateICCProfileCollectionICCProfileFile, profFilterB.ICCProfileFile);
                            if (differences == null)
                                return returnValue;
                        }
                        // Example: a holds one profile with checksum 7, and b holds two with
                        // checksum 7, the first with a different RenderingIntent and the second
                        // identical. The first records a RenderingIntent entry and sets the result
                        // to 1. The second passes both checks and sets matchFound, yet the method
                        // still returns 1 because that entry and result are kept.
                        if (profFilterB.RenderingIntent != profFilterA.RenderingIntent)
                        {
                            returnValue = 1;
                            pairDiffers = true;
                            // The RenderingIntent entry carries an empty value, so it shows
                            // neither intent.
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateICCProfileCollectionRenderingIntent, string.Empty);
                            if (differences == null)
                                return returnValue;
                        }

                        // A profile in b counts as a match when none of its own checks differed.
                        if (!pairDiffers)
                        {
                            matchFound = true;
                            break;
                        }
                    }
                    // A matched profile in a moves the scan on to the next profile in a.
                    if (matchFound)
                        continue;

                    // Reached when no profile in b has the same checksum with both checks
                    // agreeing. With a list, only this first unmatched profile of a is recorded,
                    // because the loop breaks.
                    returnValue = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateICCProfileCollectionID, string.Empty);
                    if (differences != null)
                        break;
                    else
                        return returnValue;

                }
            }

            return returnValue;

        }

        /// <summary>
        /// Content comparison for the full path: name first, then color depth, color space, file
        /// format and ICC profiles, then message, name ignore and include filters, and PDF property
        /// filters. Each collection is first compared by count and only scanned item by item when
        /// the counts agree. The scan checks only that each item of a is contained in b.
        /// </summary>
        private int CompareFilterTemplateContentWithoutFilterID(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;
            // The name is compared only on the full path; the reported value is b's name.
            if (a.Name != b.Name)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateID, b.Name);
                if (differences == null)
                    return returnValue;
            }

            // With equal counts, one-way Contains treats a = {X, X} and b = {X, Y} as matching,
            // since both of a's items are found in b.
            if (a.ColorDepthFilterCollection.Count != b.ColorDepthFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorDepthFilterCollection, QuarorioExportImportResourceInternal.FilterTemplateColorDepthDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                // Unlike the color space, file format and name filter loops below, this one breaks
                // after the first missing color depth when a list is given, so at most one missing
                // depth is recorded.
                foreach (WorkflowColorDepth colorDepth in a.ColorDepthFilterCollection)
                {
                    if (!b.ColorDepthFilterCollection.Contains(colorDepth))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorDepthFilterCollection, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateColorDepthMissingFilter, colorDepth.ToString()));
                        if (differences != null)
                            break;
                        else
                            return returnValue;
                    }
                }
            }

            if (a.ColorSpaceFilterCollection.Count != b.ColorSpaceFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceFilterCollection, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                // Each missing color space is recorded, formatted as the missing-filter label, a
                // colon and the value's ToString.
                foreach (WorkflowColorSpace colorSpace in a.ColorSpaceFilterCollection)
                {
                    if (!b.ColorSpaceFilterCollection.Contains(colorSpace))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceFilterCollection, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateColorSpaceMissingFilter, colorSpace.ToString()));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            if (a.FileFormatFilterCollection.Count != b.FileFormatFilterCollection.Count)
            {
                returnValue = 1;
                // The count mismatch is reported under its own key with b's count as the value,
                // not under the collection key.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateFileFormatFilterCollectionDifferentNumber, b.FileFormatFilterCollection.Count.ToString());
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (Guid formatId in a.FileFormatFilterCollection)
                {
                    if (!b.FileFormatFilterCollection.Contains(formatId))
                    {
                        returnValue = 1;
                        // Format IDs are Guids, and a missing one is recorded with an empty value,
                        // so the entry does not say which ID was absent.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateFileFormatFilterCollection, string.Empty);
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            // The ICC check writes its own entries into the same list; its 1 raises the result,
            // but a 0 never clears an earlier 1.
            if (CompareICCProfileCollection(a, b, differences) == 1)
                returnValue = 1;

            // Without a list the method returns here whatever the result, so Message, the name
            // filter collections and the PDF property filters are compared only when a difference
            // list is supplied.
            if (differences == null)
                return returnValue;



            if (a.Message != b.Message)
            {
                returnValue = 1;
                // The string comparison is ordinal and case sensitive, and the reported value is
                // b's Message.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateMessage, b.Message);
                if (differences == null)
                    return returnValue;
            }


            if (a.NameIgnoreFilters.Count != b.NameIgnoreFilters.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFilters, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFiltersDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (IFileFilterElement filterElement in a.NameIgnoreFilters)
                {
                    if (!b.NameIgnoreFilters.Contains(filterElement))
                    {
                        returnValue = 1;
                        // The element is formatted through its ToString, and Contains relies on
                        // whatever equality the collection uses for IFileFilterElement.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFilters, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateNameMissingIgnoreFilter, filterElement));
                        if (differences == null)
                            return returnValue;

                    }
                }
            }


            if (a.NameIncludeFilters.Count != b.NameIncludeFilters.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFilters, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFiltersDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (IFileFilterElement filterElement in a.NameIncludeFilters)
                {
                    if (!b.NameIncludeFilters.Contains(filterElement))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFilters, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateNameMissingIncludeFilter, filterElement));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            // No early return follows the count mismatch, because a list is always present at this
            // point: the null case returned earlier.
            if (a.PDFPropertyFilterCollection.Count != b.PDFPropertyFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilter, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilterDifferentNumber);
            }
            else
            {
                foreach (WorkflowPDFPropertyFilter pdfPropertyFilter in a.PDFPropertyFilterCollection)
                {
                    if (!b.PDFPropertyFilterCollection.Contains(pdfPropertyFilter))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilter, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyMissingFilter, pdfPropertyFilter));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Version523 content comparison: the same checks in the same order as
        /// CompareFilterTemplateContentWithoutFilterID, minus the name check, so each check here
        /// has a twin in that method.
        /// </summary>
        private int CompareFilterTemplateContentWithoutFilterIDAndName(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;


            if (a.ColorDepthFilterCollection.Count != b.ColorDepthFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorDepthFilterCollection, QuarorioExportImportResourceInternal.FilterTemplateColorDepthDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                // Breaks after the first missing color depth when a list is given, as on the full
                // path.
                foreach (WorkflowColorDepth colorDepth in a.ColorDepthFilterCollection)
                {
                    if (!b.ColorDepthFilterCollection.Contains(colorDepth))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorDepthFilterCollection, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateColorDepthMissingFilter, colorDepth.ToString()));
                        if (differences != null)
                            break;
                        else
                            return returnValue;
                    }
                }
            }

            if (a.ColorSpaceFilterCollection.Count != b.ColorSpaceFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceFilterCollection, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (WorkflowColorSpace colorSpace in a.ColorSpaceFilterCollection)
                {
                    if (!b.ColorSpaceFilterCollection.Contains(colorSpace))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateColorSpaceFilterCollection, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateColorSpaceMissingFilter, colorSpace.ToString()));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            if (a.FileFormatFilterCollection.Count != b.FileFormatFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateFileFormatFilterCollectionDifferentNumber, b.FileFormatFilterCollection.Count.ToString());
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (Guid formatId in a.FileFormatFilterCollection)
                {
                    if (!b.FileFormatFilterCollection.Contains(formatId))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateFileFormatFilterCollection, string.Empty);
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            // As on the full path, the ICC result can only raise the result to 1.
            if (CompareICCProfileCollection(a, b, differences) == 1)
                returnValue = 1;

            // Without a list the method returns here, so the checks below run only when a
            // difference list was supplied.
            if (differences == null)
                return returnValue;



            if (a.Message != b.Message)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateMessage, b.Message);
                if (differences == null)
                    return returnValue;
            }


            if (a.NameIgnoreFilters.Count != b.NameIgnoreFilters.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFilters, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFiltersDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (IFileFilterElement filterElement in a.NameIgnoreFilters)
                {
                    if (!b.NameIgnoreFilters.Contains(filterElement))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIgnoreFilters, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateNameMissingIgnoreFilter, filterElement));
                        if (differences == null)
                            return returnValue;

                    }
                }
            }


            if (a.NameIncludeFilters.Count != b.NameIncludeFilters.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFilters, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFiltersDifferentNumber);
                if (differences == null)
                    return returnValue;
            }
            else
            {
                foreach (IFileFilterElement filterElement in a.NameIncludeFilters)
                {
                    if (!b.NameIncludeFilters.Contains(filterElement))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateNameIncludeFilters, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateNameMissingIncludeFilter, filterElement));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            // Last check: a count mismatch records the number label with no early return, and
            // matching counts lead to a per-item Contains scan.
            if (a.PDFPropertyFilterCollection.Count != b.PDFPropertyFilterCollection.Count)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilter, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilterDifferentNumber);
            }
            else
            {
                foreach (WorkflowPDFPropertyFilter pdfPropertyFilter in a.PDFPropertyFilterCollection)
                {
                    if (!b.PDFPropertyFilterCollection.Contains(pdfPropertyFilter))
                    {
                        returnValue = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyFilter, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.FilterTemplateWorkflowPDFPropertyMissingFilter, pdfPropertyFilter));
                        if (differences == null)
                            return returnValue;
                    }
                }
            }

            return returnValue;
        }

        #endregion
    }
}
