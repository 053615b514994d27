/*
 * Shows a job's images in a tab control with two tabs, a layout view and a list view, and keeps
 * their selections in step. Choosing the second tab, or calling RefreshImageList, collects the
 * image children of every frame in the controller's current job. It fills the list from them and
 * reselects list rows from _selectedImages. A selection change in the list goes back the other
 * way: the ParentId of each selected item is matched against layout preview FrameIDs, and the
 * matching previews are selected. The _handleFrameSelection flag blocks that return path while the
 * list is being refilled. Nothing is refreshed until JobDialogController is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.FrameInfoHelper;
using QUARORIO.CP.Preview;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CPTypes.FrameInfoHelper;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Controls.ImageList;
using QUARORIO.Tools.Attributes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Controls.ImageLayout;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.CP.JobImageDlg
{
    [QUARORIOContextHelp("18")]
    public class ImagePreviewControl : UserControl
    {
        private IDialogController<IJobElement> _jobDlgController;

        private ImageLayoutControl _imageLayout;
        private ImageListControl _imageList;
        private Panel _pnlLayout;
        private Panel _pnlList;
        private QuarorioTabControl quarorioTabControlImages;

        /// <summary>
        /// Elements whose first image ID picks the list rows to reselect after a refill;
        /// SelectedImages returns this same list instance, and SelectImages(List&lt;Guid&gt;)
        /// empties it.
        /// </summary>
        private IList<IJobElement> _selectedImages;
        /// <summary>
        /// False while HandleTabSelection refills and reselects the list, so list selection events
        /// raised by that work do not flow back into the layout. It starts false, so list selection
        /// changes are ignored until the list tab has been handled once.
        /// </summary>
        private bool _handleFrameSelection;

        /// <summary>
        /// Baseline font for designer serialization, captured after InitializeComponent sets the
        /// Verdana 8px font.
        /// </summary>
        readonly Font _defaultFont;

        private IContainer components;

        /// <summary>
        /// Used to re-post HandleTabSelection to the UI thread with its index argument.
        /// </summary>
        private delegate void HandleTabSelectionDelegate(int index);

        #region Font property access

        /// <summary>
        /// WinForms finds ShouldSerializeFont and ResetFont by naming convention; Font is persisted
        /// only when it differs from the captured default.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        #endregion

        #region Properties

        public ImageLayoutControl ImageLayout
        {
            get { return _imageLayout; }
        }

        public ImageListControl ImageList
        {
            get { return _imageList; }
        }

        public IList<IJobElement> SelectedImages
        {
            get
            {
                return _selectedImages;
            }
        }

        public IDialogController<IJobElement> JobDialogController
        {
            get { return _jobDlgController; }
            set { _jobDlgController = value; }
        }

        #endregion

        public ImagePreviewControl()
        {
            InitializeComponent();

            // Replaces the header colors set in InitializeComponent with palette colors, so these
            // must run after it.
            quarorioTabControlImages.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ImagePreviewTabDisabledHeaderColor);
            quarorioTabControlImages.HeaderColor = ProductPalette.Current.GetColor(ProductColors.ImagePreviewTabHeaderColor);

            // Must come after InitializeComponent; earlier it would capture the inherited ambient
            // font instead.
            _defaultFont = Font;

            // InitData adds tabs to quarorioTabControlImages, so it needs the control created by
            // InitializeComponent.
            InitData();
        }

        private void InitData()
        {
            _selectedImages = new List<IJobElement>();

            BackColor = SystemColors.Window;

            quarorioTabControlImages.BackColor = SystemColors.Window;
            quarorioTabControlImages.Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Pixel, (0));
            
            // Image Layout
            _imageLayout = new ImageLayoutControl();
            _imageLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _imageLayout.BackColor = System.Drawing.Color.Transparent;
            _imageLayout.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)(0));
            _imageLayout.RulerColor = System.Drawing.Color.White;
            _imageLayout.TabIndex = 0;
            _imageLayout.TabStop = false;

            _pnlLayout = new Panel();
            _pnlLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pnlLayout.Controls.Add(_imageLayout);
            // The size comes from the panel's default 200x100 before it is added to a tab: 180x80
            // at (18,18), leaving 2px right and bottom. Anchoring on all sides then keeps those
            // gaps when the panel is resized.
            _imageLayout.Location = new Point(18, 18);
            _imageLayout.Margin = new Padding(2);
            _imageLayout.Width = _pnlLayout.Width - 20;
            _imageLayout.Height = _pnlLayout.Height - 20;

            // The layout tab is added first and the list tab second, which makes the list tab
            // index 1 in HandleTabSelection.
            quarorioTabControlImages.AddNewTab(Resources.JobImageDlg_JobLabels_Layout, _pnlLayout);

            // Image list
            _imageList = new ImageListControl();
            _imageList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _imageList.DefaultRowColor = ProductPalette.Current.GetColor(ProductColors.ImageListCellDefaultColor);
            _imageList.AlternateRowColor = Color.White;
            _imageList.SelectedCellBackColor = ProductPalette.Current.GetColor(ProductColors.ImageListCellSelectedColor);
            _imageList.SelectedCellForeColor = Color.Black;
            _imageList.CellBorderColor = Color.FromArgb(108, 141, 174);
            _imageList.CellBorderWidth = 1;
            _imageList.TextFont = new Font("Verdana", 8F, FontStyle.Regular);

            _pnlList = new Panel();
            _pnlList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pnlList.Controls.Add(_imageList);
            _pnlList.Padding = new Padding(10);
            _imageList.Location = new Point(0, 0);
            // The list sits at (0,0) and is 10px smaller than the panel in each direction; its
            // anchors keep that right and bottom gap on resize.
            _imageList.Width = _pnlList.Width - 10;
            _imageList.Height = _pnlList.Height - 10;

            quarorioTabControlImages.AddNewTab(Resources.JobImageDlg_ImagePreviewControl_ImageList, _pnlList);

            // The tab selection drives list refreshes, and the list selection drives layout
            // selection.
            _imageList.OnSelectedFrameChanged += (_imageList_OnSelectedFrameChanged);
            quarorioTabControlImages.Selected += quarorioTabControlImages_Selected;

            _imageLayout.SetImageListControlToValidationVisualizer(_imageList);
        }

        private void quarorioTabControlImages_Selected(object sender, QuarorioTabPage tab, int index)
        {
            HandleTabSelection(index);
        }

        /// <summary>
        /// When called off the UI thread, it queues itself through BeginInvoke and returns at once.
        /// On the UI thread it does work only for index 1 (the list tab) with a controller set;
        /// other indices do nothing.
        /// </summary>
        private void HandleTabSelection(int index)
        {
            if(InvokeCheck.InvokeRequiredShort(this) == true)
            {
                this.BeginInvoke(new HandleTabSelectionDelegate(HandleTabSelection), index);
            }
            else if ((InvokeCheck.InvokeRequiredShort(this) == false) && (_jobDlgController != null) && (index == 1))
            {
                _handleFrameSelection = false;
                IList<IImage> images = new List<IImage>();

                // Get the current job
                IJob job = _jobDlgController.SelectionProvider.DataRoot as IJob;

                // When DataRoot is not an IJob, no images are collected, so only the reselection
                // step runs.
                IList<IJobElement> jobChilds = job != null ? job.ReadOnlyChildsList : new List<IJobElement>();
                foreach (IJobElement elem in jobChilds)
                {
                    IFrame frame = elem as IFrame;

                    if (frame != null)
                    {
                        IList<IJobElement> frameChilds = frame.ReadOnlyChildsList;
                        foreach (IJobElement childs in frameChilds)
                        {
                            IImage imgChild = childs as IImage;

                            if (imgChild != null)
                            {
                                images.Add(imgChild);
                            }
                        }
                    }
                }


                // With no images, FillData is skipped and the list keeps whatever it showed
                // before.
                if (images.Count > 0)
                {
                    FillData(images);
                }

                SelectImages();

                _handleFrameSelection = true;
            }
        }

        #region Select Images

        /// <summary>
        /// Each selected element becomes the ID of its first image child. Elements that are not
        /// frames, or frames without an image, add Guid.Empty. An empty selection clears the list
        /// selection.
        /// </summary>
        private void SelectImages()
        {
            var cnt = _selectedImages.Count;
            if (cnt > 0)
            {
                var imgIds = new List<Guid>();
                for (var i = 0; i < cnt; i++)
                {
                    imgIds.Add(RetrieveImageId(_selectedImages[i]));
                }
                _imageList.SelectFrames(imgIds);
            }
            else
            {
                _imageList.ClearSelection();
            }
        }

        #endregion

        #region void RefreshImageList()
        /// <summary>
        /// Always takes the list-tab path, whichever tab is visible; it still does nothing while
        /// JobDialogController is null.
        /// </summary>
        public void RefreshImageList()
        {
            HandleTabSelection(1);
        }

        #endregion

        #region void FillData(IList<IImage> images)

        /// <summary>
        /// PrepareData builds the list's frame items from the images and the layout's StateInfo. On
        /// ArgumentException the list is left unchanged.
        /// </summary>
        private void FillData(IList<IImage> images)
        {
            try
            {
                Dictionary<Guid, FrameItem> dataFrames = FrameInfoTool.PrepareData(images, _imageLayout.StateInfo);
                _imageList.FillImageList(dataFrames);
            }
            catch (ArgumentException)
            {
                // Dataroot is Frame
            }
        }

        #endregion

        #region Frame Selection

        /// <summary>
        /// Returns the ID of the first IImage child of a frame, or Guid.Empty when elem is not a
        /// frame or has no image child.
        /// </summary>
        private Guid RetrieveImageId(IJobElement elem)
        {
            Guid imageId = Guid.Empty;

            IFrame frameElem = elem as IFrame;

            if (frameElem != null)
            {
                IList<IJobElement> frameChilds = frameElem.ReadOnlyChildsList;
                foreach (IJobElement frameChild in frameChilds)
                {
                    IImage imgChild = frameChild as IImage;

                    if (imgChild != null)
                    {
                        imageId = imgChild.ID;
                        break;
                    }
                }
            }

            return imageId;
        }

        void _imageList_OnSelectedFrameChanged(object sender, SelectedFrameChangedEventArgs e)
        {
            HandleFrameSelection(e.SelectedFrameItems);
        }

        /// <summary>
        /// selItems is read only while _handleFrameSelection is true; each item's ParentId is the
        /// ID compared with layout preview FrameIDs.
        /// </summary>
        private void HandleFrameSelection(List<FrameItem> selItems)
        {
            if (_handleFrameSelection)
            {
                List<Guid> selIds = new List<Guid>();
                int cntSelItems = selItems.Count;

                for (int i = 0; i < cntSelItems; i++)
                {
                    selIds.Add(selItems[i].ParentId);
                }
                SelectImages(selIds);
            }
        }

        /// <summary>
        /// Clears the layout selection and _selectedImages, then selects the first layout preview
        /// whose FrameID equals each ID. The wrapper and preview collections are paired by index,
        /// so they must line up and the preview list must be at least as long. An element of
        /// another type throws InvalidCastException. Duplicate IDs select the same wrapper again,
        /// and IDs with no match are skipped.
        /// </summary>
        public void SelectImages(List<Guid> selIds)
        {
            _imageLayout.DeselectAll();
            _selectedImages.Clear();

            IList<ILayoutPreview> layoutPrevsWrapper = _imageLayout.GetLayoutPreviewWrapperCollection();
            IList<ILayoutPreview> layoutPrevs = _imageLayout.GetLayoutPreviewCollection();
            int cnt = layoutPrevsWrapper.Count;

            int selCnt = selIds.Count;
            for (int i = 0; i < selCnt; i++)
            {
                Guid imgId = selIds[i];
                for (int j = 0; j < cnt; j++)
                {
                    QuarorioLayoutPreviewWrapper wrapper = (QuarorioLayoutPreviewWrapper)layoutPrevsWrapper[j];
                    IFrameTreePreviewItem prev = (IFrameTreePreviewItem)layoutPrevs[j];

                    if (prev.FrameID == imgId)
                    {
                        // Select image on layout
                        _imageLayout.SelectLayoutPreview(wrapper);
                        break;
                    }
                }
            }
        }

        #endregion

        #region ProcessCmdKey(ref Message msg, Keys keyData)
        /// <summary>
        /// F1 opens context help for this control and returns true so the key goes no further;
        /// other keys use the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BackColor, HeaderColor and HeaderDisabledColor set here are overridden later by the
        /// constructor and InitData.
        /// </summary>
        private void InitializeComponent()
        {
            this.quarorioTabControlImages = new QuarorioTabControl();
            this.SuspendLayout();
            // 
            // quarorioTabControlImages
            // 
            this.quarorioTabControlImages.BackColor = Color.FromArgb(156, 156, 156);
            this.quarorioTabControlImages.BorderColor = Color.FromArgb(174, 198, 222);
            this.quarorioTabControlImages.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControlImages.Dock = DockStyle.Fill;
            this.quarorioTabControlImages.HeaderColor = Color.FromArgb(206, 225, 242);
            this.quarorioTabControlImages.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.quarorioTabControlImages.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControlImages.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.quarorioTabControlImages.HeaderItemHeight = 34;
            this.quarorioTabControlImages.HeaderSelectedColor = Color.White;
            this.quarorioTabControlImages.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.quarorioTabControlImages.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this.quarorioTabControlImages.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.quarorioTabControlImages.Location = new Point(0, 0);
            this.quarorioTabControlImages.Name = "quarorioTabControlImages";
            this.quarorioTabControlImages.Size = new Size(549, 336);
            this.quarorioTabControlImages.TabIndex = 0;
            // 
            // ImagePreviewControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.quarorioTabControlImages);
            this.Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ImagePreviewControl";
            this.Size = new Size(549, 336);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
