/*
 * Builds the separation-patterns page that compares a stored workflow with an imported one, in the
 * same way as the filter page. With a stored workflow and differences flagged, two
 * WFSeparationPatternsViewControl instances show the stored and imported workflows side by side,
 * and VisualizeDifferences colors what differs. Otherwise a single view shows the imported
 * workflow. Highlighting is applied once, after both views are built and before they are placed in
 * the layout panels.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.FileHash;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    public class WFSeparationPatterns : UserControl
    {
        private WFSeparationPatternsViewControl _leftSeparationPatterns;
        /// <summary>
        /// Null unless the page is in side-by-side mode.
        /// </summary>
        private WFSeparationPatternsViewControl _rightSepparationPatterns;
        private IContainer components;

        #region Constructors

        public WFSeparationPatterns(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflow, cpSystem, hasDifferences);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// The pattern group box is docked to fill in every branch so the list takes up its view's
        /// space.
        /// </summary>
        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tableLayout = new TableLayoutControl();
                tableLayout.Dock = DockStyle.Fill;

                _leftSeparationPatterns = new WFSeparationPatternsViewControl(cpSystem, workflowFromDb);
                _leftSeparationPatterns.Dock = DockStyle.Fill;
                _leftSeparationPatterns.PatternGroupBox.Dock = DockStyle.Fill;

                _rightSepparationPatterns = new WFSeparationPatternsViewControl(cpSystem, workflow);
                _rightSepparationPatterns.Dock = DockStyle.Fill;
                _rightSepparationPatterns.PatternGroupBox.Dock = DockStyle.Fill;
                VisualizeDifferences(workflowFromDb, workflow);

                tableLayout.LeftPanel.Controls.Add(_leftSeparationPatterns);
                tableLayout.RightPanel.Controls.Add(_rightSepparationPatterns);

                Controls.Add(tableLayout);
                
            }
            else
            {
                _leftSeparationPatterns = new WFSeparationPatternsViewControl(cpSystem, workflow);
                _leftSeparationPatterns.Dock = DockStyle.Fill;
                _leftSeparationPatterns.PatternGroupBox.Dock = DockStyle.Fill;
                Controls.Add(_leftSeparationPatterns);
            }

        }

        /// <summary>
        /// If the count-in-use flags differ, the right checkbox and count field are colored. If the
        /// flags match and both are set, the counts are compared; when both are off, the counts are
        /// not compared. Example: both on with counts 4 and 6 colors only the right count field.
        /// Waiting time is compared on its own, and a differing pattern collection is passed to
        /// HighlightDifferentCells with both group boxes.
        /// </summary>
        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            if (workflowFromDb.InputSeparation.SeparationCountInUse != workflow.InputSeparation.SeparationCountInUse)
            {
                _rightSepparationPatterns.HighlightCountSeparationCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightSepparationPatterns.HighlightCountSeparationField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else
            {
                if (workflowFromDb.InputSeparation.SeparationCountInUse && workflow.InputSeparation.SeparationCountInUse)
                {
                    // count patterns checkbox are both checked
                    if (workflowFromDb.InputSeparation.FileSeparationCount != workflow.InputSeparation.FileSeparationCount)
                    {
                        _rightSepparationPatterns.HighlightCountSeparationField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }
                }
            }

            if (workflowFromDb.InputSeparation.SeparationTimeout != workflow.InputSeparation.SeparationTimeout)
            {
                _rightSepparationPatterns.HighlightWaitingTime(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.InputSeparation.SeparationPatternCollection != workflow.InputSeparation.SeparationPatternCollection)
            {
                ViewEntityCommonFunctions.HighlightDifferentCells(
                    _leftSeparationPatterns.PatternGroupBox, _rightSepparationPatterns.PatternGroupBox, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR, true);
            }
        }


        #endregion

        /// <summary>
        /// Disposes the designer container when it is non-null, then lets the base class dispose
        /// the child views.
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
        /// Sets only page appearance (white, Verdana 8.25, 587 by 447); child views are added later
        /// by Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Font = new Font("Verdana", 8.25f);
            this.Name = "WFSeparationPatterns";
            this.Size = new Size(587, 447);
            this.ResumeLayout(false);
        }
     }
}
