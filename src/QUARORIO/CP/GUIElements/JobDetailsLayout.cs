/*
 * Shows a scaled preview of the selected job or image, with a drop shadow and, when there is room,
 * rulers along the top and left edges. Setting SelectedItem reads the item's original size and
 * offset from the system database, then asks a preview requestor for a job or image preview. The
 * requestor answers through OnPreviewChange, possibly on another thread. OnPreviewChange renders
 * each high-res preview onto a padded, shadowed bitmap, keeps a clone in the picture box's Tag and
 * hands another clone to an optional shared target. Each paint scales the Tag image to the box,
 * centres it and draws rulers in the system's default unit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Selection;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Interfaces;
using System.Drawing.Imaging;
using QUARORIO.Caching.Preview;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The picture box's Tag holds this control's own copy of the current rendering. It is disposed
    /// whenever it is replaced or the selection changes.
    /// </summary>
    public class JobDetailsLayout : UserControl, IJobDetailsPage
    {
        #region Locals

        //Rulers
        private const Int32 SHADOW_SIZE = 4;
        /// <summary>
        /// Length in pixels of the labelled ruler ticks. It is also used to lift the unit label
        /// when that label does not fit left of the image.
        /// </summary>
        private const Int32 RULER_WIDTH = 20;
        /// <summary>
        /// Gap in pixels between an image edge and where its ticks start.
        /// </summary>
        private const Int32 RULER_DISTANCE = 1;
        /// <summary>
        /// A scaled preview whose width or height is this value or less gets no rulers, so
        /// DetermineIncrementValues only ever sees wider previews.
        /// </summary>
        private const Int32 MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING = 65;
        private const String FONT_NAME = "Verdana";

        private QUARORIO.Selection.SelectionItem _selectedItem;
        private readonly QUARORIO.CPTypes.System.IPreviewRequestor _previewRequestor;
        /// <summary>
        /// Decides which preview call SelectedItem makes for each item type.
        /// </summary>
        private Boolean _showHistoryItems;
        private readonly QUARORIO.CPTypes.System.ICPSystem _system;

        /// <summary>
        /// Optional receiver of every rendered preview; when it is null nobody else is told.
        /// </summary>
        private ISharedPreviewAccess _sharedPreviewAccess;

        //Rulers
        private Single _originalWidth;
        /// <summary>
        /// _originalWidth and _originalHeight are the selected item's extent in its own units,
        /// including the job offset. They are zero when unknown, which turns rulers off.
        /// </summary>
        private Single _originalHeight;
        /// <summary>
        /// The job layout offset, scaled into white padding left of and above the preview; it is
        /// zero for images.
        /// </summary>
        private Single _jobOffsetX;
        private Single _jobOffsetY;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Read from the product palette once per instance and used for the panel and picture box
        /// backgrounds.
        /// </summary>
        private readonly Color _previewBackColor = ProductPalette.Current.GetColor(ProductColors.FastAreaSettingArea_Border);
        /// <summary>
        /// An 8-pixel font for ruler numbers, also used in HandleFitToWindow to measure how much
        /// room labels need.
        /// </summary>
        private readonly Font _rulerFont = new Font(FONT_NAME, 8.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        #endregion



        /// <summary>
        /// When set, each rendered preview is also sent there as its own clone.
        /// </summary>
        internal ISharedPreviewAccess SharedPreviewAccess { set { _sharedPreviewAccess = value; } get { return _sharedPreviewAccess; } }

        //Constructor
        public JobDetailsLayout(QUARORIO.CPTypes.System.ICPSystem system,  QUARORIO.Caching.Interfaces.IMainCache cache)
        {
            _system = system;
            try
            {
                InitializeComponent();

                // Applied after InitializeComponent so these colours override the designer's
                // LightGray.
                BackColor = Color.WhiteSmoke;
                _panelMain.BackColor = _previewBackColor;
                _pictureBoxImagePreview.BackColor = _previewBackColor;

                // The requestor answers through OnPreviewChange. Name identifies this control and
                // is already set by InitializeComponent.
                _previewRequestor = _system.SystemCreatorPreviewRequestor(
                                        _system, 
                                        OnPreviewChange, 
                                        cache, 
                                        Name, 
                                        Settings.Default.FastAreaPreview);

            }
            catch (Exception e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "JobDetailsLayout", e.Message));                
                throw e;
            }
        }

        //Constructor
        public JobDetailsLayout(QUARORIO.CPTypes.System.ICPSystem system, QUARORIO.Caching.Interfaces.IMainCache cache, bool showHistoryItems)
        {
            _system = system;
            try
            {
                _showHistoryItems = showHistoryItems;

                InitializeComponent();

                BackColor = Color.WhiteSmoke;
                _panelMain.BackColor = _previewBackColor;
                _pictureBoxImagePreview.BackColor = _previewBackColor;

                _previewRequestor = _system.SystemCreatorPreviewRequestor(
                                        _system, 
                                        OnPreviewChange, 
                                        cache, 
                                        Name,
                                        Settings.Default.FastAreaPreview);

                // Only this constructor passes the history flag to the requestor; the other
                // constructor leaves the requestor's own setting.
                _previewRequestor.HistoryItems = _showHistoryItems;

            }
            catch (Exception e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "JobDetailsLayout", e.Message));               
                throw e;
            }
        }


        /// <summary>
        /// Should be called from the owner of this control because it calls update functions
        /// </summary>

        public QUARORIO.Selection.SelectionItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                try
                {
                    _selectedItem = value;
                    // The previous rendering is dropped first so it is not painted again for the
                    // new item. A null selection returns here with the box left empty.
                    if (_pictureBoxImagePreview.Tag != null)
                    {
                        ((Image)_pictureBoxImagePreview.Tag).Dispose();
                        _pictureBoxImagePreview.Tag = null;
                    }
                    if (_selectedItem != null)
                    {
                        var id = _selectedItem.Guid;
                    }
                    else
                        return;
                    // Size and offset must be known before the request, because the answer is
                    // rendered using these fields.
                    ReadOriginalSizeForJobImage();
                    // In normal mode, Job gets a job preview and any other type gets an image
                    // preview. In history mode, only ArchivedJob gets a job preview.
                    if (!_showHistoryItems)
                    {
                        if (_selectedItem.Type == SelectableType.Job)
                        {
                            _previewRequestor.CreateJobPreview(_selectedItem.Guid);
                        }
                        else
                        {
                            _previewRequestor.CreateImagePreview(_selectedItem.Guid);   
                        }
                    }
                    else
                    {
                        if (_selectedItem.Type == SelectableType.ArchivedJob)
                        {                            
                                _previewRequestor.CreateJobPreview(_selectedItem.Guid);                            
                        }
                        else
                        {                            
                                _previewRequestor.CreateImagePreview(_selectedItem.Guid);
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "SelectedItemSet", e.Message));
                    throw e;
                }
            }
        }

        /// <summary>
        /// Changing this later affects only the routing in SelectedItem, not the requestor's
        /// HistoryItems.
        /// </summary>
        public Boolean ShowHistoryItems
        {
            get { return _showHistoryItems; }
            set { _showHistoryItems = value; }
        }

        #region Event Handlers
        private void PictureBoxImagePreview_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps the requestor's maximum job preview size in step with the picture box.
                _previewRequestor.MaxJobPreviewSize = _pictureBoxImagePreview.Size;
            }
            catch (Exception ex)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "ImagePreviewResize", ex.Message));
                throw ex;
            }
        }

        private void PictureBoxImagePreview_Paint(object sender, PaintEventArgs e)
        {
            // All drawing is done here from the Tag image, so invalidating the box is enough to
            // show a new preview.
            DrawImagePreview(e.Graphics);
        }

        private void OnPreviewChange(object sender, LayoutPreviewEventArgs e)
        {
            Image bmpOld = null;
            Image bmpNew = null;
            Boolean processingInProgress = false;

            try
            {
                if (InvokeRequired)
                {
                    // Off the UI thread, the image is cloned together with its Tag so the UI
                    // thread works on its own copy. The wrapper args are disposed when the
                    // re-posted call finishes.
                    var image = (Image)e.PreviewImage.Clone();
                    image.Tag = e.PreviewImage.Tag;
                    var newEventArgs = new LayoutPreviewEventArgsWithDispose(e.LayoutPreview, image);
                    BeginInvoke(new LayoutPreviewDelegate(OnPreviewChange), sender, newEventArgs);
                }
                else
                {
                    // Previews with no info in Tag are not rendered, and neither are those whose
                    // info is not marked high-res.
                    if (e != null && e.PreviewImage != null && e.PreviewImage.Tag != null)
                    {
                        //is it high res preview?
                        if (((AdditionalImageInfo)e.PreviewImage.Tag).IsHighResPreview)
                        {
                            // A working copy that is disposed in finally, together with bmpOld.
                            bmpNew = (Image)e.PreviewImage.Clone();

                            int leftPadding, topPadding, width, height;
                            
                            // The old rendering is released before the new one is built.
                            if (_pictureBoxImagePreview.Tag != null)
                            {
                                Image imageCopy = (Image)_pictureBoxImagePreview.Tag;
                                imageCopy.Dispose();
                                _pictureBoxImagePreview.Tag = null;
                            }
                            // _originalWidth minus _jobOffsetX is the layout width, so the offset
                            // is scaled to preview pixels. For example, a preview 200 wide with
                            // offset 50 and layout width 500 gives 200 * 50 / 500 = 20 pixels of
                            // left padding. When the two values are equal (both zero for images),
                            // there is no padding.
                            leftPadding = (_originalWidth != _jobOffsetX) ? (Int32)(bmpNew.Width * _jobOffsetX / (_originalWidth - _jobOffsetX)) : 0;
                            topPadding = (_originalHeight != _jobOffsetY) ? (Int32)(bmpNew.Height * _jobOffsetY / (_originalHeight - _jobOffsetY)) : 0;
                            width = bmpNew.Width + leftPadding;
                            height = bmpNew.Height + topPadding;

                            // The canvas is SHADOW_SIZE larger on the right and bottom to make
                            // room for the shadow.
                            bmpOld = new Bitmap(width + SHADOW_SIZE, height + SHADOW_SIZE, PixelFormat.Format24bppRgb);

                            // Draw drop shadow in preview in small preview Picture Box
                            using (Graphics g = Graphics.FromImage(bmpOld))
                            {
                                // With SourceCopy, each fill overwrites: first a white background,
                                // then a gray rectangle shifted 4 px as the shadow, then the white
                                // page on top. This leaves a gray strip along the right and
                                // bottom. SourceOver then draws the preview onto the page at the
                                // padding offset.
                                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

                                g.FillRectangle(Brushes.White, 0, 0, width + SHADOW_SIZE, height + SHADOW_SIZE);
                                g.FillRectangle(Brushes.Gray, SHADOW_SIZE, SHADOW_SIZE, width + SHADOW_SIZE, height + SHADOW_SIZE);
                                g.FillRectangle(Brushes.White, 0, 0, width, height);
                                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                                g.DrawImageUnscaled(bmpNew, leftPadding, topPadding);
                            }

                            // The Tag and the shared target each get their own clone, because
                            // bmpOld is disposed in finally.
                            _pictureBoxImagePreview.Tag = bmpOld.Clone();
                            _pictureBoxImagePreview.Invalidate();

                            if (_sharedPreviewAccess != null)
                            {
                                _sharedPreviewAccess.SetPreviewBMP((Image)bmpOld.Clone());
                            }
                        }
                    }
                    else
                    {
                        processingInProgress = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced here, unlike in the other handlers of this class, which
                // rethrow.
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "OnPreviewChange", ex.Message));
            }
            finally
            {
                if (bmpOld != null)
                {
                    try
                    {
                        bmpOld.Dispose();
                        bmpOld = null;
                    }
                    catch { }
                }

                if (bmpNew != null)
                {
                    try
                    {
                        bmpNew.Dispose();
                        bmpNew = null;
                    }
                    catch { }
                }

                // Only the UI-thread pass disposes the wrapper args. On the worker pass they have
                // just been queued by BeginInvoke and are still needed.
                if (e is LayoutPreviewEventArgsWithDispose && !InvokeRequired)
                {
                    try
                    {
                        ((IDisposable)e).Dispose();
                    }
                    catch { }
                }
            }
        }
        #endregion

        //method to find out the original width and original height of the job file
        private void ReadOriginalSizeForJobImage()
        {
            // Values are reset first, so a failed lookup leaves zeros and turns off both rulers
            // and padding.
            _originalWidth = _originalHeight = _jobOffsetX = _jobOffsetY = 0;
            if (_selectedItem != null)
            {
                switch (_selectedItem.Type)
                {
                    case SelectableType.Job:
                    case SelectableType.ArchivedJob:
                        {
                            IJob readJob;
                            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult quarorioResult = _system.SystemDB.Entities.GetJob(_selectedItem.Guid, out readJob);
                            if (quarorioResult.Succeeded)
                            {
                                try
                                {
                                    _jobOffsetX = (Single) readJob.Layout.OffsetX;
                                    _jobOffsetY = (Single) readJob.Layout.OffsetY;
                                     
                                    // The original extent is the layout size plus the offset; for
                                    // example, width 500 with offset 50 gives 550.
                                    _originalWidth = (Single) readJob.Layout.Width + _jobOffsetX;
                                    _originalHeight = (Single) readJob.Layout.Height + _jobOffsetY;
                                }
                                catch (Exception ex)
                                {
                                    _originalWidth = _originalHeight = _jobOffsetX = _jobOffsetY = 0;
                                    Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "ReadOriginalSizeForJobImage", ex.Message));
                                }
                            }
                            break;
                        }
                    case SelectableType.Image:
                    case SelectableType.ArchivedImage:
                        {
                            IFrame readFrame;
                            Guid jobGuid, profileGuid;
                            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult quarorioResult = _system.SystemDB.Entities.GetFrame(_selectedItem.Guid, out readFrame,out jobGuid, out profileGuid);
                            if (quarorioResult.Succeeded)
                            {
                                // Each child image overwrites the size, so the last IImage in the
                                // frame decides it.
                                foreach (IJobElement tvNodeChildJobElement in readFrame.ReadOnlyChildsList)
                                {
                                    IImage image = tvNodeChildJobElement as IImage;
                                    if (image != null)
                                    {
                                        try
                                        {
                                            // A rotation of 90 or 270 degrees swaps width and
                                            // height, so the rulers match the shown orientation.
                                            if (image.Layout.Rotate == RotationOption.rot90 || image.Layout.Rotate == RotationOption.rot270)
                                            {
                                                _originalWidth = (Single) image.Layout.OrgHeight;
                                                _originalHeight = (Single) image.Layout.OrgWidth;
                                            }
                                            else
                                            {
                                                _originalWidth = (Single) image.Layout.OrgWidth;
                                                _originalHeight = (Single) image.Layout.OrgHeight;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // On failure all four values go back to zero, which
                                            // suppresses the rulers.
                                            _originalWidth = _originalHeight = _jobOffsetX = _jobOffsetY = 0;
                                            Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "ReadOriginalSizeForJobImage",
                                                                           ex.Message));
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }

        private void DrawImagePreview(Graphics graphics)
        {
            if (_pictureBoxImagePreview.Tag != null)
            {
                Boolean doDrawRuler;
                // Builds a fresh scaled bitmap from the Tag on every paint.
                Image previewImage = HandleFitToWindow(graphics, out doDrawRuler);
                if (previewImage != null)
                {
                    // Centres the image, then shifts it 10 px right and down; for example, a box
                    // 400 wide and an image 172 wide give 114 + 10 = 124.
                    var x = Math.Abs(_pictureBoxImagePreview.Width - previewImage.Width)/2 + 10;
                    var y = Math.Abs(_pictureBoxImagePreview.Height - previewImage.Height)/2 + 10;
                    graphics.DrawImage(previewImage, x, y);
                    if (doDrawRuler)
                    {
                        // Rulers are drawn above and left of the image's origin, in the margin
                        // that RetrieveScaledImageDimensions reserved.
                        DrawRuler(graphics, previewImage, x, y);
                    }
                    // Only the per-paint copy is disposed; the Tag image stays.
                    previewImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Chooses spacing in original units: rulerIncrement between ticks and
        /// displayValueIncrement between labelled ticks. The choice depends on originalWidth and on
        /// the preview's width in pixels, and wider previews get finer ticks. For example, width
        /// 2000 shown 300 px wide falls in the 250 to 450 band and is not below 1500, so ticks come
        /// every 100 and labels every 500.
        /// </summary>
        private static void DetermineIncrementValues(Double originalWidth, Int32 refWidth, out Int32 rulerIncrement, out Int32 displayValueIncrement)
        {
            rulerIncrement = 0;
            displayValueIncrement = 0;
            // Above 3000, labels always come every 1000 and only the tick spacing varies.
            if (originalWidth > 3000)
            {
                displayValueIncrement = 1000;
                if (refWidth > MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING && refWidth <= 150)
                {
                    rulerIncrement = 1000;
                }
                else
                {
                    if (refWidth > 150 && refWidth <= 450)
                    {
                        rulerIncrement = 500;
                    }
                    else
                    {
                        if (refWidth > 450)
                        {
                            rulerIncrement = 250;
                        }
                    }
                }
            }
            else
            {
                // Between 1000 and 3000, originals below 1500 get tighter label spacing.
                if (originalWidth > 1000)
                {
                    if (refWidth > MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING && refWidth <= 150)
                    {
                        if (originalWidth > 1000 && originalWidth < 1500)
                        {
                            displayValueIncrement = 500;
                            rulerIncrement = 500;
                        }
                        else
                        {
                            displayValueIncrement = 1000;
                            rulerIncrement = 500;
                        }
                    }
                    else
                    {
                        if (refWidth > 150 && refWidth <= 250)
                        {
                            displayValueIncrement = 1000;
                            rulerIncrement = 200;
                        }
                        else
                        {
                            if (refWidth > 250 && refWidth <= 450)
                            {
                                if (originalWidth > 1000 && originalWidth < 1500)
                                {
                                    displayValueIncrement = 200;
                                    rulerIncrement = 100;
                                }
                                else
                                {
                                    displayValueIncrement = 500;
                                    rulerIncrement = 100;
                                }

                            }
                            else
                            {
                                if (refWidth > 450)
                                {
                                    if (originalWidth > 1000 && originalWidth < 1500)
                                    {
                                        displayValueIncrement = 100;
                                        rulerIncrement = 50;
                                    }
                                    else
                                    {
                                        displayValueIncrement = 200;
                                        rulerIncrement = 50;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Between 300 and 1000, the width bands split at 150, 280 and 450 px.
                    if (originalWidth > 300)
                    {
                        if (refWidth > MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING && refWidth <= 150)
                        {
                            if (originalWidth > 300 && originalWidth <= 500)
                            {
                                displayValueIncrement = 200;
                                rulerIncrement = 100;
                            }
                            else
                            {
                                if (originalWidth > 500 && originalWidth <= 1000)
                                {
                                    displayValueIncrement = 500;
                                    rulerIncrement = 100;
                                }
                            }
                        }
                        else
                        {
                            if (refWidth > 150 && refWidth <= 280)
                            {
                                displayValueIncrement = 200;
                                rulerIncrement = 50;
                            }
                            else
                            {
                                if (refWidth > 280 && refWidth <= 450)
                                {
                                    displayValueIncrement = 100;
                                    rulerIncrement = 25;
                                }
                                else
                                {
                                    if (refWidth > 450)
                                    {
                                        displayValueIncrement = 50;
                                        rulerIncrement = 10;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Between 50 and 300, originals of at most 100 get the finest labels.
                        if (originalWidth > 50)
                        {
                            if (refWidth > MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING && refWidth <= 150)
                            {
                                if (originalWidth > 50 && originalWidth <= 100)
                                {
                                    displayValueIncrement = 50;
                                    rulerIncrement = 50;
                                }
                                else
                                {
                                    displayValueIncrement = 100;
                                    rulerIncrement = 50;
                                }
                            }
                            else
                            {
                                if (refWidth > 150 && refWidth <= 250)
                                {
                                    if (originalWidth > 50 && originalWidth <= 100)
                                    {
                                        displayValueIncrement = 20;
                                        rulerIncrement = 10;
                                    }
                                    else
                                    {
                                        displayValueIncrement = 100;
                                        rulerIncrement = 25;
                                    }
                                }
                                else
                                {
                                    if (refWidth > 250 && refWidth <= 450)
                                    {
                                        if (originalWidth > 50 && originalWidth <= 100)
                                        {
                                            displayValueIncrement = 10;
                                            rulerIncrement = 5;
                                        }
                                        else
                                        {
                                            displayValueIncrement = 50;
                                            rulerIncrement = 10;
                                        }
                                    }
                                    else
                                    {
                                        if (refWidth > 450)
                                        {
                                            if (originalWidth > 50 && originalWidth <= 100)
                                            {
                                                displayValueIncrement = 10;
                                                rulerIncrement = 5;
                                            }
                                            else
                                            {
                                                displayValueIncrement = RULER_WIDTH;
                                                rulerIncrement = 5;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Between 10 and 50, labels come every 5 or 10 units; at 10 or below,
                            // every unit is labelled.
                            if (originalWidth > 10)
                            {
                                if (refWidth > MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING && refWidth <= 250)
                                {
                                    if (originalWidth > 10 && originalWidth <= 20)
                                    {
                                        displayValueIncrement = 5;
                                        rulerIncrement = 1;
                                    }
                                    else
                                    {
                                        displayValueIncrement = 10;
                                        rulerIncrement = 5;
                                    }
                                }
                                else
                                {
                                    if (originalWidth > 10 && originalWidth <= 20)
                                    {
                                        displayValueIncrement = 1;
                                        rulerIncrement = 1;
                                    }
                                    else
                                    {
                                        displayValueIncrement = 5;
                                        rulerIncrement = 1;
                                    }
                                }
                            }
                            else
                            {
                                rulerIncrement = 1;
                                displayValueIncrement = 1;
                            }
                        }
                    }
                }
            }
        }

        private void DrawRuler(Graphics graphics, Image previewImage, Int32 left, Int32 top)
        {
            // Drawing is skipped while sizes are unknown, which also keeps the ratio divisions
            // below away from zero.
            if (_pictureBoxImagePreview.Tag != null && _originalHeight != 0 && _originalWidth != 0)
            {
                using (var p = new Pen(Color.Black, 1))
                {
                    using (var rulerVerticalFont = new Font(FONT_NAME, 10.0f, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        // Axis lines are drawn along the image's top and left edges.
                        graphics.DrawLine(p, left, top, left + previewImage.Width, top);
                        graphics.DrawLine(p, left, top, left, top + previewImage.Height);

                        //check the default unit of the system
                        var unit = _system.SystemDefaults.DefaultUnit;

                        // The unit label sits left of the origin and above the ruler. If it would
                        // start at or left of 0, it moves to left minus 1 and RULER_WIDTH px
                        // higher.
                        var unitString = "[" + unit + "]";
                        var measuredSize = graphics.MeasureString(unitString, rulerVerticalFont);
                        var unitXCoordinate = left - measuredSize.Width - RULER_DISTANCE;

                        if (unitXCoordinate > 0)
                        {
                            graphics.DrawString(unitString, rulerVerticalFont, Brushes.Black, unitXCoordinate, top - measuredSize.Height - 6);
                        }
                        else
                        {
                            graphics.DrawString(unitString, rulerVerticalFont, Brushes.Black, left - RULER_DISTANCE, top - measuredSize.Height - RULER_WIDTH);
                        }

                        Int32 rulerIncrement, displayValueIncrement;

                        //Determines the ruler increment and the x axis ruler values to be shown based on the screen width and the imaagewidth
                        DetermineIncrementValues(_originalWidth, previewImage.Width, out rulerIncrement, out displayValueIncrement);

                        //ratio
                        var xRatio = _originalWidth / previewImage.Width;
                        // xRatio and yRatio are original units per pixel. For example, 2000 units
                        // over 300 px is about 6.67, so the 500 tick lands 75 px right of left.
                        var yRatio = _originalHeight / previewImage.Height;
                        int x = 0;
                        var xPos = x / xRatio + left;

                        // The top end of the labelled ticks, RULER_WIDTH px above the axis gap.
                        var yPos = top - 1 - RULER_WIDTH;

                        //DRAW X Axis ruler
                        while (xPos <= previewImage.Width + left)
                        {
                            // Unlabelled ticks are 10 px long; labelled ones reach yPos and carry
                            // their number centred above.
                            if (x % displayValueIncrement != 0)
                            {
                                graphics.DrawLine(p, xPos, top - RULER_DISTANCE, xPos, top - RULER_DISTANCE - 10);
                            }
                            else
                            {
                                graphics.DrawLine(p, xPos, top - RULER_DISTANCE, xPos, yPos);
                                var builder = x.ToString();
                                var sizeString = graphics.MeasureString(builder, _rulerFont);
                                var position = left + x / xRatio;
                                graphics.DrawString(builder, _rulerFont, Brushes.Black, position - sizeString.Width / 2,
                                                    yPos - _rulerFont.Size - RULER_DISTANCE);
                            }
                            // The loop stops once the position passes the right edge, so the last
                            // tick is at or before that edge.
                            x += rulerIncrement;
                            xPos = x / xRatio + left;
                        }

                        //DRAW Y Axis ruler
                        x = 0;
                        // The vertical ruler works the same way, with labels right-aligned left of
                        // xPosi and centred on their tick.
                        var yPosi = x / yRatio + top;
                        var xPosi = left - 1 - RULER_WIDTH;
                        while (yPosi <= previewImage.Height + top)
                        {
                            if (x % displayValueIncrement != 0)
                            {
                                graphics.DrawLine(p, left - RULER_DISTANCE - 10, yPosi, left - RULER_DISTANCE, yPosi);

                            }
                            else
                            {
                                graphics.DrawLine(p, xPosi, yPosi, left - RULER_DISTANCE, yPosi);
                                var builder = x.ToString();
                                var sizeString = graphics.MeasureString(builder, _rulerFont);
                                var position = top + x / yRatio - sizeString.Height / 2;
                                graphics.DrawString(builder, _rulerFont, Brushes.Black, xPosi - sizeString.Width - RULER_DISTANCE, position);
                            }
                            x += rulerIncrement;
                            yPosi = x / yRatio + top;
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Returns a new scaled bitmap that the caller must dispose. It returns null when there is
        /// no Tag, when the size collapses to zero, or when any error occurs, and zero size also
        /// clears doDrawRuler.
        /// </summary>
        private Image HandleFitToWindow(Graphics g, out Boolean doDrawRuler)
        {
            Image ret = null;
            doDrawRuler = false;

            try
            {
                if (_pictureBoxImagePreview.Tag != null)
                {
                    var image = (Image)_pictureBoxImagePreview.Tag;

                    // _originalHeight is measured as text to reserve room for labels beside the
                    // image.
                    var builder = _originalHeight.ToString();
                    var sizeString = g.MeasureString(builder, _rulerFont);

                    var dimension = RetrieveScaledImageDimensions(image.Width, image.Height, _pictureBoxImagePreview.Width, _pictureBoxImagePreview.Height, sizeString.Width, sizeString.Height, out doDrawRuler);
                    if (dimension.Width > 0 && dimension.Height > 0)
                    {
                        // Scales the Tag image into a new bitmap of the computed size.
                        ret = new Bitmap(image, dimension.Width, dimension.Height);
                    }
                    else
                    {
                        doDrawRuler = false;
                    }
                }
            }
            catch (Exception) { }

            return ret;
        }

        /// <summary>
        /// Keeps the aspect ratio and first fits the image into the box minus 40 px and the label
        /// size. For example, 224x324 in a 400x300 box with labels 20x10 gives min(340/224,
        /// 250/324) ≈ 0.772, or about 172x250, with rulers on.
        /// </summary>
        private static Size RetrieveScaledImageDimensions(Int32 currentImageWidth, Int32 currentImageHeight, Int32 desiredImageWidth, Int32 desiredImageHeight, Single strWidth, Single strHeight, out Boolean doDrawRuler)
        {
            doDrawRuler = true;
            Double ratio = Math.Min((desiredImageWidth - 40d - strWidth) / currentImageWidth, (desiredImageHeight - 40d - strHeight) / currentImageHeight);
            var toBeReturned = new Size((Int32)(currentImageWidth * ratio), (Int32)(currentImageHeight * ratio));
            // If either side ends up at 65 or less, the image is refitted into the whole box with
            // no margin and the rulers are turned off.
            if (toBeReturned.Width <= MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING || toBeReturned.Height <= MIN_IMAGE_DIMENSION_FOR_RULER_DRAWING)
            {
                doDrawRuler = false;
                ratio = Math.Min((Double)desiredImageWidth / currentImageWidth, (Double)desiredImageHeight / currentImageHeight);
                toBeReturned = new Size((Int32)(currentImageWidth * ratio), (Int32)(currentImageHeight * ratio));
            }
            return toBeReturned;
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Shows nothing by itself; its Paint handler draws everything from its Tag.
        /// </summary>
        private System.Windows.Forms.PictureBox _pictureBoxImagePreview;  

        // Contains all the gui elements on right side of job status pane 
        private System.Windows.Forms.Panel _panelMain;
  
        /// <summary/> 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobDetailsLayout));
            this._pictureBoxImagePreview = new System.Windows.Forms.PictureBox();
            this._panelMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxImagePreview)).BeginInit();
            this._panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pictureBoxImagePreview
            // 
            resources.ApplyResources(this._pictureBoxImagePreview, "_pictureBoxImagePreview");
            this._pictureBoxImagePreview.BackColor = System.Drawing.Color.LightGray;
            this._pictureBoxImagePreview.Name = "_pictureBoxImagePreview";
            this._pictureBoxImagePreview.TabStop = false;
            this._pictureBoxImagePreview.Resize += new System.EventHandler(this.PictureBoxImagePreview_Resize);
            this._pictureBoxImagePreview.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxImagePreview_Paint);
            // 
            // _panelMain
            // 
            this._panelMain.Controls.Add(this._pictureBoxImagePreview);
            resources.ApplyResources(this._panelMain, "_panelMain");
            this._panelMain.Name = "_panelMain";
            // 
            // JobDetailsLayout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this._panelMain);
            resources.ApplyResources(this, "$this");
            this.Name = "JobDetailsLayout";
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxImagePreview)).EndInit();
            this._panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Matches OnPreviewChange so that it can be passed to BeginInvoke.
        /// </summary>
        public delegate void LayoutPreviewDelegate(Object sender, LayoutPreviewEventArgs e);
    }
}
