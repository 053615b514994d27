#pragma warning disable 108 // Disable CS0108 Warning: xyz hides inherited member. Use new keyword if hiding was intended.

using System;
using System.Globalization;
using System.Windows.Forms;
using Drawing = System.Drawing;

using CPTools.ProductInfo.Boundaries;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Events;
using BasicTools.Help;

namespace QUARORIO.Dialogs.CaliWizard
{
  /// <summary>
  /// Summary description for QuarorioCaliWizardEvaluatePreLinStep.
  /// </summary>
  [QUARORIO.Tools.Attributes.QUARORIOContextHelp("52")]
  public partial class QuarorioCaliWizardEvaluatePreLinStep : QuarorioBaseCaliWizardStep
  {
    #region members

    /// <summary>
    /// Width of the frame in Pixels.
    /// </summary>
    private Int32 _frameWidth;

    /// <summary>
    /// Height of the frame in Pixels.
    /// </summary>
    private Int32 _frameHeight;

    /// <summary>
    /// Gets or sets the culture info.
    /// </summary>
    private CultureInfo _cultureInfo;

    /// <summary>
    /// Flag, indicating the white linearization.
    /// </summary>
    private bool _isWhiteLin;

    #endregion members

    #region event handler

    /// <summary>
    /// Recalibration event.
    /// </summary>
    public event EventHandler<RecalibrateEventArgs> OnRecalibrate;

    /// <summary>
    /// Event will be throw if the user pressed the cancel calibration button.
    /// </summary>
    public event EventHandler<EventArgs> OnCancelCalibration;

    /// <summary>
    /// Throws if the selected measure action changed.
    /// </summary>
    public event EventHandler<SelectedMeasureActionChangedEventArgs> OnSelectedMeasureActionChanged;

    #endregion event events handler

    #region properties

    /// <summary>
    /// Gets the last measure action.
    /// </summary>
    [System.ComponentModel.ReadOnly(true)]
    public IMeasureAction LastMeasureAction
    {
      get { return GetLastMeasureAction(); }
    }

    /// <summary>
    /// Gets the selected measure action.
    /// </summary>
    [System.ComponentModel.ReadOnly(true)]
    public IMeasureAction SelectedMeasureAction
    {
      get { return actionGridView.SelectedMeasureAction; }
    }

    #endregion properties

    #region ctors

    /// <summary>
    /// Constructor, initializes data
    /// </summary>
    public QuarorioCaliWizardEvaluatePreLinStep()
    {
      InitializeComponent();
      actionGridView.BackgroundColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackColor);
      InitData();
    }

    /// <summary>
    /// Constructor, initializes data
    /// </summary>
    public QuarorioCaliWizardEvaluatePreLinStep(bool isWhiteLinearization)
      : this()
    {
      // this() runs first, and InitData sets _isWhiteLin to false and builds the grid. The flag
      // only takes effect from here on, for later InitGrid or paint calls.
      _isWhiteLin = isWhiteLinearization;
    }

    /// <summary>
    /// Initializes all necessary data.
    /// </summary>
    private void InitData()
    {
      // UserPaint together with AllPaintingInWmPaint and DoubleBuffer draws the frame in one
      // buffered pass, which avoids flicker on resize.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

      _frameWidth                         = 638;
      _frameHeight                        = 400;

      pnlActionGrid.BackColor             = QuarorioCaliWizardConstants.ActionGridViewHeaderRowColor;
      lblHeadline.ForeColor               = QuarorioCaliWizardConstants.GroupFontColor;
      lblHeadline.Font                    = QuarorioCaliWizardConstants.GroupFont;
      lblHeadline.Text                    = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_Prelin_lblHeadline_Text;

      btnDetails.Font                     = QuarorioCaliWizardConstants.ButtonEnabledFont;
      btnDetails.ForeColor                = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
      btnDetails.Text                     = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_btnDetails_Text;
      btnDetails.Padding                  = new Padding(3, 0, 0, 0);
      btnDetails.Click                    += new EventHandler(btnDetails_Click);

      lblExclamation.Font                 = QuarorioCaliWizardConstants.InfoFont;
      lblExclamation.ForeColor            = QuarorioCaliWizardConstants.InfoFontColor;
      lblExclamation.Text                 = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinNeedsFurtherIteration;

      lblInformation.Font                 = QuarorioCaliWizardConstants.InfoFont;
      lblInformation.ForeColor            = QuarorioCaliWizardConstants.InfoFontColor;
      lblInformation.Text                 = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinContinueFurtherIterationBy, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueLinearization);

