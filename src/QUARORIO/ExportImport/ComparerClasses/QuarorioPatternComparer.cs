/*
 * Compares two patterns using a set of fields chosen by the import context given at construction,
 * treating two nulls as equal and one null as different. Full checks description, expression,
 * identifier, name, the user-defined flag and the parts, properties, wizard and XML strings.
 * Version523 drops those four XML strings, and Version522 looks only at the name. Expressions are
 * compared on what the helper's CheckPatternExpression returns for each side. The overload with an
 * out list records, for each mismatch, a key naming the field and b's value, and both overloads
 * return only 0 or 1.
 */
using System.Collections.Generic;

using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Types;


namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Comparer class for Quarorio Pattern.
    /// </summary>
    class QuarorioPatternComparer : IQuarorioTypeComparer<Pattern>
    {
        /// <summary>
        /// Selects which fields count in both overloads; the parameterless constructor leaves it at
        /// the enum's default value.
        /// </summary>
        private ImportContext _importContext;
        public QuarorioPatternComparer() { }

        public QuarorioPatternComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        #region IQuarorioComparer Members
        /// <summary>
        /// Method implents the logic for comparing two pattern instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(Pattern a, Pattern b)
        {
            // Full, Version523 and Version522 are handled in this overload, with the same
            // fields as the overload with differences.
            int retval = 1;
            if (a == null && b == null)
            {
                return 0;
            }

            if (a == null || b == null)
            {
                return retval;
            }

            // If the context matches none of the cases, no field is compared. This overload then
            // returns 1 for two non-null patterns, because retval started at 1, while the overload
            // with differences returns 0.
            switch (_importContext)
            {
                case ImportContext.Full:
                    // All nine fields must match for 0, and expressions are compared on the
                    // helper's results rather than on the raw strings.
                    if (a.Description == b.Description
                        && QuarorioComparerHelper.CheckPatternExpression(a.Expression) == QuarorioComparerHelper.CheckPatternExpression(b.Expression)
                        && a.ID == b.ID
                        && a.Name == b.Name
                        && a.PartsXml == b.PartsXml
                        && a.PropertiesXml == b.PropertiesXml
                        && a.UserDefined == b.UserDefined
                        && a.WizardXml == b.WizardXml
                        && a.XML == b.XML)
                    {
                        retval = 0;
                    }
                    break;
                case ImportContext.Version523:
                    // Only the five non-XML fields decide the match here, so differences only in
                    // PartsXml, PropertiesXml, WizardXml or XML are ignored.
                    if (a.Description == b.Description
                        && QuarorioComparerHelper.CheckPatternExpression(a.Expression) == QuarorioComparerHelper.CheckPatternExpression(b.Expression)
                        && a.ID == b.ID
                        && a.Name == b.Name
                        && a.UserDefined == b.UserDefined)
                    {
                        retval = 0;
                    }
                    break;
                case ImportContext.Version522:
                    // Only the name matters here, so two patterns with the same name but different
                    // identifiers count as equal.
                    if (a.Name == b.Name)
                    {
                        retval = 0;
                    }
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Method implents the logic for comparing two pattern instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <param name="differences">Differences.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(Pattern a, Pattern b, out List<KeyValuePair<string, string>> differences)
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
                // A single entry describes the one-sided null instead of per-field entries.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Pattern,
                                                   QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }
            // The helper runs once per side before the switch, and both the Full and Version523
            // cases reuse these results.
            string expressionA = QuarorioComparerHelper.CheckPatternExpression(a.Expression);
            string expressionB = QuarorioComparerHelper.CheckPatternExpression(b.Expression);
            switch (_importContext)
            {
                case ImportContext.Full:
                    // The checks are independent, so every mismatching field adds an entry while
                    // retval stays 1. For example, a different name and description under Full add
                    // two entries and return 1.
                    if (a.Description != b.Description)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternDescription, b.Description);
                    }

                    if (expressionA != expressionB)
                    {
                        retval = 1;
                        // The comparison uses the helper's results, but the recorded value is b's
                        // raw expression.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternExpression, b.Expression);
                    }

                    if (a.ID != b.ID)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternID, b.ID.ToString());
                    }

                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternName, b.Name);
                    }

                    if (a.PartsXml != b.PartsXml)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternPartsXml, b.PartsXml);
                    }

                    if (a.PropertiesXml != b.PropertiesXml)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternPropertiesXml, b.PropertiesXml);
                    }

                    if (a.UserDefined != b.UserDefined)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternUserDefined, b.UserDefined.ToString());
                    }

                    if (a.WizardXml != b.WizardXml)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternWizardXml, b.WizardXml);
                    }

                    if (a.XML != b.XML)
                    {
                        retval = 1;
                        // The XML text difference is recorded under the PatternPartsXml key.
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternPartsXml, b.XML);
                    }
                    break;
                case ImportContext.Version523:
                    if (a.Description != b.Description)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternDescription, b.Description);
                    }

                    if (expressionA != expressionB)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternExpression, b.Expression);
                    }

                    if (a.ID != b.ID)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternID, b.ID.ToString());
                    }

                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternName, b.Name);
                    }

                    if (a.UserDefined != b.UserDefined)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternUserDefined, b.UserDefined.ToString());
                    }

                    break;
                // Mirrors the Version522 case of the other overload by recording only a name
                // mismatch.
                case ImportContext.Version522:
                    if (a.Name != b.Name)
                    {
                        retval = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.PatternName, b.Name);
                    }
                    break;
            }

            // The result is 0 or 1, regardless of how many entries were added.
            return retval;
        }
        #endregion
    }
}
