using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;

using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Controls.ImageLayout;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.Controls.ImageLayout
{
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber, IUpdateValidationVisualization
    {
        #region Rulers
        ///<summary> 
        ///<remarks> 
        ///<para>Creates the rulers and the empty left bar that is between the rulers</para>
        ///</remarks>
        ///</summary>
        private void SetRulers()
        {
            Color rulerColor = _rulerColor;

            //initialize the left empty bar(that is between the rulers)
            if (_rulerPanel == null)
            {
                _rulerPanel = new Panel();
                _rulerPanel.BackColor = rulerColor;
                // This 25 px corner matches the ruler thickness that GetProcessingObject uses to
                // tell the rulers from the paper area.
                _rulerPanel.Width = 25;
                _rulerPanel.Height = 25;
                _rulerPanel.Location = new Point(0, 0);
                _rulerPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                _rulerPanel.BackColor = rulerColor;

                _rulerPanel.Visible = true;
                this.Controls.Add(_rulerPanel);
            }

            //initialize horizontal ruler
            if (_hRuler == null)
            {
                _hRuler = new RulerControl();

                _hRuler.MouseDown += new MouseEventHandler(RulerControl_MouseDown);
                _hRuler.MouseMove += new MouseEventHandler(RulerControl_MouseMove);
                _hRuler.MouseUp += new MouseEventHandler(RulerControl_MouseUp);

                _hRuler.PixelPerUnit = _pixelsPerUnit;
                _hRuler.ZoomFactor = (float)_zoomIndex;
                // The ruler starts 25 px to the right of the left edge, so that width is taken off
                // the paper offset, and the current scroll is subtracted. For example, an offset
                // of 40 with no scroll gives a shift of 15.
                _hRuler.PixelShift = -1 * _scrollStepX + (_paperOffset - 25f);
                _hRuler.DivisionType = ImageLayoutConstants.DivisionType.BottomAligned;
                _hRuler.BackColor = rulerColor;
                _hRuler.Orientation = ImageLayoutConstants.Orientation.Horizontal;
                _hRuler.Location = new Point(25, 0);
                _hRuler.Width = this.Width - 25;
                _hRuler.Height = 25;
                _hRuler.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);

                this.Controls.Add(_hRuler);
            }
            //initialize vertical ruler
            if (_vRuler == null)
            {
                _vRuler = new RulerControl();

                _vRuler.MouseDown += new MouseEventHandler(RulerControl_MouseDown);
                _vRuler.MouseMove += new MouseEventHandler(RulerControl_MouseMove);
                _vRuler.MouseUp += new MouseEventHandler(RulerControl_MouseUp);

                _vRuler.PixelPerUnit = _pixelsPerUnit;
                _vRuler.ZoomFactor = (float)_zoomIndex;
                // Same rule as the horizontal ruler, but it uses the vertical scroll step.
                _vRuler.PixelShift = -1 * _scrollStepY + (_paperOffset - 25f);
                _vRuler.DivisionType = ImageLayoutConstants.DivisionType.BottomAligned;
                _vRuler.BackColor = rulerColor;
                _vRuler.Orientation = ImageLayoutConstants.Orientation.Vertical;
                _vRuler.Location = new Point(0, 25);
                _vRuler.Width = 25;
                _vRuler.Height = this.Height - 25;
                _vRuler.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom);

                this.Controls.Add(_vRuler);
            }
        }
        #endregion Rulers

        #region ScrollBars
        ///<summary>
        ///<param name="directCall"> defined if the call was generated within the class or reaches the method over the system</param>
        ///<remarks>
        ///<para>Initializes the vertical and horizontal scroll bars</para>
        ///</remarks>
        ///</summary>
        private void SetScrollBars(bool directCall)
        {
            // A resize already runs on the UI thread, so the thread check is skipped.
            if (directCall)
            {
                SetScrollBarsInvoked();
                return;
            }

            // InvokeRequiredShort returns a nullable bool. When it returns null, neither branch
            // below runs and the scroll bars are left as they are.
            bool? isInvalid = InvokeCheck.InvokeRequiredShort(this);
            if (isInvalid == true)
            {
                // Called from another thread, so the work is queued to the UI thread and this call
                // returns at once.
                this.BeginInvoke(new SetScrollBarsDelegate(SetScrollBarsInvoked));
                return;
            }
            if (isInvalid == false)
            {
                SetScrollBarsInvoked();
            }
        }

        private void SetScrollBarsInvoked()
        {
            //save values for the bar panel
            int barSize = 20;

            // Stays 0 when the bar does not exist yet or has Maximum 0, which also avoids dividing
            // by zero.
            double previousHBarPosition = 0;
            if (_hBar != null && _hBar.Maximum != 0)
            {
                // The old position is kept as a percentage of Maximum so it can be restored after
                // Maximum changes. For example, Maximum 400 and Value 100 give 4 per percent, so
                // the position is 25.
                previousHBarPosition = (double)_hBar.Maximum / 100;
                previousHBarPosition = ((double)_hBar.Value / previousHBarPosition);
            }

            double previousVBarPosition = 0;
            if (_vBar != null && _vBar.Maximum != 0)
            {
                previousVBarPosition = (double)_vBar.Maximum / 100;
                previousVBarPosition = ((double)_vBar.Value / previousVBarPosition);
            }

            if (_barPanel == null)
            {
                _barPanel = new Panel();
                _barPanel.Location = new Point(this.Width - barSize, this.Height - barSize);
                _barPanel.Height = barSize;
                _barPanel.Width = barSize;
                _barPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
                _barPanel.BackColor = this.BackColor;
                _barPanel.Visible = false;
                this.Controls.Add(_barPanel);
            }

            //create horizontal scroll bar whenever is needed if makes no sense to recreate every time            
            if (_hBar == null)
            {
                _hBar = new ImageLayoutHScrollBar();
                _hBar.MouseEnter += new EventHandler(_hBar_MouseEnter);
                _hBar.MouseLeave += new EventHandler(_hBar_MouseLeave);

                _hBar.Location = new Point(0, this.Height - barSize);
                _hBar.Height = barSize;
                _hBar.Width = this.Width - barSize;
                _hBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                _hBar.Scroll += new ScrollEventHandler(_hBar_Scroll);
                _hBar.Maximum = 0;
                this.Controls.Add(_hBar);
            }

            //set standard unit for the difference of bars values(Maximum-Value)
            int pixelUnit = GetUnit();
            //set standard ratio for the difference of bars values(zoomFactor-Value)
            int zoomRatio = GetZoom();

            // The step grows with zoom and unit. For example, a zoom ratio of 3 and a unit of 5
            // give a small change of 30 and a large change of 60. _vBar_Scroll uses the same
            // factors.
            _hBar.SmallChange = 2 * zoomRatio * pixelUnit;
            _hBar.LargeChange = 4 * zoomRatio * pixelUnit;

            //the page is smaller in size than the space to display it
            if (this.Width > _preferredWidth)
            {
                _hBar.Visible = false;
                _hBar.Value = 0;
                _scrollStepX = 0;
            }
            else
            {
                _hBar.Visible = true;
            }

            //vertical scroll bar
            if (_vBar == null)
            {
                _vBar = new ImageLayoutVScrollBar();
                _vBar.MouseEnter += new EventHandler(_vBar_MouseEnter);
                _vBar.MouseLeave += new EventHandler(_vBar_MouseLeave);

                _vBar.Location = new Point(this.Width - barSize, 0);
                _vBar.Width = barSize;
                _vBar.Height = this.Height - barSize;
                _vBar.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
                _vBar.Scroll += new ScrollEventHandler(_vBar_Scroll);
                _vBar.Maximum = 0;
                this.Controls.Add(_vBar);
            }

            _vBar.SmallChange = 2 * zoomRatio * pixelUnit;
            _vBar.LargeChange = 4 * zoomRatio * pixelUnit;

            //the page is smaller in size than the space to display it
            if (this.Height > _preferredHeight)
            {
                _vBar.Visible = false;
                _vBar.Value = 0;
                _scrollStepY = 0;

                if (_hBar.Visible)
                {
                    _hBar.Width = this.Width;
                    _hBar.Minimum = 0;
                    // Only the horizontal bar is shown, so it takes the full width and no barSize
                    // is added.
                    _hBar.Maximum = (int)_preferredWidth - this.Width;

                    _scrollStepX = _hBar.Value;

                    _barPanel.Visible = false;
                }
            }
            else
            {
                _vBar.Visible = true;
                _vBar.Minimum = 0;

                //both scroll bars are visible
                if (_hBar.Visible)
                {
                    _hBar.Width = this.Width - barSize;

                    _vBar.Height = this.Height - barSize;
                    _vBar.Minimum = 0;
                    if (_paperView.Paper.PaperType == PaperType.Sheet)
                    {
                        // With both bars shown, the other bar covers barSize pixels, so they are
                        // added to the range. For example, a preferred height of 1000 and a height
                        // of 600 give a Maximum of 420.
                        _vBar.Maximum = (int)_preferredHeight - this.Height + (int)barSize;
                    }
                    else
                    {
                        _vBar.Maximum = (int)_preferredHeight - this.Height + (int)barSize;
                    }

                    _scrollStepX = _hBar.Value;

                    _hBar.Minimum = 0;
                    // Same rule as the vertical Maximum, so content under the vertical bar can
                    // still be scrolled into view.
                    _hBar.Maximum = (int)_preferredWidth - this.Width + barSize;

                    _scrollStepY = _vBar.Value;

                    // The corner panel fills the square where the two bars would overlap, so it is
                    // shown only when both bars are visible.
                    _barPanel.Visible = true;
                }
                //just the vertical scroll bar is visible
                else
                {
                    _vBar.Height = this.Height;
                    _vBar.Minimum = 0;
                    if (_paperView.Paper.PaperType == PaperType.Sheet)
                    {
                        // Only the vertical bar is shown, so nothing covers the bottom edge and no
                        // barSize is added.
                        _vBar.Maximum = (int)_preferredHeight - this.Height;
                    }
                    else
                    {
                        _vBar.Maximum = (int)_preferredHeight - this.Height;
                    }
                    _scrollStepY = _vBar.Value;

                    _barPanel.Visible = false;
                }
            }

            //recalculate the new value of the scroll bars with the previous percentage from the old scroll bars
            if (_hBar != null)
            {
                // The saved percentage is reapplied to the new Maximum. For example, 25 percent of
                // a new Maximum of 800 gives Value 200, so the view keeps its relative place after
                // a resize or zoom.
                double newHBarPosition = previousHBarPosition * ((double)_hBar.Maximum / 100);
                _hBar.Value = (int)newHBarPosition;
            }

            if (_vBar != null)
            {
                double newVBarPosition = previousVBarPosition * ((double)_vBar.Maximum / 100);
                _vBar.Value = (int)newVBarPosition;
            }
            
            // With no bar visible, the corner panel must not remain as a stray square.
            if (!_vBar.Visible && !_hBar.Visible)
            {
                _barPanel.Visible = false;
            }
            
        }
        
        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments, here are the old and new values of the scroll bar, also the type of scroll</param>
        ///<remarks>
        ///<para>Method that handles the change of the vertical scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _vBar_Scroll(object sender, ScrollEventArgs e)
        {
            //set standard ratio for the difference of bars values(zoomFactor-Value)
            int zoomRatio = GetZoom();

            //set standard unit for the difference of bars values(Maximum-Value)
            int pixelUnit = GetUnit();

            // Equal values mean the bar itself did not move, for example when already stopped at a
            // step, so the step is applied by hand and clamped to Minimum and Maximum.
            if (e.NewValue == e.OldValue)
            {
                switch(e.Type)
                {
                    case ScrollEventType.SmallIncrement:
                        // For example, OldValue 100 with a step of 30 becomes 130, or Maximum if
                        // 130 is larger.
                        e.NewValue = e.OldValue + 2 * zoomRatio * pixelUnit;
                        if (e.NewValue > _vBar.Maximum)
                        {
                            e.NewValue = _vBar.Maximum;
                        }
                        break;
                    case ScrollEventType.SmallDecrement:
                        e.NewValue = e.OldValue - 2 * zoomRatio * pixelUnit;
                        if (e.NewValue < _vBar.Minimum)
                        {
                            e.NewValue = _vBar.Minimum;
                        }
                        break;
                    case ScrollEventType.LargeIncrement:
                        e.NewValue = e.OldValue + 4 * zoomRatio * pixelUnit;
                        if (e.NewValue > _vBar.Maximum)
                        {
                            e.NewValue = _vBar.Maximum;
                        }
                        break;
                    case ScrollEventType.LargeDecrement:
                        e.NewValue = e.OldValue - 4 * zoomRatio * pixelUnit;
                        if (e.NewValue < _vBar.Minimum)
                        {
                            e.NewValue = _vBar.Minimum;
                        }
                        break;
                }
                _vBar.Value = e.NewValue;
            }

            // The Y scroll follows the bar's Value, and the rulers are shifted to match before the
            // backgrounds are recalculated.
            _scrollStepY = _vBar.Value;
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);

            //recalculate the processing background - if any item from the magnet lines got shifted
            GetProcessingBackground();
            GetOverlapBackground();
            //refresh 'whole' control
            Invalidate();
        }
        
        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>Method that handles the mouse enter event on the vertical scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _vBar_MouseEnter(object sender, EventArgs e)
        {
            // Records which bar is under the mouse so the mouse wheel can scroll that bar.
            _mouseOverScrollDirection = ScrollOrientation.VerticalScroll;
            _vBar.Cursor = Cursors.Default;
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>Method that handles the mouse leave event on the vertical scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _vBar_MouseLeave(object sender, EventArgs e)
        {
            // Clearing the direction tells the wheel handler that no bar is under the mouse.
            _mouseOverScrollDirection = null;
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments, here are the old and new values of the scroll bar, also the type of scroll</param>
        ///<remarks>
        ///<para>Method that handles the change of the horizontal scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _hBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Same sequence as the vertical handler: store the scroll, shift the ruler, rebuild
            // the backgrounds, then repaint.
            _scrollStepX = _hBar.Value;
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            
            //recalculate the processing background - if any item from the magnet lines got shifted
            GetProcessingBackground();
            GetOverlapBackground();
            //refresh 'whole' control
            Invalidate();
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>Method that handles the mouse enter event on the horizontal scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _hBar_MouseEnter(object sender, EventArgs e)
        {
            _mouseOverScrollDirection = ScrollOrientation.HorizontalScroll;
            _hBar.Cursor = Cursors.Default;

        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>Method that handles the mouse leave event on the horizontal scroll bar</para>
        ///</remarks>
        ///</summary>
        private void _hBar_MouseLeave(object sender, EventArgs e)
        {
            _mouseOverScrollDirection = null;
        }

        #endregion ScrollBars

        #region Mouse operations
        ///<summary>
        ///<param name="processingPoint"> the mouse related point or a point to check interactivity </param>
        ///<remarks>
        ///<para>POCO This function handles the mouse and checks if a margin or a ruler is under the mouse </para>
        ///</remarks>
        ///</summary>
        private List<Object> GetProcessingObject(Point processingPoint)
        {
            ImageLayoutConstants.ProcessingAction processingAction;
            return GetProcessingObject(processingPoint, out processingAction);
        }
        /// <summary>
        /// Hit-test priority is rulers, then magnet lines, then layout previews, then margins. The
        /// result holds at most one object, and it is empty when nothing is under the point.
        /// processingAction is NoAction unless an object was hit.
        /// </summary>
        private List<Object> GetProcessingObject(Point processingPoint, out ImageLayoutConstants.ProcessingAction processingAction)
        {
            processingAction = ImageLayoutConstants.ProcessingAction.NoAction;
            List<Object> processingObjects = new List<Object>();

            object processingObject = null;

            //check if a magnet line should be drawn;
            //check for the vertical ruler bar and magnet line (vertical) to be drawn
            if (processingObject == null)
            {
                //get vertical ruler bar
                if (processingPoint.X < 25
                    && processingPoint.Y >= 25)
                {
                    processingObject = _vRuler;
                    processingAction = ImageLayoutConstants.ProcessingAction.CreateMagnetLine;
                }
            }

            if (processingObject == null)
            {
                //get horizontal ruler bar
                if (processingPoint.Y < 25
                    && processingPoint.X >= 25)
                {
                    processingObject = _hRuler;
                    processingAction = ImageLayoutConstants.ProcessingAction.CreateMagnetLine;
                }
            }

            //check if a magnetLine should be moved
            if (processingObject == null)
            {
                if (_magnetLines.Count > 0)
                {
                    // Searched from the end, so the line added last wins when several overlap.
                    for (int i = _magnetLines.Count - 1; i >= 0; i--)
                    {
                        if (_magnetLines[i].IsMyPoint(_zoomIndex, _scrollStepX, _scrollStepY, processingPoint,
                            _paperOffset, _pixelsPerUnit))
                        {
                            processingObject = _magnetLines[i];
                            processingAction = ImageLayoutConstants.ProcessingAction.Move;
                            break;
                        }
                    }
                }
            }

            //check for positions of the layout preview
            if (processingObject == null)
            {
                if (_layoutPreviews.Count > 0)
                {
                    // Searched from the end because the topmost preview is the last in the list.
                    // MouseDownWork moves a clicked preview to the end.
                    for (int k = _layoutPreviews.Count - 1; k >= 0; k--)
                    {
                        // IsLayoutPreviewPoint decides the action, such as move, rotate or crop,
                        // from where on the preview the point lies.
                        if (IsLayoutPreviewPoint(_layoutPreviews[k], processingPoint, out processingAction))
                        {
                            processingObject = _layoutPreviews[k];
                            break;
                        }
                    }
                }
            }

            //margins,
            //check for the corresponding margins line
            if (processingObject == null)
            {
                if (_paperView.Margins.Count > 0)
                {
                    //getting the margins
                    for (int j = 0; j < _paperView.Margins.Count; j++)
                    {
                        if (_paperView.Margins[j].IsMyPoint(_zoomIndex, _scrollStepX, _scrollStepY,processingPoint,
                            _paperOffset, _pixelsPerUnit))
                        {
                            processingObject = _paperView.Margins[j];
                            processingAction = ImageLayoutConstants.ProcessingAction.Move;
                            break;
                        }
                    }
                }
            }
            if (processingObject != null)
            {
                processingObjects.Add(processingObject);
            }
            return processingObjects;
        }

        void RulerControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Ruler events carry ruler-relative coordinates, so the screen mouse position is
            // converted to this control's client space. The shared actions then work in one
            // coordinate system.
            ActionMouseDown(this.PointToClient(Control.MousePosition), e.Button);
        }
        void RulerControl_MouseMove(object sender, MouseEventArgs e)
        {
            ActionMouseMove(this.PointToClient(Control.MousePosition), e.Button);
        }
        void RulerControl_MouseUp(object sender, MouseEventArgs e)
        {
            ActionMouseUp(this.PointToClient(Control.MousePosition), e.Button);
        }
        #endregion Mouse operations

        #region Paper support
        private void Paper_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {

                // Property changes can come from other threads, so the handler re-runs itself on
                // the UI thread.
                this.BeginInvoke(new EventHandler<PropertyChangedEventArgs>(Paper_OnPropertyChanged), new object[] { sender, e });
                return;
            }

            // A fixed-length change only moves the line break, so it returns before the full
            // layout update.
            if (e.PropertyName == "FixedLength")
            {
                SetLineBreakPosition();
                return;
            }
            else if (e.PropertyName == "Unit")
            {
                SetPixelsPerUnit();

                SetZoomRange();

                SetRulersPixelsPerUnit();
            }
            else
            {
                // Any other property change, such as Width or Height, can move the paper, so its
                // offset is recomputed first.
                InitPaperOffset();
            }
            //recalculate the processing background - if any item from the magnet lines got shifted
            GetProcessingBackground();
            GetOverlapBackground();
            //set the control size
            SetPreferredSize();
            //set the scale bars size
            SetScrollBars(false);
            //refresh 'whole' control
            Invalidate();

            // A height change refits the zoom only for sheet paper, while a width change refits
            // for any paper type.
            if (e.PropertyName == "Height" && _paperView.Paper.PaperType == PaperType.Sheet)
            {
               FitToJobSize();
            }
            else if (e.PropertyName == "Width")
            {
                FitToJobSize();
            }
        }


        void FitToJobSize()
        {
            // Auto-fit is skipped until the preview is initialized and whenever the user has
            // chosen a zoom.
            if (!_previewInitialized || _userdefinedZoom)
            {
                return;
            }

            // Fits along the larger job dimension. A square job fits to height.
            if (JobWidth > JobHeight)
            {
                FitToWidth();
                return;
            }

            FitToHeight();
        }
        #endregion Paper support
        #region Control operations
        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>POCO Method that handles the onPaint event for the control</para>
        ///</remarks>
        ///</summary>
        private void ImageLayoutControl_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> event arguments</param>
        ///<remarks>
        ///<para>POCO Method that handles the resize event for the control ---> when resize happens the scroll bars get created and updated</para>
        ///</remarks>
        ///</summary>
        private void ImageLayoutControl_Resize(object sender, EventArgs e)
        {
            //recalculate the processing background - if any item from the magnet lines got shifted
            GetProcessingBackground();
            GetOverlapBackground();
            //set the control size
            SetPreferredSize();
            //set the scroll bars size            
            SetScrollBars(true);

            //refresh 'whole' control
            Invalidate();
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> mouse related events information </param>
        ///<remarks>
        ///<para>Method that handles the MouseDown events of the control</para>
        ///</remarks>
        ///</summary>
        private void ImageLayoutControl_MouseDown(object sender, MouseEventArgs e)
        {
            // While this timer runs, MouseMove is ignored, so a tiny move right after a click is
            // not taken as a drag.
            _onClickTimer.Start();
            ActionMouseDown(e.Location, e.Button);
            
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> mouse related events information </param>
        ///<remarks>
        ///<para>Method that handles the MouseMove events of the control</para>
        ///</remarks>
        ///</summary>
        private void ImageLayoutControl_MouseMove(object sender, MouseEventArgs e)
        {
            //if no click was performed
            //if not just released
            if (_onClickTimer.Enabled)
            {
                //do not treat the mouse down and mouse move 1 pixel distance actions
                return;
            }
            ActionMouseMove(e.Location, e.Button);
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> mouse related events information </param>
        ///<remarks>
        ///<para>Method that handles the MouseUp events of the control</para>
        ///</remarks>
        ///</summary>
        private void ImageLayoutControl_MouseUp(object sender, MouseEventArgs e)
        {
            ActionMouseUp(e.Location, e.Button);
        }
        private void ImageLayoutControl_MouseLeave(object sender, EventArgs e)
        {
            ClearHoverObjects();
        }
        private void ImageLayoutControl_MouseEnter(object sender, EventArgs e)
        {
            ResetFlags();
        }

        ///<summary>
        ///<param name="sender"> the calling object</param>
        ///<param name="e"> mouse related events information </param>
        ///<remarks>
        ///POCO Mouse scroll event -- inherited because it's also needed when the focus is on the context menu</remarks>
        ///</summary>
        private void ImageLayoutControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel scrolls only while the mouse is over a scroll bar. Otherwise it does
            // nothing.
            ScrollOrientation? scrollOrientation = GetScrollDirection();
            if (scrollOrientation != null)
            {
                //set standard ratio for the difference of bars values(zoomFactor-Value)
                int zoomRatio = GetZoom();
                //set standard unit for the difference of bars values(Maximum-Value)
                int pixelUnit = GetUnit();

                switch (scrollOrientation)
                {
                    case ScrollOrientation.VerticalScroll:
                        // A positive delta means the wheel turned away from the user.
                        if (e.Delta > 0)
                        {
                            _vBar.ManualScroll(true, true, zoomRatio, pixelUnit);
                        }
                        else
                        {
                            _vBar.ManualScroll(false, true, zoomRatio, pixelUnit);
                        }
                        break;
                    default:
                        //Else, the orientation is ScrollBars.HorizontalScroll.
                        if (e.Delta > 0)
                        {
                            _hBar.ManualScroll(true, true, zoomRatio, pixelUnit);
                        }
                        else
                        {
                            _hBar.ManualScroll(false, true, zoomRatio, pixelUnit);
                        }
                        break;
                }
            }
        }

        private void ImageContextMenu_Opening(object sender, CancelEventArgs e)
        {
            //workaround for Theme issue, because of Theme settings the dark Border is drawn over.
            //Setting this dynamically at Opening moment ensures highest priority of this setting:
            if (_imageContextMenu != null)
            {
                // Colors are set each time the menu opens so that the theme cannot override them.
                _menuItemSeparator.BackColor = Color.FromArgb(239, 239, 239);
                _menuItemSeparator.ForeColor = Color.FromArgb(200, 200, 200);
                for (int i = 0; i < _imageContextMenu.Items.Count; i++)
                {
                    ToolStripItem tsItem = _imageContextMenu.Items[i];
                    if (tsItem != null)
                    {
                        // Width minus 4 leaves room for the 2 px left and right margins set next.
                        tsItem.Width = _imageContextMenu.Width - 4;
                        tsItem.Margin = new Padding(2, 0, 2, 0);
                    }
                }
            }
        }
        ///<summary>
        ///POCO Deselects all LayoutPreviewWrappers
        ///</summary>
        public void DeselectAll()
        {
            // Deselecting only repaints. It raises no selection event itself.
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                _layoutPreviews[i].IsSelected = false;
            }
            //recalculate the processing background - if any item from the magnet lines got shifted
            GetProcessingBackground();
            //refresh 'whole' control
            Invalidate();
        }

        ///<summary>
        ///POCO As the name says clears the hover flag of all stored objects
        ///</summary>
        ///<remarks>
        ///<para>Paper margins, Magnetlines and preview layouts can be hovered</para>
        ///</remarks>
        private void ClearHoverObjects()
        {
            for (int i = 0; i < _magnetLines.Count; i++)
            {
                _magnetLines[i].IsHovered = false;
            }
            for (int i = 0; i < _paperView.Margins.Count; i++)
            {
                _paperView.Margins[i].IsHovered = false;
            }
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                _layoutPreviews[i].IsHovered = false;
            }
            Invalidate();
        }
        ///<summary>
        ///POCO Unhovers all objects that are not stored in a given objectcollection
        ///</summary>
        ///<remarks>
        ///<para>First flags all objects in the collection as hovered then unflags all remaining objects(the ones that're not in the collection)
        ///This method handles the color-changing of those objects(layout previews, PaperMargins, and MagnetLines)
        ///that are under the mouse.</para>
        ///</remarks>
        ///<param name="hoverObjects">List of objects that are still hovered</param>
        ///<param name="makeRefresh">Initial value of the returned refresh flag</param>
        private bool SetUnhoverObjects(List<object> hoverObjects, bool makeRefresh)
        {
            // The result is true whenever any stored object is outside the list, even if it was
            // already unhovered, so a repaint is requested on most calls.
            bool refreshed = makeRefresh;

            for (int i = 0; i < hoverObjects.Count; i++)
            {
                MagnetLine line = hoverObjects[i] as MagnetLine;
                MarginLine margin = hoverObjects[i] as MarginLine;
                QuarorioLayoutPreviewWrapper layoutPreview = hoverObjects[i] as QuarorioLayoutPreviewWrapper;
                
                if (line != null && line.IsHovered == false)
                {
                    line.IsHovered = true;
                    refreshed = true;
                }
                // Only movable margins show a hover state.
                if (margin != null && margin.IsHovered == false && margin.IsMovable == true)
                {
                    margin.IsHovered = true;
                    refreshed = true;
                }
                if (layoutPreview != null && layoutPreview.IsHovered == false)
                {
                    layoutPreview.IsHovered = true;
                    refreshed = true;
                }
            }
                

            for (int i = 0; i < _magnetLines.Count; i++)
            {
                // Contains compares references, so the list must hold the same instances that are
                // stored in the control.
                if (!hoverObjects.Contains(_magnetLines[i]))
                {
                    _magnetLines[i].IsHovered = false;
                    refreshed = true;
                }
            }
            for (int i = 0; i < _paperView.Margins.Count; i++)
            {
                if (!hoverObjects.Contains(_paperView.Margins[i]))
                {
                    _paperView.Margins[i].IsHovered = false;
                    refreshed = true;
                }
            }
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                if (!hoverObjects.Contains(_layoutPreviews[i]))
                {
                    _layoutPreviews[i].IsHovered = false;
                    refreshed = true;
                }
            }
            return refreshed;
        }
        ///<summary>
        ///POCO If a magnet line, a margin or a layout preview is hovered returns with true
        ///</summary>
        private bool HasHoverObjects()
        {
            bool hovered = false;
            for (int i = 0; i < _magnetLines.Count; i++)
            {
                if (_magnetLines[i].IsHovered)
                {
                    hovered = true;
                    break;
                }
            }
            for (int i = 0; i < _paperView.Margins.Count; i++)
            {
                if (_paperView.Margins[i].IsHovered)
                {
                    hovered = true;
                    break;
                }
            }
            // Previews are checked only when no line or margin is hovered.
            if (!hovered)
            {
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    if (_layoutPreviews[i].IsHovered)
                    {
                        hovered = true;
                        break;
                    }
                }
            }
            return hovered;
        }


        ///<summary>
        ///<param name="point"> the current point reported by I or my container of me</param>
        ///<param name="button"> the pressed mouse buttons</param>
        ///<remarks>
        ///<para>Handles the mouse down events according to current Work mode.</para>
        ///</remarks>
        ///</summary>
        private void ActionMouseDown(Point point, MouseButtons button)
        {
            // The press point is stored for every work mode.
            _mouseDownPoint = point;
            switch (_currentWorkMode)
            {
                case ImageLayoutConstants.WorkMode.Work:
                    MouseDownWork(point, button, false, null);
                    break;
                case ImageLayoutConstants.WorkMode.ZoomIn: case ImageLayoutConstants.WorkMode.ZoomOut:
                    MouseDownZoom(point, button);
                    break;
                case ImageLayoutConstants.WorkMode.Hand:
                    MouseDownHand(point, button);
                    // Hand mode also runs the work handling so that a right click still opens the
                    // context menu.
                    MouseDownWork(point, button, false, null); //for context menu in hand mode
                    break;
            }
        }
        ///<summary>
        ///<param name="point"></param>
        ///<param name="button"></param>
        ///</summary>
        private void MouseDownZoom(Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                    
                _cursorPosition = point;
                _isMouseDown = true;
            }
        }
        ///<summary>
        ///<param name="point"></param>
        ///<param name="button"></param>
        ///</summary>
        private void MouseDownHand(Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                _inHandmode = true;
                _previousMousePosition = point;
                this.Cursor = _customCursors[ImageLayoutConstants.CustomCursors.HandActive];
            }
        }
        ///<summary>
        ///<param name="point"> mouse or client point</param>
        ///<param name="button"> the buton that has been pressed</param>
        ///<param name="moveSimulation"> if true simulation in move is met</param>
        ///<param name="moveSimulationObjects"> the same value as processingObjects has on the method is a move was performed</param>
        ///<remarks>
        ///<para>Action occurs only on move or mousedown ---> passes the mouse related actions (operates on ProcessingObject)</para>
        ///</remarks>
        ///</summary>
        private void MouseDownWork(Point point, MouseButtons button, bool moveSimulation, List<QuarorioLayoutPreviewWrapper> moveSimulationObjects)
        {
            if (button == MouseButtons.Left)
            {
                _processingStartPoint = point;
                _processingObjects = new List<object>();

                // If we don't have a simulation, get the processing objects under the mouse.
                // Otherwise, if we do have a simulation, set the required parameters from that simulation.
                if (moveSimulation)
                {
                    // When moveSimulation is true, moveSimulationObjects must not be null, and the
                    // action is always Move.
                    _processingObjects.AddRange(moveSimulationObjects.ToArray());
                    _processingAction = ImageLayoutConstants.ProcessingAction.Move;
                }
                else
                {
                    // The out parameter writes the hit action straight into _processingAction.
                    _processingObjects.AddRange(GetProcessingObject(point, out _processingAction));
                }

                //we should not have multiple selected objects f.e. a rec and an inner line
                if (_processingObjects.Count > 0)
                {
                    if (_processingObjects[0] != null)
                    {
                        // In this section, we check if any layout preview or ruler is being processed and proceed accordingly.
                        if (_processingObjects[0] is QuarorioLayoutPreviewWrapper)
                        {
                            QuarorioLayoutPreviewWrapper layoutPreview = (QuarorioLayoutPreviewWrapper)_processingObjects[0];
                            if (!moveSimulation)
                            {
                                // This handles the case of multiple preview selection.
                                Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();
                                // Ctrl toggles selection of the preview under the mouse and leaves
                                // the other selections unchanged.
                                if (keyboard.CtrlKeyDown == true)
                                {
                                    // If the layout preview under the mouse was selected
                                    // deselect it.
                                    if (((QuarorioLayoutPreviewWrapper)_processingObjects[0]).IsSelected == true)
                                    {
                                        layoutPreview.IsSelected = false;
                                    }
                                    // Otherwise, select it.
                                    else
                                    {
                                        layoutPreview.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    // Deselect any other previews not hovered.
                                    for (int i = 0; i < _layoutPreviews.Count; i++)
                                    {
                                        // Without Ctrl, every preview not under the mouse is
                                        // deselected, which leaves a single selection.
                                        if (_layoutPreviews[i].IsHovered == false)
                                        {
                                            _layoutPreviews[i].IsSelected = false;
                                        }
                                    }

                                    // Select the layout preview under the mouse.
                                    layoutPreview.IsSelected = true;
                                }
                            }

                            // The position where the layout preview begins.
                            decimal left = Convert.ToDecimal(layoutPreview.Frame.X);
                            decimal top = Convert.ToDecimal(layoutPreview.Frame.Y);
                            // The zoom factor of the current preview.
                            decimal zoomIndex = Convert.ToDecimal(_zoomIndex);
                            // The real number of pixels per Inch/Centimeter/Unit.
                            decimal pixelsPerUnit = Convert.ToDecimal(_pixelsPerUnit);

                            // compute the X and Y coordinates where the user has actually clicked on the layout preview.
                            _processingLayoutPointX = _processingStartPoint.X - left * zoomIndex * pixelsPerUnit;
                            _processingLayoutPointY = _processingStartPoint.Y - top * zoomIndex * pixelsPerUnit;

                            // Moving the preview to the end of the list draws it on top and makes
                            // it the first hit in GetProcessingObject.
                            _layoutPreviews.Remove(layoutPreview);
                            _layoutPreviews.Insert(_layoutPreviews.Count, layoutPreview);

                            //clear the sticking lines for the new operation
                            _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                            _magneticDrawLayoutPointsVertical = new List<PointPair>();
                            _magneticDrawMagnetLinesHorizontal = new List<MagnetLine>();
                            _magneticDrawMagnetLinesVertical = new List<MagnetLine>();
                            _magneticDrawMarginLinesHorizontal = new List<MarginLine>();
                            _magneticDrawMarginLinesVertical = new List<MarginLine>();

                            // If layout preview was clicked, process accordingly
                            switch (_processingAction)
                            {
                                case ImageLayoutConstants.ProcessingAction.RotateUpperLeft:
                                case ImageLayoutConstants.ProcessingAction.RotateUpperRight:
                                case ImageLayoutConstants.ProcessingAction.RotateLowerRight:
                                case ImageLayoutConstants.ProcessingAction.RotateLowerLeft:
                                    {
                                        RotateLayout(point);
                                        break;
                                    }
                                case ImageLayoutConstants.ProcessingAction.CropRight:
                                case ImageLayoutConstants.ProcessingAction.CropBottom:
                                case ImageLayoutConstants.ProcessingAction.CropTop:
                                case ImageLayoutConstants.ProcessingAction.CropLeft:
                                    {
                                        CropLayout(point); 
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Clicking a ruler, magnet line or margin clears any preview
                            // selection.
                            DeselectAll();

                            //if a ruler was clicked, create a magnet line
                            if (_processingObjects[0] is RulerControl)
                            {
                                RulerControl ruler = (RulerControl)_processingObjects[0];
                                if (_processingAction == ImageLayoutConstants.ProcessingAction.CreateMagnetLine)
                                {
                                    PerformActionCreateMagnetLine(ruler, point);
                                }
                                SetCursor(_processingObjects[0], _processingAction);
                            }
                        }
                    }
                }

                    //else, the user clicked on an empty space on the control
                    //not on a preview, ruler or magnet line.
                else
                {
                    // A click on empty space clears the selection and records the start of a
                    // selection rectangle.
                    DeselectAll();
                    //starts selection mode
                    _isMouseDown = true;
                    _cursorPosition = point;
                }
            }
            else if (button == MouseButtons.Right)
            {
                List<object> processingObjects = GetProcessingObject(point);

                if (processingObjects.Count > 0 && processingObjects[0] != null && processingObjects[0] is QuarorioLayoutPreviewWrapper)
                {
                    QuarorioLayoutPreviewWrapper layoutPreview = (QuarorioLayoutPreviewWrapper)processingObjects[0];
                    // Right-clicking an unselected preview replaces the selection. Right-clicking
                    // a selected one keeps a multi-selection.
                    if (!layoutPreview.IsSelected)
                    {
                        for (int i = 0; i < _layoutPreviews.Count; i++)
                        {
                            _layoutPreviews[i].IsSelected = false;
                        }
                    }
                    layoutPreview.IsSelected = true;
                }

                //the mouse point on the screen
                int screenPointX = this.Bounds.X + point.X;
                int screenPointY = this.Bounds.Y + point.Y;
                //now find the coordinates on the whole screen
                //control can have a parent that has also a parent and so on ...
                for (Control control = this.Parent; control != null; control = control.Parent)
                {
                    screenPointX += control.Left;
                    screenPointY += control.Top;
                }

                // The preview-only menu items are added only when a preview was hit.
                bool isImageSelected = ((processingObjects.Count > 0) && (processingObjects[0] is QuarorioLayoutPreviewWrapper));
                SetContextMenuItems(isImageSelected);

                // The click is converted to paper units relative to the margins. For example, with
                // zoom 1, 40 pixels per unit, left margin 1, offset 40 and no scroll, point X 200
                // gives (200 - 40 - 40) / 40 = 4.
                float x = point.X - _paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex;
                float y = point.Y - _paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex;
                int shiftRatio = (int)((x + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit));
                int positionRatio = (int)((y + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit));
                _contextMenuPosition = new Point(shiftRatio, positionRatio);

                List<ILayoutPreview> s = GetSelectedPreviews();
                // The event fires here only when exactly one preview is selected.
                if (OnSelectedLayoutPreviewChanged != null  && s.Count == 1)
                {
                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(s));
                }

                _imageContextMenu.Show(screenPointX, screenPointY);
            }
            else if (button == MouseButtons.None)
            {
                //if no button was pressed (i.e. CTRL or Shift) 
                //deselect all selected previews
                DeselectAll();
            }

            GetProcessingBackground();
            Invalidate();

            // After any press, listeners get null when nothing is selected.
            List<ILayoutPreview> selectedPreviews = GetSelectedPreviews();
            if (OnSelectedLayoutPreviewChanged != null && selectedPreviews.Count == 0)
            {
                OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
            }


        }

        private void SetContextMenuItems(bool isImageSelected)
        {
            // The menu is rebuilt on each opening. The last item of each list is shown only while
            // the support key is pressed.
            _imageContextMenu.Items.Clear();
            if (_supportToolKeyPressed)
            {
                _imageContextMenu.Items.AddRange(_menuItemsForNoSelection.ToArray());
            }
            else
            {
                _imageContextMenu.Items.AddRange(_menuItemsForNoSelection.GetRange(0, _menuItemsForNoSelection.Count - 1).ToArray());
            }
            if (isImageSelected)
            {
                // The separator goes between the general items and the preview items.
                _imageContextMenu.Items.Add(_menuItemSeparator);
                if (_supportToolKeyPressed)
                {
                    _imageContextMenu.Items.AddRange(this._menuItemsForSelection.ToArray());
                }
                else
                {
                    _imageContextMenu.Items.AddRange(this._menuItemsForSelection.GetRange(0, _menuItemsForSelection.Count - 1).ToArray());
                }
            }
        }
        ///<summary>
        ///<param name="point"> the current point reported by I or my container of me</param>
        ///<param name="button"> the pressed mouse buttons</param>
        ///<remarks>
        ///<para>Handles the mouse move events according to current Work mode.</para>
        ///</remarks>
        ///</summary>
        private void ActionMouseMove(Point point, MouseButtons button)
        {
            // The rulers repaint on every move, so their position marks follow the mouse.
            _hRuler.Refresh();
            _vRuler.Refresh();

            switch (_currentWorkMode)
            {
                case ImageLayoutConstants.WorkMode.Work:
                    MouseMoveWork(point, button, false);
                    break;
                case ImageLayoutConstants.WorkMode.ZoomIn: case ImageLayoutConstants.WorkMode.ZoomOut:
                    MouseMoveZoom(point, button);
                    break;
                case ImageLayoutConstants.WorkMode.Hand:
                    MouseMoveHand(point, button);
                    break;
            }
        }

        ///<summary>
        ///<param name="point"> the current point reported by I or my container of me</param>
        ///<param name="button"> the pressed mouse buttons</param>
        ///<remarks>
        ///<para>Handles the mouse move events according to Hand mode.</para>
        ///</remarks>
        ///</summary>
        private void MouseMoveHand(Point point, MouseButtons button)
        {
            // Hand use is allowed only while the mouse is over a preview, and SetWorkModeCursor
            // reads this flag.
            _canUseHandMode = false;
            ImageLayoutConstants.ProcessingAction processingAction = ImageLayoutConstants.ProcessingAction.NoAction;
            List<Object> processingObjects = GetProcessingObject(point, out processingAction);
            if (processingObjects.Count > 0 && processingObjects[0] is ILayoutPreview)
            {
                _canUseHandMode = true;
            }
            SetWorkModeCursor();
            // A left drag that started in hand mode is handed to the work logic.
            if (_inHandmode && button == MouseButtons.Left)
            {
                //in the case of being over on a preview while using hand mode 
                //a mouse move work is called
                MouseMoveWork(point, button, false);
            }
        }

        ///<summary>
        ///<param name="point"> the current point reported by I or my container of me</param>
        ///<param name="button"> the pressed mouse buttons</param>
        ///<remarks>
        ///<para>Handles the mouse move events according to Zoom mode.</para>
        ///</remarks>
        ///</summary>
        private void MouseMoveZoom(Point point, MouseButtons button)
        {
            _canUseHandMode = false;
            ImageLayoutConstants.ProcessingAction processingAction = ImageLayoutConstants.ProcessingAction.NoAction;
            List<Object> processingObjects = GetProcessingObject(point, out processingAction);
            if (processingObjects.Count > 0 && processingObjects[0] is ILayoutPreview)
            {
                _canUseHandMode = true;
            }

            SetWorkModeCursor();

            // While the left button is held after a zoom press, the control repaints during the
            // drag.
            if (_isMouseDown && button == MouseButtons.Left)
            {
                Invalidate();

            }
        }



        #endregion MouseOperations (Work, ZoomIn-ZoomOut and Hand)

    }
}