      btnRecalibrate.Font                 = QuarorioCaliWizardConstants.ButtonEnabledFont;
      btnRecalibrate.ForeColor            = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
      btnRecalibrate.Text                 = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueLinearization;
      btnRecalibrate.Padding              = new Padding(7, 0, 10, 0);
                                        
      actionGridView.OnSelectedMeasureActionChanged += new EventHandler<SelectedMeasureActionChangedEventArgs>(actionGridView1_OnSelectedMeasureActionChanged);
      btnRecalibrate.Click                += new EventHandler(btnRecalibrate_Click);

      OnCaliWizardChanged                 += new EventHandler<CaliWizardChangedEventArgs>(QuarorioCaliWizardEvaluateStep_OnCaliWizardChanged);

      // The parameterless constructor always starts with the non-white linearization texts. The
      // other constructor overwrites this flag afterwards.
      _isWhiteLin                         = false;
      _cultureInfo                        = CultureInfo.CurrentCulture;

      InitGrid();
    }

    /// <summary>
    /// When the wizard is replaced, the grid and texts are rebuilt from its action history.
    /// </summary>
    private void QuarorioCaliWizardEvaluateStep_OnCaliWizardChanged(object sender, CaliWizardChangedEventArgs e)
    {
      InitGrid();
    }

    public override void InitStep()
    {
      // The base class prepares the step first, then the grid is filled from the current wizard.
      base.InitStep();
      InitGrid();
    }

    /// <summary>
    /// Inits the grid view.
    /// </summary>
    private void InitGrid()
    {
      // Before a wizard is assigned, nothing is built. The OnCaliWizardChanged handler and
      // InitStep call this again later.
      if (CaliWizard != null)
      {
        bool doSecondIteration = false;

        // In PreLinState.Init this comes back true. The step then continues on its own after the
        // grid is filled, without waiting for a button click.
        doSecondIteration = UpdateScreenText(doSecondIteration);

        actionGridView.CaliWizard = CaliWizard;
        actionGridView.MeasureActions = CaliWizard.ActionHistoryStack;
        actionGridView.DeleteRow(0);

        if (actionGridView.MeasureActions.Count > 0)
        {
          // The newest entry of the action history, which is the last element, is preselected.
          // IsCalibrationOk and the recalibrate event both read this selection.
          actionGridView.SelectedMeasureAction = CaliWizard.ActionHistoryStack[CaliWizard.ActionHistoryStack.Count - 1];
        }

        // With no entry or exactly one, Details is disabled. With two or more, it is enabled.
        btnDetails.Enabled = actionGridView.MeasureActions.Count > 1;

        // This runs last, so the recalibrate event carries the selection just set above.
        if (doSecondIteration)
        {
          DoSecondIteration();
        }
      }
    }

    private bool UpdateScreenText(bool doSecondIteration)
    {
      // Without a measure step, the texts set in InitData are kept, and false is returned.
      if (CaliWizard.MeasureStep != null)
      {
        switch (CaliWizard.MeasureStep.PreLinStatus)
        {
          // Max means the passes are exhausted. The continue button is hidden and only the failure
          // text is shown.
          case PreLinState.Max:
            btnRecalibrate.Visible = false;

            lblExclamation.Text     = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinFailed;
            pbExclamation.Image     = QuarorioCaliWizardResources.Error_Enabled;

            lblInformation.Text     = string.Empty;
            pbInfo.Visible          = false;

            break;

          case PreLinState.TargetKReached:
          case PreLinState.TargetDEReached:
            int currIteration;

            // Reaching a target alone is not enough. The continue button appears only if the
            // selected action also passes the thresholds.
            if (IsCalibrationOk(out currIteration))
            {
              btnRecalibrate.Visible    = true;

              if (_isWhiteLin)
              {
                btnRecalibrate.Text = QuarorioCaliWizardResources.FinalizeWhiteLin_Btn;
                lblInformation.Text = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinContinueCalibrationBy, QuarorioCaliWizardResources.FinalizeWhiteLin_Btn);
              }
              else
              {
                btnRecalibrate.Text = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueCalibration;
                lblInformation.Text = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinContinueCalibrationBy, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueCalibration);
              }

              lblExclamation.Text           = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinSuccessfullyCompleted;
              pbExclamation.Image           = QuarorioCaliWizardResources.Exclamation_Mark_Enabled;

              pbInfo.Visible                = true;
            }
            else
            {
              btnRecalibrate.Visible        = false;

              lblExclamation.Text           = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinCompleted;
              pbExclamation.Image           = QuarorioCaliWizardResources.Error_Enabled;

              lblInformation.Text           = string.Empty;
              pbInfo.Visible                = false;
            }

            break;

          case PreLinState.NotStarted:
            doSecondIteration = true;
            break;

          // Every other state asks for one more linearization pass.
          default:
            btnRecalibrate.Visible          = true;

            btnRecalibrate.Text             = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueLinearization;
            lblExclamation.Text             = QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinNeedsFurtherIteration;
            pbExclamation.Image             = QuarorioCaliWizardResources.Exclamation_Mark_Enabled;

            lblInformation.Text             = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_PreLinContinueFurtherIterationBy, QuarorioCaliWizardResources.QuarorioCaliWizardEvaluateStep_ContinueLinearization);
            pbInfo.Visible                  = true;
            break;
        }
      }

      return doSecondIteration;
    }

    #endregion ctors

    #region control events

    /// <summary>
    /// Handles the Paint event of the QuarorioCaliWizardEvaluateStep control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
    private void QuarorioCaliWizardEvaluateStep_Paint(object sender, PaintEventArgs e)
    {
      bool doSecondIteration = false;

      // The screen text is refreshed on every paint. The return value is discarded, so painting
      // never triggers DoSecondIteration, even in PreLinState.Init.
      UpdateScreenText(doSecondIteration);

      DrawFrame(e.Graphics);
    }

    /// <summary>
    /// Handles the Resize event of the QuarorioCaliWizardEvaluateStep control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void QuarorioCaliWizardEvaluateStep_Resize(object sender, EventArgs e)
    {
      ResizeFrame();
    }

    /// <summary>
    /// Handles the Click event of the btnRecalibrate control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void btnRecalibrate_Click(object sender, EventArgs e)
    {
      // In the Max state a click cancels the calibration. In every other state it requests a
      // recalibration with the selected action.
      if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.Max)
        ThrowCancelCalibrationEvent();
      else
        ThrowRecalibrateEvent();
    }

    /// <summary>
    /// QuarorioCaliWizardEvaluateStep_OnSelectedMeasureActionChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void actionGridView1_OnSelectedMeasureActionChanged(object sender, SelectedMeasureActionChangedEventArgs e)
    {
      ThrowSelectedMeasureActionChangedEvent(e);
    }

    /// <summary>
    /// Handles the Click event of the btnDetails control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void btnDetails_Click(object sender, EventArgs e)
    {
      ShowDetailsForm();
    }

    #endregion control events

    #region private methods

    /// <summary>
    /// Resizes the frame.
    /// </summary>
    private void ResizeFrame()
    {
      // The margins 52 and 45 map the control size to the frame size. For the minimum 690 x 445
      // this gives 638 x 400, the same values InitData and DrawFrame use.
      _frameWidth = this.Width - 52;
      _frameHeight = this.Height - 45;
      // Forces a repaint so DrawFrame uses the new frame size.
      this.Invalidate();
    }

    /// <summary>
    /// Calls the cancel calibration event.
    /// </summary>
    private void ThrowCancelCalibrationEvent()
    {
      if (OnCancelCalibration != null)
        OnCancelCalibration(this, new EventArgs());
    }

    /// <summary>
    /// This will be called if the user wants to recalibrate.
    /// </summary>
    private void ThrowRecalibrateEvent()
    {
      // The event passes the selected measure action, which can be null if nothing is selected.
      if (OnRecalibrate != null)
        OnRecalibrate(this, new RecalibrateEventArgs(actionGridView.SelectedMeasureAction));
    }

    /// <summary>
    /// ThrowSelectedMeasureActionChangedEvent
    /// </summary>
    /// <param name="e"></param>
    private void ThrowSelectedMeasureActionChangedEvent(SelectedMeasureActionChangedEventArgs e)
    {
      if (OnSelectedMeasureActionChanged != null)
        OnSelectedMeasureActionChanged(this, e);
    }

    /// <summary>
    /// Opens the Detail form.
    /// </summary>
    private void ShowDetailsForm()
    {
      // The parent form is disabled and shows a wait cursor while the modal details form is open.
      // Both are restored once ShowDialog returns.
      ParentForm.Enabled = false;
      ParentForm.Cursor = Cursors.WaitCursor;

      // The table source and columns come from the profile of the selected action's measure step.
      using (QuarorioCaliWizardDetailsForm form = new QuarorioCaliWizardDetailsForm(actionGridView.SelectedMeasureAction.MeasureStep.Profile.TableSource,
                                                                          actionGridView.SelectedMeasureAction.MeasureStep.Profile.TableColumns))
      {
        form.Width = 1140;
        form.Height = 320;

        form.ShowDialog();

        ParentForm.Cursor = Cursors.Arrow;
        ParentForm.Enabled = true;
      }
    }

    /// <summary>
    /// Gets the last measure action, if any measure action exists.
    /// </summary>
    /// <returns></returns>
    private IMeasureAction GetLastMeasureAction()
    {
      // Returns null when the grid holds no actions.
      if (actionGridView.MeasureActions.Count > 0)
        return actionGridView.MeasureActions[(actionGridView.MeasureActions.Count - 1)];

      return null;
    }

    /// <summary>
    /// Returns TRUE if the last measure action was successfull
    /// </summary>
    /// <param name="currIteration"></param>
    /// <returns></returns>
    private bool IsCalibrationOk(out int currIteration)
    {
      // ok starts as false and becomes true only when at least one error ID is found both in the
      // error values and in the thresholds. An empty error list, or keys that match nowhere, gives
      // false.
      bool ok = false;
      currIteration = 0;

      IMeasureAction measureAction = actionGridView.SelectedMeasureAction;
      if (measureAction != null)
      {
        // currIteration is the selected action's Index. It stays 0 if nothing is selected.
        currIteration = measureAction.Index;

        // TRUE, if all error values are below or equal the thresholds
        foreach (string key in measureAction.MeasureState.ErrorIDs)
        {
          if (measureAction.MeasureState.ErrorValues.ContainsKey(key) && CaliWizard.PrelinCondition.CurrentThresholds.ContainsKey(key))
          {
            // A single value above its threshold ends the check with false. A value equal to the
            // threshold still counts as passed.
            if (measureAction.MeasureState.ErrorValues[key] > CaliWizard.PrelinCondition.CurrentThresholds[key])
            {
              ok = false;
              break;
            }
            else
              ok = true;
          }
        }
      }

      return ok;
    }

    /// <summary>
    /// Same choice as the continue button: cancel in Max, otherwise recalibrate. It is called
    /// automatically when InitGrid sees PreLinState.Init.
    /// </summary>
    private void DoSecondIteration()
    {
      if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.Max)
        ThrowCancelCalibrationEvent();
      else
        ThrowRecalibrateEvent();
    }

    /// <summary>
    /// Draws a frame, surrounding the grid.
    /// </summary>
    /// <param name="g">The Drawing Graphics Instance.</param>
    private void DrawFrame(Drawing.Graphics g)
    {
      // Clamps the frame to its design size of 638 x 400, so it never shrinks below the layout
      // even if a resize reported a smaller control.
      if (_frameWidth < 638)
        _frameWidth = 638;
      if (_frameHeight < 400)
        _frameHeight = 400;

      using (Drawing.Pen pn = new Drawing.Pen(QuarorioCaliWizardConstants.LineColor, 2))
      {
        // Drawn at (26, 37) with a 2 px pen. At the design size it ends at x = 26 + 638 = 664 and
        // y = 37 + 399 = 436, which stays inside the 690 x 445 minimum control size.
        g.DrawRectangle(pn, new Drawing.Rectangle(26, 37, _frameWidth, _frameHeight - 1));
      }
    }

    #endregion private methods

    #region BasicToolsHelp

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Returning true marks F1 as handled, so it is not passed on to the base class or the
      // parent.
      if (keyData == Keys.F1)
      {
        // The context help is taken from this control, whose QUARORIOContextHelp attribute is
        // "52".
        QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        return true;
      }
      else 
      return base.ProcessCmdKey(ref msg, keyData);
    }

    #endregion
  }
}
