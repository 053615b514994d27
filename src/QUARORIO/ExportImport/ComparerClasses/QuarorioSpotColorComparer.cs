/*
 * Compares two spot colours using a set of fields chosen by the import context given at
 * construction, treating two nulls as equal and one null as different. Version522 checks only the
 * name, and Version523 adds description, installation version and creator. Full, and any other
 * context value, also checks the identifier. The overload with an out list applies the same rules
 * per field and records a key naming each mismatching field with b's value. Both overloads return
 * only 0 or 1.
 */
using System.Collections.Generic;

using QUARORIO.CP.SpotColors;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Comparer class for QuarorioSpotColor.
    /// </summary>
    class QuarorioSpotColorComparer : IQuarorioTypeComparer<SpotColor>
    {
        /// <summary>
        /// Fixed at construction, so a single instance always compares with the same field set.
        /// </summary>
        private readonly ImportContext _importContext;
        public QuarorioSpotColorComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        #region IQuarorioComparer Members
        /// <summary>
        /// Method implents the logic for comparing two SpotColor instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(SpotColor a, SpotColor b)
        {
            // Two null spot colours are equal; exactly one null side is a difference, as in the
            // overload with differences.
            if (a == null || b == null)
            {
                // Returns 0 only when both are null; from here on, both sides can be dereferenced
                // safely by the checks below.
                return a == null && b == null ? 0 : 1;
            }
            // Starts at 1 so that a case whose fields don't all match leaves the result as
            // different.
            int retval = 1;
            switch (_importContext)
            {
                case ImportContext.Version522:
                    // Only the name decides here, so same-named colours with different identifiers
                    // or creators count as equal.
                    if (a.Name == b.Name)
                    {
                        retval = 0;
                    }
                    break;
                case ImportContext.Version523:
                    // The identifier is left out of this context, so matching name, description,
                    // installation version and creator are enough for 0.
                    if (a.Name == b.Name &&
                        a.Description == b.Description &&
                        a.InstallationVersion == b.InstallationVersion &&
                        a.Creator == b.Creator)
                    {
                        retval = 0;
                    }
                    break;
                case ImportContext.Full:
                    // The strictest set: all five fields, including the identifier, must match.
                    if (a.ID == b.ID &&
                        a.Name == b.Name &&
                        a.Description == b.Description &&
                        a.InstallationVersion == b.InstallationVersion &&
                        a.Creator == b.Creator)
                    {
                        retval = 0;
                    }
                    break;
                // Context values not listed above get the same five-field check as Full, so they
                // are never compared more loosely.
                default:
                    if (a.ID == b.ID &&
                        a.Name == b.Name &&
                        a.Description == b.Description &&
                        a.InstallationVersion == b.InstallationVersion &&
                        a.Creator == b.Creator)
                    {
                        retval = 0;
                    }
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Method implents the logic for comparing two SpotColor instances.
        /// </summary>
        /// <param name="a">Instance - a.</param>
        /// <param name="b">Instance - b.</param>
        /// <param name="differences">Differences.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(SpotColor a, SpotColor b, out List<KeyValuePair<string, string>> differences)
        {
            int retval = 0;
            // Created before the null checks, so callers always receive a non-null list.
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return retval;
            }

            if (a == null || b == null)
            {
                // When one side is null, a single entry keyed by the spot colour resource stands
                // in for the per-field entries.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.SpotColor, QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }
            switch (_importContext)
            {
                case ImportContext.Version522:
                    // Matches the Version522 case of the other overload, which also looks only at
                    // the name.
                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, b.Name);
                    }
                    break;
                case ImportContext.Version523:
                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, b.Name);
                    }

                    // Each check is independent, so a different creator and description add two
                    // entries while the result stays 1.
                    if (a.Creator != b.Creator)
                    {
                        retval = 1;
                        // Creator is converted with ToString for the entry, whereas installation
                        // version and description are recorded as they are.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SpotColorCreator, b.Creator.ToString());
                    }

                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SpotColorInstallationVersion, b.InstallationVersion);
                    }

                    if (a.Description != b.Description)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Description, b.Description);
                    }
                    break;
                // Full and any unlisted context share this branch, which matches the default case
                // of the other overload.
                case ImportContext.Full:
                default:
                    if (a.ID != b.ID)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_ID, b.ID.ToString());
                    }

                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, b.Name);
                    }

                    if (a.Creator != b.Creator)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SpotColorCreator, b.Creator.ToString());
                    }

                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SpotColorInstallationVersion, b.InstallationVersion);
                    }

                    if (a.Description != b.Description)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Description, b.Description);
                    }
                    break;
            }

            return retval;
        }
        #endregion
    }
}
