/*
 * Edits the image-processing settings of the workflow held as the dialog controller's data root:
 * handling of images larger than the paper, length or percentage scaling with per-edge values and
 * a resampling method, mirroring, channel inversion and the crop bounding box. Init must run
 * first: it stores the controller, fills the combos from enums, applies system defaults and loads
 * the model through RefreshControls. Activate and DeActivate log the control in and out of the
 * controller's GUI updater and attach or detach the bounding-box handler, and UpdateData re-reads
 * the model, switching to the UI thread when needed. While the model is copied into the controls,
 * mHandleValueChangedEvents is false, so the change handlers, which write each edit straight into
 * ImageProcessSettings, do not echo loaded values back. UpdateScalingUI derives which dependent
 * controls are enabled from the checkboxes and radio buttons.
 */
#define TRACE

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.Boundaries;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Dialog;
using QUARORIO.Types;
using System.Diagnostics;
using QUARORIO.CP.Validation;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using System.Collections.Generic;
using QUARORIO.CP.Definitions;
using BasicTypes = QUARORIO.BasicTypes;
using Enums = QUARORIO.CPTypes.Types;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Workflow
{
    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("37")]
    public class ImageProcessingWFControl : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        /// <summary>
        /// Identity reported through ControlID; a new Guid is made per instance and never
        /// reassigned.
        /// </summary>
        private Guid mControlId = Guid.NewGuid();

        /// <summary>
        /// Spin step for the edge-length edits when the unit is not inch; SetUnit chooses between
        /// this and the imperial step.
        /// </summary>
        private const double METRIC_INCREMENTAL_STEP = 10.0;
        /// <summary>
        /// Spin step for the edge-length edits when the unit is inch.
        /// </summary>
        private const double IMPERIAL_INCREMENTAL_STEP = 1.0;

        /// <summary>
        /// Assigned in Init; RefreshControls, Activate, DeActivate and the change handlers all read
        /// it, so Init has to run before any of them.
        /// </summary>
        private IDialogController<IWorkflowElement> mDialogController = null;
        /// <summary>
        /// Update groups reported through GroupIDList; the constructor adds SHOW and NEW_JOB_ADDED,
        /// and the property setter replaces the whole list rather than merging.
        /// </summary>
        private List<UpdateGroup> mGroupIDs = new List<UpdateGroup>();
        /// <summary>
        /// Gate checked by the change handlers: false while RefreshControls copies the model into
        /// the controls and true otherwise, so loading does not write the loaded values back into
        /// the workflow.
        /// </summary>
        private bool mHandleValueChangedEvents = true;
        /// <summary>
        /// Backs UICheckerEnable; nothing else in this class reads it.
        /// </summary>
        private bool mUiChecker;
        /// <summary>
        /// System supplied at construction; Init reads its default scale type and SetupAdminMode
        /// reads its admin flag.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        public ImageProcessingWFControl(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            this._cpSystem = cpSystem;
            // Default section
            mGroupIDs.Add(UpdateGroup.SHOW);
            mGroupIDs.Add(UpdateGroup.NEW_JOB_ADDED);
            // InitializeComponent creates every child control, so the palette colours below must
            // come after it, and they override the colours set there.
            InitializeComponent();
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(ProductColors.F_M_C);
            mInfoBaseWizardInfoText3.ActiveStepFGC = ProductPalette.Current.GetColor(ProductColors.F_M_C);
            mInfoBaseWizardInfoText3.StatusBGC = ProductPalette.Current.GetColor(ProductColors.BG_C);
            mInfoBaseWizardInfoText3.StepBGC = ProductPalette.Current.GetColor(ProductColors.F_M_C);
            // End Default section
        }

        #region IControlExtender Members

        public Guid ControlID
        {
            get { return mControlId; }
        }

        /// <summary>
        /// The getter returns the live list, so a caller that adds to it changes this control's
        /// groups directly.
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return mGroupIDs;
            }
            set
            {
                mGroupIDs = value;
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return mUiChecker;
            }
            set
            {
                mUiChecker = value;
            }
        }

        #endregion

        /// <summary>
        /// Replaces the system used by Init and SetupAdminMode; this is separate from
        /// mDialogController.CPSystem, which Init reads for the default unit.
        /// </summary>
        public QUARORIO.CPTypes.System.ICPSystem CPSystem
        {
            get { return _cpSystem; }
            set { this._cpSystem = value; }
        }

        #region IDialogControlInit<IWorkflowElement> Members

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            try
            {
                mDialogController = controller;

                // The combos are filled before any selection is set, because SetScaleOptionCombo
                // and SetLargeImageCombo can only select items that already exist.
                SetupLargeImageCombo();
                SetupScaleOptionCombo(mPercentageMethodSeparatorComboBox);
                SetupScaleOptionCombo(mLengthMethodSeparatorComboBox);

                // The default unit comes from the controller's system, while the scale type below
                // comes from _cpSystem; RefreshControls later replaces the unit with the
                // workflow's own.
                SetUnit(mDialogController.CPSystem.SystemDefaults.DefaultUnit);
                // Only the upper bound is lifted here; the lower bound of 0.01 set in
                // InitializeComponent stays.
                mLongEdgeLengthEdit.MaxVal = Double.MaxValue;
                mShortEdgeLengthEdit.MaxVal = Double.MaxValue;

                mPercentageLongEdgeSpin.MaxVal = Double.MaxValue;
                mPercentageShortEdgeSpin.MaxVal = Double.MaxValue;

                // Starts on percentage. Only mLengthRadioButton has a CheckedChanged handler, so
                // the percentage choice reaches the model only when the length button becomes
                // unchecked and its handler maps that to Percent.
                mPercentageRadioButton.Checked = true;

                // disable eventhandlers
                mLengthMethodSeparatorComboBox.SelectedIndexChanged -= LengthMethodSeparatorComboBoxSelectedIndexChanged;
                // The handlers are detached before the default scale type is selected:
                // mHandleValueChangedEvents is still true here, so otherwise this selection would
                // be written into the workflow as CurrentScalingMethod and
                // CurrentPercentageScalingMethod.
                mPercentageMethodSeparatorComboBox.SelectedIndexChanged -= PercentageMethodSeparatorComboBoxSelectedIndexChanged;
                // The enum value is used directly as a list position in the combos that
                // SetupScaleOptionCombo filled in Enum.GetValues order; for example, a ScaleType
                // of 1 selects the second item.
                mPercentageMethodSeparatorComboBox.SelectedIndex = (int)_cpSystem.SystemDefaults.ScaleType;
                mLengthMethodSeparatorComboBox.SelectedIndex = (int)_cpSystem.SystemDefaults.ScaleType;

                //re-enable event handlers
                mLengthMethodSeparatorComboBox.SelectedIndexChanged += LengthMethodSeparatorComboBoxSelectedIndexChanged;
                mPercentageMethodSeparatorComboBox.SelectedIndexChanged += PercentageMethodSeparatorComboBoxSelectedIndexChanged;

                // This is set before Activate attaches _comboBoxMode_SelectedIndexChanged, so this
                // preset does not reach the workflow; RefreshControls right after replaces it with
                // the workflow's MediaBox when the data root is a workflow.
                _cropBoundingBox._comboBoxMode.SelectedIndex = 5;
                // Runs before RefreshControls so the enabled states are set even when the data
                // root is not a workflow, in which case RefreshControls skips its own call.
                UpdateScalingUI();
                RefreshControls();

            }
            catch (Exception ex)
            {
                // Logs the type, step name and message, then rethrows so the caller still sees the
                // failure.
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Init", ex.Message));
                throw;
            }
        }

        #endregion

        #region IControlExtender Members

        /// <summary>
        /// Each call adds one bounding-box subscription, so calls must alternate with DeActivate or
        /// the handler would run once per extra subscription.
        /// </summary>
        public void Activate()
        {
            // This registration is undone by DeActivate, and by CleanUp when the control is
            // disposed.
            mDialogController.GUIUpdater.LogIn((IControlExtender)this);
            if (!this.Focused && this.CanFocus)
                this.Focus();
            AddControlEvents();
        }

        public void DeActivate()
        {
            mDialogController.GUIUpdater.LogOut((IControlExtender)this);
            RemoveControlEvents();
        }


        /// <summary>
        /// Attached only while active, so bounding-box changes made between Init and Activate,
        /// including the preset in Init, are not written to the workflow.
        /// </summary>
        private void AddControlEvents()
        {
            _cropBoundingBox._comboBoxMode.SelectedIndexChanged += _comboBoxMode_SelectedIndexChanged;
        }

        private void RemoveControlEvents()
        {
            _cropBoundingBox._comboBoxMode.SelectedIndexChanged -= _comboBoxMode_SelectedIndexChanged;
        }

        /// <summary>
        /// Writes the chosen bounding box into the workflow. A null selection is ignored. Unlike
        /// the other handlers, it does not check the suppress flag. A data root that is not a
        /// workflow is ignored.
        /// </summary>
        private void _comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cropBoundingBox._comboBoxMode.SelectedItem == null)
            {
                return;
            }

            var element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
            if (element == null)
            {
                return;
            }
            // The selected item is expected to be a ComboItem of BoundingBoxType, and its ID is
            // stored as MediaBox. When RefreshControls sets the selection from MediaBox while this
            // handler is attached, it runs with the loaded selection and stores that ID again.
            var comboItem = _cropBoundingBox._comboBoxMode.SelectedItem as QUARORIO.CP.Definitions.ComboItem<BoundingBoxType>;
            element.ImageProcessSettings.MediaBox = comboItem.ID;


        }

        /// <summary>
        /// The filter is not consulted; every notification causes a full refresh through the
        /// overload that switches to the UI thread.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        #endregion

        ///
        /// Clean up any resources being used.
        ///
        private void CleanUp()
        {
            // Runs only from Dispose with disposing true. The data sources are cleared first, then
            // the control leaves the GUI updater if Init ever set a controller, and finally every
            // direct child control is disposed.
            mLargeImageComboBox.DataSource = null;
            mLengthMethodSeparatorComboBox.DataSource = null;
            mPercentageMethodSeparatorComboBox.DataSource = null;

            if (mDialogController != null)
            {
                mDialogController.GUIUpdater.LogOut((IControlExtender)this);
            }

            foreach (Control tempControl in Controls)
            {
                tempControl.Dispose();
            }
        }

        /// 
        /// Refresh the controls from the model
        /// 
        private void RefreshControls(object sender, EventArgs e)
        {
            // InvokeRequiredShort gives three outcomes: true re-queues this call with the same
            // arguments on the UI thread, null ends the call without refreshing, and false falls
            // through to the direct refresh.
            bool? inv = InvokeCheck.InvokeRequiredShort(this);
            if (inv == true)
            {
                // BeginInvoke queues without waiting, so the refresh happens later on the UI
                // thread and this call returns at once.
                this.BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, e });
                return;
            }
            if (inv == null)
                return;
            // ---- otherwise normal processing ----
            RefreshControls();
        }

        /// <summary>
        /// Copies ImageProcessSettings into the controls. When the data root is not a workflow,
        /// only the admin-mode state is applied.
        /// </summary>
        private void RefreshControls()
        {
            try
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;

                if (element != null)
                {
                    // The unit is applied before the gate closes; SetUnit sets display strings and
                    // increments rather than values.
                    SetUnit(element.Unit);

                    // Closed here and reopened in finally, even when an exception is rethrown, so
                    // every handler triggered by the assignments below returns without writing.
                    mHandleValueChangedEvents = false;

                    // Tiling has no entry in the large-image combo and is shown as an unchecked
                    // box. Any other value checks the box and selects the matching combo item.
                    if (element.ImageProcessSettings.LargerThanPaper == BasicTypes.Types.LargeImage.lImgTiling)
                        mImageLargerThanPaperSizeCheckBox.Checked = false;
                    else
                    {
                        mImageLargerThanPaperSizeCheckBox.Checked = true;
                        SetLargeImageCombo(element.ImageProcessSettings.LargerThanPaper);
                    }

                    mScalingCheckBox.Checked = element.ImageProcessSettings.UseScaling;
                    // The switch checks the length button for Lenght and clears it for Percent or
                    // any other value. The if below then checks the percentage button for Percent.
                    // Radio buttons in the same panel uncheck each other, and with the gate closed
                    // the length handler writes nothing.
                    switch (element.ImageProcessSettings.CurrentScalingUnit)
                    {
                        case Types.ScalingUnit.Lenght:
                            {
                                mLengthRadioButton.Checked = true;
                            }
                            break;
                        case Types.ScalingUnit.Percent:
                        default:
                            {
                                mLengthRadioButton.Checked = false;
                            }
                            break;
                    }

                    if (element.ImageProcessSettings.CurrentScalingUnit == Types.ScalingUnit.Percent)
                    {
                        mPercentageRadioButton.Checked = true;
                    }
                    else if (element.ImageProcessSettings.CurrentScalingUnit == Types.ScalingUnit.Lenght)
                    {
                        mLengthRadioButton.Checked = true;
                    }

                    string namePercentageScaleMethod = String.Empty;
                    string nameLengthScaleMethod = String.Empty;

                    // This branch runs only when the model has just turned scaling off. The combo
                    // is still enabled only if scaling was on, and this control was enabled, at
                    // the last UpdateScalingUI, while the checkbox now holds the model's false. A
                    // child's Enabled also reads false whenever SetupAdminMode has disabled this
                    // control.
                    if (mPercentageMethodSeparatorComboBox.Enabled && mPercentageMethodSeparatorComboBox.SelectedItem != null && !mScalingCheckBox.Checked)
                    {
                        // Enum.GetName maps the list position back to a name: position 2 gives the
                        // name of the ScaleOption whose value is 2, and a position with no
                        // matching value gives null, which the IsNullOrEmpty checks below skip.
                        namePercentageScaleMethod = Enum.GetName(typeof(Enums.ScaleOption), mPercentageMethodSeparatorComboBox.SelectedIndex);
                    }

                    if (mLengthMethodSeparatorComboBox.Enabled && mLengthMethodSeparatorComboBox.SelectedItem != null && !mScalingCheckBox.Checked)
                    {
                        nameLengthScaleMethod = Enum.GetName(typeof(Enums.ScaleOption), mLengthMethodSeparatorComboBox.SelectedIndex);
                    }

                    if (!String.IsNullOrEmpty(nameLengthScaleMethod))
                    {
                        // The name is parsed back to the enum and stored as the length scaling
                        // method, so the combo's choice is kept in the model before the combo is
                        // reselected from CurrentScalingMethod further down.
                        object scaleOption = Enum.Parse(typeof(Enums.ScaleOption), nameLengthScaleMethod, true);
                        Enums.ScaleOption renderIntent = (Enums.ScaleOption)scaleOption;
                        (mDialogController.SelectionProvider.DataRoot as IWorkflow).ImageProcessSettings.CurrentScalingMethod = renderIntent;
                        element.ImageProcessSettings.CurrentScalingMethod = renderIntent;
                    }

                    if (!String.IsNullOrEmpty(namePercentageScaleMethod))
                    {
                        // Same round trip for the percentage method, stored as
                        // CurrentPercentageScalingMethod before that combo is reselected below.
                        object scaleOption = Enum.Parse(typeof(Enums.ScaleOption), namePercentageScaleMethod, true);
                        Enums.ScaleOption renderIntent = (Enums.ScaleOption)scaleOption;
                        (mDialogController.SelectionProvider.DataRoot as IWorkflow).ImageProcessSettings.CurrentPercentageScalingMethod = renderIntent;
                        element.ImageProcessSettings.CurrentPercentageScalingMethod = renderIntent;
                    }

                    // Edge values are shown as stored; only the display string takes the workflow
                    // unit, and no conversion happens here.
                    mShortEdgeLengthCheckBox.Checked = element.ImageProcessSettings.UseScalingShortEdge;
                    mShortEdgeLengthEdit.Value = element.ImageProcessSettings.ScalingShortEdge;
                    mShortEdgeLengthEdit.DisplayString = element.Unit.ToString();

                    mLongEdgeLengthCheckBox.Checked = element.ImageProcessSettings.UseScalingLongEdge; 
                    mLongEdgeLengthEdit.Value = element.ImageProcessSettings.ScalingLongEdge;
                    mLongEdgeLengthEdit.DisplayString = element.Unit.ToString();

                    // Selecting the matching item fires the combo's handler, which returns at once
                    // because the gate is closed.
                    SetScaleOptionCombo(mLengthMethodSeparatorComboBox, element.ImageProcessSettings.CurrentScalingMethod);

                    mPercentageShortEdgeCheckBox.Checked = element.ImageProcessSettings.UsePercentageScalingShortEdge;
                    mPercentageShortEdgeSpin.Value = element.ImageProcessSettings.PercentageScalingShortEdge;

                    mPercentageLongEdgeCheckBox.Checked = element.ImageProcessSettings.UsePercentageScalingLongEdge;
                    mPercentageLongEdgeSpin.Value = element.ImageProcessSettings.PercentageScalingLongEdge;

                    SetScaleOptionCombo(mPercentageMethodSeparatorComboBox, element.ImageProcessSettings.CurrentPercentageScalingMethod);
                    mMirrorVerticalFlipCheckBox.Checked = element.ImageProcessSettings.Mirror;
                    mInvertAllChannelsCheckBox.Checked = element.ImageProcessSettings.InvertChannels;

                    // MediaBox is used as a list position in the bounding-box combo. If Activate
                    // has attached _comboBoxMode_SelectedIndexChanged, that handler does not check
                    // the gate and stores the selected item's ID back into MediaBox.
                    _cropBoundingBox._comboBoxMode.SelectedIndex = (int)element.ImageProcessSettings.MediaBox;

                    // Recomputed after all checkboxes and radio buttons are loaded, because the
                    // enabled states are derived from them.
                    this.UpdateScalingUI();
                }

                // Runs whether or not the data root is a workflow.
                SetupAdminMode();
            }
            catch (Exception ex)
            {
                // Same logging and rethrow as in Init; the finally block still reopens the gate.
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "RefreshControls", ex.Message));
                throw;
            }
            finally
            {
                mHandleValueChangedEvents = true;
            }
        }

        private void SetupAdminMode()
        {
            // Disabling this control also makes every child's Enabled read false, which the
            // scale-method branches in RefreshControls depend on.
            Enabled = _cpSystem.AdminMode;
        }

        /// <summary>
        /// Lists every LargeImage value except lImgTiling, in Enum.GetValues order; tiling is
        /// expressed by the unchecked larger-than-paper box instead.
        /// </summary>
        private void SetupLargeImageCombo()
        {
            mLargeImageComboBox.Items.Clear();
            Array enumArray = Enum.GetValues(typeof(BasicTypes.Types.LargeImage));
            foreach (BasicTypes.Types.LargeImage enumValue in enumArray)
            {
                if (enumValue == BasicTypes.Types.LargeImage.lImgTiling)
                    continue;//ignore this type

                ComboItem<BasicTypes.Types.LargeImage> combos = new ComboItem<BasicTypes.Types.LargeImage>(enumValue, GetLargeImageDisplayString(enumValue));
                mLargeImageComboBox.Items.Add(combos);
            }
        }

        /// <summary>
        /// Adds one item per ScaleOption in Enum.GetValues order; Init and RefreshControls treat an
        /// item's position as its enum value.
        /// </summary>
        private void SetupScaleOptionCombo(ComboBox iCombo)
        {
            iCombo.Items.Clear();
            Array enumArray = Enum.GetValues(typeof(Enums.ScaleOption));
            foreach (Enums.ScaleOption enumValue in enumArray)
            {
                ComboItem<Enums.ScaleOption> combos = new ComboItem<Enums.ScaleOption>(enumValue, GetScaleOptionDisplayString(enumValue));
                iCombo.Items.Add(combos);
            }
        }

        /// <summary>
        /// Selects the first item whose ID matches. With no match, such as lImgTiling, the current
        /// selection stays as it was.
        /// </summary>
        private void SetLargeImageCombo(BasicTypes.Types.LargeImage iLargeImage)
        {
            foreach (ComboItem<BasicTypes.Types.LargeImage> comboItem in mLargeImageComboBox.Items)
            {
                if (comboItem.ID == iLargeImage)
                {
                    mLargeImageComboBox.SelectedItem = comboItem;
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the first item whose ID matches; with no match, the current selection stays as
        /// it was.
        /// </summary>
        private void SetScaleOptionCombo(ComboBox iCombo, Enums.ScaleOption iScaleOption)
        {
            foreach (ComboItem<Enums.ScaleOption> comboItem in iCombo.Items)
            {
                if (comboItem.ID == iScaleOption)
                {
                    iCombo.SelectedItem = comboItem;
                    return;
                }
            }
        }

        /// <summary>
        /// Known options use localized resource strings, and any other value falls back to its enum
        /// name.
        /// </summary>
        private string GetScaleOptionDisplayString(Enums.ScaleOption iScaleOption)
        {
            string sScaleOption = string.Empty;
            switch (iScaleOption)
            {
                case (Enums.ScaleOption.stBicubic):
                    sScaleOption = Resources.ScaleOption_Bicubic;
                    break;
                case (Enums.ScaleOption.stBilinear):
                    sScaleOption = Resources.ScaleOption_Bilinear;
                    break;
                case (Enums.ScaleOption.stRepeatPixel):
                    sScaleOption = Resources.ScaleOption_RepeatPixel;
                    break;
                case (Enums.ScaleOption.stSuperSamp):
                    sScaleOption = Resources.ScaleOption_SuperSamp;
                    break;
                default:
                    sScaleOption = iScaleOption.ToString();
                    break;
            }
            return sScaleOption;
        }

        /// <summary>
        /// Known values use localized resource strings and others fall back to the enum name;
        /// lImgTiling has a text here although SetupLargeImageCombo never adds it.
        /// </summary>
        private string GetLargeImageDisplayString(BasicTypes.Types.LargeImage iLargeImage)
        {
            string sLargeImage = string.Empty;

            switch (iLargeImage)
            {
                case BasicTypes.Types.LargeImage.lImgRotateCenterAndCrop:
                    sLargeImage = Resources.RotateCentreCrop;
                    break;
                case BasicTypes.Types.LargeImage.lImgCenterAndCrop:
                    sLargeImage = Resources.CentreCrop;
                    break;
                case BasicTypes.Types.LargeImage.lImgRotate:
                    sLargeImage = Resources.Rotate;
                    break;
                case BasicTypes.Types.LargeImage.lImgRotateAndScale:
                    sLargeImage = Resources.RotateScaleToFit;
                    break;
                case BasicTypes.Types.LargeImage.lImgScale:
                    sLargeImage = Resources.ScaleToFit;
                    break;
                case BasicTypes.Types.LargeImage.lImgTiling:
                    sLargeImage = Resources.Tile;
                    break;
                default:
                    sLargeImage = iLargeImage.ToString();
                    break;
            }

            return sLargeImage;
        }

        /// <summary>
        /// The change handlers only write to the workflow and never call this, so these enabled
        /// states are recomputed only when Init or RefreshControls runs. The first level is the
        /// large-image combo, which follows its checkbox.
        /// </summary>
        private void UpdateScalingUI()
        {
            mLargeImageComboBox.Enabled = mImageLargerThanPaperSizeCheckBox.Checked;

            // Second level: both method radio buttons follow the scaling checkbox.
            mPercentageRadioButton.Enabled = mScalingCheckBox.Checked;
            mLengthRadioButton.Enabled = mScalingCheckBox.Checked;

            // Third level: a group's two edge checkboxes and its method combo are enabled only
            // when the radio buttons are enabled and that group's button is checked.
            if (mLengthRadioButton.Enabled)
            {
                mShortEdgeLengthCheckBox.Enabled = mLengthRadioButton.Checked;
                mLongEdgeLengthCheckBox.Enabled = mLengthRadioButton.Checked;
                mLengthMethodSeparatorComboBox.Enabled = mLengthRadioButton.Checked;
            }
            else
            {
                mShortEdgeLengthCheckBox.Enabled = false;
                mLongEdgeLengthCheckBox.Enabled = false;
                mLengthMethodSeparatorComboBox.Enabled = false;
            }

            if (mPercentageRadioButton.Enabled)
            {
                mPercentageShortEdgeCheckBox.Enabled = mPercentageRadioButton.Checked;
                mPercentageLongEdgeCheckBox.Enabled = mPercentageRadioButton.Checked;
                mPercentageMethodSeparatorComboBox.Enabled = mPercentageRadioButton.Checked;
            }
            else
            {
                mPercentageShortEdgeCheckBox.Enabled = false;
                mPercentageLongEdgeCheckBox.Enabled = false;
                mPercentageMethodSeparatorComboBox.Enabled = false;
            }

            // Fourth level: each value edit follows its checkbox only while that checkbox is
            // enabled. For example, with scaling on, length chosen, short edge checked and long
            // edge unchecked, only mShortEdgeLengthEdit is enabled among the four value editors
            // and every percentage control is disabled.
            if (mShortEdgeLengthCheckBox.Enabled)
            {
                mShortEdgeLengthEdit.Enabled = mShortEdgeLengthCheckBox.Checked;
            }
            else
            {
                mShortEdgeLengthEdit.Enabled = false;
            }

            if (mLongEdgeLengthCheckBox.Enabled)
            {
                mLongEdgeLengthEdit.Enabled = mLongEdgeLengthCheckBox.Checked;
            }
            else
            {
                mLongEdgeLengthEdit.Enabled = false;
            }

            if (mPercentageShortEdgeCheckBox.Enabled)
            {
                mPercentageShortEdgeSpin.Enabled = mPercentageShortEdgeCheckBox.Checked;
            }
            else
            {
                mPercentageShortEdgeSpin.Enabled = false;
            }

            if (mPercentageLongEdgeCheckBox.Enabled)
            {
                mPercentageLongEdgeSpin.Enabled = mPercentageLongEdgeCheckBox.Checked;
            }
            else
            {
                mPercentageLongEdgeSpin.Enabled = false;
            }
        }

        /// <summary>
        /// Inch gets a step of 1.0, and every other unit, such as mm, gets 10.0. Only the two
        /// length edits change; the percentage spins keep their own step.
        /// </summary>
        private void SetUnit(BasicTypes.Types.LengthUnit lengthUnit)
        {
            mLongEdgeLengthEdit.DisplayString = lengthUnit.ToString();
            mShortEdgeLengthEdit.DisplayString = lengthUnit.ToString();

            if (lengthUnit == BasicTypes.Types.LengthUnit.inch)
            {
                this.mLongEdgeLengthEdit.Increment = IMPERIAL_INCREMENTAL_STEP;
                this.mShortEdgeLengthEdit.Increment = IMPERIAL_INCREMENTAL_STEP;
            }
            else
            {
                this.mLongEdgeLengthEdit.Increment = METRIC_INCREMENTAL_STEP;
                this.mShortEdgeLengthEdit.Increment = METRIC_INCREMENTAL_STEP;
            }
        }

        /// <summary>
        /// Unchecking writes lImgTiling. Checking writes the combo's choice; if nothing is selected
        /// it first selects index 0, the first non-tiling value, which also fires
        /// LargeImageComboBoxSelectedIndexChanged and writes that value, so the comparison below
        /// then finds nothing to change.
        /// </summary>
        private void ImageLargerThanPaperSizeCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    BasicTypes.Types.LargeImage largerThanPaper = BasicTypes.Types.LargeImage.lImgTiling;
                    if (mImageLargerThanPaperSizeCheckBox.Checked)
                    {
                        if (mLargeImageComboBox.SelectedItem == null)
                        {
                            mLargeImageComboBox.SelectedIndex = 0;
                        }
                        ComboItem<BasicTypes.Types.LargeImage> selItem = (ComboItem<BasicTypes.Types.LargeImage>)mLargeImageComboBox.SelectedItem;
                        largerThanPaper = selItem.ID;
                    }

                    if (element.ImageProcessSettings.LargerThanPaper != largerThanPaper)
                    {
                        element.ImageProcessSettings.LargerThanPaper = largerThanPaper;
                    }
                }
            }
        }

        /// <summary>
        /// A null selection is ignored; otherwise the item's ID is written when it differs from the
        /// stored LargerThanPaper.
        /// </summary>
        private void LargeImageComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (mLargeImageComboBox.SelectedItem != null)
                    {
                        ComboItem<BasicTypes.Types.LargeImage> selItem = (ComboItem<BasicTypes.Types.LargeImage>)mLargeImageComboBox.SelectedItem;
                        BasicTypes.Types.LargeImage largerThanPaper = selItem.ID;
                        if (element.ImageProcessSettings.LargerThanPaper != largerThanPaper)
                        {
                            element.ImageProcessSettings.LargerThanPaper = largerThanPaper;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores UseScaling; the dependent enabled states change when the model is next
        /// refreshed.
        /// </summary>
        private void ScalingCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.UseScaling != mScalingCheckBox.Checked)
                    {
                        element.ImageProcessSettings.UseScaling = mScalingCheckBox.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Fires on both check and uncheck: checked writes Lenght and unchecked writes Percent.
        /// Clicking the percentage button unchecks this one, and that is how Percent gets stored.
        /// </summary>
        private void LengthRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    Types.ScalingUnit newScalingUnit = Types.ScalingUnit.Percent;
                    if (mLengthRadioButton.Checked)
                    {
                        newScalingUnit = Types.ScalingUnit.Lenght;
                    }

                    if (element.ImageProcessSettings.CurrentScalingUnit != newScalingUnit)
                    {
                        element.ImageProcessSettings.CurrentScalingUnit = newScalingUnit;
                    }
                }
            }
        }

        /// <summary>
        /// Like the other edge handlers, this compares first so an unchanged value is not
        /// reassigned to the settings.
        /// </summary>
        private void ShortEdgeLengthCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.UseScalingShortEdge != mShortEdgeLengthCheckBox.Checked)
                    {
                        element.ImageProcessSettings.UseScalingShortEdge = mShortEdgeLengthCheckBox.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// The value is written as shown, in the workflow unit that the edit displays.
        /// </summary>
        private void ShortEdgeLengthEditValueChanged(object sender, EventArgsDoubleValue e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.ScalingShortEdge != mShortEdgeLengthEdit.Value)
                    {
                        element.ImageProcessSettings.ScalingShortEdge = mShortEdgeLengthEdit.Value;
                    }
                }
            }
        }

        private void LongEdgeLengthCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.UseScalingLongEdge != mLongEdgeLengthCheckBox.Checked)
                    {
                        element.ImageProcessSettings.UseScalingLongEdge = mLongEdgeLengthCheckBox.Checked;

                    }
                }
            }
        }

        private void LongEdgeLengthEditValueChanged(object sender, EventArgsDoubleValue e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.ScalingLongEdge != mLongEdgeLengthEdit.Value)
                    {
                        element.ImageProcessSettings.ScalingLongEdge = mLongEdgeLengthEdit.Value;
                    }
                }
            }
        }

        /// <summary>
        /// A null selection is ignored; otherwise the item's ID becomes CurrentScalingMethod when
        /// it differs.
        /// </summary>
        private void LengthMethodSeparatorComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (mLengthMethodSeparatorComboBox.SelectedItem != null)
                    {
                        ComboItem<Enums.ScaleOption> comboItem = ((ComboItem<Enums.ScaleOption>)mLengthMethodSeparatorComboBox.SelectedItem);
                        Enums.ScaleOption scaleMethod = comboItem.ID;
                        if (element.ImageProcessSettings.CurrentScalingMethod != scaleMethod)
                        {
                            element.ImageProcessSettings.CurrentScalingMethod = scaleMethod;
                        }
                    }
                }
            }
        }

        private void PercentageShortEdgeCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.UsePercentageScalingShortEdge != mPercentageShortEdgeCheckBox.Checked)
                    {
                        element.ImageProcessSettings.UsePercentageScalingShortEdge = mPercentageShortEdgeCheckBox.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// The percentage is written as entered; the designer minimum is 0.01 and Init lifts the
        /// maximum.
        /// </summary>
        private void PercentageShortEdgeSpinValueChanged(object sender, EventArgsDoubleValue e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.PercentageScalingShortEdge != mPercentageShortEdgeSpin.Value)
                    {
                        element.ImageProcessSettings.PercentageScalingShortEdge = mPercentageShortEdgeSpin.Value;
                    }
                }
            }
        }

        private void PercentageLongEdgeCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.UsePercentageScalingLongEdge != mPercentageLongEdgeCheckBox.Checked)
                    {
                        element.ImageProcessSettings.UsePercentageScalingLongEdge = mPercentageLongEdgeCheckBox.Checked;
                    }
                }
            }
        }

        private void PercentageLongEdgeSpinDoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (element.ImageProcessSettings.PercentageScalingLongEdge != mPercentageLongEdgeSpin.Value)
                    {
                        element.ImageProcessSettings.PercentageScalingLongEdge = mPercentageLongEdgeSpin.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns CurrentPercentageScalingMethod without first comparing it, unlike the length
        /// method handler.
        /// </summary>
        private void PercentageMethodSeparatorComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    if (mPercentageMethodSeparatorComboBox.SelectedItem != null)
                    {
                        ComboItem<Enums.ScaleOption> comboItem = ((ComboItem<Enums.ScaleOption>)mPercentageMethodSeparatorComboBox.SelectedItem);
                        element.ImageProcessSettings.CurrentPercentageScalingMethod = comboItem.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns on every event without comparing first; the invert handler below does the same.
        /// </summary>
        private void MirrorVerticalFlipCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    element.ImageProcessSettings.Mirror = mMirrorVerticalFlipCheckBox.Checked;
                }
            }
        }

        private void InvertAllChannelsCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (mHandleValueChangedEvents)
            {
                IWorkflow element = mDialogController.SelectionProvider.DataRoot as IWorkflow;
                if (element != null)
                {
                    element.ImageProcessSettings.InvertChannels = mInvertAllChannelsCheckBox.Checked;
                }
            }
        }

        #region Context helping stuff

        /// <summary>
        /// F1 opens context help for this control and returns true so the key is not processed
        /// further; all other keys go to the base handling.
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

        #endregion

        #region Component Designer generated code

        /// 
        /// Required designer variable.
        /// 
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Panel that hosts every child control; its frame colour is replaced by the palette in the
        /// constructor.
        /// </summary>
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.CheckBox mImageLargerThanPaperSizeCheckBox;
        private System.Windows.Forms.CheckBox mScalingCheckBox;
        /// <summary>
        /// Holds ComboItem entries of LargeImage without lImgTiling, and is enabled only while the
        /// larger-than-paper box is checked.
        /// </summary>
        private QUARORIO.Controls.QuarorioSeparatorComboBox mLargeImageComboBox;
        /// <summary>
        /// The only radio button with a CheckedChanged handler; its state decides between Lenght
        /// and Percent.
        /// </summary>
        private System.Windows.Forms.RadioButton mLengthRadioButton;
        private System.Windows.Forms.CheckBox mLongEdgeLengthCheckBox;
        private System.Windows.Forms.CheckBox mShortEdgeLengthCheckBox;
        private System.Windows.Forms.Label mLengthMethodLabel;
        /// <summary>
        /// Long-edge length in the workflow unit; its range runs from 0.01, set by the designer
        /// code, up to Double.MaxValue, set in Init.
        /// </summary>
        private QUARORIO.Controls.StringEdit mLongEdgeLengthEdit;
        private QUARORIO.Controls.StringEdit mShortEdgeLengthEdit;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mLengthMethodSeparatorComboBox;
        private System.Windows.Forms.CheckBox mInvertAllChannelsCheckBox;
        private System.Windows.Forms.CheckBox mMirrorVerticalFlipCheckBox;
        /// <summary>
        /// Percentage-method combo whose item positions are treated as ScaleOption values.
        /// </summary>
        private QUARORIO.Controls.QuarorioSeparatorComboBox mPercentageMethodSeparatorComboBox;
        private System.Windows.Forms.Label mPercentageMethodLabel;
        private System.Windows.Forms.CheckBox mPercentageLongEdgeCheckBox;
        private System.Windows.Forms.CheckBox mPercentageShortEdgeCheckBox;
        private System.Windows.Forms.RadioButton mPercentageRadioButton;
        private QUARORIO.BaseWizard.BaseWizardInfoText mInfoBaseWizardInfoText3;
        /// <summary>
        /// Long-edge percentage; the designer minimum is 0.01 and Init lifts the maximum.
        /// </summary>
        private QUARORIO.Controls.StringEdit mPercentageLongEdgeSpin;
        private QUARORIO.Controls.StringEdit mPercentageShortEdgeSpin;
        /// <summary>
        /// Hosts _comboBoxMode, whose selected item's ID is stored as MediaBox.
        /// </summary>
        private QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl _cropBoundingBox;

        /// 
        /// Clean up any resources being used.
        /// 
        protected override void Dispose(bool disposing)
        {
            // Child cleanup runs only for an explicit dispose; the base class is disposed in both
            // cases.
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageProcessingWFControl));
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this._cropBoundingBox = new QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl();
            this.mPercentageLongEdgeSpin = new QUARORIO.Controls.StringEdit();
            this.mPercentageShortEdgeSpin = new QUARORIO.Controls.StringEdit();
            this.mInfoBaseWizardInfoText3 = new QUARORIO.BaseWizard.BaseWizardInfoText();
            this.mInvertAllChannelsCheckBox = new System.Windows.Forms.CheckBox();
            this.mMirrorVerticalFlipCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageMethodSeparatorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mPercentageMethodLabel = new System.Windows.Forms.Label();
            this.mPercentageLongEdgeCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageShortEdgeCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageRadioButton = new System.Windows.Forms.RadioButton();
            this.mLengthMethodSeparatorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mLongEdgeLengthEdit = new QUARORIO.Controls.StringEdit();
            this.mShortEdgeLengthEdit = new QUARORIO.Controls.StringEdit();
            this.mLengthMethodLabel = new System.Windows.Forms.Label();
            this.mLongEdgeLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.mShortEdgeLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.mLengthRadioButton = new System.Windows.Forms.RadioButton();
            this.mScalingCheckBox = new System.Windows.Forms.CheckBox();
            this.mLargeImageComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mImageLargerThanPaperSizeCheckBox = new System.Windows.Forms.CheckBox();
            this.mBluePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mBluePanel.Controls.Add(this._cropBoundingBox);
            this.mBluePanel.Controls.Add(this.mPercentageLongEdgeSpin);
            this.mBluePanel.Controls.Add(this.mPercentageShortEdgeSpin);
            this.mBluePanel.Controls.Add(this.mInfoBaseWizardInfoText3);
            this.mBluePanel.Controls.Add(this.mInvertAllChannelsCheckBox);
            this.mBluePanel.Controls.Add(this.mMirrorVerticalFlipCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageMethodSeparatorComboBox);
            this.mBluePanel.Controls.Add(this.mPercentageMethodLabel);
            this.mBluePanel.Controls.Add(this.mPercentageLongEdgeCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageShortEdgeCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageRadioButton);
            this.mBluePanel.Controls.Add(this.mLengthMethodSeparatorComboBox);
            this.mBluePanel.Controls.Add(this.mLongEdgeLengthEdit);
            this.mBluePanel.Controls.Add(this.mShortEdgeLengthEdit);
            this.mBluePanel.Controls.Add(this.mLengthMethodLabel);
            this.mBluePanel.Controls.Add(this.mLongEdgeLengthCheckBox);
            this.mBluePanel.Controls.Add(this.mShortEdgeLengthCheckBox);
            this.mBluePanel.Controls.Add(this.mLengthRadioButton);
            this.mBluePanel.Controls.Add(this.mScalingCheckBox);
            this.mBluePanel.Controls.Add(this.mLargeImageComboBox);
            this.mBluePanel.Controls.Add(this.mImageLargerThanPaperSizeCheckBox);
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // _cropBoundingBox
            // 
            resources.ApplyResources(this._cropBoundingBox, "_cropBoundingBox");
            this._cropBoundingBox.BackColor = System.Drawing.Color.Transparent;
            this._cropBoundingBox.Name = "_cropBoundingBox";
            // 
            // mPercentageLongEdgeSpin
            // 
            this.mPercentageLongEdgeSpin.BackColor = System.Drawing.Color.White;
            this.mPercentageLongEdgeSpin.ForeColor = System.Drawing.Color.Black;
            this.mPercentageLongEdgeSpin.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mPercentageLongEdgeSpin, "mPercentageLongEdgeSpin");
            this.mPercentageLongEdgeSpin.MinVal = 0.01;
            this.mPercentageLongEdgeSpin.Name = "mPercentageLongEdgeSpin";
            this.mPercentageLongEdgeSpin.ReadOnly = false;
            this.mPercentageLongEdgeSpin.Value = 0.01;
            this.mPercentageLongEdgeSpin.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.PercentageLongEdgeSpinDoubleChanged);
            // 
            // mPercentageShortEdgeSpin
            // 
            this.mPercentageShortEdgeSpin.BackColor = System.Drawing.Color.White;
            this.mPercentageShortEdgeSpin.ForeColor = System.Drawing.Color.Black;
            this.mPercentageShortEdgeSpin.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mPercentageShortEdgeSpin, "mPercentageShortEdgeSpin");
            this.mPercentageShortEdgeSpin.MinVal = 0.01;
            this.mPercentageShortEdgeSpin.Name = "mPercentageShortEdgeSpin";
            this.mPercentageShortEdgeSpin.ReadOnly = false;
            this.mPercentageShortEdgeSpin.Value = 0.01;
            this.mPercentageShortEdgeSpin.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.PercentageShortEdgeSpinValueChanged);
            // 
            // mInfoBaseWizardInfoText3
            // 
            this.mInfoBaseWizardInfoText3.ActiveStepBGC = System.Drawing.Color.White;
            this.mInfoBaseWizardInfoText3.ActiveStepFGC = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.mInfoBaseWizardInfoText3, "mInfoBaseWizardInfoText3");
            this.mInfoBaseWizardInfoText3.BackColor = System.Drawing.Color.White;
            this.mInfoBaseWizardInfoText3.BoldFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mInfoBaseWizardInfoText3.BoldStatusFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mInfoBaseWizardInfoText3.InformationText = resources.GetString("mInfoBaseWizardInfoText3.InformationText");
            this.mInfoBaseWizardInfoText3.InformationType = QUARORIO.BaseWizard.BaseWizardInfoText.InfoType.Normal;
            this.mInfoBaseWizardInfoText3.Name = "mInfoBaseWizardInfoText3";
            this.mInfoBaseWizardInfoText3.StatusBGC = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.mInfoBaseWizardInfoText3.StatusFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mInfoBaseWizardInfoText3.StepBGC = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mInfoBaseWizardInfoText3.StepFGC = System.Drawing.Color.Black;
            this.mInfoBaseWizardInfoText3.TabStop = false;
            // 
            // mInvertAllChannelsCheckBox
            // 
            resources.ApplyResources(this.mInvertAllChannelsCheckBox, "mInvertAllChannelsCheckBox");
            this.mInvertAllChannelsCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mInvertAllChannelsCheckBox.Name = "mInvertAllChannelsCheckBox";
            this.mInvertAllChannelsCheckBox.UseVisualStyleBackColor = true;
            this.mInvertAllChannelsCheckBox.CheckedChanged += new System.EventHandler(this.InvertAllChannelsCheckBoxCheckedChanged);
            // 
            // mMirrorVerticalFlipCheckBox
            // 
            resources.ApplyResources(this.mMirrorVerticalFlipCheckBox, "mMirrorVerticalFlipCheckBox");
            this.mMirrorVerticalFlipCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mMirrorVerticalFlipCheckBox.Name = "mMirrorVerticalFlipCheckBox";
            this.mMirrorVerticalFlipCheckBox.UseVisualStyleBackColor = true;
            this.mMirrorVerticalFlipCheckBox.CheckedChanged += new System.EventHandler(this.MirrorVerticalFlipCheckBoxCheckedChanged);
            // 
            // mPercentageMethodSeparatorComboBox
            // 
            this.mPercentageMethodSeparatorComboBox.AutoAdjustItemHeight = false;
            this.mPercentageMethodSeparatorComboBox.AutoSizeDropDownWidth = true;
            this.mPercentageMethodSeparatorComboBox.BackColor = System.Drawing.Color.White;
            this.mPercentageMethodSeparatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mPercentageMethodSeparatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mPercentageMethodSeparatorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageMethodSeparatorComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mPercentageMethodSeparatorComboBox, "mPercentageMethodSeparatorComboBox");
            this.mPercentageMethodSeparatorComboBox.Name = "mPercentageMethodSeparatorComboBox";
            this.mPercentageMethodSeparatorComboBox.ParentDatagridViewRowIndex = 0;
            this.mPercentageMethodSeparatorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mPercentageMethodSeparatorComboBox.SeparatorHeight = 1;
            this.mPercentageMethodSeparatorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mPercentageMethodSeparatorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mPercentageMethodSeparatorComboBox.ShowToolTip = true;
            this.mPercentageMethodSeparatorComboBox.UseBackColorForDisabledState = false;
            this.mPercentageMethodSeparatorComboBox.SelectedIndexChanged += new System.EventHandler(this.PercentageMethodSeparatorComboBoxSelectedIndexChanged);
            // 
            // mPercentageMethodLabel
            // 
            resources.ApplyResources(this.mPercentageMethodLabel, "mPercentageMethodLabel");
            this.mPercentageMethodLabel.ForeColor = System.Drawing.Color.Black;
            this.mPercentageMethodLabel.Name = "mPercentageMethodLabel";
            // 
            // mPercentageLongEdgeCheckBox
            // 
            resources.ApplyResources(this.mPercentageLongEdgeCheckBox, "mPercentageLongEdgeCheckBox");
            this.mPercentageLongEdgeCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageLongEdgeCheckBox.Name = "mPercentageLongEdgeCheckBox";
            this.mPercentageLongEdgeCheckBox.UseVisualStyleBackColor = true;
            this.mPercentageLongEdgeCheckBox.CheckedChanged += new System.EventHandler(this.PercentageLongEdgeCheckBoxCheckedChanged);
            // 
            // mPercentageShortEdgeCheckBox
            // 
            resources.ApplyResources(this.mPercentageShortEdgeCheckBox, "mPercentageShortEdgeCheckBox");
            this.mPercentageShortEdgeCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageShortEdgeCheckBox.Name = "mPercentageShortEdgeCheckBox";
            this.mPercentageShortEdgeCheckBox.UseVisualStyleBackColor = true;
            this.mPercentageShortEdgeCheckBox.CheckedChanged += new System.EventHandler(this.PercentageShortEdgeCheckBoxCheckedChanged);
            // 
            // mPercentageRadioButton
            // 
            resources.ApplyResources(this.mPercentageRadioButton, "mPercentageRadioButton");
            this.mPercentageRadioButton.Name = "mPercentageRadioButton";
            this.mPercentageRadioButton.TabStop = true;
            this.mPercentageRadioButton.UseVisualStyleBackColor = true;
            // 
            // mLengthMethodSeparatorComboBox
            // 
            this.mLengthMethodSeparatorComboBox.AutoAdjustItemHeight = false;
            this.mLengthMethodSeparatorComboBox.AutoSizeDropDownWidth = true;
            this.mLengthMethodSeparatorComboBox.BackColor = System.Drawing.Color.White;
            this.mLengthMethodSeparatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mLengthMethodSeparatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mLengthMethodSeparatorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mLengthMethodSeparatorComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mLengthMethodSeparatorComboBox, "mLengthMethodSeparatorComboBox");
            this.mLengthMethodSeparatorComboBox.Name = "mLengthMethodSeparatorComboBox";
            this.mLengthMethodSeparatorComboBox.ParentDatagridViewRowIndex = 0;
            this.mLengthMethodSeparatorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mLengthMethodSeparatorComboBox.SeparatorHeight = 1;
            this.mLengthMethodSeparatorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mLengthMethodSeparatorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mLengthMethodSeparatorComboBox.ShowToolTip = true;
            this.mLengthMethodSeparatorComboBox.UseBackColorForDisabledState = false;
            this.mLengthMethodSeparatorComboBox.SelectedIndexChanged += new System.EventHandler(this.LengthMethodSeparatorComboBoxSelectedIndexChanged);
            // 
            // mLongEdgeLengthEdit
            // 
            this.mLongEdgeLengthEdit.BackColor = System.Drawing.Color.White;
            this.mLongEdgeLengthEdit.DisplayString = "mm";
            this.mLongEdgeLengthEdit.ForeColor = System.Drawing.Color.Black;
            this.mLongEdgeLengthEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mLongEdgeLengthEdit, "mLongEdgeLengthEdit");
            this.mLongEdgeLengthEdit.MinVal = 0.01;
            this.mLongEdgeLengthEdit.Name = "mLongEdgeLengthEdit";
            this.mLongEdgeLengthEdit.ReadOnly = false;
            this.mLongEdgeLengthEdit.Value = 0.01;
            this.mLongEdgeLengthEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.LongEdgeLengthEditValueChanged);
            // 
            // mShortEdgeLengthEdit
            // 
            this.mShortEdgeLengthEdit.BackColor = System.Drawing.Color.White;
            this.mShortEdgeLengthEdit.DisplayString = "mm";
            this.mShortEdgeLengthEdit.ForeColor = System.Drawing.Color.Black;
            this.mShortEdgeLengthEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mShortEdgeLengthEdit, "mShortEdgeLengthEdit");
            this.mShortEdgeLengthEdit.MinVal = 0.01;
            this.mShortEdgeLengthEdit.Name = "mShortEdgeLengthEdit";
            this.mShortEdgeLengthEdit.ReadOnly = false;
            this.mShortEdgeLengthEdit.Value = 0.01;
            this.mShortEdgeLengthEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.ShortEdgeLengthEditValueChanged);
            // 
            // mLengthMethodLabel
            // 
            resources.ApplyResources(this.mLengthMethodLabel, "mLengthMethodLabel");
            this.mLengthMethodLabel.ForeColor = System.Drawing.Color.Black;
            this.mLengthMethodLabel.Name = "mLengthMethodLabel";
            // 
            // mLongEdgeLengthCheckBox
            // 
            resources.ApplyResources(this.mLongEdgeLengthCheckBox, "mLongEdgeLengthCheckBox");
            this.mLongEdgeLengthCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mLongEdgeLengthCheckBox.Name = "mLongEdgeLengthCheckBox";
            this.mLongEdgeLengthCheckBox.UseVisualStyleBackColor = true;
            this.mLongEdgeLengthCheckBox.CheckedChanged += new System.EventHandler(this.LongEdgeLengthCheckBoxCheckedChanged);
            // 
            // mShortEdgeLengthCheckBox
            // 
            resources.ApplyResources(this.mShortEdgeLengthCheckBox, "mShortEdgeLengthCheckBox");
            this.mShortEdgeLengthCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mShortEdgeLengthCheckBox.Name = "mShortEdgeLengthCheckBox";
            this.mShortEdgeLengthCheckBox.UseVisualStyleBackColor = true;
            this.mShortEdgeLengthCheckBox.CheckedChanged += new System.EventHandler(this.ShortEdgeLengthCheckBoxCheckedChanged);
            // 
            // mLengthRadioButton
            // 
            resources.ApplyResources(this.mLengthRadioButton, "mLengthRadioButton");
            this.mLengthRadioButton.Name = "mLengthRadioButton";
            this.mLengthRadioButton.TabStop = true;
            this.mLengthRadioButton.UseVisualStyleBackColor = true;
            this.mLengthRadioButton.CheckedChanged += new System.EventHandler(this.LengthRadioButtonCheckedChanged);
            // 
            // mScalingCheckBox
            // 
            resources.ApplyResources(this.mScalingCheckBox, "mScalingCheckBox");
            this.mScalingCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mScalingCheckBox.Name = "mScalingCheckBox";
            this.mScalingCheckBox.UseVisualStyleBackColor = true;
            this.mScalingCheckBox.CheckedChanged += new System.EventHandler(this.ScalingCheckBoxCheckedChanged);
            // 
            // mLargeImageComboBox
            // 
            resources.ApplyResources(this.mLargeImageComboBox, "mLargeImageComboBox");
            this.mLargeImageComboBox.AutoAdjustItemHeight = false;
            this.mLargeImageComboBox.AutoSizeDropDownWidth = true;
            this.mLargeImageComboBox.BackColor = System.Drawing.Color.White;
            this.mLargeImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mLargeImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mLargeImageComboBox.ForeColor = System.Drawing.Color.Black;
            this.mLargeImageComboBox.FormattingEnabled = true;
            this.mLargeImageComboBox.Name = "mLargeImageComboBox";
            this.mLargeImageComboBox.ParentDatagridViewRowIndex = 0;
            this.mLargeImageComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mLargeImageComboBox.SeparatorHeight = 1;
            this.mLargeImageComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mLargeImageComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mLargeImageComboBox.ShowToolTip = true;
            this.mLargeImageComboBox.UseBackColorForDisabledState = false;
            this.mLargeImageComboBox.SelectedIndexChanged += new System.EventHandler(this.LargeImageComboBoxSelectedIndexChanged);
            // 
            // mImageLargerThanPaperSizeCheckBox
            // 
            resources.ApplyResources(this.mImageLargerThanPaperSizeCheckBox, "mImageLargerThanPaperSizeCheckBox");
            this.mImageLargerThanPaperSizeCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mImageLargerThanPaperSizeCheckBox.Name = "mImageLargerThanPaperSizeCheckBox";
            this.mImageLargerThanPaperSizeCheckBox.UseVisualStyleBackColor = true;
            this.mImageLargerThanPaperSizeCheckBox.CheckedChanged += new System.EventHandler(this.ImageLargerThanPaperSizeCheckBoxCheckedChanged);
            // 
            // ImageProcessingWFControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this, "$this");
            this.Name = "ImageProcessingWFControl";
            this.mBluePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region IControlExtender Members


        /// <summary>
        /// Forwards to Control.IsHandleCreated, so the extender interface reports this control's
        /// window-handle state.
        /// </summary>
        bool IControlExtender.IsHandleCreated => this.IsHandleCreated;

        /// <summary>
        /// Subscriptions go straight to Control.HandleCreated, so subscribers receive this control
        /// as the sender.
        /// </summary>
        event EventHandler IControlExtender.HandleCreated
        {
            add
            {
                this.HandleCreated += value;
            }

            remove
            {
                this.HandleCreated -= value;
            }
        }
        #endregion
    }
}
