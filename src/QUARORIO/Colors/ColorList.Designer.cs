namespace QUARORIO.Colors
{
    partial class ColorList
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorList));
            this.SuspendLayout();
            // 
            // ColorList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ColorList";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorList_Paint);
            this.SizeChanged += new System.EventHandler(this.ColorList_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
