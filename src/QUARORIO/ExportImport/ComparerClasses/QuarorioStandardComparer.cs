/*
 * Decides whether two Standard objects match for import, choosing the fields to check by the
 * ImportContext given at construction. Version522 looks only at the name. Version523 and Full
 * check ID, name, description, input and output CS, installation version and creator, then compare
 * the StdProofControl dictionaries through CompareProofControlStandards. The overload that fills a
 * differences list also checks DefaultControlStrip and records each mismatching field with the
 * value from b. In both overloads, two nulls count as equal and a single null as unequal.
 */
using System.Collections.Generic;
using QUARORIO.CP.Standard;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Compares two standards and returns 0 when equal and 1 when not, rather than the
    /// QuarorioCompareResult values used by the spot color comparer.
    /// </summary>
    internal class QuarorioStandardComparer : IQuarorioTypeComparer<Standard>
    {
        /// <summary>
        /// Stays at the enum's default value (0) when the parameterless constructor is used.
        /// Neither switch below has a default case, so a context that matches no case skips every
        /// field check.
        /// </summary>
        private readonly ImportContext _importContext;

        /// <summary>
        /// Gives a comparer whose context is the enum default, so which branch runs depends on
        /// which ImportContext member has the value 0.
        /// </summary>
        public QuarorioStandardComparer()
        {
            
        }

        public QuarorioStandardComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        /// <summary>
        /// Never throws on null: two nulls return 0 and a single null returns 1.
        /// </summary>
        public int CompareTo(Standard a, Standard b)
        {
            // Starting at 1 means a branch only has to set 0 on a match; a context that matches no
            // case therefore returns 1 for any non-null pair.
            int result = 1;

            if (a == null && b == null)
            {
                return 0;
            }

            if (a == null || b == null)
            {
                return result;
            }
            
            switch (_importContext)
            {
                // Name alone decides the outcome in this context.
                case ImportContext.Version522:
                    if (a.Name == b.Name)
                    {
                        result = 0;
                    }

                    break;
                
                case ImportContext.Version523:
                    // All seven fields must match to reach 0.
                    if (a.ID == b.ID && a.Name == b.Name && a.Description == b.Description && a.InputCS == b.InputCS &&
                        a.OutputCS == b.OutputCS && a.InstallationVersion == b.InstallationVersion &&
                        a.Creator == b.Creator)
                    {
                        result = 0;
                    }

                    // Runs after the field check, so a proof control mismatch forces 1 even when
                    // every field matched, but it can never turn a field mismatch into 0. It is
                    // called without a list, so differences is null inside it.
                    if (CompareProofControlStandards(a.StdProofControl, b.StdProofControl) == 1)
                    {
                        result = 1;
                    }
                    
                    break;

                // Same checks as the Version523 branch.
                case ImportContext.Full:
                    if (a.ID == b.ID && a.Name == b.Name && a.Description == b.Description && a.InputCS == b.InputCS &&
                        a.OutputCS == b.OutputCS && a.InstallationVersion == b.InstallationVersion &&
                        a.Creator == b.Creator)
                    {
                        result = 0;
                    }

                    if (CompareProofControlStandards(a.StdProofControl, b.StdProofControl) == 1)
                    {
                        result = 1;
                    }
                    
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Collects every mismatch instead of stopping at the first, pairing a resource label with
        /// the value from b.
        /// </summary>
        public int CompareTo(Standard a, Standard b, out List<KeyValuePair<string, string>> differences)
        {
            // Starts at 0. Each failed check sets it to 1 and nothing resets it, so a single
            // mismatch is enough for 1.
            int result = 0;

            // Allocated before the null checks, so the caller gets an empty list when either
            // argument is null.
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return result;
            }

            if (a == null || b == null)
            {
                return 1;
            }
            
            switch (_importContext)
            {
                case ImportContext.Version522:
                    // Only the name is checked and recorded for this context.
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardName, b.Name);
                    }
                    break;
                
                case ImportContext.Version523:
                    if (a.ID != b.ID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardID, b.ID.ToString());
                    }
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardName, b.Name);
                    }
                    if (a.Creator != b.Creator)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardCreator, b.Creator.ToString());
                    }
                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardInstallationVersion, b.InstallationVersion);
                    }
                    if (a.Description != b.Description)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDescription, b.Description);
                    }
                    if (a.InputCS != b.InputCS)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardInputCS, b.InputCS.ToString());
                    }
                    if (a.OutputCS != b.OutputCS)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardOutputCS, b.OutputCS.ToString());
                    }
                    // DefaultControlStrip is part of the checks in this overload.
                    if (a.DefaultControlStrip != b.DefaultControlStrip)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDefaultControlStrip, b.DefaultControlStrip);
                    }

                    // Passes the same list along, so proof control entries are added after the
                    // field entries.
                    if (CompareProofControlStandards(a.StdProofControl, b.StdProofControl, differences) == 1)
                    {
                        result = 1;
                    }
                    break;
                
                case ImportContext.Full:
                    if (a.ID != b.ID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardID, b.ID.ToString());
                    }
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardName, b.Name);
                    }
                    if (a.Creator != b.Creator)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardCreator, b.Creator.ToString());
                    }
                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardInstallationVersion, b.InstallationVersion);
                    }
                    if (a.Description != b.Description)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDescription, b.Description);
                    }
                    if (a.InputCS != b.InputCS)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardInputCS, b.InputCS.ToString());
                    }
                    if (a.OutputCS != b.OutputCS)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardOutputCS, b.OutputCS.ToString());
                    }
                    if (a.DefaultControlStrip != b.DefaultControlStrip)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDefaultControlStrip, b.DefaultControlStrip);
                    }
                    // Same proof control step as in Version523, adding its entries to the same
                    // list.
                    if (CompareProofControlStandards(a.StdProofControl, b.StdProofControl, differences) == 1)
                    {
                        result = 1;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Compares two proof control dictionaries keyed by Guid and returns 0 for a match or 1
        /// otherwise. differences is optional and defaults to null.
        /// </summary>
        private int CompareProofControlStandards(Dictionary<System.Guid, StandardProofControl> a,
            Dictionary<System.Guid, StandardProofControl> b, List<KeyValuePair<string, string>> differences = null)
        {
            int result = 0;

            // A count mismatch is recorded with b's count and skips the entry comparison entirely.
            if (a.Count != b.Count)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardStdProofControlCount, b.Count.ToString());
            }
            else
            {
                // With equal counts and unique dictionary keys, finding every key of a in b means
                // both hold the same key set, so only a needs to be walked.
                foreach (KeyValuePair<System.Guid, StandardProofControl> item in a)
                {
                    // A missing key records the ID of a's entry and ends the loop, so later
                    // entries are not examined. Example: a has keys k1 and k2, b has k1 and k3; k1
                    // is compared, k2 is missing, and the loop stops there.
                    if (!b.ContainsKey(item.Key))
                    {
                        result = 1;
                        if (differences != null)
                        {
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardStdProofControl, item.Value.ID.ToString());    
                        }
                        break;
                    }

                    // Entries under the same key are compared with StandardProofControl.AreEqual.
                    // Unlike a missing key, an unequal pair does not stop the loop, so several
                    // unequal entries can each be recorded.
                    if (!StandardProofControl.AreEqual(item.Value, b[item.Key]))
                    {
                        result = 1;
                        if (differences != null)
                        {
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardStdProofControl, item.Value.ID.ToString());
                        }
                    }
                }
            }

            return result;
        }
    }
}
