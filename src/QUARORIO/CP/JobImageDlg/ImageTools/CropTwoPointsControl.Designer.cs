namespace QUARORIO.CP.JobImageDlg.ImageTools {
    partial class CropTwoPointsControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                DisposePrivate();

                if (components != null) {
                    components.Dispose();
                }
            }
                
            
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropTwoPointsControl));
            this._labelHeight = new System.Windows.Forms.Label();
            this._labelWidth = new System.Windows.Forms.Label();
            this._stringEditHeight = new QUARORIO.Controls.StringEdit();
            this._stringEditWidth = new QUARORIO.Controls.StringEdit();
            this._labelY = new System.Windows.Forms.Label();
            this._labelX = new System.Windows.Forms.Label();
            this._stringEditX = new QUARORIO.Controls.StringEdit();
            this._stringEditY = new QUARORIO.Controls.StringEdit();
            this.SuspendLayout();
            // 
            // _labelHeight
            // 
            resources.ApplyResources(this._labelHeight, "_labelHeight");
            this._labelHeight.ForeColor = System.Drawing.Color.Black;
            this._labelHeight.Name = "_labelHeight";
            // 
            // _labelWidth
            // 
            resources.ApplyResources(this._labelWidth, "_labelWidth");
            this._labelWidth.ForeColor = System.Drawing.Color.Black;
            this._labelWidth.Name = "_labelWidth";
            // 
            // _stringEditHeight
            // 
            resources.ApplyResources(this._stringEditHeight, "_stringEditHeight");
            this._stringEditHeight.BackColor = System.Drawing.Color.White;
            this._stringEditHeight.DisplayString = "mm";
            this._stringEditHeight.ForeColor = System.Drawing.Color.Black;
            this._stringEditHeight.InnerBackColor = System.Drawing.Color.White;
            this._stringEditHeight.Name = "_stringEditHeight";
            this._stringEditHeight.ReadOnly = false;
            this._stringEditHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _stringEditWidth
            // 
            resources.ApplyResources(this._stringEditWidth, "_stringEditWidth");
            this._stringEditWidth.BackColor = System.Drawing.Color.White;
            this._stringEditWidth.DisplayString = "mm";
            this._stringEditWidth.ForeColor = System.Drawing.Color.Black;
            this._stringEditWidth.InnerBackColor = System.Drawing.Color.White;
            this._stringEditWidth.Name = "_stringEditWidth";
            this._stringEditWidth.ReadOnly = false;
            this._stringEditWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _labelY
            // 
            resources.ApplyResources(this._labelY, "_labelY");
            this._labelY.ForeColor = System.Drawing.Color.Black;
            this._labelY.Name = "_labelY";
            // 
            // _labelX
            // 
            resources.ApplyResources(this._labelX, "_labelX");
            this._labelX.ForeColor = System.Drawing.Color.Black;
            this._labelX.Name = "_labelX";
            // 
            // _stringEditX
            // 
            resources.ApplyResources(this._stringEditX, "_stringEditX");
            this._stringEditX.BackColor = System.Drawing.Color.White;
            this._stringEditX.DisplayString = "mm";
            this._stringEditX.ForeColor = System.Drawing.Color.Black;
            this._stringEditX.InnerBackColor = System.Drawing.Color.White;
            this._stringEditX.Name = "_stringEditX";
            this._stringEditX.ReadOnly = false;
            this._stringEditX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _stringEditY
            // 
            resources.ApplyResources(this._stringEditY, "_stringEditY");
            this._stringEditY.BackColor = System.Drawing.Color.White;
            this._stringEditY.DisplayString = "mm";
            this._stringEditY.ForeColor = System.Drawing.Color.Black;
            this._stringEditY.InnerBackColor = System.Drawing.Color.White;
            this._stringEditY.Name = "_stringEditY";
            this._stringEditY.ReadOnly = false;
            this._stringEditY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // CropTwoPointsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._labelHeight);
            this.Controls.Add(this._labelWidth);
            this.Controls.Add(this._stringEditHeight);
            this.Controls.Add(this._stringEditWidth);
            this.Controls.Add(this._labelY);
            this.Controls.Add(this._labelX);
            this.Controls.Add(this._stringEditX);
            this.Controls.Add(this._stringEditY);
            resources.ApplyResources(this, "$this");
            this.Name = "CropTwoPointsControl";
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label _labelHeight;
        private System.Windows.Forms.Label _labelWidth;
        public QUARORIO.Controls.StringEdit _stringEditHeight;
        public QUARORIO.Controls.StringEdit _stringEditWidth;
        private System.Windows.Forms.Label _labelY;
        private System.Windows.Forms.Label _labelX;
        public QUARORIO.Controls.StringEdit _stringEditX;
        public QUARORIO.Controls.StringEdit _stringEditY;
    }
}
