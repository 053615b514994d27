/*
 * Renders a zoomable layout preview of images placed on paper, inside a WinForms user control.
 * Paper and unselected previews are painted into a cached background bitmap, and the paint pass in
 * Draw copies that bitmap and then draws selected or hovered previews, guide lines, margins,
 * overlaps, a crop rectangle, the line break and the zoom lasso on top. Every conversion from
 * layout units to pixels uses the same shared state: paperOffset - scrollStep + value *
 * _pixelsPerUnit * _zoomIndex. Each zoom command changes _zoomIndex, recomputes preferred size,
 * scrollbars and rulers, rebuilds the background and invalidates the control. Public entry points
 * first move onto the UI thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using QUARORIO.Tools.Attributes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Interfaces.Dialog;

using QUARORIO.Tools;
using QUARORIO.Tools.InvokeCheck;

using QUARORIO.Controls.Properties;

using QUARORIO.Caching.Controller.Preview;

namespace QUARORIO.Controls.ImageLayout
{
    /// <summary>
    /// Displays a JDF Layout
    /// </summary>
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber, IUpdateValidationVisualization
    {
        #region Events

        /// <summary>
        /// Removes the wrapper whose DbValue is the given preview and returns true on success, or
        /// false when the handle state is unknown or any step throws. Because of the break, only
        /// the first matching wrapper is removed. Off the UI thread, the call is re-run
        /// synchronously through Invoke on the interface's Remove, and that result is returned.
        /// </summary>
        private bool RemoveLayout(ILayoutPreview layoutPreview)
        {
            // A null result means the invoke state cannot be determined, and the method returns
            // false without touching the list.
            bool? invoke = InvokeCheck.InvokeRequiredShort(this);
            if(!invoke.HasValue)
            {
                return false;
            }
            else if (invoke.Value == true)
            {
                return (bool)this.Invoke(new AddRemoveItemsDelegate(((IPreviewItemAccess)this).Remove), new object[] { layoutPreview });
            }

            try
            {
                // Matches are collected here and removed after the loop, so the list being indexed
                // is not changed during the scan.
                List<QuarorioLayoutPreviewWrapper> removeLayouts = new List<QuarorioLayoutPreviewWrapper>();

                for (int layoutCounter = 0; layoutCounter < _layoutPreviews.Count; layoutCounter++)
                {
                    if (_layoutPreviews[layoutCounter].DbValue == layoutPreview)
                    {
                        removeLayouts.Add(_layoutPreviews[layoutCounter]);

                        // A removed preview must also leave the set of objects under processing,
                        // because Draw and DrawCropLayout read _processingObjects[0].
                        if (_processingObjects.Contains(_layoutPreviews[layoutCounter]))
                        {
                            _processingObjects.Remove(_layoutPreviews[layoutCounter]);
                        }

                        bool fireEvent = false;

                        // The selection-changed event fires only when the removed preview was
                        // selected. It carries the remaining selection, or null when nothing is
                        // still selected.
                        if (_layoutPreviews[layoutCounter].IsSelected)
                        {
                            _layoutPreviews[layoutCounter].IsSelected = false;
                            fireEvent = true;
                        }

                        if (fireEvent && OnSelectedLayoutPreviewChanged != null)
                        {
                            List<ILayoutPreview> selectedPreview = GetSelectedPreviews();
                            if (selectedPreview.Count > 0)
                            {
                                OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(selectedPreview));
                            }
                            else
                            {
                                OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
                            }
                        }

                        break;
                    }
                }

                foreach (QuarorioLayoutPreviewWrapper removeLayout in removeLayouts)
                {
                    _layoutPreviews.Remove(removeLayout);
                }

                // Control height depends on the sum of preview frame heights, so the preferred
                // size is recomputed before the repaint.
                SetPreferredSize();

                RefreshAll();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the cached background bitmaps and then invalidates, so the paint that follows
        /// copies up-to-date images.
        /// </summary>
        public void RefreshAll()
        {
            GetProcessingBackground();
            GetOverlapBackground();

            //invalidate the control (will fire the paint event of the controller)
            Invalidate();
        }
            
        /// <summary>
        /// Any pending click timer is stopped first. The base Click event is raised only while the
        /// control is both enabled and visible, so clicks on a hidden or disabled control raise no
        /// event.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (_onClickTimer.Enabled)
            {
                _onClickTimer.Stop();
            }

            if (Enabled && Visible)
            {
                //workaround - because the tooltip does not disapear on click, we have to render before base.OnClick call
                _toolTip.Active = false;
                // Switching the tooltip off and on again hides a tooltip that is currently shown,
                // before click handlers run.
                _toolTip.Active = true;

                base.OnClick(e);
            }
        }

        private void OnClickTimerExpire(object sender, EventArgs e)
        {
            _onClickTimer.Stop();
        }

        #endregion

        #region Helper & Convenience Methods
        /// <summary>
        /// This method is used to catch unhandled exceptions and send them to the log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs only the exception message. The cast assumes ExceptionObject is an Exception.
            Logger.TraceRuntimeError(((Exception)e.ExceptionObject).Message);
        }

        /// <summary>
        /// LinkDemand requires the immediate caller to hold the unmanaged-code permission under
        /// code access security.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        private void CleanUp()
        {
            //detach from ILayoutPreview events!
            for (int previewCounter = 0; previewCounter < _layoutPreviews.Count; previewCounter++)
            {

                // Each wrapper is disposed through IDisposable, and the list is then cleared, so
                // the control holds no reference to a disposed preview.
                if (_layoutPreviews[previewCounter] != null)
                {
                    ((IDisposable)_layoutPreviews[previewCounter]).Dispose();
                }
            }

            _layoutPreviews.Clear();

            // Handlers are removed with -= on the same methods, so each must have been added once
            // beforehand for the subscription to go away.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            _paperView.OnPropertyChanged -= _paperView_OnPropertyChanged;
            _paperView.Paper.OnPropertyChanged -= Paper_OnPropertyChanged;

            if (_hRuler != null)
            {
                // Ruler mouse handlers are detached before the ruler is disposed. Both rulers
                // share the same three handlers.
                _hRuler.MouseDown -= RulerControl_MouseDown;
                _hRuler.MouseMove -= RulerControl_MouseMove;
                _hRuler.MouseUp -= RulerControl_MouseUp;

                _hRuler.Dispose();
            }
            if (_vRuler != null)
            {
                _vRuler.MouseDown -= RulerControl_MouseDown;
                _vRuler.MouseMove -= RulerControl_MouseMove;
                _vRuler.MouseUp -= RulerControl_MouseUp;

                _vRuler.Dispose();
            }

            // Scrollbars only have their handlers detached here, and are not disposed.
            if (_hBar != null)
            {
                _hBar.MouseEnter -= _hBar_MouseEnter;
                _hBar.MouseLeave -= _hBar_MouseLeave;
                _hBar.Scroll -= _hBar_Scroll;
            }

            if (_vBar != null)
            {
                _vBar.MouseEnter -= _vBar_MouseEnter;
                _vBar.MouseLeave -= _vBar_MouseLeave;
                _vBar.Scroll -= _vBar_Scroll;
            }

            // Items are cleared from the context menu before the separator and the item lists are
            // disposed one by one.
            _imageContextMenu.Items.Clear();

            //NULL check is required because we don't want to dispose menu items added to ToolStripMenu during RegisterActions method when we Dispose the ContextMenu 
            if (_menuItemSeparator != null)
            {
                _menuItemSeparator.Dispose();
            }

            // Both selection and no-selection item lists are disposed fully, whichever of them was
            // on the menu last.
            foreach (ToolStripItem menuItem in _menuItemsForNoSelection)
            {
                menuItem.Dispose();
            }

            foreach (ToolStripItem menuItem in _menuItemsForSelection)
            {
                menuItem.Dispose();
            }

            if (_toolTip != null)
            {
                _toolTip.Dispose();
            }

            if (_onClickTimer != null)
            {
                _onClickTimer.Dispose();
            }
        }

        // preferred width and height must be set between 1 and max_int
        private void SetPreferredSize()
        {
            // Height is the sum of all preview frame heights in layout units. Width comes from the
            // paper alone.
            float heightSum = 0;
            bool isUnitMm = false;
            foreach (QuarorioLayoutPreviewWrapper lopPreview in _layoutPreviews)
            {
                //Calculate the height of the control
                heightSum += lopPreview.Frame.Height;

                //Set radio button to default unit if it's a upload JDF
                if (lopPreview.PreviewUnit == LengthUnit.mm)
                {
                    // The flag is overwritten on each pass, so after the loop it reflects the unit
                    // of the last preview in the list. An empty list leaves it false.
                    isUnitMm = true;
                }
                else
                {
                    isUnitMm = false;
                }
            }

            // Example: a paper width of 200 with _pixelsPerUnit 2 and zoom 1.5 gives 600 pixels.
            float paperWidth = _paperView.Paper.Width * _pixelsPerUnit * this._zoomIndex;

            if (isUnitMm)
            {
                // In mm, 500 units are added below the previews before scaling. Example: heights
                // summing to 300 with ppu 2 and zoom 1 give (300 + 500) * 2 = 1600 pixels.
                heightSum = (heightSum + 500.00f) * _pixelsPerUnit * this._zoomIndex;
            }
            else
            {
                //19.68504f =  (_paperView.Paper.Height * _pixelsPerUnit * this.zoomIndex) / (_paperView.Paper.Height + 500,00f)
                heightSum = (heightSum + 19.68504f) * _pixelsPerUnit * this._zoomIndex;
            }

            // Offset plus the scaled content plus 3 and 20 pixels of padding. Example: offset 50
            // and paper 600 give a preferred width of 673.
            _preferredWidth = _paperOffset + paperWidth + 3f + 20f;
            _preferredHeight = _paperOffset + heightSum + 3f + 20f;
        }

        // Determine preview resolution
        private void SetPixelsPerUnit()
        {
            // Resolution is fixed at 2 pixels per layout unit. Both background bitmaps are rebuilt
            // because each depends on it.
            _pixelsPerUnit = 2f;
            GetProcessingBackground();
            GetOverlapBackground();
        }

        // Determine zoom range
        private void SetZoomRange()
        {
            // For inch paper, step and limits are the unit pool's conversion of 0.05 and 5 between
            // its inch and mm entries. The dictionary indexer throws if either key is missing.
            // Every other case uses a fixed range of 0.05 to 5 in steps of 0.05.
            if (_unitPool != null && _paperView.Paper.Unit == LengthUnit.inch)
            {
                Dictionary<LengthUnit, Guid> pool = _unitPool.GetPoolDic();
                _zoomStep = (float)_unitPool.ConvertLength(pool[LengthUnit.inch], pool[LengthUnit.mm], 0.05d);
                _zoomIndexMin = (float)_unitPool.ConvertLength(pool[LengthUnit.inch], pool[LengthUnit.mm], 0.05d);
                _zoomIndexMax = (float)_unitPool.ConvertLength(pool[LengthUnit.inch], pool[LengthUnit.mm], 5d);
            }
            else
            {
                _zoomStep = 0.05f;
                _zoomIndexMin = 0.05f;
                _zoomIndexMax = 5f;
            }
        }

        /// <summary>
        /// Queues the fit asynchronously with BeginInvoke when called off the UI thread. When the
        /// invoke state is unknown (null), the fit runs directly on the calling thread.
        /// </summary>
        public void FitToWindow()
        {
            bool? invokeCheck = InvokeCheck.InvokeRequiredShort(this);
            if(invokeCheck != null && invokeCheck.Value == true)
            {
                this.BeginInvoke(new FitToWindowDelegate(FitToWindowInvoked));
            }
            else
            {
                FitToWindowInvoked();
            }
        }

        /// <summary>
        /// Chooses a zoom that fits the paper into the client area, sets it, then realigns
        /// scrollbars, rulers, cursor and backgrounds. Both scroll positions are reset to the
        /// top-left.
        /// </summary>
        private void FitToWindowInvoked()
        {
            float zoomFactor = 0;

            // Horizontal zoom leaves _paperOffset free on both sides. Example: Width 1000, offset
            // 50, paper width 300 at ppu 2 give (1000 - 100) / 600 = 1.5.
            float zoomX = (Width - 2 * _paperOffset) / (_paperView.Paper.Width * _pixelsPerUnit);

            if (_paperView.Paper.PaperType == PaperType.Sheet)
            {
                // Vertical space subtracts the offset, the same 3 + 20 padding used by
                // SetPreferredSize, and one more pixel.
                zoomFactor = (Height - _paperOffset - 3f - 20f - 1) / (_paperView.Paper.Height * _pixelsPerUnit);

                // Sheets take the smaller of the two factors, so the whole sheet is visible.
                // Example: zoomX 1.5 against a height factor 1.2 selects 1.2, fitting the height.
                if (zoomX < zoomFactor) // fit to width
                {
                    _zoomIndex = zoomX;
                    _hRuler.PixelShift = _paperOffset - 25;
                }
                else // fit to height
                {
                    _zoomIndex = zoomFactor;
                    _vRuler.PixelShift = _paperOffset - 25;
                }
            }
            else
            {
                zoomFactor = (Height + 25 + 3f - 1) / (_paperView.Paper.Height * _pixelsPerUnit);

                // Roll paper always fits the width, because its length runs on down the control.
                // The height factor computed just above does not affect the result.
                _zoomIndex = zoomX;
                _hRuler.PixelShift = _paperOffset - 25;
            }

            SetPreferredSize();

            SetScrollBars(false);

            SetRulersZoomFactor();
            SetRulersPixelsPerUnit();

            // Scroll values are zeroed before the ruler shifts are recomputed, so the later
            // SetRulersPixelShift calls end at _paperOffset - 25.
            _vBar.Value = 0;
            _hBar.Value = 0;
            _scrollStepY = _vBar.Value;
            _scrollStepX = _hBar.Value;

            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetWorkModeCursor();

            GetProcessingBackground();
            GetOverlapBackground();
            Invalidate();
        }

        public void FitToWidth()
        {
            bool? invokeCheck = InvokeCheck.InvokeRequiredShort(this);
            if(invokeCheck != null && invokeCheck.Value == true)
            {
                this.BeginInvoke(new FitToWidthDelegate(FitToWidthInvoked));
            }
            else
            {
                FitToWidthInvoked();
            }
        }

        private void FitToWidthInvoked()
        {
            // Fits the job width, not the paper width, into the space left after the offsets on
            // both sides.
            _zoomIndex = (Width - 2 * _paperOffset) / (JobWidth * _pixelsPerUnit);

            SetPreferredSize();

            _hRuler.PixelShift = _paperOffset - 25;
            SetScrollBars(false);
            // Only the horizontal scroll is reset. The vertical position is kept and copied back
            // into _scrollStepY.
            _hBar.Value = 0;

            _scrollStepX = _hBar.Value;
            _scrollStepY = _vBar.Value;

            SetRulersZoomFactor();
            SetRulersPixelsPerUnit();

            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            SetWorkModeCursor();

            GetProcessingBackground();
            GetOverlapBackground();
            Invalidate();

            // Clearing this flag marks the current zoom as automatic rather than chosen step by
            // step by the user.
            _userdefinedZoom = false;
        }

        public void FitToHeight()
        {
            bool? invokeCheck = InvokeCheck.InvokeRequiredShort(this);
            if(invokeCheck != null && invokeCheck.Value == true)
            {
                this.BeginInvoke(new FitToHeightDelegate(FitToHeightInvoked));
            }
            else
            {
                 FitToHeightInvoked();
            }
        }

        private void FitToHeightInvoked()
        {
            // Fits the job height using the same vertical margin as the sheet case of
            // FitToWindowInvoked. Both scroll positions are then reset to zero.
            _zoomIndex = (Height - _paperOffset - 3f - 20f - 1) / (JobHeight * _pixelsPerUnit);

            SetPreferredSize();

            _vRuler.PixelShift = _paperOffset - 25;
            SetScrollBars(false);

            SetRulersZoomFactor();
            SetRulersPixelsPerUnit();

            _vBar.Value = 0;
            _hBar.Value = 0;
            _scrollStepY = _vBar.Value;
            _scrollStepX = _hBar.Value;

            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            SetWorkModeCursor();

            GetProcessingBackground();
            GetOverlapBackground();
            Invalidate();

            _userdefinedZoom = false;
        }
        #endregion

        #region Drawing Section
        /// <summary>
        /// Paint pass. The cached background goes down first and every overlay follows in a fixed
        /// order, so later layers cover earlier ones.
        /// </summary>
        private void Draw(Graphics g)
        {
            if (_processingBackground != null)
            {
                g.DrawImage(_processingBackground, 0, 0);
            }

            // Ruling lines show only while exactly one layout wrapper is being processed.
            if (_processingObjects.Count == 1 && _processingObjects[0] is QuarorioLayoutPreviewWrapper)
            {
                DrawRulingLines(g);
            }

            // Unselected previews are already in the background without images. Selected and
            // hovered ones are drawn here with images, so a hovered but unselected preview appears
            // in both layers.
            for (int previewCounter = 0; previewCounter < _layoutPreviews.Count; previewCounter++)
            {
                //Visible and selected previews have to be drawn
                if (_layoutPreviews[previewCounter].IsSelected || _layoutPreviews[previewCounter].IsHovered)
                {
                    DrawLayoutPreview(g, _layoutPreviews[previewCounter], true);
                }
            }
            //------------------------------------------------------

            //Draw magnet border lines
            DrawMagnetLines(g, _magnetLines);
            //------------------------------------------------------

            //Draw Margin border line
            DrawMarginLines(g, _paperView.Margins);
            //------------------------------------------------------

            //Draw collison borders of the images
            if (_inIdleMove && _overlapBackground != null)
            {
                // During an idle move the cached overlap bitmap is reused. Otherwise the overlaps
                // are computed again on each paint.
                g.DrawImage(_overlapBackground, 0, 0);
            }
            else
            {
                DrawLayoutOverlaps(g);
            }
            //------------------------------------------------------

            //Draw rules for Imposition for the current image
            if (_showCropLine && _processingObjects.Count == 1 && _processingObjects[0] is QuarorioLayoutPreviewWrapper)
            {
                // The crop rectangle appears only while the crop-line option is on, a single
                // wrapper is processed, and one of the four crop actions is active.
                if (_processingAction == ImageLayoutConstants.ProcessingAction.CropBottom || _processingAction == ImageLayoutConstants.ProcessingAction.CropLeft || _processingAction == ImageLayoutConstants.ProcessingAction.CropRight || _processingAction == ImageLayoutConstants.ProcessingAction.CropTop)
                {
                    DrawCropLayout(g);
                }
            }
            //------------------------------------------------------
            if (_processingObjects.Count == 1 && _processingObjects[0] is ILayoutPreview)
            {
                // The magnetic guide lines are drawn with hover forced on, whatever the hover flag
                // of each line.
                if (_useMagnetOnUserLines)
                {
                    DrawMagnetLines(g, _magneticDrawMagnetLinesVertical, true);
                    DrawMagnetLines(g, _magneticDrawMagnetLinesHorizontal, true);
                }
                if (_useMagnetOnMargines)
                {
                    DrawMarginLines(g, _magneticDrawMarginLinesVertical, true);
                    DrawMarginLines(g, _magneticDrawMarginLinesHorizontal, true);
                }
            }

            //Draw the line break
            if (_showLineBreak && _paperView.Paper.PaperType == PaperType.Roll) // line break can only be drawed for Rollfed Printers
                DrawLineBreak(g);
            //------------------------------------------------------

            if ((_currentWorkMode == ImageLayoutConstants.WorkMode.ZoomIn || _currentWorkMode == ImageLayoutConstants.WorkMode.ZoomOut) && _isMouseDown)
            {
                // Zoom modes and the work mode both draw the lasso from the press point to the
                // current cursor while the mouse is down.
                DrawZoomLaso(this.PointToClient(Control.MousePosition), g);
            }

            if (_currentWorkMode == ImageLayoutConstants.WorkMode.Work && _isMouseDown)
            {
                DrawZoomLaso(this.PointToClient(Control.MousePosition), g);
            }
        }

        /// <summary>
        /// Keeps _processingBackground the same size as the control, then repaints it with the
        /// paper and all unselected previews without their images.
        /// </summary>
        private void GetProcessingBackground()
        {
            try
            {
                // At zero size an existing bitmap becomes 1x1. If none exists yet, the Bitmap(0,
                // 0) call below throws, the general catch swallows it, and the field stays null.
                if (Width == 0 || Height == 0)
                {
                    if (_processingBackground != null)
                    {
                        _processingBackground.Dispose();
                        _processingBackground = new Bitmap(1, 1);
                    }
                }
                else if (_processingBackground == null || _processingBackground.Width != Width || _processingBackground.Height != Height)
                {
                    // delete if old bigger_map exists
                    if (_processingBackground != null)
                    {
                        _processingBackground.Dispose();
                        //create new background and graphic
                        _processingBackground = new Bitmap(Width, Height);
                    }
                }

                if (_processingBackground == null)
                {
                    _processingBackground = new Bitmap(Width, Height);
                }

                //create a graphics for modifying the background
                using (Graphics g = Graphics.FromImage(_processingBackground))
                {
                    // Clears to the control's back color so nothing from the previous frame
                    // remains before the paper is drawn.
                    g.Clear(BackColor);

                    _paperView.Draw(g, _pixelsPerUnit, _zoomIndex, _scrollStepX, _scrollStepY, _paperOffset);

                    for (int layoutCounter = 0; layoutCounter < _layoutPreviews.Count; layoutCounter++)
                    {
                        // if >> only not selected items will be added to background
                        if (!_layoutPreviews[layoutCounter].IsSelected)
                        {
                            DrawLayoutPreview(g, _layoutPreviews[layoutCounter], false);
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // Window handle is null
            }
            catch (Exception)
            {
            }
        }

        private void DrawMargin(Graphics g, MarginLine marginLine, bool hover)
        {
            // On roll paper the bottom margin has no fixed position, so no line is drawn for it.
            if (_paperView.Paper.PaperType == PaperType.Roll && marginLine.MarginType == ImageLayoutConstants.MarginType.Bottom)
            {
                return;
            }

            // Horizontal margins span the control width, and vertical ones its height. The
            // matching ruler is invalidated so its marker follows the line.
            float magneticToolRange = 0;
            if (marginLine.Orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                magneticToolRange = Width;
                _hRuler.Invalidate();
            }
            else
            {
                magneticToolRange = Height;
                _vRuler.Invalidate();
            }

            marginLine.Draw(g, _zoomIndex, _scrollStepX, _scrollStepY, magneticToolRange, hover, _paperOffset, _pixelsPerUnit);
        }

        private void DrawMarginLines(Graphics g, IList<MarginLine> marginLines)
        {
            // This overload uses each margin's own hover state. The overload below applies one
            // hover value to every margin.
            for (int marginCounter = 0; marginCounter < marginLines.Count; marginCounter++)
            {
                DrawMargin(g, marginLines[marginCounter], marginLines[marginCounter].IsHovered);
            }
        }

        private void DrawMarginLines(Graphics g, IList<MarginLine> marginLines, bool hover)
        {
            for (int marginCounter = 0; marginCounter < marginLines.Count; marginCounter++)
            {
                DrawMargin(g, marginLines[marginCounter], hover);
            }
        }
        
        private void DrawLayoutPreview(Graphics g, QuarorioLayoutPreviewWrapper layoutPreview, bool drawimmages)
        {
            // The wrapper draws itself. drawimmages is false for background drawing and true for
            // the selected and hovered layer in Draw.
            layoutPreview.Draw(g, drawimmages, _pixelsPerUnit, _zoomIndex, _paperOffset, _scrollStepX, _scrollStepY, _hoverColor, _hoveredImageBorderThickness, _imageView, _paperView, _processingObjects, _selectionColor, _selectedImageBorderThickness);
        }

        private void DrawCropLayout(Graphics g)
        {
            // The caller has already checked that _processingObjects holds exactly one wrapper, so
            // this cast succeeds.
            QuarorioLayoutPreviewWrapper layoutPreview = (QuarorioLayoutPreviewWrapper)_processingObjects[0];
            using (Pen pen = new Pen(_cropLineColor))
            {
                pen.DashStyle = DashStyle.Dot;

                float settingsToPixel = _pixelsPerUnit * _zoomIndex;

                //Calculate the Crop Rectangle
                float tR_X = _paperOffset - _scrollStepX + (_paperView.Paper.LeftMargin + layoutPreview.Coordinates.Left) * settingsToPixel;
                float tR_Y = _paperOffset - _scrollStepY + (_paperView.Paper.TopMargin + layoutPreview.Coordinates.Top) * settingsToPixel;
                float tR_W = layoutPreview.Coordinates.Width * settingsToPixel;
                float tR_H = layoutPreview.Coordinates.Height * settingsToPixel;
                //------------------------------------------------------

                //Add the rectangle to the graph
                g.DrawRectangle(pen, tR_X, tR_Y, tR_W, tR_H);
            }
        }

        private void DrawRulingLines(Graphics g)
        {
            // Horizontal and then vertical point pairs are drawn with one pen, disposed at the
            // end. Each point converts as offset - scroll + coordinate * ppu * zoom.
            List<PointPair> pointPairs = _magneticDrawLayoutPointsHorizontal;
            Pen pen = new Pen(_rulingLineColor, 1f);

            for (int counter = 0; counter < pointPairs.Count; counter++)
            {
                // Example: Start.X 40 with ppu 2, zoom 1.5, offset 50 and scroll 20 gives -20 +
                // 120 + 50 = 150.
                g.DrawLine(pen,
                    ((-_scrollStepX) + (pointPairs[counter].Start.X * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepY) + (pointPairs[counter].Start.Y * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepX) + (pointPairs[counter].End.X * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepY) + (pointPairs[counter].End.Y * (_pixelsPerUnit * _zoomIndex)) + _paperOffset)
                    );
            }

            pointPairs = _magneticDrawLayoutPointsVertical;

            for (int counter = 0; counter < pointPairs.Count; counter++)
            {
                g.DrawLine(pen,
                    ((-_scrollStepX) + (pointPairs[counter].Start.X * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepY) + (pointPairs[counter].Start.Y * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepX) + (pointPairs[counter].End.X * (_pixelsPerUnit * _zoomIndex)) + _paperOffset),
                    ((-_scrollStepY) + (pointPairs[counter].End.Y * (_pixelsPerUnit * _zoomIndex)) + _paperOffset)
                    );
            }

            pen.Dispose();
        }

        /// <summary>
        /// Shades each overlap between two previews with a translucent fill. Nothing else is drawn.
        /// </summary>
        private void DrawLayoutOverlaps(Graphics g)
        {
            float scaleRate = _pixelsPerUnit * _zoomIndex;
            float zoomedScrollStepX = 0;
            float zoomedScrollStepY = 0;

            // Overlaps are clipped to this rectangle, so parts outside the chosen view area are
            // not shaded.
            RectangleF mblord = RectangleF.Empty;

            zoomedScrollStepX = _paperOffset - _scrollStepX;
            zoomedScrollStepY = _paperOffset - _scrollStepY;

            if (_imageView == ImageLayoutConstants.LayoutImageView.PaperCut)
            {
                mblord = new RectangleF(0, 0, _paperView.Paper.Width, _paperView.Paper.Height);
            }
            else if (_imageView == ImageLayoutConstants.LayoutImageView.MarginsCut)
            {
                // FromLTRB takes RightMargin and BottomMargin as the right and bottom coordinates,
                // not as widths.
                mblord = RectangleF.FromLTRB(_paperView.Paper.LeftMargin, _paperView.Paper.TopMargin, _paperView.Paper.RightMargin, _paperView.Paper.BottomMargin);
            }
            else
            {
                // In other view modes the clip rectangle starts at the origin and takes the
                // control's Width and Height as its size.
                mblord = new RectangleF(0, 0, Width, Height);

            }

            for (int layoutCounter = 0; layoutCounter < _layoutPreviews.Count; layoutCounter++)
            {
                ILayoutPreview lop1 = _layoutPreviews[layoutCounter];
                // The inner loop starts after the outer index, so each unordered pair is checked
                // once. Example: three previews give the pairs (0,1), (0,2) and (1,2).
                for (int layoutCounter2 = layoutCounter + 1; layoutCounter2 < _layoutPreviews.Count; layoutCounter2++)
                {
                    ILayoutPreview lop2 = _layoutPreviews[layoutCounter2];
                    if (lop1 != lop2)
                    {
                        // An intersection of disjoint frames is empty, and the pair is then
                        // skipped.
                        RectangleF overlap = RectangleF.Intersect(mblord, RectangleF.Intersect(lop2.Frame, lop1.Frame));

                        if (!overlap.IsEmpty)
                        {
                            // Alpha 25 out of 255 keeps the overlap color faint, and areas where
                            // several overlaps stack show darker.
                            using (SolidBrush stripeBrush = new SolidBrush(Color.FromArgb(25, _overlapColor)))
                            {
                                // The overlap rectangle is converted from layout units to pixels
                                // with the same offset, scroll and scale as the previews.
                                g.FillRectangle(stripeBrush,
                                    zoomedScrollStepX + overlap.Left * scaleRate,
                                    zoomedScrollStepY + overlap.Top * scaleRate,
                                    overlap.Width * scaleRate,
                                    overlap.Height * scaleRate);
                            }
                        }
                    }
                }
            }
        }

        private void GetOverlapBackground()
        {
        }
        /// <summary>
        /// Caches the overlap shading in _overlapBackground for use during idle moves. The bitmap
        /// is recreated at the current size each time it already exists.
        /// </summary>
        private void GetOverlapBackground(bool hasJobLayoutErrors )
        {
            //Return if the control has no height or width
            if (Height == 0 || Width == 0)
            {
                if (_overlapBackground != null)
                {
                    _overlapBackground.Dispose();
                    _overlapBackground = new Bitmap(1, 1);
                }
            }
            else
            {
                if (_overlapBackground != null)
                {
                    _overlapBackground.Dispose();
                    _overlapBackground = new Bitmap(Width, Height);
                }
            }

            if (_overlapBackground == null)
            {
                _overlapBackground = new Bitmap(Width, Height);
            }

            //create a graphics for modifying the background
            Graphics g = Graphics.FromImage(_overlapBackground);
            // Clearing to the back color makes the cached bitmap opaque, so Draw's copy of it
            // covers what lies beneath.
            g.Clear(BackColor);
            
            DrawLayoutOverlaps(g);
        }

        private void DrawMagnetLine(Graphics g, MagnetLine magnetLine, bool hover)
        {
            // Horizontal lines span the control width, and vertical ones its height. The ruler on
            // the same axis is invalidated to match.
            float magneticToolRange = 0;
            if (magnetLine.Orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                magneticToolRange = Width;
                _hRuler.Invalidate();
            }
            else
            {
                magneticToolRange = Height;
                _vRuler.Invalidate();
            }

            // Unlike margins, magnet lines receive no pixels-per-unit value here.
            magnetLine.Draw(g, _zoomIndex, _scrollStepX, _scrollStepY, magneticToolRange, hover, _paperOffset);
        }

        private void DrawMagnetLines(Graphics g, List<MagnetLine> magnetLines)
        {
            // This overload uses each line's own hover state. The overload below applies one hover
            // value to every line.
            for (int lineCounter = 0; lineCounter < magnetLines.Count; lineCounter++)
            {
                DrawMagnetLine(g, magnetLines[lineCounter], magnetLines[lineCounter].IsHovered);
            }
        }

        private void DrawMagnetLines(Graphics g, List<MagnetLine> magnetLines, bool hover)
        {
            for (int lineCounter = 0; lineCounter < magnetLines.Count; lineCounter++)
            {
                DrawMagnetLine(g, magnetLines[lineCounter], hover);
            }
        }

        private void DrawLineBreak(Graphics g)
        {
            // The break is drawn only when paper height plus offset exceeds _lineBreakPosition.
            if ((_paperView.Paper.Height + _paperOffset) > _lineBreakPosition)
            {
                LineBreak lineBreak = new LineBreak();
                lineBreak.Position = _lineBreakPosition;
                lineBreak.LineColor = _lineBreakColor;
                lineBreak.LineThickness = _lineBreakThickness;
                lineBreak.DashStyle = _lineBreakDashStyle;

                float width = 0;
                if (_lineBreakPaperOnly)
                {
                    // In paper-only mode the line stops at the preferred width minus the ruler
                    // size. Otherwise it crosses the whole control.
                    width = _preferredWidth - 25;                       // 25 is size of the ruler
                }
                else
                {
                    width = Width;
                }

                lineBreak.Draw(g, _zoomIndex, _scrollStepY, width, _paperOffset, _pixelsPerUnit, _lineBreakPaperOnly);
            }
        }

        /// <summary>
        /// Draws the dotted lasso from the press point _cursorPosition to point, and stores the
        /// normalized rectangle in _selectLaso for the zoom or selection that follows.
        /// </summary>
        private void DrawZoomLaso(Point point, Graphics graphics)
        {
            // After Escape nothing is drawn, and _selectLaso keeps its previous value.
            if (!_escPressed)
            {
                bool state = true;
                //Disable zoonig while zoom limits exceeds laso
                if (_currentWorkMode == ImageLayoutConstants.WorkMode.ZoomIn)
                {
                    // Alt reverses the zoom direction, so the limit that is checked also flips.
                    // Example: ZoomIn with Alt held is blocked once _zoomIndex reaches
                    // _zoomIndexMin.
                    if (!_altKeyPressed)
                    {
                        state = (this._zoomIndex < this._zoomIndexMax ? true : false);
                    }
                    else
                    {
                        state = (this._zoomIndex > this._zoomIndexMin ? true : false);
                    }
                }
                else if (_currentWorkMode == ImageLayoutConstants.WorkMode.ZoomOut)
                {
                    if (!_altKeyPressed)
                    {
                        state = (this._zoomIndex > this._zoomIndexMin ? true : false);
                    }
                    else
                    {
                        state = (this._zoomIndex < this._zoomIndexMax ? true : false);
                    }
                }
                //---------------------------------------------
                if (state)
                {
                    Rectangle rectangle;
                    using (Pen myPen = new Pen(System.Drawing.Color.Black, 1))
                    {

                        myPen.DashStyle = DashStyle.Dot;

                        // Normalizes the rectangle so its top-left is the smaller corner whichever
                        // way the mouse was dragged. Equal coordinates fall through to the last
                        // branch and give zero width or height.
                        if (_cursorPosition.X < point.X && _cursorPosition.Y < point.Y)
                            rectangle = new Rectangle(_cursorPosition.X, _cursorPosition.Y, point.X - _cursorPosition.X, point.Y - _cursorPosition.Y);
                        else if (_cursorPosition.X < point.X && _cursorPosition.Y > point.Y)
                            rectangle = new Rectangle(_cursorPosition.X, point.Y, Math.Abs(point.X - _cursorPosition.X), Math.Abs(point.Y - _cursorPosition.Y));
                        else if (_cursorPosition.X > point.X && _cursorPosition.Y < point.Y)
                            rectangle = new Rectangle(point.X, _cursorPosition.Y, Math.Abs(point.X - _cursorPosition.X), Math.Abs(point.Y - _cursorPosition.Y));
                        else
                            rectangle = new Rectangle(point.X, point.Y, Math.Abs(point.X - _cursorPosition.X), Math.Abs(point.Y - _cursorPosition.Y));

                        graphics.DrawRectangle(myPen, rectangle);
                        _selectLaso = rectangle;
                    }
                }
            }
        }

        #region change zoom

        /// <summary>
        /// Steps the zoom up once, then realigns rulers, rebuilds backgrounds and repaints. The
        /// zoom is marked as user-defined.
        /// </summary>
        public void ZoomIn()
        {
            ZoomInWithoutRefresh();
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            GetProcessingBackground();
            GetOverlapBackground();
            _userdefinedZoom = true;
            Invalidate();
        }

        public void ZoomOut()
        {
            ZoomOutWithoutRefresh();
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            GetProcessingBackground();
            GetOverlapBackground();
            _userdefinedZoom = true;
            Invalidate();
        }

        private void ZoomInWithoutRefresh()
        {
            if (!_zoomWithLaso)
            {
                // Both values are truncated to hundredths before adding, and the result is capped
                // at the maximum. Example: 1.237 + 0.05 gives (123 + 5) / 100 = 1.28.
                _zoomIndex = Math.Min(((int)(_zoomIndex * 100f) + (int)(_zoomStep * 100f)) / 100f, _zoomIndexMax);
            }

            SetPreferredSize();
            SetScrollBars(false);
            SetRulersZoomFactor();
            SetWorkModeCursor();
        }

        private void ZoomOutWithoutRefresh()
        {
            // With lasso zoom active, _zoomIndex is set elsewhere and only the layout follow-up
            // below runs.
            if (!_zoomWithLaso)
            {
                // Same truncation in the other direction, with a floor at the minimum. Example:
                // 0.07 - 0.05 gives 0.02, which is raised to 0.05.
                _zoomIndex = Math.Max(((int)(_zoomIndex * 100f) - (int)(_zoomStep * 100f)) / 100f, _zoomIndexMin);
            }

            SetPreferredSize();
            SetScrollBars(false);
            SetRulersZoomFactor();
            SetWorkModeCursor();
        }

        /// <summary>
        /// Resets the zoom to 1 and the resolution to its fixed value, then scrolls to the top-left
        /// and realigns everything. SetPixelsPerUnit already rebuilds the backgrounds, and they are
        /// rebuilt again after the scroll reset.
        /// </summary>
        public void ZoomOneToOne()
        {
            _zoomIndex = 1;
            SetPixelsPerUnit();
            SetPreferredSize();
            SetScrollBars(false);

            _vBar.Value = 0;
            _hBar.Value = 0;
            _scrollStepY = _vBar.Value;
            _scrollStepX = _hBar.Value;

            SetRulersZoomFactor();
            SetRulersPixelsPerUnit();
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);

            SetWorkModeCursor();
            GetProcessingBackground();
            GetOverlapBackground();
            Invalidate();
        }
        #endregion

        #endregion

        #region GetValue

        private int GetZoom()
        {
            return (int)(1);
        }


        /// <summary>
        /// Always returns 25 whatever the state of the control.
        /// </summary>
        private int GetUnit()				// returns displayed unit factor as integer
        {
            float temp = 25f;

            return (int)temp;
        }


        #endregion

        #region SetValue


        /// <summary>
        /// Both rulers are updated only when both exist.
        /// </summary>
        private void SetRulersPixelsPerUnit()
        {
            // imports predetermined values to control class:
            if (_hRuler != null && _vRuler != null)
            {
                _hRuler.PixelPerUnit = _pixelsPerUnit;
                _vRuler.PixelPerUnit = _pixelsPerUnit;
            }
        }

        /// <summary>
        /// Both rulers take the same zoom factor, so their scales match the drawn paper.
        /// </summary>
        private void SetRulersZoomFactor()
        {
            // imports predetermined values to control class:
            _hRuler.ZoomFactor = _zoomIndex;
            _vRuler.ZoomFactor = _zoomIndex;
        }

        private void SetRulersPixelShift(ImageLayoutConstants.Orientation orientation)
        {
            // imports predetermined values to control class:
            if (orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                // The ruler shift follows the scroll position. The fixed -25 matches the ruler
                // size noted in DrawLineBreak. Example: offset 50 with scroll 100 gives -100 + 25
                // = -75.
                _hRuler.PixelShift = -_scrollStepX + (_paperOffset - 25);
            }
            else // ImageLayoutConstants.Orientation.Vertical
            {
                _vRuler.PixelShift = -_scrollStepY + (_paperOffset - 25);
            }
        }
        #endregion
    }
}
