/*
 * A vertical scroll bar whose code-driven scrolling speeds up during a burst of repeated requests.
 * Each ManualScroll call first records the call in the burst state and restarts a timer. The step
 * is SmallChange until the burst has lasted longer than LargeChangeDelay, and LargeChange after
 * that. The timer ends the burst once ScrollResetDelay passes with no call. Each accepted move
 * sets Value and raises Scroll through OnScroll.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.ImageLayout
{
    public class ImageLayoutVScrollBar : System.Windows.Forms.VScrollBar
    {
        /// <summary>
        /// Milliseconds a burst must last before steps switch to LargeChange; the setter ignores
        /// values outside 0 to 5000.
        /// </summary>
        private int _largeChangeDelay = 2000;
        /// <summary>
        /// Idle milliseconds that end a burst, also used as the timer interval; the setter ignores
        /// values outside 1000 to 5000.
        /// </summary>
        private int _scrollResetDelay = 1000;
        private System.Windows.Forms.Timer _manualScrollTimer;
        private bool _manualScrollIsStarted;
        private DateTime _manualScrollTime = DateTime.Now;
        private DateTime _manualScrollStart = DateTime.MinValue;
        private int _manualScrollChange = 0;

        public int LargeChangeDelay
        {
            get
            {
                return this._largeChangeDelay;
            }
            set
            {
                if (value >= 0 && value <= 5000)
                {
                    this._largeChangeDelay = value;
                }
            }
        }

        public int ScrollResetDelay
        {
            get
            {
                return this._scrollResetDelay;
            }
            set
            {
                if (value >= 1000 && value <= 5000)
                {
                    this._scrollResetDelay = value;
                    this._manualScrollTimer.Interval = this._scrollResetDelay;
                }
            }
        }

        public ImageLayoutVScrollBar()
        {
            this._manualScrollTimer = new System.Windows.Forms.Timer();
            this._manualScrollTimer.Interval = this._scrollResetDelay;
            this._manualScrollTimer.Tick += new EventHandler(this.ManualScrollTimer_Tick);
            this._manualScrollIsStarted = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._manualScrollTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool ManualScroll(bool isUpDirection, bool forceLargeChange, int zoomValue, int unit)
        {
            bool returnValue = false;
            // Steps scale with zoom and unit, so zoom 2 and unit 10 give LargeChange 80 and
            // SmallChange 40; they are set before SetScrollChange so it copies the current sizes.
            this.LargeChange = 4 * zoomValue * unit;
            this.SmallChange = 2 * zoomValue * unit;
            this.SetScrollChange();
            ScrollEventType scrollEventType = ScrollEventType.SmallDecrement;
            // forceLargeChange skips the burst timing, but the call has already counted toward the
            // burst.
            int scrollChange = forceLargeChange ? this.LargeChange : this._manualScrollChange;
            int newValue = this.Value;
            if (isUpDirection)
            {
                // The event type comes from comparing the step with SmallChange, so when both
                // sizes are equal, as with zoom 0, the move is reported as small.
                scrollEventType = (scrollChange == this.SmallChange) ? ScrollEventType.SmallDecrement : ScrollEventType.LargeDecrement;
                newValue = Math.Max(this.Value - scrollChange, this.Minimum);
            }
            else
            {
                scrollEventType = (scrollChange == this.SmallChange) ? ScrollEventType.SmallIncrement : ScrollEventType.LargeIncrement;
                newValue = Math.Min(this.Value + scrollChange, this.Maximum);
            }
            // After clamping, this passes while Value is in range, so a call at either end returns
            // true even though Value does not change.
            if (newValue >= this.Minimum && newValue <= this.Maximum)
            {
                returnValue = true;
                int oldValue = this.Value;
                this.Value = newValue;
                ScrollEventArgs scrollArgs = new ScrollEventArgs(scrollEventType, oldValue, newValue, ScrollOrientation.VerticalScroll);
                // Raising Scroll lets subscribers react as they would to a user scroll.
                base.OnScroll(scrollArgs);
            }
            return returnValue;
        }

        public bool ManualScroll(bool isUpDirection, int zoomValue, int unit)
        {
            return this.ManualScroll(isUpDirection, false, zoomValue, unit);
        }

        /// <summary>
        /// With LargeChangeDelay 2000 and a call every 500 ms, the first call records the start,
        /// and calls after more than 2000 ms use LargeChange; Stop then Start restarts the idle
        /// countdown.
        /// </summary>
        private void SetScrollChange()
        {
            this._manualScrollChange = this.SmallChange;
            this._manualScrollTime = DateTime.Now;
            if (this._manualScrollIsStarted)
            {
                TimeSpan elapsedTime = DateTime.Now.Subtract(this._manualScrollStart);
                if (elapsedTime.TotalMilliseconds > this._largeChangeDelay)
                {
                    this._manualScrollChange = this.LargeChange;
                }
            }
            else
            {
                this._manualScrollStart = DateTime.Now;
            }
            this._manualScrollTimer.Stop();
            this._manualScrollTimer.Start();
            this._manualScrollIsStarted = true;
        }

        /// <summary>
        /// Stopping makes the timer fire once per idle gap, and clearing the flag makes the next
        /// call start a new burst with small steps.
        /// </summary>
        private void ManualScrollTimer_Tick(object sender, EventArgs e)
        {
            this._manualScrollTimer.Stop();
            this._manualScrollIsStarted = false;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
