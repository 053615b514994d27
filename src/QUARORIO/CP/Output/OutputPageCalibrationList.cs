/*
 * A WinForms control that lists a printer's calibrations in a four-column grid: one row per
 * activated calibration container with a binding that supports the printer, then one row per
 * custom calibration that has no container. Init must run first, since it stores the system object
 * that row creation and loading read, adds the columns and hooks the grid events.
 * SetCalibrationListForPrinter then rebuilds the rows each time it is called. Button presses in a
 * row's button cell come back through ButtonsValue_CalibrationAction, which re-raises them as one
 * of five public events with the row's bound item as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Printer;
using QUARORIO.GUITools.CustomGridView;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.Controls;

namespace QUARORIO.CP.Output
{
    [Log("Printer")]
    public partial class OutputPageCalibrationList : UserControl
    {
        private ProfileCOMInfo _profileInfo;

        /// <summary>
        /// Assigned only in Init; every loading and row-building path dereferences it, so those
        /// calls need Init to have run.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Changed only by a non-empty grid selection or by SetSelectedItem; Clear and reloading
        /// leave it as it was.
        /// </summary>
        private CalibrationItemRow _selectedItem;
        /// <summary>
        /// Captured right after InitializeComponent, so it holds whatever font the designer
        /// resources applied; ShouldSerializeFont and ResetFont compare against and restore it.
        /// </summary>
        private readonly Font _defaultFont;

        #region Events

        /// <summary>
        /// The five calibration events below pass the clicked row's CalibrationItemRow as sender
        /// and empty EventArgs.
        /// </summary>
        public event EventHandler AutoCalibrationWizardEvent;
        public event EventHandler CalibrationEvent;
        public event EventHandler WhiteLinearizationEvent;
        public event EventHandler CalibrationImportEvent;
        public event EventHandler CheckCalibrationEvent;
        public event EventHandler ItemSelected;
        /// <summary>
        /// Declared here, it hides the inherited Control.MouseClick; clicks on the grid are
        /// re-raised through it with this control as sender, but the coordinates in the args stay
        /// relative to the grid.
        /// </summary>
        public event MouseEventHandler MouseClick;
        private IContainer components;

        #endregion Events
        #region Public Properties

        public CalibrationItemRow SelectedItem
        {
            get
            {
                return _selectedItem;
            }
        }

        #endregion Public Properties

        #region Constructor

        public OutputPageCalibrationList()
        {
            InitializeComponent();
            // Taken after InitializeComponent so resource-applied font settings count as the
            // default.
            _defaultFont = Font;
        }

        /// <summary>
        /// Overridden only so the ShouldSerializeFont/ResetFont pair below applies to this
        /// property.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        private bool ShouldSerializeFont()
        {
            // The font is written out only when it differs from the one captured in the
            // constructor.
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Each call adds four more columns and another pair of grid handlers, so it is meant to
        /// run once per control.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            // Double buffering keeps the custom-painted cells from flickering while the grid
            // redraws.
            DoubleBuffered = true;

            // Fixed 50-pixel status column; StatusCell draws the row's StatusImage property.
            var statusColoumn = new DataGridViewColumn();
            statusColoumn.MinimumWidth = 50;
            statusColoumn.Width = 50;
            statusColoumn.Name = "statusColumn";
            statusColoumn.CellTemplate = new StatusCell();
            statusColoumn.ReadOnly = true;
            statusColoumn.DataPropertyName = "StatusImage";
            statusColoumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            statusColoumn.Resizable = DataGridViewTriState.False;
            // The default header cell is disposed before the custom one replaces it; the same is
            // done for each column.
            if (statusColoumn.HeaderCell != null) statusColoumn.HeaderCell.Dispose();
            statusColoumn.HeaderCell = new CustomGridHeaderCell();
            statusColoumn.HeaderText = Resources.GUIElements_OutputDetailsGeneral_Status;

            quarorioCustomTable1.Columns.Add(statusColoumn);

            // Fill mode gives this column whatever width the three fixed columns (50 + 160 + 119
            // pixels) leave, never less than 250.
            var calibrationColoumn = new DataGridViewColumn();
            calibrationColoumn.Width = 5;
            calibrationColoumn.MinimumWidth = 250;
            calibrationColoumn.Name = "calibrationColumn";
            calibrationColoumn.CellTemplate = new CalibrationNameCell();
            calibrationColoumn.ReadOnly = true;
            calibrationColoumn.DataPropertyName = "CalibrationName";
            calibrationColoumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            calibrationColoumn.Resizable = DataGridViewTriState.True;
            
            if (calibrationColoumn.HeaderCell != null) calibrationColoumn.HeaderCell.Dispose();
            calibrationColoumn.HeaderCell = new CustomGridHeaderCell();
            calibrationColoumn.HeaderText = Resources.GUIElements_OutputPrinter_CaliListView_ColumnHeader_AvailableCalibrations;
            
            quarorioCustomTable1.Columns.Add(calibrationColoumn);

            // Fixed 160-pixel column; DateTimeCell shows the LastCalibrationDate string.
            var lastCalibrationColumn = new DataGridViewColumn();
            lastCalibrationColumn.MinimumWidth = 160;
            lastCalibrationColumn.Width = 160;
            lastCalibrationColumn.Name = "lastCalibrationColumn";
            lastCalibrationColumn.CellTemplate = new DateTimeCell();
            lastCalibrationColumn.ReadOnly = true;
            lastCalibrationColumn.DataPropertyName = "LastCalibrationDate";
            lastCalibrationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            lastCalibrationColumn.Resizable = DataGridViewTriState.False;
            if (lastCalibrationColumn.HeaderCell != null) lastCalibrationColumn.HeaderCell.Dispose();
            lastCalibrationColumn.HeaderCell = new CustomGridHeaderCell();
            lastCalibrationColumn.HeaderText = Resources.GUIElements_OutputPrinter_CaliListView_ColumnHeader_LastCalibrated;

            quarorioCustomTable1.Columns.Add(lastCalibrationColumn);

            // Button column with no header text; CaliButtonsCell draws the row's ButtonsValue.
            var generalColoumn = new DataGridViewColumn();
            generalColoumn.MinimumWidth = 119;
            generalColoumn.Width = 119;
            generalColoumn.HeaderText = string.Empty;
            generalColoumn.Name = "caliButtonsColumn";
            generalColoumn.CellTemplate = new CaliButtonsCell();
            generalColoumn.ReadOnly = true;
            generalColoumn.DataPropertyName = "ButtonsValue";
            generalColoumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            generalColoumn.Resizable = DataGridViewTriState.False;
            if (generalColoumn.HeaderCell != null) generalColoumn.HeaderCell.Dispose();
            generalColoumn.HeaderCell = new CustomGridHeaderCell(false);
            generalColoumn.HeaderText = string.Empty;

            quarorioCustomTable1.Columns.Add(generalColoumn);

            quarorioCustomTable1.SelectionChanged += quarorioCustomTable1_SelectionChanged;
            quarorioCustomTable1.MouseClick += quarorioCustomTable1_MouseClick;
        }

        /// <summary>
        /// Row of a calibration container bound to the printer. cali is the printer's calibration
        /// of that container, or null when the container was never calibrated on it. The check
        /// button needs a calibration to check.
        /// </summary>
        private CalibrationItemRow CreateCaliRow(PrinterBase printer, bool whiteSupported, PrinterCali cali, CaliContainer.Binding binding)
        {
            bool isEnabledCalibrationRestore = _cpSystem.DefaultViewSettings.EnableCalibrationRestore;
            CaliContainer caliContainer = binding.ParentCaliContainer;
            // A calibration counts only if the printer has been calibrated at least once with it;
            // a null cali makes the date empty and CaliFileId Guid.Empty.
            bool hasCalibration = cali != null && cali.HasCalibratedOnce;
            // Calibrated needs a calibration that is not outdated. Of the button flags, the third
            // and eighth follow hasCalibration (the eighth also needs CaliCheckEnabled), the
            // fourth and ninth follow white support and the fifth follows the restore setting.
            var row = new CalibrationItemRow
            {
                PrinterID = printer.PrinterID,
                CalibrationName = caliContainer.Name,
                LastCalibrationDate = cali != null ? cali.LastCalibrationDateString : string.Empty,
                CaliId = caliContainer.ID,
                CaliFileId = cali != null ? cali.ID : Guid.Empty,
                IsCustomCali = false,
                Calibrated = hasCalibration && !cali.CalibrationOutdated,
                ButtonsValue = new CaliButtonCellValueType(true, true, hasCalibration, whiteSupported, isEnabledCalibrationRestore, true, true, hasCalibration && cali.CaliCheckEnabled, whiteSupported, true)
            };

            // The row's button value raises CalibrationAction with the row index, which the
            // handler turns into one of the public events.
            row.ButtonsValue.CalibrationAction += ButtonsValue_CalibrationAction;

            return row;
        }

        /// <summary>
        /// cali must not be null. The shown name is the file-name part of cali.Calibration, so
        /// "dir/name.ext" becomes "name.ext". CaliId stays Guid.Empty because there is no
        /// container, Calibrated keeps its default, and fewer button flags are set than for
        /// container rows.
        /// </summary>
        private CalibrationItemRow CreateCustomCaliRow(Guid printerID, bool whiteSupported, PrinterCali cali)
        {
            bool isEnabledCalibrationRestore = _cpSystem.DefaultViewSettings.EnableCalibrationRestore;
            var row = new CalibrationItemRow
            {
                PrinterID = printerID,
                CalibrationName = System.IO.Path.GetFileName(cali.Calibration),
                LastCalibrationDate = cali.LastCalibrationDateString,
                CaliId = Guid.Empty,
                CaliFileId = cali.ID,
                IsCustomCali = cali.IsCustom,
                ButtonsValue = new CaliButtonCellValueType(true, false, false, whiteSupported, isEnabledCalibrationRestore, true, false, false, whiteSupported, true)
            };

            row.ButtonsValue.CalibrationAction += ButtonsValue_CalibrationAction;

            return row;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// e.RowIndex is used to look up the row in the grid's current rows, so it must fall inside
        /// them. Event types other than these five are ignored.
        /// </summary>
        void ButtonsValue_CalibrationAction(object sender, CalibrationEventArgs e)
        {
            switch (e.CaliEventType)
            {
                case CalibrationEventType.Calibrate:
                    if (CalibrationEvent != null)
                    {
                        CalibrationEvent.Invoke(quarorioCustomTable1.Rows[e.RowIndex].DataBoundItem, new EventArgs());
                    }
                    break;
                case CalibrationEventType.AutoCaliWizard:
                    if (AutoCalibrationWizardEvent != null)
                    {
                        AutoCalibrationWizardEvent.Invoke(quarorioCustomTable1.Rows[e.RowIndex].DataBoundItem, new EventArgs());
                    }
                    break;
                case CalibrationEventType.CheckCali:
                    if (CheckCalibrationEvent != null)
                    {
                        CheckCalibrationEvent.Invoke(quarorioCustomTable1.Rows[e.RowIndex].DataBoundItem, new EventArgs());
                    }
                    break;
                case CalibrationEventType.WhiteLin:
                    if (WhiteLinearizationEvent != null)
                    {
                        WhiteLinearizationEvent.Invoke(quarorioCustomTable1.Rows[e.RowIndex].DataBoundItem, new EventArgs());
                    }
                    break;
                case CalibrationEventType.CaliImport:
                    if (CalibrationImportEvent != null)
                    {
                        CalibrationImportEvent.Invoke(quarorioCustomTable1.Rows[e.RowIndex].DataBoundItem, new EventArgs());
                    }
                    break;
            }

        }

        /// <summary>
        /// With no row selected, _selectedItem keeps its previous value, so ItemSelected still
        /// fires and gets the last selected row, or null if none was ever selected.
        /// </summary>
        void quarorioCustomTable1_SelectionChanged(object sender, EventArgs e)
        {
            var dgv = sender as DataGridView;

            if (dgv != null && dgv.SelectedRows.Count > 0)
            {
                var row = dgv.SelectedRows[0].DataBoundItem as CalibrationItemRow;
                if (row != null)
                    _selectedItem = row;
            }

            if (ItemSelected != null)
                ItemSelected(_selectedItem, e);
        }

        /// <summary>
        /// Forwarded only when someone subscribed to the hiding MouseClick event.
        /// </summary>
        void quarorioCustomTable1_MouseClick(object sender, MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                MouseClick(this, e);
            }
        }

        /// <summary>
        /// Returns without touching the grid when the printer is null, when it has no container
        /// list, or when the printer calibration lookup fails.
        /// </summary>
        public void SetCalibrationListForPrinter(PrinterBase printer)
        {
            if (printer == null)
                return;

            var caliContainers = _cpSystem.SystemPools.CaliContainers.Get(printer);
            if (caliContainers == null)
                return;

            PrinterCaliColection printerCalis = new PrinterCaliColection();
            // && binds tighter than ||: the method returns when the lookup fails, or when it
            // yields null for a printer that is not an imposition proofer. An imposition proofer
            // with a null result goes on with an empty map, so all of its container rows come out
            // uncalibrated.
            if (!_cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(printer.PrinterID, out printerCalis).Succeeded ||
                printerCalis == null && printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId)
            {
                GenericTrace.StaticLog(this, TraceLevels.Verbose, "[RefreshCalibrationList] Printer without calibration set in DB.");
                return;
            }

            // Sorting by name first fixes the row order, and the later FindAll keeps that order.
            CaliContainer.CompareNames comparer = new CaliContainer.CompareNames();
            caliContainers.Sort(comparer);

            // The wait cursor set here is put back at the end of the method.
            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            // Despite its name, the map is keyed by container ID and holds that container's
            // PrinterCali for this printer.
            var caliFileIdToCaliContainer = new Dictionary<Guid, PrinterCali>();
            if (printerCalis != null)
            {
                foreach (PrinterCali printerCali in printerCalis)
                {
                    CaliContainer containerDetail = null;
                    // Calibrations with no container detail, or whose detail cannot be resolved,
                    // do not go into the map; they are handled in the custom pass below.
                    if (printerCali.CaliContainerDetail != Guid.Empty)
                    {
                        containerDetail = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(printerCali.CaliContainerDetail);
                    }

                    // If two calibrations point at the same container, the first one found wins.
                    if (containerDetail != null && !caliFileIdToCaliContainer.ContainsKey(containerDetail.ID))
                    {
                        caliFileIdToCaliContainer.Add(containerDetail.ID, printerCali);
                    }
                }
            }

            // Looked up once per printer type and used for every row.
            bool whiteSupported = _cpSystem.SystemPools.PrinterTypePool.IsWhiteProductPartSupportedForPrinterType(printer.PrinterTypeID);
            caliContainers = caliContainers.FindAll(c => c.ActivationStatus == ActivationStatus.Activated);
            var items = new List<CalibrationItemRow>();
            foreach (var caliContainer in caliContainers)
            {
                // A master binding that supports the printer comes first; otherwise any supporting
                // binding is used, and a container with neither gets no row.
                var binding = caliContainer.GetMasterBindings().Find(b => b.IsMaster && b.IsPrinterSupported(printer));
                if (binding == null)
                {
                    binding = Array.Find(caliContainer.Bindings, b => b.IsPrinterSupported(printer));
                    if (binding == null) continue;
                }
                PrinterCali printerCali = null;
                // A container with no entry leaves printerCali null, which produces an
                // uncalibrated row.
                caliFileIdToCaliContainer.TryGetValue(caliContainer.ID, out printerCali);

                CalibrationItemRow row = CreateCaliRow(printer, whiteSupported, printerCali, binding);
                items.Add(row);

            }
            var customCalis = new PrinterCaliColection();

            // A failed or null custom lookup is only logged; the container rows are still shown.
            if (!_cpSystem.SystemPools.PrinterCalibrationPool.GetCustomPrinterCalisForPrinter(printer.PrinterID, out customCalis).Succeeded || customCalis == null)
            {
                GenericTrace.StaticLog(this, TraceLevels.Verbose, "[RefreshCalibrationList] Unable to get custom calibration");
            }
            else
            {
                // Only custom calibrations without a container detail become rows, added after all
                // container rows.
                customCalis
                    .FindAll(c => c.CaliContainerDetail == Guid.Empty)
                    .ConvertAll(c => CreateCustomCaliRow(printer.PrinterID, whiteSupported, c))
                    .ForEach(r => items.Add(r));
            }

            quarorioCustomTable1.DataSource = items;
            // Mono maps the columns to the rows' properties only when the grid itself is bound
            DataGridView grid = quarorioCustomTable1.Columns[0].DataGridView;
            // The grid reached through the first column is the one the columns were added to;
            // clearing and reassigning the same list forces the rebind.
            object source = grid.DataSource;
            grid.DataSource = null;
            grid.DataSource = source;

            // Clearing leaves no row highlighted after a reload, while _selectedItem still holds
            // its previous value.
            quarorioCustomTable1.ClearSelection();

            Cursor = oldCursor;
        }

        /// <summary>
        /// Only unbinds the rows; the columns, handlers and _selectedItem stay.
        /// </summary>
        public void Clear()
        {
            quarorioCustomTable1.DataSource = null;
        }

        /// <summary>
        /// Rows are matched with ==; if none match nothing changes, and if several match each is
        /// selected in turn and the last one is stored.
        /// </summary>
        public void SetSelectedItem(CalibrationItemRow item)
        {
            foreach (DataGridViewRow row in quarorioCustomTable1.Rows)
            {
                if (row.DataBoundItem is CalibrationItemRow && (CalibrationItemRow)row.DataBoundItem == item)
                {
                    this.quarorioCustomTable1.SelectRow(row.Index);
                    _selectedItem = item;
                }
            }
        }
        /// <summary>
        /// Disposes the designer container's components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputPageCalibrationList));
            this.wrapperPanel = new System.Windows.Forms.Panel();
            this.quarorioCustomTable1 = new QUARORIOCustomTable();
            this.wrapperPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // wrapperPanel
            // 
            this.wrapperPanel.Controls.Add(this.quarorioCustomTable1);
            resources.ApplyResources(this.wrapperPanel, "wrapperPanel");
            this.wrapperPanel.Name = "wrapperPanel";
            // 
            // quarorioCustomTable1
            // 
            resources.ApplyResources(this.quarorioCustomTable1, "quarorioCustomTable1");
            this.quarorioCustomTable1.AutoGenerateColumns = false;
            this.quarorioCustomTable1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.quarorioCustomTable1.BackColor = System.Drawing.Color.FromArgb(175, 199, 222);
            this.quarorioCustomTable1.BackgroundColor = System.Drawing.Color.White;
            this.quarorioCustomTable1.ColumnHeadersHeight = 25;
            this.quarorioCustomTable1.EdgeColor = System.Drawing.Color.FromArgb(175, 199, 222);
            this.quarorioCustomTable1.ForeColor = System.Drawing.Color.Black;
            this.quarorioCustomTable1.Name = "quarorioCustomTable1";
            this.quarorioCustomTable1.OwnerSortable = false;
            this.quarorioCustomTable1.ResizeLastColumnBeyondRightEdge = false;
            this.quarorioCustomTable1.ShowCellToolTips = true;
            this.quarorioCustomTable1.ShowSortBar = false;
            // 
            // OutputPageCalibrationList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wrapperPanel);
            this.Name = "OutputPageCalibrationList";
            this.wrapperPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created and configured in InitializeComponent, then given its columns by Init.
        /// </summary>
        private QUARORIOCustomTable quarorioCustomTable1;
        private System.Windows.Forms.Panel wrapperPanel;

        #endregion
    }
}
