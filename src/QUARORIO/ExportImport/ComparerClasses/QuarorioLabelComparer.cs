/*
 * Decides whether two label type instances match on their category, content, group and show types.
 * Two nulls count as equal and one null as different. The two-argument overload only yields 0 or
 * 1. The overload with an out list also records, for each mismatching field, a key naming the
 * field and the string form of b's value, so callers that need to show what changed should use it.
 */
using System.Collections.Generic;

using QUARORIO.CPTypes.Label;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Comparer class for Quarorio LabelType.
    /// </summary>
    class QuarorioLabelComparer : IQuarorioTypeComparer<LabelType>
    {
        #region IQuarorioComparer Members
        /// <summary>
        /// Method implents the logic for comparing two LabelType instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(LabelType a, LabelType b)
        {
            // Starts at 1 so that any field mismatch below simply leaves the result as different.
            int retval = 1;
            if (a == null && b == null)
            {
                return 0;
            }
            // Exactly one null side counts as a difference, because the both-null case has already
            // returned 0.
            if (a == null || b == null)
            {
                return retval;
            }
            
            // All four type fields must be equal for a match, and a single mismatch is enough for
            // 1.
            if (a.LabelCategoryType == b.LabelCategoryType
                && a.LabelContentType == b.LabelContentType
                && a.LabelGroupType == b.LabelGroupType
                && a.LabelShowType == b.LabelShowType)
            {
                retval = 0;
            }           
            return retval;
        }

        /// <summary>
        /// Method implents the logic for comparing two LabelType instances.
        /// </summary>
        /// <param name="a">Instance - a.</param>
        /// <param name="b">Instance - b.</param>
        /// <param name="differences">Differences.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(LabelType a, LabelType b, out List<KeyValuePair<string, string>> differences)
        {
            int retval = 0;
            // The list is created before the null checks, so callers always get a non-null list,
            // which is empty when the instances match.
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return retval;
            }

            if (a == null || b == null)
            {
                // A single entry keyed by the label resource describes the null side instead of
                // per-field entries.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Label,
                                                   QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }
          
            // Each check is independent, so every mismatching field gets its own entry while the
            // result stays 1. For example, differing category and show types give two entries and
            // a return of 1.
            if (a.LabelCategoryType != b.LabelCategoryType)
            {
                retval = 1;
                // The recorded value is b's, so the list shows the second instance's side.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelCategoryType, b.LabelCategoryType.ToString());
            }

            if (a.LabelContentType != b.LabelContentType)
            {
                retval = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelContentType, b.LabelContentType.ToString());
            }

            if (a.LabelGroupType != b.LabelGroupType)
            {
                retval = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelGroupType, b.LabelGroupType.ToString());
            }

            if (a.LabelShowType != b.LabelShowType)
            {
                retval = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelShowType, b.LabelShowType.ToString());
            }
          
            return retval;
        }
        #endregion
    }
}
