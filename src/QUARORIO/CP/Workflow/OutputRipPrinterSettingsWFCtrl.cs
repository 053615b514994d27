/*
 * Shows and edits the RIP output mode, the screen set and the per-channel screen parameters of the
 * IWorkflow that the dialog controller's selection provider exposes as its data root. Init must
 * run first: it stores the controller and fills both combo boxes once, from two fixed enum values
 * and the system screen set pool. RefreshControls copies the workflow's RipSettings into the
 * controls with the change handlers detached, so that loading values writes nothing back. Edits
 * flow the other way: each handler re-reads DataRoot, casts it to IWorkflow and writes the new
 * value into RipSettings, and the controls change only on the next refresh.
 * _nominalToScreenAngleMap is shared state, built by GetAngleValues during a refresh and read by
 * the angle-change handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.Boundaries;
using QUARORIO.Types;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Validation;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Localized.Resources.Properties;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("35")]
    public partial class OutputRipPrinterSettingsWFCtrl : UserControl, QUARORIO.CP.Boundaries.IDialogControlInit<QUARORIO.Types.IWorkflowElement>, IControlExtender
    {
        private Guid _pdfFilter = new Guid("19463b3b-efba-414e-8e89-b2407c25781e");
        private Guid _psFilter = new Guid("7e8b17e5-54e8-47ef-a1fb-66c60466f59c");

        /// <summary>
        /// Screen frequency bounds used as they stand for lpcm items; UpdateScreenSetListViewItem
        /// scales both by CM_PER_INCH for every other unit.
        /// </summary>
        const double MIN_FORMAT_VALUE = 5d;
        const double MAX_FORMAT_VALUE = 120d;
        const double CM_PER_INCH = 2.54;

        /// <summary>
        /// A new Guid per instance, so two instances of this control never share an ID.
        /// </summary>
        private Guid mControlID;
        /// <summary>
        /// Holds only UpdateGroup.RIP after construction; the setter can replace the whole list.
        /// </summary>
        private List<UpdateGroup> mGroupIDList;
        private bool mUiCheckerEnable;
        /// <summary>
        /// Null until Init runs; UpdateData, SetupAdminMode and every workflow handler dereference
        /// it without a null check.
        /// </summary>
        private IDialogController<IWorkflowElement> mDialogController;

        /// <summary>
        /// Maps each distinct nominal angle of the last screen set found by GetAngleValues to that
        /// channel's real ScreenAngle.
        /// </summary>
        private Dictionary<double, double> _nominalToScreenAngleMap;

        #region IDialogControl Members

        /// <summary>
        /// Fixed for the lifetime of the instance; there is no setter.
        /// </summary>
        public System.Guid ControlID
        {
            get { return mControlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return mGroupIDList; }
            set { mGroupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return mUiCheckerEnable; }
            set { mUiCheckerEnable = value; }
        }

        #endregion

        public OutputRipPrinterSettingsWFCtrl()
        {
            mUiCheckerEnable = false;
            mControlID = Guid.NewGuid();
            mGroupIDList = new List<UpdateGroup>();
            mGroupIDList.Add(UpdateGroup.RIP);

            _nominalToScreenAngleMap = new Dictionary<double, double>();

            // The palette colours are set after InitializeComponent because the list view exists
            // only from then on, and they override the designer's header and alternate row
            // colours.
            this.InitializeComponent();

            mScreenSetParameterListView.AlternateItemBackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CarbonGray);
            mScreenSetParameterListView.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.SeaFoamGreen);
        }

        #region IDialogControl Members

        /// <summary>
        /// Goes through the thread-checking RefreshControls overload, so it may be called from a
        /// worker thread or before the window handle exists.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        /// <summary>
        /// SetupScreenSetCombo runs only here, so screen sets added to the pool later appear only
        /// after another Init. Afterwards, the screen frequency column is made read-only and the
        /// PostScript checkbox is hidden, although the designer sets them otherwise.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> iController)
        {
            mDialogController = iController;

            SetupRipOutputCombo();
            SetupScreenSetCombo();

            mScreenSetParameterListView.FormatReadOnly = true;
            mIgnorePostscriptScreeningFromFileCheckBox.Visible = false;
        }

        /// <summary>
        /// Does nothing when there is no controller or GUIUpdater; focus is taken only if the
        /// control can accept it.
        /// </summary>
        public void Activate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                mDialogController.GUIUpdater.LogIn(this);

                if (Focused == false && CanFocus)
                {
                    Focus();
                }
            }
        }

        /// <summary>
        /// Also called from Dispose, so the control leaves the GUIUpdater before its components are
        /// released.
        /// </summary>
        public void DeActivate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                mDialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        #region Controls' Methods

        /// <summary>
        /// A null result from the invoke check is handled as having no handle yet: the refresh
        /// waits for HandleCreated. True marshals the call to the UI thread, and false refreshes at
        /// once.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            bool? lvNeedsInvoke = InvokeCheck.InvokeRequiredShort(this);
            if (lvNeedsInvoke == null)
            {
                HandleCreated += OutputRipPrinterSettingsWFCtrlHandleCreated;
                return;
            }

            if (lvNeedsInvoke == true)
            {
                // BeginInvoke queues the same overload asynchronously; on the UI thread the check
                // then yields false and the inner refresh runs.
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, e });
                return;
            }

            RefreshControls();
        }

        /// <summary>
        /// When DataRoot is not an IWorkflow the controls keep their values, but the admin-mode
        /// enabling below still runs.
        /// </summary>
        private void RefreshControls()
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                // Unreg event handlers
                mRipOutputComboBox.SelectedIndexChanged -= RipOutputComboBoxSelectedIndexChanged;
                // Setting SelectedItem or SelectedIndex in code raises SelectedIndexChanged. For
                // example, when SetScreenSetComboBoxValue falls back to index 0, an attached
                // handler would clear RipChannels and switch the workflow's screen set.
                // OnItemSelected and OnItemDeselected stay attached, and they only call UpdateUI.
                mScreenSetComboBox.SelectedIndexChanged -= ScreenSetComboBoxSelectedIndexChanged;
                mIgnorePostscriptScreeningFromFileCheckBox.CheckedChanged -= IgnorePostscriptScreeningFromFileCheckBoxCheckedChanged;
                mScreenSetParameterListView.OnFormatChanged -= ScreenSetParameterItemFormatChanged;
                mScreenSetParameterListView.OnAngleChanged -= ScreenSetParameterItemAngleChanged;

                // The output mode combo must hold its value before UpdateUI, because UpdateUI
                // reads the mode from the combo and not from the workflow.
                SetRipOutputComboBoxValue(lvWorkflow.RipSettings.RipOutputMode);
                SetScreenSetComboBoxValue(lvWorkflow.RipSettings.ScreenSet);
                UpdateScreenSetParameterListView(lvWorkflow);

                // Runs after the list view is rebuilt, so the add and remove buttons see the final
                // item count and selection.
                UpdateUI();

                // Rereg event handlers
                mRipOutputComboBox.SelectedIndexChanged += RipOutputComboBoxSelectedIndexChanged;
                mScreenSetComboBox.SelectedIndexChanged += ScreenSetComboBoxSelectedIndexChanged;
                mIgnorePostscriptScreeningFromFileCheckBox.CheckedChanged += IgnorePostscriptScreeningFromFileCheckBoxCheckedChanged;
                mScreenSetParameterListView.OnFormatChanged += ScreenSetParameterItemFormatChanged;
                mScreenSetParameterListView.OnAngleChanged += ScreenSetParameterItemAngleChanged;

            }

            // Enabled false also disables every child control, making the page read-only outside
            // admin mode.
            SetupAdminMode();
        }

        private void SetupAdminMode()
        {
            Enabled = mDialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// Fills the combo in a fixed order, QUARORIORips first and then Printer, with labels from
        /// the enum's label attributes.
        /// </summary>
        private void SetupRipOutputCombo()
        {
            mRipOutputComboBox.Items.Clear();

            ComboItem<RipOutputMode> lvNewItem = new ComboItem<RipOutputMode>(RipOutputMode.QUARORIORips, QUARORIO.Tools.Attributes.QUARORIOLabelAttribute.GetLabelForEnumItem(RipOutputMode.QUARORIORips));
            mRipOutputComboBox.Items.Add(lvNewItem);

            lvNewItem = new ComboItem<RipOutputMode>(RipOutputMode.Printer, QUARORIO.Tools.Attributes.QUARORIOLabelAttribute.GetLabelForEnumItem(RipOutputMode.Printer));
            mRipOutputComboBox.Items.Add(lvNewItem);
        }

        /// <summary>
        /// If no item carries the given mode, the current selection is left as it was.
        /// </summary>
        private void SetRipOutputComboBoxValue(RipOutputMode iRipOutputMode)
        {
            foreach (ComboItem<RipOutputMode> lvItem in mRipOutputComboBox.Items)
            {
                if (lvItem.ID == iRipOutputMode)
                {
                    mRipOutputComboBox.SelectedItem = lvItem;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns Printer when nothing is selected, so UpdateUI then shows the screen set
        /// controls.
        /// </summary>
        private RipOutputMode GetRipOutputComboBoxValue()
        {
            RipOutputMode lvRipOutputMode = RipOutputMode.Printer;
            ComboItem<RipOutputMode> lvItem = (ComboItem<RipOutputMode>)mRipOutputComboBox.SelectedItem;
            if (lvItem != null)
            {
                lvRipOutputMode = lvItem.ID;
            }

            return lvRipOutputMode;
        }

        /// <summary>
        /// Each item's ID is the screen set's SetID and its Tag holds the screen set itself; a null
        /// pool list leaves the combo empty.
        /// </summary>
        private void SetupScreenSetCombo()
        {
            mScreenSetComboBox.Items.Clear();

            IEnumerable<IScreenSet> lvScreenSets = mDialogController.CPSystem.SystemPools.ScreenSetPool.ScreenSetList;
            if (lvScreenSets != null)
            {
                foreach (IScreenSet lvScreenSet in lvScreenSets)
                {
                    IComboItem lvNewItem = new ComboItem(lvScreenSet.SetID, lvScreenSet.ScreenSetName, lvScreenSet.ScreenSetName);
                    lvNewItem.Tag = lvScreenSet;

                    mScreenSetComboBox.Items.Add(lvNewItem);
                }
            }
        }

        /// <summary>
        /// An empty combo is left untouched. An ID missing from the combo selects the first item,
        /// but the workflow keeps the old ID because the handler is detached during refresh.
        /// </summary>
        private void SetScreenSetComboBoxValue(Guid ScreenSetId)
        {
            if (mScreenSetComboBox.Items.Count > 0)
            {
                bool lvItemFound = false;
                foreach (IComboItem lvItem in mScreenSetComboBox.Items)
                {
                    if (lvItem.ID == ScreenSetId)
                    {
                        mScreenSetComboBox.SelectedItem = lvItem;
                        lvItemFound = true;
                        break;
                    }
                }

                if (lvItemFound == false)
                {
                    mScreenSetComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Keeps one list item per RIP channel, at the same index, which the remove, angle and
        /// format handlers rely on. It also restores the previous selection by position: with six
        /// items, five channels and index 5 selected, the last item is removed and index 4 becomes
        /// selected.
        /// </summary>
        private void UpdateScreenSetParameterListView(IWorkflow iWorkflow)
        {
            //Get the index of the current item
            int lvSelectedItemIndex = -1;
            ScreenSetListViewItem lvSelected = mScreenSetParameterListView.CurrentScreenParameterItem;
            if (lvSelected != null)
            {
                lvSelectedItemIndex = mScreenSetParameterListView.GetScreenParameterItemIndex(lvSelected.Id);
            }

            //The number of items to add/remove
            int lvDeltaConcat = mScreenSetParameterListView.Count - iWorkflow.RipSettings.RipChannels.Count;

            if (lvDeltaConcat > 0)
            {
                // Removes only from the end, so the surviving items keep their positions and IDs.
                while (mScreenSetParameterListView.Count > iWorkflow.RipSettings.RipChannels.Count)
                {
                    ScreenSetListViewItem lvRemove = mScreenSetParameterListView.GetScreenParameterItem(mScreenSetParameterListView.Count - 1);
                    if (lvRemove != null)
                    {
                        mScreenSetParameterListView.RemoveScreenParameterItem(lvRemove.Id);
                    }
                }
            }
            else if (lvDeltaConcat < 0)
            {
                // Counts down from 0 to the negative delta: a delta of -3 adds three items, each
                // with a fresh Guid.
                for (int count = 0; count != lvDeltaConcat; count--)
                {
                    ScreenSetListViewItem lvNewItem = new ScreenSetListViewItem();
                    lvNewItem.Id = Guid.NewGuid();

                    mScreenSetParameterListView.AddScreenParameterItem(lvNewItem);
                }
            }

            // The angle choices come from the workflow's current screen set and are built once for
            // all items.
            ArrayList lvAngles = GetAngleValues(iWorkflow.RipSettings.ScreenSet);
            for (int count = 0; count < iWorkflow.RipSettings.RipChannels.Count; count++)
            {
                ScreenSetListViewItem lvItem = mScreenSetParameterListView.GetScreenParameterItem(count);
                if (lvItem != null)
                {
                    // An item whose channel is null keeps its earlier values but is still pushed
                    // back to the list view.
                    if (iWorkflow.RipSettings.RipChannels[count] != null)
                    {
                        UpdateScreenSetListViewItem(lvAngles, iWorkflow.RipSettings.RipChannels[count], lvItem);
                    }

                    mScreenSetParameterListView.UpdateScreenParameterItem(lvItem);
                }
            }

            if (lvSelectedItemIndex != -1 && mScreenSetParameterListView.Count > 0)
            {
                if (lvSelectedItemIndex < mScreenSetParameterListView.Count)
                {
                    mScreenSetParameterListView.SetSelectedItem(lvSelectedItemIndex);
                }
                else
                {
                    mScreenSetParameterListView.SetSelectedItem(mScreenSetParameterListView.Count - 1);
                }
            }
        }

        /// <summary>
        /// Copies the channel's angle, name, dot shape, unit, frequency and colour onto the list
        /// item, and gives it the full list of angle choices.
        /// </summary>
        private void UpdateScreenSetListViewItem(ArrayList iAngleValues, IScreenSetChannel iScreenSetChannel, ScreenSetListViewItem iScreenSetListViewItem)
        {
            iScreenSetListViewItem.AngleValue = iScreenSetChannel.NominalScreenAngle;
            iScreenSetListViewItem.AngleValues = (double[])iAngleValues.ToArray(typeof(double));
            iScreenSetListViewItem.ColourName = iScreenSetChannel.ChannelName;
            iScreenSetListViewItem.DotShape = iScreenSetChannel.DotForm;
            iScreenSetListViewItem.FormatUnit = iScreenSetChannel.Unit;

            // Lpcm items get the 5 to 120 range. Any other unit has both bounds multiplied by 2.54,
            // giving 12.7 to 304.8.
            if (iScreenSetListViewItem.FormatUnit == ScreenSizeUnit.lpcm)
            {
                iScreenSetListViewItem.MinFormatValue = MIN_FORMAT_VALUE;
                iScreenSetListViewItem.MaxFormatValue = MAX_FORMAT_VALUE;
            }
            else
            {
                iScreenSetListViewItem.MinFormatValue = MIN_FORMAT_VALUE * CM_PER_INCH;
                iScreenSetListViewItem.MaxFormatValue = MAX_FORMAT_VALUE * CM_PER_INCH;
            }

            iScreenSetListViewItem.FormatValue = iScreenSetChannel.NominalScreenFrequency;
            iScreenSetListViewItem.ScreenColour = iScreenSetChannel.ShowColor;
            // True only for the four process colours tested by IsCmykColor.
            iScreenSetListViewItem.ScreenColourVisible = IsCmykColor(iScreenSetListViewItem.ScreenColour);
        }

        /// <summary>
        /// Returns the distinct nominal angles in channel order. For channels with nominal angles
        /// 15, 75, 0, 45 and 15 the result is [15, 75, 0, 45], and only the first channel with 15
        /// supplies the mapped ScreenAngle. An unknown screen set ID returns an empty list and
        /// leaves the map unchanged.
        /// </summary>
        private ArrayList GetAngleValues(Guid iScreenId)
        {
            ArrayList lvAngles = new ArrayList();

            IScreenSet lvScreenSet = mDialogController.CPSystem.SystemPools.ScreenSetPool.GetScreenSet(iScreenId);
            if (lvScreenSet != null)
            {
                _nominalToScreenAngleMap.Clear();

                foreach (IScreenSetChannel lvScreenSetChannel in lvScreenSet.ScreenChannelList)
                {
                    bool lvAddValue = true;
                    // Duplicates are found by exact double equality, so 15.0 and 15.0000001 both
                    // count as separate angles.
                    foreach (double lvExistingAngle in lvAngles)
                    {
                        if (lvExistingAngle == lvScreenSetChannel.NominalScreenAngle)
                        {
                            lvAddValue = false;
                        }
                    }

                    if (lvAddValue)
                    {
                        lvAngles.Add(lvScreenSetChannel.NominalScreenAngle);
                        _nominalToScreenAngleMap.Add(lvScreenSetChannel.NominalScreenAngle, lvScreenSetChannel.ScreenAngle);
                    }
                }
            }

            return lvAngles;
        }

        /// <summary>
        /// The screen set controls are disabled or hidden for QUARORIORips output and shown for
        /// Printer output. The remove button is enabled only for a selected non-process channel.
        /// </summary>
        private void UpdateUI()
        {
            // Visibility and enabling are computed from the controls, so this can run on selection
            // changes without reading the workflow.
            RipOutputMode lvRipOutputMode = GetRipOutputComboBoxValue();
            if (lvRipOutputMode == RipOutputMode.QUARORIORips)
            {
                mScreenSetComboBox.Enabled = false;
                mScreenSetParametersLabel.Visible = false;
                mScreenSetParameterListView.Visible = false;
                mAddScreenSetParameterButton.Visible = false;
                mRemoveScreenSetParameterButton.Visible = false;
            }
            else
            {
                mScreenSetComboBox.Enabled = true;
                mScreenSetParametersLabel.Visible = true;
                mScreenSetParameterListView.Visible = true;
                mAddScreenSetParameterButton.Visible = true;
                mRemoveScreenSetParameterButton.Visible = true;
            }

            ScreenSetListViewItem lvSelected = mScreenSetParameterListView.CurrentScreenParameterItem;
            if (lvSelected != null && IsCmykColor(lvSelected.ScreenColour) == false)
            {
                mRemoveScreenSetParameterButton.Enabled = true;
            }
            else
            {
                mRemoveScreenSetParameterButton.Enabled = false;
            }

            // Adding clones an existing channel, so with no items there is nothing to clone.
            if (mScreenSetParameterListView.Count == 0)
            {
                mAddScreenSetParameterButton.Enabled = false;
            }
            else
            {
                mAddScreenSetParameterButton.Enabled = true;
            }
        }

        /// <summary>
        /// Compares ARGB values, so a named colour and an equal FromArgb colour match; a different
        /// alpha does not.
        /// </summary>
        private bool IsCmykColor(Color iColor)
        {
            bool isCmykColor = false;

            if (iColor.ToArgb() == Color.Cyan.ToArgb()
                || iColor.ToArgb() == Color.Magenta.ToArgb()
                || iColor.ToArgb() == Color.Yellow.ToArgb()
                || iColor.ToArgb() == Color.Black.ToArgb())
            {
                isCmykColor = true;
            }

            return isCmykColor;
        }

        /// <summary>
        /// One-shot: it unsubscribes itself before refreshing. It calls the inner overload
        /// directly, since a handle now exists.
        /// </summary>
        private void OutputRipPrinterSettingsWFCtrlHandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= OutputRipPrinterSettingsWFCtrlHandleCreated;
            RefreshControls();
        }

        /// <summary>
        /// Choosing Printer also resets DontRipPhotoshopEps to false. This handler does not call
        /// UpdateUI, so visibility follows on a later refresh.
        /// </summary>
        private void RipOutputComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                lvWorkflow.RipSettings.RipOutputMode = GetRipOutputComboBoxValue();

                if (lvWorkflow.RipSettings.RipOutputMode == RipOutputMode.Printer)
                {
                    lvWorkflow.RipSettings.DontRipPhotoshopEps = false;
                }
            }
        }

        /// <summary>
        /// RipChannels are cleared only when a different screen set is chosen, so selecting the
        /// same set again keeps the edited channels.
        /// </summary>
        private void ScreenSetComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                IComboItem lvNewItem = (IComboItem)mScreenSetComboBox.SelectedItem;
                if (lvNewItem != null)
                {
                    if (lvWorkflow.RipSettings.ScreenSet != lvNewItem.ID)
                    {
                        lvWorkflow.RipSettings.RipChannels.Clear();
                        lvWorkflow.RipSettings.ScreenSet = lvNewItem.ID;
                    }
                }
            }
        }

        /// <summary>
        /// The workflow flag is written only while a screen set is selected; Init keeps this
        /// checkbox hidden.
        /// </summary>
        private void IgnorePostscriptScreeningFromFileCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                IComboItem lvNewItem = (IComboItem)mScreenSetComboBox.SelectedItem;
                if (lvNewItem != null)
                {
                    lvWorkflow.RipSettings.DontRipPhotoshopEps = mIgnorePostscriptScreeningFromFileCheckBox.Checked;
                }
            }
        }

        /// <summary>
        /// Needs at least four channels. It copies the channel four places from the end and names
        /// the copy after the new count: with four channels it clones index 0 and formats the name
        /// with "1"; with six it clones index 2 and uses "3".
        /// </summary>
        private void AddScreenSetParameterButtonClick(object sender, EventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null && lvWorkflow.RipSettings.RipChannels.Count >= 4)
            {
                // have to clone the object!!!!
                IScreenSetChannel lvNewItem = lvWorkflow.RipSettings.RipChannels[lvWorkflow.RipSettings.RipChannels.Count - 4].GetClonedChannel(true);

                int lvIndex = lvWorkflow.RipSettings.RipChannels.Count - 3;
                lvNewItem.ChannelName = string.Format(QUARORIO.Localized.Resources.Properties.Resources.SpotColor2, lvIndex.ToString());
                // Pink is not a CMYK colour, so the new channel can later be removed with the
                // remove button.
                lvNewItem.ShowColor = Color.Pink;

                lvWorkflow.RipSettings.AddRipScreenSetChannel(lvNewItem);
            }
        }

        /// <summary>
        /// Removal needs a non-CMYK item at list index 4 or above, so the first four channels
        /// cannot be removed here. The list index is used as the channel index because the list
        /// view mirrors RipChannels.
        /// </summary>
        private void RemoveScreenSetParameterButtonClick(object sender, EventArgs e)
        {
            ScreenSetListViewItem lvSelect = mScreenSetParameterListView.CurrentScreenParameterItem;
            if (lvSelect != null && IsCmykColor(lvSelect.ScreenColour) == false)
            {
                IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (lvWorkflow != null)
                {
                    int lvIndex = mScreenSetParameterListView.GetScreenParameterItemIndex(lvSelect.Id);
                    if (lvIndex > 3)
                    {
                        lvWorkflow.RipSettings.RemoveRipScreenSetChannel(lvIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The list index of the changed item selects the channel. Its real ScreenAngle is looked
        /// up in the map built by GetAngleValues for the current screen set.
        /// </summary>
        private void ScreenSetParameterItemAngleChanged(object sender, ScreenSetParameterEventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                ScreenSetListViewItem lvChangedItem = mScreenSetParameterListView.GetScreenParameterItem(e.ChannelId);
                if (lvChangedItem != null)
                {
                    int lvIndex = mScreenSetParameterListView.GetScreenParameterItemIndex(e.ChannelId);

                    lvWorkflow.RipSettings.RipChannels[lvIndex].NominalScreenAngle = lvChangedItem.AngleValue;
                    lvWorkflow.RipSettings.RipChannels[lvIndex].ScreenAngle = _nominalToScreenAngleMap[lvChangedItem.AngleValue];
                }
            }
        }

        /// <summary>
        /// Writes only the nominal frequency; the unit and the bounds stay as set during refresh.
        /// </summary>
        private void ScreenSetParameterItemFormatChanged(object sender, ScreenSetParameterEventArgs e)
        {
            IWorkflow lvWorkflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (lvWorkflow != null)
            {
                ScreenSetListViewItem lvChangedItem = mScreenSetParameterListView.GetScreenParameterItem(e.ChannelId);
                if (lvChangedItem != null)
                {
                    int lvIndex = mScreenSetParameterListView.GetScreenParameterItemIndex(e.ChannelId);

                    lvWorkflow.RipSettings.RipChannels[lvIndex].NominalScreenFrequency = lvChangedItem.FormatValue;
                }
            }
        }

        /// <summary>
        /// Bound to both OnItemSelected and OnItemDeselected so the remove button follows the
        /// current selection.
        /// </summary>
        private void ScreenSetParameterSelectionChanged(object sender, ScreenSetParameterEventArgs e)
        {
            UpdateUI();
        }

        #endregion

        #region override methods

        /// <summary>
        /// F1 opens context help for this control and returns true so the key is not processed
        /// further; all other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Logs out of the GUIUpdater before the designer container is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                DeActivate();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IControlExtender

        /// <summary>
        /// Explicit implementations that pass the control's own handle state and HandleCreated
        /// event through IControlExtender.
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

        #endregion
    }
}
