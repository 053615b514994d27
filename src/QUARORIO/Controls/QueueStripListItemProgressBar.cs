/*
 * A user control draws a thin progress bar for a percentage. Setting ProgressValue clamps the
 * value and requests a repaint. OnPaint then fills the background and, only for values strictly
 * between 0 and 100, draws a one-pixel outline and an inner fill whose width GetProgressBarWidth
 * scales from the control's inner width.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public class QueueStripListItemProgressBar : UserControl
    {
        private int mProgressValue;
        private IContainer components;

        public int ProgressValue
        {
            get { return mProgressValue; }
            set
            {
                // Out-of-range values are clamped rather than rejected: 150 stores 100 and -5
                // stores 0.
                if (value < 0)
                {
                    mProgressValue = 0;
                }
                else if (value > 100)
                {
                    mProgressValue = 100;
                }
                else
                {
                    mProgressValue = value;
                }

                // Invalidate schedules OnPaint, so the bar redraws after every assignment, even if
                // the value did not change.
                Invalidate();
            }
        }

        public QueueStripListItemProgressBar()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsState gState = e.Graphics.Save();
            SolidBrush bgBrush = new SolidBrush(this.BackColor);
            SolidBrush foreBrush = new SolidBrush(this.ForeColor);
            Pen pen = new Pen(this.ForeColor, 1.0f);

            e.Graphics.FillRectangle(bgBrush, e.ClipRectangle);

            // At exactly 0 or 100, only the background is painted, with no outline and no fill.
            if ((mProgressValue > 0) && (mProgressValue < 100))
            {
                e.Graphics.DrawRectangle(pen, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
                // Subtracting 2 leaves room for the outline's left and right pixels.
                int progressBarWidth = GetProgressBarWidth(this.Width - 2);
                e.Graphics.FillRectangle(foreBrush, e.ClipRectangle.Left + 1, e.ClipRectangle.Top + 1, progressBarWidth, e.ClipRectangle.Height - 2);
            }

            bgBrush.Dispose();
            foreBrush.Dispose();
            pen.Dispose();
            e.Graphics.Restore(gState);
        }

        private int GetProgressBarWidth(int iAvailableWidth)
        {
            int iCalculatedWidth = 0;

            if (mProgressValue > 0)
            {
                if (mProgressValue < 100)
                {
                    double iProgress = ((double)mProgressValue / 100);
                    if (iProgress > 0)
                    {
                        // The cast truncates: a value of 33 on a 98-pixel inner width gives 0.33 ×
                        // 98 = 32.34, so 32 pixels.
                        iCalculatedWidth = (int)((double)(iAvailableWidth) * iProgress);
                    }
                }
                else
                {
                    iCalculatedWidth = iAvailableWidth;
                }
            }

            return iCalculatedWidth;
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QueueStripListItemProgressBar));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "QueueStripListItemProgressBar";
            this.ResumeLayout(false);
        }
    }
}
