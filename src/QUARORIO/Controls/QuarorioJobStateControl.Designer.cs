namespace QUARORIO.Controls
{
    partial class QuarorioJobStateControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.quarorioJobOptionStateControl = new QuarorioJobOptionStateControl();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // quarorioJobOptionStateControl
            // 
            this.quarorioJobOptionStateControl.LablesFont = null;
            this.quarorioJobOptionStateControl.Location = new System.Drawing.Point(0, 3);
            this.quarorioJobOptionStateControl.Name = "quarorioJobOptionStateControl";
            this.quarorioJobOptionStateControl.SelectedState = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioJobOptionStateControl.Size = new System.Drawing.Size(307, 350);
            this.quarorioJobOptionStateControl.TabIndex = 0;
            this.quarorioJobOptionStateControl.UnselectedState = System.Drawing.Color.Black;
            // 
            // txtDescription
            // 
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Location = new System.Drawing.Point(338, 0);
            this.txtDescription.MaxLength = 10000000;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(302, 350);
            this.txtDescription.TabIndex = 1;
            // 
            // QuarorioJobStateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.quarorioJobOptionStateControl);
            this.Name = "QuarorioJobStateControl";
            this.Size = new System.Drawing.Size(640, 353);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QuarorioJobOptionStateControl quarorioJobOptionStateControl;
        private System.Windows.Forms.TextBox txtDescription;
    }
}
