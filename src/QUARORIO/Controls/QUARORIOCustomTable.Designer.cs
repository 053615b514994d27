using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Channels.View;
using QUARORIO.CP.Channels.Model;

using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Controls
{
    public partial class QUARORIOCustomTable : UserControl
    {
        #region SortPossibilities enum 

        public enum SortPossibilities
        {
            Up,
            Down,
            All,
            None
        }
        #endregion

        #region Events

        public event EventHandler<QUARORIOCustomTablePosButtonEventArgs> OrderPositionButtonPressedEvent;
        public event EventHandler<QUARORIOCustomTablePosButtonEventArgs> OrderPositionChangedEvent;
        public event EventHandler<EventArgs> DeleteCmdKey;
        public event EventHandler<KeyPressEventArgs> CellEdited;

        #region Forward Events

        public event DataGridViewRowStateChangedEventHandler RowStateChangedEvent
        {
            add
            {
                this._dataGridChannelList.RowStateChanged += value;
            }
            remove
            {
                this._dataGridChannelList.RowStateChanged -= value;
            }
        }

        public event EventHandler SelectionChanged
        {
            add
            {
                this._dataGridChannelList.SelectionChanged += value;
            }
            remove
            {
                this._dataGridChannelList.SelectionChanged -= value;
            }
        }

        public event DataGridViewCellEventHandler CellContentClick
        {
            add
            {
                this._dataGridChannelList.CellContentClick += value;
            }
            remove
            {
                this._dataGridChannelList.CellContentClick -= value;
            }
        }

        public event MouseEventHandler MouseClick
        {
            add
            {
                this._dataGridChannelList.MouseClick += value;
            }
            remove
            {
                this._dataGridChannelList.MouseClick -= value;
            }
        }

        public event EventHandler Sorted
        {
            add
            {
                this._dataGridChannelList.Sorted += value;
            }
            remove
            {
                this._dataGridChannelList.Sorted -= value;
            }
        }

        #endregion

        #endregion

        public QUARORIOCustomTable()
        {
            this.InitializeComponent();

            this._defaultFont = this.Font;
            _dataGridChannelList.BackgroundColor =
                ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundAlternate);
            _dataGridChannelList.GridColor = 
                ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DataGridCellsLine);
            _dataGridChannelList.EdgeColor = 
                ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DataGridEdge);

            this._dataGridChannelList.AutoGenerateColumns = false;
            this._dataGridChannelList.ColumnRemoved += new DataGridViewColumnEventHandler(_dataGridChannelList_ColumnRemoved);
            this._dataGridChannelList.DataSource = this._bindingSource;

            this._dataGridChannelList.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridChannelList_EditingControlShowing);
            this._dataGridChannelList.RowPrePaint += new DataGridViewRowPrePaintEventHandler(dataGridChannelList_RowPrePaint);
            this._dataGridChannelList.LostFocus += new EventHandler(dataGridChannelList_LostFocus);
            this._dataGridChannelList.GotFocus += new EventHandler(dataGridChannelList_GotFocus);
        }

        private void _dataGridChannelList_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.Dispose();
        }

        //used for preventing key press key events (checkbox checkedchanged with space key)
        private void dataGridChannelList_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(Control_KeyPress);
            e.Control.KeyPress += new KeyPressEventHandler(Control_KeyPress);

            // A combo box filled from its column's data source starts on the cell's own value;
            // Mono leaves it on the first item, which ending the edit then stores.
            ComboBox comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                comboBox.SelectedItem = this._dataGridChannelList.CurrentCell.Value;
            }
        }

        private void Control_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (CellEdited != null)
            {
                CellEdited(this, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposingManagedObjects)
        {
            if (disposingManagedObjects)
            {
                this.CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposingManagedObjects);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete &&
                this.DeleteCmdKey != null)
            {
                this.DeleteCmdKey(this, new EventArgs());
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool Enabled
        {
            set
            {
                this._dataGridChannelList.ReadOnly = !value;
                this.orderPositionBar_ver1.Enabled = value;
            }
        }

        public void InvalidateTable()
        {
            this._dataGridChannelList.BackgroundColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundAlternate);
            this._dataGridChannelList.Invalidate();
        }

        public DataGridViewSelectedRowCollection SelectedRows
        {
            get
            {
                return this._dataGridChannelList.SelectedRows;
            }
        }

        public Color EdgeColor
        {
            get
            {
                return this._dataGridChannelList.EdgeColor;
            }
            set
            {
                this._dataGridChannelList.EdgeColor = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this._dataGridChannelList.BackgroundColor;
            }
            set
            {
                this._dataGridChannelList.BackgroundColor = value;
                this._dataGridChannelList.RowTemplate.DefaultCellStyle.BackColor = value;
                this._dataGridChannelList.DefaultCellStyle.BackColor = value;
            }
        }

        public bool AutoGenerateColumns
        {
            get
            {
                return this._dataGridChannelList.AutoGenerateColumns;
            }
            set
            {
                this._dataGridChannelList.AutoGenerateColumns = value;
            }
        }

        public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get
            {
                return this._dataGridChannelList.AutoSizeColumnsMode;
            }
            set
            {
                this._dataGridChannelList.AutoSizeColumnsMode = value;
            }
        }

        public object DataSource
        {
            set
            {
                if (value != this._bindingSource.DataSource)
                {
                    Int32 oldIndex = this._dataGridChannelList.FirstDisplayedScrollingRowIndex;

                    this._bindingSource.DataSource = value;
                    // The grid maps its columns to the new source's properties only when its own
                    // data source is set again.
                    this._dataGridChannelList.DataSource = null;
                    this._dataGridChannelList.DataSource = this._bindingSource;

                    if (!this._inRefresh)
                    {
                        this._inRefresh = true;
                        this.dataGridChannelList_RowStateChanged(
                            this._dataGridChannelList,
                            new DataGridViewRowStateChangedEventArgs(this._dataGridChannelList.CurrentRow, DataGridViewElementStates.Selected));

                        // this is required so when you select custom settought the product type window,
                        // you won't be taken to the top of the grid    
                        if (oldIndex > -1 && this._dataGridChannelList.Rows.Count > oldIndex)
                        {
                            this._dataGridChannelList.FirstDisplayedScrollingRowIndex = oldIndex;
                        }
                        this._inRefresh = false;
                    }

                    if (this._bindingSource.IsBindingSuspended)
                    {
                        this._bindingSource.ResumeBinding();
                    }

                    this.InitDataSource();
                }
            }
        }

        private void InitDataSource()
        {
            foreach (DataGridViewRow row in this._dataGridChannelList.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.OwningColumn.CellTemplate.GetType() == typeof(DataGridViewTextBoxCell))
                    {
                        if (cell.Value != null)
                        {
                            cell.ToolTipText = cell.Value.ToString();
                        }
                    }
                }
            } 
        }

        public DataGridViewColumnCollection Columns
        {
            get
            {
                return this._dataGridChannelList.Columns;
            }
        }

        public DataGridViewRowCollection Rows
        {
            get
            {
                return this._dataGridChannelList.Rows;
            }
        }

        public DataGridViewColumn SortedColumn
        {
            get
            {
                return this._dataGridChannelList.SortedColumn;
            }
        }

        public Int32 ColumnHeadersHeight
        {
            get
            {
                return this._dataGridChannelList.ColumnHeadersHeight;
            }
            set
            {
                this._dataGridChannelList.ColumnHeadersHeight = value;
                if (this.orderPositionBar_ver1.Visible)
                {
                    this.label1.Height = this._dataGridChannelList.ColumnHeadersHeight;
                }
            }
        }

        public Boolean ShowSortBar
        {
            get
            {
                return this._showSortBar;
            }
            set
            {
                this._showSortBar = value;

                if (this._showSortBar)
                {
                    this._leftPanel.Width = this.orderPositionBar_ver1.Width;
                    this.orderPositionBar_ver1.Visible = true;
                    this.label1.Height = this._dataGridChannelList.ColumnHeadersHeight;

                    Point dataGridLocation = new Point(this.orderPositionBar_ver1.Width,
                                                this._dataGridChannelList.Top);
                    this._dataGridChannelList.Location = dataGridLocation;

                    this._dataGridChannelList.Width = this.Width - this.orderPositionBar_ver1.Width - 4; ;
                }
                else
                {
                    this._leftPanel.Width = 0;
                    this.orderPositionBar_ver1.Visible = false;

                    Point dataGridLocation = new Point(this._dataGridChannelList.Top, this._dataGridChannelList.Top);
                    this._dataGridChannelList.Location = dataGridLocation;

                    this._dataGridChannelList.Width = this.Width - 2 * this._dataGridChannelList.Left - 1;
                }
            }
        }

        public Boolean OwnerSortable
        {
            get
            {
                return this._ownerSortable;
            }
            set
            {
                this._ownerSortable = value;
            }
        }

        public SortOrder SortOrder
        {
            get
            {
                return this._dataGridChannelList.SortOrder;
            }
        }

        public Boolean ShowCellToolTips
        {
            get
            {
                return this._dataGridChannelList.ShowCellToolTips;
            }
            set
            {
                this._dataGridChannelList.ShowCellToolTips = value;
            }
        }

        public Boolean ResizeLastColumnBeyondRightEdge
        {
            get
            {
                return this._dataGridChannelList.ResizeLastColumnBeyondRightEdge;
            }
            set
            {
                this._dataGridChannelList.ResizeLastColumnBeyondRightEdge = value;
            }
        }

        /// <summary> 
        /// Gets or sets the value that indicates whether trimming is applied to existing and newly edited data. 
        /// This implies text displayed in the cell before editing and text which is provided by the editing control. <br></br>
        /// The default is false which implies No/Off <br></br>
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Enable or disable automatic trimming of data entered into DataGridViewTextBoxColumn. Default false.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool TrimTextBoxCellText
        {
            get { return this._dataGridChannelList.TrimTextBoxCellText; }
            set { this._dataGridChannelList.TrimTextBoxCellText = value; }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        private bool ShouldSerializeFont()
        {
            return !this.Font.Equals(this._defaultFont);
        }

        public override void ResetFont()
        {
            this.Font = this._defaultFont;
        }

        public void RefreshData()
        {
            if (!this._inRefresh)
            {
                this._inRefresh = true;
                Int32 oldIndex = this._dataGridChannelList.FirstDisplayedScrollingRowIndex;

                this._bindingSource.ResetBindings(true);
                this.dataGridChannelList_RowStateChanged(
                   this._dataGridChannelList,
                   new DataGridViewRowStateChangedEventArgs(this._dataGridChannelList.CurrentRow, DataGridViewElementStates.Selected));

                // this is required so when you select custom settought the product type window,
                // you won't be taken to the top of the grid
                if (oldIndex > -1 && this._dataGridChannelList.Rows.Count > oldIndex)
                {
                    this._dataGridChannelList.FirstDisplayedScrollingRowIndex = oldIndex;
                }
                this._inRefresh = false;
            }
        }

        public void RefreshButtonsState()
        {
            if (this._dataGridChannelList.SelectedRows.Count == 0)
            {
                return;
            }
            this.dataGridChannelList_RowStateChanged(
                   this._dataGridChannelList,
                   new DataGridViewRowStateChangedEventArgs(this._dataGridChannelList.SelectedRows[0], DataGridViewElementStates.Selected));
        }
        public void EnableOrderPositionButtons(Boolean sortable)
        {
            this._sortEnabled = sortable;
            this.EnableOrderPositionButtons();
        }

        private void EnableOrderPositionButtons()
        {
            if (this._dataGridChannelList.Rows.Count > 1 && this._dataGridChannelList.SelectedRows.Count >= 1)
            {
                if (this._dataGridChannelList.SelectedRows[0].Index == 0)
                {
                    this.EnableOrderPositionButtons(SortPossibilities.Down);
                }
                else if (this._dataGridChannelList.SelectedRows[0].Index == this._dataGridChannelList.Rows.Count - 1)
                {
                    this.EnableOrderPositionButtons(SortPossibilities.Up);
                }
                else
                {
                    this.EnableOrderPositionButtons(SortPossibilities.All);
                }
            }
            else
            {
                this.EnableOrderPositionButtons(SortPossibilities.None);
            }
            
        }


        public void EnableOrderPositionButtons(SortPossibilities possibilities)
        {
            if (this._sortEnabled)
            {
                switch (possibilities)
                {
                    case SortPossibilities.All:
                        this.orderPositionBar_ver1.ButtonEnabled = true;
                        break;
                    case SortPossibilities.None:
                        this.orderPositionBar_ver1.ButtonEnabled = false;
                        break;               
                    case SortPossibilities.Up:
                        this.orderPositionBar_ver1.ButtonUpEnabled = true;
                        this.orderPositionBar_ver1.ButtonUpEndEnabled = true;
                        this.orderPositionBar_ver1.ButtonDownEnabled = false;
                        this.orderPositionBar_ver1.ButtonDownEndEnabled = false;
                        break;
                    case SortPossibilities.Down:
                        this.orderPositionBar_ver1.ButtonUpEnabled = false;
                        this.orderPositionBar_ver1.ButtonUpEndEnabled = false;
                        this.orderPositionBar_ver1.ButtonDownEnabled = true;
                        this.orderPositionBar_ver1.ButtonDownEndEnabled = true;
                        break;
                    default:
                        break;

                }
            }
            else
            {
                this.orderPositionBar_ver1.ButtonEnabled = false;
            }
        }


        public void DisableOrderPositionButtons(SortPossibilities possibilities)
        {
            switch (possibilities)
            {
                case SortPossibilities.All:
                    this.orderPositionBar_ver1.ButtonUpEnabled = false;
                    this.orderPositionBar_ver1.ButtonDownEnabled = false;
                    break;
                case SortPossibilities.Up:
                    this.orderPositionBar_ver1.ButtonUpEnabled = false;
                    break;
                case SortPossibilities.Down:
                    this.orderPositionBar_ver1.ButtonDownEnabled = false;
                    break;
                default:
                    break;
            }
        }

        public void DisableEndOrderPositionButtons(SortPossibilities possibilities)
        {
            switch (possibilities)
            {
                case SortPossibilities.All:
                    this.orderPositionBar_ver1.ButtonUpEndEnabled = false;
                    this.orderPositionBar_ver1.ButtonDownEndEnabled = false;
                    break;
                case SortPossibilities.Up:
                    this.orderPositionBar_ver1.ButtonUpEndEnabled = false;
                    break;
                case SortPossibilities.Down:
                    this.orderPositionBar_ver1.ButtonDownEndEnabled = false;
                    break;
                default:
                    break;
            }
        }

        public void Sort(DataGridViewColumn column, System.ComponentModel.ListSortDirection direction)
        {
            this._dataGridChannelList.Sort(column, direction);
        }

        #region Private Events

        public event DataGridViewCellEventHandler CellValueChanged;
        public event System.EventHandler textBoxValueChanged;

        public event DataGridViewRowPrePaintEventHandler RowPrePaint; //Added for Disabled/Hidden states
        public event System.EventHandler LostFocus; //Added for Disabled/Hidden states
        public event System.EventHandler GotFocus; //Added for Disabled/Hidden states

        private void ChannelTable_Resize( object sender, EventArgs e )
        {
            this._dataGridChannelList.Refresh();
        }

        private void buttonTop_Click(object sender, System.EventArgs e)
        {
            if (this._ownerSortable)
            {
                QUARORIOCustomTablePosButtonEventArgs posButtonArgs =
                new QUARORIOCustomTablePosButtonEventArgs(
                        QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop,
                        this._dataGridChannelList.CurrentRow.Index);
                this.FirePosButtonEvent(posButtonArgs);
            }
            else
            {
                this.MoveItem(QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop);
            }
        }

        private void buttonUp_Click(object sender, System.EventArgs e)
        {
            if (this._ownerSortable)
            {
                QUARORIOCustomTablePosButtonEventArgs posButtonArgs =
                new QUARORIOCustomTablePosButtonEventArgs(
                        QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp,
                        this._dataGridChannelList.CurrentRow.Index);
                this.FirePosButtonEvent(posButtonArgs);
            }
            else
            {
                this.MoveItem(QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp);
            }
        }

        private void buttonDown_Click(object sender, System.EventArgs e)
        {
            if (this._ownerSortable)
            {
                QUARORIOCustomTablePosButtonEventArgs posButtonArgs =
                new QUARORIOCustomTablePosButtonEventArgs(
                        QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown,
                        this._dataGridChannelList.CurrentRow.Index);
                this.FirePosButtonEvent(posButtonArgs);
            }
            else
            {
                this.MoveItem(QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown);
            }
        }

        private void buttonBottom_Click(object sender, System.EventArgs e)
        {
            if (this._ownerSortable)
            {
                QUARORIOCustomTablePosButtonEventArgs posButtonArgs =
                new QUARORIOCustomTablePosButtonEventArgs(
                        QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom,
                        this._dataGridChannelList.CurrentRow.Index);
                this.FirePosButtonEvent(posButtonArgs);
            }
            else
            {
                this.MoveItem(QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom);
            }
        }

        private void dataGridChannelList_GotFocus(object sender, EventArgs e)
        {
            if (this.GotFocus != null)
            {
                this.GotFocus(sender, e);
            }
        }

        private void dataGridChannelList_LostFocus(object sender, EventArgs e)
        {
            if (this.LostFocus != null)
            {
                this.LostFocus(sender, e);
            }
        }

        void dataGridChannelList_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (this.RowPrePaint != null)
            {
                this.RowPrePaint(sender, e);
            }
        }

        private void dataGridChannelList_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        private void dataGridChannelList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }


            if (this.CellValueChanged != null)
            {
                this.CellValueChanged(this, e);
            }
        }

        private void dataGridChannelList_CurrentCellDirtyStateChanged( object sender, EventArgs e )
        {
            if (_dataGridChannelList != null)
            {
                if (_dataGridChannelList.CurrentCell is DataGridViewCheckBoxCell || _dataGridChannelList.CurrentCell is DataGridViewComboBoxCell)
                {
                    if (_dataGridChannelList.IsCurrentCellDirty && _dataGridChannelList.CurrentCell is DataGridViewCheckBoxCell)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // This repaints the cell we just changed, so the effect is instantaneous when clicking
                                _dataGridChannelList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                                if (_dataGridChannelList.CurrentCell != null)
                                {
                                    _dataGridChannelList.InvalidateRow(_dataGridChannelList.CurrentCell.RowIndex);
                                }
                            }
                        ));
                    }
                    else
                    {
                        _dataGridChannelList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        if (_dataGridChannelList.CurrentCell != null)
                        {
                            // This repaints the cell we just changed, so the effect is instantaneous when clicking Checkboxes
                            _dataGridChannelList.InvalidateRow(_dataGridChannelList.CurrentCell.RowIndex);
                        }
                    }
                }
                else
                {
                    // For text box cell changed event call
                    if (_dataGridChannelList.CurrentCell is DataGridViewTextBoxCell)
                    {
                        if (_dataGridChannelList.Rows.Count > 0)
                        {
                            if (textBoxValueChanged != null)
                            {
                                this.textBoxValueChanged(this, e);
                            }
                        }
                    }
                }
            }
        }

        // This fixes the checkbox not painting cell correctly when row is selected
        private void dataGridChannelList_Scroll(object sender, ScrollEventArgs e)
        {
            _dataGridChannelList.Invalidate();
            if (_dataGridChannelList.Rows.Count > 0)
            {
                _dataGridChannelList.InvalidateRow(0);
            }
        }

        private void dataGridChannelList_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.Row != null)
            {
                if (e.StateChanged == DataGridViewElementStates.Selected)
                {
                    // Check cells for spot colors with custom db
                    foreach (DataGridViewRow gridrow in _dataGridChannelList.Rows)
                    {
                        foreach (DataGridViewCell gridcell in gridrow.Cells)
                        {
                            if (gridcell.OwningColumn.CellTemplate.GetType() == typeof(ChannelViewColorComboBoxCell))
                            {
                                if (gridcell.Value != null)
                                {
                                    ColorDefinitionModel cdm = gridcell.Value as ColorDefinitionModel;
                                    gridcell.ToolTipText = cdm.SpotColorDbSetUIName;
                                    break;
                                }
                            }
                        }
                    }

                    if ((this._dataGridChannelList.Rows.Count <= 1) || (!e.Row.Selected))
                    {
                        this.EnableOrderPositionButtons(SortPossibilities.None);
                    }
                    else if (e.Row.Index == 0)
                    {
                        this.EnableOrderPositionButtons(SortPossibilities.Down);
                    }
                    else if (e.Row.Index == this._dataGridChannelList.Rows.Count - 1)
                    {
                        this.EnableOrderPositionButtons(SortPossibilities.Up);
                    }
                    else
                    {
                        this.EnableOrderPositionButtons(SortPossibilities.All);
                    }
                }
            }
        }

        private void CleanUp()
        {
            // A cell still in edit is left while its row is there, before the source is emptied.
            this._dataGridChannelList.CancelEdit();
            this._bindingSource.DataSource = null;
            this._dataGridChannelList.DataSource = null;
            this._defaultFont.Dispose();

        }
        #endregion

        #region private methods
        private void FirePosButtonEvent(QUARORIOCustomTablePosButtonEventArgs args)
        {
            if (this.OrderPositionButtonPressedEvent != null)
            {
                this.OrderPositionButtonPressedEvent(this, args);
            }
        }

        private void MoveItem(QUARORIOCustomTablePosButtonEventArgs.PosButton posButton)
        {
            if (this._dataGridChannelList.CurrentRow == null)
            {
                return;
            }

            Int32 oldIndex = this._dataGridChannelList.CurrentRow.Index;
            Int32 newIndex = 0;

            IList list = this._dataGridChannelList.DataSource as IList;
            if (list == null)
            {
                return;
            }

            Object objSource = list[oldIndex];
            switch (posButton)
            {
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
                    if (oldIndex > 0)
                    {
                        list.RemoveAt(oldIndex);
                        list.Insert(newIndex, objSource);
                        this.SelectRow(newIndex);
                    }
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
                    if (oldIndex > 0)
                    {
                        list.RemoveAt(oldIndex);
                        newIndex = oldIndex - 1;
                        list.Insert(newIndex, objSource);
                        this.SelectRow(newIndex);
                    }
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
                    if (oldIndex < list.Count - 1)
                    {
                        list.RemoveAt(oldIndex);
                        newIndex = oldIndex + 1;
                        list.Insert(newIndex, objSource);
                        this.SelectRow(newIndex);
                    }
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
                    if (oldIndex < list.Count - 1)
                    {
                        list.RemoveAt(oldIndex);
                        list.Add(objSource);
                        newIndex = list.Count - 1;
                        this.SelectRow(newIndex);
                    }
                    break;
            }

            if (this.OrderPositionChangedEvent != null)
            {
                this.OrderPositionChangedEvent(
                        this,
                        new QUARORIOCustomTablePosButtonEventArgs(posButton, newIndex));
            }
        }

        #endregion private methods

        #region public methods

        public void SelectCurentCell(int indexX, int indexY)
        {
            if (indexX < 0 || indexX >= this._dataGridChannelList.RowCount)
            {
                return;
            }
            if (indexY < 0 || indexY >= this._dataGridChannelList.ColumnCount)
            {
                return;
            }
            _lastCurrentX = indexX;
            _lastCurrentY = indexY;
        }

        public void SelectRow(Int32 index)
        {
            if (!this._inSelect)
            {
                if (index < 0 || index >= this._dataGridChannelList.Rows.Count)
                {
                    return;
                }
                this._inSelect = true;

                int oldColIndex = this._dataGridChannelList.CurrentCell != null ? this._dataGridChannelList.CurrentCell.ColumnIndex : 0;
                this._dataGridChannelList.ClearSelection();

                if ((_lastCurrentX == -1 && _lastCurrentY == -1) ||
                    _lastCurrentX >= this._dataGridChannelList.RowCount ||
                    _lastCurrentY >= this._dataGridChannelList.ColumnCount)
                {
                    this._dataGridChannelList.CurrentCell = this._dataGridChannelList.Rows[index].Cells[oldColIndex];
                }
                else
                {
                    this._dataGridChannelList.CurrentCell = this._dataGridChannelList.Rows[_lastCurrentX].Cells[_lastCurrentY];
                }
                _lastCurrentX = -1;
                _lastCurrentY = -1;

                this._dataGridChannelList.CurrentCell.Selected = true;

                this._inSelect = false;
            }
        }

        public Int32 GetRow()
        { 
            if ( this._dataGridChannelList.CurrentRow == null )
            {
                return -1;
            }
            return this._dataGridChannelList.CurrentRow.Index;
        }
        public void ClearSelection()
        {
            this._dataGridChannelList.ClearSelection();
        }

        public Int32 GetFirstSelectedRowIndex()
        {
            if (this._dataGridChannelList.SelectedRows == null)
            {
                return -1;
            }

            if (this._dataGridChannelList.SelectedRows.Count == 0)
            {
                return -1;
            }

            return this._dataGridChannelList.SelectedRows[0].Index;
        }
        #endregion   
    }
}
