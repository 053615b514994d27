/*
 * Shows a list of page helpers as a navigation bar and a tab control. Init stores the list, builds
 * one button per distinct GroupName, and fills the tab control with the pages of the start group.
 * Clicking a button marks it active and refills the tab control with that group's pages. Page
 * controls are moved in and out of tab pages as groups change and are disposed only in Dispose,
 * together with the group bitmaps. Until Init is called with a non-empty list, the bar and the
 * tabs stay empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CP.Dialogs;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Read-only counterpart of the settings dialog's SettingsControl for the import preview: a
    /// navigation bar with one button per page group and a tab control with the pages of the
    /// chosen group. The pages are plain view controls, so no dialog controller, licence check or
    /// page checker is involved.
    /// </summary>
    internal class SettingsControlImportViewControl<T> : UserControl
    {
        /// <summary>
        /// Pages in display order. Group buttons follow the order in which each group first
        /// appears. This stays null until Init is called.
        /// </summary>
        private List<SettingsControlPageHelper<T>> _tabPages;

        private IContainer components;
        private QuarorioNavigationToolbarControl _navigationToolbar;
        private QuarorioTabControl _tabControl;
        private Panel _panelLeft;

        public SettingsControlImportViewControl()
        {
            InitializeComponent();

            // Palette colours replace the fixed colours set in InitializeComponent, so they must
            // be set after that call.
            _navigationToolbar.BackIdleColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPControlHighLight1);
            _tabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CpControlDisabledLight1);
            _tabControl.HeaderColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CpControlLight1);
            _panelLeft.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPControlHighLight1);
        }

        /// <summary>
        /// Width of the navigation bar; the tab control takes the rest.
        /// </summary>
        public int NavigationBarWidth
        {
            get { return _navigationToolbar.Width; }
            set
            {
                _navigationToolbar.Width = value;
                _panelLeft.Width = value;
                // There is a 6-pixel gap between the bar and the tabs and a 3-pixel margin on the
                // right. For example, width 172 in a 600-wide control gives Left 178 and Width
                // 419, the designer's values.
                _tabControl.Left = value + 6;
                _tabControl.Width = ClientSize.Width - _tabControl.Left - 3;
            }
        }

        /// <summary>
        /// Builds the navigation buttons and opens the group of the page at startPageIndex.
        /// </summary>
        public void Init(List<SettingsControlPageHelper<T>> pages, int startPageIndex)
        {
            _tabPages = pages;
            // With no pages, nothing is built and the start index is never read.
            if (_tabPages == null || _tabPages.Count == 0)
            {
                return;
            }

            // An out-of-range start index falls back to the group of the first page.
            if (startPageIndex < 0 || startPageIndex >= _tabPages.Count)
            {
                startPageIndex = 0;
            }

            string startGroup = _tabPages[startPageIndex].GroupName;
            InitNavigationControl(startGroup);
            InitTabControl(startGroup);
        }

        private void InitNavigationControl(string selectedGroup)
        {
            _navigationToolbar.Controls.Clear();
            // The bar starts 90 high and grows by 55 per group button, so three groups give 255.
            _navigationToolbar.Height = 90;

            List<string> groupNames = new List<string>();
            foreach (SettingsControlPageHelper<T> tabPage in _tabPages)
            {
                // Only the first page of each group creates a button. That page supplies the
                // button's page control and bitmap.
                if (groupNames.Contains(tabPage.GroupName))
                {
                    continue;
                }

                groupNames.Add(tabPage.GroupName);
                ButtonTabPage buttonTabPage = new ButtonTabPage(tabPage.GroupName, tabPage.GroupName, tabPage.InitHelper.GetPageCtrl(), tabPage.Bitmap);
                // The button fills the bar between the list margins. With the designer values this
                // is 172 - 8 - 13 = 151 pixels.
                buttonTabPage.Button.Width = _navigationToolbar.Width - _navigationToolbar.ButtonListLeft - _navigationToolbar.ButtonListRight;
                buttonTabPage.Button.MouseClick += ButtonMouseClick;
                // Group names are matched by exact, case-sensitive string equality, here and in
                // InitTabControl.
                buttonTabPage.Button.IsActive = tabPage.GroupName == selectedGroup;
                _navigationToolbar.Height = _navigationToolbar.Height + 55;
                _navigationToolbar.Controls.Add(buttonTabPage.Button);
            }
        }

        private void InitTabControl(string selectedGroup)
        {
            // Old pages are cleared first so tabs of the previously chosen group do not stay next
            // to the new ones.
            RemoveAllTabPages();

            foreach (SettingsControlPageHelper<T> tab in _tabPages)
            {
                if (tab.GroupName != selectedGroup)
                {
                    continue;
                }

                Control tabCtrl = tab.InitHelper.GetPageCtrl();
                // A page whose helper returns no control gets no tab, so a group can show fewer
                // tabs than it has pages.
                if (tabCtrl == null)
                {
                    continue;
                }

                QATools.Namer.ApplyTo(tabCtrl);
                _tabControl.AddNewTab(tab.PageName, tabCtrl);
            }
        }

        private void ButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks switch groups.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            QuarorioNavigationButtonControl button = sender as QuarorioNavigationButtonControl;
            if (button == null)
            {
                return;
            }

            // Exactly one button stays active: the clicked one. All others in the bar are reset.
            foreach (Control ctrl in _navigationToolbar.Controls)
            {
                QuarorioNavigationButtonControl other = ctrl as QuarorioNavigationButtonControl;
                if (other != null)
                {
                    other.IsActive = other == button;
                }
            }

            // The button's text is used as the group name to look up the pages to show.
            InitTabControl(button.ButtonText);
        }

        /// <summary>
        /// Takes the pages out of the tab control without disposing them: the page controls are
        /// shown again when their group is chosen and are disposed with this control.
        /// </summary>
        private void RemoveAllTabPages()
        {
            // The first page is removed until none are left. Its content is detached from its
            // parent before the page is disposed; WinForms disposes child controls along with
            // their parent, so the page control would otherwise be destroyed and could not be
            // shown again.
            while (_tabControl.TabPages.Count > 0)
            {
                QuarorioTabPage page = _tabControl.TabPages[0];
                Control content = page.ContentControl;
                _tabControl.RemoveTabPage(0);
                if (content != null && content.Parent != null)
                {
                    content.Parent.Controls.Remove(content);
                }
                page.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Pages are detached first so each page control is disposed only once, in the loop
                // below, and not through its tab page.
                RemoveAllTabPages();
                if (_tabPages != null)
                {
                    foreach (SettingsControlPageHelper<T> tabPage in _tabPages)
                    {
                        // Every helper's control is disposed, including those of groups that were
                        // never shown.
                        Control ctrl = tabPage.InitHelper.GetPageCtrl();
                        if (ctrl != null)
                        {
                            ctrl.Dispose();
                        }
                        if (tabPage.Bitmap != null)
                        {
                            tabPage.Bitmap.Dispose();
                        }
                    }
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _navigationToolbar = new QuarorioNavigationToolbarControl();
            _tabControl = new QuarorioTabControl();
            _panelLeft = new Panel();
            SuspendLayout();

            _navigationToolbar.BackActiveColor = Color.White;
            _navigationToolbar.BackIdleColor = Color.FromArgb(181, 203, 224);
            _navigationToolbar.ButtonListBottom = 34;
            _navigationToolbar.ButtonListLeft = 8;
            _navigationToolbar.ButtonListRight = 13;
            _navigationToolbar.ButtonListTop = 55;
            _navigationToolbar.ContextScopeLeftColor = Color.Transparent;
            _navigationToolbar.ContextScopeRightColor = Color.White;
            _navigationToolbar.IsActive = false;
            _navigationToolbar.Location = new Point(0, 0);
            _navigationToolbar.Name = "_navigationToolbar";
            _navigationToolbar.OuterFrame = false;
            _navigationToolbar.OuterFrameActiveColor = Color.FromArgb(137, 156, 173);
            _navigationToolbar.OuterFrameIdleColor = Color.FromArgb(137, 156, 173);
            _navigationToolbar.ShadowGroup = true;
            _navigationToolbar.ShadowWidth = 6;
            _navigationToolbar.ShowContextScope = true;
            _navigationToolbar.Size = new Size(172, 90);
            _navigationToolbar.StickButtons = false;
            _navigationToolbar.TabIndex = 2;
            _navigationToolbar.TabStop = false;
            _navigationToolbar.Title = string.Empty;
            _navigationToolbar.TitleActiveColor = Color.FromArgb(0, 70, 186);
            _navigationToolbar.TitleActiveFont = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            _navigationToolbar.TitleDistTop = 13;
            _navigationToolbar.TitleIdleColor = Color.White;
            _navigationToolbar.TitleIdleFont = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);

            _tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tabControl.BackColor = Color.Transparent;
            _tabControl.BorderColor = Color.FromArgb(174, 198, 222);
            _tabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            _tabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            _tabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            _tabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            _tabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            _tabControl.HeaderItemHeight = 34;
            _tabControl.HeaderSelectedColor = Color.White;
            _tabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            _tabControl.HeaderTextColor = Color.FromArgb(0, 70, 186);
            _tabControl.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            _tabControl.Location = new Point(178, 3);
            _tabControl.Name = "_tabControl";
            _tabControl.Size = new Size(419, 397);
            _tabControl.TabIndex = 3;

            _panelLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _panelLeft.BackColor = Color.FromArgb(181, 203, 224);
            _panelLeft.Location = new Point(0, 0);
            _panelLeft.Margin = new Padding(0);
            _panelLeft.Name = "_panelLeft";
            _panelLeft.Size = new Size(172, 403);
            _panelLeft.TabIndex = 0;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(_navigationToolbar);
            Controls.Add(_tabControl);
            Controls.Add(_panelLeft);
            Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            Name = "SettingsControlImportViewControl";
            Size = new Size(600, 400);
            ResumeLayout(false);
        }
    }
}
