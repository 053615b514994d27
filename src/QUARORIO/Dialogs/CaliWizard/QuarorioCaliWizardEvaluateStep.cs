/*
 * Shows the calibration iterations of the current wizard in an ActionGridView and judges the
 * selected iteration against the wizard's thresholds. The constructor runs InitData, which styles
 * the labels and buttons, wires the handlers and calls InitGrid; InitGrid binds the grid to
 * CaliWizard.ActionHistoryStack and selects its newest entry, and it runs again from InitStep and
 * whenever the wizard changes. Each change of grid selection runs UpdateState, which picks which
 * icons and messages are shown and how they are worded, and then the change is passed on to this
 * step's own subscribers. The Recalibrate button raises OnRecalibrate with the selected action,
 * Details opens a modal table view of it, and Resize and Paint together redraw the border frame.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;



namespace QUARORIO.Dialogs.CaliWizard
{
	[global::QUARORIO.Tools.Attributes.QUARORIOContextHelp("52")]
	public partial class QuarorioCaliWizardEvaluateStep : QuarorioBaseCaliWizardStep
	{
        //--------------------------------------------------------------------------------------------------
        private int _frameWidth;
        /// <summary>
        /// Size of the rectangle drawn by DrawFrame: InitData starts it at 638 by 400, ResizeFrame
        /// sets it from the control size, and DrawFrame raises any smaller value back to 638 by
        /// 400.
        /// </summary>
        private int _frameHeight;
        /// <summary>
        /// Captured in InitData after the thread culture is set to Application.CurrentCulture, and
        /// used to format iteration numbers into the label texts.
        /// </summary>
        private global::System.Globalization.CultureInfo _cultureInfo;
        [global::System.ComponentModel.ReadOnly(true)]
        public IMeasureAction LastMeasureAction
        {
            // The newest entry of the grid's MeasureActions, or null when it is empty; the grid's
            // MeasureActions must have been assigned by InitGrid first.
            get { return GetLastMeasureAction(); }
        }

        [global::System.ComponentModel.ReadOnly(true)]
        public IMeasureAction SelectedMeasureAction
        {
            // Read straight from the grid; null when no row is selected.
            get { return actionGridView.SelectedMeasureAction; }
        }

	    //--------------------------------------------------------------------------------------------------
        public QuarorioCaliWizardEvaluateStep(bool isWhiteLinearization)
		{
            // Must run first, since every following line uses controls it creates.
            InitializeComponent();

            // Replaces the plain white background set in the designer code with the product
            // palette's grid color.
            actionGridView.BackgroundColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Grid_BackgroundColor);

		    // Runtime setup is skipped when DesignMode is true.
		    if (!DesignMode)
                InitData();
	    }

        //--------------------------------------------------------------------------------------------------
        private void InitData()
        {
            // The control paints itself double-buffered, so the frame drawn in Paint is not
            // redrawn piecemeal.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Same values as the minimum that DrawFrame enforces.
            _frameWidth = 638;
            _frameHeight = 400;

            pnlActionGrid.BackColor = QuarorioCaliWizardConstants.ActionGridViewHeaderRowColor;

            lblHeadline.ForeColor = QuarorioCaliWizardConstants.GroupFontColor;
            lblHeadline.Font = QuarorioCaliWizardConstants.GroupFont;
            lblHeadline.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblHeadline_Text;

            // Must come before _cultureInfo is read from CurrentCulture below, so that the
            // captured culture is the application's.
            System.Threading.Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;

            btnDetails.Font = QuarorioCaliWizardConstants.ButtonEnabledFont;
            btnDetails.ForeColor = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
            btnDetails.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_btnDetails_Text;
            // Overrides the padding set in the designer code.
            btnDetails.Padding = new Padding(3, 0, 0, 0);
            btnDetails.Click += btnDetails_Click;

            lblExclamation.Font = QuarorioCaliWizardConstants.InfoFont;
            lblExclamation.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
            // These success texts are unformatted templates; UpdateState replaces them once a
            // selection exists.
            lblExclamation.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblExclamation_success_Text;

            lblInformation.Font = QuarorioCaliWizardConstants.InfoFont;
            lblInformation.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
            lblInformation.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblInformation_success_Text;

            lblWarning.Font = QuarorioCaliWizardConstants.InfoFont;
            lblWarning.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
            lblWarning.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lbWarning_success_Text;

            lblRecalibrate.Font = QuarorioCaliWizardConstants.StatusFont;
            lblRecalibrate.ForeColor = QuarorioCaliWizardConstants.StatusFontColor;
            lblRecalibrate.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblRecalibrate_Text;

            btnRecalibrate.Font = QuarorioCaliWizardConstants.ButtonEnabledFont;
            btnRecalibrate.ForeColor = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
            btnRecalibrate.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_btnRecalibrate_Text;
            btnRecalibrate.Padding = new Padding(7, 0, 10, 0);

            // Selection changes in the grid are what drive UpdateState.
            actionGridView.OnSelectedMeasureActionChanged += actionGridView1_OnSelectedMeasureActionChanged;

            btnRecalibrate.Click += btnRecalibrate_Click;
           
            // A new wizard means a new history stack, so the grid is rebound.
            OnCaliWizardChanged += QuarorioCaliWizardEvaluateStep_OnCaliWizardChanged;

            _cultureInfo = global::System.Globalization.CultureInfo.CurrentCulture;

             // CaliWizard may still be null here, in which case InitGrid does nothing and InitStep
             // or the wizard-change handler binds later.
             InitGrid();
        }

        private void QuarorioCaliWizardEvaluateStep_OnCaliWizardChanged(object sender, global::QUARORIO.Shared.Measurement.Events.CaliWizardChangedEventArgs e)
        {
            InitGrid();
        }

        public override void InitStep()
        {
            // The base step setup runs before the grid is rebound to the wizard.
            base.InitStep();

            InitGrid();
        }
        
        //--------------------------------------------------------------------------------------------------
        private void InitGrid()
        {
            // Without a wizard there is no history to show, so the grid is left as it is.
            if (CaliWizard != null)
            {
                actionGridView.CaliWizard = CaliWizard;
                // Iteration counting in GetLastMeasureAction and IsMaxIterationReached reads this
                // list back through the grid.
                actionGridView.MeasureActions = CaliWizard.ActionHistoryStack;
                // Selects the newest iteration, for example index 2 when the stack holds 3
                // entries; an empty stack leaves the selection unchanged.
                if (CaliWizard.ActionHistoryStack.Count > 0)
                    actionGridView.SelectedMeasureAction = CaliWizard.ActionHistoryStack[CaliWizard.ActionHistoryStack.Count - 1];
            }
        }

        //--------------------------------------------------------------------------------------------------
        private void UpdateState()
        {
            int currIteration;
            // currIteration is the selected action's Index, or 0 when nothing is selected.
            bool calibrationOk = IsCalibrationOk(out currIteration);

            // Once the iteration limit is reached, the recalibrate prompt and the info line are
            // hidden; only the result line stays, plus the exclamation line if the calibration
            // failed.
            if (IsMaxIterationReached())
            {
                lblRecalibrate.Visible = false;
                btnRecalibrate.Visible = false;
                lblInformation.Visible = false;
                pbInfo.Visible = false;

                if (calibrationOk)
                {
                    pbWarning.Image = QuarorioCaliWizardResources.Right_Enabled;
                    lblWarning.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lbWarning_success_Text, currIteration);
                    lblExclamation.Visible = false;
                    pbExclamation.Visible = false;
                }
                else
                {
                    pbWarning.Image = QuarorioCaliWizardResources.Warning_Enabled;
                    lblWarning.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_MaxIterationsReached_Warning;
                    lblExclamation.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_MaxIterationsReached_Exclamation;
                    lblExclamation.Visible = true;
                    pbExclamation.Visible = true;
                    // Only the text is cleared here; the label was already hidden above.
                    lblInformation.Text = string.Empty;
                }
            }
            else
            {
                // Below the limit, every message and the recalibrate controls start visible, and
                // the texts are then picked by the result.
                lblRecalibrate.Visible = true;
                btnRecalibrate.Visible = true;
                lblInformation.Visible = true;
                pbInfo.Visible = true;
                lblExclamation.Visible = true;
                pbExclamation.Visible = true;

                if (calibrationOk)
                {
                    pbWarning.Image = QuarorioCaliWizardResources.Right_Enabled;
                    lblWarning.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lbWarning_success_Text, currIteration);
                    lblExclamation.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblExclamation_success_Text, currIteration);
                    lblInformation.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblInformation_success_Text, currIteration);
                }
                else
                {
                    pbWarning.Image = QuarorioCaliWizardResources.Warning_Enabled;
                    lblWarning.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lbWarning_failed_Text, currIteration);
                    lblExclamation.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblExclamation_failed_Text, currIteration);
                    lblInformation.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblInformation_failed_Text, currIteration);
                }

                //If both, lblInformation and lblExclamation, have the same text
                //this step can be skipped
                if (lblExclamation.Text.Trim().Equals(lblInformation.Text.Trim()))
                {
                    pbInfo.Visible = false;
                    lblInformation.Visible = false;
                }
            }
            
            // Formatted in both branches, even when the label is hidden.
            lblRecalibrate.Text = string.Format(_cultureInfo, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_lblRecalibrate_Text, currIteration);

            // ShowDetailsForm dereferences the selected action, so Details is only clickable when
            // one exists.
            btnDetails.Enabled = actionGridView.SelectedMeasureAction != null;
        }

        //--------------------------------------------------------------------------------------------------
        private void QuarorioCaliWizardEvaluateStep_Paint(object sender, PaintEventArgs e)
        {
            DrawFrame(e.Graphics);
        }

        //--------------------------------------------------------------------------------------------------
        private void QuarorioCaliWizardEvaluateStep_Resize(object sender, EventArgs e)
        {
            ResizeFrame();
        }

        //--------------------------------------------------------------------------------------------------
        private void btnRecalibrate_Click(object sender, EventArgs e)
        {
            ThrowRecalibrateEvent();
        }

        //--------------------------------------------------------------------------------------------------
        private void actionGridView1_OnSelectedMeasureActionChanged(object sender, SelectedMeasureActionChangedEventArgs e)
        {
            UpdateState();
            ThrowSelectedMeasureActionChangedEvent(e);
        }

        //--------------------------------------------------------------------------------------------------
        private void btnDetails_Click(object sender, EventArgs e)
        {
            ShowDetailsForm();
        }

        #region Methods ------------------------------------------------------------------------------------
        
        //--------------------------------------------------------------------------------------------------
        private void ResizeFrame()
        {
            // Fixed margins: the default 690 by 445 control gives 638 by 400, the same as the
            // initial frame.
            _frameWidth = Width - 52;
            _frameHeight = Height - 45;
            // Forces a Paint so DrawFrame uses the new size.
            Invalidate();
        }

        //--------------------------------------------------------------------------------------------------
        private void ThrowRecalibrateEvent()
        {
            // With no subscribers the event field is null; the args carry the selected action,
            // which is null when no row is selected.
            if (OnRecalibrate != null)
            {
                OnRecalibrate(this, new QUARORIO.Shared.Measurement.Events.RecalibrateEventArgs(actionGridView.SelectedMeasureAction));
            }
        }

        //--------------------------------------------------------------------------------------------------
        private void ThrowSelectedMeasureActionChangedEvent(SelectedMeasureActionChangedEventArgs e)
        {
            if (OnSelectedMeasureActionChanged != null)
            {
                // Re-raised with this step as sender, using the grid's own event args.
                OnSelectedMeasureActionChanged(this, e);
            }
        }
        
        //--------------------------------------------------------------------------------------------------
        private void ShowDetailsForm()
        {
            // Blocks the wizard window and shows a wait cursor while the modal details form is
            // open; both are restored after ShowDialog returns.
            ParentForm.Enabled = false;
            ParentForm.Cursor = Cursors.WaitCursor;

            // Requires a selected action; btnDetails is enabled only when there is one.
            using (var detailsForm = new QuarorioCaliWizardDetailsForm(actionGridView.SelectedMeasureAction.MeasureStep.Profile.TableSource, actionGridView.SelectedMeasureAction.MeasureStep.Profile.TableColumns))
            {
                // Fixed size, applied before the form is shown.
                detailsForm.Width = 920;
                detailsForm.Height = 500;
                detailsForm.ShowDialog();

                ParentForm.Cursor = Cursors.Arrow;
                ParentForm.Enabled = true;
            }
        }

        //--------------------------------------------------------------------------------------------------
        private IMeasureAction GetLastMeasureAction()
        {
            // An empty list gives null rather than an index error.
            if (actionGridView.MeasureActions.Count > 0)
            {
                return actionGridView.MeasureActions[actionGridView.MeasureActions.Count - 1];
            }

            return null;
        }

        #endregion

        //--------------------------------------------------------------------------------------------------
        private bool IsCalibrationOk(out int currIteration)
        {
            // Result is true only when at least one error ID is present in both ErrorValues and
            // the current thresholds and none of those values exceeds its threshold; IDs missing
            // from either are skipped, and a value equal to its threshold passes. Example: values
            // A=1.2, B=3.0 against thresholds A=2.0, B=2.5 give true after A, then false and stop
            // at B. With no comparable IDs, or no selection, the result stays false.
            bool selectedIsOk = false;
            currIteration = 0;

            var selectedAction = actionGridView.SelectedMeasureAction;

            if (selectedAction != null)
            {
                currIteration = selectedAction.Index;

                foreach (var errorId in selectedAction.MeasureState.ErrorIDs)
                {
                    if (selectedAction.MeasureState.ErrorValues.ContainsKey(errorId) && CaliWizard.Condition.CurrentThresholds.ContainsKey(errorId))
                    {
                        if (selectedAction.MeasureState.ErrorValues[errorId] > CaliWizard.Condition.CurrentThresholds[errorId])
                        {
                            selectedIsOk = false;
                            break;
                        }
                        else
                        {
                            selectedIsOk = true;
                        }
                    }
                }
            }

            return selectedIsOk;
        }

        //--------------------------------------------------------------------------------------------------
        private bool IsMaxIterationReached()
        {
            // Compares the number of recorded iterations with the configured limit; for example, a
            // limit of 3 with 3 entries counts as reached.
            return (actionGridView.MeasureActions.Count >= CaliWizard.AdvancedSettings.NumberOfIterations);
        }

        //--------------------------------------------------------------------------------------------------
        private void DrawFrame(Graphics g)
        {
            // The clamped value is stored back, so the frame never shrinks below 638 by 400, even
            // if the control does.
            if (_frameWidth < 638)
                _frameWidth = 638;

            if (_frameHeight < 400)
                _frameHeight = 400;

            using (Pen p = new Pen(QuarorioCaliWizardConstants.LineColor, 2))
            {
                // Drawn at offset 26, 37 with a 2-pixel pen; the height is reduced by 1.
                g.DrawRectangle(p, new Rectangle(26, 37, _frameWidth, _frameHeight - 1));
            }
        }

        //--------------------------------------------------------------------------------------------
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this step, and returning true marks the key as handled so
            // the base class does not process it.
            if (keyData == (Keys.F1))
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        #region Dispose Methods
        //--------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, never from the
            // finalizer path; the base class is always called.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }


    
}
