namespace QUARORIO.CP.Dialogs
{
    partial class QuarorioCalibrationSetImportViewCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCalibrationSetImportViewCtrl));
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._quarorioCustomTableImportedData = new QUARORIO.Controls.QUARORIOCustomTable();
            this._quarorioCustomTableExistingData = new QUARORIO.Controls.QUARORIOCustomTable();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.quarorioToggleImageBtn1 = new QUARORIO.Controls.QUARORIOToggleImageBtn();
            this._leftTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._rightTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._calibrationSetFastAreaGeneral = new QUARORIO.CP.Details.CalibrationSetFastAreaGeneral();
            this.dataGridViewColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._leftTabControl.SuspendLayout();
            this._rightTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 2, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._quarorioCustomTableImportedData, 2, 1);
            this._tableLayoutPanelMain.Controls.Add(this._quarorioCustomTableExistingData, 0, 1);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(this._labelImportedData, "_labelImportedData");
            this._labelImportedData.Name = "_labelImportedData";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(this._labelExistingData, "_labelExistingData");
            this._labelExistingData.Name = "_labelExistingData";
            // 
            // _quarorioCustomTableImportedData
            // 
            this._quarorioCustomTableImportedData.AutoGenerateColumns = false;
            resources.ApplyResources(this._quarorioCustomTableImportedData, "_quarorioCustomTableImportedData");
            this._quarorioCustomTableImportedData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._quarorioCustomTableImportedData.BackColor = System.Drawing.Color.Transparent;
            this._quarorioCustomTableImportedData.BackgroundColor = System.Drawing.Color.White;
            this._quarorioCustomTableImportedData.ColumnHeadersHeight = 18;
            this._quarorioCustomTableImportedData.EdgeColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioCustomTableImportedData.ForeColor = System.Drawing.Color.Black;
            this._quarorioCustomTableImportedData.Name = "_quarorioCustomTableImportedData";
            this._quarorioCustomTableImportedData.OwnerSortable = false;
            this._quarorioCustomTableImportedData.ResizeLastColumnBeyondRightEdge = false;
            this._quarorioCustomTableImportedData.ShowCellToolTips = false;
            this._quarorioCustomTableImportedData.ShowSortBar = false;
            // 
            // _quarorioCustomTableExistingData
            // 
            this._quarorioCustomTableExistingData.AutoGenerateColumns = false;
            resources.ApplyResources(this._quarorioCustomTableExistingData, "_quarorioCustomTableExistingData");
            this._quarorioCustomTableExistingData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._quarorioCustomTableExistingData.BackColor = System.Drawing.Color.Transparent;
            this._quarorioCustomTableExistingData.BackgroundColor = System.Drawing.Color.White;
            this._quarorioCustomTableExistingData.ColumnHeadersHeight = 18;
            this._quarorioCustomTableExistingData.EdgeColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioCustomTableExistingData.ForeColor = System.Drawing.Color.Black;
            this._quarorioCustomTableExistingData.Name = "_quarorioCustomTableExistingData";
            this._quarorioCustomTableExistingData.OwnerSortable = false;
            this._quarorioCustomTableExistingData.ResizeLastColumnBeyondRightEdge = false;
            this._quarorioCustomTableExistingData.ShowCellToolTips = false;
            this._quarorioCustomTableExistingData.ShowSortBar = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.quarorioToggleImageBtn1);
            this.splitContainer1.Panel1.Controls.Add(this._leftTabControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this._rightTabControl);
            // 
            // quarorioToggleImageBtn1
            // 
            this.quarorioToggleImageBtn1.Active = true;
            this.quarorioToggleImageBtn1.ActiveImage = global::QUARORIO.CPTools.Controls.Properties.Resources.info_collapse;
            resources.ApplyResources(this.quarorioToggleImageBtn1, "quarorioToggleImageBtn1");
            this.quarorioToggleImageBtn1.BackColor = System.Drawing.Color.Transparent;
            this.quarorioToggleImageBtn1.InactiveImage = global::QUARORIO.CPTools.Controls.Properties.Resources.info_expand;
            this.quarorioToggleImageBtn1.Name = "quarorioToggleImageBtn1";
            this.quarorioToggleImageBtn1.Click += new System.EventHandler(this.quarorioToggleImageBtn1_Click);
            this.quarorioToggleImageBtn1.DoubleClick += new System.EventHandler(this.quarorioToggleImageBtn1_DoubleClick);
            // 
            // _leftTabControl
            // 
            resources.ApplyResources(this._leftTabControl, "_leftTabControl");
            this._leftTabControl.BackColor = System.Drawing.Color.Transparent;
            this._leftTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._leftTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._leftTabControl.Controls.Add(this._tableLayoutPanelMain);
            this._leftTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._leftTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._leftTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._leftTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._leftTabControl.HeaderItemHeight = 34;
            this._leftTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this._leftTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._leftTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._leftTabControl.Name = "_leftTabControl";
            // 
            // _rightTabControl
            // 
            resources.ApplyResources(this._rightTabControl, "_rightTabControl");
            this._rightTabControl.BackColor = System.Drawing.Color.Transparent;
            this._rightTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._rightTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._rightTabControl.Controls.Add(this._calibrationSetFastAreaGeneral);
            this._rightTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._rightTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._rightTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._rightTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._rightTabControl.HeaderItemHeight = 34;
            this._rightTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this._rightTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._rightTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._rightTabControl.Name = "_rightTabControl";
            // 
            // _calibrationSetFastAreaGeneral
            // 
            resources.ApplyResources(this._calibrationSetFastAreaGeneral, "_calibrationSetFastAreaGeneral");
            this._calibrationSetFastAreaGeneral.BackColor = System.Drawing.Color.Transparent;
            this._calibrationSetFastAreaGeneral.Name = "_calibrationSetFastAreaGeneral";
            this._calibrationSetFastAreaGeneral.ShowDetails = false;
            this._calibrationSetFastAreaGeneral.Title = "CalibrationSetFastAreaGeneral";
            // 
            // dataGridViewColumn1
            // 
            this.dataGridViewColumn1.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewColumn1, "dataGridViewColumn1");
            this.dataGridViewColumn1.Name = "dataGridViewColumn1";
            this.dataGridViewColumn1.ReadOnly = true;
            this.dataGridViewColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewColumn2
            // 
            this.dataGridViewColumn2.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewColumn2, "dataGridViewColumn2");
            this.dataGridViewColumn2.Name = "dataGridViewColumn2";
            this.dataGridViewColumn2.ReadOnly = true;
            this.dataGridViewColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // QuarorioCalibrationSetImportViewCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer1);
            this.Name = "QuarorioCalibrationSetImportViewCtrl";
            resources.ApplyResources(this, "$this");
            this._tableLayoutPanelMain.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._leftTabControl.ResumeLayout(false);
            this._rightTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QUARORIOCustomTable _quarorioCustomTableExistingData;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumn2;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private QUARORIO.Controls.QUARORIOCustomTable _quarorioCustomTableImportedData;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private QUARORIO.Controls.QUARORIOToggleImageBtn quarorioToggleImageBtn1;
        private QUARORIO.Controls.QuarorioTabControl _leftTabControl;
        private QUARORIO.Controls.QuarorioTabControl _rightTabControl;
        private QUARORIO.CP.Details.CalibrationSetFastAreaGeneral _calibrationSetFastAreaGeneral;
    }
}
