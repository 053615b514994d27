namespace QUARORIO.CP.Dialogs.CaliContainers
{
    partial class QuarorioCaliContainerMeasurementCtrl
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
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliContainerMeasurementCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.quarorioTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._dataGridViewMeasurement = new System.Windows.Forms.DataGridView();
            this._columnMeasurementDevice = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._columnSWFilter = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._columnInitialCalibration = new QUARORIO.Controls.OpenFileColumn();
            this._columnGamutFile = new QUARORIO.Controls.OpenFileColumn();
            this._columnGamutButton = new System.Windows.Forms.DataGridViewImageColumn();
            this._ttMeasurementCtrl = new System.Windows.Forms.ToolTip(this.components);
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._dataGridViewImportedMeasurement = new System.Windows.Forms.DataGridView();
            this._columnImportedMeasurementDevice = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._columnImportedSWFilter = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._columnImportedInitialCalibration = new QUARORIO.Controls.OpenFileColumn();
            this._columnImportedGamutFile = new QUARORIO.Controls.OpenFileColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewMeasurement)).BeginInit();
            this._tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewImportedMeasurement)).BeginInit();
            this.SuspendLayout();
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(this.quarorioTabControl, "quarorioTabControl");
            this.quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl.Name = "quarorioTabControl";
            this.quarorioTabControl.TabStop = false;
            // 
            // _dataGridViewMeasurement
            // 
            this._dataGridViewMeasurement.AllowUserToAddRows = false;
            this._dataGridViewMeasurement.AllowUserToDeleteRows = false;
            this._dataGridViewMeasurement.AllowUserToResizeRows = false;
            resources.ApplyResources(this._dataGridViewMeasurement, "_dataGridViewMeasurement");
            this._dataGridViewMeasurement.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridViewMeasurement.BackgroundColor = System.Drawing.Color.White;
            this._dataGridViewMeasurement.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._dataGridViewMeasurement.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(156, 156, 156);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridViewMeasurement.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._dataGridViewMeasurement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridViewMeasurement.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._columnMeasurementDevice,
            this._columnSWFilter,
            this._columnInitialCalibration,
            this._columnGamutFile,
            this._columnGamutButton});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridViewMeasurement.DefaultCellStyle = dataGridViewCellStyle3;
            this._dataGridViewMeasurement.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this._dataGridViewMeasurement.MultiSelect = false;
            this._dataGridViewMeasurement.Name = "_dataGridViewMeasurement";
            this._dataGridViewMeasurement.RowHeadersVisible = false;
            this._dataGridViewMeasurement.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridViewMeasurement_CellContentClick);
            this._dataGridViewMeasurement.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvMeasurement_DataError);
            this._dataGridViewMeasurement.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvMeasurement_EditingControlShowing);
            this._dataGridViewMeasurement.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMeasurement_RowEnter);
            // 
            // _columnMeasurementDevice
            // 
            resources.ApplyResources(this._columnMeasurementDevice, "_columnMeasurementDevice");
            this._columnMeasurementDevice.Name = "_columnMeasurementDevice";
            this._columnMeasurementDevice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._columnMeasurementDevice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _columnSWFilter
            // 
            this._columnSWFilter.DataPropertyName = "SoftwareFilterName";
            this._columnSWFilter.FillWeight = 40F;
            resources.ApplyResources(this._columnSWFilter, "_columnSWFilter");
            this._columnSWFilter.Name = "_columnSWFilter";
            this._columnSWFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _columnInitialCalibration
            // 
            this._columnInitialCalibration.DataPropertyName = "InitialCalibrationName";
            this._columnInitialCalibration.DefaultPathForOpenFileDlg = null;
            this._columnInitialCalibration.FillWeight = 93F;
            resources.ApplyResources(this._columnInitialCalibration, "_columnInitialCalibration");
            this._columnInitialCalibration.Name = "_columnInitialCalibration";
            this._columnInitialCalibration.OpenFileFilter = "";
            // 
            // _columnGamutFile
            // 
            this._columnGamutFile.DataPropertyName = "GamutFileName";
            this._columnGamutFile.DefaultPathForOpenFileDlg = null;
            this._columnGamutFile.FillWeight = 93F;
            resources.ApplyResources(this._columnGamutFile, "_columnGamutFile");
            this._columnGamutFile.Name = "_columnGamutFile";
            this._columnGamutFile.OpenFileFilter = "";
            // 
            // _columnGamutButton
            // 
            this._columnGamutButton.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = resources.GetObject("dataGridViewCellStyle2.NullValue");
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._columnGamutButton.DefaultCellStyle = dataGridViewCellStyle2;
            this._columnGamutButton.FillWeight = 20F;
            resources.ApplyResources(this._columnGamutButton, "_columnGamutButton");
            this._columnGamutButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.GamutViewerImage19x19;
            this._columnGamutButton.Name = "_columnGamutButton";
            this._columnGamutButton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 2, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._dataGridViewImportedMeasurement, 2, 1);
            this._tableLayoutPanelMain.Controls.Add(this._dataGridViewMeasurement, 0, 1);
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
            // _dataGridViewImportedMeasurement
            // 
            this._dataGridViewImportedMeasurement.AllowUserToAddRows = false;
            this._dataGridViewImportedMeasurement.AllowUserToDeleteRows = false;
            this._dataGridViewImportedMeasurement.AllowUserToResizeRows = false;
            this._dataGridViewImportedMeasurement.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridViewImportedMeasurement.BackgroundColor = System.Drawing.Color.White;
            this._dataGridViewImportedMeasurement.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._dataGridViewImportedMeasurement.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(156, 156, 156);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridViewImportedMeasurement.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this._dataGridViewImportedMeasurement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridViewImportedMeasurement.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._columnImportedMeasurementDevice,
            this._columnImportedSWFilter,
            this._columnImportedInitialCalibration,
            this._columnImportedGamutFile});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridViewImportedMeasurement.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this._dataGridViewImportedMeasurement, "_dataGridViewImportedMeasurement");
            this._dataGridViewImportedMeasurement.MultiSelect = false;
            this._dataGridViewImportedMeasurement.Name = "_dataGridViewImportedMeasurement";
            this._dataGridViewImportedMeasurement.RowHeadersVisible = false;
            this._dataGridViewImportedMeasurement.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._dataGridViewImportedMeasurement_DataError);
            this._dataGridViewImportedMeasurement.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridViewImportedMeasurement_RowEnter);
            // 
            // _columnImportedMeasurementDevice
            // 
            resources.ApplyResources(this._columnImportedMeasurementDevice, "_columnImportedMeasurementDevice");
            this._columnImportedMeasurementDevice.Name = "_columnImportedMeasurementDevice";
            this._columnImportedMeasurementDevice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._columnImportedMeasurementDevice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _columnImportedSWFilter
            // 
            this._columnImportedSWFilter.DataPropertyName = "SoftwareFilterName";
            this._columnImportedSWFilter.FillWeight = 40F;
            resources.ApplyResources(this._columnImportedSWFilter, "_columnImportedSWFilter");
            this._columnImportedSWFilter.Name = "_columnImportedSWFilter";
            this._columnImportedSWFilter.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._columnImportedSWFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _columnImportedInitialCalibration
            // 
            this._columnImportedInitialCalibration.DataPropertyName = "InitialCalibrationName";
            this._columnImportedInitialCalibration.DefaultPathForOpenFileDlg = null;
            this._columnImportedInitialCalibration.FillWeight = 84.18381F;
            resources.ApplyResources(this._columnImportedInitialCalibration, "_columnImportedInitialCalibration");
            this._columnImportedInitialCalibration.Name = "_columnImportedInitialCalibration";
            this._columnImportedInitialCalibration.OpenFileFilter = "";
            // 
            // _columnImportedGamutFile
            // 
            this._columnImportedGamutFile.DataPropertyName = "GamutFileName";
            this._columnImportedGamutFile.DefaultPathForOpenFileDlg = null;
            this._columnImportedGamutFile.FillWeight = 84.18381F;
            resources.ApplyResources(this._columnImportedGamutFile, "_columnImportedGamutFile");
            this._columnImportedGamutFile.Name = "_columnImportedGamutFile";
            this._columnImportedGamutFile.OpenFileFilter = "";
            // 
            // QuarorioCaliContainerMeasurementCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tableLayoutPanelMain);
            this.Controls.Add(this.quarorioTabControl);
            this.Name = "QuarorioCaliContainerMeasurementCtrl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewMeasurement)).EndInit();
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewImportedMeasurement)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl;
        private System.Windows.Forms.DataGridView _dataGridViewMeasurement;
        private System.Windows.Forms.ToolTip _ttMeasurementCtrl;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.DataGridView _dataGridViewImportedMeasurement;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
        private System.Windows.Forms.DataGridViewComboBoxColumn _columnImportedMeasurementDevice;
        private System.Windows.Forms.DataGridViewComboBoxColumn _columnImportedSWFilter;
        private QUARORIO.Controls.OpenFileColumn _columnImportedInitialCalibration;
        private QUARORIO.Controls.OpenFileColumn _columnImportedGamutFile;
        private System.Windows.Forms.DataGridViewComboBoxColumn _columnMeasurementDevice;
        private System.Windows.Forms.DataGridViewComboBoxColumn _columnSWFilter;
        private QUARORIO.Controls.OpenFileColumn _columnInitialCalibration;
        private QUARORIO.Controls.OpenFileColumn _columnGamutFile;
        private System.Windows.Forms.DataGridViewImageColumn _columnGamutButton;
    }
}
