using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Tab control of the program: a row of flat tab headers above a framed content area. Each
    /// <see cref="QuarorioTabPage"/> brings its content control, which is shown while its tab is
    /// selected. When the headers do not fit, arrow buttons at the right scroll them. Selecting a
    /// tab raises <see cref="Selected"/>.
    /// </summary>
    public class QuarorioTabControl : UserControl, ITabControl
    {
        #region Constants

        /// <summary>
        /// Room left and right of a header text.
        /// </summary>
        private const int HeaderTextPadding = 12;

        /// <summary>
        /// Width of each scroll button.
        /// </summary>
        private const int ScrollButtonWidth = 16;

        #endregion Constants

        #region Fields

        private readonly List<QuarorioTabPage> _tabPages = new List<QuarorioTabPage>();
        private readonly Panel _headerPanel;
        private readonly Panel _contentPanel;
        private readonly PictureBox _goLeftButton;
        private readonly PictureBox _goRightButton;

        private int _selectedIndex = -1;
        private int _firstVisibleHeader;
        private QuarorioTabPage _hoveredPage;

        private Color _borderColor = Color.FromArgb(174, 198, 222);
        private Color _borderDisabledColor = Color.FromArgb(219, 219, 219);
        private Color _headerColor = Color.FromArgb(206, 225, 242);
        private Color _headerSelectedColor = Color.White;
        private Color _headerDisabledColor = Color.FromArgb(240, 240, 240);
        private Color _headerHoverColor = Color.FromArgb(237, 244, 251);
        private Color _headerTextColor = Color.Black;
        private Color _headerSelectedTextColor = Color.FromArgb(0, 70, 185);
        private Color _headerDisabledTextColor = Color.FromArgb(219, 219, 219);
        private Font _headerTextFont;
        private Image _goLeftImage;
        private Image _goLeftImageDisabled;
        private Image _goRightImage;
        private Image _goRightImageDisabled;
        private int _headerItemHeight = 24;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised when a tab was selected.
        /// </summary>
        public event QuarorioTabControlEventHandler Selected;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioTabControl"/> class.
        /// </summary>
        public QuarorioTabControl()
        {
            _contentPanel = new Panel();
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Padding = new Padding(1);
            _contentPanel.Paint += new PaintEventHandler(ContentPanelPaint);

            _headerPanel = new Panel();
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Height = _headerItemHeight;
            _headerPanel.Resize += new EventHandler(HeaderPanelResize);

            _goLeftButton = CreateScrollButton(CursorMovementDirection.RightToLeft);
            _goRightButton = CreateScrollButton(CursorMovementDirection.LeftToRight);
            _headerPanel.Controls.Add(_goLeftButton);
            _headerPanel.Controls.Add(_goRightButton);

            Controls.Add(_contentPanel);
            Controls.Add(_headerPanel);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the tab pages, in the order of their tabs.
        /// </summary>
        [Browsable(false)]
        public List<QuarorioTabPage> TabPages
        {
            get { return _tabPages; }
        }

        /// <summary>
        /// Gets or sets the index of the selected tab; -1 when there is none.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SelectTab(value); }
        }

        /// <summary>
        /// Gets or sets the selected tab page.
        /// </summary>
        [Browsable(false)]
        public ITabPage SelectedTab
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _tabPages.Count ? _tabPages[_selectedIndex] : null; }
            set { SelectTab(_tabPages.IndexOf(value as QuarorioTabPage)); }
        }

        /// <summary>Gets or sets the colour of the frame.</summary>
        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; _contentPanel.Invalidate(); } }

        /// <summary>Gets or sets the colour of the frame of a disabled control.</summary>
        public Color BorderDisabledColor { get { return _borderDisabledColor; } set { _borderDisabledColor = value; _contentPanel.Invalidate(); } }

        /// <summary>Gets or sets the back colour of the tabs.</summary>
        public Color HeaderColor { get { return _headerColor; } set { _headerColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the back colour of the selected tab.</summary>
        public Color HeaderSelectedColor { get { return _headerSelectedColor; } set { _headerSelectedColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the back colour of the tabs of a disabled control.</summary>
        public Color HeaderDisabledColor { get { return _headerDisabledColor; } set { _headerDisabledColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the back colour of the tab under the mouse.</summary>
        public Color HeaderHoverColor { get { return _headerHoverColor; } set { _headerHoverColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the text colour of the tabs.</summary>
        public Color HeaderTextColor { get { return _headerTextColor; } set { _headerTextColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the text colour of the selected tab.</summary>
        public Color HeaderSelectedTextColor { get { return _headerSelectedTextColor; } set { _headerSelectedTextColor = value; UpdateAppearance(); } }

        /// <summary>Gets or sets the text colour of the tabs of a disabled control.</summary>
        public Color HeaderDisabledTextColor { get { return _headerDisabledTextColor; } set { _headerDisabledTextColor = value; UpdateAppearance(); } }

        /// <summary>
        /// Gets or sets the font of the tab texts; null uses the control's font.
        /// </summary>
        public Font HeaderTextFont
        {
            get { return _headerTextFont ?? Font; }
            set
            {
                _headerTextFont = value;
                foreach (QuarorioTabPage page in _tabPages)
                    page.PanelHeaderLabel.Font = HeaderTextFont;
                LayoutHeaders();
            }
        }

        /// <summary>Gets or sets the image of the button that scrolls the tabs to the left.</summary>
        public Image GoLeftImage { get { return _goLeftImage; } set { _goLeftImage = value; UpdateScrollButtons(); } }

        /// <summary>Gets or sets the image of that button when it cannot scroll.</summary>
        public Image GoLeftImageDisabled { get { return _goLeftImageDisabled; } set { _goLeftImageDisabled = value; UpdateScrollButtons(); } }

        /// <summary>Gets or sets the image of the button that scrolls the tabs to the right.</summary>
        public Image GoRightImage { get { return _goRightImage; } set { _goRightImage = value; UpdateScrollButtons(); } }

        /// <summary>Gets or sets the image of that button when it cannot scroll.</summary>
        public Image GoRightImageDisabled { get { return _goRightImageDisabled; } set { _goRightImageDisabled = value; UpdateScrollButtons(); } }

        /// <summary>
        /// Gets or sets the height of the tabs.
        /// </summary>
        public int HeaderItemHeight
        {
            get { return _headerItemHeight; }
            set
            {
                _headerItemHeight = Math.Max(1, value);
                _headerPanel.Height = _headerItemHeight;
                LayoutHeaders();
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Adds a tab with the given title and content.
        /// </summary>
        public void AddNewTab(string title, Control contentControl)
        {
            AddNewTab(new QuarorioTabPage(title, contentControl));
        }

        /// <summary>
        /// Adds a tab. The first tab added is selected.
        /// </summary>
        public void AddNewTab(QuarorioTabPage page)
        {
            AddPage(page);
            LayoutHeaders();
            if (_selectedIndex < 0)
                SelectTab(_tabPages.IndexOf(page));
            else
                UpdateAppearance();
        }

        /// <summary>
        /// Removes the tab at the given index.
        /// </summary>
        public void RemoveTabPage(int index)
        {
            if (index < 0 || index >= _tabPages.Count)
                return;
            QuarorioTabPage selected = SelectedTab as QuarorioTabPage;
            RemovePage(_tabPages[index]);
            AfterPagesChanged(selected);
        }

        /// <summary>
        /// Removes the tab showing the given content control.
        /// </summary>
        public void RemoveTabPage(Control contentControl)
        {
            RemoveTabPage(_tabPages.FindIndex(p => p.ContentControl == contentControl));
        }

        /// <summary>
        /// Removes and adds tabs in one go; the selected tab stays selected if it was not removed.
        /// </summary>
        /// <param name="pagesToAdd">Tabs to add, or null.</param>
        /// <param name="pagesToRemove">Tabs to remove, or null.</param>
        public void ModifyTabs(List<QuarorioTabPage> pagesToAdd, List<QuarorioTabPage> pagesToRemove)
        {
            QuarorioTabPage selected = SelectedTab as QuarorioTabPage;
            SuspendLayout();
            try
            {
                if (pagesToRemove != null)
                {
                    foreach (QuarorioTabPage page in pagesToRemove)
                    {
                        if (page != null && _tabPages.Contains(page))
                            RemovePage(page);
                    }
                }
                if (pagesToAdd != null)
                {
                    foreach (QuarorioTabPage page in pagesToAdd)
                    {
                        if (page != null && !_tabPages.Contains(page))
                            AddPage(page);
                    }
                }
            }
            finally
            {
                ResumeLayout(true);
            }
            AfterPagesChanged(selected);
        }

        /// <summary>
        /// The index of the tab with the given title; -1 when there is none.
        /// </summary>
        public int GetTabPageIndex(string title)
        {
            return _tabPages.FindIndex(p => p.Title == title);
        }

        /// <summary>
        /// Removes all tabs.
        /// </summary>
        public void ClearAllTabPages()
        {
            SuspendLayout();
            try
            {
                while (_tabPages.Count > 0)
                    RemovePage(_tabPages[_tabPages.Count - 1]);
            }
            finally
            {
                ResumeLayout(true);
            }
            _selectedIndex = -1;
            _firstVisibleHeader = 0;
            LayoutHeaders();
        }

        #endregion Public methods

        #region Private methods

        private void AddPage(QuarorioTabPage page)
        {
            Panel header = new Panel();
            header.Height = _headerItemHeight;
            Label label = new Label();
            label.AutoSize = false;
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Font = HeaderTextFont;
            label.Text = page.Title;
            label.Click += new EventHandler(HeaderClick);
            label.MouseEnter += new EventHandler(HeaderMouseEnter);
            label.MouseLeave += new EventHandler(HeaderMouseLeave);
            header.Controls.Add(label);
            header.Tag = page;
            label.Paint += new PaintEventHandler(HeaderPaint);
            label.Tag = page;

            page.PanelHeader = header;
            page.PanelHeaderLabel = label;
            page.TitleChanged += PageTitleChanged;
            page.VisibleChanged += PageVisibleChanged;

            _tabPages.Add(page);
            _headerPanel.Controls.Add(header);

            if (page.ContentControl != null)
            {
                page.ContentControl.Dock = DockStyle.Fill;
                page.ContentControl.Visible = false;
                _contentPanel.Controls.Add(page.ContentControl);
            }
        }

        private void RemovePage(QuarorioTabPage page)
        {
            page.TitleChanged -= PageTitleChanged;
            page.VisibleChanged -= PageVisibleChanged;
            if (_hoveredPage == page)
                _hoveredPage = null;

            _tabPages.Remove(page);
            _headerPanel.Controls.Remove(page.PanelHeader);
            if (page.ContentControl != null)
                _contentPanel.Controls.Remove(page.ContentControl);
            page.Dispose();
        }

        /// <summary>
        /// Keeps the tab selected that was selected before tabs were removed or added, else selects
        /// the first visible tab.
        /// </summary>
        private void AfterPagesChanged(QuarorioTabPage previouslySelected)
        {
            _selectedIndex = -1;
            _firstVisibleHeader = Math.Min(_firstVisibleHeader, Math.Max(0, _tabPages.Count - 1));
            LayoutHeaders();

            int index = previouslySelected != null ? _tabPages.IndexOf(previouslySelected) : -1;
            if (index < 0)
                index = _tabPages.FindIndex(p => p.Visible);
            if (index >= 0)
                SelectTab(index);
            else
                UpdateAppearance();
        }

        private void SelectTab(int index)
        {
            if (index < 0 || index >= _tabPages.Count)
                return;

            _selectedIndex = index;
            QuarorioTabPage page = _tabPages[index];
            if (page.ContentControl != null)
                page.ContentControl.BringToFront();
            UpdateAppearance();
            ScrollIntoView(index);

            if (Selected != null)
                Selected(this, page, index);
        }

        private void UpdateAppearance()
        {
            for (int i = 0; i < _tabPages.Count; i++)
            {
                QuarorioTabPage page = _tabPages[i];
                if (page.PanelHeader == null)
                    continue;

                bool selected = i == _selectedIndex;
                page.SetupAppearanceBySelection(selected, this);
                if (!selected && page.ContentControl != null)
                    page.ContentControl.Visible = false;

                if (!Enabled || !page.Enabled)
                {
                    page.PanelHeader.BackColor = _headerDisabledColor;
                    page.PanelHeaderLabel.ForeColor = _headerDisabledTextColor;
                }
                else if (!selected && page == _hoveredPage)
                {
                    page.PanelHeader.BackColor = _headerHoverColor;
                }
            }
            _contentPanel.Invalidate();
            if (ConnectSelectedTab)
            {
                foreach (QuarorioTabPage page in _tabPages)
                {
                    if (page.PanelHeaderLabel != null)
                        page.PanelHeaderLabel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Places the visible tab headers side by side from the first scrolled-in one, and shows the
        /// scroll buttons when they do not all fit.
        /// </summary>
        private void LayoutHeaders()
        {
            int totalWidth = 0;
            foreach (QuarorioTabPage page in _tabPages)
            {
                if (page.Visible)
                    totalWidth += HeaderWidth(page);
            }

            bool overflow = totalWidth > _headerPanel.Width;
            if (!overflow)
                _firstVisibleHeader = 0;
            int right = overflow ? _headerPanel.Width - 2 * ScrollButtonWidth : _headerPanel.Width;

            int x = 0;
            int visibleIndex = 0;
            foreach (QuarorioTabPage page in _tabPages)
            {
                Panel header = page.PanelHeader as Panel;
                if (header == null)
                    continue;

                bool shown = page.Visible && visibleIndex >= _firstVisibleHeader && x < right;
                if (page.Visible)
                    visibleIndex++;
                header.Visible = shown;
                if (!shown)
                    continue;

                int width = HeaderWidth(page);
                header.SetBounds(x, 0, Math.Min(width, right - x), _headerItemHeight);
                x += width;
            }

            _goLeftButton.Visible = overflow;
            _goRightButton.Visible = overflow;
            if (overflow)
            {
                _goLeftButton.SetBounds(_headerPanel.Width - 2 * ScrollButtonWidth, 0, ScrollButtonWidth, _headerItemHeight);
                _goRightButton.SetBounds(_headerPanel.Width - ScrollButtonWidth, 0, ScrollButtonWidth, _headerItemHeight);
            }
            UpdateScrollButtons();
        }

        private int HeaderWidth(QuarorioTabPage page)
        {
            return TextRenderer.MeasureText(page.Title ?? string.Empty, HeaderTextFont).Width + 2 * HeaderTextPadding;
        }

        private int VisiblePageCount()
        {
            return _tabPages.FindAll(p => p.Visible).Count;
        }

        private void ScrollHeaders(CursorMovementDirection direction)
        {
            int first = direction == CursorMovementDirection.LeftToRight ? _firstVisibleHeader + 1 : _firstVisibleHeader - 1;
            if (first < 0 || first >= VisiblePageCount())
                return;
            _firstVisibleHeader = first;
            LayoutHeaders();
        }

        /// <summary>
        /// Scrolls the headers so that the tab at the given index is shown.
        /// </summary>
        private void ScrollIntoView(int index)
        {
            Panel header = _tabPages[index].PanelHeader as Panel;
            if (header == null || !_tabPages[index].Visible)
                return;

            int visibleIndex = _tabPages.GetRange(0, index).FindAll(p => p.Visible).Count;
            int guard = _tabPages.Count;
            while (visibleIndex < _firstVisibleHeader && guard-- > 0)
                ScrollHeaders(CursorMovementDirection.RightToLeft);
            while (!header.Visible && guard-- > 0)
                ScrollHeaders(CursorMovementDirection.LeftToRight);
        }

        private PictureBox CreateScrollButton(CursorMovementDirection direction)
        {
            PictureBox button = new PictureBox();
            button.Width = ScrollButtonWidth;
            button.SizeMode = PictureBoxSizeMode.CenterImage;
            button.Visible = false;
            button.Tag = direction;
            button.Click += new EventHandler(ScrollButtonClick);
            button.Paint += new PaintEventHandler(ScrollButtonPaint);
            return button;
        }

        private void UpdateScrollButtons()
        {
            bool canGoLeft = _firstVisibleHeader > 0;
            bool canGoRight = _firstVisibleHeader < VisiblePageCount() - 1 && _tabPages.Exists(p => p.Visible && !p.PanelHeader.Visible);
            _goLeftButton.Image = canGoLeft ? _goLeftImage : (_goLeftImageDisabled ?? _goLeftImage);
            _goRightButton.Image = canGoRight ? _goRightImage : (_goRightImageDisabled ?? _goRightImage);
            _goLeftButton.Enabled = canGoLeft;
            _goRightButton.Enabled = canGoRight;
            _goLeftButton.Invalidate();
            _goRightButton.Invalidate();
        }

        #endregion Private methods

        #region Event handlers

        private void HeaderClick(object sender, EventArgs e)
        {
            QuarorioTabPage page = ((Control)sender).Tag as QuarorioTabPage;
            if (page != null && Enabled && page.Enabled)
                SelectTab(_tabPages.IndexOf(page));
        }

        private void HeaderMouseEnter(object sender, EventArgs e)
        {
            _hoveredPage = ((Control)sender).Tag as QuarorioTabPage;
            UpdateAppearance();
        }

        private void HeaderMouseLeave(object sender, EventArgs e)
        {
            _hoveredPage = null;
            UpdateAppearance();
        }

        private void PageTitleChanged(object sender, QuarorioTabPageTitleChangedEventArgs e)
        {
            LayoutHeaders();
        }

        private void PageVisibleChanged(object sender, QuarorioTabPageVisibleChangedEventArgs e)
        {
            LayoutHeaders();
            QuarorioTabPage page = (QuarorioTabPage)sender;
            if (!e.Visible && _tabPages.IndexOf(page) == _selectedIndex)
            {
                int next = _tabPages.FindIndex(p => p.Visible);
                if (next >= 0)
                    SelectTab(next);
            }
        }

        private void HeaderPanelResize(object sender, EventArgs e)
        {
            LayoutHeaders();
        }

        private void ScrollButtonClick(object sender, EventArgs e)
        {
            ScrollHeaders((CursorMovementDirection)((Control)sender).Tag);
        }

        /// <summary>
        /// Without images the scroll buttons draw an arrow.
        /// </summary>
        private void ScrollButtonPaint(object sender, PaintEventArgs e)
        {
            PictureBox button = (PictureBox)sender;
            if (button.Image != null)
                return;

            int midX = button.Width / 2;
            int midY = button.Height / 2;
            Point[] arrow = (CursorMovementDirection)button.Tag == CursorMovementDirection.LeftToRight
                ? new[] { new Point(midX - 2, midY - 4), new Point(midX + 2, midY), new Point(midX - 2, midY + 4) }
                : new[] { new Point(midX + 2, midY - 4), new Point(midX - 2, midY), new Point(midX + 2, midY + 4) };
            using (Brush brush = new SolidBrush(button.Enabled ? _headerTextColor : _headerDisabledTextColor))
                e.Graphics.FillPolygon(brush, arrow);
        }

        /// <summary>
        /// Draws the frame around the content area.
        /// </summary>
        private void ContentPanelPaint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Enabled ? _borderColor : _borderDisabledColor))
                e.Graphics.DrawRectangle(pen, 0, 0, _contentPanel.Width - 1, _contentPanel.Height - 1);

            // Connected tabs: the selected tab opens into the content area, without a line between.
            QuarorioTabPage selected = SelectedTab as QuarorioTabPage;
            if (ConnectSelectedTab && selected != null && selected.PanelHeader != null && selected.PanelHeader.Visible)
            {
                using (Pen pen = new Pen(_headerSelectedColor))
                    e.Graphics.DrawLine(pen, selected.PanelHeader.Left + 1, 0, selected.PanelHeader.Right - 2, 0);
            }
        }

        /// <summary>
        /// Gets whether the selected tab is drawn joined to the content area.
        /// </summary>
        protected virtual bool ConnectSelectedTab
        {
            get { return false; }
        }

        /// <summary>
        /// Draws the frame of the selected tab when it is joined to the content area.
        /// </summary>
        private void HeaderPaint(object sender, PaintEventArgs e)
        {
            Control header = (Control)sender;
            if (!ConnectSelectedTab || header.Tag != SelectedTab)
                return;
            using (Pen pen = new Pen(Enabled ? _borderColor : _borderDisabledColor))
            {
                e.Graphics.DrawLine(pen, 0, 0, header.Width - 1, 0);
                e.Graphics.DrawLine(pen, 0, 0, 0, header.Height - 1);
                e.Graphics.DrawLine(pen, header.Width - 1, 0, header.Width - 1, header.Height - 1);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            UpdateAppearance();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (_headerTextFont == null)
            {
                foreach (QuarorioTabPage page in _tabPages)
                    page.PanelHeaderLabel.Font = Font;
                LayoutHeaders();
            }
        }

        #endregion Event handlers
    }
}
