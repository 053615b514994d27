/*
 * Shows an ordered list of text levels as a horizontal breadcrumb strip. Each level becomes an
 * auto-sized label, and a picture box drawing a small filled triangle sits between neighbouring
 * labels. Add and AddRange append to the shared level list and then rebuild every child control
 * from scratch, resizing the control to fit. The font captured right after designer initialisation
 * is the default that the designer serialisation and reset methods compare against.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// Control that displays a navigation path of levels.
    /// </summary>
    public class NaviPathControl : UserControl
    {
      #region Members

        /// <summary>
        /// Placeholder levels that the constructor adds, so a fresh control shows two labels with
        /// one arrow between them.
        /// </summary>
        const string LEVEL1_STR = "level 1";
        const string LEVEL2_STR = "level 2";

        List<string> _levels;

        readonly Font _defaultFont = null;

        private System.ComponentModel.IContainer components;

      #endregion

      #region Constructor

	    public NaviPathControl()
	    {
    	    InitializeComponent();

            // Captured after InitializeComponent has applied the resources, so the default is the
            // resource font rather than an inherited one.
            _defaultFont = Font;
            _levels = new List<string>();
            Add(LEVEL1_STR);
            Add(LEVEL2_STR);
	    }
      #endregion

     #region Class Implementation

        void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        [AmbientValue( null )]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// The WinForms designer finds this method by its naming pattern; the font is written to
        /// designer code only when it differs from the one captured in the constructor.
        /// </summary>
        bool ShouldSerializeFont()
        {
            return !base.Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            base.Font = _defaultFont;
        }

        #region public operations

        public void Clear()
        {
            _levels.Clear();
        }

        public void Add(string level)
        {
            // Null or empty levels are dropped without a rebuild, so no blank label or stray arrow
            // appears.
            if (string.IsNullOrEmpty(level))
            {
                return;
            }
            _levels.Add(level);

            RecreateLabels();
        }

        public void AddRange(List<string> levels)
        {
            if (levels == null)
            {
                return;
            }
            _levels.AddRange(levels);
            RecreateLabels();
        }

        #endregion

        void RecreateLabels()
        {
            SuspendLayout();

            // clean controls
            Control[] ctrls = new Control[Controls.Count];
            // Children are copied to an array first so that disposing them cannot change the
            // collection being enumerated.
            Controls.CopyTo(ctrls, 0);
            foreach(Control ctrl in ctrls)
            {
                ctrl.Dispose();
            }
            Controls.Clear();

            int curX = 0;
            int labelHeight = 0;

            foreach(string lvl in _levels)
            {
                // An arrow goes before every label except the first, and its square side is the
                // previous label's height. Example with labels 40 wide and 13 high: the first
                // label is at 0 and curX becomes 50; a 13 by 13 arrow is at 50 and curX becomes
                // 73; the second label is at 73 and curX becomes 123.
                if (curX > 0)
                {
                    // create arrow
                    PictureBox p = new PictureBox();
                    p.Location = new Point(curX, 0);
                    p.Size = new Size(labelHeight, labelHeight);
                    p.Paint += new PaintEventHandler(picbox_Paint);
                    curX += p.Width + 10;

                    Controls.Add(p);                    
                }
                Label label = new Label();
                label.AutoSize = true;
                label.Text = lvl;
                label.Location = new Point(curX, 0);
                Controls.Add(label);

                curX += label.Width + 10;
                labelHeight =  label.Height;

            }
            // The width includes the trailing 10-pixel gap after the last label, and it becomes 0
            // when there are no levels.
            Width = curX;

            ResumeLayout();
            Refresh();
        }

        void picbox_Paint(object sender, PaintEventArgs e)
        {
            Point p1 = new Point(0, 0);
            // The three points form a triangle pointing right, filled in the control's ForeColor.
            // For a 13 by 13 area they are (0,0), (0,13) and (13,6), because integer division
            // halves the height.
            Point p2 = new Point(0, e.ClipRectangle.Height);
            Point p3 = new Point(e.ClipRectangle.Width, e.ClipRectangle.Height / 2);

            Point[] ps = new Point[]{p1, p2, p3};

            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.FillPolygon(brush, ps);
            }


        }

      #endregion

      #region Component Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
        if ( disposing )
        {
            // Managed cleanup runs only when disposing is true; the captured default font is
            // disposed there before the designer components.
            DisposePrivate();
	    if (components != null) 
	    {
		components.Dispose();
	    }
        }
        base.Dispose( disposing );
      }

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NaviPathControl));
	this.SuspendLayout();
	// 
	// NaviPathControl
	// 
	resources.ApplyResources(this, "$this");
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
	this.BackColor = System.Drawing.Color.Transparent;
	this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(186)))));
	this.Name = "NaviPathControl";
	this.ResumeLayout(false);

      }

        #endregion
    }
}
