/*
 * Builds the control-strip comparison view for a workflow import. When a database workflow exists
 * and differences were reported, the database workflow's strip settings appear on the left and the
 * imported workflow's on the right, and fields that differ are coloured on the right side.
 * Otherwise only the imported workflow's settings are shown in a single panel. Each side is a
 * WFImageStripViewControl, which reads the first two entries of a workflow's default strip list
 * and passes them to a WFStripControl. Highlighting flows from here through the view control's
 * Highlight methods down to that inner control.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.Types;
using Point = System.Drawing.Point;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    public partial class WFImageStrip : UserControl
    {
       
        #region Members

        /// <summary>
        /// Holds the database workflow in two-panel mode but the imported workflow in single-panel
        /// mode.
        /// </summary>
        private WFImageStripViewControl _leftImageStrip;
        /// <summary>
        /// Stays null in single-panel mode; VisualizeDifferences writes only to this side, so it
        /// may only run from the two-panel branch.
        /// </summary>
        private WFImageStripViewControl _rightImageStrip;

        /// <summary>
        /// May be null, which forces single-panel mode even when differences are reported.
        /// </summary>
        private IWorkflow _workflowFromDb;
        private IWorkflow _workflowFromImport;
        private ICPSystem _cpSystem;

        #endregion

        #region Constructors

        /// <summary>
        /// hasDifferences is used only once, by Init, so the layout is fixed at construction and is
        /// not rebuilt later.
        /// </summary>
        public WFImageStrip(IWorkflow workflowFromDb, IWorkflow workflowFromImport, ICPSystem cpSystem, bool hasDifferences)
        {          
            InitializeComponent();
            _cpSystem = cpSystem;
            _workflowFromImport = workflowFromImport;
            _workflowFromDb = workflowFromDb;

            Init(hasDifferences);

        }
        #endregion
             
        #region  Methods

        private void Init(bool hasDifferences)
        {
            // Both conditions are needed for a comparison. Example: workflowFromDb is set but
            // hasDifferences is false, so only the imported workflow is shown, with no highlights.
            if (_workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl();
                tableLayoutControl.Dock = DockStyle.Fill;

                _leftImageStrip = new WFImageStripViewControl(_workflowFromDb, _cpSystem);
                _leftImageStrip.Dock = DockStyle.Fill;

                _rightImageStrip = new WFImageStripViewControl(_workflowFromImport, _cpSystem);
                _rightImageStrip.Dock = DockStyle.Fill;

                tableLayoutControl.LeftPanel.Controls.Add(_leftImageStrip);
                tableLayoutControl.RightPanel.Controls.Add(_rightImageStrip);
                // Must run after _rightImageStrip is created, since every highlight is applied to
                // it.
                VisualizeDifferences();
                Controls.Add(tableLayoutControl);
            }
            else
            {
                // The single view always shows the imported workflow, not the database one.
                _leftImageStrip = new WFImageStripViewControl(_workflowFromImport, _cpSystem);
                _leftImageStrip.Dock = DockStyle.Fill;
                Controls.Add(_leftImageStrip);
            }
        }
        #endregion

        /// <summary>
        /// Compares the first two default strips of both workflows and colours changed fields on
        /// the imported (right) side only. Both strip lists must hold at least two entries.
        /// </summary>
        private void VisualizeDifferences()
        {
            IList<QUARORIO.Caching.Interfaces.IStrip> stripsDb = _workflowFromDb.PrerequisiteJobElements.DefaultStripList;
            IList<QUARORIO.Caching.Interfaces.IStrip> stripsImp = _workflowFromImport.PrerequisiteJobElements.DefaultStripList;

            //control strip 1:
            if (stripsDb[0].Enable != stripsImp[0].Enable)
            {
                // When the enable states differ, only the checkbox is coloured and device, type
                // and position are not compared. If both strips are disabled, nothing is compared.
                // Example: database enabled and import disabled colours checkbox 1 only.
                _rightImageStrip.HighlightControlStripCheckBox(1, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            } 
            else if( stripsDb[0].Enable && stripsImp[0].Enable)
            { 
                // Reached only when both strips are enabled. Each of the three fields is checked
                // on its own, so several combos can be coloured at once.
                if (stripsDb[0].MeasurementDevice != stripsImp[0].MeasurementDevice)
                {
                    _rightImageStrip.HighlightMeasurementDeviceCombo(1, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                // The type is compared by StripTypeID, while the view control displays the strip's
                // Name.
                if (stripsDb[0].StripTypeID != stripsImp[0].StripTypeID)
                {
                    _rightImageStrip.HighlightControlStripTypeCombo(1, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (stripsDb[0].Position != stripsImp[0].Position)
                {
                    _rightImageStrip.HighlightPositionCombo(1, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }

            //control strip 2
            if (stripsDb[1].Enable != stripsImp[1].Enable)
            {
                // Same rules as strip 1, with list index 1 mapped to strip number 2.
                _rightImageStrip.HighlightControlStripCheckBox(2, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            } 
            else if( stripsDb[1].Enable && stripsImp[1].Enable)
            { 
                if (stripsDb[1].MeasurementDevice != stripsImp[1].MeasurementDevice)
                {
                    _rightImageStrip.HighlightMeasurementDeviceCombo(2, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (stripsDb[1].StripTypeID != stripsImp[1].StripTypeID)
                {
                    _rightImageStrip.HighlightControlStripTypeCombo(2, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (stripsDb[1].Position != stripsImp[1].Position)
                {
                    _rightImageStrip.HighlightPositionCombo(2, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            } 
        }
    }
}
