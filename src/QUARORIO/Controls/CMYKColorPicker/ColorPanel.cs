/*
 * Shows a CMYK color as the background of an inner panel inset inside a user control, with an
 * optional dotted selection frame around it. Each C, M, Y or K setter writes one component of the
 * stored BraraNexCMYK and then recomputes the inner panel's BackColor by casting to BraraNex, so
 * the swatch follows every change. A new Gap is not applied when it is set but on the next paint,
 * which calls SetGap before drawing the frame. Clicks on either the control or the inner panel
 * raise OnMouseClickEvent.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Colors;
using QUARORIO.Tools;

#endregion

namespace QUARORIO.Controls.CMYKColorPicker
{
    public partial class ColorPanel : UserControl
    {
        #region Fields

        private bool _IsSelected;
        private int _gap = 4;
        /// <summary>
        /// Starts as 0, 0, 0, 100, which matches the DefaultValue attributes on C, M, Y and K
        /// below.
        /// </summary>
        private BraraNexCMYK _color = new BraraNexCMYK(0, 0, 0, 100); 
        #endregion

        #region Constructors

        public ColorPanel()
        {
            InitializeComponent();
            _panelColor.BackColor = ((BraraNex)_color).Color;
       }
        #endregion

        /// <summary>
        /// Places the inner panel gap-1 pixels from each edge; with Gap 4 and a 50 by 30 control it
        /// sits at (3, 3) with size 44 by 24, leaving a 3 pixel ring for the selection frame.
        /// </summary>
        private void SetGap()
        {
            Rectangle r = _panelColor.Bounds;
            r.X = _gap - 1;
            r.Y = _gap - 1;
            r.Width = this.Width - 2 * _gap + 2;
            r.Height = this.Height - 2 * _gap + 2;
            _panelColor.Bounds = r;
        }

        #region Properties
        
        [DefaultValue(4)]
        public int Gap
        {
            get { return _gap; }
            set
            {
                // Values below 3 are ignored without error, so Gap never drops under 3.
                if (value >= 3)
                {
                    if (value != _gap)
                    {
                        _gap = value;
                        this.Invalidate(false);
                    }
                }
            }
        }


        [DefaultValue(typeof(double), "0")]
        public double C
        {
            get
            {
                return ((BraraNexCMYK)_color).C;
            }
            set
            {
                ((BraraNexCMYK)_color).C = value;
                _panelColor.BackColor = ((BraraNex)_color).Color;
            }
        }


        [DefaultValue(typeof(double), "0")]
        public double M
        {
            get
            {
                return ((BraraNexCMYK)_color).M;
            }
            set
            {
                ((BraraNexCMYK)_color).M = value;
                _panelColor.BackColor = ((BraraNex)_color).Color;
            }
        }

        [DefaultValue(typeof(double), "0")]
        public double Y
        {
            get
            {
                return ((BraraNexCMYK)_color).Y;
            }
            set
            {
                ((BraraNexCMYK)_color).Y = value;
                _panelColor.BackColor = ((BraraNex)_color).Color;
            }
        }

        [DefaultValue(typeof(double), "100")]
        public double K
        {
            get
            {
                return ((BraraNexCMYK)_color).K;
            }
            set
            {
                ((BraraNexCMYK)_color).K = value;
                _panelColor.BackColor = ((BraraNex)_color).Color;
            }
        }        

        [Browsable(false)]
        public BraraNexCMYK Color
        {
            get 
            {
                return _color;
            }
            set
            {
                // Replacing the whole color needs the same BackColor refresh as the
                // single-component setters, or the swatch would keep the old color.
                _color = value;
                _panelColor.BackColor = ((BraraNex)_color).Color;
            }
        }
        #endregion

        #region Properties public

        [DefaultValue(false)]
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (value != _IsSelected)
                {
                    _IsSelected = value;
                    this.Invalidate(false);
                }
            }
        }
        #endregion

        #region Event Handlers

        private void ColorPanel_Paint(object sender, PaintEventArgs e)
        {
            SetGap();

            if (_IsSelected)
            {
                using (Pen pen = new Pen(this.ForeColor))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    // Integer division puts the frame 1 pixel in for Gap 4 or 5; for Gap 4 it
                    // spans Width-3 pixels, ending at Width-2, between the inner panel and the
                    // control edge.
                    e.Graphics.DrawRectangle(pen, (_gap / 2 - 1), (_gap / 2 - 1),
                        this.Width - _gap+1, this.Height - _gap+1);
                }
            }
        }

        #endregion

        public event EventHandler<EventArgs> OnMouseClickEvent;
        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            // Sender is this control, not the inner panel, and the mouse details are dropped, so
            // subscribers cannot tell which part or button was clicked.
            EventsHelper.FireAsync(OnMouseClickEvent, this, EventArgs.Empty);
        }
    }
}
