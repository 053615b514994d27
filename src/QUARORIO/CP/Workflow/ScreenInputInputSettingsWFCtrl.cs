using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Definitions;
using QUARORIO.Types;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// Workflow Input (Normal) dialog section to manage one bit optimizer settings.
    /// </summary>    
    [QUARORIOContextHelp("29")]
    public partial class ScreenInputInputSettingsWFCtrl : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        /// <summary>
        /// Min value for format in mm
        /// </summary>
        private const double _minFormatValue = 5.0;

        /// <summary>
        /// Max value for format in mm
        /// </summary>
        private const double _maxFormatValue = 120.0;

        /// <summary>
        /// The amount of centimeter in one inch unit..
        /// </summary>
        private const double _cmPerInch = 2.54;

        /// <summary>
        /// The verdana font family name.
        /// </summary>
        private const string _verdanaFont = "Verdana";

        private QuarorioScreenSetListView mScreenSetListView;
        private Guid _controlID;

        private List<UpdateGroup> _groupIDList;

        private bool _uiCheckerEnable;

        private IDialogController<IWorkflowElement> _dialogController;

        /// <summary>
        /// The control ID.
        /// </summary>
        public Guid ControlID
        {
            get { return _controlID; }
        }
        /// <summary>
        /// Gets or Sets the UpdateGroup list of dialog
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        /// <summary>
        /// Gets or Sets if UI Checker state is enabled or disabled
        /// </summary>
        public bool UICheckerEnable
        {
            get { return _uiCheckerEnable; }
            set { _uiCheckerEnable = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIO.CP.Workflow.ScreenInputInputSettingsWFCtrl"/> class.
        /// </summary>
        public ScreenInputInputSettingsWFCtrl()
        {
            // The UI checker starts disabled, and each instance gets its own ControlID.
            _uiCheckerEnable = false;
            _controlID = Guid.NewGuid();
            // Register to group IDs
            _groupIDList = new List<UpdateGroup>() { UpdateGroup.Screen_Input };
            _groupIDList.Add(UpdateGroup.Screen_Input_Settings);

            InitializeComponent();
        }

        /// <summary>
        /// Init dialog controller. Perform setup of child items.
        /// </summary>
        /// <param name="iController">The dialog controller instance.</param>
        public void Init(IDialogController<QUARORIO.Types.IWorkflowElement> iController)
        {
            _dialogController = iController;
            SetupScreenSetListView();

            // UpdateUI runs before the combos are refilled. It only reads radio button states, so
            // the order does not matter here.
            UpdateUI();
            // The designer adds plain localized strings to both combos. SetupSearchCombo replaces
            // them with ComboItem<HFSearchMode> entries, and GetSearchComboValue and
            // SetSearchComboValue cast items to that type. This call must therefore come before
            // any selection is read or written.
            SetupSearchCombo(mAutoSearchProcessColoursComboBox);
            SetupSearchCombo(mAutoSearchSpotColorComboBox);

            this.SetupAdminMode();
        }

        /// <summary>
        /// Activates this instance. Log-in gui updater.
        /// </summary>
        public void Activate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {                
                // Logging in makes the GUI updater deliver UpdateData calls to this page while it
                // is active.
                _dialogController.GUIUpdater.LogIn(this);
                
                // Put focus to control, if already not has one
                if (!Focused && CanFocus)
                    Focus();
            }
        }

        /// <summary>
        /// Log out gui updater.
        /// </summary>
        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {                
                // After logging out, the page no longer receives updates until Activate is called
                // again.
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        /// <summary>
        /// Update control data.
        /// </summary>
        /// <param name="filter">Collection of DataSet.ID's. When null, do full update.</param>
        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored, and every call reloads the whole page from the workflow.
            RefreshControls(this, new EventArgs());
        }

        /// <summary>
        /// Invokes Method that Refreshes controls data, in control thread
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeFlag = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            // A null result means the window handle does not exist yet. The refresh is postponed
            // until HandleCreated fires, and that handler removes itself after it runs.
            if (!invokeFlag.HasValue) // control not initialized jet
            {
                // wait until init and call then
                this.HandleCreated += new EventHandler(ScreenInputInputSettingsWFCtrlHandleCreated);
                return;
            }

            if (invokeFlag == true)
            {
                // BeginInvoke queues the refresh on the control's thread and returns at once. The
                // refresh therefore runs after the caller has continued, not during this call.
                this.BeginInvoke(new EventHandler(RefreshControls), new Object[] { sender, e });
                return;
            }
            RefreshControls();
        }

        /// <summary>
        /// Refreshes the page
        /// </summary>
        private void RefreshControls()
        {
            var wf = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (wf != null)
            {
                // Detach the handlers before loading values from the workflow. Setting Checked and
                // SelectedItem raises these events, and they would write the values straight back
                // into the workflow being edited. They are reattached at the end in the same
                // order.
                mAutoSearchProcessColoursRadioButton.CheckedChanged -= new EventHandler(this.ProcessColoursRadioButtonsCheckedChanged);
                mAutoSearchSpotColoursRadioButton.CheckedChanged -= new EventHandler(this.SpotColoursRadioButtonsCheckedChanged);
                mAutoSearchProcessColoursComboBox.SelectedIndexChanged -= new EventHandler(this.ProcessColoursComboBoxSelectedIndexChanged);
                mAutoSearchSpotColorComboBox.SelectedIndexChanged -= new EventHandler(this.SpotColorComboBoxSelectedIndexChanged);
                mScreenSetListView.OnAngleChanged -= new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewAngleChanged);
                mScreenSetListView.OnFormatChanged -= new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewFormatChanged);

                mAutoSearchProcessColoursRadioButton.Checked = wf.OneBitSearchModes.UseAutoSearchMode;
                mCustomProcessColoursRadioButton.Checked = !wf.OneBitSearchModes.UseAutoSearchMode;

                mAutoSearchSpotColoursRadioButton.Checked = wf.OneBitSearchModes.UseAutoSearchModeSpotcolor;
                mUseSpotAsSolidRadioButton.Checked = !wf.OneBitSearchModes.UseAutoSearchModeSpotcolor;

                SetSearchComboValue(wf.OneBitSearchModes.AutoSearchMode, mAutoSearchProcessColoursComboBox);
                SetSearchComboValue(wf.OneBitSearchModes.AutoSearchModeSpotcolor, mAutoSearchSpotColorComboBox);

                this.UpdateScreenSetListView(wf);

                this.UpdateUI();

                mAutoSearchProcessColoursRadioButton.CheckedChanged += new EventHandler(this.ProcessColoursRadioButtonsCheckedChanged);
                mAutoSearchSpotColoursRadioButton.CheckedChanged += new EventHandler(this.SpotColoursRadioButtonsCheckedChanged);
                mAutoSearchProcessColoursComboBox.SelectedIndexChanged += new EventHandler(this.ProcessColoursComboBoxSelectedIndexChanged);
                mAutoSearchSpotColorComboBox.SelectedIndexChanged += new EventHandler(this.SpotColorComboBoxSelectedIndexChanged);
                mScreenSetListView.OnAngleChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewAngleChanged);
                mScreenSetListView.OnFormatChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewFormatChanged);
            }
        }

        /// <summary>
        /// Setups admin mode.
        /// </summary>
        private void SetupAdminMode()
        {            
          // Outside admin mode the whole page is disabled, and the settings cannot be changed from
          // here.
          this.Enabled = _dialogController.CPSystem.AdminMode;
          mScreenSetPanel.Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// Setups the screen set list view.
        /// </summary>
        private void SetupScreenSetListView()
        {
            mScreenSetListView = new QuarorioScreenSetListView(false);

            mScreenSetListView.AlternateItemBackColor = Color.FromArgb(239, 239, 239);
            mScreenSetListView.AngleReadOnly = false;
            mScreenSetListView.DividerColor = Color.FromArgb(243, 246, 251);
            mScreenSetListView.DividerWidth = 1;
            mScreenSetListView.Dock = DockStyle.Fill;
            mScreenSetListView.FormatReadOnly = false;
            mScreenSetListView.HeaderColor = Color.FromArgb(181, 203, 224);
            mScreenSetListView.HeaderHeight = 25;
            mScreenSetListView.HeaderTextColor = Color.Black;
            // The header font size is given in pixels, so it does not scale with screen DPI.
            mScreenSetListView.HeaderTextFont = new Font(_verdanaFont, 11, FontStyle.Bold, GraphicsUnit.Pixel);

            mScreenSetListView.ItemBackColor = Color.FromArgb(255, 255, 255);

            // The screen size is limited to 9–300 and the angle to 0–89.5 degrees for every row.
            mScreenSetListView.MaxScreenSize = 300;
            mScreenSetListView.MinScreenSize = 9;
            mScreenSetListView.MaxAngle = 89.5;
            mScreenSetListView.MinAngle = 0;
            mScreenSetListView.TabStop = false;
            mScreenSetListView.TabIndex = 6;                

            this.mScreenSetPanel.Controls.Add(mScreenSetListView);

            // The list always has exactly four rows, each with a fresh Guid. A channel is matched
            // to its row by index, so the rows must stay in the same order as ScreenChannelList.
            for (int i = 0; i < 4; i++)
            {
                ScreenSetListViewItem screenListItem = new ScreenSetListViewItem();
                screenListItem.AngleEditModeStyle = ScreenSetParameterAngleSubItem.AngleEditMode.Combo;
                screenListItem.Id = Guid.NewGuid();
                mScreenSetListView.AddScreenParameterItem(screenListItem);
            }

            mScreenSetListView.OnAngleChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(ScreenSetListViewAngleChanged);
            mScreenSetListView.OnFormatChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(ScreenSetListViewFormatChanged);
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        private void UpdateUI()
        {
            // Each search mode combo is usable only while its auto search radio button is checked.
            // The channel list is usable only while custom process colours is checked.
            mAutoSearchSpotColorComboBox.Enabled = mAutoSearchSpotColoursRadioButton.Checked;
            mAutoSearchProcessColoursComboBox.Enabled = mAutoSearchProcessColoursRadioButton.Checked;
            mScreenSetListView.Enabled = mCustomProcessColoursRadioButton.Checked;
        }

        /// <summary>
        /// Setups the search combo box
        /// </summary>
        /// <param name="iCombo">The combo to setup.</param>
        private void SetupSearchCombo(ComboBox iCombo)
        {
            // Clearing first keeps the combo from holding both the designer strings and the typed
            // items. The typed items then appear once each, in enum declaration order.
            iCombo.Items.Clear();

            Array values = Enum.GetValues(typeof(HFSearchMode));

            foreach (HFSearchMode val in values)
            {                
                string name = GetSearchModeDisplayString(val);

                ComboItem<HFSearchMode> comboItem = new ComboItem<HFSearchMode>(val, name);
                
                iCombo.Items.Add(comboItem);
            }
        }

        /// <summary>
        /// Gets the search combo value.
        /// </summary>
        /// <param name="iCombo">The combo instance.</param>
        /// <returns>Value of combo</returns>
        private HFSearchMode GetSearchComboValue(ComboBox iCombo)
        {
            // With nothing selected, the combo reports StandartMode. The workflow receives that
            // value instead of an empty one.
            HFSearchMode hfSearchMode = HFSearchMode.hfsmStandard;

            ComboItem<HFSearchMode> selectedItem = (ComboItem<HFSearchMode>)iCombo.SelectedItem;

            if (selectedItem != null)
            { 
                hfSearchMode = selectedItem.ID;
            }

            return hfSearchMode;
        }

        /// <summary>
        /// Sets the value of search mode type control.
        /// </summary>
        /// <param name="iHfSearchMode">The search mode.</param>
        /// <param name="iCombo">The target control.</param>
        private void SetSearchComboValue(HFSearchMode iHfSearchMode, ComboBox iCombo)
        {
            // If no item carries the requested mode, the current selection is left unchanged. The
            // combo may then show a value that differs from the workflow.
            foreach (ComboItem<HFSearchMode> item in iCombo.Items)
            {
                if (item.ID == iHfSearchMode)
                {
                    iCombo.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Update the content ScreenSetListView items
        /// </summary>
        /// <param name="iWorkflow">The workflow.</param>
        private void UpdateScreenSetListView(IWorkflow iWorkflow)
        {
            // The loop walks the workflow's channel list. Rows past the end of the list are not
            // touched.
            for (int i = 0; i < iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList.Count; i++)
            {
                // A null row means the list has more channels than rows, and that channel is
                // skipped.
                ScreenSetListViewItem screenListItem = mScreenSetListView.GetScreenParameterItem(i);
                if (screenListItem != null)
                {
                    // For a null channel the row keeps the values it already had, but it is still
                    // made visible.
                    if (iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[i] != null)
                    { 
                        this.UpdateScreenSetListViewItem(iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[i], screenListItem);
                    }
                    screenListItem.ScreenColourVisible = true;
                    mScreenSetListView.UpdateScreenParameterItem(screenListItem);
                }
            }
        }

        /// <summary>
        /// Updates an spcific ScreenSetListView item.
        /// </summary>
        /// <param name="iScreenSetChannel">The target screen channel.</param>
        /// <param name="iScreenSetListViewItem">The screen set list view item.</param>
        private void UpdateScreenSetListViewItem(IScreenSetChannel iScreenSetChannel, ScreenSetListViewItem iScreenSetListViewItem)
        {        
            iScreenSetListViewItem.AngleValue = iScreenSetChannel.NominalScreenAngle;
            iScreenSetListViewItem.ColourName = iScreenSetChannel.ChannelName;
            iScreenSetListViewItem.DotShape = iScreenSetChannel.DotForm;
            iScreenSetListViewItem.FormatUnit = iScreenSetChannel.Unit;
            // Millimetre channels accept a format from 5 to 120. For any other unit both limits
            // are multiplied by the centimetres-per-inch factor, giving 5 × 2.54 = 12.7 and 120 ×
            // 2.54 = 304.8.
            if (iScreenSetListViewItem.FormatUnit == ScreenSizeUnit.MM)
            {
                iScreenSetListViewItem.MinFormatValue = _minFormatValue;
                iScreenSetListViewItem.MaxFormatValue = _maxFormatValue;
            }
            else // setup values for imperial
            {
                iScreenSetListViewItem.MinFormatValue = _minFormatValue * _cmPerInch;
                iScreenSetListViewItem.MaxFormatValue = _maxFormatValue * _cmPerInch;
            }
            // FormatValue is set after the min and max values, so the new range is in place when
            // the frequency is applied.
            iScreenSetListViewItem.FormatValue = iScreenSetChannel.NominalScreenFrequency;
            iScreenSetListViewItem.ScreenColour = iScreenSetChannel.ShowColor;
        }

        /// <summary>
        /// Gets the search mode display string.
        /// </summary>
        /// <param name="iHfSearchMode">The hf search mode.</param>
        /// <returns>The string for search mode</returns>
        private string GetSearchModeDisplayString(HFSearchMode iHfSearchMode)
        {
            string result = string.Empty;

            switch (iHfSearchMode)
            {
                case HFSearchMode.hfsmStandard:
                    result = Resources.Dialogs_Workflow_ScreenSerchMode_Standard;
                break;
                case HFSearchMode.hfsmFull:
                    result = Resources.Dialogs_Workflow_ScreenSerchMode_FullSize;
                    break;
                case HFSearchMode.hfsmAdaptive:
                    result = Resources.Dialogs_Workflow_ScreenSerchMode_Adaptive;
                    break;
                default:
                    // An enum value without a localized text is shown by its enum name, so a newly
                    // added mode still appears in the list.
                    result = iHfSearchMode.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Handles the Created event of the ScreenInputInputSettingsWFCtrl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ScreenInputInputSettingsWFCtrlHandleCreated(object sender, EventArgs e)
        {
            this.HandleCreated -= new EventHandler(this.ScreenInputInputSettingsWFCtrlHandleCreated);
            RefreshControls();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the ProcessColoursRadioButtons control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ProcessColoursRadioButtonsCheckedChanged(object sender, EventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                // The radio button's state is written directly into the workflow. Afterwards, only
                // the auto search radio's Checked value is stored, and its pair is implied as the
                // opposite.
                workflow.OneBitSearchModes.UseAutoSearchMode = mAutoSearchProcessColoursRadioButton.Checked;
            }

            // Refresh the enabled states so the combo and the channel list follow the new choice
            // at once.
            UpdateUI();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the SpotColoursRadioButtons control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void SpotColoursRadioButtonsCheckedChanged(object sender, EventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                // Only the auto search flag is stored. The solid spot option is simply that flag
                // set to false.
                workflow.OneBitSearchModes.UseAutoSearchModeSpotcolor = mAutoSearchSpotColoursRadioButton.Checked;
            }

            UpdateUI();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ProcessColoursComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ProcessColoursComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                // The selected mode is written to the workflow as soon as the selection changes.
                // There is no separate apply step.
                workflow.OneBitSearchModes.AutoSearchMode = this.GetSearchComboValue(mAutoSearchProcessColoursComboBox);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the SpotColorComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void SpotColorComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                workflow.OneBitSearchModes.AutoSearchModeSpotcolor = this.GetSearchComboValue(mAutoSearchSpotColorComboBox);
            }
        }

        /// <summary>
        /// Handles the OnFormatChanged event of the ScreenSetListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScreenSetParameterEventArgs" /> instance containing the event data.</param>
        private void ScreenSetListViewFormatChanged(object sender, ScreenSetParameterEventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                // Events for an id that does not belong to a row are ignored, and the workflow is
                // left unchanged.
                ScreenSetListViewItem screenItem = mScreenSetListView.GetScreenParameterItem(e.ChannelId);
                if (screenItem != null)
                {
                    // The row's position is used as the channel index in the screen set. This
                    // relies on rows and channels sharing one order, which is set up by the loop
                    // that adds the rows.
                    int channelIndex = mScreenSetListView.GetScreenParameterItemIndex(e.ChannelId);
                    IScreenSet set = workflow.OneBitSearchModes.ScreenSetOneBit;
                    // The new frequency goes straight into the workflow's one-bit screen set at
                    // the row's channel index.
                    set.SetNominalScreenFrequency(channelIndex, screenItem.FormatValue);
                }
            }
        }

        /// <summary>
        /// Handles the OnAngleChanged event of the ScreenSetListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScreenSetParameterEventArgs" /> instance containing the event data.</param>
        private void ScreenSetListViewAngleChanged(object sender, ScreenSetParameterEventArgs e)
        {
            IWorkflow workflow = _dialogController.SelectionProvider.DataRoot as IWorkflow;
            if (workflow != null)
            {
                ScreenSetListViewItem screenItem = mScreenSetListView.GetScreenParameterItem(e.ChannelId);
                if (screenItem != null)
                {
                    int channelIndex = mScreenSetListView.GetScreenParameterItemIndex(e.ChannelId);
                    IScreenSet set = workflow.OneBitSearchModes.ScreenSetOneBit;
                    // The new angle goes straight into the workflow's one-bit screen set at the
                    // row's channel index.
                    set.SetNominalScreenAngle(channelIndex, screenItem.AngleValue);
                }
            }
        }

        /// <summary>
        /// Processes the command key.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="keyData">The key data.</param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so parent controls do not also open help.
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Detach the same handlers that RefreshControls attaches before the components are
                // disposed.
                mAutoSearchProcessColoursRadioButton.CheckedChanged -= new EventHandler(this.ProcessColoursRadioButtonsCheckedChanged);
                mAutoSearchSpotColoursRadioButton.CheckedChanged -= new EventHandler(this.SpotColoursRadioButtonsCheckedChanged);
                mAutoSearchProcessColoursComboBox.SelectedIndexChanged -= new EventHandler(this.ProcessColoursComboBoxSelectedIndexChanged);
                mAutoSearchSpotColorComboBox.SelectedIndexChanged -= new EventHandler(this.SpotColorComboBoxSelectedIndexChanged);
                mScreenSetListView.OnAngleChanged -= new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewAngleChanged);
                mScreenSetListView.OnFormatChanged -= new ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetListViewFormatChanged);

                // Clearing DataSource drops any binding the combos hold before they are disposed.
                mAutoSearchProcessColoursComboBox.DataSource = null;
                mAutoSearchSpotColorComboBox.DataSource = null;

#region Disposing

                components.Dispose();
#endregion

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This exposes the window handle state through IControlExtender. Callers can then wait for
        /// HandleCreated in the same way RefreshControls does.
        /// </summary>
        bool IControlExtender.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        event EventHandler IControlExtender.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }
    }
}
