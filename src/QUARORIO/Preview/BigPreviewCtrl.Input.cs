/*
 * Handles panning, scroll-driven redraws, zoom shortcuts and cursor feedback for the big preview
 * control, and also toggles the as1Bit element in the image's XML description. Mouse-down
 * snapshots the visible top-left and pixel offset and starts handTimer. Each HandTimerTick then
 * turns the current drag or scroll state into a Hand or MovePicture call, so panning runs on timer
 * ticks rather than on every mouse event. Hand converts a screen-pixel drag into a source-image
 * window plus a sub-pixel offset and writes them, with the scrollbar positions, into _ctrlControl;
 * the next mouse-down reads that PixelOffset back as its baseline. Key and mouse-enter handlers
 * keep _altPressed, _ctrlPressed, _spacePressed and _moveOrZoom in step with the cursor shown, and
 * mouse-down reads those flags to choose between panning and zooming out. State shared with
 * rendering goes through _ctrlControl under the csCtrlControl lock, and the key and mouse handlers
 * return early once _ctrlControl reports an error.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QUARORIO.Preview
{
    public partial class BigPreviewCtrl : UserControl
    {
        /// <summary>
        /// Runs on each handTimer tick and dispatches on _handTimerCaller, which the mouse-down
        /// handler below sets to MOUSEDOWN. In the move and scroll cases, _scrollSumX/_scrollSumY
        /// count consecutive ticks without movement, and -1 marks that a refresh with flag 1 has
        /// just been issued for the current resting position.
        /// </summary>
        private void HandTimerTick(object sender, EventArgs eArgs)
        {
            TimerCaller caller = (TimerCaller)(_handTimerCaller);
            double nextScaleFactor;

            switch (caller)
            {
                // Pans on every tick using the total drag since the button went down, always with
                // flag 0.
                case TimerCaller.MOUSEDOWN:
                    {
                        Hand(_mouseCurrentX - _mouseStartX, _mouseCurrentY - _mouseStartY, 0);
                        break;
                    }
                case TimerCaller.MOUSEMOVE:
                    {
                        lock (csCtrlControl)
                        {
                            nextScaleFactor = _ctrlControl.NextScaleFactor;
                        }
                        // Scale factors below 1 are raised to 1 here, so the refresh threshold
                        // below is never smaller than the picture size times _moveRefreshCoef.
                        if (nextScaleFactor < 1.0)
                            nextScaleFactor = 1.0;

                        // Per-axis still counter: it grows while X stays at _mousePreviousX and
                        // drops to 0 on movement. From the -1 state it restarts only when the
                        // mouse has moved on either axis, so a refresh is not repeated while the
                        // pointer rests.
                        if (_scrollSumX != -1)
                        {
                            if (_mousePreviousX == _mouseCurrentX)
                                _scrollSumX++;
                            else
                            {
                                _mousePreviousX = _mouseCurrentX;
                                _scrollSumX = 0;
                            }
                        }
                        else if (_mousePreviousX != _mouseCurrentX || _mousePreviousY != _mouseCurrentY)
                            _scrollSumX = 0;

                        if (_scrollSumY != -1)
                        {
                            if (_mousePreviousY == _mouseCurrentY)
                                _scrollSumY++;
                            else
                            {
                                _mousePreviousY = _mouseCurrentY;
                                _scrollSumY = 0;
                            }
                        }
                        else if (_mousePreviousX != _mouseCurrentX || _mousePreviousY != _mouseCurrentY)
                            _scrollSumY = 0;

                        // Six or more still ticks on both axes count as a pause. A refresh with
                        // flag 1 is issued only if the mouse is further from the last refresh
                        // point than the picture size times scale times _moveRefreshCoef; e.g.
                        // with width 200, scale 2 and coefficient 0.5, it must be more than 200
                        // pixels from _startCoordX. While moving, and unless both counters are -1,
                        // a flag 0 pan runs every tick; a pause below the threshold issues
                        // nothing.
                        if (_scrollSumX > 5 && _scrollSumY > 5)
                        {
                            if (Math.Abs(_mouseCurrentX - _startCoordX) > _pictureWidth * nextScaleFactor * _moveRefreshCoef ||
                                Math.Abs(_mouseCurrentY - _startCoordY) > _pictureHeight * nextScaleFactor * _moveRefreshCoef)
                            {
                                // Both counters go to -1 and the reference point moves to the
                                // current position, so the next flag 1 refresh needs both a new
                                // pause and a new distance.
                                _scrollSumX = -1;
                                _scrollSumY = -1;
                                Hand(_mouseCurrentX - _mouseStartX, _mouseCurrentY - _mouseStartY, 1);
                                _startCoordX = _mouseCurrentX;
                                _startCoordY = _mouseCurrentY;
                            }
                        }
                        else if (_scrollSumX != -1 || _scrollSumY != -1)
                            Hand(_mouseCurrentX - _mouseStartX, _mouseCurrentY - _mouseStartY, 0);
                        break;
                    }
                // Uses the same pause scheme as mouse movement, but here a pause is counted in
                // ticks whose _scrollXValue is 0. The distance is the scroll accumulated in
                // _sumOfScrollValuesX since the last flag 1 refresh.
                case TimerCaller.HORIZONTALSCROLL:
                    {
                        lock (csCtrlControl)
                        {
                            nextScaleFactor = _ctrlControl.NextScaleFactor;
                        }
                        if (nextScaleFactor < 1.0)
                            nextScaleFactor = 1.0;

                        _sumOfScrollValuesX = _sumOfScrollValuesX + _scrollXValue;

                        if (_scrollSumX != -1)
                        {
                            if (_scrollXValue == 0)
                                _scrollSumX++;
                            else
                                _scrollSumX = 0;
                        }
                        else if (_scrollXValue != 0)
                            _scrollSumX = 0;

                        if (_scrollSumX > 5)
                        {
                            if (Math.Abs(_sumOfScrollValuesX) > _pictureWidth * nextScaleFactor * _moveRefreshCoef)
                            {
                                _scrollSumX = -1;
                                // Reaching this line needs _scrollSumX above 5, which only happens
                                // on a tick where _scrollXValue is 0, so this call passes a zero
                                // horizontal step with flag 1.
                                MovePicture(_scrollXValue, 0, 1);
                                _sumOfScrollValuesX = 0;
                            }
                        }
                        else if (_scrollSumX != -1)
                            MovePicture(_scrollXValue, 0, 0);
                        break;
                    }

                // Mirrors the horizontal case using _scrollYValue, _sumOfScrollValuesY and
                // _pictureHeight.
                case TimerCaller.VERTICALSCROLL:
                    {
                        lock (csCtrlControl)
                        {
                            nextScaleFactor = _ctrlControl.NextScaleFactor;
                        }
                        if (nextScaleFactor < 1.0)
                            nextScaleFactor = 1.0;

                        _sumOfScrollValuesY = _sumOfScrollValuesY + _scrollYValue;

                        if (_scrollSumY != -1)
                        {
                            if (_scrollYValue == 0)
                                _scrollSumY++;
                            else
                                _scrollSumY = 0;
                        }
                        else if (_scrollYValue != 0)
                            _scrollSumY = 0;

                        if (_scrollSumY > 5)
                        {
                            if (Math.Abs(_sumOfScrollValuesY) > _pictureHeight * nextScaleFactor * _moveRefreshCoef)
                            {
                                _scrollSumY = -1;
                                MovePicture(0, _scrollYValue, 1);
                                _sumOfScrollValuesY = 0;
                            }
                        }
                        else if (_scrollSumY != -1)
                            MovePicture(0, _scrollYValue, 0);
                        break;
                    }
                // Calls MovePicture with no movement on every tick until _stopFilter is seen. That
                // tick still makes one final call before the timer stops, and the flag is then
                // cleared for the next run.
                case TimerCaller.FILTER:
                    {
                        MovePicture(0, 0, 0);
                        if (_stopFilter)
                        {
                            handTimer.Stop();
                            _stopFilter = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Converts a drag of dx, dy screen pixels, measured from the mouse-down point, into a new
        /// visible window on the original image. The baseline is _visibleStartX/Y and
        /// _pixelStartX/Y captured at mouse-down, so each call recomputes from that snapshot
        /// instead of adding to the previous result. The output is a whole source-pixel top-left, a
        /// bottom-right edge and a pixel offset in screen pixels, all stored in _ctrlControl.
        /// </summary>
        private void Hand(int dx, int dy, byte ReadFromDisk)
        {
            bool fitWidth = false;
            bool fitHeight = false;
            double visibleX = 0;
            double visibleY = 0;
            int originalWidth = 0, originalHeight = 0, scaledWidth = 0, scaledHeight = 0;
            int displayWidth = 0, displayHeight = 0;
            int pixelOffsetX = 0, pixelOffsetY = 0;
            double nextScaleFactor = 0;
            double visibleRight, visibleBottom;


            // Scale and sizes are copied once under csCtrlControl, so the calculation below works
            // on one snapshot taken under the lock.
            lock (csCtrlControl)
            {
                nextScaleFactor = _ctrlControl.NextScaleFactor;
                originalWidth = _ctrlControl.OriginalPictureSize.Width;
                originalHeight = _ctrlControl.OriginalPictureSize.Height;
                displayWidth = _ctrlControl.DisplayedPictureSize.Width;
                displayHeight = _ctrlControl.DisplayedPictureSize.Height;
                scaledWidth = _ctrlControl.ScaledPictureSize.Width;
                scaledHeight = _ctrlControl.ScaledPictureSize.Height;
            }

            // An axis fits when the scaled image is no larger than the display along it; such an
            // axis is pinned at 0 and cannot pan. If both axes fit there is nothing to move, and
            // _ctrlControl is left unchanged.
            if (scaledWidth <= displayWidth)
                fitWidth = true;
            if (scaledHeight <= displayHeight)
                fitHeight = true;

            if (fitWidth && fitHeight)
                return;

            visibleRight = originalWidth - 1;
            visibleBottom = originalHeight - 1;

            if (!fitWidth)
            {
                // Dragging right (positive dx) lowers leftPosition, which moves the window toward
                // the image's left edge. The value is in screen pixels, relative to the pixel
                // offset at mouse-down.
                int leftPosition = _pixelStartX - dx;

                // The offset is the part of leftPosition inside one scaled source pixel:
                // leftPosition minus scale times the truncated quotient. For a negative position
                // with a remainder, the quotient is taken one lower (floored) so the offset stays
                // non-negative. Example: scale 4 and leftPosition -6 give quotient -1 and offset
                // -2, so it is redone with -2, giving offset 2.
                pixelOffsetX = (int)(leftPosition - nextScaleFactor * (int)(leftPosition / nextScaleFactor));
                if (((leftPosition) < 0) && (pixelOffsetX != 0))
                    pixelOffsetX = (int)(leftPosition - nextScaleFactor * ((int)((leftPosition) / nextScaleFactor) - 1));
                // The new left edge in source pixels keeps its fraction here. With _visibleStartX
                // 10 in the example above, visibleX is 8.5; truncated to 8 plus the offset 2, it
                // gives 8*4+2 = 34 = 40-6 screen pixels.
                visibleX = _visibleStartX + (leftPosition / nextScaleFactor);

                // When a negative move leaves no integer remainder but the source position has a
                // fraction of 0.5 or more, the offset becomes one whole scaled pixel.
                if (((visibleX - (int)visibleX >= 0.5)) && (leftPosition < 0) && (pixelOffsetX == 0))
                    pixelOffsetX = (int)(nextScaleFactor);
                // Below scale 1, GetFirstVisible chooses the first source column instead of the
                // plain division result.
                if (nextScaleFactor < 1)
                    visibleX = GetFirstVisible((int)visibleX, nextScaleFactor);
                // Clamping at the left edge also drops the offset, so the view starts exactly at
                // column 0.
                if (visibleX < 0)
                {
                    visibleX = 0;
                    pixelOffsetX = 0;
                }
                // The right edge is the left edge plus the display width in source pixels, minus
                // one; e.g. visibleX 108.5, display 402 and scale 4 give 208. Below scale 1,
                // GetVisible supplies it.
                if (nextScaleFactor < 1)
                    visibleRight = GetVisible((int)visibleX, displayWidth, nextScaleFactor);
                else
                    visibleRight = (visibleX + displayWidth / nextScaleFactor) - 1;

                // A window past the last column is slid back so its right edge is exactly
                // originalWidth - 1. Continuing the example with originalWidth 200: visibleX
                // becomes 108.5 + 199 - 208 = 99.5, and the offset is the fraction times the
                // scale, 0.5 * 4 = 2. The tiny constant added before truncation keeps a product
                // that lands just under a whole number, such as 1.9999999, from coming out one
                // pixel short.
                if (visibleRight > originalWidth - 1)
                {
                    // For scales below 1, both edges are counted back from the image width by
                    // GetVisible, and the offset is dropped.
                    if (nextScaleFactor < 1)
                    {
                        visibleRight = GetVisible(originalWidth, -1, nextScaleFactor);
                        visibleX = GetVisible(originalWidth, -displayWidth, nextScaleFactor);
                        pixelOffsetX = 0;
                    }
                    else
                    {
                        visibleX = visibleX + originalWidth - 1 - visibleRight;
                        pixelOffsetX = (int)(((visibleX - (int)visibleX) * nextScaleFactor) + 0.0000001);
                        visibleRight = originalWidth - 1;
                    }
                }
            }
            else
            {
                // A fitting axis shows from column 0, and GetVisible gives its right edge.
                visibleX = 0;
                visibleRight = GetVisible(originalWidth, -1, nextScaleFactor);
            }

            if (!fitHeight)
            {
                // The vertical axis repeats the horizontal steps above, using topPosition,
                // displayHeight and originalHeight.
                int topPosition = _pixelStartY - dy;

                pixelOffsetY = (int)(topPosition - nextScaleFactor * (int)(topPosition / nextScaleFactor));
                if (((topPosition) < 0) && (pixelOffsetY != 0))
                    pixelOffsetY = (int)(topPosition - nextScaleFactor * ((int)((topPosition) / nextScaleFactor) - 1));
                visibleY = (_visibleStartY + (topPosition / nextScaleFactor));
                if (((visibleY - (int)visibleY >= 0.5)) && (topPosition < 0) && (pixelOffsetY == 0))
                    pixelOffsetY = (int)(nextScaleFactor);
                if (nextScaleFactor < 1)
                    visibleY = GetFirstVisible((int)visibleY, nextScaleFactor);
                if (visibleY < 0)
                {
                    visibleY = 0;
                    pixelOffsetY = 0;
                }
                if (nextScaleFactor < 1)
                    visibleBottom = GetVisible((int)visibleY, displayHeight, nextScaleFactor);
                else
                    visibleBottom = (visibleY + displayHeight / nextScaleFactor) - 1;

                if (visibleBottom > originalHeight - 1)
                {
                    if (nextScaleFactor < 1)
                    {
                        visibleBottom = GetVisible(originalHeight, -1, nextScaleFactor);
                        visibleY = GetVisible(originalHeight, -displayHeight, nextScaleFactor);
                        pixelOffsetY = 0;
                    }
                    else
                    {
                        visibleY = visibleY + originalHeight - 1 - visibleBottom;
                        pixelOffsetY = (int)(((visibleY - (int)visibleY) * nextScaleFactor) + 0.0000001);
                        visibleBottom = originalHeight - 1;
                    }
                }
            }
            else
            {
                visibleY = 0;
                visibleBottom = GetVisible(originalHeight, -1, nextScaleFactor);
            }
            // All results are written in one locked block, so readers holding csCtrlControl see
            // the top-left, edges and offset from the same call.
            lock (csCtrlControl)
            {
                // The top-left is truncated to whole source pixels; its fraction survives only as
                // PixelOffset.
                _ctrlControl.VisibleTopLeftF.X = (float)((int)visibleX);
                _ctrlControl.VisibleTopLeftF.Y = (float)((int)visibleY);
                _ctrlControl.TopLeftSelected.X = (int)visibleX;
                _ctrlControl.TopLeftSelected.Y = (int)visibleY;
                // The right edge is rounded up: when visibleRight has a fraction, the truncated
                // value is raised by one, so 107.5 becomes 108 while 199 stays 199. The bottom
                // edge below follows the same rule.
                _ctrlControl.BottomRightSelected.X = (int)visibleRight;

                if (visibleRight != _ctrlControl.BottomRightSelected.X)
                    _ctrlControl.BottomRightSelected.X = _ctrlControl.BottomRightSelected.X + 1;

                // Scrollbar positions are in screen pixels: whole source pixels times the scale
                // plus the sub-pixel offset, e.g. 99*4+2 = 398. Each bar is set only while it is
                // enabled.
                if (hScrollBar1.Enabled)
                    hScrollBar1.Value = (int)(_ctrlControl.VisibleTopLeftF.X * nextScaleFactor) + pixelOffsetX;


                _ctrlControl.BottomRightSelected.Y = (int)visibleBottom;
                if (visibleBottom != _ctrlControl.BottomRightSelected.Y)
                    _ctrlControl.BottomRightSelected.Y = _ctrlControl.BottomRightSelected.Y + 1;


                if (vScrollBarPlus1.vScrollPlus.Enabled)
                    vScrollBarPlus1.vScrollPlus.Value = (int)(_ctrlControl.VisibleTopLeftF.Y * nextScaleFactor) + pixelOffsetY;


                // The next mouse-down copies PixelOffset into _pixelStartX/Y, so it must stay in
                // the same screen-pixel units computed above.
                _ctrlControl.PixelOffset.X = pixelOffsetX;
                _ctrlControl.PixelOffset.Y = pixelOffsetY;
            }
        }

        /// <summary>
        /// Returns the view to the scale at index _initScale of _definedScale, zooming about the
        /// centre of pictureBox1. The index and _goToNextScaleFactor are reset before the early
        /// return, so they change even when the factor already matches and nothing is redrawn.
        /// </summary>
        private void OriginalSize()
        {
            int width = 0;
            int height = 0;
            double nextScaleFactor = 0;
            _currentScale = _initScale;
            _goToNextScaleFactor = true;

            // pictureBox1 itself is the lock object here, as it is for the cursor updates in this
            // file.
            lock (this.pictureBox1)
            {
                width = pictureBox1.Width;
                height = pictureBox1.Height;
            }

            lock (csCtrlControl)
            {
                nextScaleFactor = _ctrlControl.NextScaleFactor;
            }

            if (nextScaleFactor == _definedScale[_currentScale])
                return;

            // An odd width fails this test because integer halving drops the .5: 501/2 is 250
            // while 501/2.0 is 250.5. The width is bumped to 502, so the zoom centre is 251.
            if (width / 2 != width / 2.0)
                width++;
            if (height / 2 != height / 2.0)
                height++;

            ZoomStep(_definedScale[_currentScale], width / 2, height / 2, false);

            // A failure to clear the master image buffer is only logged, so the FULLSHOW
            // transition below is still requested.
            try
            {
                _iPreviewRenderer.ClearMasterImageBuffer();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            SetNextTransitionState(BigPreviewActions.FULLSHOW);
        }

        /// <summary>
        /// In DP mode the tools, select and colour buttons and toolStripSeparator2 are hidden and
        /// disabled; otherwise all four are shown and enabled.
        /// </summary>
        private void ShowToolbarBtns(bool isDPMode)
        {
            this._toolsBtn.Enabled = this._toolsBtn.Visible = !isDPMode;
            this._selectBtn.Enabled = this._selectBtn.Visible = !isDPMode;
            this._colorBtn.Enabled = this._colorBtn.Visible = !isDPMode;
            this.toolStripSeparator2.Enabled = this.toolStripSeparator2.Visible = !isDPMode;
        }

        /// <summary>
        /// Enables the channels whose positions appear in index and disables all others. A null
        /// index enables every channel, an empty array disables every channel, and duplicates have
        /// no extra effect.
        /// </summary>
        private void SelectChannels(int[] index)
        {
            for (int i = 0; i < channelsCollection.GetCount(); i++)
            {
                if (index == null || IsIndex(i, index))
                {
                    channelsCollection.SetEnabled(i, true);
                }
                else
                {
                    channelsCollection.SetEnabled(i, false);
                }
            }
        }

        /// <summary>
        /// Linear search that returns true as soon as c_i is found in index.
        /// </summary>
        private bool IsIndex(int c_i, int[] index)
        {
            foreach (int i in index)
            {
                if (i == c_i)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the as1Bit element of the XML in _vImageData from the dot-proof button, and
        /// shows that button only when the image qualifies. An image qualifies when the first
        /// channel node under Images, and each sibling after it, has a Descreening or rasterState
        /// child whose text is not sptNo. The method returns false without changes for empty data
        /// or a non-qualifying image; otherwise it rewrites _vImageData and returns true.
        /// </summary>
        private bool Modify4DP()
        {
            if (string.IsNullOrEmpty(_vImageData))
            {
                return false;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace is preserved so the reserialised string keeps its layout, apart from the
            // as1Bit change.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.Load(new System.IO.StringReader(_vImageData));

            XmlNode xmlNode1Bit;

            XmlNode xmlElement = xmlDoc.DocumentElement;


            // Looked up before any change, so an existing as1Bit element is updated below instead
            // of a second one being added.
            xmlNode1Bit = xmlElement.SelectSingleNode("as1Bit");

            XmlNode xmlChannels = xmlElement.SelectSingleNode("Images");

            // If no channel node is found, the result starts false and the loop does not run.
            xmlChannels = xmlChannels.SelectSingleNode(XML_CHANNELS_STR);
            bool res = xmlChannels != null;

            for (; xmlChannels != null; xmlChannels = xmlChannels.NextSibling)
            {
                //skip seperation by color state
                XmlNode xmlRasterState = xmlChannels.SelectSingleNode("Descreening|rasterState");
                // The union path matches a Descreening or rasterState child, whichever comes first
                // in document order. A missing match, or the text sptNo, rejects the whole image
                // and stops the scan.
                if (xmlRasterState == null || xmlRasterState.InnerText == "sptNo")
                {
                    res = false;
                    break;
                }
            }

            // The button's visibility follows the result even when it is false, which hides the
            // button for images that do not qualify.
            _dotProofBtn.Enabled = _dotProofBtn.Visible = res;

            if (res)
            {
                // A qualifying image also records its scale factor from a maxSize or scaleFactor
                // child. XmlConvert parses XML number format, so a decimal point is expected
                // whatever the user's culture; without the child, _onebitOrgScaleFactor keeps its
                // previous value.
                XmlNode xmlScaleFactor = xmlElement.SelectSingleNode("maxSize|scaleFactor");
                if (xmlScaleFactor != null)
                {
                    _onebitOrgScaleFactor = XmlConvert.ToDouble(xmlScaleFactor.InnerText);
                }
            }

            if (!res) return false;


            if (xmlNode1Bit != null)
            {
                // The flag is written as lowercase true or false from the button's checked state.
                // An existing element has its content replaced; otherwise a new element is
                // appended as the root's last child.
                xmlNode1Bit.InnerXml = _dotProofBtn.Checked.ToString().ToLower();
            }
            else
            {
                XmlElement xmlNewNode = xmlDoc.CreateElement("as1Bit");
                xmlNewNode.InnerText = _dotProofBtn.Checked.ToString().ToLower();

                xmlElement.AppendChild(xmlNewNode);
            }

            // The edited document is serialised back into _vImageData, replacing the string parsed
            // above.
            StringBuilder _tmpSB = new StringBuilder();
            xmlDoc.Save(new System.IO.StringWriter(_tmpSB));
            _vImageData = _tmpSB.ToString();

            return true;
        }

        /// <summary>
        /// Tracks the modifier keys that switch between panning and zooming, and sets the cursor to
        /// match. Keys here is cast from e.KeyCode and has its own ALT, CTRL and SPACE members,
        /// while the Ctrl+K test at the end names the Windows Forms enum explicitly.
        /// </summary>
        private void QUARORIOPreview_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is marked handled, including keys the switch does not list.
            e.Handled = true;

            // _errorFLG latches: once the control reports an error the flag is set, nothing in
            // these handlers clears it, and all further handling is skipped.
            lock (csCtrlControl)
            {
                if (_ctrlControl.Error)
                    _errorFLG = true;
            }

            if (_errorFLG)
                return;

            Keys keyValue = (Keys)(e.KeyCode);
            switch (keyValue)
            {
                // Alt means zoom out. If it is pressed while the left button is down,
                // _altInfluence is set back to false, and the cursor and _moveOrZoom stay as they
                // are.
                case Keys.ALT:
                    {
                        _altPressed = true;
                        _altInfluence = true;
                        if (_vToolBarButton == ToolBarState.HAND || _vToolBarButton == ToolBarState.ZOOM)
                        {
                            if (_leftMouseButtonPressed)
                                _altInfluence = false;
                            else
                            {

                                lock (pictureBox1)
                                {
                                    // Index 0 has no smaller step, so the no-zoom cursor replaces
                                    // zoom-minus.
                                    if (_currentScale == 0)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoomNone.cur");
                                    else
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom-.cur");
                                }
                                _moveOrZoom = true;
                            }
                        }
                        break;
                    }
                // Ctrl in hand mode offers zoom in, unless Alt or a drag is already active. The
                // no-zoom cursor appears only when the index is at _maxScale and
                // _goToNextScaleFactor is true.
                case Keys.CTRL:
                    {
                        _ctrlPressed = true;
                        if (_vToolBarButton == ToolBarState.HAND && !_altPressed && !_leftMouseButtonPressed)
                        {
                            lock (pictureBox1)
                            {
                                if (_currentScale == _maxScale && _goToNextScaleFactor == true)
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoomNone.cur");
                                else
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                            }
                            _moveOrZoom = true;
                        }
                        break;
                    }
                // Space in zoom mode switches to panning when no button or other modifier is held.
                case Keys.SPACE:
                    {
                        _spacePressed = true;
                        if (_vToolBarButton == ToolBarState.ZOOM)
                        {
                            if (!_leftMouseButtonPressed && !_altPressed && !_ctrlPressed)
                            {
                                lock (pictureBox1)
                                {
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                                }
                                _moveOrZoom = false;
                            }
                            // In zoom or hand mode, the drag so far is stored in
                            // _mouseDifferenceX/Y whether or not the cursor changed.
                            _mouseDifferenceX = _mouseCurrentX - _mouseStartX;
                            _mouseDifferenceY = _mouseCurrentY - _mouseStartY;
                        }

                        if (_vToolBarButton == ToolBarState.HAND)
                        {
                            _mouseDifferenceX = _mouseCurrentX - _mouseStartX;
                            _mouseDifferenceY = _mouseCurrentY - _mouseStartY;
                        }
                        break;
                    }
            }

            // Ctrl+K acts like a click on the tools button.
            if (System.Windows.Forms.Keys.K == e.KeyCode && e.Control)
            {
                _toolsBtn_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Undoes the modifier states set on key down and picks the cursor for the keys still held.
        /// Unlike key down, this handler does not set e.Handled.
        /// </summary>
        private void QUARORIOPreview_KeyUp(object sender, KeyEventArgs e)
        {
            lock (csCtrlControl)
            {
                if (_ctrlControl.Error)
                    _errorFLG = true;
            }
            if (_errorFLG)
                return;

            Keys keyValue = (Keys)(e.KeyCode);
            switch (keyValue)
            {
                // Releasing Alt in hand mode keeps zoom in only if Ctrl is still down. During a
                // drag, _moveOrZoom keeps its value and only the cursor is refreshed from it.
                case Keys.ALT:
                    {
                        _altPressed = false;
                        if (_vToolBarButton == ToolBarState.HAND)
                        {
                            if (!_leftMouseButtonPressed)
                            {
                                if (_ctrlPressed)
                                    _moveOrZoom = true;
                                else
                                    _moveOrZoom = false;
                            }
                            lock (pictureBox1)
                            {
                                if (!_moveOrZoom)
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                                else
                                {
                                    if (_currentScale == _maxScale && _goToNextScaleFactor == true)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoomNone.cur");
                                    else
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                                }
                            }
                        }
                        // In zoom mode, releasing Alt returns to zooming unless Space is still
                        // held, which keeps panning.
                        if (_vToolBarButton == ToolBarState.ZOOM)
                        {
                            if (!_leftMouseButtonPressed)
                            {
                                if (_spacePressed)
                                    _moveOrZoom = false;
                                else
                                    _moveOrZoom = true;
                            }
                            lock (pictureBox1)
                            {
                                if (!_moveOrZoom)
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                                else
                                {
                                    if (_currentScale == _maxScale && _goToNextScaleFactor == true)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoomNone.cur");
                                    else
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                                }
                            }
                        }

                        break;
                    }
                // Releasing Ctrl in hand mode goes back to panning. The hand cursor is shown only
                // if Alt is not held, so an Alt cursor stays in place.
                case Keys.CTRL:
                    {
                        _ctrlPressed = false;
                        if (_vToolBarButton == ToolBarState.HAND && !_leftMouseButtonPressed)
                        {
                            lock (pictureBox1)
                            {
                                if (!_altPressed)
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                            }
                            _moveOrZoom = false;
                        }
                        break;
                    }
                // Releasing Space in zoom mode restores the zoom cursor unless Alt is held;
                // _moveOrZoom becomes false in either case.
                case Keys.SPACE:
                    {
                        _spacePressed = false;
                        if (_vToolBarButton == ToolBarState.ZOOM && !_leftMouseButtonPressed)
                        {
                            if (!_altPressed)
                            {
                                lock (pictureBox1)
                                {
                                    if (_currentScale == _maxScale && _goToNextScaleFactor == true)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoomNone.cur");
                                    else
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                                }
                            }
                            _moveOrZoom = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Re-reads the modifiers from Control.ModifierKeys when the pointer enters the picture and
        /// sets the cursor for the current tool. Only exactly Control or exactly Alt counts, so
        /// Ctrl+Shift matches neither. The pressed flags are only ever set here, never cleared.
        /// </summary>
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            lock (csCtrlControl)
            {
                if (_ctrlControl.Error)
                    _errorFLG = true;
            }

            if (_errorFLG)
                return;

            // Before initialisation the default cursor is shown and no flags change.
            if (_initialized)
            {
                // Focus moves to the tool strip unless lbZoom already has it, in which case focus
                // is left as is.
                if(!lbZoom.Focused)
                    toolStrip1.Focus();

                System.Windows.Forms.Keys modifiers = Control.ModifierKeys;

                // The pipette tool always gets the cross cursor, whatever keys are held.
                if (_vToolBarButton == ToolBarState.PIPETTE)
                    lock (pictureBox1)
                        this.pictureBox1.Cursor = Cursors.Cross;
                else
                    if (modifiers == System.Windows.Forms.Keys.Control)
                    {
                        _ctrlPressed = true;
                        if (_vToolBarButton == ToolBarState.HAND || _vToolBarButton == ToolBarState.ZOOM)
                            lock (pictureBox1)
                                this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                    }
                    else
                        if (modifiers == System.Windows.Forms.Keys.Alt)
                        {
                            _altPressed = true;
                            if (_vToolBarButton == ToolBarState.HAND || _vToolBarButton == ToolBarState.ZOOM)
                                lock (pictureBox1)
                                    this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom-.cur");
                        }
                        else
                            if (_spacePressed)
                            {
                                if (_vToolBarButton == ToolBarState.HAND || _vToolBarButton == ToolBarState.ZOOM)
                                    lock (pictureBox1)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                            }
                            else
                            {
                                // With no modifier, hand mode pans and zoom mode zooms, and
                                // _moveOrZoom is set to match; other tools get no cursor change.
                                if (_vToolBarButton == ToolBarState.HAND)
                                {
                                    lock (pictureBox1)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorHand.cur");
                                    _moveOrZoom = false;
                                }

                                if (_vToolBarButton == ToolBarState.ZOOM)
                                {
                                    lock (pictureBox1)
                                        this.pictureBox1.Cursor = GetCursor("QUARORIO.CP.QUARORIOPreviewCtrl.cursorZoom+.cur");
                                    _moveOrZoom = true;
                                }
                            }
            }
            else
                lock (pictureBox1)
                    this.pictureBox1.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Records the press as the start of a drag and snapshots the top-left and pixel offset
        /// that Hand measures from. Then, depending on the tool and modifiers, it either starts the
        /// pan timer or zooms out one step about the click.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            lock (csCtrlControl)
            {
                if (_ctrlControl.Error)
                    _errorFLG = true;
            }

            if (_errorFLG)
                return;

            // The same point seeds the drag origin, the still-detection position and the refresh
            // reference that HandTimerTick uses.
            _leftMouseButtonPressed = true;
            _mouseStartX = e.X;
            _mouseStartY = e.Y;
            _mousePreviousX = e.X;
            _mousePreviousY = e.Y;
            _startCoordX = e.X;
            _startCoordY = e.Y;
            // VisibleTopLeftF is truncated to whole source pixels; the sub-pixel part is carried
            // by PixelOffset.
            lock (csCtrlControl)
            {
                _visibleStartX = (int)(_ctrlControl.VisibleTopLeftF.X);
                _visibleStartY = (int)(_ctrlControl.VisibleTopLeftF.Y);
                _pixelStartX = _ctrlControl.PixelOffset.X;
                _pixelStartY = _ctrlControl.PixelOffset.Y;
            }

            if (_initialized)
            {
                switch (_vToolBarButton)
                {
                    case ToolBarState.HAND:
                        {
                            // In hand mode a plain press starts panning through the timer with the
                            // MOUSEDOWN caller. With Ctrl held (_moveOrZoom true), nothing starts
                            // here.
                            if (!_altPressed && !_moveOrZoom)
                            {
                                _handTimerCaller = (int)TimerCaller.MOUSEDOWN;
                                this.handTimer.Enabled = true;
                                this.handTimer.Start();
                            }
                            // Alt-click zooms out one defined step about the click when the index
                            // is above 0 and CheckBounds accepts the point. Either way, it then
                            // clears the press and _moveOrZoom flags and requests FULLSHOW, even
                            // when no zoom happened.
                            if (_altPressed)
                            {
                                if (_currentScale > 0)
                                    if (CheckBounds(_mouseStartX, _mouseStartY, _mouseStartX, _mouseStartY))
                                    {
                                        _currentScale--;
                                        _goToNextScaleFactor = true;
                                        ZoomStep(_definedScale[_currentScale], _mouseStartX, _mouseStartY, false);
                                    }
                                _leftMouseButtonPressed = false;
                                _moveOrZoom = false;
                                SetNextTransitionState(BigPreviewActions.FULLSHOW);
                            }
                            break;
                        }
                    case ToolBarState.ZOOM:
                        {
                            // In zoom mode only Space on its own starts panning, and it requests
                            // FULLSHOW right away; any other press sets _moveOrZoom.
                            if (!_altPressed && !_ctrlPressed && _spacePressed)
                            {
                                _handTimerCaller = (int)TimerCaller.MOUSEDOWN;
                                this.handTimer.Enabled = true;
                                this.handTimer.Start();
                                SetNextTransitionState(BigPreviewActions.FULLSHOW);
                            }
                            else
                                _moveOrZoom = true;
                            // Zooming out here matches hand mode, except that ZoomStep receives
                            // true as its last argument.
                            if (_altPressed)
                            {
                                if (_currentScale > 0)
                                {
                                    if (CheckBounds(_mouseStartX, _mouseStartY, _mouseStartX, _mouseStartY))
                                    {
                                        _currentScale--;
                                        if (_currentScale < 0)
                                            _currentScale = 0;
                                        _goToNextScaleFactor = true;
                                        ZoomStep(_definedScale[_currentScale], _mouseStartX, _mouseStartY, true);
                                    }
                                }
                                _leftMouseButtonPressed = false;
                                _moveOrZoom = false;
                                SetNextTransitionState(BigPreviewActions.FULLSHOW);
                            }
                            break;
                        }
                }
            }
        }
    }
}
