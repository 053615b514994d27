/*
 * Provides the workflow overview's filter bar and turns what the combo box shows into
 * FilterChanged calls. Initialise fills the bound item list with a placeholder and four hotfolder
 * types while TextChanged is unhooked, so the refill raises no filter. FilterComboBoxTextChanged
 * then handles each text change. A text equal to a type item's name sends that item's description
 * as a hotfolder-type filter. Any other text becomes a name filter, and the placeholder an empty
 * one. The clear button is enabled exactly while the text differs from the placeholder, and it
 * resets the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar of the workflow overview: a filter combo with a reset button. Typed text filters
    /// hotfolders and workflows by name; a hotfolder type picked from the list shows the
    /// hotfolders of that type.
    /// </summary>
    public class WorkflowToolBar : UserControl
    {
        #region Fields
        private QuarorioSeparatorComboBox _filterComboBox;
        private QuarorioButtonGroup _filterButtonGroup;
        private QUARORIOTabButton _clearFilterTabButton;
        private PictureBox _filterPicture;
        /// <summary>
        /// Bound as the combo's DataSource, so adding to it fills the drop-down; its items are
        /// ComboItem objects shown by Name.
        /// </summary>
        private readonly BindingSource _filterComboItems = new BindingSource();
        #endregion

        /// <summary>
        /// Raised when the filter text or the picked hotfolder type changes.
        /// </summary>
        public event FilterChangedEventHandler FilterChanged;

        #region Construction
        public WorkflowToolBar()
        {
            InitializeComponent();
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ToolBarInactiveBackgroundColor);
            _filterComboBox.DataSource = _filterComboItems;
            _filterComboBox.DisplayMember = "Name";
            CreateButtons();
        }

        /// <summary>
        /// Fills the filter list and starts with the placeholder text, which means no filter.
        /// </summary>
        public void Initialise(ICPSystem cpSystem)
        {
            // Unhooking first also means repeated Initialise calls leave a single handler
            // attached.
            _filterComboBox.TextChanged -= FilterComboBoxTextChanged;

            _filterComboItems.Clear();
            // Item 0 is the placeholder; the hotfolder types follow after a separator. The
            // description holds the type name the overview compares with.
            _filterComboItems.Add(new ComboItem(Guid.Empty, Resources.WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText, string.Empty));
            _filterComboItems.Add(new ComboItem(Guid.Empty, Resources.WorkflowToolBar_FilterTextForHotfolderType_Normal, HotfolderType.Regular.ToString()));
            _filterComboItems.Add(new ComboItem(Guid.Empty, Resources.WorkflowToolBar_FilterTextForHotfolderType_Smart, HotfolderType.SmartHotfolder.ToString()));
            _filterComboItems.Add(new ComboItem(Guid.Empty, Resources.WorkflowToolBar_FilterTextForHotfolderType_Imposition, HotfolderType.Imposition.ToString()));
            _filterComboItems.Add(new ComboItem(Guid.Empty, Resources.WorkflowToolBar_FilterTextForHotfolderType_JobTicket, HotfolderType.JobTicket.ToString()));
            _filterComboBox.AddSeparator(1);
            // Set while the handler is unhooked, so the toolbar starts with no filter and raises
            // nothing.
            _filterComboBox.Text = Resources.WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText;

            _filterComboBox.TextChanged += FilterComboBoxTextChanged;
        }

        private void CreateButtons()
        {
            // It starts disabled, matching the placeholder text that Initialise sets.
            _clearFilterTabButton = new QUARORIOTabButton(Properties.Resources.search_display_clear, Resources.WorkflowsOverviewToolbar_ClearFilter_ButtonTooltipText, OnClearFilterToolBarButtonClick, string.Empty)
            {
                Alignment = TabAlignment.Top,
                Checked = false,
                Enabled = false,
                Margin = new Padding(0),
                Location = new Point(1, 0),
                Name = "_clearFilterTabButton",
                Size = new Size(20, 20),
                Type = ButtonTypeTabCtrl.DropDown,
            };
            _filterButtonGroup.AddButton(_clearFilterTabButton);
            _filterButtonGroup.Enabled = true;
        }
        #endregion

        #region Filter
        private void FilterComboBoxTextChanged(object sender, EventArgs e)
        {
            string text = _filterComboBox.Text;
            bool isPlaceholder = text == Resources.WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText;
            // This is updated before the subscriber check, so the button follows the text even
            // when nobody listens.
            _clearFilterTabButton.Enabled = !isPlaceholder;

            if (FilterChanged == null)
            {
                return;
            }

            // A picked hotfolder type filters by type; anything else is a name filter, the
            // placeholder an empty one.
            foreach (object item in _filterComboItems)
            {
                ComboItem comboItem = item as ComboItem;
                // The placeholder's description is empty, so it never matches here. Example:
                // picking the Smart item makes its name the text and sends SmartHotfolder with
                // FilterType.HotfolderType; typing a type's name by hand has the same effect.
                if (comboItem != null && comboItem.Name == text && !string.IsNullOrEmpty(comboItem.Description))
                {
                    FilterChanged(comboItem.Description, FilterType.HotfolderType);
                    return;
                }
            }
            // Typed text such as abc is sent as abc with FilterType.TextData.
            FilterChanged(isPlaceholder ? string.Empty : text, FilterType.TextData);
        }

        private void OnClearFilterToolBarButtonClick(object sender, string descr, string id)
        {
            // Raises TextChanged, which raises FilterChanged with an empty filter.
            _filterComboBox.Text = Resources.WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText;
            _clearFilterTabButton.Enabled = false;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// AutoScaleMode.None keeps the bar's fixed pixel layout at any DPI.
        /// </summary>
        private void InitializeComponent()
        {
            _filterPicture = new PictureBox();
            _filterComboBox = new QuarorioSeparatorComboBox();
            _filterButtonGroup = new QuarorioButtonGroup();
            ((ISupportInitialize)_filterPicture).BeginInit();
            SuspendLayout();

            _filterPicture.BackgroundImage = Properties.Resources.search_display_show;
            _filterPicture.BackgroundImageLayout = ImageLayout.Center;
            _filterPicture.Location = new Point(3, 5);
            _filterPicture.Name = "_filterPicture";
            _filterPicture.Size = new Size(16, 16);
            _filterPicture.TabStop = false;

            _filterComboBox.AutoAdjustItemHeight = false;
            _filterComboBox.AutoSizeDropDownWidth = true;
            _filterComboBox.BackColor = Color.White;
            _filterComboBox.ForeColor = Color.Black;
            _filterComboBox.Location = new Point(25, 3);
            _filterComboBox.Name = "_filterComboBox";
            _filterComboBox.SeparatorColor = SystemColors.ControlDark;
            _filterComboBox.SeparatorHeight = 1;
            _filterComboBox.SeparatorMargin = new Padding(1, 0, 1, 0);
            _filterComboBox.SeparatorStyle = DashStyle.Solid;
            _filterComboBox.ShowToolTip = true;
            _filterComboBox.Size = new Size(200, 21);
            _filterComboBox.TabIndex = 0;

            _filterButtonGroup.FrameColor = Color.FromArgb(136, 155, 172);
            _filterButtonGroup.InnerShadowColor = Color.FromArgb(124, 140, 156);
            _filterButtonGroup.Location = new Point(231, 2);
            _filterButtonGroup.Name = "_filterButtonGroup";
            _filterButtonGroup.OuterShadowColor = Color.FromArgb(224, 233, 242);
            _filterButtonGroup.Padding = new Padding(0, 0, 3, 2);
            _filterButtonGroup.Size = new Size(22, 23);
            _filterButtonGroup.TabStop = false;

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_filterPicture);
            Controls.Add(_filterComboBox);
            Controls.Add(_filterButtonGroup);
            Font = new Font("Verdana", 8.25f);
            Name = "WorkflowToolBar";
            Size = new Size(800, 29);
            ((ISupportInitialize)_filterPicture).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
