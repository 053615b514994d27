/*
 * Shows an imported media size next to an existing size, when one is given, and highlights on the
 * imported side each property that differs. The constructor requires the unit pool and the
 * imported size. On Load the imported EditPaperSizeCtrl is initialised. With an existing size, the
 * left control is filled and VisualizeDifferences runs; otherwise RemoveExistingDataControls
 * leaves only the imported column. OK just closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.SystemSettings;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.MediaSize
{
    public partial class QuarorioMediaSizeImportViewDialog : Form
    {
        /// <summary>
        /// Passed to both edit controls' Init together with the size each one displays.
        /// </summary>
        private readonly IUnitPool _unitPool;

        /// <summary>
        /// Optional; null switches the dialog to the single-column layout.
        /// </summary>
        private readonly PaperSizeSettings _existingPaperSize;
        private readonly PaperSizeSettings _importedPaperSize;

        #region Constructors

        public QuarorioMediaSizeImportViewDialog (IUnitPool unitPool, PaperSizeSettings existingPaperSize, PaperSizeSettings importedPaperSize, Icon productIcon) 
        {
            if (unitPool == null)
            {
                throw new ArgumentNullException("unitPool");
            }

            if (importedPaperSize == null)
            {
                throw new ArgumentNullException("importedPaperSize");
            }

            InitializeComponent();

            _unitPool = unitPool;

            _existingPaperSize = existingPaperSize;
            _importedPaperSize = importedPaperSize;
            Icon = productIcon;

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }
        #endregion

        #region Event Handlers

        private void QuarorioMediaSizeImportViewDialog_Load(object sender, EventArgs e)
        {
            if (_importedPaperSize != null)
            {
                _editPaperSizeCtrlImported.Init(_unitPool, _importedPaperSize);
            }
            if (_existingPaperSize != null)
            {
                _editPaperSizeCtrlExisting.Init(_unitPool, _existingPaperSize);
                VisualizeDifferences();
            }
            else
            {
                RemoveExistingDataControls();
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Same collapse as in the media dialog: column-0 controls (existing label and control) are
        /// removed, one column style is dropped, column-1 controls move to column 0, and the width
        /// is halved, e.g. 900 wide becomes 450.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            List<Control> lControlsToBeRemoved = new List<Control>();

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 0)
                {
                    lControlsToBeRemoved.Add(control);
                }
            }

            foreach (Control control in lControlsToBeRemoved)
            {
                _tableLayoutPanelMain.Controls.Remove(control);
            }
            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 1)
                {
                    _tableLayoutPanelMain.SetColumn(control, 0);
                }
            }
            _tableLayoutPanelMain.ColumnCount = 1;
            Size = new Size(Size.Width/2, Size.Height);
        }

        private void VisualizeDifferences()
        {
            // Each property is compared with !=, so the property types' own equality decides what
            // counts as different. Only the imported control's field is coloured, and matching
            // fields keep their colour.
            if (_existingPaperSize.Name != _importedPaperSize.Name)
            {
                _editPaperSizeCtrlImported.HighLightMediaSizeNameField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (_existingPaperSize.Roll != _importedPaperSize.Roll)
            {
                _editPaperSizeCtrlImported.HighLightMediaSizeRollField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (_existingPaperSize.Unit != _importedPaperSize.Unit)
            {
                _editPaperSizeCtrlImported.HighLightMediaSizeUnitField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            // Width and Height are checked separately, e.g. an existing width of 210 against an
            // imported 297 highlights only the width field.
            if (_existingPaperSize.Width != _importedPaperSize.Width)
            {
                _editPaperSizeCtrlImported.HighLightMediaSizeWidthField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (_existingPaperSize.Height != _importedPaperSize.Height)
            {
                _editPaperSizeCtrlImported.HighLightMediaSizeHeightField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        #endregion
    }
}
