namespace QUARORIO.CP.GUIElements
{
    partial class SystemColorConversionPolicies
    {
        private System.ComponentModel.IContainer components;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl1;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl2;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl3;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl4;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.PictureBox pictureBoxInfo;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl6;
        private QUARORIO.CP.ColorConversion.ColorConversionControl _colorConversionControl5;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemColorConversionPolicies));
            this.panelInfo = new System.Windows.Forms.Panel();
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this._colorConversionControl4 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this._colorConversionControl3 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this._colorConversionControl2 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this._colorConversionControl1 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this._colorConversionControl6 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this._colorConversionControl5 = new QUARORIO.CP.ColorConversion.ColorConversionControl();
            this.panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.pictureBoxInfo);
            this.panelInfo.Controls.Add(this.labelInfo);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // pictureBoxInfo
            // 
            this.pictureBoxInfo.Image = QUARORIO.CP.Properties.Resources.CP05_icon_i_Information_Enabled;
            resources.ApplyResources(this.pictureBoxInfo, "pictureBoxInfo");
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            this.pictureBoxInfo.TabStop = false;
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.AutoEllipsis = true;
            this.labelInfo.Name = "labelInfo";
            // 
            // _colorConversionControl4
            // 
            this._colorConversionControl4.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl4.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl4, "_colorConversionControl4");
            this._colorConversionControl4.Name = "_colorConversionControl4";
            // 
            // _colorConversionControl3
            // 
            this._colorConversionControl3.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl3.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl3, "_colorConversionControl3");
            this._colorConversionControl3.Name = "_colorConversionControl3";
            // 
            // _colorConversionControl2
            // 
            this._colorConversionControl2.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl2.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl2, "_colorConversionControl2");
            this._colorConversionControl2.Name = "_colorConversionControl2";
            // 
            // _colorConversionControl1
            // 
            this._colorConversionControl1.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl1.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl1, "_colorConversionControl1");
            this._colorConversionControl1.Name = "_colorConversionControl1";
            // 
            // _colorConversionControl6
            // 
            this._colorConversionControl6.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl6.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl6, "_colorConversionControl6");
            this._colorConversionControl6.Name = "_colorConversionControl6";
            // 
            // _colorConversionControl5
            // 
            this._colorConversionControl5.BackColor = System.Drawing.Color.Transparent;
            this._colorConversionControl5.ColorConversionPolicyProperty = null;
            resources.ApplyResources(this._colorConversionControl5, "_colorConversionControl5");
            this._colorConversionControl5.Name = "_colorConversionControl5";
            // 
            // SystemColorConversionPolicies
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._colorConversionControl6);
            this.Controls.Add(this._colorConversionControl5);
            this.Controls.Add(this._colorConversionControl4);
            this.Controls.Add(this._colorConversionControl3);
            this.Controls.Add(this._colorConversionControl2);
            this.Controls.Add(this._colorConversionControl1);
            this.Controls.Add(this.panelInfo);
            this.Name = "SystemColorConversionPolicies";
            this.panelInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
