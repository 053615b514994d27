/*
 * Builds the image processing page of a workflow import. Init shows two
 * WFImageProcessingViewControl views side by side, stored on the left and imported on the right.
 * It does this only when a stored workflow exists and the caller reports differences; otherwise
 * one view shows the imported workflow. VisualizeDifferences then compares the two
 * ImageProcessSettings one value at a time. For each value that differs, it calls the matching
 * Highlight method on the right view.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageProcessing
{
    /// <summary>
    /// Shows the image processing settings of an imported workflow, next to the stored ones when
    /// they differ; the imported side highlights what changed.
    /// </summary>
    public class WFImageProcessing : UserControl
    {
        /// <summary>
        /// Shows the stored settings in the two-sided layout, or the imported ones when shown
        /// alone.
        /// </summary>
        private WFImageProcessingViewControl _leftImageProcessing;
        /// <summary>
        /// Made only in the two-sided layout, and the only view VisualizeDifferences colours.
        /// </summary>
        private WFImageProcessingViewControl _rightImageProcessing;
        private IContainer components;

        public WFImageProcessing(IWorkflow workflowFromDb, IWorkflow workflow, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflow, hasDifferences);
        }

        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, bool hasDifferences)
        {
            // The caller decides about differences; with hasDifferences false only the imported
            // workflow is shown, even when a stored one exists.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };

                _leftImageProcessing = new WFImageProcessingViewControl(workflowFromDb) { Dock = DockStyle.Fill };
                _rightImageProcessing = new WFImageProcessingViewControl(workflow) { Dock = DockStyle.Fill };

                // Runs once both views exist, since it only colours controls of the right one.
                VisualizeDifferences(workflowFromDb, workflow);

                tableLayoutControl.LeftPanel.Controls.Add(_leftImageProcessing);
                tableLayoutControl.RightPanel.Controls.Add(_rightImageProcessing);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                _leftImageProcessing = new WFImageProcessingViewControl(workflow) { Dock = DockStyle.Fill };
                Controls.Add(_leftImageProcessing);
            }
        }

        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            var db = workflowFromDb.ImageProcessSettings;
            var import = workflow.ImageProcessSettings;
            Color color = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            // One setting, two controls: the larger-than-paper checkbox and its combo are both
            // marked.
            if (db.LargerThanPaper != import.LargerThanPaper)
            {
                _rightImageProcessing.HighlightImageLargerCheckbox(color);
                _rightImageProcessing.HighlightLargeImageCombo(color);
            }

            if (db.UseScaling != import.UseScaling)
            {
                _rightImageProcessing.HighlightScalingChekbox(color);
            }

            if (db.CurrentScalingUnit != import.CurrentScalingUnit)
            {
                _rightImageProcessing.HighlightScalingUnits(color);
            }

            // A different scaling method marks the method and separator combos together.
            if (db.CurrentScalingMethod != import.CurrentScalingMethod)
            {
                _rightImageProcessing.HighlightMethodSeparatorCombos(color);
            }

            if (db.UseScalingShortEdge != import.UseScalingShortEdge)
            {
                _rightImageProcessing.HighlightShortEdgeLengthCheckbox(color);
            }

            // The short edge length also counts as changed when the workflow Unit differs, as the
            // same number in another unit is another length; e.g., 10 on both sides with different
            // units is still marked.
            if (db.ScalingShortEdge != import.ScalingShortEdge || workflowFromDb.Unit != workflow.Unit)
            {
                _rightImageProcessing.HighlightShortEdgeLength(color);
            }

            if (db.UseScalingLongEdge != import.UseScalingLongEdge)
            {
                _rightImageProcessing.HighlightLongEdgeLengthCheckbox(color);
            }

            // Same rule as for the short edge length.
            if (db.ScalingLongEdge != import.ScalingLongEdge || workflowFromDb.Unit != workflow.Unit)
            {
                _rightImageProcessing.HighlightLongEdgeLength(color);
            }

            if (db.UsePercentageScalingShortEdge != import.UsePercentageScalingShortEdge)
            {
                _rightImageProcessing.HighlightShortEdgePercentageCheckbox(color);
            }

            // Percentages are compared by value only; Unit plays no part for them.
            if (db.PercentageScalingShortEdge != import.PercentageScalingShortEdge)
            {
                _rightImageProcessing.HighlightShortEdgePercentage(color);
            }

            if (db.UsePercentageScalingLongEdge != import.UsePercentageScalingLongEdge)
            {
                _rightImageProcessing.HighlightLongEdgePercentageCheckbox(color);
            }

            if (db.PercentageScalingLongEdge != import.PercentageScalingLongEdge)
            {
                _rightImageProcessing.HighlightLongEdgePercentage(color);
            }

            // Mirror and InvertChannels each mark just their checkbox.
            if (db.Mirror != import.Mirror)
            {
                _rightImageProcessing.HighlightMirrorCheckbox(color);
            }

            if (db.InvertChannels != import.InvertChannels)
            {
                _rightImageProcessing.HighlightInvertCheckbox(color);
            }

            // A MediaBox difference marks the bounding combo.
            if (db.MediaBox != import.MediaBox)
            {
                _rightImageProcessing.HighlightBoundingCombo(color);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "WFImageProcessing";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }
    }
}
