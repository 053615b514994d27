/*
 * Base user control that draws a light blue two-pixel rectangle inset from its edges over the
 * normal paint, and opens context help when F1 is pressed. InitData sets up the pen and the on/off
 * flag before the designer code runs. OnPaint then draws the rectangle only while DrawInnerBorder
 * is true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CPTypes.SpotColors;
using System.Drawing.Drawing2D;
using BasicTools.Help;

namespace QUARORIO.CP.Dialogs
{
    public class QuarorioBaseSpotColorControl : UserControl
    {
        #region Members

        /// <summary>
        /// Created once in InitData and reused on every paint. Its Width also shrinks the rectangle
        /// computed in PaintInnerBorder.
        /// </summary>
        private Pen _innerBorderPen;
        private Boolean _drawInnerBorder;

        #endregion

        #region Properties

        [Description("Gets or sets a value indicating whether to draw inner border.")]
        [Bindable(false)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Localizable(false)]
        public Boolean DrawInnerBorder
        {
            get { return _drawInnerBorder; }
            set { _drawInnerBorder = value; }
        }

        [Description("Gets or sets the color of the inner border.")]
        [Bindable(false)]
        [Category("Appearance")]
        [Localizable(false)]
        public Color InnerBorderColor
        {
            get { return _innerBorderPen.Color; }
            set { _innerBorderPen.Color = value; }
        }
        #endregion

        #region Constructors

        public QuarorioBaseSpotColorControl()
        {
            InitData();
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        private void InitData()
        {
            // Turns on custom, double-buffered painting done entirely in WM_PAINT, so the border
            // is drawn over the background without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            _innerBorderPen = new Pen(Color.FromArgb(174, 198, 222), 2);
            _drawInnerBorder = true;
         }

        /// <summary>
        /// The base paint runs first, so the border is drawn on top of whatever it painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            PaintInnerBorder(e.Graphics);
        }

        private void PaintInnerBorder(Graphics g)
        {
          
            if (_drawInnerBorder)
            {
                // The left and top offsets are fixed at 19 and 33 pixels. For a 400×300 control
                // and the 2-pixel pen, this gives a 362×230 rectangle that ends at x 381 and y
                // 263.
                Rectangle innerBorderRect = new Rectangle(19, 33, Size.Width - (int)_innerBorderPen.Width - 36, Size.Height - 68 - (int)_innerBorderPen.Width);
                g.DrawRectangle(_innerBorderPen, innerBorderRect);
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // F1 is consumed here by returning true, so no child control also handles it. All
            // other keys go on to the base processing.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        #endregion

        #region GENERATED CODE
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioBaseSpotColorControl));
            this.SuspendLayout();
            // 
            // QuarorioBaseSpotColorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "QuarorioBaseSpotColorControl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
