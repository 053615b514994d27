/*
 * Decides whether an imported spot color detail matches an existing one, and the fields it checks
 * depend on the ImportContext given to the constructor. Both CompareTo overloads use the same
 * per-context rules. Version522 checks spot set type, version, input path and selected spot color,
 * Version523 adds the creator, and Full and any other context add ID, activation status, default
 * calibration container and installation version. Input paths go through
 * ImportFilesComparer.AreEqual when both sets are External and through != when neither is. Each
 * overload ends by letting QuarorioComparerHelper.CheckRelatedCalibrationSets override the outcome
 * whenever the calibration container lists do not compare as Equal.
 */
using System;
using System.Collections.Generic;
using BasicTools.Files;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// The only state is the import context fixed at construction, which both overloads read to
    /// pick their branch and never change.
    /// </summary>
    internal class QuarorioSpotColorDetailComparer : IQuarorioTypeComparer<SpotColorDetail>
    {
        /// <summary>
        /// Selects the switch branch in both overloads; an enum value not named in a case falls
        /// through to the Full branch.
        /// </summary>
        private readonly ImportContext _importContext;

        public QuarorioSpotColorDetailComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        /// <summary>
        /// The return value is an int cast from QuarorioCompareResult, not an ordering, so it
        /// should be tested against those enum values rather than by sign.
        /// </summary>
        public int CompareTo(SpotColorDetail a, SpotColorDetail b)
        {
            // Both arguments must be non-null, so a pair of nulls is not treated as equal here;
            // the exception carries no parameter name.
            if (a == null || b == null)
            {
                throw new ArgumentNullException();
            }

            // Starting at NotEqual means a field mismatch needs no assignment; each branch only
            // sets Equal when all of its conditions hold.
            int result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;

            switch (_importContext)
            {
                // Version522 ignores Creator, ID, activation status, default calibration container
                // and installation version.
                case ImportContext.Version522:
                    // Stays true when only one side is External, because then no path is compared;
                    // the SpotSetType check below already fails for such a pair, so it still ends
                    // NotEqual unless the calibration check replaces that value.
                    bool equalInputPath = true;                   

                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)    // If the spot set is External, the input path must be equal
                    {
                        // External paths are judged by ImportFilesComparer.AreEqual instead of by
                        // !=, so that helper's notion of equality, not the exact value, decides
                        // this case.
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            equalInputPath = false;
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)   // If it's an internal one, the input paths must be identical.
                    {
                        // Non-External paths use the != operator directly, with no file comparison
                        // helper involved.
                        if (a.InputPath != b.InputPath)
                        {
                            equalInputPath = false;
                        }
                    }

                    // All four fields and the path flag must match to reach Equal; a single
                    // mismatch leaves the NotEqual start value in place.
                    if (a.SpotSetType == b.SpotSetType && a.Version == b.Version &&
                        equalInputPath && a.SelectedSpotColor == b.SelectedSpotColor)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal; //all are ok
                    }

                    // Runs whatever the field outcome was, and any non-Equal value it returns
                    // replaces result, even an Equal already set. Example: all fields match
                    // (result Equal) and the helper returns NotEqual, so NotEqual is returned. If
                    // the fields differ and the helper returns Equal, NotEqual stays.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs);
                    if (sectionResult != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult;
                    }

                    break;

                // Same rules as Version522, except that Creator must also match.
                case ImportContext.Version523:
                    // Each case uses its own variable name because all case sections of a C#
                    // switch share one scope, so reusing equalInputPath would not compile.
                    bool equalInputPath2 = true;
                    
                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)    // If the spot set is External, the input path must be equal
                    {
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            equalInputPath2 = false;
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)   // If it's an internal one, the input paths must be identical.
                    {
                        if (a.InputPath != b.InputPath)
                        {
                            equalInputPath2 = false;
                        }
                    }

                    // Creator joins the Version522 conditions; the path flag from above still
                    // covers both External and non-External pairs.
                    if (a.SpotSetType == b.SpotSetType && a.Creator == b.Creator && a.Version == b.Version &&
                        equalInputPath2 && a.SelectedSpotColor == b.SelectedSpotColor)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal; //all are ok
                    }

                    // Same override rule as in the Version522 branch: a non-Equal calibration
                    // result wins over the field outcome.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult1 = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs);
                    if (sectionResult1 != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult1;
                    }

                    break;

                // Full and every context not listed above use the widest set of fields, including
                // the ID and installation data.
                case ImportContext.Full:
                default:
                    bool equalInputPath3 = true;

                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)    // If the spot set is External, the input path must be equal
                    {
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            equalInputPath3 = false;
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)   // If it's an internal one, the input paths must be identical.
                    {
                        if (a.InputPath != b.InputPath)
                        {
                            equalInputPath3 = false;
                        }
                    }

                    // All nine conditions must hold. DefaultCaliContainerID is compared as one
                    // value here, while the full container ID lists are left to the helper below.
                    if (a.ID == b.ID && a.SpotSetType == b.SpotSetType && a.Creator == b.Creator &&
                        a.ActivationStatus == b.ActivationStatus && a.Version == b.Version &&
                        equalInputPath3 && a.SelectedSpotColor == b.SelectedSpotColor && a.DefaultCaliContainerID == b.DefaultCaliContainerID &&
                        a.InstallationVersion == b.InstallationVersion)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal; //all are ok
                    }

                    // Same override rule again, so an Equal from the field check can still turn
                    // into the helper's non-Equal result.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult2 = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs);
                    if (sectionResult2 != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult2;
                    }

                    break;
            }
            // Can be Equal, NotEqual or any other non-Equal value that CheckRelatedCalibrationSets
            // produced.
            return result;
        }
        /// <summary>
        /// Checks the same fields per context as the first overload but does not stop at the first
        /// mismatch. Every differing field is added to differences under a resource label, holding
        /// the value taken from b.
        /// </summary>
        public int CompareTo(SpotColorDetail a, SpotColorDetail b, out List<KeyValuePair<string, string>> differences)
        {
            // Throws before differences is assigned, so the out parameter receives no list on null
            // input.
            if (a == null || b == null)
            {
                throw new ArgumentNullException();
            }

            // Starts at Equal, the reverse of the first overload. Each failed check lowers it to
            // NotEqual and nothing raises it again, so one mismatch decides the outcome.
            int result = (int) QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;
            // Created fresh on each call and filled in check order, so entries follow the field
            // order of the branch that runs.
            differences = new List<KeyValuePair<string, string>>();

            switch (_importContext)
            {
                case ImportContext.Version522:
                    // The spot set type is stored via ToString, so the entry holds the enum
                    // member's name rather than a number.
                    if (a.SpotSetType != b.SpotSetType)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SpotSetType, b.SpotSetType.ToString());
                    }

                    if (a.Version != b.Version)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Version, b.Version);
                    }

                    // At most one path entry is recorded. When only one side is External, no path
                    // entry is added, because the SpotSetType entry above already marks the pair
                    // as different.
                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)   // If the spot set is External, the input path must be equal
                    {
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)  // If it's an internal one, the input paths must be identical.
                    {
                        if (a.InputPath != b.InputPath)
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }


                    // The selected spot color is passed to AddDifference as it is, without
                    // ToString, unlike the enum-typed fields.
                    if (a.SelectedSpotColor != b.SelectedSpotColor)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SelectedSpotColor, b.SelectedSpotColor);
                    }

                    // The helper gets the same differences list and the SpotColor label, so any
                    // calibration entries it adds come after the field entries. A non-Equal result
                    // from it replaces result, as in the first overload.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs, QuarorioExportImportResource.SpotColor, differences);
                    if (sectionResult != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult;
                    }

                    break;

                case ImportContext.Version523:
                    // Adds a Creator check to the Version522 list, so entries come in the order
                    // type, creator, version, path, spot color, then calibration sets.
                    if (a.SpotSetType != b.SpotSetType)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SpotSetType, b.SpotSetType.ToString());
                    }

                    if (a.Creator != b.Creator)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Creator, b.Creator.ToString());
                    }

                    if (a.Version != b.Version)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Version, b.Version);
                    }

                    // Same External and non-External path split as in the Version522 branch,
                    // recording b's path on a mismatch.
                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)
                    {
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)
                    {
                        if (a.InputPath != b.InputPath)
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }

                    if (a.SelectedSpotColor != b.SelectedSpotColor)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SelectedSpotColor, b.SelectedSpotColor);
                    }

                    // Same override rule: a non-Equal calibration result is returned even if every
                    // field above matched.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult1 = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs, QuarorioExportImportResource.SpotColor, differences);
                    if (sectionResult1 != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult1;
                    }

                    break;

                case ImportContext.Full:
                default:
                    // ID is checked first, so an ID mismatch is always the first entry in
                    // differences.
                    if (a.ID != b.ID)
                    {
                        result = (int) QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_ID, b.ID.ToString());
                    }

                    if (a.SpotSetType != b.SpotSetType)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SpotSetType, b.SpotSetType.ToString());
                    }

                    if (a.Creator != b.Creator)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Creator, b.Creator.ToString());
                    }

                    // Activation status is checked only in this branch and is recorded by its
                    // ToString form.
                    if (a.ActivationStatus != b.ActivationStatus)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_ActivationStatus, b.ActivationStatus.ToString());
                    }

                    if (a.Version != b.Version)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Version, b.Version);
                    }

                    if (a.SpotSetType == SpotDbType.External && b.SpotSetType == SpotDbType.External)   // If the spot set is External, the input path must be equal
                    {
                        if (!ImportFilesComparer.AreEqual(a.InputPath, b.InputPath))
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }
                    else if (a.SpotSetType != SpotDbType.External && b.SpotSetType != SpotDbType.External)  // If it's an internal one, the input paths must be identical.
                    {
                        if (a.InputPath != b.InputPath)
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_InputPath, b.InputPath);
                        }
                    }

                    if (a.SelectedSpotColor != b.SelectedSpotColor)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_SelectedSpotColor, b.SelectedSpotColor);
                    }

                    // The default calibration container is compared as a single ID and recorded
                    // through ToString.
                    if (a.DefaultCaliContainerID != b.DefaultCaliContainerID)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_DefaultCaliContainer, b.DefaultCaliContainerID.ToString());
                    }

                    if (a.InstallationVersion != b.InstallationVersion)
                    {
                        result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Version, b.InstallationVersion.ToString());
                    }

                    // Same override rule. For example, if every field matches, result is still
                    // Equal here, but the helper returning NotEqual makes NotEqual the final
                    // value, alongside whatever the helper put in differences.
                    QuarorioComparerConstantsEnums.QuarorioCompareResult sectionResult2 = QuarorioComparerHelper.CheckRelatedCalibrationSets(a.CaliContainerIDs, b.CaliContainerIDs, QuarorioExportImportResource.SpotColor, differences);
                    if (sectionResult2 != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                    {
                        result = (int)sectionResult2;
                    }

                    break;
            }

            return result;
        }
    }
}
