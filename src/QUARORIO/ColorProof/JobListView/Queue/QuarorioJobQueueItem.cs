using System;
using QUARORIO.Controls;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using System.Collections.Generic;
using QUARORIO.CPTypes;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// This specific implementation of IJobQueueItem provides generic 
    /// drawing logic for queue item. There is the possibility to
    /// draw a preview picture, the status logo, the transparent progress bar.
    /// </summary>
    public class QuarorioJobQueueItem : IJobQueueItem, IComparable
    {
        #region Fields

        /// <summary>
        /// Holds the preview picture for this instance of queue item.
        /// </summary>
        IJobQueueItemPreviewPicture _jobQueueItemPreviewPicture;

        /// <summary>
        /// The job state changed client. Checks if there are changes to the job state.
        /// </summary>
        IJobQueueItemDataAccessor _jobQueueItemDataAccessor;

        /// <summary>
        /// Holds the specific queue item data container.
        /// </summary>
        IJobQueueItemData _jobQueueItemData;

        /// <summary>
        /// Holds queue item configuration values for draw
        /// </summary>
        IQueueListControlConfiguration _drawConfiguration;

        /// <summary>
        /// Indicates if queue item is visible or not.
        /// </summary>
        bool _isVisible;

        /// <summary>
        /// Holds the x position for this queue item.
        /// </summary>
        int _xPosition;

        /// <summary>
        /// Holds the y position for this queue item.
        /// </summary>
        int _yPosition;

        /// <summary>
        /// Indicates if queue item is selected or not.
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// Owner of this instance
        /// </summary>
        UserControl _owner;

        // This timer controls the animation of the throbber (the revolving wheel shown when 
        // the job is being generated)
        Timer frameTimer;

        /// <summary>
        /// Number of wheel segments. The tick handler uses it to set the frame interval, and the
        /// draw code clamps it to the range 3 to 90.
        /// </summary>
        private int segments = 14;
        private bool switchBack = false; // Used to determine when the throbber should swap the direction of the animation
        private int segmentsSwitchedBack = 0;
        private int segmentsGreen = 0; // Holds count of how many segments are drawn in color related to the throbber animation

        /// <summary>
        /// Holds whether to draw the throbber wheel or not.
        /// </summary>
        bool _isDrawThrobber = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of <see cref="QuarorioJobQueueItem"/> class.
        /// </summary>
        /// <param name="jobQueueItemDataAccessor"><see cref="IJobQueueItemDataAccessor"/> instance 
        /// that will be used to monitor job state.</param>
        /// <param name="drawConfiguration"><see cref="IQueueListControlConfiguration"/> instance
        /// that holds the configuration values for draw.</param>
        /// <param name="owner"><see cref="QuarorioBaseControl"/> instance that will represent the owner
        /// of this job queue item.</param>
        public QuarorioJobQueueItem(IJobQueueItemDataAccessor jobQueueItemDataAccessor,
                               IQueueListControlConfiguration drawConfiguration,
                               QuarorioBaseControl owner)
        {
            // Every dependency is required. A null argument throws before any field is set or the
            // timer starts.
            if (jobQueueItemDataAccessor == null)
                throw new ArgumentNullException("jobQueueItemDataAccessor");
            if (drawConfiguration == null)
                throw new ArgumentNullException("drawConfiguration");
            if (owner == null)
                throw new ArgumentNullException("owner");

            _jobQueueItemDataAccessor = jobQueueItemDataAccessor;
            // Each item owns its own preview picture, built over the same accessor and
            // configuration.
            _jobQueueItemPreviewPicture = new QuarorioQueuePreviewPicture(jobQueueItemDataAccessor, owner, drawConfiguration);
            _drawConfiguration = drawConfiguration;
            _owner = owner;
            InitializeData();

            // The timer starts once IsDrawThrobber is set, and setting it false stops the timer.
            frameTimer = new Timer();
            frameTimer.Interval = 100;
            frameTimer.Tick += frameTimer_Tick;
        }

        /// <summary>
        /// Initialize default instances of job queue item data objects
        /// and hooks up job state changed event handlers.
        /// </summary>
        private void InitializeData()
        {
            // Detaching before attaching keeps a single subscription if this method runs more than
            // once.
            _jobQueueItemDataAccessor.JobStateChanged -= this._jobQueueItemDataAccessor_JobStateChanged;
            _jobQueueItemPreviewPicture.PictureReadyForDraw -= this._jobQueueItemPreviewPicture_PictureReadyForDraw;

            _jobQueueItemDataAccessor.JobStateChanged += this._jobQueueItemDataAccessor_JobStateChanged;
            _jobQueueItemPreviewPicture.PictureReadyForDraw += this._jobQueueItemPreviewPicture_PictureReadyForDraw;

            //set default _jobQueueItem
            _jobQueueItemData = new QuarorioJobQueueItemData()
                                {
                                    CreationTime = DateTime.Now,
                                    PrintStatus = PrintStatus.None,
                                    Priority = 0,
                                    Progress = 0,
                                    StateColor = Color.DeepPink,
                                    StateIcon = null,
                                    ToolTipString = String.Empty
                                };
        }
        #endregion

        #region IJobQueueItem members

        /// <summary>
        /// Job queue item specific data.
        /// </summary>
        public IJobQueueItemData JobQueueItemData
        {
            get { return _jobQueueItemData; }
        }

        /// <summary>
        /// Gets value that indicates if queue item is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
        }

        /// <summary>
        /// Instance of <see cref="IJobQueueItemDataAccessor"/> 
        /// that will monitor the state of the job.
        /// </summary>
        public IJobQueueItemDataAccessor JobQueueItemDataAccessor
        {
            get { return _jobQueueItemDataAccessor; }
        }

        /// <summary>
        /// Gets or sets if job queue item should be visible or not.
        /// </summary>
        public bool IsVisible
        {
            set
            {
                _isVisible = value;
                // Visibility controls whether the preview picture exists, so hiding an item
                // deletes it.
                CreateOrDeletePicture();
            }
            get
            {
                return _isVisible;
            }
        }

        /// <summary>
        /// Gets or sets the position of this job queue item
        /// in the boundaries of parent control.
        /// </summary>
        public int XPosition
        {
            set
            {
                _xPosition = value;
                // The preview picture follows the item's X. Y is stored only here, and the draw
                // code uses the configuration's top spacing instead.
                this._jobQueueItemPreviewPicture.XPosition = value;
            }
            get
            {
                return _xPosition;
            }
        }

        /// <summary>
        /// Gets or sets the position of this job queue item
        /// in the boundaries of parent control.
        /// </summary>
        public int YPosition
        {
            set
            {
                _yPosition = value;
            }
            get
            {
                return _yPosition;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the large wheel should show in the queue item
        /// </summary>
        public bool IsDrawThrobber
        {
            get { return _isDrawThrobber; }
            set 
            {
                _isDrawThrobber = value;

                if (value)
                {
                    if (!frameTimer.Enabled)
                    {
                        frameTimer.Start();
                    }
                }
                else
                {
                    frameTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Gets the id of current item
        /// </summary>
        public Guid ID
        {
            get { return _jobQueueItemDataAccessor.ID; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Forces parent control to redraw itself 
        /// if job preview picture is ready for draw.
        /// </summary>
        /// <param name="sender">Job preview picture instance 
        /// that invokes this event handler.</param>
        /// <param name="e">Event data.</param>
        private void _jobQueueItemPreviewPicture_PictureReadyForDraw(object sender, EventArgs e)
        {
            InvokeFullRedrawDraw();
        }

        /// <summary>
        /// Forces parent control to redraw itself 
        /// if changes to the job state or its data are available.
        /// </summary>
        /// <param name="sender">Job queue item data accessor instance 
        /// that invokes this event handler.</param>
        /// <param name="e">Event data.</param>
        private void _jobQueueItemDataAccessor_JobStateChanged(object sender, StateChangedEventArgs e)
        {
            // An event without data keeps the previous data but still triggers a redraw.
            if (e.JobQueueItemData != null)
            {
                _jobQueueItemData = e.JobQueueItemData;
            }
            InvokeFullRedrawDraw();
        }
        #endregion

        #region Events

        /// <summary>
        /// Informs parent object that redraw is necessary
        /// </summary>
        private void OnMakeRedraw()
        {
            OnMakeRedraw(new EventArgs());
        }

        /// <summary>
        /// Informs parent object that redraw is necessary
        /// </summary>
        private void OnMakeRedraw(EventArgs e)
        {
            if (MakeRedraw != null)
            {
                MakeRedraw(this, e);
            }
        }

        public event EventHandler<EventArgs> MakeRedraw;
        #endregion

        #region Private methods

        /// <summary>
        /// Checks if preview picture should be created or removed.
        /// </summary>
        private void CreateOrDeletePicture()
        {
            if (_isVisible)
                _jobQueueItemPreviewPicture.CreatePicture();
            else
                _jobQueueItemPreviewPicture.DeletePicture();
        }

        /// <summary>
        /// Draws this instance of queue item.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        public void Draw(Graphics g)
        {
            // Order matters: each layer paints over the previous one, and the throbber goes on
            // top.
            if (_isVisible)
            {
                DrawBackground(g);
                DrawTransparentSelection(g);
                DrawProgressBar(g);
                DrawPicture(g);
                DrawThrobber(g);
            }
        }

        /// <summary>
        /// Invalidates the current queue item. Part of the throbber animation
        /// This function wakes up itself to draw frame after some time 
        /// </summary>
        void frameTimer_Tick(object sender, EventArgs e)
        {
            if (!_isDrawThrobber)
                return;

            // Each tick advances one counter: the filled count going forward, the cleared count
            // going back.
            if (switchBack)
                segmentsSwitchedBack++; // Keep track of how many segments have been with the color at the back
            else
                segmentsGreen++; // Keep track of how many segments have been green 
            
            // When there are all segments drawn green, switch animation direction
            if (segmentsGreen >= segments)
                switchBack = true; 
            
            // When back there is no green segment drawing, restart
            if ((segmentsGreen >= segments && segmentsSwitchedBack >= segmentsGreen) // Forward direction
                || (switchBack && segmentsSwitchedBack > segments)) // Backward direction
            {
                switchBack = false;
                segmentsGreen = 0;
                segmentsSwitchedBack = 0;
            }

            // Spreads one cycle over roughly 900 ms. With 14 segments this gives 900 / 14 = 64 ms
            // per frame.
            frameTimer.Interval = 900 / segments;

            OnMakeRedraw();
        }

        /// <summary>
        /// Draws a spinning hint throbber while the job preview is being generated
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawThrobber(Graphics g)
        {
            if (!_isDrawThrobber) // Nothing to do
                return;

            // Exceptions are swallowed so that a failed throbber frame does not break painting of
            // the item.
            try
            {
                using (Brush outlineColor = new SolidBrush(Color.White))
                {
                    // Holds the size of the control that will be drawn. 
                    // If necessary, this variable could be exposed in the future so other sizes could be used.
                    int ControlSize = 30;
                    
                    // A 30-pixel wheel placed 14 pixels right of the item's X and 10 pixels down.
                    Rectangle W = new Rectangle(XPosition + 14, 10, ControlSize, ControlSize); // Will contain the full wheel
                    // Set the drawing context to that of the overall box

                    g.ResetClip();
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // Integer division gives 30 / 30 = 1 pixel. Any size below 30 would give a pen
                    // width of 0.
                    using (Pen outline = new Pen(outlineColor, ControlSize / 30))
                    {
                        // If count of segments varies between 3 and 90, we should clip
                        // it to the extremes in order to get an harmonic wheel
                        float numberSegments = (segments < 3 ? 3 : (segments > 90 ? 90 : segments));

                        // Container circle where the wheel will fit
                        float startAngle = 360.0f / numberSegments;

                        // define exact size for circle that will hold all segments
                        int circleSize = (Int32)(W.Width * 0.65);

                        // center it so that it fits 
                        int startX = (W.Width - circleSize) / 2;

                        // Drawing circle   
                        Rectangle C = new Rectangle(W.Left + startX, W.Top + startX, circleSize, circleSize);

                        for (int i = 0; i < numberSegments; i++)
                        {
                            // Rotate until target position is reached
                            float segstartangle = startAngle * i + 270.0f; //Must start at 270 degrees to fit the stylish throbber

                            Brush segmentcolor;

                            // Segments between the cleared count and the filled count are
                            // coloured, and the rest are grey.
                            if ((i <= segmentsGreen) && (i >= segmentsSwitchedBack))
                            {
                                if ((i == segmentsGreen) && !switchBack || (i == segmentsSwitchedBack) && switchBack)
                                {
                                    segmentcolor = Brushes.LightBlue;
                                }
                                else
                                {
                                    segmentcolor = Brushes.LightBlue;
                                }
                            }
                            else
                            {
                                segmentcolor = Brushes.Gainsboro;
                            }

                            // Actually draw arcs
                            g.FillPie(segmentcolor, W, (Single)segstartangle, startAngle);
                            // The white circle drawn afterwards covers the centre, so the segments
                            // appear as a ring.
                            g.DrawPie(outline, W, (Single)segstartangle, startAngle);
                        }

                        // Draw separator circle
                        g.FillEllipse(outlineColor, C);
                    }
                }
            }
            catch (Exception)
            {
                // Could happen quite commonly ... don't do anything but keep showing the issue
            }
        }

        /// <summary>
        /// Draws transparent selection if queue item is selected.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawTransparentSelection(Graphics g)
        {
            if (_isSelected)
            {
                using (Brush tranSelectedBG = new SolidBrush(Color.FromArgb(165, 205, 242)))
                {
                    // Uses the same inset rectangle as the background, leaving 3 pixels on the
                    // right and bottom for the shadow lines.
                    g.FillRectangle(tranSelectedBG,
                                    _xPosition + _drawConfiguration.SpaceLeft,
                                    _drawConfiguration.SpaceUp,
                                    _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                                    _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + 3));
                }
            }
        }

        /// <summary>
        /// Draws the background of queue item.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawBackground(Graphics g)
        {
            g.FillRectangle(Brushes.White,
                            _xPosition + _drawConfiguration.SpaceLeft,
                            _drawConfiguration.SpaceUp,
                            _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                            _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + 3));

            // Draws a 3-pixel grey right edge and bottom edge as a drop shadow.
            using (Pen d = new Pen(Color.FromArgb(101, 105, 109), 3.0f))
            {
                g.DrawLine(d, _xPosition + (_drawConfiguration.ElementWidth - (_drawConfiguration.SpaceRight + 2)),
                              _drawConfiguration.SpaceUp + 2,
                              _xPosition + (_drawConfiguration.ElementWidth - (_drawConfiguration.SpaceRight + 2)),
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 1));

                g.DrawLine(d, _xPosition + _drawConfiguration.SpaceLeft + 2,
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 2),
                              _xPosition + (_drawConfiguration.ElementWidth - _drawConfiguration.SpaceRight),
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 2));
            }
        }

        /// <summary>
        /// Draws the progress bar for this queue item.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawProgressBar(Graphics g)
        {
            // The bar behind the progress is filled in the job's state colour even when progress
            // is 0.
            using (Brush tranProgressBarBG = new SolidBrush(_jobQueueItemData.StateColor))
            {
                g.FillRectangle(tranProgressBarBG,
                                _xPosition + _drawConfiguration.SpaceLeft,
                                _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight + 3),
                                _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                                _drawConfiguration.ProgressbarHeight);

                if (_jobQueueItemData.Progress > 0)
                {
                    // The track is 20 pixels narrower than the item, which leaves room for the
                    // state icon at the right.
                    int progressLineWidth = _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 20);
                    g.DrawRectangle(Pens.White,
                                    _xPosition + _drawConfiguration.SpaceLeft + 3,
                                    _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight),
                                    progressLineWidth,
                                    _drawConfiguration.ProgressbarHeight - 6);

                    int progress = _jobQueueItemData.Progress;

                    // Progress is clamped to the range 0 to 100 before scaling.
                    if (progress < 0)
                    {
                        progress = 0;
                    }
                    if (progress > 100)
                    {
                        progress = 100;
                    }

                    // Integer division truncates here. For example, a track of 200 at 37% gives
                    // 7400 / 100 = 74 pixels.
                    progressLineWidth = (int)((progressLineWidth * (int)progress) + 0.5) / 100;
                    g.FillRectangle(Brushes.White,
                                    _xPosition + _drawConfiguration.SpaceLeft + 3,
                                    _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight),
                                    progressLineWidth,
                                    _drawConfiguration.ProgressbarHeight - 6);
                }

                Image stateIcon = _jobQueueItemData.StateIcon;

                if (stateIcon != null)
                {
                    // Scales the state icon to fit within 10 pixels wide and the bar height.
                    Size nSize = QuarorioQueuePreviewPicture.GenerateImageDimensions(stateIcon.Width, stateIcon.Height, 10, _drawConfiguration.ProgressbarHeight);
                    g.DrawImage(stateIcon,
                                (_xPosition + _drawConfiguration.ElementWidth) - (_drawConfiguration.SpaceRight + 13),
                                _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight + 3),
                                nSize.Width,
                                nSize.Height);
                }
            }
        }

        /// <summary>
        /// Draws preview picture of the job.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawPicture(Graphics g)
        {
            _jobQueueItemPreviewPicture.Draw(g);
        }

        /// <summary>
        /// Makes parent control to redraw itself.
        /// </summary>
        private void InvokeFullRedrawDraw()
        {
            if (_isVisible)
                OnMakeRedraw();
        }
        #endregion

        #region MultipleJobQueueItem 
        /// <summary>
        /// Draws the representation of the queue item for drag operation.
        /// </summary>
		/// <param name="g">Graphics instance that will be used for drawing.</param>
        public void DrawDragIcon(Graphics g, string toolTipText)
        {
            // Paints semi-transparent layers over the picture so the drag image looks faded.
            // Nothing is drawn when the item is invisible.
            if (_isVisible)
            {
                DrawTransparentProgressBar(g, 100);
                DrawPicture(g);
                DrawTransparentBackground(g, 60);
                this.DrawToolTipTExt(g, toolTipText);
            }
        }

        /// <summary>
        /// Draws the representation of multiple selected queue item for drag operation.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        /// <param name="itemsCount">Holds the number of multiple selected queue items.</param>
        public void DrawDragMultipleIcon(Graphics g, int itemsCount, string toolTipText)
        {
            if (_isVisible)
            {
                // Two offset translucent rectangles behind the item suggest a stack of items.
                DrawMultipleItemsBehindLookLike(g, 60);
                DrawTransparentProgressBar(g, 100);
                DrawPicture(g);
                DrawTransparentBackground(g, 60);
                DrawItemsCount(g, itemsCount);
                this.DrawToolTipTExt(g, toolTipText);
            }
        }

        /// <summary>
        /// Draws the transparent tooltip.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawToolTipTExt(Graphics g, string toolTipText)
        {
            // Width adds 18 pixels of padding for the arrow drawn at the left. The box is anchored
            // at the item's horizontal centre, below the content.
            Font myFont = new Font("Arial", 8, FontStyle.Bold);
            SizeF strSize = g.MeasureString(toolTipText, myFont);
            int tooltipWidth = (int)Math.Ceiling(strSize.Width) + 18;
            int tooltipHeight = (int)Math.Ceiling(strSize.Height) + 1;
            

            Rectangle toolTipBorderRec = new Rectangle( _xPosition + (_drawConfiguration.ElementWidth / 2),
                                                        _drawConfiguration.Height - _drawConfiguration.SpaceDown,
                                                        tooltipWidth,
                                                        tooltipHeight);

            Rectangle toolTipBackgroundRec = new Rectangle(_xPosition + (_drawConfiguration.ElementWidth / 2) + 1,
                                                        _drawConfiguration.Height - _drawConfiguration.SpaceDown + 1,
                                                        tooltipWidth-1,
                                                        tooltipHeight-1);

            // Text starts 17 pixels into the box, to the right of the arrow.
            PointF strFocusPoint = new PointF(_xPosition + 15 + (_drawConfiguration.ElementWidth / 2) + 2, _drawConfiguration.Height - _drawConfiguration.SpaceDown + 1);

            using (Pen d = new Pen(Color.Black)) 
            {
                g.DrawRectangle(d, toolTipBorderRec);
            }
            using (Brush br = new SolidBrush(Color.WhiteSmoke)) 
            {
                g.FillRectangle(br, toolTipBackgroundRec);
            }
            using (Brush br = new SolidBrush(Color.Blue))
            {
                g.DrawString(toolTipText, myFont, br, strFocusPoint);
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            
            Pen q = new Pen(Color.Blue, 4);
            q.StartCap = LineCap.Flat;
            q.EndCap = LineCap.ArrowAnchor;

            int x1 = toolTipBorderRec.X + 3;
            int x2 = toolTipBorderRec.X + 15;
            // The arrow runs from 3 to 15 pixels inside the box and is centred vertically.
            int y = toolTipBorderRec.Y + (tooltipHeight / 2);

            g.DrawLine(q, x1, y, x2, y);
            q.Dispose();




        }

        /// <summary>
        /// Draws the items count of the multiple selected queue items.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        private void DrawItemsCount(Graphics g, int count)
        {
            Font itemsCountFont = new Font("Arial", 16, FontStyle.Bold);
            SizeF itemsCountSize = g.MeasureString(count.ToString(), itemsCountFont);
            SizeF surfaceSize = new SizeF((float)this._drawConfiguration.ElementWidth,
                                         (float)this._drawConfiguration.Height);
            // Centres the count over the full element, using the configuration's width and height
            // rather than the item's X.
            PointF countFocusPoint = new PointF((surfaceSize.Width - itemsCountSize.Width) / 2,
                                                (surfaceSize.Height - itemsCountSize.Height) / 2);
            g.DrawString(count.ToString(), itemsCountFont, new SolidBrush(Color.Green), countFocusPoint);
        }

        /// <summary>
        /// Draws the fake multiple item stack.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        /// <param name="alpha">Transparency value.</param>
        private void DrawMultipleItemsBehindLookLike(Graphics g, int alpha)
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(alpha, Color.White)),
                           _xPosition - 6 + _drawConfiguration.SpaceLeft,
                            _drawConfiguration.SpaceUp - 6,
                           _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                           _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + 3));

            g.FillRectangle(new SolidBrush(Color.FromArgb(alpha, Color.White)),
                           _xPosition - 3 + _drawConfiguration.SpaceLeft ,
                            _drawConfiguration.SpaceUp - 3,
                           _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                           _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + 3));
        }

        /// <summary>
        /// Draws the transparent background of queue item.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        /// <param name="alpha">Transparency value.</param>
        private void DrawTransparentBackground(Graphics g, int alpha)
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(alpha, Color.White)),
                           _xPosition + _drawConfiguration.SpaceLeft,
                            _drawConfiguration.SpaceUp,
                           _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                           _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + 3));

            using (Pen d = new Pen(Color.FromArgb(101, 105, 109), 3.0f))
            {
                g.DrawLine(d, _xPosition + (_drawConfiguration.ElementWidth - (_drawConfiguration.SpaceRight + 2)),
                              _drawConfiguration.SpaceUp + 2,
                              _xPosition + (_drawConfiguration.ElementWidth - (_drawConfiguration.SpaceRight + 2)),
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 1));

                g.DrawLine(d, _xPosition + _drawConfiguration.SpaceLeft + 2,
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 2),
                              _xPosition + (_drawConfiguration.ElementWidth - _drawConfiguration.SpaceRight),
                              _drawConfiguration.Height - (_drawConfiguration.SpaceDown + 2));
            }
        }

        /// <summary>
        /// Draws the transparent progress bar of queue item.
        /// </summary>
        /// <param name="g">Graphics instance that will be used for drawing.</param>
        /// <param name="alpha">Transparency value.</param>
        private void DrawTransparentProgressBar(Graphics g, int alpha)
        {
            using (Brush tranProgressBarBG = new SolidBrush(Color.FromArgb(alpha, _jobQueueItemData.StateColor)))
            {
                g.FillRectangle(tranProgressBarBG,
                                _xPosition + _drawConfiguration.SpaceLeft,
                                _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight + 3),
                                _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 3),
                                _drawConfiguration.ProgressbarHeight);

                if (_jobQueueItemData.Progress > 0)
                {
                    int progressLineWidth = _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 20);
                    g.DrawRectangle(Pens.White,
                                    _xPosition + _drawConfiguration.SpaceLeft + 3,
                                    _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight),
                                    progressLineWidth,
                                    _drawConfiguration.ProgressbarHeight - 6);
                    int progress = _jobQueueItemData.Progress;

                    if (progress < 0)
                    {
                        progress = 0;
                    }

                    if (progress > 100)
                    {
                        progress = 100;
                    }
                    progressLineWidth = (int)((progressLineWidth * (int)progress) + 0.5) / 100;

                    g.FillRectangle(Brushes.White,
                                    _xPosition + _drawConfiguration.SpaceLeft + 3,
                                    _drawConfiguration.Height - (_drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight),
                                    progressLineWidth,
                                    _drawConfiguration.ProgressbarHeight - 6);
                }
            }
        }
        #endregion

        /// <summary>
        /// Makes a exact copy of this instance of QuarorioJobQueueItem class
        /// and sets default x position and visibility.
        /// </summary>
        /// <returns><see cref="IJobQueueItem"/> instance that is result
        /// of clone operation.</returns>
        public IJobQueueItem MakeCloneForDragIcon()
        {
            // Used for drag images. The clone starts at X 0 and is visible, which creates its
            // preview picture, and it copies the throbber state.
            return new QuarorioJobQueueItem(_jobQueueItemDataAccessor, _drawConfiguration, (QuarorioBaseControl)this._owner) { XPosition = 0, IsVisible = true, IsDrawThrobber = this.IsDrawThrobber };
        }

        /// <summary>
        /// Selects or deselect the queue item if needed.
        /// </summary>
        /// <param name="selected">Indicates if queue item should be selected or deselected.</param>
        private void OnItemSelected(Boolean selected)
        {
			// Redraws only when the state actually changes.
			if (_isSelected != selected)
            {
                _isSelected = selected;
				OnMakeRedraw();
            }
        }

        /// <summary>
        /// Checks the visible range of current item to see if current mouse
        /// position is over it.
        /// </summary>
        /// <param name="mousePosition"><see cref="Point"/> object that represents
        /// the <see cref="MouseEventArgs"/> position.</param>
        /// <returns>Returns true if queue item is selected, false otherwise.</returns>
        public Boolean CheckIfSelected(Point mousePosition)
        {
            //function checks tha visible range, only for visible elements
            Boolean isSelected = false;

			// Strict bounds mean points on the inset edges do not count as inside.
			if ((_xPosition + _drawConfiguration.SpaceLeft < mousePosition.X) && (_xPosition + _drawConfiguration.ElementWidth - _drawConfiguration.SpaceRight > mousePosition.X)
				&& (_drawConfiguration.SpaceUp < mousePosition.Y) && (_drawConfiguration.Height - _drawConfiguration.SpaceDown > mousePosition.Y))
			{
				isSelected = true;
			}

            return isSelected;
        }

        /// <summary>
        /// Changes the state of current instance of job queue item 
        /// to selected or not selected.
        /// </summary>
        /// <param name="selected">Value that indicates if queue item should be selected or not.</param>
        public void SimpleChangeSelection(Boolean selected)
        {
            OnItemSelected(selected);
        }

        /// <summary>
        /// Gets the tooltip data of queue item for mouse position.
        /// </summary>
        /// <param name="mousePosition"><see cref="Point"/> object that represents
        /// the mouse position.</param>
        /// <returns>ToolTip text if tooltip should be shown, otherwise an empty string.</returns>
        public String GetToolTipData(Point mousePosition)
        {
            string turkey = String.Empty;

            // Uses the same hit region as CheckIfSelected. Outside it the result is an empty
            // string.
            if ((_xPosition + _drawConfiguration.SpaceLeft < mousePosition.X) && (_xPosition + _drawConfiguration.ElementWidth - _drawConfiguration.SpaceRight > mousePosition.X)
				&& (_drawConfiguration.SpaceUp < mousePosition.Y) && (_drawConfiguration.Height - _drawConfiguration.SpaceDown > mousePosition.Y))
			{
				turkey = _jobQueueItemData.ToolTipString;
			}

            return turkey;
        }
        #region IComparable Members

        /// <summary>
        /// Compares job queue item with other job queue item, 
        /// based on state and priority of jobs.
        /// </summary>
        /// <param name="obj">Job queue item to wich current
        /// instance will be compared.</param>
        /// <returns>Returns value that indicates if current instance 
        /// is before, after or the same as other instance.</returns>
        public int CompareTo(object obj)
        {
            QuarorioJobQueueItem instanceForComparing = obj as QuarorioJobQueueItem;

            if(instanceForComparing==null)
            {
                throw new ArgumentException("Invalid object for comparing with QuarorioJobQueueItem instance!");
            }

            // Rank is the list position, so a lower index sorts earlier. IndexOf returns the first
            // match, and a status not in the list gets -1, which sorts first of all.
            List<PrintStatus> rankedStates = new List<PrintStatus>();
            rankedStates.Add(PrintStatus.Paused);
            rankedStates.Add(PrintStatus.Printing);
            rankedStates.Add(PrintStatus.PrintingCalibrationChart);
            rankedStates.Add(PrintStatus.ExportedChartSetupFailed);
            rankedStates.Add(PrintStatus.ExportedJobSetupFailed);
            rankedStates.Add(PrintStatus.Paused);
            rankedStates.Add(PrintStatus.Calibrating);
            rankedStates.Add(PrintStatus.Cloning);
            rankedStates.Add(PrintStatus.Authenticated);
            rankedStates.Add(PrintStatus.ExportedForApproval);
            rankedStates.Add(PrintStatus.Exported);
            rankedStates.Add(PrintStatus.Authenticating);
            rankedStates.Add(PrintStatus.Error);
            rankedStates.Add(PrintStatus.NotAuthenticated);
            rankedStates.Add(PrintStatus.OutOfBand);
            rankedStates.Add(PrintStatus.Rip);
            rankedStates.Add(PrintStatus.Canceled);
            rankedStates.Add(PrintStatus.OutputDeleted);
            rankedStates.Add(PrintStatus.Purged);
            rankedStates.Add(PrintStatus.None);

            int thisJobRenk = rankedStates.IndexOf(this._jobQueueItemData.PrintStatus);
            int compareJobRenk = rankedStates.IndexOf(instanceForComparing._jobQueueItemData.PrintStatus);
            
            if (thisJobRenk < compareJobRenk)
            {
                return -1;
            }
            else if (thisJobRenk > compareJobRenk)
            {
                return 1;
            }
            else
            {
                //there is the same state
                if (this._jobQueueItemData.Priority < instanceForComparing._jobQueueItemData.Priority)
                {
                    // Priority is compared in reverse, so larger values come first.
                    return 1;
                }
                else if (this._jobQueueItemData.Priority > instanceForComparing._jobQueueItemData.Priority)
                {
                    return -1;
                }
                else
                {
                    //there is the same priority
                    return this._jobQueueItemData.CreationTime.CompareTo(instanceForComparing._jobQueueItemData.CreationTime);
                }
            }
        }

        #endregion
    }
}
