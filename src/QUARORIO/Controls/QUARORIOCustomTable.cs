/*
 * Holds the table's state and builds its controls: a grid fed by a binding source, beside a left
 * panel holding the order bar and a label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace QUARORIO.Controls
{
    public partial class QUARORIOCustomTable : UserControl
    {
        private DataGridViewEx _dataGridChannelList;
        private Boolean _showSortBar;
        private Boolean _ownerSortable;
        private Boolean _sortEnabled;
        private readonly Font _defaultFont;
        private Boolean _inRefresh;
        private Boolean _inSelect;
        private System.ComponentModel.IContainer components;
        private BindingSource _bindingSource;
        private OrderPositionBar_ver orderPositionBar_ver1;
        private Panel _leftPanel;
        private Label label1;

        /// <summary>
        /// Both -1 means no cell was stored; SelectRow then keeps the current column and resets
        /// both after use.
        /// </summary>
        private int _lastCurrentX = -1;
        private int _lastCurrentY = -1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOCustomTable));
            this._dataGridChannelList = new DataGridViewEx();
            this._bindingSource = new BindingSource(this.components);
            this.orderPositionBar_ver1 = new OrderPositionBar_ver();
            this._leftPanel = new Panel();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridChannelList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this._leftPanel.SuspendLayout();
            this.SuspendLayout();

            this._dataGridChannelList.AllowUserToAddRows = false;
            this._dataGridChannelList.AllowUserToDeleteRows = false;
            this._dataGridChannelList.AllowUserToResizeRows = false;
            resources.ApplyResources(this._dataGridChannelList, "dataGridChannelList");
            this._dataGridChannelList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._dataGridChannelList.BackgroundColor = Color.White;
            this._dataGridChannelList.BorderStyle = BorderStyle.None;
            this._dataGridChannelList.CellBackgroundColor = Color.Empty;
            this._dataGridChannelList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this._dataGridChannelList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._dataGridChannelList.EdgeColor = Color.FromArgb(181, 203, 224);
            this._dataGridChannelList.EditMode = DataGridViewEditMode.EditOnEnter;
            this._dataGridChannelList.GridColor = Color.DarkGray;
            this._dataGridChannelList.MinimumSize = new Size(100, 146);
            this._dataGridChannelList.MultiSelect = false;
            this._dataGridChannelList.Name = "dataGridChannelList";
            this._dataGridChannelList.ResizeLastColumnBeyondRightEdge = false;
            this._dataGridChannelList.RowHeadersVisible = false;
            this._dataGridChannelList.RowTemplate.DefaultCellStyle.BackColor = Color.White;
            this._dataGridChannelList.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
            this._dataGridChannelList.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(222, 232, 241);
            this._dataGridChannelList.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
            this._dataGridChannelList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dataGridChannelList.ShowCellToolTips = false;
            this._dataGridChannelList.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridChannelList_CellValueChanged);
            this._dataGridChannelList.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridChannelList_CurrentCellDirtyStateChanged);
            this._dataGridChannelList.DataError += new DataGridViewDataErrorEventHandler(this.dataGridChannelList_DataError);
            this._dataGridChannelList.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.dataGridChannelList_RowStateChanged);
            this._dataGridChannelList.Scroll += new ScrollEventHandler(this.dataGridChannelList_Scroll);

            resources.ApplyResources(this.orderPositionBar_ver1, "orderPositionBar_ver1");
            this.orderPositionBar_ver1.ButtonDownEnabled = false;
            this.orderPositionBar_ver1.ButtonDownEndEnabled = false;
            this.orderPositionBar_ver1.ButtonEnabled = false;
            this.orderPositionBar_ver1.ButtonUpEnabled = false;
            this.orderPositionBar_ver1.ButtonUpEndEnabled = false;
            this.orderPositionBar_ver1.Name = "orderPositionBar_ver1";
            this.orderPositionBar_ver1.GoUpEndButtonEventHandler += new EventHandler<EventArgs>(this.buttonTop_Click);
            this.orderPositionBar_ver1.GoUpButtonEventHandler += new EventHandler<EventArgs>(this.buttonUp_Click);
            this.orderPositionBar_ver1.GoDownEndButtonEventHandler += new EventHandler<EventArgs>(this.buttonBottom_Click);
            this.orderPositionBar_ver1.GoDownButtonEventHandler += new EventHandler<EventArgs>(this.buttonDown_Click);

            this._leftPanel.Controls.Add(this.orderPositionBar_ver1);
            this._leftPanel.Controls.Add(this.label1);
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.MinimumSize = new Size(27, 0);
            this._leftPanel.Name = "_leftPanel";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(175, 199, 222);
            this.Controls.Add(this._dataGridChannelList);
            this.Controls.Add(this._leftPanel);
            this.DoubleBuffered = true;
            this.ForeColor = Color.Black;
            this.Name = "QUARORIOCustomTable";
            this.Resize += new EventHandler(this.ChannelTable_Resize);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridChannelList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this._leftPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
