namespace QUARORIO.Controls
{
    partial class ButtonTabControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mLeftLabel;
        private QuarorioNavigationToolbarControl mNavigationToolbarControl;
        private System.Windows.Forms.Panel mPanel;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonTabControl));
            this.mLeftLabel = new System.Windows.Forms.Label();
            this.mPanel = new System.Windows.Forms.Panel();
            this.mNavigationToolbarControl = new QuarorioNavigationToolbarControl();
            this.SuspendLayout();
            // 
            // mLeftLabel
            // 
            this.mLeftLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.mLeftLabel, "mLeftLabel");
            this.mLeftLabel.Name = "mLeftLabel";
            // 
            // mPanel
            // 
            resources.ApplyResources(this.mPanel, "mPanel");
            this.mPanel.Name = "mPanel";
            // 
            // mNavigationToolbarControl
            // 
            this.mNavigationToolbarControl.BackActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mNavigationToolbarControl.BackIdleColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mNavigationToolbarControl.ButtonListBottom = 34;
            this.mNavigationToolbarControl.ButtonListLeft = 8;
            this.mNavigationToolbarControl.ButtonListRight = 13;
            this.mNavigationToolbarControl.ButtonListTop = 55;
            this.mNavigationToolbarControl.ContextScopeLeftColor = System.Drawing.Color.Transparent;
            this.mNavigationToolbarControl.ContextScopeRightColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mNavigationToolbarControl, "mNavigationToolbarControl");
            this.mNavigationToolbarControl.IsActive = false;
            this.mNavigationToolbarControl.Name = "mNavigationToolbarControl";
            this.mNavigationToolbarControl.OuterFrame = false;
            this.mNavigationToolbarControl.OuterFrameActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(156)))), ((int)(((byte)(173)))));
            this.mNavigationToolbarControl.OuterFrameIdleColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(156)))), ((int)(((byte)(173)))));
            this.mNavigationToolbarControl.ShadowGroup = true;
            this.mNavigationToolbarControl.ShadowWidth = 6;
            this.mNavigationToolbarControl.ShowContextScope = true;
            this.mNavigationToolbarControl.StickButtons = false;
            this.mNavigationToolbarControl.TabEffect = false;
            this.mNavigationToolbarControl.TabEffectColor = System.Drawing.Color.White;
            this.mNavigationToolbarControl.TabStop = false;
            this.mNavigationToolbarControl.Title = "";
            this.mNavigationToolbarControl.TitleActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(186)))));
            this.mNavigationToolbarControl.TitleActiveFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mNavigationToolbarControl.TitleDistTop = 13;
            this.mNavigationToolbarControl.TitleIdleColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mNavigationToolbarControl.TitleIdleFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            // 
            // ButtonTabControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mPanel);
            this.Controls.Add(this.mNavigationToolbarControl);
            this.Controls.Add(this.mLeftLabel);
            this.Name = "ButtonTabControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
