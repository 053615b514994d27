/*
 * Horizontal scroll bar that code such as a key handler can step. Repeated calls speed up from
 * small to large steps. SetScrollChange groups calls into a burst that the timer ends after
 * ScrollResetDelay ms without a call. Once LargeChangeDelay ms have passed since a burst began,
 * each step becomes LargeChange. ManualScroll clamps the new value and raises the normal Scroll
 * event.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.ImageLayout
{
    public class ImageLayoutHScrollBar : HScrollBar
    {
        private int _largeChangeDelay;
        private int _scrollResetDelay;
        private Timer _manualScrollTimer;
        private bool _manualScrollIsStarted;
        private DateTime _manualScrollTime;
        private DateTime _manualScrollStart;
        private int _manualScrollChange;

        /// <summary>
        /// Values outside 0–5000 ms are ignored without error, and the old delay stays.
        /// </summary>
        public int LargeChangeDelay
        {
            get { return _largeChangeDelay; }
            set
            {
                if (value >= 0 && value <= 5000)
                {
                    _largeChangeDelay = value;
                }
            }
        }

        /// <summary>
        /// Only 1000–5000 ms is accepted, and the timer interval is updated with the value so the
        /// next burst timeout uses it.
        /// </summary>
        public int ScrollResetDelay
        {
            get { return _scrollResetDelay; }
            set
            {
                if (value >= 1000 && value <= 5000)
                {
                    _scrollResetDelay = value;
                    _manualScrollTimer.Interval = _scrollResetDelay;
                }
            }
        }

        /// <summary>
        /// Defaults: large steps begin after 2000 ms of continuous scrolling, and a burst ends
        /// after 1000 ms without a call.
        /// </summary>
        public ImageLayoutHScrollBar()
        {
            _largeChangeDelay = 2000;
            _scrollResetDelay = 1000;
            _manualScrollTimer = new Timer();
            _manualScrollTimer.Interval = _scrollResetDelay;
            _manualScrollTimer.Tick += new EventHandler(ManualScrollTimer_Tick);
            _manualScrollIsStarted = false;
            _manualScrollTime = DateTime.Now;
            _manualScrollStart = DateTime.MinValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _manualScrollTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Step sizes are set again on every call; for example, zoom 3 and unit 10 give SmallChange
        /// 60 and LargeChange 120. The new value is clamped to Minimum..Maximum. At a bound the
        /// value stays the same, yet Scroll is still raised with equal old and new values and true
        /// is returned.
        /// </summary>
        public bool ManualScroll(bool isLeftDirection, bool forceLargeChange, int zoomValue, int unit)
        {
            bool boolReturn = false;

            this.LargeChange = 4 * zoomValue * unit;
            this.SmallChange = 2 * zoomValue * unit;

            this.SetScrollChange();

            ScrollEventType scrollEventType;
            // forceLargeChange skips the acceleration; the burst timing is still updated by
            // SetScrollChange above.
            int addValue = forceLargeChange ? this.LargeChange : _manualScrollChange;
            int newValue = this.Value;

            if (isLeftDirection)
            {
                scrollEventType = (addValue == this.SmallChange) ? ScrollEventType.SmallDecrement : ScrollEventType.LargeDecrement;
                newValue = Math.Max(this.Value - addValue, this.Minimum);
            }
            else
            {
                scrollEventType = (addValue == this.SmallChange) ? ScrollEventType.SmallIncrement : ScrollEventType.LargeIncrement;
                newValue = Math.Min(this.Value + addValue, this.Maximum);
            }

            if (newValue >= this.Minimum && newValue <= this.Maximum)
            {
                boolReturn = true;
                int oldValue = this.Value;
                this.Value = newValue;
                ScrollEventArgs scrollEventArgs = new ScrollEventArgs(scrollEventType, oldValue, newValue, ScrollOrientation.HorizontalScroll);
                base.OnScroll(scrollEventArgs);
            }

            return boolReturn;
        }

        public bool ManualScroll(bool isLeftDirection, int zoomValue, int unit)
        {
            return ManualScroll(isLeftDirection, false, zoomValue, unit);
        }

        /// <summary>
        /// The first call of a burst records its start time. Later calls switch to LargeChange once
        /// more than LargeChangeDelay ms have passed since that start. Restarting the timer on each
        /// call means the reset is measured from the latest call. For example, with calls every 300
        /// ms, large steps begin after about 2 s, and a 1 s pause starts small steps again.
        /// </summary>
        private void SetScrollChange()
        {
            _manualScrollChange = this.SmallChange;
            _manualScrollTime = DateTime.Now;

            if (_manualScrollIsStarted)
            {
                TimeSpan span = DateTime.Now.Subtract(_manualScrollStart);

                if (span.TotalMilliseconds > _largeChangeDelay)
                {
                    _manualScrollChange = this.LargeChange;
                }
            }
            else
            {
                _manualScrollStart = DateTime.Now;
            }
            _manualScrollTimer.Stop();
            _manualScrollTimer.Start();
            _manualScrollIsStarted = true;
        }

        /// <summary>
        /// Firing once ends the burst; the timer stays stopped until the next SetScrollChange call.
        /// </summary>
        private void ManualScrollTimer_Tick(object sender, EventArgs e)
        {
            _manualScrollTimer.Stop();
            _manualScrollIsStarted = false;
        }
    }
}
