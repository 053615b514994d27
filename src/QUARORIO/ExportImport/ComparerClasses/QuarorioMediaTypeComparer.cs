/*
 * Compares two paper-type records field by field and returns 0 when no checked field differs and 1
 * when any does, with the rules chosen by the import context given at construction. The
 * two-argument overload hands off to the overload with the differences list and drops the list.
 * Each difference is recorded through QuarorioComparerHelper.AddDifference as a label and a value,
 * and the value is usually taken from b. Scalar fields are compared with !=. Alias lists are
 * compared by count and then by membership, and size tables by count and then by key. A list that
 * is null on only one side gives a single entry.
 */
using System.Collections.Generic;

using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Comparer class for Quarorio PaperTypeClass.
    /// </summary>
    class QuarorioMediaTypeComparer : IQuarorioTypeComparer<PaperTypeClass>
    {
        /// <summary>
        /// The import context chooses which fields are checked; a context with no case below makes
        /// every non-null pair compare equal.
        /// </summary>
        private readonly ImportContext _importContext;
        /// <summary>
        /// The context is kept in a readonly field, so it is fixed for the life of the comparer and
        /// a different rule set needs a new instance.
        /// </summary>
        public QuarorioMediaTypeComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        #region IQuarorioComparer Members
        /// <summary>
        /// Method implents the logic for comparing two PaperTypeClass instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(PaperTypeClass a, PaperTypeClass b)
        {
            // The null is only there to satisfy the out argument, because the callee always
            // assigns a new list. The list is then discarded, so callers of this overload see only
            // 0 or 1.
            List<KeyValuePair<string, string>> differences = null;
            return CompareTo(a, b, out differences);
        }

        /// <summary>
        /// Method implents the logic for comparing two PaperTypeClass instances.
        /// </summary>
        /// <param name="a">Instance - a.</param>
        /// <param name="b">Instance - b.</param>
        /// <param name="differences">Differences.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(PaperTypeClass a, PaperTypeClass b, out List<KeyValuePair<string, string>> differences)
        {
            // retval works as a flag, not a tally, because every failing check sets it to 1. For
            // example, if Name and Priority both differ, two entries are listed but the method
            // still returns 1.
            int retval = 0;
            // The list is created before the null checks, so a caller always receives a non-null
            // list, even when it returns early.
            differences = new List<KeyValuePair<string, string>>();

            // Two null records count as equal: the result is 0 and the list is empty.
            if (a == null && b == null)
            {
                return retval;
            }

            if (a == null || b == null)
            {
                // One null side returns 1 without adding any entry to the differences list.
                return 1;
            }

            // Each case runs all its checks with no early exit, so every differing field is
            // listed, in the fixed order of the checks.
            switch (_importContext)
            {
                // Full is the only context that compares ID; it does not compare
                // InstallationVersion.
                case ImportContext.Full:
                    // On a mismatch, the ID of b is listed in its ToString form.
                    if (a.ID != b.ID)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaID, b.ID.ToString());
                        retval = 1;
                    }

                    // Casting to object selects Convert.ToString(object), which returns an empty
                    // string for null. A null Name on b is therefore listed as an empty value and
                    // does not throw.
                    if (a.Name != b.Name)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, System.Convert.ToString((object)b.Name));
                        retval = 1;
                    }

                    // The listed value is b's UserDefined value as text.
                    if (a.UserDefined != b.UserDefined)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaUserDefined, b.UserDefined.ToString());
                        retval = 1;
                    }

                    // Priority must match exactly. The listed value is b's Priority in its
                    // ToString form.
                    if (a.Priority != b.Priority)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaPriority, b.Priority.ToString());
                        retval = 1;
                    }

                    // Alias lists of equal length are checked one way, from b into a. Each alias
                    // of b that is missing from a is listed, so a reorder counts as equal.
                    if (a.Aliases != null && b.Aliases != null)
                    {
                        // With equal counts, only the membership of b's aliases in a is tested, so
                        // aliases that a has and b lacks are not listed by name. For example, a =
                        // {x, y} and b = {y, z} lists only z.
                        if (a.Aliases.Count == b.Aliases.Count)
                        {
                            // An alias of b that is missing from a is listed once for each time it
                            // occurs in b. For example, a = {x, y} and b = {z, z} gives two
                            // entries for z.
                            foreach (string alias in b.Aliases)
                            {
                                // Duplicates are not counted. For example, a = {x, x} and b = {x,
                                // y} lists y, but a = {x, y} and b = {x, x} lists nothing.
                                if (!a.Aliases.Contains(alias))
                                {
                                    // The label is the aliases resource and the value is the alias
                                    // text itself.
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaAliases, alias);
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            // When the counts differ, only the new count is listed; no individual
                            // aliases are reported.
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaAliases),
                                b.Aliases.Count.ToString());
                            // For example, a with 2 aliases and b with 3 gives one entry valued
                            // "3" and returns 1, even if b holds both of a's aliases.
                            retval = 1;
                        }
                    }
                    else if (a.Aliases != null || b.Aliases != null)
                    {
                        // The label carries a's count through the DifferentNumberOfAliases format,
                        // and the value carries b's count. A null list and an empty list are still
                        // treated as different. For example, a null and b = {} gives a label
                        // formatted with "0", a value of "0", and a return of 1.
                        string invalidInstance = string.Empty;
                        int count = 0;
                        if (a.Aliases != null)
                        {
                            // When b's list is null, the listed value stays 0 because count is
                            // never set.
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, a.Aliases.Count);
                        }
                        else
                        {
                            // When a's list is null, the label uses the literal "0" and the value
                            // is b's count. For example, a null list and 4 aliases in b give the
                            // value "4".
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, "0");
                            count = b.Aliases.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }

                    // Sizes are matched by their Guid keys only; the size settings behind each key
                    // are not compared here.
                    if (a.Sizes != null && b.Sizes != null)
                    {
                        // Dictionary keys are unique, so equal counts plus every key of b being
                        // found in a means the two key sets match exactly. Unlike aliases, a
                        // mismatch in either direction therefore yields at least one entry.
                        if (a.Sizes.Count == b.Sizes.Count)
                        {
                            foreach (System.Guid key in b.Sizes.Keys)
                            {
                                // Each key of b that a lacks is listed as its Guid string. The
                                // matching key that a has in its place is not listed.
                                if (!a.Sizes.ContainsKey(key))
                                {
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.MediaSize, key.ToString());
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            // On a count mismatch, only b's size count is listed and no keys are
                            // reported.
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaSizes),
                                b.Sizes.Count.ToString());
                            retval = 1;
                        }
                    }
                    else if (a.Sizes != null || b.Sizes != null)
                    {
                        // This mirrors the alias branch above with the DifferentNumberOfSizes
                        // format. The label holds a's count or "0", and the value holds b's count
                        // or 0.
                        string invalidInstance = string.Empty;
                        int count = 0;
                        if (a.Sizes != null)
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, a.Sizes.Count);
                        }
                        else
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, "0");
                            count = b.Sizes.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }
                    // After this break the method returns whatever flag the Full checks set.
                    break;
                // Version523 skips ID, since IDs may differ between installations, and adds
                // InstallationVersion. Otherwise it performs the same checks as Full.
                case ImportContext.Version523:
                    // Name is listed through the object overload of Convert.ToString, so a null
                    // Name on b is listed as an empty value.
                    if (a.Name != b.Name)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, System.Convert.ToString((object)b.Name));
                        retval = 1;
                    }

                    if (a.UserDefined != b.UserDefined)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaUserDefined, b.UserDefined.ToString());
                        retval = 1;
                    }

                    if (a.Priority != b.Priority)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaPriority, b.Priority.ToString());
                        retval = 1;
                    }

                    // InstallationVersion is compared with !=, so an exact match is required for
                    // equality.
                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        // Convert.ToString is used here, so a null InstallationVersion does not
                        // throw.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaVersion, System.Convert.ToString(b.InstallationVersion));
                        retval = 1;
                    }

                    // The alias and size checks in this case repeat those in Full line for line. A
                    // change to the comparison rules has to be made in each of the three cases to
                    // keep them in step.
                    if (a.Aliases != null && b.Aliases != null)
                    {
                        if (a.Aliases.Count == b.Aliases.Count)
                        {
                            // An alias of b that is missing from a is listed once for each time it
                            // occurs in b, as in Full.
                            foreach (string alias in b.Aliases)
                            {
                                if (!a.Aliases.Contains(alias))
                                {
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaAliases, alias);
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaAliases),
                                b.Aliases.Count.ToString());
                            retval = 1;
                        }
                    }
                    else if (a.Aliases != null || b.Aliases != null)
                    {
                        string invalidInstance = string.Empty;
                        int count = 0;
                        if (a.Aliases != null)
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, a.Aliases.Count);
                        }
                        else
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, "0");
                            // a null alias list in a gives a label formatted with "0" and b's
                            // count as the value.
                            count = b.Aliases.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }

                    if (a.Sizes != null && b.Sizes != null)
                    {
                        if (a.Sizes.Count == b.Sizes.Count)
                        {
                            // Only Guid keys are checked here, so two records whose sizes share
                            // keys but hold different settings compare as equal.
                            foreach (System.Guid key in b.Sizes.Keys)
                            {
                                if (!a.Sizes.ContainsKey(key))
                                {
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.MediaSize, key.ToString());
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaSizes),
                                b.Sizes.Count.ToString());
                            retval = 1;
                        }
                    }
                    else if (a.Sizes != null || b.Sizes != null)
                    {
                        string invalidInstance = string.Empty;
                        int count = 0;
                        // If b's size list is null, count stays 0, so the value listed is "0" and
                        // a's count appears only in the label.
                        if (a.Sizes != null)
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, a.Sizes.Count);
                        }
                        else
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, "0");
                            count = b.Sizes.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }
                    break;
                // Version522 runs the same checks as Version523.
                case ImportContext.Version522:
                    // This case is identical to Version523, including the absence of an ID check.
                    // A record whose fields all match but whose ID differs returns 0.
                    if (a.Name != b.Name)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, System.Convert.ToString((object)b.Name));
                        retval = 1;
                    }
                    if (a.UserDefined != b.UserDefined)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaUserDefined, b.UserDefined.ToString());
                        retval = 1;
                    }

                    if (a.Priority != b.Priority)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaPriority, b.Priority.ToString());
                        retval = 1;
                    }

                    // InstallationVersion is included here as well, so two records that differ
                    // only in version give one entry and return 1.
                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaVersion, System.Convert.ToString(b.InstallationVersion));
                        retval = 1;
                    }

                    if (a.Aliases != null && b.Aliases != null)
                    {
                        if (a.Aliases.Count == b.Aliases.Count)
                        {
                            // An alias of b that is missing from a is listed once for each time it
                            // occurs in b, so duplicates in b can produce repeated entries.
                            foreach (string alias in b.Aliases)
                            {
                                if (!a.Aliases.Contains(alias))
                                {
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaAliases, alias);
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaAliases),
                                b.Aliases.Count.ToString());
                            retval = 1;
                        }
                    }
                    else if (a.Aliases != null || b.Aliases != null)
                    {
                        string invalidInstance = string.Empty;
                        int count = 0;
                        if (a.Aliases != null)
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, a.Aliases.Count);
                        }
                        else
                        {
                            // When a's alias list is null, the label is formatted with the literal
                            // "0" and b's count is the listed value.
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfAliases, "0");
                            count = b.Aliases.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }

                    if (a.Sizes != null && b.Sizes != null)
                    {
                        if (a.Sizes.Count == b.Sizes.Count)
                        {
                            // Only key membership is tested. With equal counts, each missing key
                            // of b gives one entry.
                            foreach (System.Guid key in b.Sizes.Keys)
                            {
                                if (!a.Sizes.ContainsKey(key))
                                {
                                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.MediaSize, key.ToString());
                                    retval = 1;
                                }
                            }
                        }
                        else
                        {
                            QuarorioComparerHelper.AddDifference(
                                differences,
                                string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.MediaSizes),
                                b.Sizes.Count.ToString());
                            retval = 1;
                        }
                    }
                    else if (a.Sizes != null || b.Sizes != null)
                    {
                        string invalidInstance = string.Empty;
                        int count = 0;
                        if (a.Sizes != null)
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, a.Sizes.Count);
                        }
                        else
                        {
                            invalidInstance = string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfSizes, "0");
                            // When a's size list is null, the value is b's size count. For
                            // example, 3 sizes in b give the value "3".
                            count = b.Sizes.Count;
                        }
                        QuarorioComparerHelper.AddDifference(differences, invalidInstance, count.ToString());
                        retval = 1;
                    }
                    break;
            }
            // For a context with no matching case, retval is still 0 here, so two non-null records
            // compare as equal and the list stays empty.
            return retval;
        }
        #endregion
    }
}
