/*
 * Decides whether two job objects match during import comparison, returning 0 when every checked
 * field agrees and 1 otherwise. The two-argument CompareTo stops at the first mismatch and records
 * nothing. The overload with an out list creates that list itself, keeps comparing, and adds one
 * entry per mismatch, keyed by the job label and field name and holding b's value as text. Nested
 * parts are compared by private helpers that take an optional differences list: the layout with
 * its CTM and clip, the read-only child list, and its elements. Given null, these helpers return 1
 * at the first mismatch; given a list, they record the mismatch and continue. Channel collections
 * and paper settings are handed to QuarorioComparerHelper, and the class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of comparisons. The result is never
    /// negative, so it only tells equal from different and gives no sort order.
    /// </summary>
    internal class QuarorioJobComparer : Interfaces.IQuarorioTypeComparer<IJob>
    {
        /// <summary>
        /// compare a job instance a to a job instance b.
        /// The return value indicates if the two instances are equaled.
        /// </summary>
        /// <param name="a">first IJob instance</param>
        /// <param name="b">second IJob instance </param>
        /// <returns>0 if a and b are equaled; else 1</returns>
        public int CompareTo(IJob a, IJob b)
        {
            // Starts at 0 and is returned unchanged only when every check below passes. Any
            // mismatch returns 1 at once, so later fields are not evaluated.
            int compareResult = 0;
            // Two null jobs count as equal.
            if (a == null && b == null)
            {
                return compareResult;
            }

            // Exactly one null job counts as different, and no property of the other job is read.
            if (a == null || b == null)
            {
                return 1;
            }

            // Checks run in a fixed order and the first difference ends the method, so how much
            // work is done depends on how early the jobs diverge.
            if (a.ID != b.ID)
            {
                return 1;
            }

            if (a.Active != b.Active)
            {
                return 1;
            }

            if (a.AutoFinish != b.AutoFinish)
            {
                return 1;
            }

            if (a.AutoPlacement != b.AutoPlacement)
            {
                return 1;
            }

            // The differences argument is null because this overload collects no text; only the
            // returned 1 is used.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, QuarorioExportImportResourceInternal.Job, null) == 1)
            {
                return 1;
            }

            if (CompareColorProcessCalibration() == 1)
            {
                return 1;
            }

            if (a.Comment != b.Comment)
            {
                return 1;
            }

            if (a.Copies != b.Copies)
            {
                return 1;
            }

            // String fields such as this use string !=, which compares characters ordinally and
            // case-sensitively, and treats null and an empty string as different.
            if (a.FilePathName != b.FilePathName)
            {
                return 1;
            }

            if (a.ImportPath != b.ImportPath)
            {
                return 1;
            }

            if (a.IsExported != b.IsExported)
            {
                return 1;
            }

            // CompareLayout gets a null list here, so it returns 1 at its first mismatch among
            // original width, original height, media box, CTM and clip.
            if (CompareLayout(a.Layout, b.Layout, null) == 1)
            {
                return 1;
            }

            if (a.Message != b.Message)
            {
                return 1;
            }

            if (a.Name != b.Name)
            {
                return 1;
            }

            if (a.NestingTemplateID != b.NestingTemplateID)
            {
                return 1;
            }

            if (a.WorkflowPagesSubset != b.WorkflowPagesSubset)
            {
                return 1;
            }

            if (a.OriginalChangeSource != b.OriginalChangeSource)
            {
                return 1;
            }

            // Paper settings are delegated to QuarorioComparerHelper with the job label and a null
            // list, so only its 0 or 1 result matters here.
            if (QuarorioComparerHelper.ComparePaperSettings(a.PaperSettings, b.PaperSettings, QuarorioExportImportResourceInternal.Job, null) == 1)
            {
                return 1;
            }

            if (a.PaperSizeID != b.PaperSizeID)
            {
                return 1;
            }

            if (a.Printer != b.Printer)
            {
                return 1;
            }

            if (a.Priority != b.Priority)
            {
                return 1;
            }

            if (a.Progress != b.Progress)
            {
                return 1;
            }

            if (a.Purpose != b.Purpose)
            {
                return 1;
            }

            // Child elements are matched without regard to order, as described at
            // CompareReadOnlyChildList.
            if (CompareReadOnlyChildList(a.ReadOnlyChildsList, b.ReadOnlyChildsList, QuarorioExportImportResourceInternal.Job, null) == 1)
            {
                return 1;
            }

            if (a.ReadOnlyImport != b.ReadOnlyImport)
            {
                return 1;
            }

            if (a.SerialNumber != b.SerialNumber)
            {
                return 1;
            }

            // SpotSetItems are compared as whole collections by the static
            // Controls.SpotSetItem.Equals rather than by !=, and a false result counts as a
            // difference.
            if (!Controls.SpotSetItem.Equals(a.SpotSetItems, b.SpotSetItems))
            {
                return 1;
            }

            if (a.State != b.State)
            {
                return 1;
            }

            if (a.WaitForUserActionState != b.WaitForUserActionState)
            {
                return 1;
            }

            if (a.PaperTintSimulation != b.PaperTintSimulation)
            {
                return 1;
            }

            if (a.GaplessPaperTint != b.GaplessPaperTint)
            {
                return 1;
            }

            // Reached only when no check returned early, so the value is still 0.
            return compareResult;
        }

        /// <summary>
        /// Unlike the overload above, this one records what differs. The returned differences list
        /// is always a new list, and it stays empty when the jobs match or both are null.
        /// </summary>
        public int CompareTo(IJob a, IJob b, out List<KeyValuePair<string, string>> differences)
        {
            int compareResult = 0;

            // Assigned before any check, so callers get a list even from the early returns.
            // Because nothing reassigns it afterwards, the differences == null returns below are
            // never taken and every field is compared.
            differences = new List<KeyValuePair<string, string>>();
            if (a == null && b == null)
            {
                return compareResult;
            }

            // One null job yields a single entry, keyed by the job label alone with the
            // null-instance message as value, and comparison stops there.
            if (a == null || b == null)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }

            // Each entry's key has the form "<Job label>: <field label>" and its value is b's
            // field as text. For example, Copies of 2 in a and 3 in b add the pair ("<Job>:
            // <JobCopies>", "3").
            if (a.ID != b.ID)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobID), b.ID.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Active != b.Active)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobActive), b.Active.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.AutoFinish != b.AutoFinish)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobAutoFinish), b.AutoFinish.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.AutoPlacement != b.AutoPlacement)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobAutoPlacement), b.AutoPlacement.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // A channel difference is recorded through the list and the remaining fields are
            // still compared.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, QuarorioExportImportResourceInternal.Job, differences) == 1)
            {
                // The helper received the list and adds its own entries, so only the flag is set
                // here.
                compareResult = 1;
            }

            if (CompareColorProcessCalibration() == 1)
            {
                return 1;
            }

            if (a.Comment != b.Comment)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobComment), b.Comment);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Copies != b.Copies)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobCopies), b.Copies.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // File paths differing only in letter case, or in a trailing separator, count as a
            // mismatch because the comparison is exact string equality.
            if (a.FilePathName != b.FilePathName)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobFilePathName), b.FilePathName);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.ImportPath != b.ImportPath)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobImportPath), b.ImportPath);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.IsExported != b.IsExported)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobIsExported), b.IsExported.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // Layout is compared with a null list, so a layout mismatch sets the result to 1 but
            // adds no entry. The helper also stops at the first differing layout value.
            if (CompareLayout(a.Layout, b.Layout, null) == 1)
            {
                compareResult = 1;
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Message != b.Message)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobMessage), b.Message);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Name != b.Name)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobName), b.Name);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.NestingTemplateID != b.NestingTemplateID)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobNestingTemplateID), b.NestingTemplateID.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // WorkflowPagesSubset is compared in both overloads.
            if (a.WorkflowPagesSubset != b.WorkflowPagesSubset)
            {
                compareResult = 1;
                // The key uses the literal field name here, and string.Format writes a null value
                // as empty text.
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, "WorkflowPagesSubset"), string.Format("{0}", b.WorkflowPagesSubset));
            }

            if (a.OriginalChangeSource != b.OriginalChangeSource)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobOriginalChangeSource), b.OriginalChangeSource.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // Paper settings are likewise checked without the list, so a mismatch shows only in
            // the returned flag and not as an entry.
            if (QuarorioComparerHelper.ComparePaperSettings(a.PaperSettings, b.PaperSettings, QuarorioExportImportResourceInternal.Job, null) == 1)
            {
                compareResult = 1;
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.PaperSizeID != b.PaperSizeID)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPaperSizeID), b.PaperSizeID.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Printer != b.Printer)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPrinter), b.Printer.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Priority != b.Priority)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPriority), b.Priority.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Progress != b.Progress)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobProgress), b.Progress.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Purpose != b.Purpose)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPurpose), b.Purpose.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // CompareReadOnlyChildList receives null instead of this list, so a child mismatch,
            // including a different item count, sets the flag without adding any entry to
            // differences.
            if (CompareReadOnlyChildList(a.ReadOnlyChildsList, b.ReadOnlyChildsList, QuarorioExportImportResourceInternal.Job, null) == 1)
            {
                compareResult = 1;
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.ReadOnlyImport != b.ReadOnlyImport)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobReadOnlyImport), b.ReadOnlyImport.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.SerialNumber != b.SerialNumber)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobSerialNumber), b.SerialNumber);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (!Controls.SpotSetItem.Equals(a.SpotSetItems, b.SpotSetItems))
            {
                compareResult = 1;
                // The entry carries the literal text SpotSetItems instead of a value, since the
                // equality check yields only a yes or no answer.
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobSpotDbXml), "SpotSetItems");
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.State != b.State)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobState), b.State.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.WaitForUserActionState != b.WaitForUserActionState)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobWaitForUserActionState), b.WaitForUserActionState.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.PaperTintSimulation != b.PaperTintSimulation)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPaperTintSimulation), b.PaperTintSimulation.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.GaplessPaperTint != b.GaplessPaperTint)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobPaperTintSimulation), b.GaplessPaperTint.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // The result is 1 if any check found a mismatch, otherwise the initial 0. Differences
            // then holds one entry per mismatching scalar field, plus whatever the channel helper
            // added.
            return compareResult;
        }

        /// <summary>
        /// Compare ILayout a with ILayout b. 
        /// Returns 0 if a and b are equaled; else 1.
        /// </summary>
        /// <param name="a">first ILayout instance</param>
        /// <param name="b">second ILayout instance </param>
        /// <param name="differences">the list of found differences</param>
        private int CompareLayout(ILayout a, ILayout b, List<KeyValuePair<string, string>> differences)
        {
            // Compares original width, original height, media box, CTM and clip, in that order.
            // With a null differences list it returns 1 at the first mismatch; with a list it
            // records each mismatch and continues. CompareIJobElement calls it with a list, and
            // the job overloads call it with null.
            int compareResult = 0;
            // Two missing layouts match.
            if (a == null && b == null)
            {
                return compareResult;
            }

            // A single missing layout is a difference, reported under the layout label with the
            // null-instance message.
            if (a == null || b == null)
            {
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayout), QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }

            if (a.OrgWidth != b.OrgWidth)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobOrgWidth), b.OrgWidth.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.OrgHeight != b.OrgHeight)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobOrgWidth), b.OrgHeight.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // MediaBox is compared with whatever != means for its type and is recorded through its
            // ToString text.
            if (a.MediaBox != b.MediaBox)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobMediaBox), b.MediaBox.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // The CTM is obtained through GetCTM on each layout and checked by CompareCTM with the
            // same list, which adds its own entries.
            if (CompareCTM(a.GetCTM(), b.GetCTM(), differences) == 1)
            {
                compareResult = 1;
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // Clip is the last check, so returning here gives the same result as falling through.
            if (CompareCropRegion(a.Clip, b.Clip, differences) == 1)
            {
                compareResult = 1;
                return compareResult;
            }

            return compareResult;
        }

        /// <summary>
        /// Compare ICTM a with ICTM b. 
        /// Returns 0 if a and b are equaled; else 1.
        /// </summary>
        /// <param name="a">first CTM instance</param>
        /// <param name="b">second CTM instance </param>
        /// <param name="differences">the list of found differences</param>
        private int CompareCTM(ICTM a, ICTM b, List<KeyValuePair<string, string>> differences)
        {
            // Checks the values a0 through a5 in order, with the same rule as CompareLayout:
            // without a list it stops at the first mismatch, and with one it records each mismatch
            // and continues.
            int compareResult = 0;
            if (a == null && b == null)
            {
                return compareResult;
            }

            // A single null CTM is reported under the layout CTM label with the null-instance
            // message.
            if (a == null || b == null)
            {
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTM), QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }
            // Each value is compared with exact !=, with no tolerance, and the entry holds b's
            // value as text.
            if (a.a0 != b.a0)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa0), b.a0.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.a1 != b.a1)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa1), b.a1.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.a2 != b.a2)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa2), b.a2.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.a3 != b.a3)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa3), b.a3.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.a4 != b.a4)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa4), b.a4.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

             // The last value returns right after recording; since nothing follows, the result
             // equals falling through.
             if (a.a5 != b.a5)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCTMa5), b.a5.ToString());
                return compareResult;
            }


            return compareResult;
        }

        /// <summary>
        /// Compare Clip a with Clip b. 
        /// Returns 0 if a and b are equaled; else 1.
        /// </summary>
        /// <param name="a">first Clip instance</param>
        /// <param name="b">second Clip instance </param>
        /// <param name="differences">the list of found differences</param>
        private int CompareCropRegion(Caching.JobElements.Clip a, Caching.JobElements.Clip b, List<KeyValuePair<string, string>> differences)
        {
            // Compares the clip's UseArea flag and then its X0, X1, Y0 and Y1 bounds, recording
            // each mismatch under its own crop label.
            int compareResult = 0;

            if (a == null && b == null)
            {
                return compareResult;
            }

            // A single null clip is reported under the crop label with the null-instance message.
            if (a == null || b == null)
            {
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCrop), QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }

            // UseArea is compared first, and the four bounds are still compared whatever its
            // value.
            if (a.UseArea != b.UseArea)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCropUseArea), b.UseArea.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.X0 != b.X0)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCropX0), b.X0.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.X1 != b.X1)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCropX1), b.X1.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Y0 != b.Y0)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCropY0), b.Y0.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Y1 != b.Y1)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", QuarorioExportImportResourceInternal.Job, QuarorioExportImportResourceInternal.JobLayoutCropY1), b.Y1.ToString());
                return compareResult;
            }

            return compareResult;
        }

        #region helper methods
        private int CompareColorProcessCalibration()
        {
            return 0;
        }

        /// <summary>
        /// Compare IList IJobElement a with IList IJobElement b. 
        /// Returns 0 if a and b are equaled; else 1.
        /// </summary>
        private int CompareReadOnlyChildList(IList<IJobElement> a, IList<IJobElement> b, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Treats the two lists as unordered collections. After the null and count checks, each
            // element of a must compare equal to at least one element of b.
            int compareResult = 0;
            if (a == null && b == null)
            {
                return compareResult;
            }

            // A single null list counts as different without adding an entry.
            if (a == null || b == null)
            {
                return 1;
            }

            // Counts must match before any element is compared. For example, three items against
            // two record the different-number-of-items entry and return 1 without looking at the
            // elements.
            if (a.Count != b.Count)
            {
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}", dataType, QuarorioExportImportResourceInternal.ReadOnlyChildList), QuarorioExportImportResourceInternal.ReadOnlyChildListDifferentNumberOfItems);
                return 1;
            }

            // found is reset for each element of a and set when any element of b compares equal.
            bool found = false;
            foreach (IJobElement elementa in a)
            {
                found = false;
                // Every element of b is tried without stopping at a match, and one element of b
                // may satisfy several elements of a. With a = [x, x] and b = [x, y], both x match
                // the same x, and the result is 0.
                foreach (IJobElement elementb in b)
                {
                    if (CompareIJobElement(elementa, elementb, QuarorioExportImportResourceInternal.Job, differences) == 0)
                    {
                        found = true;
                    }
                }
                // An element of a with no equal in b sets the result to 1. Without a list the
                // method returns at once; with one it goes on checking the remaining elements.
                if (!found)
                {
                    compareResult = 1;
                    if (differences == null)
                    {
                        return compareResult;
                    }
                }
            }

            // Returns 0 only when every element of a found an equal partner in b.
            return compareResult;
        }

        /// <summary>
        /// Compare IJobElement a with IJobElement b. 
        /// Returns 0 if a and b are equaled; else 1.
        /// </summary>
        /// <param name="a">first IJobElement instance</param>
        /// <param name="b">second IJobElement instance </param>
        /// <param name="differences">the list of found differences</param>
        private int CompareIJobElement(IJobElement a, IJobElement b, string dataType, List<KeyValuePair<string, string>> differences)
        {
            // Compares ID, Active, channels, file path and layout of two elements, with keys of
            // the form "dataType: <element label>: <field>". Both arguments must be non-null,
            // since their IDs are read straight away.
            int compareResult = 0;

            if (a.ID != b.ID)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.IJobElement, QuarorioExportImportResourceInternal.IJobElementID), b.ID.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            if (a.Active != b.Active)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.IJobElement, QuarorioExportImportResourceInternal.IJobElementActive), b.Active.ToString());
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // Channels are handed to the helper with the caller's dataType and list, so their
            // entries carry that prefix.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, dataType, differences) == 1)
            {
                compareResult = 1;
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // The file path is compared as an exact, case-sensitive string, and b's path becomes
            // the recorded value.
            if (a.FilePathName != b.FilePathName)
            {
                compareResult = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0}: {1}: {2}", dataType, QuarorioExportImportResourceInternal.IJobElement, QuarorioExportImportResourceInternal.IJobElementFilePath), b.FilePathName);
                if (differences == null)
                {
                    return compareResult;
                }
            }

            // Layout mismatches go through CompareLayout, whose keys start with the job label
            // rather than dataType. Layout is the last check, so returning here matches falling
            // through.
            if (CompareLayout(a.Layout, b.Layout, differences) == 1)
            {
                compareResult = 1;
                return compareResult;
            }

            return compareResult;
        }
        #endregion
    }
}
