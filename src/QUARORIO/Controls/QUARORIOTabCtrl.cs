using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Tool tab control: a row of button groups (<see cref="QUARORIOTabGroup2"/>) above a page
    /// area. Each button added with <see cref="AddTabToGroup"/> owns a framed page holding its
    /// function panel; clicking the button shows that page and hides the one shown before, and
    /// both buttons report the change through their TabActivated event.
    /// </summary>
    public class QUARORIOTabCtrl : UserControl
    {
        /// <summary>
        /// Handler of <see cref="TabSelected"/>.
        /// </summary>
        public delegate void TabSelectedHandler(object sender, string name);

        /// <summary>
        /// Raised through <see cref="OnTabSelected"/> with the name of the tab selected.
        /// </summary>
        public event TabSelectedHandler TabSelected;

        private readonly FlowLayoutPanel _buttonRow = new FlowLayoutPanel();
        private readonly Panel _pageArea = new Panel();
        private readonly List<QUARORIOTabGroup2> _groups = new List<QUARORIOTabGroup2>();
        private QUARORIOTabGroup2 _selectedGroup;
        private QUARORIOTabButton _activeButton;

        public QUARORIOTabCtrl()
        {
            _buttonRow.Dock = DockStyle.Top;
            _buttonRow.AutoSize = true;
            _buttonRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _buttonRow.WrapContents = true;
            _buttonRow.Padding = new Padding(2);
            _pageArea.Dock = DockStyle.Fill;
            _pageArea.BackColor = Color.Transparent;
            Controls.Add(_pageArea);
            Controls.Add(_buttonRow);
        }

        /// <summary>
        /// Adds a group to the button row; with select set it becomes the selected group.
        /// </summary>
        public void AddGroup(QUARORIOTabGroup2 group, bool select)
        {
            _groups.Add(group);
            _buttonRow.Controls.Add(group);
            if (select)
                SelectTab(group.Name);
            else
                UpdateGroupVisibility();
        }

        /// <summary>
        /// Adds a button to the named group that shows the given function panel on its own page.
        /// Returns the button, or null when there is no group of that name.
        /// </summary>
        public QUARORIOTabButton AddTabToGroup(string groupName, Panel funcPanel, Image image, string description, string id)
        {
            QUARORIOTabGroup2 group = FindGroup(groupName);
            if (group == null)
                return null;

            QUARORIOTabPage2 page = new QUARORIOTabPage2();
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            page.FuncPanel = funcPanel;
            _pageArea.Controls.Add(page);

            QUARORIOTabButton button = new QUARORIOTabButton(image, description, new TabActionHandler(ButtonClicked), id);
            button.Page = page;
            group.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Selects the named group and shows the page of its first enabled button.
        /// </summary>
        public void SelectTab(string groupName)
        {
            QUARORIOTabGroup2 group = FindGroup(groupName);
            if (group == null)
                return;

            _selectedGroup = group;
            UpdateGroupVisibility();
            foreach (Control control in group.Controls)
            {
                QUARORIOTabButton button = control as QUARORIOTabButton;
                if (button != null && button.Enabled)
                {
                    Activate(button);
                    break;
                }
            }
        }

        /// <summary>
        /// Reports that the tab of the given name was selected.
        /// </summary>
        public void OnTabSelected(string name)
        {
            if (TabSelected != null)
                TabSelected(this, name);
        }

        internal void UpdateGroupVisibility()
        {
            foreach (QUARORIOTabGroup2 group in _groups)
                group.Visible = group.AlwaysVisible || group == _selectedGroup;
        }

        private QUARORIOTabGroup2 FindGroup(string name)
        {
            return _groups.Find(group => group.Name == name);
        }

        private void ButtonClicked(object sender, string descr, string id)
        {
            QUARORIOTabButton button = sender as QUARORIOTabButton;
            if (button != null)
                Activate(button);
        }

        private void Activate(QUARORIOTabButton button)
        {
            if (button == _activeButton)
                return;

            QUARORIOTabButton previous = _activeButton;
            _activeButton = button;
            if (previous != null)
            {
                previous.Page.Visible = false;
                previous.SetActive(false);
            }
            button.Page.Visible = true;
            button.Page.BringToFront();
            button.SetActive(true);
        }
    }
}
