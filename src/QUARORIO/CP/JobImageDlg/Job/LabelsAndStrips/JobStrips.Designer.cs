namespace QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips
{
    partial class JobStrips
    {
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobStrips));
            this.m_checkBoxProofStrip = new System.Windows.Forms.CheckBox();
            this.m_comboBoxProofStripMeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelProofStripMeasurementDevice = new System.Windows.Forms.Label();
            this.m_labelProofStripType = new System.Windows.Forms.Label();
            this.m_comboBoxProofStripType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelProofStripPosition = new System.Windows.Forms.Label();
            this.m_comboBoxProofStripPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_comboBoxPrinterCaliStripPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelPrinterCaliStripPosition = new System.Windows.Forms.Label();
            this.m_comboBoxPrinterCaliStripType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelPrinterCaliStripType = new System.Windows.Forms.Label();
            this.m_labelPrinterCaliMeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxPrinterCaliMeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxPrinterCaliStrip = new System.Windows.Forms.CheckBox();
            this.m_labelProofStripColorprofileName = new System.Windows.Forms.Label();
            this.m_openFileBoxProofStripProfile = new QUARORIO.Controls.OpenFileBox();
            this.SuspendLayout();
            // 
            // m_checkBoxProofStrip
            // 
            resources.ApplyResources(this.m_checkBoxProofStrip, "m_checkBoxProofStrip");
            this.m_checkBoxProofStrip.Checked = true;
            this.m_checkBoxProofStrip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxProofStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.m_checkBoxProofStrip.Name = "m_checkBoxProofStrip";
            this.m_checkBoxProofStrip.UseVisualStyleBackColor = true;
            this.m_checkBoxProofStrip.CheckedChanged += new System.EventHandler(this.m_checkBoxProofStrip_CheckedChanged);
            // 
            // m_comboBoxProofStripMeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxProofStripMeasurementDevice, "m_comboBoxProofStripMeasurementDevice");
            this.m_comboBoxProofStripMeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripMeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripMeasurementDevice.BackColor = System.Drawing.Color.White;
            this.m_comboBoxProofStripMeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripMeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxProofStripMeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripMeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxProofStripMeasurementDevice.Name = "m_comboBoxProofStripMeasurementDevice";
            this.m_comboBoxProofStripMeasurementDevice.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxProofStripMeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripMeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxProofStripMeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripMeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripMeasurementDevice.ShowToolTip = true;
            this.m_comboBoxProofStripMeasurementDevice.UseBackColorForDisabledState = false;
            // 
            // m_labelProofStripMeasurementDevice
            // 
            resources.ApplyResources(this.m_labelProofStripMeasurementDevice, "m_labelProofStripMeasurementDevice");
            this.m_labelProofStripMeasurementDevice.Name = "m_labelProofStripMeasurementDevice";
            // 
            // m_labelProofStripType
            // 
            resources.ApplyResources(this.m_labelProofStripType, "m_labelProofStripType");
            this.m_labelProofStripType.Name = "m_labelProofStripType";
            // 
            // m_comboBoxProofStripType
            // 
            resources.ApplyResources(this.m_comboBoxProofStripType, "m_comboBoxProofStripType");
            this.m_comboBoxProofStripType.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripType.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripType.BackColor = System.Drawing.Color.White;
            this.m_comboBoxProofStripType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxProofStripType.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripType.FormattingEnabled = true;
            this.m_comboBoxProofStripType.Name = "m_comboBoxProofStripType";
            this.m_comboBoxProofStripType.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxProofStripType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripType.SeparatorHeight = 1;
            this.m_comboBoxProofStripType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripType.ShowToolTip = true;
            this.m_comboBoxProofStripType.UseBackColorForDisabledState = false;
            // 
            // m_labelProofStripPosition
            // 
            resources.ApplyResources(this.m_labelProofStripPosition, "m_labelProofStripPosition");
            this.m_labelProofStripPosition.Name = "m_labelProofStripPosition";
            // 
            // m_comboBoxProofStripPosition
            // 
            resources.ApplyResources(this.m_comboBoxProofStripPosition, "m_comboBoxProofStripPosition");
            this.m_comboBoxProofStripPosition.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripPosition.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripPosition.BackColor = System.Drawing.Color.White;
            this.m_comboBoxProofStripPosition.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxProofStripPosition.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripPosition.FormattingEnabled = true;
            this.m_comboBoxProofStripPosition.Name = "m_comboBoxProofStripPosition";
            this.m_comboBoxProofStripPosition.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxProofStripPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripPosition.SeparatorHeight = 1;
            this.m_comboBoxProofStripPosition.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripPosition.ShowToolTip = true;
            this.m_comboBoxProofStripPosition.UseBackColorForDisabledState = false;
            // 
            // m_comboBoxPrinterCaliStripPosition
            // 
            resources.ApplyResources(this.m_comboBoxPrinterCaliStripPosition, "m_comboBoxPrinterCaliStripPosition");
            this.m_comboBoxPrinterCaliStripPosition.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliStripPosition.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliStripPosition.BackColor = System.Drawing.Color.White;
            this.m_comboBoxPrinterCaliStripPosition.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliStripPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPrinterCaliStripPosition.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliStripPosition.FormattingEnabled = true;
            this.m_comboBoxPrinterCaliStripPosition.Name = "m_comboBoxPrinterCaliStripPosition";
            this.m_comboBoxPrinterCaliStripPosition.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxPrinterCaliStripPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliStripPosition.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliStripPosition.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliStripPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliStripPosition.ShowToolTip = true;
            this.m_comboBoxPrinterCaliStripPosition.UseBackColorForDisabledState = false;
            // 
            // m_labelPrinterCaliStripPosition
            // 
            resources.ApplyResources(this.m_labelPrinterCaliStripPosition, "m_labelPrinterCaliStripPosition");
            this.m_labelPrinterCaliStripPosition.Name = "m_labelPrinterCaliStripPosition";
            // 
            // m_comboBoxPrinterCaliStripType
            // 
            resources.ApplyResources(this.m_comboBoxPrinterCaliStripType, "m_comboBoxPrinterCaliStripType");
            this.m_comboBoxPrinterCaliStripType.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliStripType.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliStripType.BackColor = System.Drawing.Color.White;
            this.m_comboBoxPrinterCaliStripType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliStripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPrinterCaliStripType.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliStripType.FormattingEnabled = true;
            this.m_comboBoxPrinterCaliStripType.Name = "m_comboBoxPrinterCaliStripType";
            this.m_comboBoxPrinterCaliStripType.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxPrinterCaliStripType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliStripType.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliStripType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliStripType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliStripType.ShowToolTip = true;
            this.m_comboBoxPrinterCaliStripType.UseBackColorForDisabledState = false;
            // 
            // m_labelPrinterCaliStripType
            // 
            resources.ApplyResources(this.m_labelPrinterCaliStripType, "m_labelPrinterCaliStripType");
            this.m_labelPrinterCaliStripType.Name = "m_labelPrinterCaliStripType";
            // 
            // m_labelPrinterCaliMeasurementDevice
            // 
            resources.ApplyResources(this.m_labelPrinterCaliMeasurementDevice, "m_labelPrinterCaliMeasurementDevice");
            this.m_labelPrinterCaliMeasurementDevice.Name = "m_labelPrinterCaliMeasurementDevice";
            // 
            // m_comboBoxPrinterCaliMeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxPrinterCaliMeasurementDevice, "m_comboBoxPrinterCaliMeasurementDevice");
            this.m_comboBoxPrinterCaliMeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliMeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliMeasurementDevice.BackColor = System.Drawing.Color.White;
            this.m_comboBoxPrinterCaliMeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliMeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPrinterCaliMeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliMeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxPrinterCaliMeasurementDevice.Name = "m_comboBoxPrinterCaliMeasurementDevice";
            this.m_comboBoxPrinterCaliMeasurementDevice.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliMeasurementDevice.ShowToolTip = true;
            this.m_comboBoxPrinterCaliMeasurementDevice.UseBackColorForDisabledState = false;
            // 
            // m_checkBoxPrinterCaliStrip
            // 
            resources.ApplyResources(this.m_checkBoxPrinterCaliStrip, "m_checkBoxPrinterCaliStrip");
            this.m_checkBoxPrinterCaliStrip.Checked = true;
            this.m_checkBoxPrinterCaliStrip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxPrinterCaliStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.m_checkBoxPrinterCaliStrip.Name = "m_checkBoxPrinterCaliStrip";
            this.m_checkBoxPrinterCaliStrip.UseVisualStyleBackColor = true;
            this.m_checkBoxPrinterCaliStrip.CheckedChanged += new System.EventHandler(this.m_checkBoxPrinterCaliStrip_CheckedChanged);
            // 
            // m_labelProofStripColorprofileName
            // 
            resources.ApplyResources(this.m_labelProofStripColorprofileName, "m_labelProofStripColorprofileName");
            this.m_labelProofStripColorprofileName.Name = "m_labelProofStripColorprofileName";
            // 
            // m_openFileBoxProofStripProfile
            // 
            resources.ApplyResources(this.m_openFileBoxProofStripProfile, "m_openFileBoxProofStripProfile");
            this.m_openFileBoxProofStripProfile.DefaultPathForOpenFileDlg = "";
            this.m_openFileBoxProofStripProfile.dialogDir = "";
            this.m_openFileBoxProofStripProfile.dialogFilename = "";
            this.m_openFileBoxProofStripProfile.dialogFilter = "";
            this.m_openFileBoxProofStripProfile.dialogTitle = "";
            this.m_openFileBoxProofStripProfile.EnableTextBox = true;
            this.m_openFileBoxProofStripProfile.ExtraValidator = null;
            this.m_openFileBoxProofStripProfile.fileName = "";
            this.m_openFileBoxProofStripProfile.FireOnlyIfExist = false;
            this.m_openFileBoxProofStripProfile.FullPathToolTip = false;
            this.m_openFileBoxProofStripProfile.Multiselect = false;
            this.m_openFileBoxProofStripProfile.Name = "m_openFileBoxProofStripProfile";
            this.m_openFileBoxProofStripProfile.onlyDialog = false;
            this.m_openFileBoxProofStripProfile.validateName = true;
            this.m_openFileBoxProofStripProfile.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.m_openFileBoxProofStripProfile_FileNameChanged);
            // 
            // JobStrips
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_openFileBoxProofStripProfile);
            this.Controls.Add(this.m_labelProofStripColorprofileName);
            this.Controls.Add(this.m_comboBoxPrinterCaliStripPosition);
            this.Controls.Add(this.m_labelPrinterCaliStripPosition);
            this.Controls.Add(this.m_comboBoxPrinterCaliStripType);
            this.Controls.Add(this.m_labelPrinterCaliStripType);
            this.Controls.Add(this.m_labelPrinterCaliMeasurementDevice);
            this.Controls.Add(this.m_comboBoxPrinterCaliMeasurementDevice);
            this.Controls.Add(this.m_checkBoxPrinterCaliStrip);
            this.Controls.Add(this.m_comboBoxProofStripPosition);
            this.Controls.Add(this.m_labelProofStripPosition);
            this.Controls.Add(this.m_comboBoxProofStripType);
            this.Controls.Add(this.m_labelProofStripType);
            this.Controls.Add(this.m_labelProofStripMeasurementDevice);
            this.Controls.Add(this.m_comboBoxProofStripMeasurementDevice);
            this.Controls.Add(this.m_checkBoxProofStrip);
            resources.ApplyResources(this, "$this");
            this.Name = "JobStrips";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox m_checkBoxProofStrip;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripMeasurementDevice;
        private System.Windows.Forms.Label m_labelProofStripMeasurementDevice;
        private System.Windows.Forms.Label m_labelProofStripType;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripType;
        private System.Windows.Forms.Label m_labelProofStripPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliStripPosition;
        private System.Windows.Forms.Label m_labelPrinterCaliStripPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliStripType;
        private System.Windows.Forms.Label m_labelPrinterCaliStripType;
        private System.Windows.Forms.Label m_labelPrinterCaliMeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliMeasurementDevice;
        private System.Windows.Forms.CheckBox m_checkBoxPrinterCaliStrip;
        private System.Windows.Forms.Label m_labelProofStripColorprofileName;
        private QUARORIO.Controls.OpenFileBox m_openFileBoxProofStripProfile;
    }
}
