/*
 * Wraps an ImageListView grid and two radio buttons that choose between alphabetical order and the
 * user's layout order, and gives a host form the grid's appearance settings, frame filling,
 * selection and state refresh. All state lives in the grid: each property and public method
 * forwards to it, and the color, border-width and font setters repaint afterward. The radio
 * buttons' CheckedChanged handlers write SortByOrder back to the grid. The grid's selection event
 * is raised again with this control as sender. Construction must run InitializeComponent before
 * InitData, because InitData uses the controls it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Controller.Preview;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;
using FrameInfoHelper = QUARORIO.CPTypes.FrameInfoHelper;

namespace QUARORIO.Controls.ImageList
{
    /// <summary>
    /// Panel that wraps an ImageListView and two sort radio buttons. Every public property below
    /// reads and writes the grid's own value, so this control keeps no copy of its own.
    /// </summary>
    [QUARORIOContextHelp("18")]
    public class ImageListControl : UserControl
    {
        /// <summary>
        /// Groups the appearance properties under one heading in the designer's property grid.
        /// </summary>
        private const string ImageListCategory = "Image List";

        private IContainer components;
        private TableLayoutPanel tblPanel;
        private RadioButton rbSortAlphabetically;
        private RadioButton rbSortByOrder;
        /// <summary>
        /// Holds the frames, the selection, the sort mode and the appearance settings; the members
        /// below forward to it.
        /// </summary>
        private ImageListView dgvImages;

        [Category(ImageListCategory)]
        [DefaultValue(true)]
        [Description("Indicates if images should be sorted by order that user has defined in layout. Otherwise, images will be sorted alphabetically.")]
        public bool SortByOrder 
        { 
            get
            {
                return dgvImages.SortByOrder; 
            }
            set
            {
                // Writes only the grid. The radio buttons are not changed here, and unlike the
                // appearance setters this one does not call Refresh.
                dgvImages.SortByOrder = value;
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(typeof(Color), "LightGray")]
        [Description("Default row color.")]
        public Color DefaultRowColor
        {
            get
            {
                return dgvImages.DefaultRowColor;
            }
            set
            {
                dgvImages.DefaultRowColor = value;
                // Repaints at once so the new color shows without waiting for the next paint.
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(typeof(Color), "White")]
        [Description("Alternate row color.")]
        public Color AlternateRowColor
        {
            get
            {
                return dgvImages.AlternateRowColor;
            }
            set
            {
                dgvImages.AlternateRowColor = value;
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(typeof(Color), "Yellow")]
        [Description("Selected cell background color.")]
        public Color SelectedCellBackColor
        {
            get
            {
                return dgvImages.SelectedCellBackColor;
            }
            set
            {
                dgvImages.SelectedCellBackColor = value;
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(typeof(Color), "White")]
        [Description("Selected cell fore color.")]
        public Color SelectedCellForeColor
        {
            get
            {
                return dgvImages.SelectedCellForeColor;
            }
            set
            {
                dgvImages.SelectedCellForeColor = value;
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(typeof(Color), "Red")]
        [Description("Selected cell border color.")]
        public Color CellBorderColor
        {
            get
            {
                return dgvImages.CellBorderColor;
            }
            set
            {
                dgvImages.CellBorderColor = value;
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [DefaultValue(1)]
        [Description("Selected cell border width.")]
        public int CellBorderWidth
        {
            get
            {
                return dgvImages.CellBorderWidth;
            }
            set
            {
                // The value is passed to the grid unchecked; any range limit is the grid's own.
                dgvImages.CellBorderWidth = value;
                Refresh();
            }
        }

        [Category(ImageListCategory)]
        [Description("Font used to display text.")]
        public Font TextFont
        {
            get
            {
                return dgvImages.TextFont;
            }
            set
            {
                dgvImages.TextFont = value;
                // Also sets the control's own Font, so child controls that inherit it, such as the
                // radio buttons, use the same font as the grid.
                this.Font = value;
                Refresh();
            }
        }

        #region Constructors

        /// <summary>
        /// InitializeComponent creates dgvImages and the radio buttons, so it must come first. If
        /// InitData ran first, it would dereference null fields and throw.
        /// </summary>
        public ImageListControl()
        {
            this.InitializeComponent();
            this.InitData();
        }

        private void InitData()
        {
            // Set the grid first, then check the radio. Checking it fires
            // rbSortByOrder_CheckedChanged, which sets the grid from the radio's state, so the two
            // stay in step.
            SortByOrder = true;
            rbSortByOrder.Checked = SortByOrder;

            // Subscribed once, in the constructor, so each grid selection change reaches the host
            // through OnSelectedFrameChanged.
            dgvImages.OnSelectedFrameChanged += dgvImages_OnSelectedFrameChanged;
            dgvImages.EnableDisableSortable(false);
        }

        /// <summary>
        /// Frames are keyed by Guid, and SelectFrames and RefreshImageState also name frames by
        /// Guid.
        /// </summary>
        public void FillImageList(Dictionary<Guid, FrameInfoHelper.FrameItem> frames)
        {
            dgvImages.FillImageList(frames);
        }

        public void SelectFrames(List<Guid> rowIds)
        {
            // A null list is ignored and leaves the current selection unchanged.
            if (rowIds != null)
                dgvImages.SelectFrames(rowIds);
        }

        public void ClearSelection()
        {
            dgvImages.ClearSelectedFrames();
        }

        public List<FrameInfoHelper.FrameItem> RetrieveSelectedFrames()
        {
            return dgvImages.RetrieveSelectedFrames();
        }

        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Passes the grid's event on to the host with this control as sender, so the host never
        /// deals with the inner grid.
        /// </summary>
        void dgvImages_OnSelectedFrameChanged(object sender, SelectedFrameChangedEventArgs e)
        {
            // An event with no subscribers is null. Raising it without this check would throw
            // NullReferenceException.
            if (OnSelectedFrameChanged != null )
                OnSelectedFrameChanged(this, e);
        }

        public event EventHandler<SelectedFrameChangedEventArgs> OnSelectedFrameChanged;

        /// <summary>
        /// Forwards all three arguments to the grid's RefreshFrameState without checking them.
        /// </summary>
        public void RefreshImageState(Guid imgId, ImageStatus state, ImageStateEventArgs e)
        {
            dgvImages.RefreshFrameState(imgId, state, e);
        }

        private void rbSortAlphabetically_CheckedChanged(object sender, System.EventArgs e)
        {
            SortImagesAlphabetically();
        }

        private void rbSortByOrder_CheckedChanged(object sender, System.EventArgs e)
        {
            SortImagesByOrder();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons. Each handler sets the grid from
        /// its own button's Checked state, so both calls agree. For example, picking alphabetical
        /// gives false from this handler and false from the by-order handler.
        /// </summary>
        private void SortImagesAlphabetically()
        {
            if (rbSortAlphabetically.Checked)
                dgvImages.SortByOrder = false;
            else
                dgvImages.SortByOrder = true;
        }

        /// <summary>
        /// Mirrors SortImagesAlphabetically. For example, picking by-order gives true from this
        /// handler, and its sibling also gives true because its own button is now unchecked.
        /// </summary>
        private void SortImagesByOrder()
        {
            if (rbSortByOrder.Checked)
                dgvImages.SortByOrder = true;
            else
                dgvImages.SortByOrder = false;
        }
        #endregion

        #region Context Help Methods
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true consumes F1, so the key is not passed on and an enclosing form does
            // not also handle it.
            if (keyData == Keys.F1)
            {
                // Passes this control as both arguments, so the help shown belongs to this
                // control, which carries the context help attribute.
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            // Every key other than F1 goes through normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// When disposing is false, as from a finalizer, the components container is not touched.
        /// The base call still runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the alphabetical radio at column 0, row 0 and the by-order radio at column 3, row
        /// 0. The grid sits in row 1 from column 0 and spans three columns. Sizes and text come
        /// from the resource file through ApplyResources. The grid is read-only, selects full rows
        /// and starts with SortByOrder true. The SuspendLayout and BeginInit calls are paired with
        /// ResumeLayout and EndInit at the end, so layout runs once, after every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImageListControl));
            this.tblPanel = new TableLayoutPanel();
            this.rbSortAlphabetically = new RadioButton();
            this.rbSortByOrder = new RadioButton();
            this.dgvImages = new ImageListView();
            this.tblPanel.SuspendLayout();
            ((ISupportInitialize)(this.dgvImages)).BeginInit();
            this.SuspendLayout();
            // 
            // tblPanel
            // 
            resources.ApplyResources(this.tblPanel, "tblPanel");
            this.tblPanel.Controls.Add(this.rbSortAlphabetically, 0, 0);
            this.tblPanel.Controls.Add(this.rbSortByOrder, 3, 0);
            this.tblPanel.Controls.Add(this.dgvImages, 0, 1);
            this.tblPanel.Name = "tblPanel";
            // 
            // rbSortAlphabetically
            // 
            resources.ApplyResources(this.rbSortAlphabetically, "rbSortAlphabetically");
            this.rbSortAlphabetically.Name = "rbSortAlphabetically";
            this.rbSortAlphabetically.UseVisualStyleBackColor = true;
            this.rbSortAlphabetically.CheckedChanged += new System.EventHandler(this.rbSortAlphabetically_CheckedChanged);
            // 
            // rbSortByOrder
            // 
            resources.ApplyResources(this.rbSortByOrder, "rbSortByOrder");
            this.rbSortByOrder.Name = "rbSortByOrder";
            this.rbSortByOrder.UseVisualStyleBackColor = true;
            this.rbSortByOrder.CheckedChanged += new System.EventHandler(this.rbSortByOrder_CheckedChanged);
            // 
            // dgvImages
            // 
            this.dgvImages.AllowUserToAddRows = false;
            this.dgvImages.AllowUserToDeleteRows = false;
            this.dgvImages.AllowUserToResizeColumns = false;
            this.dgvImages.AllowUserToResizeRows = false;
            this.dgvImages.AlternateRowColor = Color.Empty;
            resources.ApplyResources(this.dgvImages, "dgvImages");
            this.dgvImages.BackgroundColor = SystemColors.Window;
            this.dgvImages.CellBorderColor = Color.Empty;
            this.dgvImages.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dgvImages.CellBorderWidth = 0;
            this.dgvImages.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvImages.ColumnHeadersVisible = true;
            this.tblPanel.SetColumnSpan(this.dgvImages, 3);
            this.dgvImages.DefaultRowColor = Color.Empty;
            this.dgvImages.Name = "dgvImages";
            this.dgvImages.ReadOnly = true;
            this.dgvImages.RowHeadersVisible = false;
            this.dgvImages.SelectedCellBackColor = Color.Empty;
            this.dgvImages.SelectedCellForeColor = Color.Empty;
            this.dgvImages.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvImages.SortByOrder = true;
            this.dgvImages.StandardTab = true;
            this.dgvImages.TextFont = null;
            // 
            // ImageListControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tblPanel);
            this.Name = "ImageListControl";
            resources.ApplyResources(this, "$this");
            this.tblPanel.ResumeLayout(false);
            this.tblPanel.PerformLayout();
            ((ISupportInitialize)(this.dgvImages)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
