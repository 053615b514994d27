namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    partial class FilesCellFastArea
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilesCellFastArea));
            this.tcFilesCellFastArea = new QUARORIO.Controls.QuarorioTabControl();
            this.SuspendLayout();
            // 
            // tcFilesCellFastArea
            // 
            resources.ApplyResources(this.tcFilesCellFastArea, "tcFilesCellFastArea");
            this.tcFilesCellFastArea.BackColor = System.Drawing.Color.Transparent;
            this.tcFilesCellFastArea.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.tcFilesCellFastArea.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tcFilesCellFastArea.HeaderColor = System.Drawing.Color.FromArgb(207, 226, 243);
            this.tcFilesCellFastArea.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.tcFilesCellFastArea.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tcFilesCellFastArea.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.tcFilesCellFastArea.HeaderItemHeight = 22;
            this.tcFilesCellFastArea.HeaderSelectedColor = System.Drawing.Color.White;
            this.tcFilesCellFastArea.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.tcFilesCellFastArea.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.tcFilesCellFastArea.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tcFilesCellFastArea.Name = "tcFilesCellFastArea";
            // 
            // FilesCellFastArea
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tcFilesCellFastArea);
            resources.ApplyResources(this, "$this");
            this.Name = "FilesCellFastArea";
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl tcFilesCellFastArea;
    }
}
