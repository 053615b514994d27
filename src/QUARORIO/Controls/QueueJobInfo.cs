/*
 * A user control that draws a progress bar over a label and periodically fades it so the label's
 * own text shows through. Setting Progress or InfoText starts timerChange through CheckStart. Each
 * timerChange tick flips _toggle, sets the next wait and, when ShowInfo is on, starts timerOpa.
 * timerOpa steps the overlay opacity by 5 every 30 ms and then hands control back to timerChange,
 * so after the first start the two timers run one at a time.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Summary description for QueueJobInfo.
    /// </summary>
    public class QueueJobInfo : System.Windows.Forms.UserControl
    {
        #region Public properties

        [Category("Show Properties"), Description("Progress"), DefaultValue(0)]
        public int Progress
        {
            get { return _progress; }
            set
            {
                // Only the label is repainted, because all drawing happens in label_Paint.
                _progress = value;
                label.Invalidate();
                CheckStart();
            }
        }

        [Category("Show Properties"), Description("Info Text")]
        public string InfoText
        {
            get { return label.Text; }
            set
            {
                label.Text = value;
                label.Invalidate();
                CheckStart();
            }
        }

        [Category("Show Properties"), Description("Percentage of progress is displayed.")]
        public bool ShowPercent
        {
            get { return _showPercent; }
            set
            {
                _showPercent = value;
                Invalidate();
            }
        }

        [Category("Show Properties"), Description("Toggle between progress and info data.")]
        public bool ShowInfo
        {
            get { return _showInfo; }
            set
            {
                // With info off the overlay is fixed fully opaque, and timerChange ticks stop
                // starting fades.
                _showInfo = value;
                if (!_showInfo)
                    _opa = 255;
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        public Color GradientColor1
        {
            get { return _gradient1Color; }
            set { _gradient1Color = value; }
        }

        public Color GradientColor2
        {
            get { return _gradient2Color; }
            set { _gradient2Color = value; }
        }
        #endregion

        #region public
        public QueueJobInfo()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _format = new StringFormat();
            _format.Alignment = StringAlignment.Center;
            _format.LineAlignment = StringAlignment.Center;

            // The client area is shrunk by one pixel in each dimension because DrawRectangle draws
            // one pixel past the given width and height; label_Resize recomputes it.
            _rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
           
        }

        #endregion

        #region Private Methods
       
        /// <summary>
        /// Starts the cycle only when neither timer is running and there is something to show:
        /// non-empty text or progress above 0.
        /// </summary>
        private void CheckStart()
        {
            if (timerChange.Enabled || timerOpa.Enabled) return;
            if (!string.IsNullOrEmpty(label.Text) || _progress > 0)
            {
                timerChange.Enabled = true;
            }
        }

        /// <summary>
        /// Runs with _toggle still false before a fade-in, setting the wait after it to 8000 ms;
        /// before a fade-out it sets 4000 ms. The very first wait uses the Timer default of 100 ms,
        /// since InitializeComponent sets none.
        /// </summary>
        private void timerChange_Tick(object sender, System.EventArgs e)
        {
            timerChange.Enabled = false;

            if (_toggle) 
                timerChange.Interval = 4000; else timerChange.Interval = 8000;

            _toggle = !_toggle;

            if (_showInfo) timerOpa.Enabled = true;
        }

        /// <summary>
        /// Fades in while _toggle is true and out otherwise; going from 0 to 255 takes 51 ticks,
        /// about 1.5 s at 30 ms. Reaching either end stops this timer and restarts timerChange.
        /// </summary>
        private void timerOpa_Tick(object sender, System.EventArgs e)
        {
            if (_toggle)
            {
                _opa += 5;
                if (_opa >= 255)
                {
                    _opa = 255;
                    timerOpa.Enabled = false;
                    timerChange.Enabled = true;
                }
            }
            else
            {
                _opa -= 5;
                if (_opa <= 0)
                {
                    timerOpa.Enabled = false;
                    timerChange.Enabled = true;
                }
            }
            label.Invalidate();
        }

        private void label_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Fill width scales with progress using integer math: a 201 px wide control at 40
            // percent gives (201 - 1) * 40 / 100 = 80 px.
            Rectangle _progressRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, (ClientRectangle.Width - 1) * _progress / 100, ClientRectangle.Height - 1);

            // The white backing and the gradient both follow _opa, so at 0 the label text is left
            // uncovered.
            SolidBrush sapB = new SolidBrush(Color.FromArgb(_opa, Color.White));
            e.Graphics.FillRectangle(sapB, _rect);
            sapB.Dispose();

            System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(_rect, Color.FromArgb(_opa, _gradient1Color), Color.FromArgb(_opa, _gradient2Color), 90F);
            e.Graphics.FillRectangle(brush, _progressRect);
            brush.Dispose();

            // The border always uses full alpha, so the frame stays while the rest fades.
            SolidBrush borderBrush = new SolidBrush(Color.FromArgb(255, _borderColor));
            Pen pen = new System.Drawing.Pen(borderBrush);
            e.Graphics.DrawRectangle(pen, _rect);

            if (_showPercent)
            {
                Font drawFont = new Font(Font, FontStyle.Bold);
                SolidBrush drawBrush = new System.Drawing.SolidBrush(Color.FromArgb(_opa, Color.DarkBlue));

                // The format gets an empty first argument and the progress number as its second.
                e.Graphics.DrawString(string.Format(Resources.ShortPercentThroughTaskFormat, string.Empty, _progress.ToString()),
                                      drawFont, drawBrush, _rect, _format);

                drawFont.Dispose();
                drawBrush.Dispose();
            }

            pen.Dispose();
            borderBrush.Dispose();
        }

        private void label_Resize(object sender, System.EventArgs e)
        {
            // Uses the control's client area, not the label's.
            _rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
        }

        #endregion

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            // _format and label are disposed whether or not disposing is true.
            _format.Dispose();

            label.Dispose();

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueJobInfo));
            this.timerChange = new System.Windows.Forms.Timer(this.components);
            this.label = new System.Windows.Forms.Label();
            this.timerOpa = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerChange
            // 
            this.timerChange.Tick += new System.EventHandler(this.timerChange_Tick);
            // 
            // label
            // 
            this.label.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            this.label.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
            this.label.Resize += new System.EventHandler(this.label_Resize);
            // 
            // timerOpa
            // 
            this.timerOpa.Interval = 30;
            this.timerOpa.Tick += new System.EventHandler(this.timerOpa_Tick);
            // 
            // QueueJobInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label);
            this.Name = "QueueJobInfo";
            this.ResumeLayout(false);
        }
        #endregion

        #region Fields

        int _progress;

        /// <summary>
        /// True while fading in or holding opaque, false while fading out or holding transparent.
        /// </summary>
        bool _toggle = false;

        bool _showInfo = true;

        bool _showPercent = true;

        /// <summary>
        /// Overlay alpha from 0 to 255; it starts transparent so the info text shows first.
        /// </summary>
        int _opa = 0;

        Color _borderColor = Color.Black;

        Color _gradient1Color = Color.LightGreen;

        Color _gradient2Color = Color.Green;

        StringFormat _format;

        Rectangle _rect;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Timer timerChange;

        private System.Windows.Forms.Label label;

        private System.Windows.Forms.Timer timerOpa;

        #endregion
    }//End class QueueJobInfo
}//End namespace QUARORIO.Controls
