using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.JobImageDlg.ImageTools {
    partial class CropWidthHeightControl {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropWidthHeightControl));
            this._labelHeight = new System.Windows.Forms.Label();
            this._labelWidth = new System.Windows.Forms.Label();
            this._stringEditWidth = new QUARORIO.Controls.StringEdit();
            this._stringEditHeight = new QUARORIO.Controls.StringEdit();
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
            // CropWidthHeightControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._labelHeight);
            this.Controls.Add(this._labelWidth);
            this.Controls.Add(this._stringEditWidth);
            this.Controls.Add(this._stringEditHeight);
            resources.ApplyResources(this, "$this");
            this.Name = "CropWidthHeightControl";
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label _labelHeight;
        private System.Windows.Forms.Label _labelWidth;
        public QUARORIO.Controls.StringEdit _stringEditWidth;
        public QUARORIO.Controls.StringEdit _stringEditHeight;
    }
}
