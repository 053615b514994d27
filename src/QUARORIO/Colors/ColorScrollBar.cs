/*
 * Draws a vertical strip in which each colour of the list takes an equal slice of the track, with
 * a translucent tracker over the current index. Clicks, drags, the wheel, step calls and name
 * searches are turned into Scroll events. All movement goes through MoveTo, which stores the
 * index, repaints and raises Scroll with the old and new values. IndexAt, TrackerRectangle and
 * OnPaint share one proportional mapping between index and pixel row, so a click lands on the
 * stripe drawn under it. Setting ColorItems resets the index to zero without raising Scroll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Colors
{
    /// <summary>
    /// Vertical scroll bar of a colour list. Its track shows the colours of the list as stripes,
    /// one per item; the tracker marks the first shown item. Scroll reports the item index as the
    /// new value: SmallDecrement/SmallIncrement for one step, ThumbTrack while the tracker is
    /// dragged or a search moved it, EndScroll when the mouse is released.
    /// </summary>
    public class ColorScrollBar : Control
    {
        #region Fields

        /// <summary>
        /// A private copy of the items. Later changes to the caller's list do not show until
        /// ColorItems is set again.
        /// </summary>
        private readonly List<ColorItem> _colorItems = new List<ColorItem>();
        /// <summary>
        /// Current item index. Every caller of MoveTo keeps it within 0 to Count - 1, and it stays
        /// 0 while the list is empty.
        /// </summary>
        private int _value;
        /// <summary>
        /// True from a left-button press on a non-empty list until the release; only then does
        /// mouse movement drag the tracker.
        /// </summary>
        private bool _tracking;

        private Color _borderColor = Color.FromArgb(181, 203, 224);
        private Color _trackerBorderColor = Color.FromArgb(0, 60, 116);
        private Color _trackerFillColor = Color.FromArgb(181, 203, 224);
        private Color _trackerHighlight = Color.White;

        #endregion Fields

        /// <summary>
        /// Raised when the first shown item changes.
        /// </summary>
        public event ScrollEventHandler Scroll;

        public ColorScrollBar()
        {
            // The whole strip is redrawn on every move, so double buffering keeps it from
            // flickering. ResizeRedraw repaints on resize because stripe heights depend on Height.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #region Properties

        /// <summary>
        /// Sets the colours shown; the tracker goes back to the first item.
        /// </summary>
        public List<ColorItem> ColorItems
        {
            set
            {
                _colorItems.Clear();
                if (value != null)
                    _colorItems.AddRange(value);
                // The index is reset without raising Scroll, so listeners must resynchronise
                // themselves after setting new items.
                _value = 0;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        public Color TrackerBorderColor
        {
            get { return _trackerBorderColor; }
            set
            {
                _trackerBorderColor = value;
                Invalidate();
            }
        }

        public Color TrackerFillColor
        {
            get { return _trackerFillColor; }
            set
            {
                _trackerFillColor = value;
                Invalidate();
            }
        }

        public Color TrackerHighlight
        {
            get { return _trackerHighlight; }
            set
            {
                _trackerHighlight = value;
                Invalidate();
            }
        }

        #endregion Properties

        #region Methods

        public void ScrollOneStepUp()
        {
            // Nothing happens at the first item; no event is raised.
            if (_value > 0)
                MoveTo(_value - 1, ScrollEventType.SmallDecrement);
        }

        public void ScrollOneStepDown()
        {
            // Nothing happens at the last item, and never on an empty list, because Count - 1 is
            // then -1.
            if (_value < _colorItems.Count - 1)
                MoveTo(_value + 1, ScrollEventType.SmallIncrement);
        }

        /// <summary>
        /// Moves the tracker to the first colour whose name starts with the text (else the first
        /// that contains it), ignoring case; an empty text goes to the first colour.
        /// </summary>
        public void Find(string text)
        {
            if (_colorItems.Count == 0)
                return;
            if (string.IsNullOrEmpty(text))
            {
                MoveTo(0, ScrollEventType.First);
                return;
            }

            // Two passes, so a prefix match wins over an earlier item that only contains the text.
            // For example, searching "red" in [Dark Red, Red] picks index 1. Items with a null
            // name are skipped, and when nothing matches the position stays and no event is
            // raised.
            int index = _colorItems.FindIndex(item => item.ColorName != null
                && item.ColorName.StartsWith(text, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                index = _colorItems.FindIndex(item => item.ColorName != null
                    && item.ColorName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (index >= 0)
                MoveTo(index, ScrollEventType.ThumbTrack);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle track = TrackRectangle;
            // The white fill is all that shows when the list is empty or the track has no height.
            g.FillRectangle(Brushes.White, track);

            int count = _colorItems.Count;
            if (count > 0 && track.Height > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Bounds come from integer division of i * height / count, so stripes tile
                    // without gaps. With height 10 and 4 items the bounds are 0, 2, 5, 7, 10. With
                    // more items than pixels some stripes are zero high and are skipped.
                    int top = track.Top + i * track.Height / count;
                    int bottom = track.Top + (i + 1) * track.Height / count;
                    if (bottom <= top)
                        continue;
                    using (SolidBrush brush = new SolidBrush(_colorItems[i].Color))
                        g.FillRectangle(brush, track.Left, top, track.Width, bottom - top);
                }

                Rectangle tracker = TrackerRectangle;
                // Alpha 96 lets the stripe under the tracker show through the fill.
                using (SolidBrush fill = new SolidBrush(Color.FromArgb(96, _trackerFillColor)))
                    g.FillRectangle(fill, tracker);
                using (Pen highlight = new Pen(_trackerHighlight))
                    g.DrawRectangle(highlight, tracker.Left + 1, tracker.Top + 1, tracker.Width - 3, tracker.Height - 3);
                using (Pen border = new Pen(_trackerBorderColor))
                    g.DrawRectangle(border, tracker.Left, tracker.Top, tracker.Width - 1, tracker.Height - 1);
            }

            using (Pen pen = new Pen(_borderColor))
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && _colorItems.Count > 0)
            {
                _tracking = true;
                // Capture keeps move and release messages coming to this control after the pointer
                // leaves it, so a drag always ends with EndScroll.
                Capture = true;
                MoveTo(IndexAt(e.Y), ScrollEventType.ThumbTrack);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_tracking)
            {
                int index = IndexAt(e.Y);
                // No event is raised while the pointer stays within the same stripe.
                if (index != _value)
                    MoveTo(index, ScrollEventType.ThumbTrack);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_tracking)
            {
                _tracking = false;
                Capture = false;
                // EndScroll reports the final index as both the old and the new value.
                OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value));
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // One step per wheel message, whatever the size of Delta; a positive delta scrolls up.
            if (e.Delta > 0)
                ScrollOneStepUp();
            else if (e.Delta < 0)
                ScrollOneStepDown();
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
                Scroll(this, e);
        }

        private Rectangle TrackRectangle
        {
            // The one-pixel inset leaves room for the border drawn in OnPaint. Math.Max keeps the
            // size from going negative on a control narrower or shorter than 2 pixels.
            get { return new Rectangle(1, 1, Math.Max(0, Width - 2), Math.Max(0, Height - 2)); }
        }

        /// <summary>
        /// The tracker spans the stripe of the current item, at least 8 pixels high.
        /// </summary>
        private Rectangle TrackerRectangle
        {
            get
            {
                Rectangle track = TrackRectangle;
                int count = Math.Max(1, _colorItems.Count);
                // With a track 200 high and 50 items, 200 / 50 = 4 is raised to 8. Index 49 gives
                // a top of 1 + 49 * 200 / 50 = 197, which is clamped to 201 - 8 = 193 to keep the
                // tracker inside the track. The count is at least 1 to avoid dividing by zero.
                int height = Math.Min(track.Height, Math.Max(8, track.Height / count));
                int top = track.Top + _value * track.Height / count;
                top = Math.Min(top, track.Bottom - height);
                return new Rectangle(track.Left, top, track.Width, height);
            }
        }

        private int IndexAt(int y)
        {
            Rectangle track = TrackRectangle;
            if (track.Height <= 0 || _colorItems.Count == 0)
                return 0;
            // This inverts the stripe formula. With a track 200 high, 50 items and y = 101, the
            // index is 100 * 50 / 200 = 25. A y above or below the track is clamped to the first
            // or last item.
            int index = (y - track.Top) * _colorItems.Count / track.Height;
            return Math.Max(0, Math.Min(_colorItems.Count - 1, index));
        }

        /// <summary>
        /// MoveTo neither clamps nor compares, so callers must pass a valid index. It raises Scroll
        /// even when the index is unchanged, for example when Find lands on the current item.
        /// </summary>
        private void MoveTo(int index, ScrollEventType type)
        {
            int oldValue = _value;
            _value = index;
            Invalidate();
            OnScroll(new ScrollEventArgs(type, oldValue, _value));
        }

        #endregion Methods
    }
}
