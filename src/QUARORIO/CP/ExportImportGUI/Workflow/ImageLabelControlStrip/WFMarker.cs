/*
 * Shows the default image frame marker settings of an imported workflow. When a stored workflow
 * exists and differences are flagged, the stored settings appear beside them. The constructor
 * keeps both workflows, applies the designer layout and calls Init. In the comparison layout, two
 * WFMarkerViewControls go into a TableLayoutControl. VisualizeDifferences then checks paper tint
 * area, format, cut and fold marks, and highlights only the right (imported) view. Otherwise a
 * single view of the imported workflow is stored in _leftMarker. IsColorEqual supplies the colour
 * comparison for every mark group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    public class WFMarker : UserControl
    {
        #region Fields

        /// <summary>
        /// In the single-view layout _leftMarker holds the imported workflow and _rightMarker stays
        /// null; VisualizeDifferences runs only when both exist.
        /// </summary>
        private WFMarkerViewControl _leftMarker;
        private WFMarkerViewControl _rightMarker;

        private QUARORIO.Types.IWorkflow _workflowFromDb;
        private QUARORIO.Types.IWorkflow _workflowFromImport;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        #endregion

       

        #region Constructors

        /// <summary>
        /// The parameter named workflow is the imported one; workflowFromDb may be null, which
        /// selects the single-view layout.
        /// </summary>
        public WFMarker(QUARORIO.Types.IWorkflow workflowFromDb, QUARORIO.Types.IWorkflow workflow, QUARORIO.CPTypes.System.ICPSystem cpSystem, bool hasDifferences)
        {
            _workflowFromImport = workflow;
            _workflowFromDb = workflowFromDb;
            _cpSystem = cpSystem;
  
            // Runs before Init so the control's size and font are set before docked children are
            // added.
            InitializeComponent();
            Init(hasDifferences);

        }

        #endregion

        #region Methods

        private void Init(bool hasDifferences)
        {
            // Check if there are diffs to show
            if (_workflowFromDb != null && hasDifferences)
            {
                var layoutpanel = new TableLayoutControl {Dock = DockStyle.Fill};

                //Create the Markers
                _leftMarker = new WFMarkerViewControl(_workflowFromDb);
                _rightMarker = new WFMarkerViewControl(_workflowFromImport);

                _leftMarker.Dock = DockStyle.Fill;
                _rightMarker.Dock = DockStyle.Fill;

                // Called after both markers exist because every highlight targets _rightMarker;
                // adding them to the panel afterwards does not affect the colouring.
                VisualizeDifferences();

                layoutpanel.LeftPanel.Controls.Add(_leftMarker);
                layoutpanel.RightPanel.Controls.Add(_rightMarker);

                Controls.Add(layoutpanel);

            }
            else
            {
                //Create the Markers
                _leftMarker = new WFMarkerViewControl(_workflowFromImport);
                // In this layout the imported workflow sits in the left field and no comparison is
                // made.
                _leftMarker.Dock = DockStyle.Fill;

                Controls.Add(_leftMarker);

            }
        }

        /// <summary>
        /// Every mark group follows the same rule. When both sides show the mark, the detail values
        /// are compared one by one. When exactly one side is markNo, the on/off checkbox and its
        /// related controls are highlighted without comparing values. When both are markNo, nothing
        /// is highlighted.
        /// </summary>
        private void VisualizeDifferences()
        {
            //Get the diff-group
            IFrame db = _workflowFromDb.PrerequisiteJobElements.DefaultImageFrame;
            IFrame import = _workflowFromImport.PrerequisiteJobElements.DefaultImageFrame;

            //Compare PaperTintArea
            if (db.PaperTintArea.UseArea != import.PaperTintArea.UseArea)
            {
                // A differing UseArea highlights only the checkbox; edge values are compared only
                // when both sides use the area and are ignored when both are off.
                _rightMarker.HighlightPaperTintAreaCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (db.PaperTintArea.UseArea && import.PaperTintArea.UseArea)
            {
                // X0, X1, Y0 and Y1 map to the left, right, top and bottom fields; for example, X0
                // 10 versus 12 highlights only the left field.
                if (db.PaperTintArea.X0 != import.PaperTintArea.X0)
                {
                    _rightMarker.HighlightPaperTintAreaLeft(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.PaperTintArea.X1 != import.PaperTintArea.X1)
                {
                    _rightMarker.HighlightPaperTintAreaRight(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.PaperTintArea.Y0 != import.PaperTintArea.Y0)
                {
                    _rightMarker.HighlightPaperTintAreaTop(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.PaperTintArea.Y1 != import.PaperTintArea.Y1)
                {
                    _rightMarker.HighlightPaperTintAreaBottom(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }

            //Compare Format
            if (db.BruttoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.BruttoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
            {
                // Format marks that are shown on both sides are compared on line type (combo) and
                // colour (label).
                if (db.BruttoMark.LineType != import.BruttoMark.LineType)
                {
                    _rightMarker.HighlightImageFormatCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (!IsColorEqual(db.BruttoMark.Color, import.BruttoMark.Color))
                {
                    _rightMarker.HighlightImageFormatLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }
            else if ((db.BruttoMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo && import.BruttoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
                    || (db.BruttoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.BruttoMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo))
            {
                // One side shows the format mark and the other does not, so checkbox, combo and
                // label are all highlighted whatever their values.
                _rightMarker.HighlightImageFormatCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightImageFormatCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightImageFormatLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //Compare Cutmarks
            if (db.NettoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.NettoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
            {
                if (db.NettoMark.LineType != import.NettoMark.LineType)
                {
                    _rightMarker.HighlightCutFormatCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (!IsColorEqual(db.NettoMark.Color, import.NettoMark.Color))
                {
                    _rightMarker.HighlightCutFormatLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                // The cut mark also compares the four edge offsets, each with its own field.
                if (db.NettoMark.Left != import.NettoMark.Left)
                {
                    _rightMarker.HighlightCutFormatLeft(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.NettoMark.Right != import.NettoMark.Right)
                {
                    _rightMarker.HighlightCutFormatRight(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.NettoMark.Top != import.NettoMark.Top)
                {
                    _rightMarker.HighlightCutFormatTop(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.NettoMark.Bottom != import.NettoMark.Bottom)
                {
                    _rightMarker.HighlightCutFormatBottom(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                
            }
            else if ((db.NettoMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo && import.NettoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
                    || (db.NettoMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.NettoMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo))
            {
                // In this one-sided cut case the colour label depends on IsColorEqual, while
                // checkbox, combo and all four edges are highlighted unconditionally.
                if (!IsColorEqual(db.NettoMark.Color, import.NettoMark.Color))
                {
                    _rightMarker.HighlightCutFormatLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                _rightMarker.HighlightCutFormatCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightCutFormatCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightCutFormatLeft(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightCutFormatRight(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightCutFormatTop(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightCutFormatBottom(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                
            }
            //Compare FoldMarks
            if (db.MiddleMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.MiddleMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
            {

                // A differing MarkPos highlights both the long-edge and the short-edge checkbox.
                if (db.MiddleMark.MarkPos != import.MiddleMark.MarkPos)
                {
                    _rightMarker.HighlightLongEdgeCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    _rightMarker.HighlightShortEdgeCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (db.MiddleMark.LineType != import.MiddleMark.LineType)
                {
                    _rightMarker.HighlightMiddleLineTypeCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (!IsColorEqual(db.MiddleMark.Color, import.MiddleMark.Color))
                {
                    _rightMarker.HighlightMiddleLineColorLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }
            else if ((db.MiddleMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo && import.MiddleMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo)
                    || (db.MiddleMark.Appear != QUARORIO.BasicTypes.Types.MarkerType.markNo && import.MiddleMark.Appear == QUARORIO.BasicTypes.Types.MarkerType.markNo))
            {
                _rightMarker.HighlightMiddleLineCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightLongEdgeCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightShortEdgeCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightMarker.HighlightMiddleLineTypeCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        /// <summary>
        /// Returns false when the counts differ; otherwise it compares ChannelValue index by index.
        /// ChType and SpotcolorName are not compared. The loop keeps running after a mismatch, but
        /// the result is unchanged: [10, 20] against [10, 25] gives false.
        /// </summary>
        private bool IsColorEqual(List<ColorVal> c1, List<ColorVal> c2)
        {
            bool same = true;

            if(c1.Count != c2.Count)
            {
                return false;
            }

            for (int i = 0; i < c1.Count; i++)
            {
                if (c1[i].ChannelValue != c2[i].ChannelValue)
                {
                    same = false; ;
                }
            }

            return same;
        }
        #endregion

        #region Events
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The fixed size of 587 by 447 with AutoScaleMode.None is the area that the docked-Fill
        /// children take before the parent resizes the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WFMarker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "WFMarker";
            this.Size = new System.Drawing.Size(587, 447);
            this.ResumeLayout(false);

        }

        private IContainer components;
 
        #endregion
    }
}
