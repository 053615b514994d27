/*
 * A user control compares calibration containers already present ("existing") with imported ones
 * in two side-by-side tables, and shows the selected container in a detail pane on the right. Init
 * must run first: it stores the controller and calls UpdateUI, which fills and sorts both lists,
 * binds them to the tables and wires the selection handlers. Rows whose container supports none of
 * the activated physical printer types are painted red. The imported table turns light yellow when
 * the two sets differ. When there is no existing set, its column is removed from the layout. A
 * toggle button collapses the detail pane, and F1 opens context help.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.ControlUtilties;

using ProductBoundaries = global::CPTools.ProductInfo.Boundaries; 
using ProductInfo = QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    [QUARORIOContextHelp("158")]
    public partial class QuarorioCalibrationSetImportViewCtrl : UserControl
    {
        /// <summary>
        /// Stays null until Init runs. The compatibility check used by both row-paint handlers
        /// dereferences it, so the tables must not paint rows before Init.
        /// </summary>
        private ICaliSetCtrlController _controller;
        /// <summary>
        /// Sorted before binding, so row N of the existing table maps to element N here. Both the
        /// paint and selection handlers rely on that mapping. Stays null unless the controller
        /// supplies an existing set.
        /// </summary>
        private List<CaliContainer> _currentCaliContainers;
        /// <summary>
        /// Starts empty rather than null, so VisualizeDifferences can compare counts even when the
        /// controller supplies no imported set. UpdateUI appends to it instead of replacing it.
        /// </summary>
        private List<CaliContainer> _currentImportedCaliContainers = new List<CaliContainer>();
        
        public QuarorioCalibrationSetImportViewCtrl()
        {
            InitializeComponent();

            // The designer colours are overwritten with the current product palette. The
            // outer-edge colour also goes to the split container's background, which shows between
            // its two white panels.
            _quarorioCustomTableExistingData.EdgeColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Outer_edge_color);
            _quarorioCustomTableImportedData.EdgeColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Outer_edge_color);
            _leftTabControl.BorderColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Outer_edge_color);
            _leftTabControl.HeaderColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Header__background_color);
            _leftTabControl.HeaderDisabledColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Page__Active_field_color);
            _rightTabControl.BorderColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Outer_edge_color);
            _rightTabControl.HeaderColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Header__background_color);
            _rightTabControl.HeaderDisabledColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Page__Active_field_color);
            splitContainer1.BackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductInfo.ProductColors.Outer_edge_color);

            _quarorioCustomTableExistingData.ColumnHeadersHeight = 24;
            _quarorioCustomTableImportedData.ColumnHeadersHeight = 24;

            // A new header cell carries no text, so the designer's header text is saved and
            // written back onto the replacement cell.
            string dataGridViewText = dataGridViewColumn1.HeaderText;
            dataGridViewColumn1.HeaderCell = new QUARORIO.GUITools.CustomGridView.CustomGridHeaderCell();
            dataGridViewColumn1.HeaderText = dataGridViewText;

            dataGridViewText = dataGridViewColumn2.HeaderText;
            dataGridViewColumn2.HeaderCell = new QUARORIO.GUITools.CustomGridView.CustomGridHeaderCell();
            dataGridViewColumn2.HeaderText = dataGridViewText;

            // AutoGenerateColumns is off, so each table shows only this one read-only column,
            // bound to the Name property.
            _quarorioCustomTableExistingData.Columns.Add(dataGridViewColumn1);
            _quarorioCustomTableImportedData.Columns.Add(dataGridViewColumn2);
            
            _quarorioCustomTableImportedData.RowPrePaint += _quarorioCustomTableImportedData_RowPrePaint;
            _quarorioCustomTableExistingData.RowPrePaint += _quarorioCustomTableExistingData_RowPrePaint;
        }

        /// <summary>
        /// Paints every cell of a row red (light salmon when selected) if its container is
        /// incompatible. Compatible rows keep their default style. The row index is used directly
        /// into _currentCaliContainers.
        /// </summary>
        void _quarorioCustomTableExistingData_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (!IsCalibrationCompatibleWithInstalledPrinters(_currentCaliContainers[e.RowIndex]))
            {
                foreach (DataGridViewCell dgvc in _quarorioCustomTableExistingData.Rows[e.RowIndex].Cells)
                {
                    dgvc.Style.BackColor = System.Drawing.Color.Red;
                    dgvc.Style.SelectionBackColor = System.Drawing.Color.LightSalmon;
                }
            }
        }

        /// <summary>
        /// Same colouring as the existing table, indexed into _currentImportedCaliContainers.
        /// </summary>
        private void _quarorioCustomTableImportedData_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (!IsCalibrationCompatibleWithInstalledPrinters(_currentImportedCaliContainers[e.RowIndex]))
            {
                foreach (DataGridViewCell dgvc in _quarorioCustomTableImportedData.Rows[e.RowIndex].Cells)
                {
                    dgvc.Style.BackColor = System.Drawing.Color.Red;
                    dgvc.Style.SelectionBackColor = System.Drawing.Color.LightSalmon;
                }
            }
        }
        
        /// <summary>
        /// Needed to set a reference to the controller class.
        /// </summary>
        /// <param name="controller"></param>
        public void Init(ICaliSetCtrlController controller)
        {
            // Assigned before anything else because UpdateUI, the detail pane setup and the row
            // painting all read it.
            _controller = controller;
            
            _calibrationSetFastAreaGeneral.Init(_controller.Pools);

            UpdateUI();
        }

        /// <summary>
        /// Checks if cali container is compatible with installed printers
        /// </summary>
        protected bool IsCalibrationCompatibleWithInstalledPrinters(CaliContainer cc)
        {
            // Example: activated IDs {A, B} and a container supporting {B, C} intersect in {B}, so
            // the container is compatible. A null or empty result makes every container
            // incompatible, so every row turns red.
            Guid[] allInstalledActivatedPrinters = _controller.Pools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.Physical);

            if (allInstalledActivatedPrinters == null || !allInstalledActivatedPrinters.Any())
            {
                return false;
            }

            return allInstalledActivatedPrinters.Intersect(cc.GetSupportedPrinterTypes()).Any();
        }

        /// <summary>
        /// The imported list is filled first and the existing list second. The difference check
        /// runs last because it needs both lists.
        /// </summary>
        private void UpdateUI()
        {
            // Unsubscribing before subscribing leaves each handler attached exactly once, even if
            // this method runs again.
            DisconnectEvents();
            
            ConnectToEvents();

            if (_controller.RelatedImportedCaliContainers != null)
            {
                foreach (CaliContainer cc in _controller.RelatedImportedCaliContainers.GetCaliContainers())
                {
                    _currentImportedCaliContainers.Add(cc);
                }

                // Sorting the copied list with the same comparer as the existing list keeps row
                // order equal to list order.
                _currentImportedCaliContainers.Sort(new CaliContainer.CompareNames());
                
                _quarorioCustomTableImportedData.DataSource = _currentImportedCaliContainers;
                _quarorioCustomTableImportedData.RefreshData();
                
                // Handlers are already connected here, so any selection change raised by SelectRow
                // updates the detail pane. An empty list clears the pane instead.
                if (_currentImportedCaliContainers.Count > 0)
                {
                    _quarorioCustomTableImportedData.SelectRow(0);
                }
                else
                {
                    _calibrationSetFastAreaGeneral.Clear();
                }
            }

            if (_controller.RelatedCaliContainers != null)
            {
                // This list is sorted in place and bound directly, without copying it.
                _currentCaliContainers = _controller.RelatedCaliContainers.GetCaliContainers();
                _currentCaliContainers.Sort(new CaliContainer.CompareNames());

                _quarorioCustomTableExistingData.DataSource = _currentCaliContainers;
                _quarorioCustomTableExistingData.RefreshData();

                if (_currentCaliContainers.Count > 0)
                {
                    _quarorioCustomTableExistingData.SelectRow(0);
                }
                else
                {
                    _calibrationSetFastAreaGeneral.Clear();
                }

                // Runs only when an existing set exists, because it dereferences
                // _currentCaliContainers.
                VisualizeDifferences();
            }
            else
            {
                // With no existing set, the existing-data label and table are taken out so the
                // imported side has the layout to itself.
                RemoveExistingDataControls();
            }
        }
        
        private void DisconnectEvents()
        {
            _quarorioCustomTableImportedData.SelectionChanged -= _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.SelectionChanged -= _quarorioCustomTableExistingData_SelectionChanged;
            _quarorioCustomTableImportedData.LostFocus -= _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.LostFocus -= _quarorioCustomTableExistingData_SelectionChanged;
            _quarorioCustomTableImportedData.GotFocus -= _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.GotFocus -= _quarorioCustomTableExistingData_SelectionChanged;
        }

        private void ConnectToEvents()
        {
            _quarorioCustomTableImportedData.SelectionChanged += _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.SelectionChanged += _quarorioCustomTableExistingData_SelectionChanged;
            _quarorioCustomTableImportedData.LostFocus += _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.LostFocus += _quarorioCustomTableExistingData_SelectionChanged;
            _quarorioCustomTableImportedData.GotFocus += _quarorioCustomTableImportedData_SelectionChanged;
            _quarorioCustomTableExistingData.GotFocus += _quarorioCustomTableExistingData_SelectionChanged;
        }

        private void RemoveExistingDataControls()
        {
            // Controls in column 0 are collected first and removed afterwards, so the Controls
            // collection is not changed while it is being enumerated.
            List<Control> removeControls = new List<Control>();

            foreach (Control control1 in _tableLayoutPanelMain.Controls)
            {
                // find existing data controls
                if (_tableLayoutPanelMain.GetColumn(control1) == 0)
                {
                    removeControls.Add(control1);
                }
            }

            foreach (Control existingDataControl in removeControls)
            {
                _tableLayoutPanelMain.Controls.Remove(existingDataControl);
            }

            // After the existing-data controls are gone, a column style is dropped, column-1
            // controls shift to column 0, and the column count drops to one.
            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);
            
            foreach (Control control2 in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control2) == 1)
                {
                    _tableLayoutPanelMain.SetColumn(control2, 0);
                }
            }

            _tableLayoutPanelMain.ColumnCount = 1;
        }

        /// <summary>
        /// Example: existing {X, Y} and imported {X, Y, Z} differ in count, which gives yellow.
        /// Existing {X, Y} and imported {X, Z} have equal counts, but Y is missing, which also
        /// gives yellow. Contains uses CaliContainer's equality. Nothing here resets the colour
        /// back.
        /// </summary>
        private void VisualizeDifferences()
        {
            if (_currentCaliContainers.Count != _currentImportedCaliContainers.Count ||
                 !_currentCaliContainers.All(caliContainer => _currentImportedCaliContainers.Contains(caliContainer)))
            {
               _quarorioCustomTableImportedData.BackgroundColor = System.Drawing.Color.LightYellow;
            }
        }

        /// <summary>
        /// Also wired to GotFocus and LostFocus, so the shared detail pane shows the selection of
        /// whichever table last changed selection or focus. A negative value from GetRow means no
        /// selection, which clears the pane.
        /// </summary>
        private void _quarorioCustomTableImportedData_SelectionChanged(object sender, EventArgs e)
        {
            int rowCount = _quarorioCustomTableImportedData.GetRow();

            if (rowCount > -1)
            {
                _calibrationSetFastAreaGeneral.SetCaliContainer(_currentImportedCaliContainers[rowCount]);
            }
            else
            {
                _calibrationSetFastAreaGeneral.Clear();
            }
        }

        /// <summary>
        /// Mirrors the imported handler, indexing into _currentCaliContainers.
        /// </summary>
        private void _quarorioCustomTableExistingData_SelectionChanged(object sender, EventArgs e)
        {
            int rowCount = _quarorioCustomTableExistingData.GetRow();

            if (rowCount > -1)
            {
                _calibrationSetFastAreaGeneral.SetCaliContainer(_currentCaliContainers[rowCount]);
            }
            else
            {
                _calibrationSetFastAreaGeneral.Clear();
            }
        }

        /// <summary>
        /// An inactive button collapses the detail panel and narrows the left tab control by 20. An
        /// active button shows the panel and widens it by 20. The width change follows the
        /// resulting collapsed state, not whether the state actually changed.
        /// </summary>
        private void quarorioToggleImageBtn1_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = !quarorioToggleImageBtn1.Active;

            if(splitContainer1.Panel2Collapsed)
            {
                _leftTabControl.Width -= 20;
            }
            else
            {
                _leftTabControl.Width += 20;
            }
        }

        /// <summary>
        /// Repeats the single-click steps, so a double click also collapses or expands the panel by
        /// the button's Active state.
        /// </summary>
        private void quarorioToggleImageBtn1_DoubleClick(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = !quarorioToggleImageBtn1.Active;

            if (splitContainer1.Panel2Collapsed)
            {
                _leftTabControl.Width -= 20;
            }
            else
            {
                _leftTabControl.Width += 20;
            }
        }
        
        /// <summary>
        /// F1 opens context help for this control. Returning true marks the key as handled, and
        /// every other key goes to the base processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
