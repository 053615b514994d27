/*
 * Drives a horizontal strip of 50 by 50 tiles held in a FlowLayoutPanel that slides inside a
 * narrower viewing panel, the ROI. Init takes the buttons, panels, items and timer from the host,
 * and the public handlers are meant to be wired to their events. Holding the left or right button
 * attaches a tick handler to the shared timer that shifts the viewing panel's children 10 px per
 * tick. Container moves and ROI resizes rerun ChangeROIStateForItems, which tells each tile
 * implementing IROIStateChanged, on itself or a direct child, whether it lies inside the visible
 * window, and then enable or hide the navigation buttons depending on whether the strip overflows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Derives from no control class and owns no controls; it only manipulates the ones passed to
    /// Init, so the handlers and helpers need Init to have stored non-null references first.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    sealed class CustomScrollableControl
    {
        /// <summary>
        /// Set only at the end of Init; ROIPanel_Resize and AllItemsContainer_LocationChanged do
        /// nothing while it is false, so events raised while Init rearranges controls are ignored.
        /// </summary>
        private bool _init;
        private int _oldPanelWidth;

        /// <summary>
        /// Fixed tile size in pixels; with margins of 3 on the left and 2 on the right, each tile
        /// takes 55 px of strip width.
        /// </summary>
        private const int _coreCtrlHeight = 50;
        private const int _coreCtrlWidth = 50;
        /// <summary>
        /// Width given to the navigation buttons whenever the strip is wider than the ROI panel.
        /// </summary>
        private int _navButtonsWidth = 14;

        /// <summary>
        /// Pixels moved per timer tick while a scroll button is held; every press and release puts
        /// it back to 10.
        /// </summary>
        private int _increment = 10;

        private Control _buttonStart;
        private Control _buttonEnd;
        private Control _buttonLeft;
        private Control _buttonRight;
        private Panel _roiPanel;
        private FlowLayoutPanel _allItemsContainer;
        private IList<Control> _items;
        /// <summary>
        /// Shared by both scroll directions: the press handlers attach the matching tick handler,
        /// and the release and leave handlers detach it.
        /// </summary>
        private Timer _navigationTimer;

        public CustomScrollableControl()
        {

        }

        #region Properties

        public Control ButtonStart
        {
            get { return _buttonStart; }
            set { _buttonStart = value; }
        }

        public Control ButtonEnd
        {
            get { return _buttonEnd; }
            set { _buttonEnd = value; }
        }

        public Control ButtonLeft
        {
            get { return _buttonLeft; }
            set { _buttonLeft = value; }
        }

        public Control ButtonRight
        {
            get { return _buttonRight; }
            set { _buttonRight = value; }
        }

        [Obsolete()]
        public Panel RoiPanel
        {
            get { return _roiPanel; }
            set { _roiPanel = value; }
        }

        [Obsolete()]
        public FlowLayoutPanel AllItemsContainer
        {
            get { return _allItemsContainer; }
            set { _allItemsContainer = value; }
        }

        public IList<Control> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public Timer NavigationTimer
        {
            get { return _navigationTimer; }
            set { _navigationTimer = value; }
        }

        #endregion

        /// <summary>
        /// Stores the controls, disables the timer, refills the strip with items in list order and
        /// runs the first ROI pass. The two indices come back 1-based: the first tile whose left
        /// edge is inside the ROI, and the first tile reaching past its right edge. Either is left
        /// unchanged if no tile qualifies or if the strip sits right of the ROI's left edge.
        /// </summary>
        public void Init(Control buttonStart, Control buttonEnd, Control buttonLeft, Control buttonRight, Panel roiPanel, FlowLayoutPanel allItemsContainer, IList<Control> items, Timer navigationTimer, ref int startVisibleIndex, ref int endVisibleIndex)
        {
            _buttonStart = buttonStart;
            _buttonEnd = buttonEnd;
            _buttonLeft = buttonLeft;
            _buttonRight = buttonRight;
            _roiPanel = roiPanel;
            _allItemsContainer = allItemsContainer;
            _items = items;
            _navigationTimer = navigationTimer;

            // Scrolling is done by moving the container itself, so its own horizontal scrollbar is
            // turned off.
            _allItemsContainer.HorizontalScroll.Enabled = false;
            _allItemsContainer.HorizontalScroll.Visible = false;

            _navigationTimer.Enabled = false;

            Rectangle rect = _allItemsContainer.Bounds;
            rect.X = -_allItemsContainer.Left;
            _allItemsContainer.Bounds = rect;

            // Clearing first makes the strip hold exactly the controls of items, in list order.
            _allItemsContainer.Controls.Clear();

            _allItemsContainer.Top = 5;
            _allItemsContainer.Height = _coreCtrlHeight;
            // Width starts at zero; ResizeAllItemsContainerForContents sets it from the item
            // count, and until then the overflow tests below compare this width with the ROI
            // width.
            _allItemsContainer.Width = 0;

            foreach(Control item in _items)
            {
                _allItemsContainer.Controls.Add(item);
            }

            // So that now the location is relative to the parent - that is on the left.
            rect = _allItemsContainer.Bounds;
            rect.X = 0;
            _allItemsContainer.Bounds = rect;
            
            InitNavigationCtrlsViewHandler();
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);

            _oldPanelWidth = _roiPanel.Width;

            _init = true;
        }

        /// <summary>
        /// Forces every item to a 50 by 50 tile with no top or bottom margin, appends any item not
        /// yet in the strip, and sizes the strip at 55 px per item, so 8 items give 440 px. It then
        /// renotifies the tiles and discards the indices; the buttons are not refreshed here.
        /// </summary>
        public void ResizeAllItemsContainerForContents()
        {
            foreach(Control item in _items)
            {
                // Dock and Anchor are cleared so layout does not override the fixed size set next.
                item.Dock = DockStyle.None;
                item.Anchor = AnchorStyles.None;

                item.Height = _coreCtrlHeight;
                item.Width = _coreCtrlWidth;
                Padding margin = item.Margin;

                margin.Right = 2;
                margin.Top = 0;
                margin.Bottom = 0;
                margin.Left = 3;
                item.Margin = margin;
                if (!_allItemsContainer.Controls.Contains(item))
                    _allItemsContainer.Controls.Add(item);
            }

            _allItemsContainer.Width = (_coreCtrlWidth + 5) * _items.Count;


            int index1 = -1;
            int index2 = -1;
            ChangeROIStateForItems(ref index1, ref index2);
        }

        /// <summary>
        /// Public entry for renotifying tiles after the host changes them; the visible indices are
        /// computed and thrown away.
        /// </summary>
        public void ChangeROIStateForItems()
        {
            int startVisibleIndex = -1;
            int endVisibleIndex = -1;
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);
        }

        [Obsolete()]
        public void AddItem(Control item)
        {
            System.Windows.Forms.Button button = new Button();
            int i = _allItemsContainer.Controls.Count + 1;
            button.Height = button.Width = _roiPanel.Height;
            button.Name = "button" + i.ToString();
            button.Text = "button" + i.ToString();
            _allItemsContainer.Controls.Add(button);

            NavigationCtrlsViewHandler();

            int startVisibleIndex = 0;
            int endVisibleIndex = 0;
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);
        }

        [Obsolete()]
        public void RemoveItem(System.Windows.Forms.Control item)
        {
            Random random = new System.Random();

            if (_allItemsContainer.Controls.Count < 1) return;

            int index = random.Next(_allItemsContainer.Controls.Count);
            int width = 0;

            if (index >= 0)
            {
                width = _allItemsContainer.Controls[index].Width;
                _allItemsContainer.Controls.RemoveAt(index);
            }
            else return;

            _allItemsContainer.Width -= width;

            NavigationCtrlsViewHandler();
            RepositionItemsInROI();

            int startVisibleIndex = 0;
            int endVisibleIndex = 0;
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);
        }

        [Obsolete()]
        public void ReorderItems()
        {
            Random random = new System.Random();
            int index = random.Next(_allItemsContainer.Controls.Count);
            foreach (System.Windows.Forms.Control item in _allItemsContainer.Controls)
            {
                _allItemsContainer.Controls.SetChildIndex(item, random.Next(_allItemsContainer.Controls.Count));
            }

            int startVisibleIndex = 0;
            int endVisibleIndex = 0;
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);
        }

        /// <summary>
        /// Also reached from RepositionItemsInROI after each container move. Tiles in the window
        /// from GetROIBoundaries are reset to 50 by 50 when their width differs from the ROI
        /// height. All tiles are then renotified and the buttons refreshed. Finally the strip is
        /// pulled back to start at the ROI's left edge when it fits, or when it has moved right of
        /// that edge.
        /// </summary>
        public void ROIPanel_Resize(object sender, EventArgs e)
        {
            if (!_init) return;

            int upper = 0, lower = 0;
            GetROIBoundaries(ref upper, ref lower);
            bool refreshAllCtrlsInContainer = true;
            for (int i = lower; i <= upper; i++)
            {
                if (i >= 0 && i < _allItemsContainer.Controls.Count)
                {
                    Control ctrl = _allItemsContainer.Controls[i];
                    if (_roiPanel.Height != ctrl.Width)
                    {
                        ctrl.Width = ctrl.Height = _coreCtrlHeight;
                        refreshAllCtrlsInContainer = true;
                    }
                }
            }
            if (!refreshAllCtrlsInContainer) return;

            int startVisibleIndex = 0;
            int endVisibleIndex = 0;
            ChangeROIStateForItems(ref startVisibleIndex, ref endVisibleIndex);
            NavigationCtrlsViewHandler();

            // Handel position of _allItemsContainer relative to _roiPanel.
            if (_allItemsContainer.Left == 0) return;

            // A strip no wider than the ROI has nothing to scroll, so it is pinned at 0.
            if (_allItemsContainer.Width <= _roiPanel.Width)
            {
                _allItemsContainer.Left = 0;
                return;
            }

            // Right-scroll ticks move in 10 px steps and can carry Left from -5 to 5; this snaps
            // it back to 0.
            if (_allItemsContainer.Left > 0)
            {
                // move left border to the left border of the ROI.
                Rectangle rect = _allItemsContainer.Bounds;
                rect.X = 0;
                _allItemsContainer.Bounds = rect;

            }
            NavigationCtrlsViewHandler();
        }

        public void ButtonEnd_Click(object sender, EventArgs e)
        {
            // Aligns the strip's right edge with the ROI's right edge: a 550 px strip in a 200 px
            // ROI gets Left -350.
            _allItemsContainer.Left = -(_allItemsContainer.Width - _roiPanel.Width);
        }

        public void ButtonStart_Click(object sender, EventArgs e)
        {
            _allItemsContainer.Left = 0;
        }

        /// <summary>
        /// Removing before adding keeps exactly one timer1_Tick subscription across repeated
        /// presses, since delegates for the same method on the same instance compare equal.
        /// </summary>
        public void ButtonLeft_MouseDown(object sender, MouseEventArgs e)
        {
            _navigationTimer.Stop();
            _increment = 10;
            _navigationTimer.Tick -= new EventHandler(this.timer1_Tick);
            _navigationTimer.Tick += new EventHandler(this.timer1_Tick);
            _navigationTimer.Start();
        }

        /// <summary>
        /// Release and leave both stop and detach, so scrolling ends when the pointer slides off
        /// the held button.
        /// </summary>
        public void ButtonLeft_MouseUp(object sender, MouseEventArgs e)
        {
            _navigationTimer.Stop();
            _navigationTimer.Tick -= new EventHandler(this.timer1_Tick);
            _increment = 10;
        }

        public void ButtonLeft_MouseLeave(object sender, EventArgs e)
        {
            _navigationTimer.Stop();
            _navigationTimer.Tick -= new EventHandler(this.timer1_Tick);
            _increment = 10;
        }


        /// <summary>
        /// Same subscribe-once pattern as the left button, using timer1_TickRight to move content
        /// back toward the strip's start.
        /// </summary>
        public void ButtonRight_MouseDown(object sender, MouseEventArgs e)
        {
            _navigationTimer.Stop();
            _increment = 10;
            _navigationTimer.Tick -= new EventHandler(timer1_TickRight);
            _navigationTimer.Tick += new EventHandler(timer1_TickRight);
            _navigationTimer.Start();
        }

        public void ButtonRight_MouseLeave(object sender, EventArgs e)
        {
            _navigationTimer.Stop();
            _increment = 10;
            _navigationTimer.Tick -= new EventHandler(timer1_TickRight);
        }

        public void ButtonRight_MouseUp(object sender, MouseEventArgs e)
        {
            _navigationTimer.Stop();
            _increment = 10;
            _navigationTimer.Tick -= new EventHandler(timer1_TickRight);
        }

        /// <summary>
        /// Once wired to the container's LocationChanged event, every move reruns the resize pass
        /// and tile notification; moves made during Init are ignored.
        /// </summary>
        public void AllItemsContainer_LocationChanged(object sender, EventArgs e)
        {
            if(_init)
                RepositionItemsInROI();
        }

        #region Private methods

        /// <summary>
        /// Shifts every child of the ROI panel 10 px left per tick, revealing tiles further right.
        /// With a 200 px ROI it keeps moving while the strip's Right exceeds 170, so the strip
        /// stops 30 to 39 px short of the ROI's right edge.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_allItemsContainer.Width <= _roiPanel.Width) return;

            // the right boundary of the container is inside of the ROIPanel.
            if (_allItemsContainer.Right <= _roiPanel.Width - 30) return;

            foreach (Control control in _roiPanel.Controls)
            {
                Rectangle rect = control.Bounds;
                rect.X -= _increment;
                control.Bounds = rect;
            }
        }

        /// <summary>
        /// Moves ROI children 10 px right per tick and stops only when Left is exactly 0. Any
        /// overshoot past 0 is snapped back by ROIPanel_Resize when LocationChanged is wired.
        /// </summary>
        private void timer1_TickRight(object sender, EventArgs e)
        {
            if (_allItemsContainer.Width < _roiPanel.Width) return;

            if (_allItemsContainer.Left == 0) return;

            foreach (Control control in _roiPanel.Controls)
            {
                Rectangle rect = control.Bounds;
                rect.X += _increment;
                control.Bounds = rect;
            }
        }

        /// <summary>
        /// Walks all tiles in child order and places each against the visible window, which in
        /// strip coordinates runs from -Left to -Left plus the ROI width. A tile whose right edge
        /// passes the window's right edge counts as overflow: the first 10 such tiles still get
        /// OnROIEnter and later ones get OnROILeft. A tile whose left edge lies inside the window
        /// gets OnROIEnter. Any other tile lies at or left of the window's left edge and gets
        /// OnROILeft.
        /// </summary>
        private void ChangeROIStateForItems(ref int startVisibleIndex, ref int endVisibleIndex)
        {
            int i = 0;
            bool startIndex = false, endIndex = false;
            // Example: Left -110, ROI 200, tiles at 3, 58, 113, 168, 223, 278 with width 50 give a
            // window from 110 to 310. Tiles 1 and 2 get OnROILeft, and tiles 3 to 5 get OnROIEnter
            // with start set to 3. Tile 6 ends at 328, so it overflows, sets end to 6 and gets
            // OnROIEnter.
            int g = 0, threshold = 10;
            foreach (Control tile in _allItemsContainer.Controls)
            {
                IROIStateChanged changedItem = null;
                if (tile is IROIStateChanged) changedItem = tile as IROIStateChanged;
                if (changedItem == null && tile.Controls != null)
                {
                    foreach (Control child in tile.Controls)
                    {
                        // When several children implement the interface, the last one found is
                        // used.
                        if (child is IROIStateChanged) changedItem = child as IROIStateChanged;
                    }
                }
                // Incremented before the tests, so the reported indices are 1-based and tiles
                // without the interface are still counted.
                i++;
                // While the strip sits right of the ROI's left edge, no tile is notified and no
                // index is set.
                if (_allItemsContainer.Left > 0) continue;
                if (tile.Right > -_allItemsContainer.Left + _roiPanel.Width)
                {
                    g++;
                    if (endIndex == false)
                    {
                        endIndex = true;
                        endVisibleIndex = i;
                    }
                    /// do something with the items that are going out of eye/ROI
                    if (changedItem != null)
                    {
                        if (g > threshold)
                            changedItem.OnROILeft();
                        else
                            changedItem.OnROIEnter();

                    }

                    continue;
                }
                if (tile.Left > -_allItemsContainer.Left)
                {
                    if (startIndex == false)
                    {
                        startIndex = true;
                        startVisibleIndex = i;
                    }
                    /// do something with the items that are visible only.
                    if (changedItem != null) changedItem.OnROIEnter();
                    continue;
                }
                /// do something with the items that are outside of eye/ROI.
                if (changedItem != null) changedItem.OnROILeft();
               
            }
        }

        /// <summary>
        /// Returns a 0-based index range for ROIPanel_Resize. The first scan walks down from the
        /// last tile, moving upper to each tile past the right edge until it meets one inside the
        /// window; upper is then raised by 4 and clamped. The second scan walks down from upper - 1
        /// and stops at the first tile past the right edge, which becomes upper, or the first tile
        /// at or left of the left edge, which becomes lower. Lower is then reduced by 1 and clamped
        /// at 0.
        /// </summary>
        private void GetROIBoundaries(ref int upper, ref int lower)
        {
            upper = _allItemsContainer.Controls.Count - 1;
            for (int i = _allItemsContainer.Controls.Count - 1; i > 0; i--)
            {
                Control ctrl = _allItemsContainer.Controls[i];
                if (_allItemsContainer.Left > 0) continue;
                if (ctrl.Right > -_allItemsContainer.Left + _roiPanel.Width)
                {
                    upper = i;
                    continue;
                }
                if (ctrl.Left > -_allItemsContainer.Left)
                    break;
            }

            // With 10 tiles laid out as in the ChangeROIStateForItems example, the first scan ends
            // with upper 5, which is raised to 9. The second scan finds tile 8 past the right
            // edge, so the result is upper 8 and lower 0.
            upper = upper + 4;
            if (upper > _allItemsContainer.Controls.Count - 1)
                upper = _allItemsContainer.Controls.Count - 1;

            lower = 0;
            for (int i = upper - 1; i > 0; i--)
            {
                Control ctrl = _allItemsContainer.Controls[i];
                if (_allItemsContainer.Left > 0) continue;

                if (ctrl.Right > -_allItemsContainer.Left + _roiPanel.Width)
                {
                    upper = i;
                    break;
                }
                else if (ctrl.Left <= -_allItemsContainer.Left)
                {
                    lower = i;
                    break;
                }
            }

            lower = lower - 1;
            if (lower < 0) lower = 0;
        }

        /// <summary>
        /// Runs the resize pass, then pins a strip no wider than the ROI at the ROI's left edge.
        /// </summary>
        private void RepositionItemsInROI()
        {
            ROIPanel_Resize(this, new EventArgs());

            if (_allItemsContainer != null && _roiPanel != null && _allItemsContainer.Width <= _roiPanel.Width)
            {
                // move left border to the left border of the ROI.
                Rectangle rect = _allItemsContainer.Bounds;
                rect.X = 0;
                _allItemsContainer.Bounds = rect;

            }
        }

        /// <summary>
        /// This sets all four button widths. The later handler also widens start and end when the
        /// strip overflows, but narrows only left and right when it fits.
        /// </summary>
        private void InitNavigationCtrlsViewHandler()
        {
            // the amount of all items ctrls height in pixels is smaller than the _roiPanel.Width
            if (_allItemsContainer.Width <= _roiPanel.Width)
            {
                // Left and right are set visible in both branches; the zero width is what takes
                // the buttons out of view here.
                _buttonRight.Enabled = false;
                _buttonLeft.Enabled = false;
                _buttonEnd.Enabled = false;
                _buttonStart.Enabled = false;

                _buttonRight.Width = _buttonLeft.Width =
                _buttonEnd.Width = _buttonStart.Width = 0;

                _buttonLeft.Visible = _buttonRight.Visible = true;

                return;
            }

            // the amount of all items ctrls height in pixels is bigger than the _roiPanel.Width
            // show navigation controls: end, left, start, right
            _buttonRight.Enabled = true;
            _buttonLeft.Enabled = true;
            _buttonEnd.Enabled = true;
            _buttonStart.Enabled = true;

            _buttonLeft.Visible = _buttonRight.Visible = true;

            _buttonRight.Width = _buttonLeft.Width =
            _buttonEnd.Width = _buttonStart.Width = _navButtonsWidth;
        }

        /// <summary>
        /// Used after each resize pass. Unlike the Init version it never touches Visible, and when
        /// the strip fits, the disabled start and end buttons keep whatever width they last had.
        /// </summary>
        private void NavigationCtrlsViewHandler()
        {
            // the amount of all items ctrls height is smaller than the _roiPanel.Width
            if (_allItemsContainer.Width <= _roiPanel.Width)
            {
                _buttonRight.Enabled = false;
                _buttonLeft.Enabled = false;
                _buttonEnd.Enabled = false;
                _buttonStart.Enabled = false;

                _buttonLeft.Width = 0;
                _buttonRight.Width = 0;

                return;
            }

            // the amount of all items ctrls height is bigger than the _roiPanel.Width
            // show navigation controls: end, left, start, right
            _buttonRight.Enabled = true;
            _buttonLeft.Enabled = true;
            _buttonEnd.Enabled = true;
            _buttonStart.Enabled = true;

            _buttonLeft.Width = _navButtonsWidth;
            _buttonRight.Width = _navButtonsWidth;
            _buttonEnd.Width = _navButtonsWidth;
            _buttonStart.Width = _navButtonsWidth;
        }

        #endregion
    }
}
