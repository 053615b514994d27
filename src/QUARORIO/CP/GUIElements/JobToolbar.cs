/*
 * Builds a row of command buttons, whose set depends on whether the toolbar is for the history or
 * the job list, plus a filter text box with a clear button. A button click sends its command id
 * and the toolbar's name to AppForm.MenuControl, which runs the command. The menu controller calls
 * RefreshToolbarItem back to enable or hide a button. Typing in the filter box raises
 * FilterChanged with the text as a TextData filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.FilterEngine;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar of the job list and of the history: the job and image commands, which go to the
    /// menu controller under the toolbar's name, and a text filter for the list.
    /// </summary>
    public class JobToolbar : UserControl
    {
        #region Constants
        /// <summary>
        /// The toolbar's Name, used for the menu controller's command calls and refresh
        /// registration.
        /// </summary>
        private const string JOB_TOOLBAR_STR = "JobToolbar";
        private const string HISTORY_TOOLBAR_STR = "HistoryToolbar";

        /// <summary>
        /// Command ids. Each one serves as a button's name, as its key in _buttons and as the id
        /// passed to ExecuteCommand and UpdateUI.
        /// </summary>
        private const string JOB_CREATE_STR = "Job.CreateJob";
        private const string IMAGE_PROPERTIES_STR = "Image.Properties";
        private const string IMAGE_HOLD_STR = "Image.Hold";
        private const string IMAGE_DELETE_STR = "Image.Delete";
        private const string IMAGE_PRINT_STR = "Image.Print";
        private const string IMAGE_CANCEL_STR = "Image.Cancel";
        private const string JOB_PRIO_UP_STR = "Job.PrioUp";
        private const string JOB_PRIO_DOWN_STR = "Job.PrioDown";
        private const string JOB_COLLAPSE_ALL_STR = "Job.CollapseAll";
        private const string JOB_EXPAND_ALL_STR = "Job.ExpandAll";
        private const string JOB_CLEAR_HISTORY_STR = "Job.ClearHistory";
        #endregion

        #region Fields
        /// <summary>
        /// Maps command id to button so that RefreshToolbarItem can find the button.
        /// </summary>
        private readonly Dictionary<string, QUARORIOTabButton> _buttons = new Dictionary<string, QUARORIOTabButton>();
        private FlowLayoutPanel _buttonPanel;
        private TextBox _filterTextBox;
        private PictureBox _filterPicture;
        private QuarorioButtonGroup _filterButtonGroup;
        private QUARORIOTabButton _clearFilterButton;
        #endregion

        /// <summary>
        /// Raised with the filter text whenever it changes; an empty text means no filter.
        /// </summary>
        public event FilterChangedEventHandler FilterChanged;

        #region Construction
        /// <param name="isHistory">true for the history toolbar, false for the job list.</param>
        public JobToolbar(bool isHistory)
        {
            InitializeComponent();
            // Name is set before the buttons and the registration, because both rely on it.
            Name = isHistory ? HISTORY_TOOLBAR_STR : JOB_TOOLBAR_STR;
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ToolBarInactiveBackgroundColor);

            // The job list gets Create, Properties, Hold, Delete, Print, Cancel, PrioUp, PrioDown,
            // CollapseAll and ExpandAll. The history gets Properties, Delete, Print, CollapseAll,
            // ExpandAll and DeleteAll.
            if (!isHistory)
            {
                AddButton(Properties.Resources.Job_create, Resources.Main_JobToolBar_Create, JOB_CREATE_STR);
            }
            AddButton(Properties.Resources.Job_properties, Resources.Main_JobToolBar_Properties, IMAGE_PROPERTIES_STR);
            if (!isHistory)
            {
                AddButton(Properties.Resources.Job_hold, Resources.Main_JobToolBar_Hold, IMAGE_HOLD_STR);
            }
            AddButton(Properties.Resources.Job_delete, Resources.Main_JobToolBar_Delete, IMAGE_DELETE_STR);
            AddButton(Properties.Resources.Job_print, Resources.Main_JobToolBar_Print, IMAGE_PRINT_STR);
            if (!isHistory)
            {
                AddButton(Properties.Resources.Job_cancel, Resources.Main_JobToolBar_Cancel, IMAGE_CANCEL_STR);
                // A null image makes AddButton build a text button instead of an icon button.
                AddButton(null, Resources.Main_JobToolBar_PrioUp, JOB_PRIO_UP_STR);
                AddButton(null, Resources.Main_JobToolBar_PrioDown, JOB_PRIO_DOWN_STR);
            }
            AddButton(Properties.Resources.collapse_all, Resources.Main_JobToolBar_CollapseAll, JOB_COLLAPSE_ALL_STR);
            AddButton(Properties.Resources.expand_all, Resources.Main_JobToolBar_ExpandAll, JOB_EXPAND_ALL_STR);
            if (isHistory)
            {
                AddButton(null, Resources.Main_JobToolBar_DeleteAll, JOB_CLEAR_HISTORY_STR);
            }

            // The menu controller asks the toolbar to refresh a button when the selection changes.
            MenuController menuController = AppForm.MenuControl as MenuController;
            if (menuController != null)
            {
                // Registration only happens when MenuControl is a MenuController. Otherwise no
                // refresh arrives and the buttons keep their initial state.
                menuController.RegisterForRefreshToolbars(Name, RefreshToolbarItem);
            }
        }

        private void AddButton(Image image, string description, string id)
        {
            QUARORIOTabButton button = new QUARORIOTabButton(image, description, OnToolBarButtonClick, id);
            button.Alignment = TabAlignment.Top;
            button.Checked = false;
            button.Margin = new Padding(0);
            button.Name = id;
            if (image == null)
            {
                button.Text = description;
                button.IsImageTextLeftAligned = true;
                // A text button is as wide as its text plus 16 px, so text 60 px wide gives a 76 x
                // 25 button. Icon buttons are 25 x 25.
                button.Size = new Size(TextRenderer.MeasureText(description, Font).Width + 16, 25);
            }
            else
            {
                button.Size = new Size(25, 25);
            }

            QuarorioButtonGroup group = new QuarorioButtonGroup();
            group.Margin = new Padding(0, 2, 4, 0);
            group.Padding = new Padding(0, 0, 2, 2);
            // Each button sits in its own group, which is 2 px wider than the button.
            group.Size = new Size(button.Width + 2, 27);
            group.AddButton(button);
            _buttonPanel.Controls.Add(group);

            _buttons.Add(id, button);
        }
        #endregion

        #region Filter
        /// <summary>
        /// True while the filter text box has the keyboard focus, so that typed keys are not taken
        /// as list commands.
        /// </summary>
        public bool IsFilterInFocus()
        {
            return _filterTextBox.Focused;
        }

        private void FilterTextBoxTextChanged(object sender, EventArgs e)
        {
            // The clear button is enabled only while there is text to clear.
            _clearFilterButton.Enabled = _filterTextBox.Text.Length > 0;
            if (FilterChanged != null)
            {
                // The event fires on every keystroke, and its sender is the text itself rather
                // than this control.
                FilterChanged(_filterTextBox.Text, FilterType.TextData);
            }
        }

        /// <summary>
        /// Wired only to the clear button; it runs no menu command.
        /// </summary>
        private void OnClearFilterButtonClick(object sender, string descr, string id)
        {
            // Raises TextChanged and with it FilterChanged with an empty filter.
            _filterTextBox.Text = string.Empty;
        }
        #endregion

        #region Commands
        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            if (AppForm.MenuControl != null)
            {
                // Clicks are ignored while there is no menu controller.
                AppForm.MenuControl.ExecuteCommand(Name, id);
            }
        }

        /// <summary>
        /// Asks the menu controller whether the command is enabled now.
        /// </summary>
        private void RefreshToolbarItem(string toolbarItemID)
        {
            QUARORIOTabButton button;
            // Ids not on this toolbar are ignored; for example, Job.CreateJob has no button on the
            // history toolbar.
            if (AppForm.MenuControl == null || toolbarItemID == null || !_buttons.TryGetValue(toolbarItemID, out button))
            {
                return;
            }

            // After the controller's UpdateUI call, the struct's Enabled and Visible values are
            // copied to the button.
            UpdateUIStruct uiStruct = new UpdateUIStruct(true, false, string.Empty);
            AppForm.MenuControl.UpdateUI(toolbarItemID, uiStruct);
            button.Enabled = uiStruct.Enabled;
            button.Visible = uiStruct.Visible;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Docking follows reverse add order. The right-docked controls therefore run, from the
        /// right edge, clear button, text box, picture, and the button panel, added first, fills
        /// what is left.
        /// </summary>
        private void InitializeComponent()
        {
            _buttonPanel = new FlowLayoutPanel();
            _filterPicture = new PictureBox();
            _filterTextBox = new TextBox();
            _filterButtonGroup = new QuarorioButtonGroup();
            ((System.ComponentModel.ISupportInitialize)_filterPicture).BeginInit();
            SuspendLayout();

            _buttonPanel.Dock = DockStyle.Fill;
            _buttonPanel.FlowDirection = FlowDirection.LeftToRight;
            _buttonPanel.WrapContents = false;
            _buttonPanel.BackColor = Color.Transparent;
            _buttonPanel.Name = "_buttonPanel";

            _filterPicture.BackgroundImage = Properties.Resources.search_display_show;
            _filterPicture.BackgroundImageLayout = ImageLayout.Center;
            _filterPicture.Dock = DockStyle.Right;
            _filterPicture.Name = "_filterPicture";
            _filterPicture.Size = new Size(24, 29);
            _filterPicture.TabStop = false;

            _filterTextBox.Dock = DockStyle.Right;
            _filterTextBox.Name = "_filterTextBox";
            _filterTextBox.Size = new Size(200, 21);
            _filterTextBox.TextChanged += FilterTextBoxTextChanged;

            _clearFilterButton = new QUARORIOTabButton(Properties.Resources.search_display_clear, Resources.Main_JobToolBar_ClearFilter, OnClearFilterButtonClick, string.Empty);
            _clearFilterButton.Alignment = TabAlignment.Top;
            _clearFilterButton.Enabled = false;
            _clearFilterButton.Margin = new Padding(0);
            _clearFilterButton.Name = "_clearFilterButton";
            _clearFilterButton.Size = new Size(20, 20);
            _clearFilterButton.Type = ButtonTypeTabCtrl.DropDown;

            _filterButtonGroup.Dock = DockStyle.Right;
            _filterButtonGroup.Name = "_filterButtonGroup";
            _filterButtonGroup.Padding = new Padding(0, 0, 3, 2);
            _filterButtonGroup.Size = new Size(22, 29);
            _filterButtonGroup.AddButton(_clearFilterButton);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_buttonPanel);
            Controls.Add(_filterPicture);
            Controls.Add(_filterTextBox);
            Controls.Add(_filterButtonGroup);
            Font = new Font("Verdana", 8.25f);
            Size = new Size(800, 29);
            ((System.ComponentModel.ISupportInitialize)_filterPicture).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
