/*
 * Shows a media about to be imported beside the media already in the system, when one is given,
 * and marks on the imported side where they differ. The constructor stores the system, the
 * optional existing paper and the required import media. The Load handler fills the right-hand
 * control from the import data and, if an existing paper was given, fills the left-hand control
 * from it and then runs VisualizeDifferences. Without an existing paper,
 * RemoveExistingDataControls collapses the layout to the imported column alone. The OK button only
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.Media
{
    public partial class QuarorioMediaImportViewDialog : Form
    {
        private readonly ICPSystem _cpSystem;

        /// <summary>
        /// May be null; whether it is set decides, in the Load handler, between the two-column
        /// comparison and the single imported column.
        /// </summary>
        private readonly PaperTypeClass _existingPaperTypeClass;
        private readonly IExportImportMedia _exportImportMedia;

        #region Constructors

        public QuarorioMediaImportViewDialog (ICPSystem cpSystem, PaperTypeClass existingPaperTypeClass,
            IExportImportMedia exportImportMedia) 
        {
            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }

            // Only the existing paper may be null, because the import media is read without checks
            // by the imported control and by VisualizeDifferences.
            if (exportImportMedia == null)
            {
                throw new ArgumentNullException("exportImportMedia");
            }

            InitializeComponent();

            _cpSystem = cpSystem;

            _existingPaperTypeClass = existingPaperTypeClass;
            _exportImportMedia = exportImportMedia;
            Icon = cpSystem.ProductInfo.ProductIcon;

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Event Handlers

        private void QuarorioMediaImportViewDialog_Load(object sender, EventArgs e)
        {
            //init the media to be imported
            if (_exportImportMedia != null)
            {
                // A null paper makes the control take its name, sizes and printers from the import
                // media.
                _paperPropertiesCtrlImported.Init(_cpSystem, null, _exportImportMedia);
            }
            if (_existingPaperTypeClass != null)
            {
                _paperPropertiesCtrlExisting.Init(_cpSystem, _existingPaperTypeClass, null);
                // Reached only with an existing paper, which VisualizeDifferences dereferences
                // without a null check.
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

        private void RemoveExistingDataControls()
        {
            List<Control> lControlsToBeRemoved = new List<Control>();

            // Column-0 controls, the existing-data label and view, are gathered first and removed
            // afterwards, so the Controls collection is not changed while it is being enumerated.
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
            // Once the left column is emptied, one column style is dropped and the imported
            // controls move from column 1 to column 0 before the count becomes one.
            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 1)
                {
                    _tableLayoutPanelMain.SetColumn(control, 0);
                }
            }
            _tableLayoutPanelMain.ColumnCount = 1;
            // The height is kept and the width halved, e.g. 800 by 600 becomes 400 by 600.
            Size = new Size(Size.Width / 2, Size.Height);
        }

        private void VisualizeDifferences()
        {
            // String.Equals compares case-sensitively, so names differing only in case are
            // highlighted.
            if (!_existingPaperTypeClass.Name.Equals(_exportImportMedia.Media.Name))
            {
                _paperPropertiesCtrlImported.HighLightMediaNameField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //check if the sizes are the same
            bool lSizesMatch = true;

            // Sizes are compared by Guid key only, not by their settings. The counts must be
            // equal, then each existing ID must appear among the imported keys. For example,
            // existing {A, B} against imported {A, C} has equal counts, but B is not found, so the
            // size list is highlighted.
            if (_existingPaperTypeClass.Sizes.Count == _exportImportMedia.Media.Sizes.Count)
            {
                foreach (Guid lSizeID in _existingPaperTypeClass.Sizes.Keys)
                {
                    bool lMatchIDFound = false; 
                    foreach (Guid lOtherSizeID in _exportImportMedia.Media.Sizes.Keys)
                    {
                        if (lOtherSizeID == lSizeID)
                        {
                            lMatchIDFound = true;
                            break;
                        }
                    }
                    if (!lMatchIDFound)
                    {
                        lSizesMatch = false;
                        break;
                    }
                }
            }
            else
            {
                lSizesMatch = false;
            }
            if (!lSizesMatch)
            {
                _paperPropertiesCtrlImported.HighLightMediaSizesField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //see if the printers for the medias are the same
            bool lPrintersMatch = true;
            GUIControlingElement[] lExistingPrinters =
                _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(_existingPaperTypeClass.ID);
            // Built from the import media's advanced paper keys just as the imported control's
            // Init builds its printer list; with no advanced papers it stays empty.
            GUIControlingElement[] lPrinters = new GUIControlingElement[0];

            if (_exportImportMedia.AdvancesPaperBase != null && _exportImportMedia.AdvancesPaperBase.Count > 0)
            {
                lPrinters = new GUIControlingElement[_exportImportMedia.AdvancesPaperBase.Count];

                int lIndex = 0;
                foreach (KeyValuePair<Guid, CPTypes.Printer.IAdvancedPaper> kvp in _exportImportMedia.AdvancesPaperBase)
                {
                    GUIControlingElement lElement = new GUIControlingElement();
                    lElement.id = kvp.Key;
                    lPrinters[lIndex] = lElement;
                    lIndex++;
                }
            }

            // Same count-then-containment test as for sizes: two empty lists match, while an empty
            // import list against any existing printer is a mismatch.
            if (lExistingPrinters.GetLength(0) == lPrinters.GetLength(0))
            {
                foreach (GUIControlingElement lExistingPrinter in lExistingPrinters)
                {
                    bool lMatchIDFound = false;
                    foreach (GUIControlingElement lPrinter in lPrinters)
                    {
                        if (lPrinter.id == lExistingPrinter.id)
                        {
                            lMatchIDFound = true;
                            break;
                        }
                    }
                    if (!lMatchIDFound)
                    {
                        lPrintersMatch = false;
                        break;
                    }
                }
            }
            else
            {
                lPrintersMatch = false;
            }

            if (!lPrintersMatch)
            {
                _paperPropertiesCtrlImported.HighLightPrintersField(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        #endregion
    }
}
