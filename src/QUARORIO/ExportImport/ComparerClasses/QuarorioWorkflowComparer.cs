/*
 * Compares two workflow configurations in one of two ways: as a plain equal/unequal check, or as a
 * full walk that records every mismatch as a label paired with the second workflow's value. Both
 * public CompareTo overloads call the same private comparers, and the differences argument picks
 * the mode. A null list makes each comparer return at its first mismatch, while a non-null list
 * makes it record the mismatch and keep going. Each comparer returns 0 for a match and 1 for a
 * difference, and composite settings such as colour management, rip settings, printer settings and
 * the default label, frame and strip descend into nested comparers. The class keeps no fields, so
 * a call depends only on its arguments and the list it is handed, and any exception inside either
 * overload is rethrown as a QuarorioComparerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;
using BasicTools.FileHash;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.ExportImport.ComparerClasses.ExceptionClasses;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.Rip;
using QUARORIO.CPTypes.System;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Gets the differences between two workflow instances
    /// </summary>
    internal class QuarorioWorkflowComparer : IQuarorioTypeComparer<IWorkflow>
    {
        #region IQuarorioTypeComparer<IWorkflow> Members

        /// <summary>
        /// Quick equality check with no difference list. It returns 0 when both workflows match and
        /// 1 otherwise. Most sub-comparisons return as soon as they find the first difference.
        /// </summary>
        public int CompareTo(IWorkflow a, IWorkflow b)
        {
            // i starts at 1. It only becomes 0 when every scalar field in the block below matches,
            // so any mismatch there leaves the result at 1.
            int i = 1;
            try
            {
                // Two null workflows are treated as identical and give 0 before any property is
                // read.
                if (a == null && b == null)
                {
                    return 0;
                }

                if (a == null || b == null)
                {
                    // Here i still holds its starting value of 1, so a single null workflow counts
                    // as different without any property being touched.
                    return i;
                }

                // A different ID means a different workflow, so nothing else is compared.
                if (a.ID != b.ID)
                {
                    return 1;
                }
                
                // Message, CurrentWorkflowState, IsActive and Hotfolder take part only in this
                // quick check. The detailed overload below does not compare them.
                if (a.PutOnHoldConnectJob == b.PutOnHoldConnectJob && 
                    a.Unit == b.Unit && a.Name == b.Name && 
                    a.Message == b.Message && 
                    a.CurrentWorkflowState == b.CurrentWorkflowState && a.IsActive == b.IsActive &&
                    a.Hotfolder == b.Hotfolder && a.Priority == b.Priority && a.Subset == b.Subset && 
                    a.Copies == b.Copies && a.JobCopiesForNesting == b.JobCopiesForNesting && 
                    a.PaperTintSimulation == b.PaperTintSimulation && a.GaplessPaperTint == b.GaplessPaperTint)
                {
                    // This line is reached only when all thirteen listed fields are equal.
                    // Clearing i does not end the check: the remote-site test below can set it
                    // back to 1, and the later sub-comparisons can still return 1. Example: Name
                    // "A" against "B" skips this line, so i stays 1, and the method ends with 1
                    // even when nothing below differs.
                    i = 0;
                }

                //check remote site export properties
                if (a.ExportJobForRemoteProofing != b.ExportJobForRemoteProofing)
                {
                    // A flag mismatch only sets i and does not return. The nested comparisons
                    // below still run, and an exception in them still ends in the catch.
                    i = 1;
                }
                else if (a.ExportJobForRemoteProofing && b.ExportJobForRemoteProofing)
                {
                    // These checks run only when both flags are true. While remote proofing is off
                    // on both sides, the local-print flag and the site ID may differ freely.
                    if (a.PrintOnLocalPrinterBeforeExporting != b.PrintOnLocalPrinterBeforeExporting)
                    {
                        i = 1;
                    }
                    if (a.RemoteSiteId != b.RemoteSiteId)
                    {
                        // Both detail checks can only raise i and never clear it, so their order
                        // relative to each other does not change the result.
                        i = 1;
                    }
                }

                // From here on, any sub-comparison that reports 1 ends the check at once. The
                // order below therefore decides which mismatch is found first. The results are the
                // same either way.
                if(CompareFilterTemplate(a.Filter, b.Filter, null) == 1)
                {
                    // Each sub-comparison here receives a null list, which puts it in its
                    // stop-at-first-difference mode and keeps it from building any entries.
                    return 1;
                }

                // Input separation covers the separation pattern GUID list, the separation counts
                // and the timeout.
                if (CompareSeparation(a.InputSeparation, b.InputSeparation, null) == 1)
                {
                    return 1;
                }

                // One-bit search modes include the one-bit screen set and, through it, that set's
                // channel list.
                if (CompareOneBitSearchModes(a.OneBitSearchModes, b.OneBitSearchModes, null) == 1)
                {
                    return 1;
                }

                // Colour management is the largest branch. It walks both preprocess sets, the
                // colour process standard with its MX, ICC and MXN profiles, the post-process
                // sharpening and the channel mapping.
                if (CompareColorManagement(a.ColorManagementSettings, b.ColorManagementSettings, null) == 1)
                {
                    return 1;
                }

                // NestingTemplate is compared with !=, which for a reference type is reference
                // equality unless the type defines its own operator.
                if (a.NestingTemplate != b.NestingTemplate)
                {
                    return 1;
                }

                // Rip settings include the page layout, the screen channels and the advanced
                // properties, so a single changed screen-channel angle is enough to make this
                // return 1.
                if (CompareRipProperties(a.RipSettings, b.RipSettings, null) == 1)
                {
                    return 1;
                }

                // Printer settings are a Guid-keyed dictionary. The calibration XML parsing inside
                // this call can throw on malformed text, and the catch below turns that into a
                // comparer exception.
                if (CompareWFPrinterSettings(a.WFPrinterSettings, b.WFPrinterSettings, null) == 1)
                {
                    //wf printer settings changed
                    return 1;
                }
                
                // In image processing, the scaling details count only when both sides have scaling
                // switched on, so a changed edge length under disabled scaling does not end the
                // check here.
                if(CompareImageProcessing(a.ImageProcessSettings, b.ImageProcessSettings, null) == 1)
                {
                    return 1;
                }

                // Cleanup settings go to a shared helper that takes the workflow resource name for
                // its labels. Here it gets no list.
                if (QuarorioComparerHelper.CompareCleanupSettings(a.CleanupSettings, b.CleanupSettings, QuarorioExportImportResource.Workflow, null) == 1)
                {
                    return 1;
                }

                // SequenceOrderIndex is checked only in the quick overload. The detailed overload
                // never reports it.
                if (a.SequenceOrderIndex != b.SequenceOrderIndex)
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                // Any exception from a sub-comparison is rethrown as a QuarorioComparerException
                // of the workflow type. The original exception is not kept as an inner exception.
                throw new QuarorioComparerException(Constants.QuarorioComparerConstantsEnums.QuarorioComparerExceptionType.QuarorioWorkflowComparerException, "Exception occurred inside workflow comparer");
            }

            // This line is reached only when no sub-comparison returned early. The result is then
            // whatever the scalar block and the remote-site check left in i. This overload never
            // reads PrerequisiteJobElements, so the default label, frame and strip can differ
            // while it still returns 0.
            return i;
        }

        /// <summary>
        /// Detailed comparison. It walks every section and collects each mismatch into differences.
        /// Each entry is a field label paired with b's value, so b is treated as the incoming side.
        /// The return value is 1 if anything differed and 0 otherwise.
        /// </summary>
        public int CompareTo(IWorkflow a, IWorkflow b, out List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is only ever raised to 1. The order of the checks below therefore
            // affects the order of entries in the list, not the returned value.
            int i = 0;
            // The list is created before the try block, so the caller always receives a non-null
            // list, even when an exception is rethrown.
            differences = new List<KeyValuePair<string, string>>();
            try
            {
                if (a == null && b == null)
                {
                    // Two null workflows leave the list empty and give 0.
                    return i;
                }

                // Exactly one null workflow is reported as a single NullInstanceMessage entry
                // under the workflow resource name.
                if (a == null || b == null)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Workflow, QuarorioExportImportResourceInternal.NullInstanceMessage);
                    return 1;
                }

                // An ID mismatch stops the comparison, so the list then holds only this one entry.
                if (a.ID != b.ID)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: ID", b.ID.ToString());
                    return 1;
                }

                // Each scalar field below that differs adds one entry named "Workflow: " plus the
                // field name, carrying b's value, and the walk goes on to the next field.
                if (a.PutOnHoldConnectJob != b.PutOnHoldConnectJob)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: PutOnHoldConnectJob", b.PutOnHoldConnectJob.ToString());
                    i = 1;
                }
                if (a.Unit != b.Unit)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: Unit", b.Unit.ToString());
                    i = 1;
                }
                
                if (a.Name != b.Name)
                {
                    // The name goes into the entry unchanged, without ToString, because it is
                    // already text.
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: Name", b.Name);
                    i = 1;
                }
                
                if (a.Priority != b.Priority)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: Priority", b.Priority.ToString());
                    i = 1;
                }
                if (a.Subset != b.Subset)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: Subset", b.Subset.ToString());
                    i = 1;
                }
                if (a.Copies != b.Copies)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: Copies", b.Copies.ToString());
                    // Copies and JobCopiesForNesting are separate fields, so changing both adds
                    // two entries.
                    i = 1;
                }
                if (a.JobCopiesForNesting != b.JobCopiesForNesting)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: JobCopiesForNesting", b.JobCopiesForNesting.ToString());
                    i = 1;
                }
                if (a.PaperTintSimulation != b.PaperTintSimulation)
                {
                    // PaperTintSimulation and GaplessPaperTint are checked independently, and each
                    // records its own entry with b's value as text.
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: PaperTintSimulation", b.PaperTintSimulation.ToString());
                    i = 1;
                }
                if (a.GaplessPaperTint != b.GaplessPaperTint)
                {
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: GaplessPaperTint", b.GaplessPaperTint.ToString());
                    i = 1;
                }

                // A non-null list is passed down. The sub-comparisons therefore keep going after a
                // mismatch and record every difference, instead of stopping at the first one.
                if (CompareFilterTemplate(a.Filter, b.Filter, differences) == 1)
                {
                    // Each sub-comparison's result is folded into i, so one changed nested field
                    // is enough to make the whole call return 1, while its own entries carry the
                    // detail.
                    i = 1;
                }

                // Pattern entries come from the shared GUID-collection helper. The separation
                // count and timeout entries carry bare labels such as "SeparationTimeout".
                if (CompareSeparation(a.InputSeparation, b.InputSeparation, differences) == 1)
                {
                    i = 1;
                }

                // One-bit search mode entries use the "OneBitSearchModes:" prefix, and their
                // screen-channel entries use the "SetScreenChannel:" prefix.
                if (CompareOneBitSearchModes(a.OneBitSearchModes, b.OneBitSearchModes, differences) == 1)
                {
                    i = 1;
                }

                if (CompareColorManagement(a.ColorManagementSettings, b.ColorManagementSettings, differences) == 1)
                {
                    // Colour management entries mix several prefixes: "ColorManagement:",
                    // "ColorPreprocessSet:", "CompareConvertImage", "ColorProcessStandard:", the
                    // profile prefixes and "Sharpening:".
                    i = 1;
                }

                if (a.NestingTemplate != b.NestingTemplate)
                {
                    // The entry value is b's nesting template turned into text with ToString.
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: NestingTemplate", b.NestingTemplate.ToString());
                    i = 1;
                }
                // All three remote-site entries share the label "Workflow: RemoteSites", so only
                // the value shows which field differed.
                if (a.ExportJobForRemoteProofing != b.ExportJobForRemoteProofing)
                {
                    // The flag entry holds b's flag as text, so it reads "False" when only a
                    // exports.
                    QuarorioComparerHelper.AddDifference(differences, "Workflow: RemoteSites", b.ExportJobForRemoteProofing.ToString());
                    i = 1;
                }
                // The detail fields are checked whenever a exports for remote proofing, even if b
                // does not. In that case they add entries next to the flag difference above.
                if (a.ExportJobForRemoteProofing)
                {
                    if (a.PrintOnLocalPrinterBeforeExporting != b.PrintOnLocalPrinterBeforeExporting)
                    {
                        QuarorioComparerHelper.AddDifference(differences, "Workflow: RemoteSites", b.PrintOnLocalPrinterBeforeExporting.ToString());
                        i = 1;
                    }
                    if (a.RemoteSiteId != b.RemoteSiteId)
                    {
                        QuarorioComparerHelper.AddDifference(differences, "Workflow: RemoteSites", b.RemoteSiteId.ToString());
                        i = 1;
                    }
                }

                if (CompareRipProperties(a.RipSettings, b.RipSettings, differences) == 1)
                {
                    // Rip entries mostly carry bare field names such as "Resolution" or
                    // "RipOutputMode", plus prefixed ones from the page layout, channels and
                    // advanced properties.
                    i = 1;
                }

                if (CompareWFPrinterSettings(a.WFPrinterSettings, b.WFPrinterSettings, differences) == 1)
                {
                    //wf printer settings changed
                    i = 1;
                }
                if (CompareImageProcessing(a.ImageProcessSettings, b.ImageProcessSettings, differences) == 1)
                {
                    // Image processing entries use bare field names such as "Mirror" and
                    // "UseScaling".
                    i = 1;
                }
                // PrerequisiteJobElements is dereferenced without a null check on either side. A
                // null there throws, and the catch below rewraps the exception.
                if (CompareImageLabels(a.PrerequisiteJobElements.DefaultImageLabel, b.PrerequisiteJobElements.DefaultImageLabel, differences) == 1)
                {
                    // The default label is compared first, then the frame, then the strips, so
                    // their entries appear in the list in that order.
                    i = 1;
                }
                // The default frame comparison also walks the frame's markers, mark description,
                // layout, paper-tint clip and read-only children.
                if (CompareImageFrames(a.PrerequisiteJobElements.DefaultImageFrame, b.PrerequisiteJobElements.DefaultImageFrame, differences) == 1)
                {
                    i = 1;
                }
                // Strips are paired by position after a count check, and every strip pair is
                // compared in full.
                if (CompareImageStripList(a.PrerequisiteJobElements.DefaultStripList, b.PrerequisiteJobElements.DefaultStripList, differences) == 1)
                {
                    i = 1;
                }

                // Cleanup settings are compared last, so any cleanup entries come at the end of
                // the list.
                if (QuarorioComparerHelper.CompareCleanupSettings(a.CleanupSettings, b.CleanupSettings, QuarorioExportImportResource.Workflow, differences) == 1)
                {
                    i = 1;
                }
            }
            catch (Exception)
            {
                throw new QuarorioComparerException(Constants.QuarorioComparerConstantsEnums.QuarorioComparerExceptionType.QuarorioWorkflowComparerException, "Exception occurred inside workflow comparer");
            }

            return i;
        }
        
        #endregion


        #region private methods

        /// <summary>
        /// Shared pattern for the private comparers: they return 0 or 1. When differences is null
        /// they return at the first mismatch, because a caller without a list only needs the yes/no
        /// answer. When the list is non-null they record every mismatch and keep going.
        /// </summary>
        private int CompareConvertImage(IColorPreprocess a, IColorPreprocess b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised only when a field differs.
            int i = 0;
            if (a == null && b == null)
            {
                // Two absent conversion settings count as equal.
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            if (a.UseEmbedded != b.UseEmbedded)
            {
                i = 1;
                // The entry is added before the null-list test, so in quick mode the helper is
                // called with the null list.
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage UseEmbedded", b.UseEmbedded.ToString());
                // In quick mode the method ends here at the first difference. In detailed mode it
                // moves on to the next field.
                if (differences == null)
                    return i;
            }

            // The profile type is converted to text with ToString for the entry.
            if (a.TypeOfProfile != b.TypeOfProfile)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage TypeOfProfile", b.TypeOfProfile.ToString());
                if (differences == null)
                    return i;
            }

            // Profile references are compared through QuarorioFileHashTool.AreEqual, not as plain
            // strings.
            if (!QuarorioFileHashTool.AreEqual(a.InputProfileMX, b.InputProfileMX))
            {
                i = 1;
                // The entry value is b's profile reference as stored, not anything computed by the
                // file-hash tool.
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage InputProfileMX", b.InputProfileMX);
                if (differences == null)
                    return i;
            }
            if (!QuarorioFileHashTool.AreEqual(a.InputProfileICC, b.InputProfileICC))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage InputProfileICC", b.InputProfileICC);
                if (differences == null)
                    return i;
            }
            // UseEmbeddedICC is a separate flag from UseEmbedded and is reported under its own
            // label.
            if (a.UseEmbeddedICC != b.UseEmbeddedICC)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage UseEmbeddedICC", b.UseEmbeddedICC.ToString());
                if (differences == null)
                    return i;
            }
            if (!QuarorioFileHashTool.AreEqual(a.OutputProfileICC, b.OutputProfileICC))
            {
                i = 1;
                // Like the input profiles, the output ICC profile entry carries b's stored
                // reference.
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage OutputProfileICC", b.OutputProfileICC);
                if (differences == null)
                    return i;
            }
            // The rendering intent is compared with != and recorded as b's value in text form.
            if (a.RenderingIntent != b.RenderingIntent)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage RenderingIntent", b.RenderingIntent.ToString());
                if (differences == null)
                    return i;
            }

            // InUse is compared like any other field, so two settings that differ only in being
            // switched on or off are still reported.
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage InUse", b.InUse.ToString());
                if (differences == null)
                    return i;
            }

            // This is the last check, so it returns whether or not a list was supplied.
            if (a.Key != b.Key)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "CompareConvertImage Key", b.Key);
                // Key is the final field, and the value recorded is b's key string.
                return i;
            }
            return i;
        }

        /// <summary>
        /// Called twice from CompareColorManagement, once for the CT set and once for the LW set,
        /// with the same list both times.
        /// </summary>
        private int CompareColorPreprocessSet(IColorPreprocessSet a, IColorPreprocessSet b, List<KeyValuePair<string, string>> differences)
        {
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The five colour-space conversions are compared in a fixed order: CMYK, RGB, Gray,
            // LAB, Multi. With a null list, the first one that differs ends the comparison.
            if (a.CurrentConversionType != b.CurrentConversionType)
            {
                // The current conversion type is checked before the five per-colour-space
                // settings.
                QuarorioComparerHelper.AddDifference(differences, "ColorPreprocessSet: CurrentConversionType", b.CurrentConversionType.ToString());
                i = 1;
                if (differences == null)
                    return i;
            }
            // The conversion entries are labelled "CompareConvertImage ..." with no colour-space
            // name. A CMYK change and an RGB change to the same field therefore produce identical
            // labels.
            if (CompareConvertImage(a.CMYK, b.CMYK, differences) == 1)
            {
                i = 1;
                // In quick mode a CMYK difference hides any later RGB, Gray, LAB or Multi
                // difference.
                if (differences == null)
                    return i;
            }

            if (CompareConvertImage(a.RGB, b.RGB, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }

            if (CompareConvertImage(a.Gray, b.Gray, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }

            if (CompareConvertImage(a.LAB, b.LAB, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }

            if (CompareConvertImage(a.Multi, b.Multi, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }

            // The print-condition ICC file is compared through the file-hash tool, in the same way
            // as the conversion profiles.
            if (!QuarorioFileHashTool.AreEqual(a.PrintConditionICCFileName, b.PrintConditionICCFileName))
            {
                // The entry holds b's print-condition file name as stored.
                QuarorioComparerHelper.AddDifference(differences, "ColorPreprocessSet: PrintConditionICCFileName", b.PrintConditionICCFileName);
                i = 1;
                // This is the last check, so it returns in both modes, with nothing left to
                // compare.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Compares the current sharpness choice, the per-colour-space sharpness, and the CMYK and
        /// RGB unsharp amount, radius and threshold.
        /// </summary>
        private int CompareSharpening(ISharpening a, ISharpening b, List<KeyValuePair<string, string>> differences)
        {
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The active sharpness choice is checked before any per-colour-space value.
            if(a.CurrentSharpness != b.CurrentSharpness)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: CurrentSharpness", b.CurrentSharpness.ToString());
                if (differences == null)
                    return i;
            }

            // Plain sharpness for RGB and CMYK is compared before the unsharp parameters.
            if(a.SharpnessRGB != b.SharpnessRGB)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: SharpnessRGB", b.SharpnessRGB.ToString());
                if (differences == null)
                    return i;
            }

            if(a.SharpnessCMYK != b.SharpnessCMYK)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: SharpnessCMYK", b.SharpnessCMYK.ToString());
                if (differences == null)
                    return i;
            }

            // The three CMYK unsharp values come before the three RGB ones, so in quick mode a
            // CMYK change hides any RGB change.
            if(a.UnsharpAmountCMYK != b.UnsharpAmountCMYK)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpAmountCMYK", b.UnsharpAmountCMYK.ToString());
                if (differences == null)
                    return i;
            }

            if(a.UnsharpRadiusCMYK != b.UnsharpRadiusCMYK)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpRadiusCMYK", b.UnsharpRadiusCMYK.ToString());
                if (differences == null)
                    return i;
            }

            if(a.UnsharpThresholdCMYK != b.UnsharpThresholdCMYK)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpThresholdCMYK", b.UnsharpThresholdCMYK.ToString());
                if (differences == null)
                    return i;
            }

            // The RGB amount, radius and threshold are compared exactly, one entry each.
            if(a.UnsharpAmountRGB != b.UnsharpAmountRGB)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpAmountRGB", b.UnsharpAmountRGB.ToString());
                if (differences == null)
                    return i;
            }

            if(a.UnsharpRadiusRGB != b.UnsharpRadiusRGB)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpRadiusRGB", b.UnsharpRadiusRGB.ToString());
                if (differences == null)
                    return i;
            }

            if(a.UnsharpThresholdRGB != b.UnsharpThresholdRGB)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Sharpening: UnsharpThresholdRGB", b.UnsharpThresholdRGB.ToString());
                // The final RGB threshold check returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Only the activation flag and the active rule-set ID are compared. The contents of the
        /// rule sets are not.
        /// </summary>
        private int CompareChannelMappingRuleSets(IChannelMapingRules a, IChannelMapingRules b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised on the first differing field.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The activation flag is compared first.
            if(a.Activated != b.Activated)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Channel Mapping Rule Set: Activated", b.Activated.ToString());
                if (differences == null)
                    return i;
            }

            if(a.ActiveRuleSetID != b.ActiveRuleSetID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Channel Mapping Rule Set: ActiveRuleSetID", b.ActiveRuleSetID.ToString());
                // The rule-set ID is the last check, and its entry holds b's ID as text.
                return i;
            }

            return i;
        }


        /// <summary>
        /// Compares the CT and LW preprocess sets, the proof standard, colour process, post-process
        /// sharpening, channel mapping and print-order settings, in that order.
        /// </summary>
        private int CompareColorManagement(IColorManagement a, IColorManagement b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Colour management nests several comparers, each of which receives the
            // same list.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // UseLWasCT is checked before either preprocess set.
            if (a.UseLWasCT != b.UseLWasCT)
            {
                QuarorioComparerHelper.AddDifference(differences, "ColorManagement: UseLWasCT", b.UseLWasCT.ToString());
                i = 1;
                if (differences == null)
                    return i;
            }
            // The CT and LW preprocess sets are compared separately. Their entries share the
            // "ColorPreprocessSet" labels, so the two sets cannot be told apart in the list.
            if (CompareColorPreprocessSet(a.CTPreprocessSet, b.CTPreprocessSet, differences) == 1)
            {
                // In quick mode a CT preprocess difference ends the colour management comparison
                // before the LW set is looked at.
                i = 1;
                if (differences == null)
                    return i;

            }

            if (CompareColorPreprocessSet(a.LWPreprocessSet, b.LWPreprocessSet, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            // The proof standard is compared by its ID alone. The colour process standard below is
            // compared field by field.
            if (a.ProofStandardID != b.ProofStandardID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorManagement: ProofStandardID", b.ProofStandardID.ToString());
                if (differences == null)
                    return i;
            }

            // A colour process standard present on only one side makes this call return 1 without
            // adding an entry.
            if (CompareColorProcessStandard(a.ColorProcess, b.ColorProcess, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            // Sharpening entries carry the "Sharpening:" prefix and b's values.
            if (CompareSharpening(a.PostprocessSharpening, b.PostprocessSharpening, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            // Only the activation flag and the active rule-set ID of the channel mapping take
            // part.
            if (CompareChannelMappingRuleSets(a.ChannelMappingRules, b.ChannelMappingRules, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            // The print-order flag and the chosen method are checked separately, so switching both
            // adds two entries.
            if (a.IsPrintOrderMethodUsed != b.IsPrintOrderMethodUsed)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorManagement: IsPrintOrderMethodUsed", b.IsPrintOrderMethodUsed.ToString());
                if (differences == null)
                    return i;
            }
            if (a.UsedPrintOrderMethod != b.UsedPrintOrderMethod)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorManagement: UsedPrintOrderMethod", b.UsedPrintOrderMethod.ToString());
                // The print-order method is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Difference labels in this method carry no section prefix, for example a bare
        /// "Resolution".
        /// </summary>
        private int CompareRipProperties(IRipProperties a, IRipProperties b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The scalar rip fields come first, followed by the nested page layout,
            // screen channels and advanced properties.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The output mode is checked first, so in quick mode a changed output mode hides every
            // later rip difference.
            if (a.RipOutputMode != b.RipOutputMode)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "RipOutputMode", b.RipOutputMode.ToString());
                if (differences == null)
                    return i;
            }
            if (a.ResoulutionUnit != b.ResoulutionUnit)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ResoulutionUnit", b.ResoulutionUnit.ToString());
                if (differences == null)
                    return i;
            }
            // The antialiasing flag, quality and filter are separate fields, and each adds its own
            // entry.
            if (a.Antialiasing != b.Antialiasing)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Antialiasing", b.Antialiasing.ToString());
                if (differences == null)
                    return i;
            }
            if (a.AntialiasingQuality != b.AntialiasingQuality)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AntialiasingQuality", b.AntialiasingQuality.ToString());
                if (differences == null)
                    return i;
            }
            if (a.AntialiasingFilter != b.AntialiasingFilter)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AntialiasingFilter", b.AntialiasingFilter.ToString());
                if (differences == null)
                    return i;
            }
            // The flag is compared with != and recorded as b's flag in text form.
            if (a.DontRipPhotoshopEps != b.DontRipPhotoshopEps)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DontRipPhotoshopEps", b.DontRipPhotoshopEps.ToString());
                if (differences == null)
                    return i;
            }
            // Resolution is compared before the nested page layout, and its entry holds b's
            // resolution as text.
            if (a.Resolution != b.Resolution)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Resolution", b.Resolution.ToString());
                if (differences == null)
                    return i;
            }
            // Page layout, screen channels and the advanced properties are nested comparisons.
            // Each adds its own labelled entries.
            if (CompareRipPageLayout(a.RipPageLayout, b.RipPageLayout, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // ScreenSet is compared here as a single value. The channel list below is compared
            // separately, channel by channel.
            if (a.ScreenSet != b.ScreenSet)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ScreenSet", b.ScreenSet.ToString());
                if (differences == null)
                    return i;
            }
            if (CompareIScreenSetChannels(a.RipChannels, b.RipChannels, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // Advanced rip entries use the "AdvancedRipProperties:" prefix.
            if (CompareAdvancedRipProperties(a.AdvancedRipProperties, b.AdvancedRipProperties, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // ExtraRipSettingsXml is compared as raw text, unlike the calibration XML, which is
            // parsed first. A formatting-only change here counts as a difference.
            if (a.ExtraRipSettingsXml != b.ExtraRipSettingsXml)
            {
                // Being the last check, this one needs no early return. It only sets i.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ExtraRipSettingsXml", b.ExtraRipSettingsXml);
            }

            return i;
        }

        private int CompareRipPageLayout(RipPageLayout a, RipPageLayout b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The matrix, the original size, the rotation and the mirror flag are
            // checked in that order.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // All six matrix coefficients are compared exactly. Any one mismatch yields a single
            // entry that names all six, not the one that changed.
            if (a.CTM.a00 != b.CTM.a00 || a.CTM.a01 != b.CTM.a01 || a.CTM.a02 != b.CTM.a02 || a.CTM.a10 != b.CTM.a10 || a.CTM.a11 != b.CTM.a11 || a.CTM.a12 != b.CTM.a12)
            {
                i = 1;
                // Example: an a00 of 1.0 against 0.5 gives the entry ("RipPageLayout: CTM", "a00,
                // a01, a02, a10, a11, a12").
                QuarorioComparerHelper.AddDifference(differences, "RipPageLayout: CTM", "a00, a01, a02, a10, a11, a12");
                if (differences == null)
                    return i;
            }
            // The original width and height are compared exactly and reported separately.
            if (a.OrgWidth != b.OrgWidth)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "RipPageLayout: OrgWidth", b.OrgWidth.ToString());
                if (differences == null)
                    return i;
            }
            if (a.OrgHeight != b.OrgHeight)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "RipPageLayout: OrgHeight", b.OrgHeight.ToString());
                if (differences == null)
                    return i;
            }
            // The rotation is recorded as b's value in text form.
            if (a.Rotate != b.Rotate)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "RipPageLayout: Rotate", b.Rotate.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Mirror != b.Mirror)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "RipPageLayout: Mirror", b.Mirror.ToString());
                // Mirror is last and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareAdvancedRipProperties(IAdvancedRipProperties a, IAdvancedRipProperties b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Font, scaling, colour-space defaults, overprint and spooler settings
            // are compared in that order.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The font name and directory are compared as case-sensitive strings, unlike the
            // colour-space names below.
            if (a.DefaultFontName != b.DefaultFontName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: DefaultFontName", b.DefaultFontName);
                if (differences == null)
                    return i;
            }
            if (a.DefaultFontDirectory != b.DefaultFontDirectory)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: DefaultFontDirectory", b.DefaultFontDirectory);
                if (differences == null)
                    return i;
            }
            // The default-font permission flag is compared on its own.
            if (a.AllowDefaultFont != b.AllowDefaultFont)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: AllowDefaultFont", b.AllowDefaultFont.ToString());
                if (differences == null)
                    return i;
            }
            // The scale factor is compared exactly with !=.
            if (a.ScaleFactor != b.ScaleFactor)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: ScaleFactor", b.ScaleFactor.ToString());
                if (differences == null)
                    return i;
            }
            // Default colour-space names are compared case-insensitively, with null treated as an
            // empty string. "sRGB" and "srgb" therefore match, and so do null and an empty string.
            // ToLower follows the current culture.
            if ((a.DefaultRGB != null ? a.DefaultRGB.ToLower() : string.Empty) != (b.DefaultRGB != null ? b.DefaultRGB.ToLower() : string.Empty))
            {
                // The entry keeps b's original string, not the lowercased form used for the test.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: DefaultRGB", b.DefaultRGB);
                if (differences == null)
                    return i;
            }
            // The CMYK default follows the same rule. Example: null on a and "" on b both become
            // the empty string, so no entry is added.
            if ((a.DefaultCMYK != null ? a.DefaultCMYK.ToLower() : string.Empty) != (b.DefaultCMYK != null ? b.DefaultCMYK.ToLower() : string.Empty))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: DefaultCMYK", b.DefaultCMYK);
                if (differences == null)
                    return i;
            }
            if (a.UseOverprint != b.UseOverprint)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: UseOverprint", b.UseOverprint.ToString());
                if (differences == null)
                    return i;
            }

            // The two overprint black levels, for line art and for text, each get their own entry.
            if (a.OverprintBlackLineArtLevel != b.OverprintBlackLineArtLevel)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: OverprintBlackLineArtLevel", b.OverprintBlackLineArtLevel.ToString());
                if (differences == null)
                    return i;
            }
            if (a.OverprintTextBlackLevel != b.OverprintTextBlackLevel)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: OverprintTextBlackLevel", b.OverprintTextBlackLevel.ToString());
                if (differences == null)
                    return i;
            }
            // The output colour space entry holds b's value as text.
            if (a.OutputColorSpace != b.OutputColorSpace)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: OutputColorSpace", b.OutputColorSpace.ToString());
                if (differences == null)
                    return i;
            }
            if (a.IgnoreSpoolerCopies != b.IgnoreSpoolerCopies)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "AdvancedRipProperties: IgnoreSpoolerCopies", b.IgnoreSpoolerCopies.ToString());
                // IgnoreSpoolerCopies is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Channels are matched by index, so the same channels in a different order count as
        /// different. A count mismatch returns before any channel is compared.
        /// </summary>
        private int CompareIScreenSetChannels(IList<QUARORIO.Caching.Interfaces.IScreenSetChannel> a, IList<QUARORIO.Caching.Interfaces.IScreenSetChannel> b, List<KeyValuePair<string, string>> differences)
        {
            // Called for the rip channels and for the one-bit screen set's channel list. Both
            // callers pass their list through.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            if (a.Count != b.Count)
            {
                i = 1;
                // Example: 4 channels against 5 give the single entry ("RipChannels: different
                // number of elements", "5"). The same label is used when the call comes from the
                // one-bit screen set.
                QuarorioComparerHelper.AddDifference(differences, "RipChannels: different number of elements", b.Count.ToString());
                return i;
            }

            // Every channel pair is compared even when differences is null. No early exit happens
            // inside this loop.
            if (a.Count > 0 && b.Count > 0)
            {
                // Both lists have the same count here, so the index is valid on each side.
                for (int count = 0; count < a.Count; count++)
                {
                    // Each channel pair adds its own entries, so two changed channels produce two
                    // groups of "SetScreenChannel" entries.
                    if (CompareSetScreenChannel(a[count], b[count], differences) == 1)
                    {
                        i = 1;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Every field is checked and recorded here, with no early return, regardless of whether a
        /// list was supplied.
        /// </summary>
        private int CompareSetScreenChannel(IScreenSetChannel a, IScreenSetChannel b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and collects the result of all fourteen field checks.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The colour is compared as separate R, G and B components, and each differing
            // component adds its own entry.
            if (a.B != b.B)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: B", b.B.ToString());
            }
            // The channel name is compared as a case-sensitive string, and its entry holds b's
            // name.
            if (a.ChannelName != b.ChannelName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: ChannelName", b.ChannelName);
            }
            if (a.DotForm != b.DotForm)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: DotForm", b.DotForm.ToString());
            }
            // The file path is compared as plain text, unlike the profile references elsewhere,
            // which go through the file-hash tool.
            if (a.FilePathName != b.FilePathName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: FilePathName", b.FilePathName);
            }
            if (a.G != b.G)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: G", b.G.ToString());
            }
            // The nominal angle and frequency are separate fields from the actual screen angle and
            // frequency and are compared independently.
            if (a.NominalScreenAngle != b.NominalScreenAngle)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: NominalScreenAngle", b.NominalScreenAngle.ToString());
            }
            if (a.NominalScreenFrequency != b.NominalScreenFrequency)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: NominalScreenFrequency", b.NominalScreenFrequency.ToString());
            }
            if (a.R != b.R)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: R", b.R.ToString());
            }
            // The per-channel resolution entry holds b's value as text.
            if (a.Resolution != b.Resolution)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: Resolution", b.Resolution.ToString());
            }
            if (a.ScreenAngle != b.ScreenAngle)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel: ScreenAngle", b.ScreenAngle.ToString());
            }
            // The last four checks record an entry labelled only "SetScreenChannel:" with an empty
            // value, so the field that differed cannot be read from the list.
            if (a.ScreenFrequency != b.ScreenFrequency)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel:", "");
            }
            if (a.SetID != b.SetID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel:", "");
            }
            if (a.ShowColor != b.ShowColor)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel:", "");
            }

            if (a.Unit != b.Unit)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SetScreenChannel:", "");
            }
            // Returns 1 if any of the fourteen fields differ, with one entry per differing field.
            return i;
        }

        /// <summary>
        /// Compares the identity fields of a filter template, then each filter collection in turn:
        /// ICC profiles, name include, name ignore, file format, PDF properties, colour depth and
        /// colour space.
        /// </summary>
        private int CompareFilterTemplate(IFilterTemplate a, IFilterTemplate b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The template's own fields are followed by seven filter collections.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The template ID is compared first, so in quick mode a different template is found
            // without walking any filter list.
            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "FilterTemplate: ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Name != b.Name)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "FilterTemplate: Name", b.Name);
                if (differences == null)
                    return i;
            }
            // The template message is compared as a plain string.
            if (a.Message != b.Message)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "FilterTemplate: Message", b.Message);
                if (differences == null)
                    return i;
            }
            // ICC profile filters are matched without regard to order, by searching b for each
            // filter of a.
            if (CompareICCProfileFilters(a.ICCProfileCollection, b.ICCProfileCollection, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // Name include filters only check that every filter in b appears in a.
            if (CompareNameIncludeFilters(a.NameIncludeFilters, b.NameIncludeFilters, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // Name ignore filters check the count first, then check that b's filters are contained
            // in a.
            if (CompareNameIgnoreFilters(a.NameIgnoreFilters, b.NameIgnoreFilters, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // File format filters are compared as Guid sets.
            if (CompareFileFormatFilters(a.FileFormatFilterCollection, b.FileFormatFilterCollection, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // PDF property filters rely on WorkflowPDFPropertyFilter's equality.
            if (ComparePDFPropertyFilters(a.PDFPropertyFilterCollection, b.PDFPropertyFilterCollection, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // Colour depth filters use the public comparer defined below.
            if (CompareColorDepthFilters(a.ColorDepthFilterCollection, b.ColorDepthFilterCollection, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            if (CompareWorkflowColorSpaces(a.ColorSpaceFilterCollection, b.ColorSpaceFilterCollection, differences) == 1)
            {
                i = 1;
                // The colour space filter list is last, so this returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Matching is order-independent. Each filter in a must equal some filter in b. Together
        /// with the equal counts, this is a containment check rather than an exact pairing, so
        /// duplicates are not counted.
        /// </summary>
        private int CompareICCProfileFilters(IList<IICCProfileFilter> a, IList<IICCProfileFilter> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised when a filter in a has no match in b.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A filter list missing on only one side counts as a difference but adds no entry.
                return i = 1;
            }

            if (a.Count != b.Count)
            {
                i = 1;
                // Example: 2 filters against 3 give one entry whose value is "3", and no filter is
                // compared.
                QuarorioComparerHelper.AddDifference(differences, "IICCProfileFilter: differenent number of items", b.Count.ToString());
                return i;
            }

            bool found = false;

            // found is reset for each element of a. An element with no match in b marks the lists
            // as different.
            foreach (IICCProfileFilter aic in a)
            {
                found = false;
                // Each candidate pair goes through CompareICCProfileFilter with the caller's list.
                // Trial pairs that do not match can therefore add entries even when a match is
                // found later.
                foreach (IICCProfileFilter bic in b)
                {
                    // Example: for a = [X, Y] and b = [Y, X], X fails against Y and then matches
                    // X, and Y matches Y. found is set for both, so the result is 0.
                    if (CompareICCProfileFilter(aic, bic, differences) == 0)
                    {
                        found = true;
                        // The search stops at the first match, so later filters in b are not tried
                        // for this element.
                        break;
                    }
                }

                if (!found)
                {
                    i = 1;
                    // In quick mode the search stops at the first filter of a that has no match in
                    // b.
                    if (differences == null)
                        break;
                }
            }

            return i;
        }

        /// <summary>
        /// Compares one pair of ICC profile filters. It serves both as the trial test in the search
        /// above and as the source of that search's entries.
        /// </summary>
        private int CompareICCProfileFilter(IICCProfileFilter a, IICCProfileFilter b, List<KeyValuePair<string, string>> differences)
        {
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The checksum is compared before the file, so in quick mode a checksum change is
            // found before the file-hash tool is called.
            if (a.CheckSum != b.CheckSum)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICCProfileFilter: CheckSum", b.CheckSum.ToString());
                if (differences == null)
                    return i;
            }
            // The profile file reference is compared through the file-hash tool rather than as
            // text.
            if (QuarorioFileHashTool.AreEqual(a.ICCProfileFile, b.ICCProfileFile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICCProfileFilter: ICCProfileFile", b.ICCProfileFile.ToString());
                if (differences == null)
                    return i;
            }
            if (a.RenderingIntent != b.RenderingIntent)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICCProfileFilter: RenderingIntent", b.RenderingIntent.ToString());
                // The rendering intent is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Checks only that every filter in b is contained in a. There is no count check, so extra
        /// entries in a are not reported. Contains uses the element type's equality.
        /// </summary>
        private int CompareNameIncludeFilters(IList<IFileFilterElement> a, IList<IFileFilterElement> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised for each filter in b that is missing from a.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }
            // The loop runs over b, so it asks whether each incoming filter already exists in a.
            foreach (IFileFilterElement fileFilter in b)
            {
                if (!a.Contains(fileFilter))
                {
                    i = 1;
                    // Example: if b holds a filter whose FilterText is "*.tif" and a does not, the
                    // entry is ("NameIncludeFilters", "*.tif").
                    QuarorioComparerHelper.AddDifference(differences, "NameIncludeFilters", fileFilter.FilterText);
                    // In quick mode one missing filter is enough, and the loop stops.
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        private int CompareNameIgnoreFilters(IList<IFileFilterElement> a, IList<IFileFilterElement> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. A count check comes before the containment search.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Unlike the include filters, a count mismatch is checked first. It ends the
            // comparison with a single count entry.
            if (a.Count != b.Count)
            {
                // Example: 1 ignore filter against 2 gives ("NameIgnoreFilters different number of
                // items", "2").
                QuarorioComparerHelper.AddDifference(differences, "NameIgnoreFilters different number of items", b.Count.ToString());
                i = 1;
                return i;
            }

            // With equal counts, each filter of b must be contained in a. Entries are recorded
            // under the label "NameIncludeFilters".
            foreach (IFileFilterElement fileFilter in b)
            {
                // Containment uses the element type's equality, the same rule as for the include
                // filters.
                if (!a.Contains(fileFilter))
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "NameIncludeFilters", fileFilter.FilterText);
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        /// <summary>
        /// Format filters are Guid sets. Order is ignored because Contains searches the whole list.
        /// </summary>
        private int CompareFileFormatFilters(IList<Guid> a, IList<Guid> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Counts are compared first, then membership.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // A count mismatch ends the comparison with one entry holding b's count.
            if (a.Count != b.Count)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "FileFormatFilters different number of items", b.Count.ToString());
                return i;
            }

            // Guid equality compares values, so the same format IDs in another order match.
            foreach (Guid fileFormat in b)
            {
                if (!a.Contains(fileFormat))
                {
                    i = 1;
                    // The entry holds the string form of the Guid from b that a lacks.
                    QuarorioComparerHelper.AddDifference(differences, "FileFormatFilters", fileFormat.ToString());
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        /// <summary>
        /// List.Contains uses WorkflowPDFPropertyFilter's Equals, and the difference text is
        /// whatever its ToString returns.
        /// </summary>
        private int ComparePDFPropertyFilters(List<WorkflowPDFPropertyFilter> a, List<WorkflowPDFPropertyFilter> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Counts are compared first, then membership.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            if (a.Count != b.Count)
            {
                // Example: 2 PDF filters against 1 give ("PDFPropertyFilters different number of
                // items", "1").
                QuarorioComparerHelper.AddDifference(differences, "PDFPropertyFilters different number of items", b.Count.ToString());
                return i = 1;
            }

            // Each of b's filters is searched for in a.
            foreach (WorkflowPDFPropertyFilter pdfPropertyFilter in b)
            {
                if (!a.Contains(pdfPropertyFilter))
                {
                    i = 1;
                    // The entry text comes from the missing filter's ToString.
                    QuarorioComparerHelper.AddDifference(differences, "PDFPropertyFilters", pdfPropertyFilter.ToString());
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        /// <summary>
        /// Unlike its neighbours, this comparer treats a single null list as a difference and
        /// returns 1, though it records no entry.
        /// </summary>
        public int CompareColorDepthFilters(List<WorkflowColorDepth> a, List<WorkflowColorDepth> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Unlike the private neighbours, this method is public.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            // This condition is true exactly when one of the two lists is null.
            if ((a == null && b != null) || (a != null && b == null))
            {
                return i = 1;
            }

            if (a.Count != b.Count)
            {
                // A count mismatch records b's count and returns 1.
                QuarorioComparerHelper.AddDifference(differences, "ColorDepthFilters different number of items", b.Count.ToString());
                return i = 1;
            }

            // Each colour depth in b must be found in a by the type's equality.
            foreach (WorkflowColorDepth colorDepthFilter in b)
            {
                if (!a.Contains(colorDepthFilter))
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "ColorDepthFilters", colorDepthFilter.ToString());
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        private int CompareWorkflowColorSpaces(List<WorkflowColorSpace> a, List<WorkflowColorSpace> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Counts are compared first, then membership.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            if (a.Count != b.Count)
            {
                // Example: 3 colour spaces against 2 give ("WorkflowColorSpaces different number
                // of items", "2").
                QuarorioComparerHelper.AddDifference(differences, "WorkflowColorSpaces different number of items", b.Count.ToString());
                return 1;
            }

            // Each colour space in b is searched for in a, so order does not matter.
            foreach (WorkflowColorSpace workflowColorSpace in b)
            {
                if (!a.Contains(workflowColorSpace))
                {
                    i = 1;
                    // The entry text comes from the missing colour space's ToString.
                    QuarorioComparerHelper.AddDifference(differences, "WorkflowColorSpaces", workflowColorSpace.ToString());
                    if (differences == null)
                        break;
                }
            }
            return i;
        }

        /// <summary>
        /// The pattern collection is compared first. FileSeparationCount and SeparationTimeout come
        /// after it, so with a null list a pattern mismatch hides the scalar fields.
        /// </summary>
        private int CompareSeparation(ISeparation a, ISeparation b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The pattern list comes first, followed by three scalar fields.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Pattern entries come from the shared GUID helper under the workflow resource name.
            if (CompareSeparationPatternCollection(a.SeparationPatternCollection, b.SeparationPatternCollection, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // The separation count in use is compared before the file separation count.
            if (a.SeparationCountInUse != b.SeparationCountInUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "SeparationCountInUse", b.SeparationCountInUse.ToString());
                if (differences == null)
                    return i;
            }

            // The file separation count is recorded with b's value when it differs.
            if (a.FileSeparationCount != b.FileSeparationCount)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "FileSeparationCount", b.FileSeparationCount.ToString());
                if (differences == null)
                    return i;

            }
            if (a.SeparationTimeout != b.SeparationTimeout)
            {
                i = 1;
                // The timeout is the last field, so no early return is needed.
                QuarorioComparerHelper.AddDifference(differences, "SeparationTimeout", b.SeparationTimeout.ToString());
            }
            return i;
        }

        /// <summary>
        /// Delegates to the shared Guid-collection comparer, with entries labelled under the
        /// workflow resource name.
        /// </summary>
        private int CompareSeparationPatternCollection(List<Guid> a, List<Guid> b, List<KeyValuePair<string, string>> differences)
        {
            // The result and any entries come straight from the shared helper.
            return QuarorioComparerHelper.CompareGuidCollection(a, b, QuarorioExportImportResource.Workflow, differences);
        }

        private int CompareImageProcessing(IImageProcessing a, IImageProcessing b,
            List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The plain flags come first, then the scaling block, then Mirror,
            // InvertChannels and MediaBox.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // LargerThanPaper and UseScaling are labelled without a section prefix, like the other
            // image-processing fields.
            if (a.LargerThanPaper != b.LargerThanPaper)
            {
                // LargerThanPaper is the first field and is checked whatever the scaling state.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "LargerThanPaper", b.LargerThanPaper.ToString());
                if (differences == null)
                    return i;
            }
            // A UseScaling mismatch is reported, and the details in the block below are then
            // skipped because the block needs both flags set.
            if (a.UseScaling != b.UseScaling)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "UseScaling", b.UseScaling.ToString());
                if (differences == null)
                    return i;
            }
            // Scaling details matter only when both sides use scaling. If only one side does, the
            // UseScaling mismatch above already covers it.
            if (a.UseScaling && b.UseScaling)
            {
                // The scaling unit is compared only inside the both-scaling block.
                if (a.CurrentScalingUnit != b.CurrentScalingUnit)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "CurrentScalingUnit", b.CurrentScalingUnit.ToString());
                    if (differences == null)
                        return i;
                }
                // The short-edge flag is compared on its own, before its length.
                if (a.UseScalingShortEdge != b.UseScalingShortEdge)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "UseScalingShortEdge", b.UseScalingShortEdge.ToString());
                    if (differences == null)
                        return i;
                }
                // An edge length is compared only when both sides enable that edge. A change to a
                // disabled value is not reported.
                if (a.UseScalingShortEdge && b.UseScalingShortEdge)
                {
                    // Example: both sides enable the short edge with 100 and 120, which gives
                    // ("ScalingShortEdge", "120"). If either side has the edge off, neither length
                    // is read.
                    if (a.ScalingShortEdge != b.ScalingShortEdge)
                    {
                        i = 1;
                        QuarorioComparerHelper.AddDifference(differences, "ScalingShortEdge", b.ScalingShortEdge.ToString());
                        if (differences == null)
                            return i;
                    }
                }
                // The long-edge flag and length follow the same pattern as the short edge.
                if (a.UseScalingLongEdge != b.UseScalingLongEdge)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "UseScalingLongEdge", b.UseScalingLongEdge.ToString());
                    if (differences == null)
                        return i;
                }
                if (a.UseScalingLongEdge && b.UseScalingLongEdge)
                {
                    if (a.ScalingLongEdge != b.ScalingLongEdge)
                    {
                        i = 1;
                        QuarorioComparerHelper.AddDifference(differences, "ScalingLongEdge", b.ScalingLongEdge.ToString());
                        if (differences == null)
                            return i;
                    }
                }
                // The absolute scaling method is compared whenever both sides scale, whichever
                // edges are enabled.
                if (a.CurrentScalingMethod != b.CurrentScalingMethod)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "CurrentScalingMethod", b.CurrentScalingMethod.ToString());
                    if (differences == null)
                        return i;
                }
                // The percentage flags and values mirror the absolute edge checks above.
                if (a.UsePercentageScalingShortEdge != b.UsePercentageScalingShortEdge)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "UsePercentageScalingShortEdge", b.UsePercentageScalingShortEdge.ToString());
                    if (differences == null)
                        return i;
                }
                // The same gating applies to the percentage values. Each one is compared only when
                // its Use flag is set on both sides.
                if (a.UsePercentageScalingShortEdge && b.UsePercentageScalingShortEdge)
                {
                    // Example: both sides enable percentage scaling of the short edge with 50 and
                    // 75, which gives ("PercentageScalingShortEdge", "75").
                    if (a.PercentageScalingShortEdge != b.PercentageScalingShortEdge)
                    {
                        i = 1;
                        QuarorioComparerHelper.AddDifference(differences, "PercentageScalingShortEdge", b.PercentageScalingShortEdge.ToString());
                        if (differences == null)
                            return i;
                    }
                }
                if (a.UsePercentageScalingLongEdge != b.UsePercentageScalingLongEdge)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "UsePercentageScalingLongEdge", b.UsePercentageScalingLongEdge.ToString());
                    if (differences == null)
                        return i;
                }
                if (a.UsePercentageScalingLongEdge && b.UsePercentageScalingLongEdge)
                {
                    if (a.PercentageScalingLongEdge != b.PercentageScalingLongEdge)
                    {
                        i = 1;
                        QuarorioComparerHelper.AddDifference(differences, "PercentageScalingLongEdge", b.PercentageScalingLongEdge.ToString());
                        if (differences == null)
                            return i;
                    }
                }
                // The percentage scaling method is compared whenever both sides scale.
                if (a.CurrentPercentageScalingMethod != b.CurrentPercentageScalingMethod)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "CurrentPercentageScalingMethod", b.CurrentPercentageScalingMethod.ToString());
                    if (differences == null)
                        return i;
                }

            }
            // Mirror, InvertChannels and MediaBox are compared whatever the scaling state.
            if (a.Mirror != b.Mirror)
            {
                // The mirror flag entry holds b's flag as text.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "Mirror", b.Mirror.ToString());
                if (differences == null)
                    return i;
            }
            // InvertChannels is compared independently of Mirror.
            if (a.InvertChannels != b.InvertChannels)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "InvertChannels", b.InvertChannels.ToString());
                if (differences == null)
                    return i;
            }
            if (a.MediaBox != b.MediaBox)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MediaBox", b.MediaBox.ToString());
                // MediaBox is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// A label that is null on only one side counts as a difference here, but no entry is
        /// recorded.
        /// </summary>
        private int CompareImageLabels(ILabel a, ILabel b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Scalar fields can return early in quick mode, while the nested
            // collections and the layout only set i.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 1;
            }

            // The active flag is checked first.
            if (a.Active != b.Active)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: Active", b.Active.ToString());
                if (differences == null)
                    return i;
            }
            // Channel, colour and label-element collections do not stop early. They report 1 and
            // carry on, even when differences is null.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, QuarorioExportImportResource.Label, differences) == 1)
            {
                // Channel entries are labelled through the shared helper with the Label resource
                // name.
                i = 1;
            }

            // Colour value entries also go through the shared helper under the Label resource
            // name.
            if (QuarorioComparerHelper.CompareColorValCollections(a.Color, b.Color, QuarorioExportImportResource.Label, differences) == 1)
            {
                i = 1;
            }

            // Enabled label elements are compared by position, with the prefix
            // "EnabledLabelElement" in their labels.
            if (CompareLabelElements(a.EnabledLabelElements, b.EnabledLabelElements, differences, "EnabledLabelElement") == 1)
            {
                i = 1;
            }
            // The label file path is compared as plain text.
            if (a.FilePathName != b.FilePathName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: FilePathName", b.FilePathName);
                if (differences == null)
                    return i;
            }
            // Font comparison is left to the font's own IsDifferent. The entry carries a fixed
            // resource text rather than a font description, and a.Font must not be null.
            if (a.Font.IsDifferent(b.Font))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: Font", QuarorioExportImportResourceInternal.QuarorioComparers_DifferentFont);
                if (differences == null)
                    return i;
            }
            // The label ID entry holds b's ID as text.
            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }
            // The label's element list and label list use the same positional comparer, with the
            // prefixes "LabelElement" and "LabelList".
            if (CompareLabelElements(a.LabelElement, b.LabelElement, differences, "LabelElement") == 1)
            {
                i = 1;
            }
            if (CompareLabelElements(a.LabelList, b.LabelList, differences, "LabelList") == 1)
            {
                i = 1;
            }
            // The minimum size and the set height are compared exactly.
            if (a.LabelMinSize != b.LabelMinSize)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: LabelMinSize", b.LabelMinSize.ToString());
                if (differences == null)
                    return i;
            }
            if (a.LabelSetHeight != b.LabelSetHeight)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: LabelSetHeight", b.LabelSetHeight.ToString());
                if (differences == null)
                    return i;
            }
            // Layout entries take the prefix "DefaultImageLabel Layout", for example
            // "DefaultImageLabel Layout Width".
            if (CompareLayouts(a.Layout, b.Layout, differences, "DefaultImageLabel Layout") == 1)
            {
                i = 1;

            }
            // This field and the next two are label fields, yet their labels include the word
            // "Layout".
            if (a.NonChangableSizeElems != b.NonChangableSizeElems)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: Layout NonChangableSizeElems", b.NonChangableSizeElems.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Position != b.Position)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: Layout Position", b.Position.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Style != b.Style)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageLabel: Layout Style", b.Style.ToString());
                // Style is the last field and returns in both modes.
                return i;
            }


            return i;
        }

        /// <summary>
        /// Compares every layout field, each labelled with layoutType as a prefix, for example
        /// "DefaultImageLabel Layout Height". Labels, frames, read-only children and strips all
        /// share this method.
        /// </summary>
        private int CompareLayouts(ILayout a, ILayout b, List<KeyValuePair<string, string>> differences, string layoutType)
        {
            // i starts at 0. The clip sub-comparison only sets i, while every other field may end
            // the method early in quick mode.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A layout present on only one side returns 1 without an entry.
                return i = 1;
            }

            if (a.Bottom != b.Bottom)
            {
                i = 1;
                // Example: with layoutType "DefaultImageLabel Layout", a Bottom of 10 against 12
                // gives ("DefaultImageLabel Layout Bottom", "12").
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Bottom",layoutType), b.Bottom.ToString());
                if (differences == null)
                    return i;
            }
            // A clip mismatch does not stop the layout comparison. Its entries use the layout
            // prefix followed by "Clip".
            if (CompareClip(a.Clip, b.Clip, differences,string.Format("{0} Clip",layoutType)) == 1)
            {
                // The clip result only raises i. The layout comparison continues with Height in
                // both modes.
                i = 1;
            }
            if (a.Height != b.Height)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Height",layoutType), b.Height.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Left != b.Left)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Left",layoutType), b.Left.ToString());
                if (differences == null)
                    return i;
            }
            // MediaBox is compared with !=, and its entry holds b's value in text form.
            if (a.MediaBox != b.MediaBox)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} MediaBox",layoutType), b.MediaBox.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Mirror != b.Mirror)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Mirror",layoutType), b.Mirror.ToString());
                if (differences == null)
                    return i;
            }
            // OffsetX and OffsetY are compared separately.
            if (a.OffsetX != b.OffsetX)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} OffsetX",layoutType), b.OffsetX.ToString());
                if (differences == null)
                    return i;
            }
            if (a.OffsetY != b.OffsetY)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} OffsetY",layoutType), b.OffsetY.ToString());
                if (differences == null)
                    return i;
            }
            // The original height and width are compared separately from the current Height and
            // Width.
            if (a.OrgHeight != b.OrgHeight)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} OrgHeight",layoutType), b.OrgHeight.ToString());
                if (differences == null)
                    return i;
            }
            if (a.OrgWidth != b.OrgWidth)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} OrgWidth",layoutType), b.OrgWidth.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Right != b.Right)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Right",layoutType), b.Right.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Rotate != b.Rotate)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Rotate",layoutType), b.Rotate.ToString());
                if (differences == null)
                    return i;
            }
            // RotateFlip and RotateMirror are separate fields next to Rotate and Mirror, each with
            // its own entry.
            if (a.RotateFlip != b.RotateFlip)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} RotateFlip",layoutType), b.RotateFlip.ToString());
                if (differences == null)
                    return i;
            }
            if (a.RotateMirror != b.RotateMirror)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} RotateMirror",layoutType), b.RotateMirror.ToString());
                if (differences == null)
                    return i;
            }
            // The scale type and the two scale factors are compared exactly.
            if (a.ScaleType != b.ScaleType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} ScaleType",layoutType), b.ScaleType.ToString());
                if (differences == null)
                    return i;
            }
            if (a.ScaleX != b.ScaleX)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} ScaleX",layoutType), b.ScaleX.ToString());
                if (differences == null)
                    return i;
            }
            if (a.ScaleY != b.ScaleY)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} ScaleY",layoutType), b.ScaleY.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Top != b.Top)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Top",layoutType), b.Top.ToString());
                if (differences == null)
                    return i;
            }
            // The unit ID entry holds b's value as text.
            if (a.UnitID != b.UnitID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} UnitID",layoutType), b.UnitID.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Width != b.Width)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Width",layoutType), b.Width.ToString());
                // Width is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareClip(Clip a, Clip b, List<KeyValuePair<string, string>> differences,string clipType)
        {
            // i starts at 0. The caller's clipType becomes the prefix of every entry label.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A clip present on only one side returns 1 without an entry.
                return i = 1;
            }

            if (a.UseArea != b.UseArea)
            {
                i = 1;
                // Example: with clipType "DefaultImageFrame: PaperTintArea Clip", the label
                // becomes "DefaultImageFrame: PaperTintArea Clip UseArea".
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} UseArea", clipType), b.UseArea.ToString());
                if (differences == null)
                    return i;
            }
            // The four coordinates X0, X1, Y0 and Y1 are compared exactly, one entry each.
            if (a.X0 != b.X0)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} X0", clipType), b.X0.ToString());
                if (differences == null)
                    return i;
            }
            if (a.X1 != b.X1)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} X1", clipType), b.X1.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Y0 != b.Y0)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Y0", clipType), b.Y0.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Y1 != b.Y1)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("{0} Y1", clipType), b.Y1.ToString());
                // Y1 is the last coordinate and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Label elements are compared by position only when both sequences are ILists. Any other
        /// IEnumerable gives a null cast and is not walked.
        /// </summary>
        private int CompareLabelElements(IEnumerable<ILabelElement> a, IEnumerable<ILabelElement> b,
            List<KeyValuePair<string, string>> differences,string labelElementType)
        {
            // i starts at 0 and is raised by any element pair that differs.
            int i = 0;

            if ((a == null && b == null))
            {
                return i;
            }

            if (a == null || b == null)
            {
                // One side missing returns 1 without an entry.
                return i = 1;
            }

            // The as-cast yields null for any sequence that does not implement IList, such as a
            // lazy query.
            IList<ILabelElement> listA = (a as IList<ILabelElement>);
            IList<ILabelElement> listB = (b as IList<ILabelElement>);
            // Index used to pair elements in the loop below.
            int count = 0;
            // A count mismatch, or an IList on only one side, ends the comparison with one entry
            // holding b's count, or "0" when b is not a list.
            if (listA == null && listB != null || (listA != null && listB == null) ||
                (listA != null && listB != null && listA.Count != listB.Count))
            {
                i = 1;
                // Example: with the prefix "LabelList", 3 elements against 4 give
                // ("DefaultImageLabel: LabelList Different number of items", "4").
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Different number of items",labelElementType), listB != null ? listB.Count.ToString() : "0");
                return i;
            }

            // The counts are equal here, so indexing listB with listA's indices stays in range.
            if (listA != null && listB != null)
            {
                while (count < listA.Count)
                {
                    // Every element pair is compared, even in quick mode. There is no break in
                    // this loop.
                    if (CompareLabelElement(listA[count], listB[count], differences, labelElementType) == 1)
                    {
                        i = 1;
                    }
                    count++;
                }
            }
            // Returns 1 if any element pair differed.
            return i;
        }

        private int CompareLabelElement(ILabelElement a, ILabelElement b, List<KeyValuePair<string, string>> differences, string labelElementType)
        {
            // i starts at 0. Scalar fields may return early in quick mode, while the label type
            // comparison at the end only sets i.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // An element missing on only one side returns 1 without an entry.
                return i = 1;
            }
            // The content type is the first field compared.
            if (a.ContentType != b.ContentType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} ContentType",labelElementType), b.ContentType.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Enabled != b.Enabled)
            {
                i = 1;
                // The Enabled and Format entries include the element's name from b in the label,
                // so the changed element can be identified.
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Enabled {1}", labelElementType, b.Name), b.Enabled.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Format != b.Format)
            {
                i = 1;
                // The entry value is b's format string, and the label names b's element.
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Format {1}", labelElementType, b.Name), b.Format);
                if (differences == null)
                    return i;
            }
            // The group name is compared as a case-sensitive string.
            if (a.GroupName != b.GroupName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} GroupName",labelElementType), b.GroupName);
                if (differences == null)
                    return i;
            }
            // The image path is compared through the file-hash tool, not as plain text.
            if (!QuarorioFileHashTool.AreEqual(a.ImagePathName, b.ImagePathName))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} ImagePathName",labelElementType), b.ImagePathName);
                if (differences == null)
                    return i;
            }
            // The dynamic flag entry holds b's flag as text.
            if (a.IsDynamic != b.IsDynamic)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} IsDynamic",labelElementType), b.IsDynamic.ToString());
                if (differences == null)
                    return i;
            }
            // The maximum and minimum values are compared separately, one entry each.
            if (a.MaxValue != b.MaxValue)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} MaxValue",labelElementType), b.MaxValue.ToString());
                if (differences == null)
                    return i;
            }
            if (a.MinValue != b.MinValue)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} MinValue",labelElementType), b.MinValue.ToString());
                if (differences == null)
                    return i;
            }
            // The name itself is compared here as well. A renamed element therefore also shows the
            // new name in any Enabled or Format labels above.
            if (a.Name != b.Name)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Name",labelElementType), b.Name);
                if (differences == null)
                    return i;
            }
            // Priority is compared exactly and recorded as text.
            if (a.Priority != b.Priority)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Priority",labelElementType), b.Priority.ToString());
                if (differences == null)
                    return i;
            }
            if (a.ShowType != b.ShowType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} ShowType", labelElementType), b.ShowType.ToString());
                if (differences == null)
                    return i;
            }
            // The text is compared as a case-sensitive string and recorded as b's text.
            if (a.Text != b.Text)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} Text",labelElementType), b.Text);
                if (differences == null)
                    return i;
            }
            // The label type is compared last. Its result is recorded but does not stop the
            // element comparison.
            if (CompareLabelType(a.Type, b.Type, differences, labelElementType) == 1)
            {
                // The label type result raises i but does not stop the method.
                i = 1;
            }
            return i;
        }

        private int CompareLabelType(LabelType a, LabelType b, List<KeyValuePair<string, string>> differences,string labelElementType)
        {
            // i starts at 0. The four type fields are checked in order: category, content, group,
            // show.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A label type present on only one side returns 1 without an entry.
                return i = 1;
            }

            // Each differing type field adds an entry prefixed with the caller's element kind.
            if (a.LabelCategoryType != b.LabelCategoryType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} LabelCategoryType", labelElementType), b.LabelCategoryType.ToString());
                if (differences == null)
                    return i;
            }
            if (a.LabelContentType != b.LabelContentType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} LabelContentType", labelElementType), b.LabelContentType.ToString());
                if (differences == null)
                    return i;
            }
            if (a.LabelGroupType != b.LabelGroupType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} LabelGroupType", labelElementType), b.LabelGroupType.ToString());
                if (differences == null)
                    return i;
            }
            if (a.LabelShowType != b.LabelShowType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageLabel: {0} LabelShowType", labelElementType), b.LabelShowType.ToString());
                // The show type is last and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareImageFrames(IFrame a, IFrame b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Nested markers, channels, layout, clip and colours only set i, while
            // the scalar frame fields may return early in quick mode.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A frame present on only one side returns 1 without an entry.
                return i = 1;
            }

            // The frame's active flag is compared first.
            if (a.Active != b.Active)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: Active", b.Active.ToString());
                if (differences == null)
                    return i;
            }
            // The brutto-mark entries use the "DefaultImageFrame: BrutoMarker" label prefix.
            if (CompareMarker(a.BruttoMark, b.BruttoMark, differences, "BrutoMarker") == 1)
            {
                i = 1;
            }
            // Frame channel entries are labelled through the shared helper with the plain
            // "DefaultImageFrame" name.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, "DefaultImageFrame", differences) == 1)
            {
                i = 1;
            }
            if (a.FilePathName != b.FilePathName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: FilePathName", b.FilePathName.ToString());
                if (differences == null)
                    return i;
            }
            // The frame ID entry holds b's ID as text.
            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }
            // Layout entries take the prefix "DefaultImageFrame: Layout", for example
            // "DefaultImageFrame: Layout Top".
            if (CompareLayouts(a.Layout, b.Layout, differences, "DefaultImageFrame: Layout") == 1)
            {
                i = 1;

            }
            // Mark description entries use the "DefaultImageFrame: MarkDescription" prefix.
            if (CompareMarkDescription(a.MarkDescription, b.MarkDescription, differences) == 1)
            {
                i = 1;

            }
            // The middle marker is compared through the shared marker fields plus its own
            // position.
            if (CompareMiddleMark(a.MiddleMark, b.MiddleMark, differences) == 1)
            {
                i = 1;

            }
            // The paper-tint area is a clip, compared with the label prefix "DefaultImageFrame:
            // PaperTintArea Clip".
            if (CompareClip(a.PaperTintArea, b.PaperTintArea, differences, "DefaultImageFrame: PaperTintArea Clip") == 1)
            {
                i = 1;

            }
            // Paper-tint colours go through the shared colour helper, using "DefaultImageFrame:
            // PaperTintColor" as the name.
            if (QuarorioComparerHelper.CompareColorValCollections(a.PaperTintColor, b.PaperTintColor, "DefaultImageFrame: PaperTintColor", differences) == 1)
            {
                i = 1;
            }
            // Read-only children are paired by index. Any difference in presence or count gives
            // one entry and skips the per-child comparison.
            if ((a.ReadOnlyChildsList == null && b.ReadOnlyChildsList != null) || (a.ReadOnlyChildsList != null && b.ReadOnlyChildsList == null) || (a.ReadOnlyChildsList != null && b.ReadOnlyChildsList != null && a.ReadOnlyChildsList.Count != b.ReadOnlyChildsList.Count))
            {
                i = 1;
                // Example: 2 read-only children on a against a null list on b give the entry value
                // "0", and no child is compared.
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: Different number of readonly childs", b.ReadOnlyChildsList != null ? b.ReadOnlyChildsList.Count.ToString() : "0");
                if (differences == null)
                    return i;
            }
            else if ((a.ReadOnlyChildsList != null && b.ReadOnlyChildsList != null))
            {
                // Every child pair is compared and recorded, with no early exit inside this loop.
                for (int count = 0; count < a.ReadOnlyChildsList.Count; count++)
                {
                    // Each child pair is compared on its active flag, channels, file path, ID and
                    // layout.
                    if (CompareJobElement(a.ReadOnlyChildsList[count], b.ReadOnlyChildsList[count], differences) == 1)
                    {
                        i = 1;
                    }
                }
            }
            // The serial number is compared as a string and recorded as b's string.
            if (a.SerialNumber != b.SerialNumber)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: SerialNumber", b.SerialNumber);
                if (differences == null)
                    return i;
            }
            // SizeXml is compared as raw text, so a formatting-only change counts as a difference,
            // unlike the parsed calibration XML.
            if (a.SizeXml != b.SizeXml)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: SizeXml", b.SizeXml);
                if (differences == null)
                    return i;
            }
            // The frame state is recorded as b's value in text form.
            if (a.State != b.State)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: State", b.State.ToString());
                if (differences == null)
                    return i;
            }
            if (a.UseArea != b.UseArea)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: UseArea", b.UseArea.ToString());
                if (differences == null)
                    return i;
            }
            // The owning workflow ID is compared as a frame field.
            if (a.WorkflowID != b.WorkflowID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: WorkflowID", b.WorkflowID.ToString());
                if (differences == null)
                    return i;
            }
            // The four frame coordinates X0, X1, Y0 and Y1 are compared exactly, one entry each.
            if (a.X0 != b.X0)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: X0", b.X0.ToString());
                if (differences == null)
                    return i;
            }
            if (a.X1 != b.X1)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: X1", b.X1.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Y0 != b.Y0)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: Y0", b.Y0.ToString());
                if (differences == null)
                    return i;
            }
            if (a.Y1 != b.Y1)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: Y1", b.Y1.ToString());
                // Y1 is the last field and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Only Active, channels, FilePathName, ID and layout of a read-only child are compared.
        /// </summary>
        private int CompareJobElement(IJobElement a, IJobElement b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by any of the five compared fields.
            int i = 0;

            if ((a == null && b == null))
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A child present on only one side returns 1 without an entry.
                return i = 1;
            }

            if (a.Active != b.Active)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: ReadOnlyChild Active", b.Active.ToString());
                if (differences == null)
                    return i;

            }
            // Channel entries use the name "DefaultImageFrame: ReadOnlyChild".
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, "DefaultImageFrame: ReadOnlyChild", differences) == 1)
            {
                i = 1;
            }
            if (a.FilePathName != b.FilePathName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: ReadOnlyChild FilePathName", b.FilePathName);
                if (differences == null)
                    return i;
            }
            // The child ID entry holds b's ID as text.
            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: ReadOnlyChild ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }
            // Layout entries take the prefix "DefaultImageFrame Layout ReadOnlyChild".
            if (CompareLayouts(a.Layout, b.Layout, differences, "DefaultImageFrame Layout ReadOnlyChild") == 1)
            {
                i = 1;

            }
            return i;
        }

        /// <summary>
        /// The shared marker fields are compared first. MarkPos is then checked only when both
        /// markers exist, because the null cases were already decided in CompareMarker.
        /// </summary>
        private int CompareMiddleMark(IMiddleMarker a, IMiddleMarker b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by either the shared marker fields or the position.
            int i = 0;

            // CompareMarker also decides the null cases, returning 0 for two nulls and 1 for one.
            if (CompareMarker(a, b, differences, "MiddleMarker") == 1)
            {
                i = 1;
            }

            // The position is compared only when both markers exist, which avoids reading a
            // property of a null marker.
            if (a != null && b != null && a.MarkPos != b.MarkPos)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MiddleMarker MarkPos", b.MarkPos.ToString());
                // The position entry holds b's value as text, and this is the last check.
                return i;
            }

            return i;
        }

        private int CompareMarkDescription(IMarkDescription a, IMarkDescription b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The ID, the line thickness and four size fields are compared in
            // order.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A mark description present on only one side returns 1 without an entry.
                return i = 1;
            }

            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }
            // The line thickness is compared exactly.
            if (a.LineThickness != b.LineThickness)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription LineThickness", b.LineThickness.ToString());
                if (differences == null)
                    return i;
            }
            // The four sizes A to D are compared independently, one entry each.
            if (a.SizeA != b.SizeA)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription SizeA", b.SizeA.ToString());
                if (differences == null)
                    return i;
            }
            if (a.SizeB != b.SizeB)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription SizeB", b.SizeB.ToString());
                if (differences == null)
                    return i;
            }
            if (a.SizeC != b.SizeC)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription SizeC", b.SizeC.ToString());
                if (differences == null)
                    return i;
            }
            if (a.SizeD != b.SizeD)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageFrame: MarkDescription SizeD", b.SizeD.ToString());
                // SizeD is last and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// markerType only prefixes the scalar entries. Colour differences go under the plain
        /// "DefaultImageFrame" name.
        /// </summary>
        private int CompareMarker(IMarker a, IMarker b, List<KeyValuePair<string, string>> differences, string markerType)
        {
            // i starts at 0. The colour comparison only sets i, while the other fields may return
            // early in quick mode.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A marker present on only one side returns 1 without an entry.
                return i = 1;
            }

            // The appear setting is compared first, with the caller's marker type in the label.
            if (a.Appear != b.Appear)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageFrame: {0} Appear", markerType), b.Appear.ToString());
                if (differences == null)
                    return i;
            }
            // The colour result only raises i and does not stop the marker comparison.
            if (QuarorioComparerHelper.CompareColorValCollections(a.Color, b.Color, "DefaultImageFrame", differences) == 1)
            {
                i = 1;
            }
            // The line flag and the line type are compared separately.
            if (a.IsLine != b.IsLine)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageFrame: {0} IsLine", markerType), b.IsLine.ToString());
                if (differences == null)
                    return i;
            }
            if (a.LineType != b.LineType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, string.Format("DefaultImageFrame: {0} LineType", markerType), b.LineType.ToString());
                // The line type is last and returns in both modes.
                return i;
            }

            return i;
        }

        /// <summary>
        /// Strips are paired by position. A count mismatch ends the comparison with a single entry
        /// giving b's count.
        /// </summary>
        private int CompareImageStripList(IList<IStrip> a, IList<IStrip> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by any strip pair that differs.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Both lists are non-null at this point, so only the count comparison can make this
            // condition true.
            if (a == null && b != null || (a != null && b == null) || (a != null && b != null && a.Count != b.Count))
            {
                i = 1;
                // Example: 2 strips against 3 give ("DefaultImageStrip: Number of strips", "3").
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Number of strips", b.Count.ToString());
                return i;
            }

            // This condition holds whenever the count check above passed, because both lists are
            // non-null here.
            if (a != null && b != null)
            {
                // All strip pairs are compared, even when differences is null.
                for (int count = 0; count < a.Count; count++)
                {
                    // Strip i of a is compared with strip i of b, so reordered strips are reported
                    // field by field.
                    if (CompareStrips(a[count], b[count], differences) == 1)
                    {
                        i = 1;
                    }
                }
            }
            return i;
        }

        private int CompareStrips(IStrip a, IStrip b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Channels and layout only set i, while the scalar strip fields may
            // return early in quick mode.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Active and Enable are separate flags with separate entries.
            if (a.Active != b.Active)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip Active", b.Active.ToString());
                if (differences == null)
                    return i;
            }

            // The anchor entry holds b's anchor as text.
            if (a.Anchor != b.Anchor)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip Anchor", b.Anchor.ToString());
                if (differences == null)
                    return i;
            }

            // Channel entries use the name "DefaultImageStrip Strip".
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, "DefaultImageStrip Strip", differences) == 1)
            {
                i = 1;
            }

            if (a.Enable != b.Enable)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip Enable", b.Enable.ToString());
                if (differences == null)
                    return i;
            }

            // The strip ID is compared as a strip field.
            if (a.ID != b.ID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip ID", b.ID.ToString());
                if (differences == null)
                    return i;
            }

            // The one-bit flag is compared exactly.
            if (a.IsOneBit != b.IsOneBit)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip IsOneBit", b.IsOneBit.ToString());
                if (differences == null)
                    return i;
            }

            // Layout entries take the prefix "DefaultImageStrip: Strip", for example
            // "DefaultImageStrip: Strip Height".
            if (CompareLayouts(a.Layout, b.Layout, differences, "DefaultImageStrip: Strip") == 1)
            {
                i = 1;

            }
            // The logo ID entry holds b's ID as text.
            if (a.LogoID != b.LogoID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip LogoID", b.LogoID.ToString());
                if (differences == null)
                    return i;
            }
            // MeasureInternal and MeasurementDevice are compared separately.
            if (a.MeasureInternal != b.MeasureInternal)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip MeasureInternal", b.MeasureInternal.ToString());
                if (differences == null)
                    return i;
            }
            if (a.MeasurementDevice != b.MeasurementDevice)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip MeasurementDevice", b.MeasurementDevice.ToString());
                if (differences == null)
                    return i;
            }
            // The strip name is compared as a case-sensitive string.
            if (a.Name != b.Name)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip Name", b.Name);
                if (differences == null)
                    return i;
            }
            if (a.Position != b.Position)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip Position", b.Position.ToString());
                if (differences == null)
                    return i;
            }
            // The strip colour space, type ID, type and processing type each get their own entry.
            if (a.StripColorspace != b.StripColorspace)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip StripColorspace", b.StripColorspace.ToString());
                if (differences == null)
                    return i;
            }
            if (a.StripTypeID != b.StripTypeID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip StripTypeID", b.StripTypeID.ToString());
                if (differences == null)
                    return i;
            }
            if (a.TypeOfStrip != b.TypeOfStrip)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip TypeOfStrip", b.TypeOfStrip.ToString());
                if (differences == null)
                    return i;
            }
            if (a.TypeOfStripProcessing != b.TypeOfStripProcessing)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip TypeOfStripProcessing", b.TypeOfStripProcessing.ToString());
                if (differences == null)
                    return i;
            }
            if (a.UsePrinterInternalStripIfAvailable != b.UsePrinterInternalStripIfAvailable)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "DefaultImageStrip: Strip UsePrinterInternalStripIfAvailable", b.UsePrinterInternalStripIfAvailable.ToString());
                // The internal-strip preference is last and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareWFPrinterSettings(IDictionary<Guid, IWFPrinterProperties> a, IDictionary<Guid, IWFPrinterProperties> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The counts decide whether the per-printer comparison runs at all.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Unlike most checks here, a count mismatch does not return early. It falls through to
            // the final return with i set to 1.
            if (a.Count != b.Count)
            {
                // Example: 2 printers on a against 3 on b give ("WFPrinterSettings", "3") and no
                // per-printer entries.
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterSettings", b.Count.ToString());
                i = 1;
            }
            else if (a.Count > 0 && b.Count > 0)
            {
                // Printer settings are compared only when the counts match. A count mismatch
                // records just b's count, and the per-printer fields are not compared.
                if (CompareWFPrinterSettingsCollection(a.Values, b.Values, differences) == 1)
                {
                    // Any printer pair that differs raises i, and its entries carry the
                    // "WFPrinterProperties:" prefix.
                    i = 1;
                }

            }

            // Returns 1 for a count mismatch or any printer difference, and 0 when both
            // dictionaries are empty.
            return i;
        }

        private int CompareWFPrinterSettingsCollection(ICollection<IWFPrinterProperties> a, ICollection<IWFPrinterProperties> b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by any printer pair that differs.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // Dictionary value collections cannot be indexed, so both are copied into lists.
            // Entries are then paired by enumeration order, not by their Guid key.
            List<IWFPrinterProperties> iwfPrinterPropertiesCollectionA = new List<IWFPrinterProperties>();
            // Second list, filled from b in its enumeration order.
            List<IWFPrinterProperties> iwfPrinterPropertiesCollectionB = new List<IWFPrinterProperties>();

            // Copy a's values in enumeration order so they can be indexed.
            foreach (IWFPrinterProperties iwfPrinterProperties in a)
            {
                iwfPrinterPropertiesCollectionA.Add(iwfPrinterProperties);
            }

            foreach (IWFPrinterProperties iwfPrinterProperties in b)
            {
                iwfPrinterPropertiesCollectionB.Add(iwfPrinterProperties);

            }

            // The loop runs only over the shorter collection. The caller has already checked that
            // the dictionary counts match, so in practice both lengths are equal.
            int loopCount = (a.Count <= b.Count) ? a.Count : b.Count;

            // Printer i of a is compared with printer i of b.
            for (int count = 0; count < loopCount; count++)
            {
                // Each pair is compared in full. The loop has no early exit, even in quick mode.
                if (CompareIWFPrinterProperties(iwfPrinterPropertiesCollectionA[count], iwfPrinterPropertiesCollectionB[count], differences) == 1)
                {
                    i = 1;
                }
            }
            return i;
        }

        private int CompareIWFPrinterProperties(IWFPrinterProperties a, IWFPrinterProperties b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Calibration fields are read through CalibrationSet, and three of them
            // are XML strings parsed before comparison.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The antialiasing quality is the first printer field.
            if (a.AntialiasingQuality != b.AntialiasingQuality)
            {
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: AntialiasingQuality", b.AntialiasingQuality.ToString());
                i = 1;
                if (differences == null)
                    return i;
            }
            // Background channel entries use the "BackgroundChannels:" prefix and the workflow
            // resource name for channels.
            if (CompareBackgroundChannels(a.BackgroundChannels, b.BackgroundChannels, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }
            // CalibrationSet is dereferenced on both sides without a null check.
            if (QuarorioFileHashTool.AreEqual(a.CalibrationSet.Calibration, b.CalibrationSet.Calibration) == false)
            {
                // The calibration reference is compared through the file-hash tool, and the entry
                // holds b's stored reference.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: Calibration", b.CalibrationSet.Calibration);
                if (differences == null)
                    return i;

            }
            // object.Equals handles null IDs on both sides. The ToString in the entry still needs
            // b's value to be non-null.
            if (!object.Equals(a.CalibrationSet.CaliContainerBindingID, b.CalibrationSet.CaliContainerBindingID))
            {
                // The binding ID entry holds b's ID converted with ToString.
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: CaliContainerBinding", b.CalibrationSet.CaliContainerBindingID.ToString());
                if (differences == null)
                    return i;
            }
            if (!object.Equals(a.CalibrationSet.CaliContainerID, b.CalibrationSet.CaliContainerID))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: CaliContainer", b.CalibrationSet.CaliContainerID.ToString());
                if (differences == null)
                    return i;
            }
            // A cheap string comparison comes first, so the XML is parsed only when the texts
            // differ.
            if (!string.Equals(a.CalibrationSet.Hardware, b.CalibrationSet.Hardware))
            {
                // The XML strings differ as text, so both are parsed and their InnerXml is
                // compared. Two strings that differ only in things the parser normalises, such as
                // the XML declaration or whitespace between elements, then count as equal. LoadXml
                // throws on malformed or null input, and the outer CompareTo wraps that in a
                // QuarorioComparerException.
                XmlDocument docA = new XmlDocument();
                docA.LoadXml(a.CalibrationSet.Hardware);
                XmlDocument docB = new XmlDocument();
                docB.LoadXml(b.CalibrationSet.Hardware);

                // Example: <s a='1'/> and <s a="1"/> differ as text, but both serialise as <s
                // a="1" /> in InnerXml, so no entry is added.
                if (docA.InnerXml != docB.InnerXml)
                {
                    i = 1;
                    // The two strings are joined with no spaces, so <x>1</x> against <x>2</x>
                    // gives the value "<x>1</x>versus<x>2</x>".
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: Hardware", a.CalibrationSet.Hardware + "versus" + b.CalibrationSet.Hardware);
                    if (differences == null)
                        return i;
                }
            }
            // The binding-update flag is recorded as b's flag in text form.
            if (a.CalibrationSet.HasBindingUpdate != b.CalibrationSet.HasBindingUpdate)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: HasBindingUpdate", b.CalibrationSet.HasBindingUpdate.ToString());
                if (differences == null)
                    return i;
            }
            // The custom flag is compared exactly.
            if (a.CalibrationSet.IsCustom != b.CalibrationSet.IsCustom)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: IsCustom", b.CalibrationSet.IsCustom.ToString());
                if (differences == null)
                    return i;
            }
            // The paper type ID uses object.Equals, like the other calibration IDs.
            if (!object.Equals(a.CalibrationSet.PaperTypeID, b.CalibrationSet.PaperTypeID))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: PaperType", b.CalibrationSet.PaperTypeID.ToString());
                if (differences == null)
                    return i;
            }
            // PrinterAdvanced is parsed only when its raw texts differ.
            if (!string.Equals(a.CalibrationSet.PrinterAdvanced, b.CalibrationSet.PrinterAdvanced))
            {
                // Same parse-and-compare rule as for Hardware. Text that differs only in what
                // XmlDocument normalises is not reported.
                XmlDocument docA = new XmlDocument();
                docA.LoadXml(a.CalibrationSet.PrinterAdvanced);
                XmlDocument docB = new XmlDocument();
                docB.LoadXml(b.CalibrationSet.PrinterAdvanced);

                if (docA.InnerXml != docB.InnerXml)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: PrinterAdvanced", a.CalibrationSet.PrinterAdvanced + "versus" + b.CalibrationSet.PrinterAdvanced);
                    if (differences == null)
                        return i;
                }
            }

            // The printer ICC profile goes through the file-hash tool, and the entry holds b's
            // stored reference.
            if (QuarorioFileHashTool.AreEqual(a.CalibrationSet.PrinterICC, b.CalibrationSet.PrinterICC) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: PrinterICC", b.CalibrationSet.PrinterICC);
                if (differences == null)
                    return i;

            }
            // The printer type ID uses object.Equals.
            if (!object.Equals(a.CalibrationSet.PrinterTypeID, b.CalibrationSet.PrinterTypeID))
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: PrinterType", b.CalibrationSet.PrinterTypeID.ToString());
                if (differences == null)
                    return i;
            }
            if (!string.Equals(a.CalibrationSet.Settings, b.CalibrationSet.Settings))
            {
                // Same parse-and-compare rule as for Hardware and PrinterAdvanced. The difference
                // entry carries both raw strings joined by "versus", so the reader sees the old
                // and new value.
                XmlDocument docA = new XmlDocument();
                docA.LoadXml(a.CalibrationSet.Settings);
                XmlDocument docB = new XmlDocument();
                docB.LoadXml(b.CalibrationSet.Settings);

                if (docA.InnerXml != docB.InnerXml)
                {
                    i = 1;
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: Settings", a.CalibrationSet.Settings + "versus" + b.CalibrationSet.Settings);
                    if (differences == null)
                        return i;
                }
            }
            // The current antialiasing filter is compared separately from the quality above.
            if (a.CurrentAntialiasingFilter != b.CurrentAntialiasingFilter)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: CurrentAntialiasingFilter", b.CurrentAntialiasingFilter.ToString());
                if (differences == null)
                    return i;
            }
            // The current paper path entry holds b's value as text.
            if (a.CurrentPaperPath != b.CurrentPaperPath)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: CurrentPaperPath", b.CurrentPaperPath.ToString());
                if (differences == null)
                    return i;
            }
            if (a.CurrentResolutionUnit != b.CurrentResolutionUnit)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: CurrentResolutionUnit", b.CurrentResolutionUnit.ToString());
                if (differences == null)
                    return i;
            }
            // InUse is compared like any other printer field.
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: InUse", b.InUse.ToString());
                if (differences == null)
                    return i;
            }
            if (a.IsContoneAndDotProofImageSupported != b.IsContoneAndDotProofImageSupported)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: IsContoneAndDotProofImageSupported", b.IsContoneAndDotProofImageSupported.ToString());
                if (differences == null)
                    return i;
            }
            // The media ID entry holds b's value as text.
            if (a.MediaID != b.MediaID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: MediaID", b.MediaID.ToString());
                if (differences == null)
                    return i;
            }
            // Paper settings are compared by the shared helper, with entries labelled under the
            // workflow resource name.
            if (QuarorioComparerHelper.ComparePaperSettings(a.PaperSettings, b.PaperSettings, QuarorioExportImportResource.Workflow, differences) == 1)
            {
                // In quick mode a paper-settings difference ends the printer comparison here.
                i = 1;
                if (differences == null)
                    return i;
            }
            // The paper size entry holds b's value in text form.
            if (a.PaperSize != b.PaperSize)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: PaperSize", b.PaperSize.ToString());
                if (differences == null)
                    return i;
            }
            // The proof standard detail ID is compared exactly.
            if (a.ProofStandardDetailID != b.ProofStandardDetailID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: ProofStandardDetailID", b.ProofStandardDetailID.ToString());
                if (differences == null)
                    return i;
            }
            // The related colour process uses the same comparer as the workflow's colour
            // management. A null on only one side returns 1 without an entry.
            if (CompareColorProcessStandard(a.RelatedColorProcess, b.RelatedColorProcess, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }
            // The printer resolution entry holds b's value as text.
            if (a.Resolution != b.Resolution)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: Resolution", b.Resolution.ToString());
                if (differences == null)
                    return i;
            }
            // Spot sets are serialised to XML first. A cheap string comparison skips the
            // node-by-node walk when both serialisations are identical.
            string aSpotSetItems = SpotSetItem.GetSpotSetsXml(a.SpotSetItems);
            // b's spot sets are serialised the same way as a's, so equal sets give equal strings.
            string bSpotSetItems = SpotSetItem.GetSpotSetsXml(b.SpotSetItems);
            if (aSpotSetItems != bSpotSetItems)
            {
                // The node-by-node result only raises i. The method continues to UseAntialiasing
                // in both modes.
                if (CompareSpotDb(aSpotSetItems, bSpotSetItems, differences) == 1)
                {
                    i = 1;
                }
            }
            // UseAntialiasing is last and returns in both modes.
            if (a.UseAntialiasing != b.UseAntialiasing)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: UseAntialiasing", b.UseAntialiasing.ToString());
                return i;
            }

            return i;
        }

        /// <summary>
        /// Compares spot colour sets pairwise by position, not by name. Sets holding the same
        /// entries in a different order are reported as different. Every child looked up here must
        /// exist in each SpotColorSet node, because SelectSingleNode returns null for a missing
        /// child and InnerText would then throw.
        /// </summary>
        private int CompareSpotDb(string spotSetItemsXmlA, string spotSetItemsXmlB, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by any differing spot-set field.
            int i = 0;

            XmlDocument docA = new XmlDocument();
            XmlDocument docB = new XmlDocument();
            // LoadXml throws on text that is not well-formed XML, and the public CompareTo wraps
            // that exception.
            docA.LoadXml(spotSetItemsXmlA);
            docB.LoadXml(spotSetItemsXmlB);

            // An absolute XPath, so only SpotColorSet elements directly under a SpotSets root are
            // compared.
            XmlNodeList spotNodesA = docA.SelectNodes("/SpotSets/SpotColorSet");
            // Both documents are queried with the same path, so sets are matched only by position
            // among SpotColorSet children of the root.
            XmlNodeList spotNodesB = docB.SelectNodes("/SpotSets/SpotColorSet");

            if (spotNodesA == null && spotNodesB == null)
                return i;

            if (spotNodesA == null || spotNodesB == null)
                return 1;

            // A count mismatch returns at once, because the positional loop below needs both lists
            // to have the same length.
            if (spotNodesA.Count != spotNodesB.Count)
            {
                // Example: 3 spot sets against 4 give ("WFPrinterProperties: SpotSet", "4").
                QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet", spotNodesB.Count.ToString());
                return 1;
            }

            // This loop does not stop at the first difference even when differences is null. Every
            // field of every set is checked and recorded.
            for (int count = 0; count < spotNodesA.Count; count++)
            {
                // The two nodes at the same position are compared.
                XmlNode nodeA = spotNodesA[count];
                XmlNode nodeB = spotNodesB[count];

                // Each child is compared by its InnerText, so a change in its nested markup counts
                // only if its text changes.
                if (nodeA.SelectSingleNode("Name").InnerText != nodeB.SelectSingleNode("Name").InnerText)
                {
                    // The entry value is b's child text, looked up again for the entry.
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet Name", nodeB.SelectSingleNode("Name").InnerText);
                    i = 1;
                }
                if (nodeA.SelectSingleNode("InternalSetName").InnerText != nodeB.SelectSingleNode("InternalSetName").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet InternalSetName", nodeB.SelectSingleNode("InternalSetName").InnerText);
                    i = 1;
                }
                if (nodeA.SelectSingleNode("Priority").InnerText != nodeB.SelectSingleNode("Priority").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet Priority", nodeB.SelectSingleNode("Priority").InnerText);
                    i = 1;
                }
                if (nodeA.SelectSingleNode("Active").InnerText != nodeB.SelectSingleNode("Active").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet Active", nodeB.SelectSingleNode("Active").InnerText);
                    i = 1;
                }
                if (nodeA.SelectSingleNode("Calibrated").InnerText != nodeB.SelectSingleNode("Calibrated").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet Calibrated", nodeB.SelectSingleNode("Calibrated").InnerText);
                    i = 1;
                }
                if (nodeA.SelectSingleNode("SpotSetType").InnerText != nodeB.SelectSingleNode("SpotSetType").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet SpotSetType", nodeB.SelectSingleNode("SpotSetType").InnerText);
                    i = 1;
                }
                // Gradation is compared like the other children, as text.
                if (nodeA.SelectSingleNode("Gradation").InnerText != nodeB.SelectSingleNode("Gradation").InnerText)
                {
                    QuarorioComparerHelper.AddDifference(differences, "WFPrinterProperties: SpotSet Gradation", nodeB.SelectSingleNode("Gradation").InnerText);
                    i = 1;
                }
            }
            // Returns 1 if any child of any set differed.
            return i;
        }

        /// <summary>
        /// Looks up one profile of each kind (MX, ICC, MXN) by ProfileType. If a standard holds
        /// several of one kind, only the first is compared.
        /// </summary>
        private int CompareColorProcessStandard(IColorProcessStandard a, IColorProcessStandard b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The three profile comparisons come first, then four scalar fields of
            // the standard.
            int i = 0;
            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // A standard present on only one side returns 1 without an entry.
                return i = 1;
            }

            #region Compares Profile collection

            // First throws InvalidOperationException if a standard has no MX profile. The ICC and
            // MXN lookups below do the same. The outer CompareTo turns that into a
            // QuarorioComparerException. The as-cast yields null when the matching item is not of
            // the expected interface.
            IMX aMX = a.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            IMX bMX = b.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;

            // MX profile entries use the "MX:" prefix.
            if (CompareMXProfile(aMX, bMX, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            IICC aICC = a.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IICC bICC = b.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;

            // ICC profile entries use the "ICC:" prefix.
            if (CompareICCProfile(aICC, bICC, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }
            IMXN aMXN = a.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
            IMXN bMXN = b.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

            // MXN profile entries use the "MXN:" prefix, apart from the DotProofProfile entry.
            if (CompareMXNProfile(aMXN, bMXN, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;

            }

            #endregion

            // The proof type is compared after all three profiles.
            if (a.ProofType != b.ProofType)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorProcessStandard: ProofType", b.ProofType.ToString());
                if (differences == null)
                    return i;
            }
            // The standard detail ID and name are compared separately.
            if (a.StandardDetailID != b.StandardDetailID)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorProcessStandard: StandardDetailID", b.StandardDetailID.ToString());
                if (differences == null)
                    return i;
            }
            if (a.StandardName != b.StandardName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorProcessStandard: StandardName", b.StandardName);
                if (differences == null)
                    return i;
            }
            // The profile type is last and returns in both modes.
            if (a.TypeOfProfile != b.TypeOfProfile)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ColorProcessStandard: TypeOfProfile", b.TypeOfProfile.ToString());
                return i;
            }

            return i;
        }

        /// <summary>
        /// The DotProofProfile entry is labelled "MXD", while the other entries here say "MXN".
        /// </summary>
        private int CompareMXNProfile(IMXN a, IMXN b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The in-use flag comes first, then three profile references through
            // the file-hash tool.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // An MXN profile present on only one side returns 1 without an entry.
                return i = 1;
            }

            // The in-use flag is checked before any profile file.
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MXN: InUse", b.InUse.ToString());
                if (differences == null)
                    return i;
            }
            // The contone profile reference is compared through the file-hash tool.
            if (QuarorioFileHashTool.AreEqual(a.ContoneProfile, b.ContoneProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MXN: ContoneProfile", b.ContoneProfile);
                if (differences == null)
                    return i;
            }
            if (QuarorioFileHashTool.AreEqual(a.DotProofProfile, b.DotProofProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MXD: DotProofProfile", b.DotProofProfile);
                if (differences == null)
                    return i;
            }
            if (QuarorioFileHashTool.AreEqual(a.ICCCharacterizationProfile, b.ICCCharacterizationProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MXN: ICCCharacterizationProfile", b.ICCCharacterizationProfile);
                // The characterisation profile is last and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareICCProfile(IICC a, IICC b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Four settings are followed by the input and output profile
            // references.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                // An ICC profile present on only one side returns 1 without an entry.
                return i = 1;
            }

            // The embedded-ICC flag is compared first.
            if (a.UseEmbeddedICC != b.UseEmbeddedICC)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: UseEmbeddedICC", b.UseEmbeddedICC.ToString());
                if (differences == null)
                    return i;
            }
            // The rendering intent entry holds b's value as text.
            if (a.RenderingIntent != b.RenderingIntent)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: RenderingIntent", b.RenderingIntent.ToString());
                if (differences == null)
                    return i;
            }
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: InUse", b.InUse.ToString());
                if (differences == null)
                    return i;
            }
            // The engine entry holds b's engine in text form.
            if (a.Engine != b.Engine)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: Engine", b.Engine.ToString());
                if (differences == null)
                    return i;
            }
            // The input and output profiles are compared through the file-hash tool.
            if (QuarorioFileHashTool.AreEqual(a.InputProfile, b.InputProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: InputProfile", b.InputProfile);
                if (differences == null)
                    return i;
            }
            if (QuarorioFileHashTool.AreEqual(a.OutputProfile, b.OutputProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ICC: OutputProfile", b.OutputProfile);
                // The output profile is last and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareMXProfile(IMX a, IMX b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The three profile references come before the in-use flag.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The contone profile reference is compared through the file-hash tool.
            if (QuarorioFileHashTool.AreEqual(a.ContoneProfile, b.ContoneProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MX: ContoneProfile", b.ContoneProfile);
                if (differences == null)
                    return i;
            }
            // The dot-proof profile is compared the same way and recorded under "MX:
            // DotProofProfile".
            if (QuarorioFileHashTool.AreEqual(a.DotProofProfile, b.DotProofProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MX: DotProofProfile", b.DotProofProfile);
                if (differences == null)
                    return i;
            }
            if (QuarorioFileHashTool.AreEqual(a.ICCCharacterizationProfile, b.ICCCharacterizationProfile) == false)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MX: ICCCharacterizationProfile", b.ICCCharacterizationProfile);
                if (differences == null)
                    return i;
            }
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "MX: InUse", b.InUse.ToString());
                // InUse is last here and returns in both modes.
                return i;
            }

            return i;
        }

        private int CompareBackgroundChannels(IBackgroundChannels a, IBackgroundChannels b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. The mode, the channels and the intensity are compared in that order.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i = 0;
            }

            // The background mode entry holds b's mode as text.
            if (a.BackgroundMode != b.BackgroundMode)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "BackgroundChannels: BackgroundMode", b.BackgroundMode.ToString());
                if (differences == null)
                    return i;
            }
            // Channel entries come from the shared helper under the workflow resource name.
            if (QuarorioComparerHelper.CompareChannelCollection(a.Channels, b.Channels, QuarorioExportImportResource.Workflow, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            if (a.Intensity != b.Intensity)
            {
                i = 1;
                // The intensity is last, so this only sets i.
                QuarorioComparerHelper.AddDifference(differences, "BackgroundChannels: Intensity", b.Intensity.ToString());
            }

            return i;
        }

        /// <summary>
        /// When only one side has search modes, the result is 0 and no entry is recorded.
        /// </summary>
        private int CompareOneBitSearchModes(IOneBitSearchModes a, IOneBitSearchModes b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0 and is raised by any differing search-mode field.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i;
            }

            // The auto search mode is checked first.
            if (a.AutoSearchMode != b.AutoSearchMode)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "OneBitSearchModes: AutoSearchMode", b.AutoSearchMode.ToString());
                if (differences == null)
                    return i;
            }
            // The spot-colour search mode is recorded under the same "AutoSearchMode" label as the
            // plain search mode.
            if (a.AutoSearchModeSpotcolor != b.AutoSearchModeSpotcolor)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "OneBitSearchModes: AutoSearchMode", b.AutoSearchModeSpotcolor.ToString());
                if (differences == null)
                    return i;
            }
            // The in-use flag entry holds b's flag as text.
            if (a.InUse != b.InUse)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "OneBitSearchModes: InUse", b.InUse.ToString());
                if (differences == null)
                    return i;
            }
            // The one-bit screen set adds its channel entries and its name and ID entries.
            if (CompareIScreenSet(a.ScreenSetOneBit, b.ScreenSetOneBit, differences) == 1)
            {
                i = 1;
                if (differences == null)
                    return i;
            }
            // The two Use flags are compared after the screen set.
            if (a.UseAutoSearchMode != b.UseAutoSearchMode)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "OneBitSearchModes: UseAutoSearchMode", b.UseAutoSearchMode.ToString());
                if (differences == null)
                    return i;
            }
            if (a.UseAutoSearchModeSpotcolor != b.UseAutoSearchModeSpotcolor)
            {
                i = 1;
                // The spot-colour Use flag is last, so this only sets i.
                QuarorioComparerHelper.AddDifference(differences, "OneBitSearchModes: UseAutoSearchModeSpotcolor", b.UseAutoSearchModeSpotcolor.ToString());
            }

            return i;
        }

        /// <summary>
        /// Screen channels are compared first and do not stop early. The set name and ID follow.
        /// </summary>
        private int CompareIScreenSet(IScreenSet a, IScreenSet b, List<KeyValuePair<string, string>> differences)
        {
            // i starts at 0. Channels are compared first, then the set name and ID.
            int i = 0;

            if (a == null && b == null)
            {
                return i;
            }

            if (a == null || b == null)
            {
                return i;
            }

            // Channel entries use the "RipChannels" count label or the "SetScreenChannel" field
            // labels.
            if (CompareIScreenSetChannels(a.ScreenChannelList, b.ScreenChannelList, differences) == 1)
            {
                i = 1;
            }
            // In quick mode a name change ends the comparison before the ID is read.
            if (a.ScreenSetName != b.ScreenSetName)
            {
                i = 1;
                QuarorioComparerHelper.AddDifference(differences, "ScreenSet: ScreenSetName", b.ScreenSetName);
                if (differences == null)
                    return i;
            }
            if (a.SetID != b.SetID)
            {
                i = 1;
                // The set ID entry holds b's ID as text.
                QuarorioComparerHelper.AddDifference(differences, "ScreenSet: SetID", b.SetID.ToString());
            }

            // Returns 1 if any channel, the name or the ID differed.
            return i;
        }

        #endregion
    }
}
