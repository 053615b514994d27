namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    partial class WFStripControl
    {
        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip1Position;
        private System.Windows.Forms.Label m_labelStrip1Position;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip1Type;
        private System.Windows.Forms.Label m_labelStrip1Type;
        private System.Windows.Forms.Label m_labelStrip1MeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip1MeasurementDevice;
        private System.Windows.Forms.CheckBox m_checkBoxStrip1;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip2Position;
        private System.Windows.Forms.Label m_labelStrip2Position;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip2StripType;
        private System.Windows.Forms.Label m_labelStrip2StripType;
        private System.Windows.Forms.Label m_labelStrip2MeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip2MeasurementDevice;
        private System.Windows.Forms.CheckBox m_checkBoxStrip2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFStripControl));
            this.m_comboBoxStrip1Position = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip1Position = new System.Windows.Forms.Label();
            this.m_comboBoxStrip1Type = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip1Type = new System.Windows.Forms.Label();
            this.m_labelStrip1MeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxStrip1MeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxStrip1 = new System.Windows.Forms.CheckBox();
            this.m_comboBoxStrip2Position = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip2Position = new System.Windows.Forms.Label();
            this.m_comboBoxStrip2StripType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip2StripType = new System.Windows.Forms.Label();
            this.m_labelStrip2MeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxStrip2MeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxStrip2 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_comboBoxStrip1Position
            // 
            resources.ApplyResources(this.m_comboBoxStrip1Position, "m_comboBoxStrip1Position");
            this.m_comboBoxStrip1Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1Position.FormattingEnabled = true;
            this.m_comboBoxStrip1Position.Name = "m_comboBoxStrip1Position";
            // 
            // m_labelStrip1Position
            // 
            resources.ApplyResources(this.m_labelStrip1Position, "m_labelStrip1Position");
            this.m_labelStrip1Position.Name = "m_labelStrip1Position";
            // 
            // m_comboBoxStrip1Type
            // 
            resources.ApplyResources(this.m_comboBoxStrip1Type, "m_comboBoxStrip1Type");
            this.m_comboBoxStrip1Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1Type.FormattingEnabled = true;
            this.m_comboBoxStrip1Type.Name = "m_comboBoxStrip1Type";
            // 
            // m_labelStrip1Type
            // 
            resources.ApplyResources(this.m_labelStrip1Type, "m_labelStrip1Type");
            this.m_labelStrip1Type.Name = "m_labelStrip1Type";
            // 
            // m_labelStrip1MeasurementDevice
            // 
            resources.ApplyResources(this.m_labelStrip1MeasurementDevice, "m_labelStrip1MeasurementDevice");
            this.m_labelStrip1MeasurementDevice.Name = "m_labelStrip1MeasurementDevice";
            // 
            // m_comboBoxStrip1MeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxStrip1MeasurementDevice, "m_comboBoxStrip1MeasurementDevice");
            this.m_comboBoxStrip1MeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1MeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxStrip1MeasurementDevice.Name = "m_comboBoxStrip1MeasurementDevice";
            // 
            // m_checkBoxStrip1
            // 
            resources.ApplyResources(this.m_checkBoxStrip1, "m_checkBoxStrip1");
            this.m_checkBoxStrip1.Checked = true;
            this.m_checkBoxStrip1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxStrip1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.m_checkBoxStrip1.Name = "m_checkBoxStrip1";
            this.m_checkBoxStrip1.UseVisualStyleBackColor = true;
            // 
            // m_comboBoxStrip2Position
            // 
            resources.ApplyResources(this.m_comboBoxStrip2Position, "m_comboBoxStrip2Position");
            this.m_comboBoxStrip2Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2Position.FormattingEnabled = true;
            this.m_comboBoxStrip2Position.Name = "m_comboBoxStrip2Position";
            // 
            // m_labelStrip2Position
            // 
            resources.ApplyResources(this.m_labelStrip2Position, "m_labelStrip2Position");
            this.m_labelStrip2Position.Name = "m_labelStrip2Position";
            // 
            // m_comboBoxStrip2StripType
            // 
            resources.ApplyResources(this.m_comboBoxStrip2StripType, "m_comboBoxStrip2StripType");
            this.m_comboBoxStrip2StripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2StripType.FormattingEnabled = true;
            this.m_comboBoxStrip2StripType.Name = "m_comboBoxStrip2StripType";
            // 
            // m_labelStrip2StripType
            // 
            resources.ApplyResources(this.m_labelStrip2StripType, "m_labelStrip2StripType");
            this.m_labelStrip2StripType.Name = "m_labelStrip2StripType";
            // 
            // m_labelStrip2MeasurementDevice
            // 
            resources.ApplyResources(this.m_labelStrip2MeasurementDevice, "m_labelStrip2MeasurementDevice");
            this.m_labelStrip2MeasurementDevice.Name = "m_labelStrip2MeasurementDevice";
            // 
            // m_comboBoxStrip2MeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxStrip2MeasurementDevice, "m_comboBoxStrip2MeasurementDevice");
            this.m_comboBoxStrip2MeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2MeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxStrip2MeasurementDevice.Name = "m_comboBoxStrip2MeasurementDevice";
            // 
            // m_checkBoxStrip2
            // 
            resources.ApplyResources(this.m_checkBoxStrip2, "m_checkBoxStrip2");
            this.m_checkBoxStrip2.Checked = true;
            this.m_checkBoxStrip2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxStrip2.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.m_checkBoxStrip2.Name = "m_checkBoxStrip2";
            this.m_checkBoxStrip2.UseVisualStyleBackColor = true;
            // 
            // WFStripControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_comboBoxStrip2Position);
            this.Controls.Add(this.m_labelStrip2Position);
            this.Controls.Add(this.m_comboBoxStrip2StripType);
            this.Controls.Add(this.m_labelStrip2StripType);
            this.Controls.Add(this.m_labelStrip2MeasurementDevice);
            this.Controls.Add(this.m_comboBoxStrip2MeasurementDevice);
            this.Controls.Add(this.m_checkBoxStrip2);
            this.Controls.Add(this.m_comboBoxStrip1Position);
            this.Controls.Add(this.m_labelStrip1Position);
            this.Controls.Add(this.m_comboBoxStrip1Type);
            this.Controls.Add(this.m_labelStrip1Type);
            this.Controls.Add(this.m_labelStrip1MeasurementDevice);
            this.Controls.Add(this.m_comboBoxStrip1MeasurementDevice);
            this.Controls.Add(this.m_checkBoxStrip1);
            resources.ApplyResources(this, "$this");
            this.Name = "StripControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
