/*
 * Shows the outcome of a calibration measurement. On each visibility change it reads the error
 * values of MeasureAction and shows them with two decimals. It compares each value with the
 * matching threshold of the wizard's condition, then sets a pass or fail icon per value and a
 * summary of success, near success or failure. In the normal mode it judges the average and
 * maximum colour errors, plus the black values for display profiles only; white linearisation
 * judges only the white lightness values. A failed pre-linearisation replaces all of this with a
 * reason. A custom-painted frame follows the control size, and F1 opens context help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Dialogs.CaliWizard
{
    [QUARORIOContextHelp("53")]
    public class QuarorioCaliWizardSaveStep : QuarorioBaseCaliWizardStep
    {
        #region Members

        /// <summary>
        /// A failed value may exceed its threshold by up to this much and still count as near
        /// success. For example, an overrun of exactly 1.5 keeps near success, while 1.51 rules it
        /// out.
        /// </summary>
        private const double CALIBRATION_ALMOST_OK_THRESHOLD = 1.5;

        /// <summary>
        /// Frame size in pixels. ResizeFrame sets it from the control size, and DrawFrame raises it
        /// to the 638 by 400 minimum.
        /// </summary>
        private int _frameWidth;
        private int _frameHeight;
        /// <summary>
        /// Read only by the two update methods and set only through the MeasureAction property.
        /// </summary>
        private QUARORIO.Shared.Measurement.IMeasureAction _measureAction;
        /// <summary>
        /// Fixed at construction. It picks the headline and texts, and which update method runs
        /// when visibility changes.
        /// </summary>
        private bool _isWhiteLinearization;

        #endregion

        /// <summary>
        /// Holds the measurement whose error values are shown. If it is null, the step keeps its
        /// current display.
        /// </summary>
        public IMeasureAction MeasureAction
        {
            get
            {
                return _measureAction;
            }
            // Setting the action does not refresh the labels. The new values appear on the next
            // visibility change, so set it before the step is shown.
            set
            {
                _measureAction = value;
            }
        }
        #region Constructors

        public QuarorioCaliWizardSaveStep(bool isWhiteLinearization)
        {
            // Stored before InitData runs, because InitData picks the headline and the second
            // section title from it.
            _isWhiteLinearization = isWhiteLinearization;

            // Creates the labels and panels that InitData styles, so it has to run first.
            InitializeComponent();

            // InitData also sets the double-buffered paint style and the starting frame size.
            InitData();
        }

        #endregion

        #region Control Events

        private void InitData()
        {
            // User painting with double buffering lets the frame drawn in the Paint handler be
            // repainted without flicker when the step is resized.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer,
                     true);


            // These starting sizes match the frame minimum and hold until the first resize.
            _frameWidth = 638;
            _frameHeight = 400;

            //headline
            lblHeadline.ForeColor = QuarorioCaliWizardConstants.GroupFontColor;
            lblHeadline.Font = QuarorioCaliWizardConstants.GroupFont;
            // The headline and the second section title switch to their white pre-linearisation
            // wording when _isWhiteLinearization is set.
            lblHeadline.Text = _isWhiteLinearization ? QuarorioCaliWizardResources.QuarorioCaliWizardSaveWhitePrelinStep_lblHeadline_Text : QuarorioCaliWizardResources.QuarorioCaliWizardSaveStep_lblHeadline_Text;
            //section 1
            lblColorPatches.Font = QuarorioCaliWizardConstants.VariableGroupFont;
            lblColorPatches.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;
            lblColorPatches.Text = QuarorioCaliWizardResources.DeltaErrorColorPatch_Title;

            //section 1 - delta error
            lblAverageEPrev.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblAverageEPrev.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblAverageEPrev.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Average);
            lblMaxEPrev.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblMaxEPrev.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblMaxEPrev.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Max);

            lblAverageEPrevValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblAverageEPrevValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
            // These are placeholder numbers. UpdateState replaces them once measured error values
            // exist.
            lblAverageEPrevValue.Text = "0.2";
            lblMaxEPrevValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblMaxEPrevValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
            lblMaxEPrevValue.Text = "3.0";

            //section 2
            lblBlackPatches.Font = QuarorioCaliWizardConstants.VariableGroupFont;
            lblBlackPatches.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;
            lblBlackPatches.Text = _isWhiteLinearization ? QuarorioCaliWizardResources.QuarorioWhiteLinWizard_White : QuarorioCaliWizardResources.DeltaErrorBlackPatch_Title;

            //section 2 - black error
            lblAverageLPrev.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblAverageLPrev.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblAverageLPrev.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorBlackPatch_Average);
            lblMaxLPrev.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblMaxLPrev.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblMaxLPrev.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorBlackPatch_Max);

            lblAverageLPrevValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblAverageLPrevValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
            lblAverageLPrevValue.Text = "0.7";
            lblMaxLPrevValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblMaxLPrevValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
            lblMaxLPrevValue.Text = "3.6";

            //info
            lblInfo.Font = QuarorioCaliWizardConstants.InfoFont;
            // lblInfo keeps its resource text until an update method sets it.
            lblInfo.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
        }

        private void QuarorioCaliWizardSaveStep_Resize(object sender, EventArgs e)
        {
            // Each resize recomputes the frame size and repaints it.
            ResizeFrame();
        }

        private void UpdateState()
        {
            // CaliWizard must be set before this step becomes visible, because its condition and
            // measure step are read below.
            System.Diagnostics.Trace.Assert(CaliWizard != null);

            // isOK turns false on any failed value. isAlmostOK turns false only when some value
            // overruns by more than CALIBRATION_ALMOST_OK_THRESHOLD. Full success is checked
            // first, so near success applies only when isOK is already false.
            bool isOK = true;
            bool isAlmostOK = true;
            // Each per-value flag is set by its own check below. The luminance flags are also set
            // to true when the profile is not a display profile.
            bool isAveErrorOK = false;
            bool isMaxErrorOK = false;
            bool isLuminanceAveErrorOK = false;
            bool isLuminanceMaxErrorOK = false;

            double value;
            // The field is read once into a local, so the whole update works on one action.
            IMeasureAction action = _measureAction;
            // The condition supplies CurrentThresholds, which are looked up with the same keys as
            // the error values.
            IMeasureCondition aktCondition = CaliWizard.Condition;
            

            // With no action, or with no error values at all, the labels keep their earlier text
            // and icons. At first these are the placeholder values set in InitData.
            if (action==null)
            {
                return;
            }
            // A measurement with no error values yet is treated like a missing action, so nothing
            // is updated.
            if (action.MeasureState.ErrorValues.Count == 0)
            {
                return;
            }

            // A failed or threshold-failed pre-linearisation takes priority over every error
            // value. Both panels are hidden, only the reason and the statement that calibration
            // cannot proceed are shown, and the pass/fail icons are left untouched.
            if (CaliWizard.MeasureStep != null && (CaliWizard.MeasureStep.PreLinStatus == PreLinState.InError || CaliWizard.MeasureStep.PreLinStatus == PreLinState.ThresholdsNotReached))
            {
                // The panels become visible again only when a later update gets past this check.
                pnlBlackPatches.Visible = false;
                pnlColorPatches.Visible = false;
                string prelinFailed = string.Empty;
                if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.InError)
                {
                    prelinFailed = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinFailed;
                }
                else
                {
                    prelinFailed = QuarorioCaliWizardResources.QuarorioCaliWizardFinalPrelinThreshholdFailed;
                }

                // SentenceFormat joins the reason and the CannotCalibrate text into one message.
                lblInfo.Text = String.Format(QuarorioCaliWizardResources.SentenceFormat, prelinFailed, QuarorioCaliWizardResources.CannotCalibrate);
                // The information icon beside lblInfo is replaced by the error image in this case.
                pictureBox3.Image = QuarorioCaliWizardResources.Error_Enabled;
                return;
            }

            // The invariant culture always gives a dot as the decimal separator, so 1.234 is shown
            // as "1.23" whatever the user's locale. Each key read here must exist in both
            // ErrorValues and CurrentThresholds.
            pnlColorPatches.Visible = true;
            // The colour panel is made visible again in case an earlier update hid it after a
            // failed pre-linearisation.
            lblAverageEPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
            // A value is the measured error minus its threshold, so zero or below passes and
            // anything above fails. For example, an average of 2.40 against a threshold of 2.00
            // gives 0.40, which fails but stays within the near-success margin.
            value = action.MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardAverageDeltaErrorKey"];
            // The comparison is strict, so a value exactly at its threshold passes. For example,
            // 2.00 against 2.00 gives 0 and counts as passed.
            if (value > 0)
            {               
                isAveErrorOK = false;
                isOK = false;
                // Checked only inside a failure. For example, a maximum of 5.70 against a
                // threshold of 4.00 gives 1.70. That ends near success for the whole result,
                // whatever the other values are.
                if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                {
                    isAlmostOK = false;
                }
            }
            else
            {
                isAveErrorOK = true;
            }
            // The label shows a rounded value, while the check uses the full one. So 2.004 against
            // a threshold of 2.00 shows "2.00" yet fails by 0.004.
            lblMaxEPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
            value = action.MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardMaxDeltaErrorKey"];
            if (value > 0)
            {
                isMaxErrorOK = false;
                isOK = false;
                if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                {
                    isAlmostOK = false;
                }
            }
            else
            {
                isMaxErrorOK = true;
            }


            // Only display profiles are judged on the black (or white) values. For other profiles
            // those values count as passed, so they never block success, and their panel is
            // hidden.
            if (CaliWizard.MeasureStep == null || CaliWizard.MeasureStep.Profile.Type != ProfileType.Display)
            {
                isLuminanceAveErrorOK = true;
                isLuminanceMaxErrorOK = true;
                pnlBlackPatches.Visible = false;
            }
            else
            {
                //Black Color Patches
                pnlBlackPatches.Visible = true;
                // Reached only for a display profile of an existing measure step. The average and
                // maximum luminance errors follow the same pass, fail and near-success rules as
                // the colour values.
                lblAverageLPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
                value = action.MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardAverageLuminanceDeltaErrorKey"];
                if (value > 0)
                {
                    isLuminanceAveErrorOK = false;
                    isOK = false;
                    if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                    {
                        isAlmostOK = false;
                    }
                }
                else
                {
                    isLuminanceAveErrorOK = true;
                }
                lblMaxLPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
                value = action.MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardMaxLuminanceDeltaErrorKey"];
                if (value > 0)
                {
                    isLuminanceMaxErrorOK = false;
                    isOK = false;
                    if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                    {
                        isAlmostOK = false;
                    }
                }
                else
                {
                    isLuminanceMaxErrorOK = true;
                }
            }

            // With _isWhiteLinearization the success text is the white pre-linearisation variant.
            // The near-success and failure texts are the same in both modes.
            if (isOK)
            {
                lblInfo.Text = _isWhiteLinearization ? QuarorioCaliWizardResources.QuarorioVisualSaveWhitePrelinStep_lblInfo_success_Text : QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_success_Text;
            }
            else if (isAlmostOK)
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_almostsuccess_Text;
            }
            else
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_failed_Text;
            }

            // The four icons follow their flags one to one. In the non-display case both black
            // icons show the pass image, although their panel is hidden.
            if (isAveErrorOK)
            {
                picAverageEPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picAverageEPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
            if (isMaxErrorOK)
            {
                picMaxEPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picMaxEPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }

            if (isLuminanceAveErrorOK)
            {
                picAverageLPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picAverageLPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
            if (isLuminanceMaxErrorOK)
            {
                picMaxLPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picMaxLPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
        }

        /// <summary>
        /// Shows only the white lightness errors. The colour panel is hidden, and the
        /// pre-linearisation failure is handled first in the same way as in UpdateState.
        /// </summary>
        private void UpdatePrelinCalibrationState(BasicTypes.States.PreLinType currentPrelin)
        {

            // Same precondition as in UpdateState: the condition is read from CaliWizard right
            // after this.
            System.Diagnostics.Trace.Assert(CaliWizard != null);

            bool isOK = true;
            // isOK and isAlmostOK follow the same rules as in UpdateState, but over the two
            // lightness values only.
            bool isAlmostOK = true;
            // The colour values are not measured here, so they start as passed. This gives their
            // icons the pass image even though their panel is hidden.
            bool isAveErrorOK = true;
            bool isMaxErrorOK = true;
            bool isLuminanceAveErrorOK = false;
            bool isLuminanceMaxErrorOK = false;
            double value = 0;

            IMeasureAction action = _measureAction;
            IMeasureCondition aktCondition = CaliWizard.Condition;
          

            if (action == null)
            {
                return;
            }
            if (action.MeasureState.ErrorValues.Count == 0)
            {
                return;
            }

            if (CaliWizard.MeasureStep != null && (CaliWizard.MeasureStep.PreLinStatus == PreLinState.InError || CaliWizard.MeasureStep.PreLinStatus == PreLinState.ThresholdsNotReached))
            {
                pnlBlackPatches.Visible = false;
                pnlColorPatches.Visible = false;
                string prelinFailed = string.Empty;
                if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.InError)
                {
                    prelinFailed = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinFailed;
                }
                else
                {
                    prelinFailed = QuarorioCaliWizardResources.QuarorioCaliWizardFinalPrelinThreshholdFailed;
                }

                lblInfo.Text = String.Format(QuarorioCaliWizardResources.SentenceFormat, prelinFailed, QuarorioCaliWizardResources.CannotCalibrate);
                pictureBox3.Image = QuarorioCaliWizardResources.Error_Enabled;
                return;
            }

            // White linearisation judges only the lightness values. The second panel is moved to
            // where the colour panel sits so that no gap is left where the hidden colour panel
            // would be.
            pnlBlackPatches.Visible = true;
            pnlColorPatches.Visible = false;
            // Location is copied, not bound. Nothing shown here moves the panel back, so it stays
            // at the new position for later updates.
            pnlBlackPatches.Location = pnlColorPatches.Location;

            // The white lightness values go into the labels of the second section, whose title
            // InitData set to the white wording in this mode.
            lblAverageLPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardAverageLightnessWhiteDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
            value = action.MeasureState.ErrorValues["CaliWizardAverageLightnessWhiteDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardAverageLightnessWhiteDeltaErrorKey"];
            // Same rules as in UpdateState: above zero fails, and above
            // CALIBRATION_ALMOST_OK_THRESHOLD also ends near success.
            if (value > 0)
            {
                isLuminanceAveErrorOK = false;
                isOK = false;
                if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                {
                    isAlmostOK = false;
                }
            }
            else
            {
                isLuminanceAveErrorOK = true;
            }
            lblMaxLPrevValue.Text = action.MeasureState.ErrorValues["CaliWizardMaxLightnessWhiteDeltaErrorKey"].ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo);
            value = action.MeasureState.ErrorValues["CaliWizardMaxLightnessWhiteDeltaErrorKey"] - aktCondition.CurrentThresholds["CaliWizardMaxLightnessWhiteDeltaErrorKey"];
            if (value > 0)
            {
                isLuminanceMaxErrorOK = false;
                isOK = false;
                if (value > CALIBRATION_ALMOST_OK_THRESHOLD)
                {
                    isAlmostOK = false;
                }
            }
            else
            {
                isLuminanceMaxErrorOK = true;
            }

            if (isOK)
            {
                // This method is called only from VisibleChanged when _isWhiteLinearization is
                // set, so the white success text is the one chosen.
                lblInfo.Text = _isWhiteLinearization ? QuarorioCaliWizardResources.QuarorioVisualSaveWhitePrelinStep_lblInfo_success_Text : QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_success_Text;
            }
            else if (isAlmostOK)
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_almostsuccess_Text;
            }
            else
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioVisualSaveStep_lblInfo_failed_Text;
            }

            if (isAveErrorOK)
            {
                picAverageEPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picAverageEPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
            if (isMaxErrorOK)
            {
                picMaxEPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picMaxEPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }

            if (isLuminanceAveErrorOK)
            {
                picAverageLPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picAverageLPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
            if (isLuminanceMaxErrorOK)
            {
                picMaxLPrev.Image = QuarorioCaliWizardResources.Right_Enabled;
            }
            else
            {
                picMaxLPrev.Image = QuarorioCaliWizardResources.False_Enabled;
            }
        }

        private void QuarorioCaliWizardSaveStep_Paint(object sender, PaintEventArgs e)
        {
            // The step's own painting consists only of the frame; child controls paint themselves.
            DrawFrame(e.Graphics);
        }

        /// <summary>
        /// The state is recomputed each time the step is shown or hidden, so it reflects whatever
        /// MeasureAction and the wizard's condition hold at that moment.
        /// </summary>
        private void QuarorioCaliWizardSaveStep_VisibleChanged(object sender, EventArgs e)
        {
            if (_isWhiteLinearization)
            {
                UpdatePrelinCalibrationState(BasicTypes.States.PreLinType.WhiteLinearization);
            }
            else
            {
                UpdateState();
            }
        }
        #endregion
       
        #region Methods

        /// <summary>
        /// The frame is never drawn smaller than 638 by 400, even if a resize has computed less.
        /// The rectangle starts at (26, 37) and is one pixel shorter than _frameHeight.
        /// </summary>
        private void DrawFrame(Graphics g)
        {
            // The clamp writes back into the fields. After a paint they hold at least the minimum,
            // even if the control is smaller.
            if (_frameWidth<638)
            {
                _frameWidth = 638;
            }
            if (_frameHeight < 400)
            {
                _frameHeight = 400;
            }

            // The pen is two pixels wide and is disposed once the single rectangle is drawn.
            using (Pen p = new Pen(QuarorioCaliWizardConstants.LineColor, 2))
            {
                // For example, an 800 by 500 control gives a 748 by 455 frame, drawn as a 748 by
                // 454 rectangle at (26, 37). Its right edge at 774 leaves 26 pixels on the right.
                g.DrawRectangle(p, new Rectangle(26, 37, _frameWidth, _frameHeight - 1));
            }
        }

        /// <summary>
        /// The frame follows the control size with fixed margins. For example, a 690 by 445 control
        /// gives 638 by 400, which is the minimum the frame is drawn at. Invalidate triggers a
        /// repaint through the Paint handler.
        /// </summary>
        private void ResizeFrame()
        {
            // Subtracting 52, twice the 26-pixel left offset of the rectangle, leaves equal
            // margins on the left and right.
            _frameWidth = Width - 52;
            _frameHeight = Height - 45;

            // Invalidate only queues a repaint; the frame is drawn in the next Paint.
            Invalidate();
        }

        #endregion

        /// <summary>
        /// F1 is handled here so that context help opens from any focused child control. Returning
        /// true stops the key from being processed further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Any other key goes to the base handling unchanged.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);

                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Positions, sizes and texts come from the resource file through ApplyResources. The
        /// average icons start with the pass image and the maximum icons with the fail image until
        /// an update sets them. The VisibleChanged, Paint and Resize handlers are attached at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardSaveStep));
            this.lblHeadline = new System.Windows.Forms.Label();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.pnlBlackPatches = new System.Windows.Forms.Panel();
            this.lblBlackPatches = new System.Windows.Forms.Label();
            this.lblMaxLPrev = new System.Windows.Forms.Label();
            this.picMaxLPrev = new System.Windows.Forms.PictureBox();
            this.lblAverageLPrev = new System.Windows.Forms.Label();
            this.picAverageLPrev = new System.Windows.Forms.PictureBox();
            this.lblAverageLPrevValue = new System.Windows.Forms.Label();
            this.lblMaxLPrevValue = new System.Windows.Forms.Label();
            this.pnlColorPatches = new System.Windows.Forms.Panel();
            this.lblColorPatches = new System.Windows.Forms.Label();
            this.lblAverageEPrev = new System.Windows.Forms.Label();
            this.picMaxEPrev = new System.Windows.Forms.PictureBox();
            this.lblMaxEPrev = new System.Windows.Forms.Label();
            this.lblAverageEPrevValue = new System.Windows.Forms.Label();
            this.picAverageEPrev = new System.Windows.Forms.PictureBox();
            this.lblMaxEPrevValue = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pnlControl.SuspendLayout();
            this.pnlBlackPatches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMaxLPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAverageLPrev)).BeginInit();
            this.pnlColorPatches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMaxEPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAverageEPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeadline
            // 
            resources.ApplyResources(this.lblHeadline, "lblHeadline");
            this.lblHeadline.Name = "lblHeadline";
            // 
            // pnlControl
            // 
            resources.ApplyResources(this.pnlControl, "pnlControl");
            this.pnlControl.Controls.Add(this.pnlBlackPatches);
            this.pnlControl.Controls.Add(this.pnlColorPatches);
            this.pnlControl.Controls.Add(this.lblInfo);
            this.pnlControl.Controls.Add(this.pictureBox3);
            this.pnlControl.MinimumSize = new System.Drawing.Size(599, 379);
            this.pnlControl.Name = "pnlControl";
            // 
            // pnlBlackPatches
            // 
            this.pnlBlackPatches.Controls.Add(this.lblBlackPatches);
            this.pnlBlackPatches.Controls.Add(this.lblMaxLPrev);
            this.pnlBlackPatches.Controls.Add(this.picMaxLPrev);
            this.pnlBlackPatches.Controls.Add(this.lblAverageLPrev);
            this.pnlBlackPatches.Controls.Add(this.picAverageLPrev);
            this.pnlBlackPatches.Controls.Add(this.lblAverageLPrevValue);
            this.pnlBlackPatches.Controls.Add(this.lblMaxLPrevValue);
            resources.ApplyResources(this.pnlBlackPatches, "pnlBlackPatches");
            this.pnlBlackPatches.Name = "pnlBlackPatches";
            // 
            // lblBlackPatches
            // 
            resources.ApplyResources(this.lblBlackPatches, "lblBlackPatches");
            this.lblBlackPatches.AutoEllipsis = true;
            this.lblBlackPatches.ForeColor = System.Drawing.Color.Black;
            this.lblBlackPatches.Name = "lblBlackPatches";
            // 
            // lblMaxLPrev
            // 
            resources.ApplyResources(this.lblMaxLPrev, "lblMaxLPrev");
            this.lblMaxLPrev.AutoEllipsis = true;
            this.lblMaxLPrev.ForeColor = System.Drawing.Color.Black;
            this.lblMaxLPrev.Name = "lblMaxLPrev";
            // 
            // picMaxLPrev
            // 
            resources.ApplyResources(this.picMaxLPrev, "picMaxLPrev");
            this.picMaxLPrev.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.False_Enabled;
            this.picMaxLPrev.Name = "picMaxLPrev";
            this.picMaxLPrev.TabStop = false;
            // 
            // lblAverageLPrev
            // 
            resources.ApplyResources(this.lblAverageLPrev, "lblAverageLPrev");
            this.lblAverageLPrev.AutoEllipsis = true;
            this.lblAverageLPrev.ForeColor = System.Drawing.Color.Black;
            this.lblAverageLPrev.Name = "lblAverageLPrev";
            // 
            // picAverageLPrev
            // 
            resources.ApplyResources(this.picAverageLPrev, "picAverageLPrev");
            this.picAverageLPrev.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Right_Enabled;
            this.picAverageLPrev.Name = "picAverageLPrev";
            this.picAverageLPrev.TabStop = false;
            // 
            // lblAverageLPrevValue
            // 
            resources.ApplyResources(this.lblAverageLPrevValue, "lblAverageLPrevValue");
            this.lblAverageLPrevValue.ForeColor = System.Drawing.Color.Black;
            this.lblAverageLPrevValue.Name = "lblAverageLPrevValue";
            // 
            // lblMaxLPrevValue
            // 
            resources.ApplyResources(this.lblMaxLPrevValue, "lblMaxLPrevValue");
            this.lblMaxLPrevValue.ForeColor = System.Drawing.Color.Black;
            this.lblMaxLPrevValue.Name = "lblMaxLPrevValue";
            // 
            // pnlColorPatches
            // 
            this.pnlColorPatches.Controls.Add(this.lblColorPatches);
            this.pnlColorPatches.Controls.Add(this.lblAverageEPrev);
            this.pnlColorPatches.Controls.Add(this.picMaxEPrev);
            this.pnlColorPatches.Controls.Add(this.lblMaxEPrev);
            this.pnlColorPatches.Controls.Add(this.lblAverageEPrevValue);
            this.pnlColorPatches.Controls.Add(this.picAverageEPrev);
            this.pnlColorPatches.Controls.Add(this.lblMaxEPrevValue);
            resources.ApplyResources(this.pnlColorPatches, "pnlColorPatches");
            this.pnlColorPatches.Name = "pnlColorPatches";
            // 
            // lblColorPatches
            // 
            resources.ApplyResources(this.lblColorPatches, "lblColorPatches");
            this.lblColorPatches.ForeColor = System.Drawing.Color.Black;
            this.lblColorPatches.Name = "lblColorPatches";
            // 
            // lblAverageEPrev
            // 
            resources.ApplyResources(this.lblAverageEPrev, "lblAverageEPrev");
            this.lblAverageEPrev.AutoEllipsis = true;
            this.lblAverageEPrev.ForeColor = System.Drawing.Color.Black;
            this.lblAverageEPrev.Name = "lblAverageEPrev";
            // 
            // picMaxEPrev
            // 
            resources.ApplyResources(this.picMaxEPrev, "picMaxEPrev");
            this.picMaxEPrev.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.False_Enabled;
            this.picMaxEPrev.Name = "picMaxEPrev";
            this.picMaxEPrev.TabStop = false;
            // 
            // lblMaxEPrev
            // 
            resources.ApplyResources(this.lblMaxEPrev, "lblMaxEPrev");
            this.lblMaxEPrev.AutoEllipsis = true;
            this.lblMaxEPrev.ForeColor = System.Drawing.Color.Black;
            this.lblMaxEPrev.Name = "lblMaxEPrev";
            // 
            // lblAverageEPrevValue
            // 
            resources.ApplyResources(this.lblAverageEPrevValue, "lblAverageEPrevValue");
            this.lblAverageEPrevValue.ForeColor = System.Drawing.Color.Black;
            this.lblAverageEPrevValue.Name = "lblAverageEPrevValue";
            // 
            // picAverageEPrev
            // 
            resources.ApplyResources(this.picAverageEPrev, "picAverageEPrev");
            this.picAverageEPrev.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Right_Enabled;
            this.picAverageEPrev.Name = "picAverageEPrev";
            this.picAverageEPrev.TabStop = false;
            // 
            // lblMaxEPrevValue
            // 
            resources.ApplyResources(this.lblMaxEPrevValue, "lblMaxEPrevValue");
            this.lblMaxEPrevValue.ForeColor = System.Drawing.Color.Black;
            this.lblMaxEPrevValue.Name = "lblMaxEPrevValue";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Information_Enabled;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // QuarorioCaliWizardSaveStep
            // 
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.lblHeadline);
            this.MinimumSize = new System.Drawing.Size(690, 445);
            this.Name = "QuarorioCaliWizardSaveStep";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.QuarorioCaliWizardSaveStep_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioCaliWizardSaveStep_Paint);
            this.Resize += new System.EventHandler(this.QuarorioCaliWizardSaveStep_Resize);
            this.pnlControl.ResumeLayout(false);
            this.pnlBlackPatches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMaxLPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAverageLPrev)).EndInit();
            this.pnlColorPatches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMaxEPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAverageEPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblHeadline;
        private System.Windows.Forms.Panel pnlControl;
        /// <summary>
        /// Icon beside lblInfo. It starts with the information image and is switched to the error
        /// image when pre-linearisation failed.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblInfo;
        /// <summary>
        /// Holds the colour error title, values and icons. It is hidden in white linearisation and
        /// after a pre-linearisation failure.
        /// </summary>
        private System.Windows.Forms.Panel pnlColorPatches;
        private System.Windows.Forms.Label lblColorPatches;
        private System.Windows.Forms.Label lblAverageEPrev;
        private System.Windows.Forms.PictureBox picMaxEPrev;
        private System.Windows.Forms.Label lblMaxEPrev;
        /// <summary>
        /// The value labels hold two-decimal text from the update methods, or the placeholders from
        /// InitData until the first update.
        /// </summary>
        private System.Windows.Forms.Label lblAverageEPrevValue;
        private System.Windows.Forms.PictureBox picAverageEPrev;
        private System.Windows.Forms.Label lblMaxEPrevValue;
        /// <summary>
        /// Holds the second section. In normal mode it shows black luminance values for display
        /// profiles. In white linearisation it shows white lightness values and is moved to the
        /// colour panel's place.
        /// </summary>
        private System.Windows.Forms.Panel pnlBlackPatches;
        private System.Windows.Forms.Label lblBlackPatches;
        private System.Windows.Forms.Label lblMaxLPrev;
        private System.Windows.Forms.PictureBox picMaxLPrev;
        private System.Windows.Forms.Label lblAverageLPrev;
        private System.Windows.Forms.PictureBox picAverageLPrev;
        private System.Windows.Forms.Label lblAverageLPrevValue;
        private System.Windows.Forms.Label lblMaxLPrevValue;
    }
}
