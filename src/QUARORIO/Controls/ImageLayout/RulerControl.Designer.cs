namespace QUARORIO.Controls.ImageLayout
{
    partial class RulerControl
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RulerControl));
            this.SuspendLayout();
            // 
            // RulerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "RulerControl";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.RulerControl_Paint);
            this.Resize += new System.EventHandler(this.RulerControl_Resize);
            this.ResumeLayout(false);

        }
    }
}
