namespace QUARORIO.Controls.CMYKColorPicker
{
    partial class ColorPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this._panelColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _panelColor
            // 
            this._panelColor.Location = new System.Drawing.Point(3, 23);
            this._panelColor.Name = "_panelColor";
            this._panelColor.Size = new System.Drawing.Size(129, 100);
            this._panelColor.TabIndex = 0;
            this._panelColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            // 
            // ColorPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._panelColor);
            this.Name = "ColorPanel";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorPanel_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Panel _panelColor;

        #endregion
    }
}
