/*
 * A toolbar control lays out its children in InitializeComponent, then its constructor binds the
 * filter combo to a shared item list, hooks the date range control and builds the buttons inside
 * their groups. Init(ICPSystem) must follow: it stores the system, subscribes to app-event updates
 * and fills the combo with the event sources from the database. After that, user actions flow
 * outward as events. A date range change is re-raised as FromToChanged, and a combo text change is
 * re-raised as FilterChanged. The clear-history button sends a command to the menu control, and
 * RefreshToolBar resizes that button to its resource text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Controls;
using QUARORIO.Localized;
using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar for the event history: a clear-history command, a date range, and a source filter
    /// with a reset button. The debug add-event group is hidden.
    /// </summary>
    public class SystemHistoryCenterToolbar : UserControl
    {
        private QUARORIOTabButton _btnClearAll;
        private QUARORIOTabButton _btnAddAppEvent;
        private QUARORIOTabButton _clearFilterTabButton;
        /// <summary>
        /// Null until Init(ICPSystem) runs; UpdateFilterCombo and the add-event handler dereference
        /// it.
        /// </summary>
        private ICPSystem _cpSystem;
        private IContainer components;
        private QuarorioButtonGroup _btnGroupClearHistory;
        private QuarorioButtonGroup _quarorioButtonGroupAddAppEvent;
        private QuarorioSeparatorComboBox _filterComboBox;
        private QuarorioButtonGroup _filterButtonGroup;
        private PictureBox _filterPicture;
        private DateTimeFromTo _dateTimeFromTo;
        /// <summary>
        /// The combo's DataSource; rebuilds change its contents rather than replacing it, so the
        /// binding set in the constructor stays valid.
        /// </summary>
        private readonly BindingSource _filterComboItems = new BindingSource();
        
        #region Constructors
            
        public SystemHistoryCenterToolbar()
        {
            // Must run first: the statements below use the child controls it creates, which are
            // null before it.
            InitializeComponent();
            Init();

            // Bound before Init(ICPSystem), so the combo shows an empty list until the first
            // rebuild.
            _filterComboBox.DataSource = _filterComboItems;          
            _dateTimeFromTo.FromToChanged += _dateTimeFromTo_FromToChanged;
            CreateButtons();
        }
        #endregion

        #region Class methods
        /// <summary>
        /// Replaces the designer background colour with the palette colour, and runs again from
        /// Init(ICPSystem).
        /// </summary>
        private void Init()
        {
          BackColor = ProductPalette.Current.GetColor(ProductColors.ToolBarInactiveBackgroundColor);
        }

        /// <summary>
        /// Must be called before the combo is used, because UpdateFilterCombo reads _cpSystem and
        /// the parameterless constructor never sets it.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            Init();
            _cpSystem = cpSystem;
            _cpSystem.UpdatesCollector.UpdatesAppEventEvent += UpdatesCollector_UpdatesAppEventEvent;
          
            UpdateFilterCombo();
         }
        private void CreateButtons()
        {
            // Width 98 is the same minimum that SetButtonSizeAndText keeps when RefreshToolBar
            // resizes this button.
            _btnClearAll = new QUARORIOTabButton(null, Resources.System_HistoryCenter_ClearHistoryToolbarButtonText, OnToolBarButtonClick, "System.ClearHistoryCenter")
            {
                Font = new Font("Verdana", 11, FontStyle.Regular, GraphicsUnit.Pixel),
                Text = Resources.System_HistoryCenter_ClearHistoryToolbarButtonText,
                IsImageTextLeftAligned = true,
                Alignment = TabAlignment.Top,
                Checked = false,
                Location = new Point(0, 0),
                Margin = new Padding(0),
                Name = "_btnClearAll",
                Size = new Size(98,25),
                TabIndex = 0,
            };

            // The group holding this button is created with Visible false, so the button exists
            // and is enabled but is not shown.
            _btnAddAppEvent = new QUARORIOTabButton(null, "DEBUG - Add app event", OnAddAppEventButtonClick, string.Empty)
            {
                Font = new Font("Verdana", 11, FontStyle.Regular, GraphicsUnit.Pixel),
                Text = "DEBUG - Add app event",
                IsImageTextLeftAligned = true,
                Alignment = TabAlignment.Top,
                Checked = false,
                Location = new Point(0, 0),
                Margin = new Padding(0),
                Name = "_btnAddAppEvent",
                Size = new Size(148, 25),
                TabIndex = 1,
            };

            // Starts disabled and is only enabled once the filter text differs from the
            // placeholder.
            _clearFilterTabButton = new QUARORIOTabButton(Resources.search_display_clear, Localized.Resources.Properties.Resources.HistoryCenterToolbar_ClearFilter_ButtonTooltipText, OnClearFilterToolBarButtonClick, string.Empty)
            {
                Alignment = TabAlignment.Top,
                Checked = false,
                Enabled = false,
                Margin = new Padding(0),
                Location = new Point(0, 0),
                Name = "_clearFilterTabButton",
                Size = new Size(20, 20),
                TabIndex = 2,
                Type = ButtonTypeTabCtrl.DropDown,               
            };

            _btnGroupClearHistory.AddButton(_btnClearAll);
            _btnGroupClearHistory.Enabled = true;

            _quarorioButtonGroupAddAppEvent.AddButton(_btnAddAppEvent);
            _quarorioButtonGroupAddAppEvent.Enabled = true;

            _filterButtonGroup.AddButton(_clearFilterTabButton);
            _filterButtonGroup.Enabled = true;
            _clearFilterTabButton.Location = new Point(1, 0);
        }

        private void UpdateFilterCombo()
        {
            // TextChanged is unhooked while the list is rebuilt, so clearing the items and
            // restoring the text do not raise FilterChanged. It is re-attached at the end. Before
            // Init(ICPSystem) first runs this, the handler is not attached at all.
            _filterComboBox.TextChanged -= _filterComboBox_TextChanged;
            // Paired with ResumeLayout at the end of the method, so the combo lays out once after
            // all items are added.
            _filterComboBox.SuspendLayout();
            // The current text is kept so the chosen filter survives a rebuild of the source list.
            string text = _filterComboBox.Text;
            // Empties the combo's list; the text saved above is what lets the selection be
            // restored.
            _filterComboItems.Clear();
            
            // Item 0 is the placeholder entry. Combo text equal to it means "no filter", and the
            // sources follow it.
            _filterComboItems.Add(new ComboItem(Guid.Empty, Localized.Resources.Properties.Resources.HistoryCenterToolbar_FilterDropDown_DropDownItemText, string.Empty));

            // Queried again on every rebuild, so the list follows the sources currently stored.
            // With none, only the placeholder and separator remain.
            string[] applicationEventsSources = _cpSystem.SystemDB.Entities.ApplicationEvents.GetAllSources();
            if (applicationEventsSources.Length > 0)
            {
                foreach (var eventSource in applicationEventsSources)
                {
                    _filterComboItems.Add(new ComboItem(Guid.Empty, eventSource, eventSource));
                }
            }
            
            // The separator at index 1 falls right after the placeholder item.
            _filterComboBox.AddSeparator(1);

            // TextChanged is still unhooked here, so restoring the text neither raises
            // FilterChanged nor changes the clear button's enabled state.
            _filterComboBox.Text = text;

            // Because the handler was removed at the top, it stays attached exactly once however
            // many rebuilds run.
            _filterComboBox.TextChanged += _filterComboBox_TextChanged;
            _filterComboBox.ResumeLayout();
        }

        /// <summary>
        /// Subscribers get the source text and FilterType.AppEventSource; an empty string means no
        /// source filter.
        /// </summary>
        public event FilterChangedEventHandler FilterChanged;
        private void OnFilterChanged(string filter, FilterType filterType)
        {
            // The null check lets the event be raised with no subscribers without a
            // NullReferenceException.
            if (FilterChanged != null)
                FilterChanged(filter, filterType);
        }

        private void OnFromToChanged(DateTimeFromToEventArgs data)
        {
            // The sender is this toolbar rather than the inner DateTimeFromTo, so listeners only
            // need to know the toolbar.
            if (FromToChanged != null)
                FromToChanged(this, data);
        }
        public event DateTimeFromTo.FromToChangedEventHandler FromToChanged;
        #endregion

        /// <summary>
        /// Any app-event update rebuilds the source list, whatever the update arguments say.
        /// </summary>
        private void UpdatesCollector_UpdatesAppEventEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            UpdateFilterCombo();
        }

        private void _dateTimeFromTo_FromToChanged(object sender, DateTimeFromToEventArgs data)
        {
            // Re-raises the inner control's range change unchanged apart from the sender.
            OnFromToChanged(data);
        }

        private void _filterComboBox_TextChanged(object sender, EventArgs e)
        {
            // Text equal to the placeholder maps to an empty filter and disables the clear button.
            // Any other text, including an empty box, is passed on as the filter.
            _clearFilterTabButton.Enabled = !_filterComboBox.Text.Equals(Localized.Resources.Properties.Resources.HistoryCenterToolbar_FilterDropDown_DropDownItemText); 
            // For example, the placeholder text gives "", while a source name is passed through as
            // it stands.
            string filter = _filterComboBox.Text.Equals(Localized.Resources.Properties.Resources.HistoryCenterToolbar_FilterDropDown_DropDownItemText) ? string.Empty : _filterComboBox.Text;
            

            // Raised on every text change, including typing, not only when an item is picked.
            OnFilterChanged(filter, FilterType.AppEventSource);

        }

        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            // Sends the command id together with this control's Name, and does nothing if no menu
            // control exists.
            if (AppForm.MenuControl != null)
                AppForm.MenuControl.ExecuteCommand(Name, id);
        }

        private void OnAddAppEventButtonClick(object sender, string descr, string id)
        {
            // The using block disposes the dialog once it closes, whatever the result.
            using (DEBUGAddAppEventDialog frm = new DEBUGAddAppEventDialog())
            {
                // Any result other than OK writes nothing.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // A copy count of zero or less writes nothing.
                    for (int i = 0; i < frm.NumberOfCopies; i++)
                    {
                        // Every copy repeats the same source and message.
                        _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(frm.Source, frm.Message);
                    }
                }
            }
        }

        private void OnClearFilterToolBarButtonClick(object sender, string descr, string id)
        {
            // Setting the text raises TextChanged, which raises FilterChanged with an empty
            // filter.
            _filterComboBox.Text = Localized.Resources.Properties.Resources.HistoryCenterToolbar_FilterDropDown_DropDownItemText;
            // Also covers the case where the text already equals the placeholder; assigning
            // identical text raises no TextChanged, so the handler would not disable the button.
            _clearFilterTabButton.Enabled = false;
        }

        private void SetButtonSizeAndText(string buttonText)
        {
            SizeF stringSize;
            // The Graphics object is only needed for measuring and is disposed straight after.
            using (Graphics g = this.CreateGraphics())
            {
                // Measured with the button's own font so the width fits the text as drawn.
                stringSize = g.MeasureString(buttonText, _btnClearAll.Font);
            }
            // Width is the measured text plus 36, but never below 98. For example, 80.4 measured
            // gives 116, while 50 gives 86 and so stays 98.
            int newWidth = (int)stringSize.Width + 36;
            int width = newWidth > 98 ? newWidth : 98;
            _btnClearAll.Text = buttonText;
            // Only the width changes; the height set at creation is kept.
            _btnClearAll.Size = new Size(width, _btnClearAll.Height);
            // The group is kept 2 pixels wider than its button, matching the 100 and 98 set at
            // creation.
            _btnGroupClearHistory.Size = new Size(width + 2, _btnGroupClearHistory.Height);
        }

        public void RefreshToolBar()
        {
            // Reads the resource again, so the button takes the current resource text and is
            // resized to fit it.
            SetButtonSizeAndText(Properties.Resources.System_HistoryCenter_ClearHistoryToolbarButtonText);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose; base.Dispose
            // disposes the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every position and size is a fixed pixel value. With AutoScaleMode.None, nothing is
        /// rescaled for other DPI or font settings.
        /// </summary>
        private void InitializeComponent()
        {
            _filterPicture = new PictureBox();
            _dateTimeFromTo = new DateTimeFromTo();
            _filterComboBox = new QuarorioSeparatorComboBox();
            _filterButtonGroup = new QuarorioButtonGroup();
            _quarorioButtonGroupAddAppEvent = new QuarorioButtonGroup();
            _btnGroupClearHistory = new QuarorioButtonGroup();
            ((ISupportInitialize)_filterPicture).BeginInit();
            SuspendLayout();

            _filterPicture.BackgroundImage = Resources.search_display_show;
            _filterPicture.BackgroundImageLayout = ImageLayout.Center;
            _filterPicture.ImeMode = ImeMode.NoControl;
            _filterPicture.Location = new Point(796, 5);
            _filterPicture.Margin = new Padding(3, 5, 5, 3);
            _filterPicture.Name = "_filterPicture";
            _filterPicture.Size = new Size(16, 16);
            _filterPicture.TabIndex = 12;
            _filterPicture.TabStop = false;

            _dateTimeFromTo.Location = new Point(103, 0);
            _dateTimeFromTo.MaximumSize = new Size(18700, 29);
            _dateTimeFromTo.MinimumSize = new Size(0, 29);
            _dateTimeFromTo.Name = "_dateTimeFromTo";
            _dateTimeFromTo.Size = new Size(690, 29);
            _dateTimeFromTo.TabIndex = 15;

            _filterComboBox.AutoAdjustItemHeight = false;
            _filterComboBox.AutoSizeDropDownWidth = true;
            _filterComboBox.BackColor = Color.White;
            _filterComboBox.ForeColor = Color.Black;
            _filterComboBox.Location = new Point(820, 3);
            _filterComboBox.Name = "_filterComboBox";
            _filterComboBox.ParentDatagridViewRowIndex = 0;
            _filterComboBox.SeparatorColor = SystemColors.ControlDark;
            _filterComboBox.SeparatorHeight = 1;
            _filterComboBox.SeparatorMargin = new Padding(1, 0, 1, 0);
            _filterComboBox.SeparatorStyle = DashStyle.Solid;
            _filterComboBox.ShowToolTip = true;
            _filterComboBox.Size = new Size(200, 21);
            _filterComboBox.TabIndex = 14;
            _filterComboBox.UseBackColorForDisabledState = false;

            _filterButtonGroup.FrameColor = Color.FromArgb(136, 155, 172);
            _filterButtonGroup.InnerShadowColor = Color.FromArgb(124, 140, 156);
            _filterButtonGroup.Location = new Point(1026, 2);
            _filterButtonGroup.Margin = new Padding(3, 3, 10, 3);
            _filterButtonGroup.Name = "_filterButtonGroup";
            _filterButtonGroup.OuterShadowColor = Color.FromArgb(224, 233, 242);
            _filterButtonGroup.Padding = new Padding(0, 0, 3, 2);
            _filterButtonGroup.Size = new Size(22, 23);
            _filterButtonGroup.TabIndex = 13;
            _filterButtonGroup.TabStop = false;

            _quarorioButtonGroupAddAppEvent.AutoSize = true;
            _quarorioButtonGroupAddAppEvent.FrameColor = Color.FromArgb(136, 155, 172);
            _quarorioButtonGroupAddAppEvent.InnerShadowColor = Color.FromArgb(124, 140, 156);
            _quarorioButtonGroupAddAppEvent.Location = new Point(1058, 1);
            _quarorioButtonGroupAddAppEvent.Margin = new Padding(0, 0, 10, 0);
            _quarorioButtonGroupAddAppEvent.Name = "_quarorioButtonGroupAddAppEvent";
            _quarorioButtonGroupAddAppEvent.OuterShadowColor = Color.FromArgb(224, 233, 242);
            _quarorioButtonGroupAddAppEvent.Padding = new Padding(0, 0, 2, 2);
            _quarorioButtonGroupAddAppEvent.Size = new Size(150, 27);
            _quarorioButtonGroupAddAppEvent.TabIndex = 5;
            _quarorioButtonGroupAddAppEvent.TabStop = false;
            _quarorioButtonGroupAddAppEvent.Visible = false;

            _btnGroupClearHistory.AutoSize = true;
            _btnGroupClearHistory.FrameColor = Color.FromArgb(136, 155, 172);
            _btnGroupClearHistory.InnerShadowColor = Color.FromArgb(124, 140, 156);
            _btnGroupClearHistory.Location = new Point(0, 0);
            _btnGroupClearHistory.Margin = new Padding(0, 0, 10, 0);
            _btnGroupClearHistory.Name = "_btnGroupClearHistory";
            _btnGroupClearHistory.OuterShadowColor = Color.FromArgb(224, 233, 242);
            _btnGroupClearHistory.Padding = new Padding(0, 0, 2, 2);
            _btnGroupClearHistory.Size = new Size(100, 27);
            _btnGroupClearHistory.TabIndex = 4;
            _btnGroupClearHistory.TabStop = false;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(223, 233, 242);
            Controls.Add(_dateTimeFromTo);
            Controls.Add(_filterComboBox);
            Controls.Add(_filterButtonGroup);
            Controls.Add(_filterPicture);
            Controls.Add(_quarorioButtonGroupAddAppEvent);
            Controls.Add(_btnGroupClearHistory);
            Font = new Font("Verdana", 8.25f);
            Name = "SystemHistoryCenterToolbar";
            Size = new Size(1224, 29);
            ((ISupportInitialize)_filterPicture).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
