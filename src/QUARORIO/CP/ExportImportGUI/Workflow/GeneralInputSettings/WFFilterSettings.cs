/*
 * Builds the filter-settings page that compares a stored workflow with an imported one. When a
 * stored workflow exists and differences are flagged, the stored and imported filter settings
 * appear side by side in a two-panel layout, and the parts that differ are colored. Otherwise only
 * the imported workflow's settings are shown. Each side is a WFFiltersInputSettingsViewControl
 * built from one workflow. VisualizeDifferences reads group boxes from both sides, so it runs only
 * after both exist, and every highlight uses QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.FileHash;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.Controls.OptionGroupBox;

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    /// <summary>
    /// Has no behavior after construction; all layout and highlighting happen once, inside the
    /// constructor.
    /// </summary>
    public class WFFilterSettings : UserControl
    {
        /// <summary>
        /// Holds the stored workflow in side-by-side mode, or the imported workflow when that is
        /// shown alone.
        /// </summary>
        private WFFiltersInputSettingsViewControl _leftFilterSettings;
        /// <summary>
        /// Assigned only in side-by-side mode and stays null when the imported workflow is shown
        /// alone, so any code that touches it must know which mode was chosen.
        /// </summary>
        private WFFiltersInputSettingsViewControl _rightFilterSettings;
        private IContainer components;
        #region Constructors

        /// <summary>
        /// InitializeComponent runs first so the page's font, size and background are set before
        /// Init adds the child views.
        /// </summary>
        public WFFilterSettings(IWorkflow workflowFromDb, IWorkflow workflowFromImport, ICPSystem cpSystem, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflowFromImport, cpSystem, hasDifferences);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Both a non-null stored workflow and a true hasDifferences are needed for the
        /// side-by-side view. Example: a workflow with no stored copy passes null for
        /// workflowFromDb and gets a single view of the imported settings.
        /// </summary>
        private void Init(IWorkflow workflowFromDb, IWorkflow workflowFromImport, ICPSystem cpSystem, bool hasDifferences)
        {
            if (workflowFromDb != null && hasDifferences)
            {	
                TableLayoutControl tableLayout = new TableLayoutControl();
                tableLayout.Dock = DockStyle.Fill;

                _leftFilterSettings = new WFFiltersInputSettingsViewControl(workflowFromDb, cpSystem);
                _leftFilterSettings.Dock = DockStyle.Fill;

                _rightFilterSettings = new WFFiltersInputSettingsViewControl(workflowFromImport, cpSystem);
                _rightFilterSettings.Dock = DockStyle.Fill;
                // Called after both views are created because it reads group boxes from each; the
                // views are placed into the layout panels only afterwards.
                VisualizeDifferences(workflowFromDb, workflowFromImport);

                tableLayout.LeftPanel.Controls.Add(_leftFilterSettings);
                tableLayout.RightPanel.Controls.Add(_rightFilterSettings);
                
                Controls.Add(tableLayout);

               

            }
            else
            {
                // Single-view mode shows workflowFromImport even when a stored workflow exists, as
                // long as hasDifferences is false.
                _leftFilterSettings = new WFFiltersInputSettingsViewControl(workflowFromImport, cpSystem);
                _leftFilterSettings.Dock = DockStyle.Fill;
                Controls.Add(_leftFilterSettings);

            }
        }

        /// <summary>
        /// A different filter ID colors only the right side's predefined-settings checkbox. ICC
        /// profiles and PDF properties are compared on every call, while each of the five filter
        /// collections goes to HighlightDifferentCells only when the two values differ by !=.
        /// Filter is read on both workflows without a null check.
        /// </summary>
        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            if (workflowFromDb.Filter.ID != workflow.Filter.ID)
            {
                _rightFilterSettings.HighlightPredefinedSystemSettingsCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            HighlightIccProfiles(_leftFilterSettings.IccProfileGroupBox, _rightFilterSettings.IccProfileGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

            if (workflowFromDb.Filter.ColorDepthFilterCollection != workflow.Filter.ColorDepthFilterCollection)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.ColorDepthGroupBox, _rightFilterSettings.ColorDepthGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR, true);
            }

            if (workflowFromDb.Filter.ColorSpaceFilterCollection != workflow.Filter.ColorSpaceFilterCollection)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.ColourSpaceGroupBox, _rightFilterSettings.ColourSpaceGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR, true);
            }

            if (workflowFromDb.Filter.FileFormatFilterCollection != workflow.Filter.FileFormatFilterCollection)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.FileFormatGroupBox, _rightFilterSettings.FileFormatGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR, true);
            }

            if (workflowFromDb.Filter.NameIgnoreFilters != workflow.Filter.NameIgnoreFilters)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.IgnoreFileNameGroupBox, _rightFilterSettings.IgnoreFileNameGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR,false);
            }

            if (workflowFromDb.Filter.NameIncludeFilters != workflow.Filter.NameIncludeFilters)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.IncludeFileNameGroupBox, _rightFilterSettings.IncludeFileNameGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR,false);
            }

            // There is no pre-check here, so the two PDF property group boxes pass through
            // HighlightDifferentCells every time.
            ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftFilterSettings.PdfPropertyGroupBox, _rightFilterSettings.PdfPropertyGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR, true);
        }

        /// <summary>
        /// Compares the two lists by checkbox text using QuarorioFileHashTool.AreEqual. When both
        /// are non-empty, only the longer list (the right one on a tie) is scanned, and its entries
        /// with no match in the other list get the color. Example: left {A, B, C} and right {A, D}
        /// colors B and C on the left.
        /// </summary>
        private void HighlightIccProfiles(OptionGroupBoxCtrl left, OptionGroupBoxCtrl right, Color color)
        {
            // If exactly one list is empty, every entry of the other list is colored; if both are
            // empty, nothing is colored.
            if (left.CheckBoxList.Count != 0 && right.CheckBoxList.Count != 0)
            {
                // Because only the longer list is scanned, entries that exist only in the shorter
                // list stay uncolored. Example: left {A, D} and right {A, B, C} scans the right
                // list and colors B and C, while D on the left keeps its color.
                if (left.CheckBoxList.Count > right.CheckBoxList.Count)
                {
                    foreach (IOptionCheckBox leftBox in left.CheckBoxList)
                    {
                        bool found = false;
                        foreach (IOptionCheckBox rightBox in right.CheckBoxList)
                        {
                            if (QuarorioFileHashTool.AreEqual(leftBox.TextCheckBox, rightBox.TextCheckBox))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            leftBox.BackgroundColor = color;
                        }
                    }
                }
                else
                {
                    foreach (IOptionCheckBox rightBox in right.CheckBoxList)
                    {
                        bool found = false;
                        foreach (IOptionCheckBox leftBox in left.CheckBoxList)
                        {
                            if (QuarorioFileHashTool.AreEqual(leftBox.TextCheckBox, rightBox.TextCheckBox))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            rightBox.BackgroundColor = color;
                        }
                    }
                }

            }
            else if (left.CheckBoxList.Count > 0 && right.CheckBoxList.Count == 0)
            {
                foreach (IOptionCheckBox checkBox in left.CheckBoxList)
                {
                    checkBox.BackgroundColor = color;
                }
            }
            else if (left.CheckBoxList.Count == 0 && right.CheckBoxList.Count > 0)
            {
                foreach (IOptionCheckBox checkBox in right.CheckBoxList)
                {
                    checkBox.BackgroundColor = color;
                }
            }

        }
        
        #endregion

        /// <summary>
        /// Disposes the designer container when it is non-null, then lets the base class dispose
        /// the child views held in Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the page's own appearance: white background, Verdana 8.25, a 10-pixel margin
        /// and a size of 587 by 447. No child controls are created here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Font = new Font("Verdana", 8.25f);
            this.Margin = new Padding(10);
            this.Name = "WFFilterSettings";
            this.Size = new Size(587, 447);
            this.ResumeLayout(false);
        }

    }
}
#pragma warning disable 1591
