namespace QUARORIO.Controls
{
    partial class QueueHeader
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _headerLeft;
        private System.Windows.Forms.Label _headerCenter;
        private System.Windows.Forms.Label _headerRight;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueHeader));
            this._headerLeft = new System.Windows.Forms.Label();
            this._headerCenter = new System.Windows.Forms.Label();
            this._headerRight = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _headerLeft
            // 
            resources.ApplyResources(this._headerLeft, "_headerLeft");
            this._headerLeft.BackColor = System.Drawing.Color.Transparent;
            this._headerLeft.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._headerLeft.Name = "_headerLeft";
            // 
            // _headerCenter
            // 
            resources.ApplyResources(this._headerCenter, "_headerCenter");
            this._headerCenter.BackColor = System.Drawing.Color.Transparent;
            this._headerCenter.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._headerCenter.Name = "_headerCenter";
            // 
            // _headerRight
            // 
            resources.ApplyResources(this._headerRight, "_headerRight");
            this._headerRight.BackColor = System.Drawing.Color.Transparent;
            this._headerRight.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._headerRight.Name = "_headerRight";
            // 
            // QueueHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._headerRight);
            this.Controls.Add(this._headerCenter);
            this.Controls.Add(this._headerLeft);
            resources.ApplyResources(this, "$this");
            this.MaximumSize = new System.Drawing.Size(5000, 24);
            this.MinimumSize = new System.Drawing.Size(24, 24);
            this.Name = "QueueHeader";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
