/*
 * Compares pairs of import/export entities (smart hotfolder rules, channel mapping rules, label
 * templates, advanced media settings and calibration container bindings) and reports whether they
 * match. A result of 0 means equal and 1 means different, and no method here returns a negative
 * value, so the results express equality rather than ordering. Each comparer has a plain overload
 * and one that fills an out list of name/value pairs through QuarorioComparerHelper.AddDifference.
 * For field mismatches the recorded value is the one from the second argument b. The rule
 * comparers pair nested detail lists by ID in a private helper. The binding comparer picks its
 * field checks from the ImportContext given to its constructor.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Compares smart hotfolder rules on their scalar fields and then on their RuleMappingDetails
    /// list, both through the same private detail helper.
    /// </summary>
    class QuarorioSmartHotfolderRuleComparer : IQuarorioTypeComparer<SmartHotfolderRuleEntity>
    {
        /// <summary>
        /// Gives a yes/no answer without reporting differences. Because &amp;&amp; short-circuits,
        /// the detail list is only compared once ID, Name, SearchType, Folder and the error flag
        /// already agree.
        /// </summary>
        public int CompareTo(SmartHotfolderRuleEntity a, SmartHotfolderRuleEntity b)
        {
            // Starts as "different", so only a full match of every condition below turns it into
            // 0.
            int returnValue = 1;

            // Two null rules count as equal, and exactly one null side counts as different
            // whichever side it is on.
            if (a == null && b == null)
            {
                return 0;
            }
            else if (a == null || b == null)
            {
                return returnValue;
            }

            if (a.ID == b.ID
                && a.Name == b.Name
                && a.SearchType == b.SearchType
                && a.Folder == b.Folder
                && a.PutJobInErrorInCaseNoRuleApplied == b.PutJobInErrorInCaseNoRuleApplied
                && CompareRuleMappingDetails(a.RuleMappingDetails, b.RuleMappingDetails) == 0
                )
            {
                returnValue = 0;
            }
            return returnValue;
        }


        /// <summary>
        /// Does not stop at the first mismatch: every differing field adds an entry and sets the
        /// result to 1, so the caller sees all differences in one pass. For example, if only Name
        /// and Folder differ, the list gets two entries holding b's name and folder, and the method
        /// returns 1.
        /// </summary>
        public int CompareTo(SmartHotfolderRuleEntity a, SmartHotfolderRuleEntity b, out List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;
            // The list is created before the null checks, so callers always get a non-null list.
            // When only one side is null, that mismatch is returned as 1 but is not recorded as an
            // entry.
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            // Each field check is independent, so a failed check never skips the checks after it.
            if (a.ID != b.ID)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleId, b.ID.ToString());
                returnValue = 1;
            }

            if (a.Name != b.Name)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleName, b.Name.ToString());
                returnValue = 1;
            }

            if (a.SearchType != b.SearchType)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderSearchType, Convert.ToString(b.SearchType));
                returnValue = 1;
            }

            if (a.Folder != b.Folder)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderSearchFolder, Convert.ToString(b.Folder));
                returnValue = 1;
            }

            if (a.PutJobInErrorInCaseNoRuleApplied != b.PutJobInErrorInCaseNoRuleApplied)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderPutJobInErrorInCaseNoRuleApplied, Convert.ToString(b.PutJobInErrorInCaseNoRuleApplied));
                returnValue = 1;
            }

            // The same list is passed down, so detail-level differences are appended after the
            // rule-level ones.
            if (CompareRuleMappingDetails(a.RuleMappingDetails, b.RuleMappingDetails, differences) == 1)
            {
                returnValue = 1;
            }

            return returnValue;
        }

        /// <summary>
        /// Pairs the details of a with those of b by ID and compares their fields. When called from
        /// the plain CompareTo, differences is null and is handed to AddDifference unchanged.
        /// </summary>
        private int CompareRuleMappingDetails(List<SmartHotfolderRuleDetailsEntity> a, List<SmartHotfolderRuleDetailsEntity> b, List<KeyValuePair<string, string>> differences = null)
        {
            int returnValue = 0;

            // A null list and an empty list are not treated alike: a null list against an empty
            // list returns 1.
            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            // Equal counts are required before any detail is examined. A count mismatch records
            // b's count and returns 1 at once.
            if (a.Count == b.Count)
            {
                // For each detail of a, the whole of b is scanned. The inner loop does not break
                // on a match, so every b detail sharing that ID is compared and can add its own
                // entries.
                foreach (SmartHotfolderRuleDetailsEntity aRuleDetail in a)
                {
                    bool found = false;
                    foreach (SmartHotfolderRuleDetailsEntity bRuleDetail in b)
                    {
                        // Details are matched by ID, not by position, so the same details in a
                        // different order do not by themselves make two rules differ.
                        if (aRuleDetail.ID == bRuleDetail.ID)
                        {
                            found = true;
                            if (aRuleDetail.ImageRuleType != bRuleDetail.ImageRuleType)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.ImageRuleType.ToString());
                                returnValue = 1;
                            }

                            if (aRuleDetail.ImageRuleValue != bRuleDetail.ImageRuleValue)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.ImageRuleValue);
                                returnValue = 1;
                            }

                            if (aRuleDetail.ProofRuleType != bRuleDetail.ProofRuleType)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.ProofRuleType.ToString());
                                returnValue = 1;
                            }

                            if (aRuleDetail.ProofRuleValue != bRuleDetail.ProofRuleValue)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.ProofRuleValue);
                                returnValue = 1;
                            }

                            if (aRuleDetail.RuleSetId != bRuleDetail.RuleSetId)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.RuleSetId.ToString());
                                returnValue = 1;
                            }

                            if (aRuleDetail.Priority != bRuleDetail.Priority)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, bRuleDetail.Priority.ToString());
                                returnValue = 1;
                            }

                            // Spot sets are only compared when both sides have a list; if either
                            // is null, this check is skipped. Otherwise they differ when the
                            // counts differ or when some spot set of a has no entry in b with the
                            // same Active, Priority and Name. Matching is by existence, so a = {X,
                            // X} and b = {X, Y} pass, because both X entries of a find the same X
                            // in b.
                            if (aRuleDetail.SpotSets != null && bRuleDetail.SpotSets != null && (aRuleDetail.SpotSets.Count != bRuleDetail.SpotSets.Count ||
                                !aRuleDetail.SpotSets.All(x => 
                                bRuleDetail.SpotSets.Any(
                                y => 
                                y.Active == x.Active 
                                && y.Priority == x.Priority
                                && y.Name == x.Name))))
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetailSpotSetsDifference);
                                returnValue = 1;
                            }
                        }
                    }

                    // When a detail of a has no ID match in b, a message is built from its
                    // ImageRuleValue and ID, since b has nothing to report. The method then
                    // returns 1, so later details of a are not checked, while entries already
                    // added for earlier details remain.
                    if (!found)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail, string.Format(QuarorioExportImportResourceInternal.SmartHotfolderRuleDetailMissing, aRuleDetail.ImageRuleValue, aRuleDetail.ID));
                        return 1;
                    }
                }
            }
            else
            {
                QuarorioComparerHelper.AddDifference(differences, string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.SmartHotfolderRuleDetail), b.Count.ToString());
                return 1;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Follows the same pattern as the smart hotfolder comparer, but a channel mapping rule is
    /// compared only on ID, Name and its RuleMappingDetails.
    /// </summary>
    class QuarorioChannelMappingRuleComparer : IQuarorioTypeComparer<ChannelMappingRuleEntity>
    {
        /// <summary>
        /// Returns 0 only if ID and Name match and the detail lists compare equal. The detail
        /// comparison runs only after ID and Name agree.
        /// </summary>
        public int CompareTo(ChannelMappingRuleEntity a, ChannelMappingRuleEntity b)
        {
            int returnValue = 1;

            if (a == null && b == null)
            {
                return 0;
            }
            else if (a == null || b == null)
            {
                return returnValue;
            }

            if (a.ID == b.ID
                && a.Name == b.Name
                && CompareRuleMappingDetails(a.RuleMappingDetails, b.RuleMappingDetails) == 0
                )
            {
                returnValue = 0;
            }
            return returnValue;
        }


        /// <summary>
        /// Collects every mismatch instead of stopping at the first. For instance, a differing Name
        /// plus one matched detail with a differing AliasName give two entries and a result of 1.
        /// </summary>
        public int CompareTo(ChannelMappingRuleEntity a, ChannelMappingRuleEntity b, out List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            if (a.ID != b.ID)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleID, b.ID.ToString());
                returnValue = 1;
            }

            if (a.Name != b.Name)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleName, b.Name.ToString());
                returnValue = 1;
            }

            if (CompareRuleMappingDetails(a.RuleMappingDetails, b.RuleMappingDetails, differences) == 1)
            {
                returnValue = 1;
            }

            return returnValue;
        }

        /// <summary>
        /// Details are paired by ID. A count mismatch, or a detail of a with no ID match in b,
        /// returns 1 immediately, while all field mismatches on a matched pair are recorded before
        /// moving on.
        /// </summary>
        private int CompareRuleMappingDetails(List<ChannelMappingRuleDetailsEntity> a, List<ChannelMappingRuleDetailsEntity> b, List<KeyValuePair<string, string>> differences = null)
        {
            int returnValue = 0;

            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            if (a.Count == b.Count)
            {
                foreach (ChannelMappingRuleDetailsEntity aRuleDetail in a)
                {
                    bool found = false;
                    foreach (ChannelMappingRuleDetailsEntity bRuleDetail in b)
                    {
                        // ActionType, AliasName, InputChannelName, RuleSetId and Priority are
                        // checked separately, so one matched pair can add up to five entries. All
                        // of them are keyed by ChannelMappingRuleDetail and carry b's value.
                        if (aRuleDetail.ID == bRuleDetail.ID)
                        {
                            found = true;
                            if (aRuleDetail.ActionType != bRuleDetail.ActionType)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, bRuleDetail.ActionType.ToString());
                                returnValue = 1;
                            }

                            if (aRuleDetail.AliasName != bRuleDetail.AliasName)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, bRuleDetail.AliasName);
                                returnValue = 1;
                            }

                            if (aRuleDetail.InputChannelName != bRuleDetail.InputChannelName)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, bRuleDetail.InputChannelName);
                                returnValue = 1;
                            }

                            if (aRuleDetail.RuleSetId != bRuleDetail.RuleSetId)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, bRuleDetail.RuleSetId.ToString());
                                returnValue = 1;
                            }

                            if (aRuleDetail.Priority != bRuleDetail.Priority)
                            {
                                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, bRuleDetail.Priority.ToString());
                                returnValue = 1;
                            }
                        }
                    }

                    // The missing-detail message is formatted from the AliasName and ID of the
                    // detail in a, because b has no matching detail to report.
                    if (!found)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail, string.Format(QuarorioExportImportResourceInternal.ChannelMappingRuleDetailMissing, aRuleDetail.AliasName, aRuleDetail.ID));
                        return 1;
                    }
                }
            }
            else
            {
                // The key is built by formatting the different-count resource string with the
                // detail resource name, and the value is b's count.
                QuarorioComparerHelper.AddDifference(differences, string.Format(QuarorioExportImportResourceInternal.QuarorioComparers_DifferentNumberOfItems, QuarorioExportImportResourceInternal.ChannelMappingRuleDetail), b.Count.ToString());
                return 1;
            }

            return returnValue;
        }
    }

    public class QuarorioDBLabelTemplateComparer : IQuarorioTypeComparer<QUARORIO.CPTypes.Classes.LabelTemplateEntity>
    {
        public int CompareTo(CPTypes.Classes.LabelTemplateEntity a, CPTypes.Classes.LabelTemplateEntity b)
        {
            return 1;
        }

        /// <summary>
        /// Compares label templates field by field and records each mismatch with b's value. It
        /// then parses both LabelTemplateXml strings into lists of LabelContentType and compares
        /// those lists.
        /// </summary>
        public int CompareTo(CPTypes.Classes.LabelTemplateEntity a, CPTypes.Classes.LabelTemplateEntity b, out List<KeyValuePair<string, string>> differences)
        {
            int iRtn = 0;
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return iRtn;
            }

            // Unlike the rule comparers, a null on one side is recorded as a difference, under the
            // label template resource type name, before returning 1.
            if (a == null || b == null)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.QuarorioExportImportLabelTemplate_ResourceTypeName, QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }

            if (a.CategoryType != b.CategoryType)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelCategoryType, b.CategoryType.ToString());
            }

            if (a.Id != b.Id)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelID, b.Id.ToString());
            }

            if (a.LabelDesignerFilepath != b.LabelDesignerFilepath)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelDesignerFilePath, b.LabelDesignerFilepath);
            }

            if (a.Name != b.Name)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelName, b.Name);
            }

            if (a.UserDefined != b.UserDefined)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelUserDefined, b.UserDefined.ToString());
            }

            //Compare user name 
            if (!string.IsNullOrEmpty(a.DefinedUserName) &&
                !string.IsNullOrEmpty(b.DefinedUserName) &&
                !a.DefinedUserName.Equals(b.DefinedUserName,
                                                    StringComparison.InvariantCultureIgnoreCase))
            {
                // Reached only when both user names are non-empty and differ even ignoring case
                // under the invariant culture. So "Admin" against "admin" never gets here, and an
                // empty name on either side is never reported.
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelDefinedUserName, b.DefinedUserName);
            }

            // Each side's template XML is parsed into a list of LabelContentType, so content is
            // compared item by item rather than as raw text.
            var aLabelContentType = QUARORIO.Tools.XML.GenericXmlClassSerializer<List<QUARORIO.BasicTypes.Types.LabelContentType>>.LoadXmlFromString(a.LabelTemplateXml);
            var bLabelContentType = QUARORIO.Tools.XML.GenericXmlClassSerializer<List<QUARORIO.BasicTypes.Types.LabelContentType>>.LoadXmlFromString(b.LabelTemplateXml);
            // Different item counts settle the content check without looking at the items
            // themselves.
            if (aLabelContentType.Count != bLabelContentType.Count)
            {
                iRtn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelUserDefined, bLabelContentType.Count.ToString());
            }
            else
            {
                // With equal counts, each item of b must be found in a through List.Contains,
                // which relies on the item type's equality. The loop breaks at the first missing
                // item, so at most one content difference is recorded.
                foreach (QUARORIO.BasicTypes.Types.LabelContentType bLCT in bLabelContentType)
                {
                    if (!aLabelContentType.Contains(bLCT))
                    {
                        iRtn = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.LabelDifferentLabelContentType, bLCT.ToString());
                        break;
                    }
                }
            }

            return iRtn;
        }
    }

    /// <summary>
    /// Compares advanced paper settings by delegating to IAdvancedPaper.IsEqualTo, after checking
    /// that both objects have the same runtime type.
    /// </summary>
    public class QuarorioMediaAdvancedSettingsComparer : IQuarorioTypeComparer<QUARORIO.CPTypes.Printer.IAdvancedPaper>
    {
        private readonly QUARORIO.ExportImport.Enums.ImportContext _importContext;

        public QuarorioMediaAdvancedSettingsComparer(QUARORIO.ExportImport.Enums.ImportContext importContext)
        {
            _importContext = importContext;
        }

        /// <summary>
        /// Forwards to the reporting overload and discards its list, so both overloads always
        /// return the same result.
        /// </summary>
        public int CompareTo(CPTypes.Printer.IAdvancedPaper a, CPTypes.Printer.IAdvancedPaper b)
        {
            List<KeyValuePair<string, string>> differences = null;
            return CompareTo(a, b, out differences);
        }

        /// <summary>
        /// The returned differences list stays empty in every case, including a mismatch, so
        /// callers only get the 0 or 1 result.
        /// </summary>
        public int CompareTo(CPTypes.Printer.IAdvancedPaper a, CPTypes.Printer.IAdvancedPaper b, out List<KeyValuePair<string, string>> differences)
        {
            int iRtn = 0;
            differences = new List<KeyValuePair<string, string>>();

            // both are null
            if (a == null && b == null)
                return iRtn;

            // One null side is different. The runtime type check that follows means two different
            // IAdvancedPaper implementations are unequal without IsEqualTo being called, so
            // IsEqualTo only ever receives an argument of the same type as its receiver.
            if (a == null || b == null)
                return 1;

            // type of both are the same
            if (a.GetType() != b.GetType())
                return 1;

            iRtn = a.IsEqualTo(b) ? 0 : 1;

            return iRtn;
        }
    }
    /// <summary>
    /// Compares calibration container bindings. The ImportContext captured at construction decides
    /// which comparison routine both overloads run.
    /// </summary>
    class QuarorioCalibrationBindingsComparer : IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer.Binding>
    {
        /// <summary>
        /// Set once in the constructor and read by both CompareTo overloads to pick the routine.
        /// </summary>
        private readonly Enums.ImportContext _importContext;
        public QuarorioCalibrationBindingsComparer(Enums.ImportContext importContext)
        {
            _importContext = importContext;

        }
        /// <summary>
        /// Null handling is done here, so the version routines can dereference both bindings
        /// without checks of their own.
        /// </summary>
        public int CompareTo(CP.CaliContainers.CaliContainer.Binding a, CP.CaliContainers.CaliContainer.Binding b)
        {
            int returnValue = 0;

            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            // For an ImportContext value not listed in this switch, no routine runs and the result
            // stays 0.
            switch (_importContext)
            {
                case Enums.ImportContext.Full:
                    returnValue = CompareCaliContainerBindingsFullVersion(a, b);
                    break;
                case Enums.ImportContext.Version522:
                    returnValue = CompareCaliContainerBindings522Version(a, b);
                    break;
                case Enums.ImportContext.Version523:
                    returnValue = CompareCaliContainerBindings523Version(a, b);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the same dispatch as the plain overload but passes a fresh list. A non-null list
        /// makes the version routines check every field instead of returning at the first mismatch.
        /// </summary>
        public int CompareTo(CP.CaliContainers.CaliContainer.Binding a, CP.CaliContainers.CaliContainer.Binding b, out List<KeyValuePair<string, string>> differences)
        {
            int returnValue = 0;
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return returnValue;
            }
            else if (a == null || b == null)
            {
                return 1;
            }

            switch (_importContext)
            {
                case Enums.ImportContext.Full:
                    returnValue = CompareCaliContainerBindingsFullVersion(a, b, differences);
                    break;
                case Enums.ImportContext.Version522:
                    returnValue = CompareCaliContainerBindings522Version(a, b, differences);
                    break;
                case Enums.ImportContext.Version523:
                    returnValue = CompareCaliContainerBindings523Version(a, b, differences);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Serves both overloads. With differences null it returns 1 at the first differing field;
        /// otherwise it records every mismatch with b's value and keeps going. Fields are checked
        /// in a fixed order (ID, Hardware, IsEmpty, IsMaster, Name, PaperType, PrinterType,
        /// Settings), so on the plain path a binding differing in both Name and Settings stops at
        /// Name.
        /// </summary>
        private int CompareCaliContainerBindingsFullVersion(CP.CaliContainers.CaliContainer.Binding a, CP.CaliContainers.CaliContainer.Binding b, List<KeyValuePair<string, string>> differences = null)
        {
            int returnValue = 0;

            if (a.ID != b.ID)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingID, b.ID.ToString());
                // This check comes after the AddDifference call, so on the plain path the helper
                // is called with a null list just before the early return.
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.Hardware != b.Hardware)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingHardware, b.Hardware);
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.IsEmpty != b.IsEmpty)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingIsEmpty, b.IsEmpty.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.IsMaster != b.IsMaster)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliConainerBindingIsMaser, b.IsMaster.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.Name != b.Name)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingName, b.Name);
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.PaperType != b.PaperType)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingPaperType, b.PaperType.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.PrinterType != b.PrinterType)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingPrinterType, b.PrinterType.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            // Settings is the last check, so no early return is needed here; the result is 1
            // either way.
            if (a.Settings != b.Settings)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingSettings, b.Settings);
            }

            return returnValue;
        }

        /// <summary>
        /// Checks the same fields in the same order, with the same early-return rule for a null
        /// list, as the Full routine.
        /// </summary>
        private int CompareCaliContainerBindings523Version(CP.CaliContainers.CaliContainer.Binding a, CP.CaliContainers.CaliContainer.Binding b, List<KeyValuePair<string, string>> differences = null)
        {
            int returnValue = 0;

            if (a.ID != b.ID)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingID, b.ID.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.Hardware != b.Hardware)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingHardware, b.Hardware);
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.IsEmpty != b.IsEmpty)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingIsEmpty, b.IsEmpty.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.IsMaster != b.IsMaster)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliConainerBindingIsMaser, b.IsMaster.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.Name != b.Name)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingName, b.Name);
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.PaperType != b.PaperType)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingPaperType, b.PaperType.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.PrinterType != b.PrinterType)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingPrinterType, b.PrinterType.ToString());
                if (differences == null)
                {
                    return returnValue;
                }
            }

            if (a.Settings != b.Settings)
            {
                returnValue = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBindingSettings, b.Settings);
            }

            return returnValue;
        }

        private int CompareCaliContainerBindings522Version(CP.CaliContainers.CaliContainer.Binding a, CP.CaliContainers.CaliContainer.Binding b, List<KeyValuePair<string, string>> differences = null)
        {
            return 0;
        }
    }
}
