namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    partial class HotfolderFastArea
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotfolderFastArea));
            this.tcHotfolderFastArea = new QUARORIO.Controls.QuarorioTabControl();
            this.SuspendLayout();
            // 
            // tcHotfolderFastArea
            // 
            resources.ApplyResources(this.tcHotfolderFastArea, "tcHotfolderFastArea");
            this.tcHotfolderFastArea.BackColor = System.Drawing.Color.Transparent;
            this.tcHotfolderFastArea.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.tcHotfolderFastArea.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tcHotfolderFastArea.HeaderColor = System.Drawing.Color.FromArgb(207, 226, 243);
            this.tcHotfolderFastArea.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.tcHotfolderFastArea.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tcHotfolderFastArea.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.tcHotfolderFastArea.HeaderItemHeight = 22;
            this.tcHotfolderFastArea.HeaderSelectedColor = System.Drawing.Color.White;
            this.tcHotfolderFastArea.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.tcHotfolderFastArea.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.tcHotfolderFastArea.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tcHotfolderFastArea.Name = "tcHotfolderFastArea";
            // 
            // HotfolderFastArea
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tcHotfolderFastArea);
            resources.ApplyResources(this, "$this");
            this.Name = "HotfolderFastArea";
            this.ResumeLayout(false);
        }

        private QUARORIO.Controls.QuarorioTabControl tcHotfolderFastArea;
    }
}
