/*
 * Sets every file dialog filter taken from the resources on one SaveFileDialog and fails on the
 * first one the Filter setter refuses. Some resources are complete filters; others are
 * descriptions or format strings that get an extension and pattern added, as their callers add
 * them.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using Xunit;
using Res = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.Tests
{
    // The file dialogs take their filters from the string resources, whole or completed the way
    // their callers complete them; a file dialog refuses a filter without "description|pattern" pairs.
    public class ResourceFilterTests
    {
        [Fact]
        public void EveryFilterResourceIsAcceptedByAFileDialog()
        {
            // Completed entries follow "{0} (*{1})|*{2}", so the .job description becomes its text
            // followed by " (*.job)|*.job".
            string[] filters =
            {
                Res.Profile_Filter_ICCProfile,
                Res.ICCICMProfileFileFilter,
                Res.Dialogs_Standard_ICCFilter,
                Res.Standard_MX4MX5Filter,
                Res.Dialogs_CaliContainer_MX3AndMXCFilter,
                Res.Dialogs_CaliContainer_GamutFilter,
                Res.GUIElements_JobDetailsBaseInfo_SaveFileDialog_Filter,
                Res.ImageFilesFilter,
                Res.SystemBackupDlg_FileNameFilter,
                Res.MJM_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter,
                Res.Workflow_Dialog_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter,
                quarorio.Properties.Resources.About_ExportDlg_Filter,
                string.Format("{0} (*{1})|*{2}", Res.ColorProofJobFileFilter, ".job", ".job"),
                string.Format("{0} (*{1})|*{2}", Res.SystemStrips_OnExportStrip_SaveDialogFilter, ".strip", ".strip"),
                string.Format("{0} (*{1})|*{2}", Res.QuarorioSmartHotfolderRuleFileFilterDescription, ".rule", ".rule"),
                string.Format("{0} (*{1})|*{2}", Res.QuarorioPatternFileFilterDescription, ".pattern", ".pattern"),
                string.Format("{0} (*{1})|*{2}", Res.NestingTemplateFileFilter, ".nesting", ".nesting"),
                Res.AllImageFormatsFilterDescription + " |*.tif;*.jpg",
                string.Format(Res.ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFileExtension, ".tif", ".tif"),
                string.Format("{0} |*.*", PropertyEditorResource.AllFilesFilter),
            };
            // One dialog is reused for all filters; each assignment replaces the previous one.
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                foreach (string filter in filters)
                {
                    // Record.Exception catches whatever the setter throws, so the assert message
                    // can name the refused filter.
                    Exception refused = Record.Exception(() => dialog.Filter = filter);
                    Assert.True(refused == null, "refused filter: " + filter);
                }
            }
        }
    }
}
