namespace QUARORIO.CP.Dialogs
{
    partial class AddCaliSetDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCaliSetDialog));
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._buttonSelectAll = new System.Windows.Forms.Button();
            this.quarorioToggleImageBtn1 = new QUARORIO.Controls.QUARORIOToggleImageBtn();
            this._paperTypeCb = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._foundCalisLbl = new System.Windows.Forms.Label();
            this._printerTypeCb = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._customFilterCb = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._resetMediaTypeBtn = new System.Windows.Forms.Button();
            this.quarorioCustomTable1 = new QUARORIO.Controls.QUARORIOCustomTable();
            this._mediaTypeLbl = new System.Windows.Forms.Label();
            this._resetPrinterTypeBtn = new System.Windows.Forms.Button();
            this._printerTypLbl = new System.Windows.Forms.Label();
            this._resetCustomFilterBtn = new System.Windows.Forms.Button();
            this._customFilterLbl = new System.Windows.Forms.Label();
            this._leftTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._rightTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._calibrationSetFastAreaGeneral = new QUARORIO.CP.Details.CalibrationSetFastAreaGeneral();
            this.panel1 = new System.Windows.Forms.Panel();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._applyBtn = new System.Windows.Forms.Button();
            this._okBtn = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dataGridViewColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._rightTabControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            resources.ApplyResources(this._splitContainer, "_splitContainer");
            this._splitContainer.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            this._splitContainer.Panel1.Controls.Add(this._buttonSelectAll);
            this._splitContainer.Panel1.Controls.Add(this.quarorioToggleImageBtn1);
            this._splitContainer.Panel1.Controls.Add(this._paperTypeCb);
            this._splitContainer.Panel1.Controls.Add(this._foundCalisLbl);
            this._splitContainer.Panel1.Controls.Add(this._printerTypeCb);
            this._splitContainer.Panel1.Controls.Add(this._customFilterCb);
            this._splitContainer.Panel1.Controls.Add(this._resetMediaTypeBtn);
            this._splitContainer.Panel1.Controls.Add(this.quarorioCustomTable1);
            this._splitContainer.Panel1.Controls.Add(this._mediaTypeLbl);
            this._splitContainer.Panel1.Controls.Add(this._resetPrinterTypeBtn);
            this._splitContainer.Panel1.Controls.Add(this._printerTypLbl);
            this._splitContainer.Panel1.Controls.Add(this._resetCustomFilterBtn);
            this._splitContainer.Panel1.Controls.Add(this._customFilterLbl);
            this._splitContainer.Panel1.Controls.Add(this._leftTabControl);
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.Controls.Add(this._rightTabControl);
            // 
            // _buttonSelectAll
            // 
            resources.ApplyResources(this._buttonSelectAll, "_buttonSelectAll");
            this._buttonSelectAll.Name = "_buttonSelectAll";
            this._buttonSelectAll.UseVisualStyleBackColor = true;
            this._buttonSelectAll.Click += new System.EventHandler(this._buttonSelectAll_Click);
            // 
            // quarorioToggleImageBtn1
            // 
            this.quarorioToggleImageBtn1.Active = true;
            this.quarorioToggleImageBtn1.ActiveImage = CPTools.Controls.Properties.Resources.info_collapse;
            resources.ApplyResources(this.quarorioToggleImageBtn1, "quarorioToggleImageBtn1");
            this.quarorioToggleImageBtn1.BackColor = System.Drawing.Color.White;
            this.quarorioToggleImageBtn1.InactiveImage = CPTools.Controls.Properties.Resources.info_expand;
            this.quarorioToggleImageBtn1.Name = "quarorioToggleImageBtn1";
            this.quarorioToggleImageBtn1.Click += new System.EventHandler(this.quarorioToggleImageBtn1_Click);
            this.quarorioToggleImageBtn1.DoubleClick += new System.EventHandler(this.quarorioToggleImageBtn1_DoubleClick);
            // 
            // _paperTypeCb
            // 
            resources.ApplyResources(this._paperTypeCb, "_paperTypeCb");
            this._paperTypeCb.AutoAdjustItemHeight = false;
            this._paperTypeCb.AutoSizeDropDownWidth = true;
            this._paperTypeCb.BackColor = System.Drawing.Color.White;
            this._paperTypeCb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._paperTypeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._paperTypeCb.ForeColor = System.Drawing.Color.Black;
            this._paperTypeCb.FormattingEnabled = true;
            this._paperTypeCb.Name = "_paperTypeCb";
            this._paperTypeCb.ParentDatagridViewRowIndex = 0;
            this._paperTypeCb.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._paperTypeCb.SeparatorHeight = 1;
            this._paperTypeCb.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._paperTypeCb.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._paperTypeCb.ShowToolTip = true;
            this._paperTypeCb.UseBackColorForDisabledState = false;
            this._paperTypeCb.SelectedIndexChanged += new System.EventHandler(this._paperTypeCb_SelectedIndexChanged);
            // 
            // _foundCalisLbl
            // 
            resources.ApplyResources(this._foundCalisLbl, "_foundCalisLbl");
            this._foundCalisLbl.BackColor = System.Drawing.Color.White;
            this._foundCalisLbl.Name = "_foundCalisLbl";
            // 
            // _printerTypeCb
            // 
            resources.ApplyResources(this._printerTypeCb, "_printerTypeCb");
            this._printerTypeCb.AutoAdjustItemHeight = false;
            this._printerTypeCb.AutoSizeDropDownWidth = true;
            this._printerTypeCb.BackColor = System.Drawing.Color.White;
            this._printerTypeCb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._printerTypeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._printerTypeCb.ForeColor = System.Drawing.Color.Black;
            this._printerTypeCb.FormattingEnabled = true;
            this._printerTypeCb.Name = "_printerTypeCb";
            this._printerTypeCb.ParentDatagridViewRowIndex = 0;
            this._printerTypeCb.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._printerTypeCb.SeparatorHeight = 1;
            this._printerTypeCb.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._printerTypeCb.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._printerTypeCb.ShowToolTip = true;
            this._printerTypeCb.UseBackColorForDisabledState = false;
            this._printerTypeCb.SelectedIndexChanged += new System.EventHandler(this._printerTypeCb_SelectedIndexChanged);
            // 
            // _customFilterCb
            // 
            resources.ApplyResources(this._customFilterCb, "_customFilterCb");
            this._customFilterCb.AutoAdjustItemHeight = false;
            this._customFilterCb.AutoSizeDropDownWidth = true;
            this._customFilterCb.BackColor = System.Drawing.Color.White;
            this._customFilterCb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._customFilterCb.ForeColor = System.Drawing.Color.Black;
            this._customFilterCb.Name = "_customFilterCb";
            this._customFilterCb.ParentDatagridViewRowIndex = 0;
            this._customFilterCb.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._customFilterCb.SeparatorHeight = 1;
            this._customFilterCb.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._customFilterCb.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._customFilterCb.ShowToolTip = true;
            this._customFilterCb.UseBackColorForDisabledState = false;
            this._customFilterCb.SelectedIndexChanged += new System.EventHandler(this._customFilterCb_SelectedIndexChanged);
            this._customFilterCb.TextUpdate += new System.EventHandler(this._customFilterCb_TextUpdate);
            // 
            // _resetMediaTypeBtn
            // 
            resources.ApplyResources(this._resetMediaTypeBtn, "_resetMediaTypeBtn");
            this._resetMediaTypeBtn.BackColor = System.Drawing.Color.White;
            this._resetMediaTypeBtn.Image = CPTools.Controls.Properties.Resources.search_display_clear;
            this._resetMediaTypeBtn.Name = "_resetMediaTypeBtn";
            this._resetMediaTypeBtn.UseVisualStyleBackColor = false;
            this._resetMediaTypeBtn.Click += new System.EventHandler(this._resetMediaTypeBtn_Click);
            // 
            // quarorioCustomTable1
            // 
            resources.ApplyResources(this.quarorioCustomTable1, "quarorioCustomTable1");
            this.quarorioCustomTable1.AutoGenerateColumns = false;
            this.quarorioCustomTable1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.quarorioCustomTable1.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioCustomTable1.BackgroundColor = System.Drawing.Color.White;
            this.quarorioCustomTable1.ColumnHeadersHeight = 18;
            this.quarorioCustomTable1.EdgeColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioCustomTable1.ForeColor = System.Drawing.Color.Black;
            this.quarorioCustomTable1.Name = "quarorioCustomTable1";
            this.quarorioCustomTable1.OwnerSortable = false;
            this.quarorioCustomTable1.ResizeLastColumnBeyondRightEdge = false;
            this.quarorioCustomTable1.ShowCellToolTips = false;
            this.quarorioCustomTable1.ShowSortBar = false;
            this.quarorioCustomTable1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.quarorioCustomTable1_CellValueChanged);
            // 
            // _mediaTypeLbl
            // 
            resources.ApplyResources(this._mediaTypeLbl, "_mediaTypeLbl");
            this._mediaTypeLbl.BackColor = System.Drawing.Color.White;
            this._mediaTypeLbl.Name = "_mediaTypeLbl";
            // 
            // _resetPrinterTypeBtn
            // 
            resources.ApplyResources(this._resetPrinterTypeBtn, "_resetPrinterTypeBtn");
            this._resetPrinterTypeBtn.BackColor = System.Drawing.Color.White;
            this._resetPrinterTypeBtn.Image = CPTools.Controls.Properties.Resources.search_display_clear;
            this._resetPrinterTypeBtn.Name = "_resetPrinterTypeBtn";
            this._resetPrinterTypeBtn.UseVisualStyleBackColor = false;
            this._resetPrinterTypeBtn.Click += new System.EventHandler(this._resetPrinterTypeBtn_Click);
            // 
            // _printerTypLbl
            // 
            resources.ApplyResources(this._printerTypLbl, "_printerTypLbl");
            this._printerTypLbl.BackColor = System.Drawing.Color.White;
            this._printerTypLbl.Name = "_printerTypLbl";
            // 
            // _resetCustomFilterBtn
            // 
            resources.ApplyResources(this._resetCustomFilterBtn, "_resetCustomFilterBtn");
            this._resetCustomFilterBtn.BackColor = System.Drawing.Color.White;
            this._resetCustomFilterBtn.Image = CPTools.Controls.Properties.Resources.search_display_clear;
            this._resetCustomFilterBtn.Name = "_resetCustomFilterBtn";
            this._resetCustomFilterBtn.UseVisualStyleBackColor = false;
            this._resetCustomFilterBtn.Click += new System.EventHandler(this._resetCustomFilter_Click);
            // 
            // _customFilterLbl
            // 
            resources.ApplyResources(this._customFilterLbl, "_customFilterLbl");
            this._customFilterLbl.BackColor = System.Drawing.Color.White;
            this._customFilterLbl.Name = "_customFilterLbl";
            // 
            // _leftTabControl
            // 
            resources.ApplyResources(this._leftTabControl, "_leftTabControl");
            this._leftTabControl.BackColor = System.Drawing.Color.White;
            this._leftTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._leftTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._leftTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._leftTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._leftTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._leftTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._leftTabControl.HeaderItemHeight = 3;
            this._leftTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this._leftTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._leftTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._leftTabControl.Name = "_leftTabControl";
            // 
            // _rightTabControl
            // 
            resources.ApplyResources(this._rightTabControl, "_rightTabControl");
            this._rightTabControl.BackColor = System.Drawing.Color.White;
            this._rightTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._rightTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._rightTabControl.Controls.Add(this._calibrationSetFastAreaGeneral);
            this._rightTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._rightTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._rightTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._rightTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._rightTabControl.HeaderItemHeight = 3;
            this._rightTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this._rightTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._rightTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._rightTabControl.Name = "_rightTabControl";
            // 
            // _calibrationSetFastAreaGeneral
            // 
            resources.ApplyResources(this._calibrationSetFastAreaGeneral, "_calibrationSetFastAreaGeneral");
            this._calibrationSetFastAreaGeneral.BackColor = System.Drawing.Color.White;
            this._calibrationSetFastAreaGeneral.Name = "_calibrationSetFastAreaGeneral";
            this._calibrationSetFastAreaGeneral.ShowDetails = false;
            this._calibrationSetFastAreaGeneral.Title = "CalibrationSetFastAreaGeneral";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this._cancelBtn);
            this.panel1.Controls.Add(this._applyBtn);
            this.panel1.Controls.Add(this._okBtn);
            this.panel1.Name = "panel1";
            // 
            // _cancelBtn
            // 
            resources.ApplyResources(this._cancelBtn, "_cancelBtn");
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Image = CPTools.Controls.Properties.Resources.False_Enabled;
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.UseVisualStyleBackColor = true;
            this._cancelBtn.Click += new System.EventHandler(this._cancelBtn_Click);
            // 
            // _applyBtn
            // 
            resources.ApplyResources(this._applyBtn, "_applyBtn");
            this._applyBtn.Image = CPTools.Controls.Properties.Resources.Right_Enabled;
            this._applyBtn.Name = "_applyBtn";
            this._applyBtn.UseVisualStyleBackColor = true;
            this._applyBtn.Click += new System.EventHandler(this._applyBtn_Click);
            // 
            // _okBtn
            // 
            resources.ApplyResources(this._okBtn, "_okBtn");
            this._okBtn.Image = CPTools.Controls.Properties.Resources.Right_Enabled;
            this._okBtn.Name = "_okBtn";
            this._okBtn.UseVisualStyleBackColor = true;
            this._okBtn.Click += new System.EventHandler(this._okBtn_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this._splitContainer);
            this.panel2.Name = "panel2";
            // 
            // dataGridViewColumn1
            // 
            this.dataGridViewColumn1.DataPropertyName = "IsSelected";
            this.dataGridViewColumn1.FillWeight = 29.06977F;
            resources.ApplyResources(this.dataGridViewColumn1, "dataGridViewColumn1");
            this.dataGridViewColumn1.Name = "dataGridViewColumn1";
            this.dataGridViewColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewColumn2
            // 
            this.dataGridViewColumn2.DataPropertyName = "Name";
            this.dataGridViewColumn2.FillWeight = 170.9302F;
            resources.ApplyResources(this.dataGridViewColumn2, "dataGridViewColumn2");
            this.dataGridViewColumn2.Name = "dataGridViewColumn2";
            this.dataGridViewColumn2.ReadOnly = true;
            // 
            // AddCaliSetDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this._cancelBtn;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "AddCaliSetDialog";
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.AddCaliSetDialog_HelpButtonClicked);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel1.PerformLayout();
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._rightTabControl.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer _splitContainer;
        private System.Windows.Forms.Button _resetMediaTypeBtn;
        private System.Windows.Forms.Label _mediaTypeLbl;
        private System.Windows.Forms.Button _resetPrinterTypeBtn;
        private System.Windows.Forms.Label _printerTypLbl;
        private System.Windows.Forms.Button _resetCustomFilterBtn;
        private System.Windows.Forms.Label _customFilterLbl;
        private QUARORIO.CP.Details.CalibrationSetFastAreaGeneral _calibrationSetFastAreaGeneral;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button _cancelBtn;
        private System.Windows.Forms.Button _applyBtn;
        private System.Windows.Forms.Button _okBtn;
        private System.Windows.Forms.Panel panel2;
        private QUARORIO.Controls.QuarorioTabControl _rightTabControl;
        private QUARORIO.Controls.QuarorioTabControl _leftTabControl;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _paperTypeCb;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _printerTypeCb;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _customFilterCb;
        private QUARORIO.Controls.QUARORIOCustomTable quarorioCustomTable1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumn2;
        private QUARORIO.Controls.QUARORIOToggleImageBtn quarorioToggleImageBtn1;
        private System.Windows.Forms.Label _foundCalisLbl;
        private System.Windows.Forms.Button _buttonSelectAll;
    }
}
