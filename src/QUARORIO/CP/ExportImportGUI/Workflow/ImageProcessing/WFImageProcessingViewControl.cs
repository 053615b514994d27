/*
 * Shows a workflow's stored image-processing settings in a panel of controls that the user can see
 * but not change. The constructor builds the layout, colours the frame, copies each setting from
 * the workflow into its control, and then disables every input. SetControls fills the controls and
 * calls SetScalingUI to work out which scaling inputs depend on which. DisableControls must run
 * after it, because it turns off all the inputs that SetScalingUI may have switched on. The public
 * Highlight methods let callers recolour single controls, and F1 opens context help for this view.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Help;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.JobImageDlg.ImageTools;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;

using Boundaries = CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageProcessing
{
    [QUARORIOContextHelp("37")]
    public partial class WFImageProcessingViewControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Spin step for the length edits when the workflow unit is not inch. SetUnit picks this
        /// value or the imperial step.
        /// </summary>
        private const double METRIC_INCREMENTAL_STEP = 10.0;
        private const double IMPERIAL_INCREMENTAL_STEP = 1.0;

        #endregion

        /// <summary>
        /// The three calls must stay in this order. Init(workflow) writes into controls that
        /// InitializeComponent creates, and it uses the crop box width that the designer layout
        /// sets.
        /// </summary>
        public WFImageProcessingViewControl(IWorkflow workflow)
        {
            InitializeComponent();

            Init();
            Init(workflow);
        }

        #region Routines

        private void Init()
        {
            // The designer gives the frame a fixed colour. This line replaces it with the colour
            // that the current product palette gives for QUARORIOBlue.
            mBluePanel.FrameColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.QUARORIOBlue);
        }

        /// <summary>
        /// After a successful SetControls, every input is left disabled, so the view is read-only.
        /// Any exception is traced with the type name and "Init" and then rethrown, so construction
        /// fails rather than showing a half-filled view.
        /// </summary>
        private void Init(IWorkflow workflow)
        {
            try
            {
                SetControls(workflow);
                DisableControls();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "Init", ex.Message));

                throw;
            }
        }

        #endregion

        #region Highlight
        /// <summary>
        /// Each Highlight method only sets the background colour of its control and does nothing
        /// else. The caller chooses the colour and must pass a new one to remove the mark.
        /// </summary>
        public void HighlightImageLargerCheckbox(Color color)
        {
            mImageLargerThanPaperSizeCheckBox.BackColor = color;
        }

        public void HighlightLargeImageCombo(Color color)
        {
            mLargeImageComboBox.BackColor = color;
        }

        public void HighlightScalingChekbox(Color color)
        {
            mScalingCheckBox.BackColor = color;
        }

        /// <summary>
        /// Both scaling-unit radio buttons get the same colour, because the unit is one choice
        /// split across the two buttons.
        /// </summary>
        public void HighlightScalingUnits(Color color)
        {
            mLengthRadioButton.BackColor = color;
            mPercentageRadioButton.BackColor = color;
        }

        public void HighlightShortEdgeLengthCheckbox(Color color)
        {
            mShortEdgeLengthCheckBox.BackColor = color;
        }

        public void HighlightLongEdgeLengthCheckbox(Color color)
        {
            mLongEdgeLengthCheckBox.BackColor = color;
        }

        /// <summary>
        /// For StringEdit controls, InnerBackColor is set as well as BackColor, so that the colour
        /// covers the inner edit area and not only the outer frame.
        /// </summary>
        public void HighlightShortEdgeLength(Color color)
        {
            mShortEdgeLengthEdit.BackColor = color;
            mShortEdgeLengthEdit.InnerBackColor = color;
        }

        public void HighlightLongEdgeLength(Color color)
        {
            mLongEdgeLengthEdit.BackColor = color;
            mLongEdgeLengthEdit.InnerBackColor = color;
        }

        public void HighlightMethodSeparatorCombos(Color color)
        {
            mLengthMethodSeparatorComboBox.BackColor = color;
            mPercentageMethodSeparatorComboBox.BackColor = color;
        }

        public void HighlightShortEdgePercentageCheckbox(Color color)
        {
            mPercentageShortEdgeCheckBox.BackColor = color;
        }

        public void HighlightLongEdgePercentageCheckbox(Color color)
        {
            mPercentageLongEdgeCheckBox.BackColor = color;
        }

        public void HighlightShortEdgePercentage(Color color)
        {
            mPercentageShortEdgeSpin.BackColor = color;
            mPercentageShortEdgeSpin.InnerBackColor = color;
        }

        public void HighlightLongEdgePercentage(Color color)
        {
            mPercentageLongEdgeSpin.BackColor = color;
            mPercentageLongEdgeSpin.InnerBackColor = color;
        }

        public void HighlightMirrorCheckbox(Color color)
        {
            mMirrorVerticalFlipCheckBox.BackColor = color;
        }

        public void HighlightInvertCheckbox(Color color)
        {
            mInvertAllChannelsCheckBox.BackColor = color;
        }

        /// <summary>
        /// Only the mode combo inside the crop bounding box control is recoloured, not the whole
        /// control.
        /// </summary>
        public void HighlightBoundingCombo(Color color)
        {
            _cropBoundingBox._comboBoxMode.BackColor = color;
        }

        #endregion        

        /// <summary>
        /// Turns off every input, including those that SetScalingUI enabled, and the whole crop box
        /// control. Nothing in this code enables them again.
        /// </summary>
        private void DisableControls()
        {
            mImageLargerThanPaperSizeCheckBox.Enabled = false;
            mLargeImageComboBox.Enabled = false;

            mScalingCheckBox.Enabled = false;

            mLengthRadioButton.Enabled = false;
            mShortEdgeLengthCheckBox.Enabled = false;
            mLongEdgeLengthCheckBox.Enabled = false;
            mShortEdgeLengthEdit.Enabled = false;
            mLongEdgeLengthEdit.Enabled = false;
            mLengthMethodSeparatorComboBox.Enabled = false;

            mPercentageRadioButton.Enabled = false;
            mPercentageShortEdgeCheckBox.Enabled = false;
            mPercentageLongEdgeCheckBox.Enabled = false;
            mPercentageShortEdgeSpin.Enabled = false;
            mPercentageLongEdgeSpin.Enabled = false;
            mPercentageMethodSeparatorComboBox.Enabled = false;

            mMirrorVerticalFlipCheckBox.Enabled = false;
            mInvertAllChannelsCheckBox.Enabled = false;

            _cropBoundingBox.Enabled = false;
        }

        /// <summary>
        /// Runs from Dispose(true) before the component container is disposed. It disposes each
        /// direct child control in Controls.
        /// </summary>
        private void CleanUp()
        {
            foreach (Control lCntrl in Controls)
            {
                lCntrl.Dispose();
            }
        }

        /// <summary>
        /// When workflow is null, nothing is set and the controls keep their designer defaults,
        /// such as 0.01 in the edits. Any exception is traced with the type name and
        /// "RefreshControls" and then rethrown.
        /// </summary>
        private void SetControls(IWorkflow workflow)
        {
            try
            {
                if (workflow != null)
                {
                    // Each of these combos gets exactly one item, the stored value, so it shows
                    // that value and offers no other choice.
                    SetupLargeImageCombo(workflow.ImageProcessSettings.LargerThanPaper);
                    SetupScaleOptionCombo(mPercentageMethodSeparatorComboBox, workflow.ImageProcessSettings.CurrentScalingMethod);
                    SetupScaleOptionCombo(mLengthMethodSeparatorComboBox, workflow.ImageProcessSettings.CurrentScalingMethod);
                    SetUnit(workflow.Unit);

                    // The designer sets only a lower bound of 0.01. Raising MaxVal here, before
                    // the stored values are assigned below, means large lengths and percentages
                    // are not held back by an upper limit.
                    mLongEdgeLengthEdit.MaxVal = double.MaxValue;
                    mShortEdgeLengthEdit.MaxVal = double.MaxValue;

                    //Set some starting values
                    mPercentageLongEdgeSpin.MaxVal = double.MaxValue;
                    mPercentageShortEdgeSpin.MaxVal = double.MaxValue;
                    // These two values are starting defaults. The switch below overrides the radio
                    // buttons, and the MediaBox assignment overrides the index of 5.
                    mPercentageRadioButton.Checked = true;                    
                    _cropBoundingBox._comboBoxMode.SelectedIndex = 5; //default value for Mediabox                    
                    // Makes the mode combo 15 pixels narrower than the crop box control. For
                    // example, a 200-pixel-wide box gives a 185-pixel combo.
                    _cropBoundingBox._comboBoxMode.Width = (_cropBoundingBox.Width) - 15;

                    // The box is checked for every LargerThanPaper value except lImgTiling. With
                    // tiling it stays unchecked, and SetScalingUI then leaves the large-image
                    // combo disabled.
                    mImageLargerThanPaperSizeCheckBox.Checked = !(workflow.ImageProcessSettings.LargerThanPaper == LargeImage.lImgTiling);
                    mScalingCheckBox.Checked = workflow.ImageProcessSettings.UseScaling;

                    // Units selects the length radio button. Percent and any other value select
                    // the percentage radio button.
                    switch (workflow.ImageProcessSettings.CurrentScalingUnit)
                    {
                        case ScalingUnit.Units:
                            mLengthRadioButton.Checked = true;
                            mPercentageRadioButton.Checked = false;
                            break;
                        case ScalingUnit.Percent:
                        default:
                            mLengthRadioButton.Checked = false;
                            mPercentageRadioButton.Checked = true;
                            break;
                    }

                    mShortEdgeLengthCheckBox.Checked = workflow.ImageProcessSettings.UseScalingShortEdge;
                    mShortEdgeLengthEdit.Value = workflow.ImageProcessSettings.ScalingShortEdge;
                    mShortEdgeLengthEdit.DisplayString = workflow.Unit.ToString();
                    mLongEdgeLengthCheckBox.Checked = workflow.ImageProcessSettings.UseScalingLongEdge;
                    mLongEdgeLengthEdit.Value = workflow.ImageProcessSettings.ScalingLongEdge;
                    mLongEdgeLengthEdit.DisplayString = workflow.Unit.ToString();

                    mPercentageShortEdgeCheckBox.Checked = workflow.ImageProcessSettings.UsePercentageScalingShortEdge;
                    mPercentageShortEdgeSpin.Value = workflow.ImageProcessSettings.PercentageScalingShortEdge;
                    mPercentageLongEdgeCheckBox.Checked = workflow.ImageProcessSettings.UsePercentageScalingLongEdge;
                    mPercentageLongEdgeSpin.Value = workflow.ImageProcessSettings.PercentageScalingLongEdge;

                    mMirrorVerticalFlipCheckBox.Checked = workflow.ImageProcessSettings.Mirror;
                    mInvertAllChannelsCheckBox.Checked = workflow.ImageProcessSettings.InvertChannels;

                    // Casts the MediaBox enum to an int and uses it directly as the combo index,
                    // so the enum values and the combo item order must line up.
                    _cropBoundingBox._comboBoxMode.SelectedIndex = (int)workflow.ImageProcessSettings.MediaBox;                                                

                    // Runs last, because it reads the Checked states that were set above.
                    SetScalingUI();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "RefreshControls", ex.Message));

                throw;
            }
        }

        private void SetupLargeImageCombo(LargeImage iLargeImage)
        {
            mLargeImageComboBox.Items.Clear();
            mLargeImageComboBox.Items.Add(GetLargeImageDisplayString(iLargeImage));
            mLargeImageComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Used for both method combos, which each get the single display string for the current
        /// scaling method.
        /// </summary>
        private void SetupScaleOptionCombo(ComboBox iCombo, ScaleOption iScaleOption)
        {
            iCombo.Items.Clear();
            iCombo.Items.Add(GetScaleOptionDisplayString(iScaleOption));
            
            iCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps the four known scale options to localized resource strings. Any other value falls
        /// back to its enum name, so it never returns an empty string.
        /// </summary>
        private string GetScaleOptionDisplayString(ScaleOption iScaleOption)
        {
            string lScaleOption = string.Empty;
            switch (iScaleOption)
            {
                case ScaleOption.stBicubic:
                    lScaleOption = Resources.ScaleOption_Bicubic;
                    break;
                case ScaleOption.stBilinear:
                    lScaleOption = Resources.ScaleOption_Bilinear;
                    break;
                case ScaleOption.stRepeatPixel:
                    lScaleOption = Resources.ScaleOption_RepeatPixel;
                    break;
                case ScaleOption.stSuperSamp:
                    lScaleOption = Resources.ScaleOption_SuperSamp;
                    break;
                default:
                    lScaleOption = iScaleOption.ToString();
                    break;
            }

            return lScaleOption;
        }

        /// <summary>
        /// Maps each known large-image mode to its localized label. Any other value shows its enum
        /// name.
        /// </summary>
        private string GetLargeImageDisplayString(LargeImage iLargeImage)
        {
            string lLargeImage = string.Empty;
            switch (iLargeImage)
            {
                case LargeImage.lImgRotateCenterAndCrop:
                    lLargeImage = Resources.RotateCentreCrop;
                    break;
                case LargeImage.lImgCenterAndCrop:
                    lLargeImage = Resources.CentreCrop;
                    break;
                case LargeImage.lImgRotate:
                    lLargeImage = Resources.Rotate;
                    break;
                case LargeImage.lImgRotateAndScale:
                    lLargeImage = Resources.RotateScaleToFit;
                    break;
                case LargeImage.lImgScale:
                    lLargeImage = Resources.ScaleToFit;
                    break;
                case LargeImage.lImgTiling:
                    lLargeImage = Resources.Tile;
                    break;
                default:
                    lLargeImage = iLargeImage.ToString();
                    break;
            }

            return lLargeImage;
        }

        /// <summary>
        /// Applies a chain of dependencies, where each line reads the Enabled state set by the
        /// lines before it. The large-image combo follows its checkbox. The two radio buttons
        /// follow the scaling checkbox. Each group's edge checkboxes and method combo need their
        /// radio button to be enabled and checked. Each value edit needs its edge checkbox to be
        /// enabled and checked. Example: scaling on, Units selected and the short edge checked
        /// gives an enabled short length edit, while both percentage spins stay disabled.
        /// Reordering these lines would make them read stale states.
        /// </summary>
        private void SetScalingUI()
        {
            mLargeImageComboBox.Enabled = mImageLargerThanPaperSizeCheckBox.Checked;
            mPercentageRadioButton.Enabled = mScalingCheckBox.Checked;
            mLengthRadioButton.Enabled = mScalingCheckBox.Checked;

            mShortEdgeLengthCheckBox.Enabled = mLengthRadioButton.Enabled && mLengthRadioButton.Checked;
            mLongEdgeLengthCheckBox.Enabled = mLengthRadioButton.Enabled && mLengthRadioButton.Checked;

            mLengthMethodSeparatorComboBox.Enabled = mLengthRadioButton.Enabled && mLengthRadioButton.Checked;

            mPercentageShortEdgeCheckBox.Enabled = mPercentageRadioButton.Enabled && mPercentageRadioButton.Checked;
            mPercentageLongEdgeCheckBox.Enabled = mPercentageRadioButton.Enabled && mPercentageRadioButton.Checked;

            mPercentageMethodSeparatorComboBox.Enabled = mPercentageRadioButton.Enabled && mPercentageRadioButton.Checked;

            mShortEdgeLengthEdit.Enabled = mShortEdgeLengthCheckBox.Enabled && mShortEdgeLengthCheckBox.Checked;
            mLongEdgeLengthEdit.Enabled = mLongEdgeLengthCheckBox.Enabled && mLongEdgeLengthCheckBox.Checked;

            mPercentageShortEdgeSpin.Enabled = mPercentageShortEdgeCheckBox.Enabled && mPercentageShortEdgeCheckBox.Checked;
            mPercentageLongEdgeSpin.Enabled = mPercentageLongEdgeCheckBox.Enabled && mPercentageLongEdgeCheckBox.Checked;            
        }

        /// <summary>
        /// Shows the unit's enum name beside both length edits. inch gives a step of 1.0, and every
        /// other unit gives a step of 10.0. The percentage spins are not touched.
        /// </summary>
        private void SetUnit(LengthUnit lengthUnit)
        {
            mLongEdgeLengthEdit.DisplayString = lengthUnit.ToString();
            mShortEdgeLengthEdit.DisplayString = lengthUnit.ToString();
            if (lengthUnit == LengthUnit.inch)
            {
                mLongEdgeLengthEdit.Increment = IMPERIAL_INCREMENTAL_STEP;
                mShortEdgeLengthEdit.Increment = IMPERIAL_INCREMENTAL_STEP;
            }
            else
            {
                mLongEdgeLengthEdit.Increment = METRIC_INCREMENTAL_STEP;
                mShortEdgeLengthEdit.Increment = METRIC_INCREMENTAL_STEP;
            }
        }

        /// <summary>
        /// F1 opens context help for this control and returns true, so the key is consumed here.
        /// Every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
