/*
 * A WinForms user control that groups four edit fields, one for each crop border side, each
 * starting with the display string "mm" and laid out from resources. Unit writes one display
 * string into all four fields and reads it back from the bottom field. The font in place after
 * InitializeComponent is kept as the default: ShouldSerializeFont compares against it, ResetFont
 * restores it, and Dispose releases it along with the designer container.
 */
using System.Drawing;
using System.Windows.Forms;


namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    public class CropBorderControl : UserControl
    {
        #region Private Members
        private Font _defaultFont;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        //
        // Private methods
        //
        private void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        private System.Windows.Forms.Label _labelRight;
        private System.Windows.Forms.Label _labelLeft;
        public QUARORIO.Controls.StringEdit _stringEditRight;
        public QUARORIO.Controls.StringEdit _stringEditLeft;
        private System.Windows.Forms.Label _labelBottom;
        private System.Windows.Forms.Label _labelTop;
        public QUARORIO.Controls.StringEdit _stringEditTop;
        public QUARORIO.Controls.StringEdit _stringEditBottom;

        #region Construction
        public CropBorderControl()
        {
            InitializeComponent();
            // Captured after InitializeComponent so that the default includes any font applied
            // from resources.
            _defaultFont = Font;
        }
        #endregion

        #region Properties
        public override System.Drawing.Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        public string Unit 
        {
            // The setter writes all four fields alike, so the bottom field stands for them all;
            // writing directly to one public field would break that.
            get { return _stringEditBottom.DisplayString; }
            set
            {
                _stringEditBottom.DisplayString = value;
                _stringEditLeft.DisplayString = value;
                _stringEditRight.DisplayString = value;
                _stringEditTop.DisplayString = value;
            } 
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only when this is true, which skips them on the
            // finalizer path.
            if (disposing)
            {
                DisposePrivate();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropBorderControl));
            this._labelRight = new System.Windows.Forms.Label();
            this._labelLeft = new System.Windows.Forms.Label();
            this._stringEditRight = new QUARORIO.Controls.StringEdit();
            this._stringEditLeft = new QUARORIO.Controls.StringEdit();
            this._labelBottom = new System.Windows.Forms.Label();
            this._labelTop = new System.Windows.Forms.Label();
            this._stringEditTop = new QUARORIO.Controls.StringEdit();
            this._stringEditBottom = new QUARORIO.Controls.StringEdit();
            this.SuspendLayout();
            // 
            // _labelRight
            // 
            resources.ApplyResources(this._labelRight, "_labelRight");
            this._labelRight.BackColor = System.Drawing.Color.Transparent;
            this._labelRight.ForeColor = System.Drawing.Color.Black;
            this._labelRight.Name = "_labelRight";
            // 
            // _labelLeft
            // 
            resources.ApplyResources(this._labelLeft, "_labelLeft");
            this._labelLeft.BackColor = System.Drawing.Color.Transparent;
            this._labelLeft.ForeColor = System.Drawing.Color.Black;
            this._labelLeft.Name = "_labelLeft";
            // 
            // _stringEditRight
            // 
            resources.ApplyResources(this._stringEditRight, "_stringEditRight");
            this._stringEditRight.BackColor = System.Drawing.Color.Transparent;
            this._stringEditRight.DisplayString = "mm";
            this._stringEditRight.ForeColor = System.Drawing.Color.Black;
            this._stringEditRight.InnerBackColor = System.Drawing.Color.White;
            this._stringEditRight.Name = "_stringEditRight";
            this._stringEditRight.ReadOnly = false;
            this._stringEditRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _stringEditLeft
            // 
            resources.ApplyResources(this._stringEditLeft, "_stringEditLeft");
            this._stringEditLeft.BackColor = System.Drawing.Color.Transparent;
            this._stringEditLeft.DisplayString = "mm";
            this._stringEditLeft.ForeColor = System.Drawing.Color.Black;
            this._stringEditLeft.InnerBackColor = System.Drawing.Color.White;
            this._stringEditLeft.Name = "_stringEditLeft";
            this._stringEditLeft.ReadOnly = false;
            this._stringEditLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _labelBottom
            // 
            resources.ApplyResources(this._labelBottom, "_labelBottom");
            this._labelBottom.BackColor = System.Drawing.Color.Transparent;
            this._labelBottom.ForeColor = System.Drawing.Color.Black;
            this._labelBottom.Name = "_labelBottom";
            // 
            // _labelTop
            // 
            resources.ApplyResources(this._labelTop, "_labelTop");
            this._labelTop.BackColor = System.Drawing.Color.Transparent;
            this._labelTop.ForeColor = System.Drawing.Color.Black;
            this._labelTop.Name = "_labelTop";
            // 
            // _stringEditTop
            // 
            resources.ApplyResources(this._stringEditTop, "_stringEditTop");
            this._stringEditTop.BackColor = System.Drawing.Color.Transparent;
            this._stringEditTop.DisplayString = "mm";
            this._stringEditTop.ForeColor = System.Drawing.Color.Black;
            this._stringEditTop.InnerBackColor = System.Drawing.Color.White;
            this._stringEditTop.Name = "_stringEditTop";
            this._stringEditTop.ReadOnly = false;
            this._stringEditTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _stringEditBottom
            // 
            resources.ApplyResources(this._stringEditBottom, "_stringEditBottom");
            this._stringEditBottom.BackColor = System.Drawing.Color.Transparent;
            this._stringEditBottom.DisplayString = "mm";
            this._stringEditBottom.ForeColor = System.Drawing.Color.Black;
            this._stringEditBottom.InnerBackColor = System.Drawing.Color.White;
            this._stringEditBottom.Name = "_stringEditBottom";
            this._stringEditBottom.ReadOnly = false;
            this._stringEditBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // CropBorderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._labelRight);
            this.Controls.Add(this._labelLeft);
            this.Controls.Add(this._stringEditRight);
            this.Controls.Add(this._stringEditLeft);
            this.Controls.Add(this._labelBottom);
            this.Controls.Add(this._labelTop);
            this.Controls.Add(this._stringEditTop);
            this.Controls.Add(this._stringEditBottom);
            resources.ApplyResources(this, "$this");
            this.Name = "CropBorderControl";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
