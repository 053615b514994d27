namespace QUARORIO.CP.Workflow
{
    partial class ScreenInputInputSettingsWFCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenInputInputSettingsWFCtrl));
            this.mProcessColoursLabel = new System.Windows.Forms.Label();
            this.mProcessColoursPanel = new System.Windows.Forms.Panel();
            this.mCustomProcessColoursRadioButton = new System.Windows.Forms.RadioButton();
            this.mAutoSearchProcessColoursComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mAutoSearchProcessColoursRadioButton = new System.Windows.Forms.RadioButton();
            this.mSpotColoursPanel = new System.Windows.Forms.Panel();
            this.mUseSpotAsSolidRadioButton = new System.Windows.Forms.RadioButton();
            this.mAutoSearchSpotColorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mSpotColoursLabel = new System.Windows.Forms.Label();
            this.mAutoSearchSpotColoursRadioButton = new System.Windows.Forms.RadioButton();
            this.mScreenSetPanel = new System.Windows.Forms.Panel();
            this.mProcessColoursPanel.SuspendLayout();
            this.mSpotColoursPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mProcessColoursLabel
            // 
            resources.ApplyResources(this.mProcessColoursLabel, "mProcessColoursLabel");
            this.mProcessColoursLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mProcessColoursLabel.Name = "mProcessColoursLabel";
            // 
            // mProcessColoursPanel
            // 
            resources.ApplyResources(this.mProcessColoursPanel, "mProcessColoursPanel");
            this.mProcessColoursPanel.Controls.Add(this.mCustomProcessColoursRadioButton);
            this.mProcessColoursPanel.Controls.Add(this.mAutoSearchProcessColoursComboBox);
            this.mProcessColoursPanel.Controls.Add(this.mProcessColoursLabel);
            this.mProcessColoursPanel.Controls.Add(this.mAutoSearchProcessColoursRadioButton);
            this.mProcessColoursPanel.Name = "mProcessColoursPanel";
            // 
            // mCustomProcessColoursRadioButton
            // 
            resources.ApplyResources(this.mCustomProcessColoursRadioButton, "mCustomProcessColoursRadioButton");
            this.mCustomProcessColoursRadioButton.Name = "mCustomProcessColoursRadioButton";
            this.mCustomProcessColoursRadioButton.TabStop = true;
            this.mCustomProcessColoursRadioButton.UseVisualStyleBackColor = true;
            // 
            // mAutoSearchProcessColoursComboBox
            // 
            resources.ApplyResources(this.mAutoSearchProcessColoursComboBox, "mAutoSearchProcessColoursComboBox");
            this.mAutoSearchProcessColoursComboBox.AutoAdjustItemHeight = false;
            this.mAutoSearchProcessColoursComboBox.AutoSizeDropDownWidth = true;
            this.mAutoSearchProcessColoursComboBox.BackColor = System.Drawing.Color.White;
            this.mAutoSearchProcessColoursComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mAutoSearchProcessColoursComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAutoSearchProcessColoursComboBox.ForeColor = System.Drawing.Color.Black;
            this.mAutoSearchProcessColoursComboBox.FormattingEnabled = true;
            this.mAutoSearchProcessColoursComboBox.Items.AddRange(new object[] {
            resources.GetString("mAutoSearchProcessColoursComboBox.Items"),
            resources.GetString("mAutoSearchProcessColoursComboBox.Items1"),
            resources.GetString("mAutoSearchProcessColoursComboBox.Items2")});
            this.mAutoSearchProcessColoursComboBox.Name = "mAutoSearchProcessColoursComboBox";
            this.mAutoSearchProcessColoursComboBox.ParentDatagridViewRowIndex = 0;
            this.mAutoSearchProcessColoursComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mAutoSearchProcessColoursComboBox.SeparatorHeight = 1;
            this.mAutoSearchProcessColoursComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mAutoSearchProcessColoursComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mAutoSearchProcessColoursComboBox.ShowToolTip = true;
            this.mAutoSearchProcessColoursComboBox.UseBackColorForDisabledState = false;
            this.mAutoSearchProcessColoursComboBox.SelectedIndexChanged += new System.EventHandler(this.ProcessColoursComboBoxSelectedIndexChanged);
            // 
            // mAutoSearchProcessColoursRadioButton
            // 
            resources.ApplyResources(this.mAutoSearchProcessColoursRadioButton, "mAutoSearchProcessColoursRadioButton");
            this.mAutoSearchProcessColoursRadioButton.Name = "mAutoSearchProcessColoursRadioButton";
            this.mAutoSearchProcessColoursRadioButton.TabStop = true;
            this.mAutoSearchProcessColoursRadioButton.UseVisualStyleBackColor = true;
            this.mAutoSearchProcessColoursRadioButton.CheckedChanged += new System.EventHandler(this.ProcessColoursRadioButtonsCheckedChanged);
            // 
            // mSpotColoursPanel
            // 
            resources.ApplyResources(this.mSpotColoursPanel, "mSpotColoursPanel");
            this.mSpotColoursPanel.Controls.Add(this.mUseSpotAsSolidRadioButton);
            this.mSpotColoursPanel.Controls.Add(this.mAutoSearchSpotColorComboBox);
            this.mSpotColoursPanel.Controls.Add(this.mSpotColoursLabel);
            this.mSpotColoursPanel.Controls.Add(this.mAutoSearchSpotColoursRadioButton);
            this.mSpotColoursPanel.Name = "mSpotColoursPanel";
            // 
            // mUseSpotAsSolidRadioButton
            // 
            resources.ApplyResources(this.mUseSpotAsSolidRadioButton, "mUseSpotAsSolidRadioButton");
            this.mUseSpotAsSolidRadioButton.Name = "mUseSpotAsSolidRadioButton";
            this.mUseSpotAsSolidRadioButton.TabStop = true;
            this.mUseSpotAsSolidRadioButton.UseVisualStyleBackColor = true;
            // 
            // mAutoSearchSpotColorComboBox
            // 
            resources.ApplyResources(this.mAutoSearchSpotColorComboBox, "mAutoSearchSpotColorComboBox");
            this.mAutoSearchSpotColorComboBox.AutoAdjustItemHeight = false;
            this.mAutoSearchSpotColorComboBox.AutoSizeDropDownWidth = true;
            this.mAutoSearchSpotColorComboBox.BackColor = System.Drawing.Color.White;
            this.mAutoSearchSpotColorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mAutoSearchSpotColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAutoSearchSpotColorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mAutoSearchSpotColorComboBox.FormattingEnabled = true;
            this.mAutoSearchSpotColorComboBox.Items.AddRange(new object[] {
            resources.GetString("mAutoSearchSpotColorComboBox.Items"),
            resources.GetString("mAutoSearchSpotColorComboBox.Items1"),
            resources.GetString("mAutoSearchSpotColorComboBox.Items2")});
            this.mAutoSearchSpotColorComboBox.Name = "mAutoSearchSpotColorComboBox";
            this.mAutoSearchSpotColorComboBox.ParentDatagridViewRowIndex = 0;
            this.mAutoSearchSpotColorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mAutoSearchSpotColorComboBox.SeparatorHeight = 1;
            this.mAutoSearchSpotColorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mAutoSearchSpotColorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mAutoSearchSpotColorComboBox.ShowToolTip = true;
            this.mAutoSearchSpotColorComboBox.UseBackColorForDisabledState = false;
            this.mAutoSearchSpotColorComboBox.SelectedIndexChanged += new System.EventHandler(this.SpotColorComboBoxSelectedIndexChanged);
            // 
            // mSpotColoursLabel
            // 
            resources.ApplyResources(this.mSpotColoursLabel, "mSpotColoursLabel");
            this.mSpotColoursLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mSpotColoursLabel.Name = "mSpotColoursLabel";
            // 
            // mAutoSearchSpotColoursRadioButton
            // 
            resources.ApplyResources(this.mAutoSearchSpotColoursRadioButton, "mAutoSearchSpotColoursRadioButton");
            this.mAutoSearchSpotColoursRadioButton.Name = "mAutoSearchSpotColoursRadioButton";
            this.mAutoSearchSpotColoursRadioButton.TabStop = true;
            this.mAutoSearchSpotColoursRadioButton.UseVisualStyleBackColor = true;
            this.mAutoSearchSpotColoursRadioButton.CheckedChanged += new System.EventHandler(this.SpotColoursRadioButtonsCheckedChanged);
            // 
            // mScreenSetPanel
            // 
            resources.ApplyResources(this.mScreenSetPanel, "mScreenSetPanel");
            this.mScreenSetPanel.Name = "mScreenSetPanel";
            // 
            // ScreenInputInputSettingsWFCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mScreenSetPanel);
            this.Controls.Add(this.mSpotColoursPanel);
            this.Controls.Add(this.mProcessColoursPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "ScreenInputInputSettingsWFCtrl";
            this.mProcessColoursPanel.ResumeLayout(false);
            this.mProcessColoursPanel.PerformLayout();
            this.mSpotColoursPanel.ResumeLayout(false);
            this.mSpotColoursPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label mProcessColoursLabel;
        private System.Windows.Forms.Panel mProcessColoursPanel;
        private System.Windows.Forms.RadioButton mCustomProcessColoursRadioButton;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mAutoSearchProcessColoursComboBox;
        private System.Windows.Forms.RadioButton mAutoSearchProcessColoursRadioButton;
        private System.Windows.Forms.Panel mSpotColoursPanel;
        private System.Windows.Forms.RadioButton mUseSpotAsSolidRadioButton;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mAutoSearchSpotColorComboBox;
        private System.Windows.Forms.Label mSpotColoursLabel;
        private System.Windows.Forms.RadioButton mAutoSearchSpotColoursRadioButton;
        private System.Windows.Forms.Panel mScreenSetPanel;
    }
}
