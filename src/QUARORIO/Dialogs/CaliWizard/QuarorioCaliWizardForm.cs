/*
 * Runs a five-position calibration wizard (settings, printing, measuring, evaluating and saving),
 * where each position has a step control and a marker in the visual steps strip. The constructor
 * creates the markers and step controls in index order, subscribes to the controls' events, and
 * starts on the settings control. The shared `_currentStep` index drives everything:
 * DetermineNextAction maps it to a step control, SetCurrentStep and SetButtons set the Back and
 * Next buttons, and SetStepImage selects markers and marks the ones behind as Finished. Handlers
 * for device, condition, printing and measuring events move markers between Waiting, InCycle and
 * Finished. MakeRecalibration rewinds the index to 0 for another iteration, and index 5, one past
 * the save position, triggers the save.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

using QUARORIO.Tools.Attributes;

using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;
using GMGCTypes = QUARORIO.CPTypes.System;
using ControlConstants = QUARORIO.Controls.QuarorioControlConstants;
using ControlUtilities = QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Position 3 has two alternative controls, the regular evaluate step and the pre-linearization
    /// evaluate step, and both share one marker. The white-linearization flag chooses labels,
    /// recalibration behaviour and which evaluate step the save reads from.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
    public class QuarorioCaliWizardForm : BaseCaliWizardForm
    {
        #region Variables

        /// <summary>
        /// Settings step control, index 0. It is also cancelled when the wizard stops, and it
        /// records which device was last used.
        /// </summary>
        private QuarorioCaliWizardSettingsStep ctrlCaliWizardSettingsStep;

        /// <summary>
        /// Marker for the settings position. It is only set Finished once a measure device exists,
        /// and it is left untouched by recalibration.
        /// </summary>
        private QUARORIO.Controls.VisualStep _settingVisualStep;

        private QuarorioCaliWizardPrintingStep ctrlCaliWizardPrintingStep;

        private QUARORIO.Controls.VisualStep _printingVisualStep;

        private QuarorioCaliWizardMeasureStep ctrlCaliWizardMeasureStep;

        private QUARORIO.Controls.VisualStep _measureVisualStep;

        private QuarorioCaliWizardEvaluateStep ctrlCaliWizardEvaluateStep;

        /// <summary>
        /// Evaluate control used at index 3 instead of ctrlCaliWizardEvaluateStep whenever the
        /// measure step reports IsPreLinStep. It shares _evaluateVisualStep with the regular
        /// evaluate control.
        /// </summary>
        private QuarorioCaliWizardEvaluatePreLinStep ctrlCaliWizardEvaluatePreLinStep;

        private QUARORIO.Controls.VisualStep _evaluateVisualStep;

        private QuarorioCaliWizardSaveStep ctrlCaliWizardSaveStep;

        private QUARORIO.Controls.VisualStep _saveVisualStep;

        /// <summary>
        /// Passed by value to each step control when it is built, so later changes through
        /// IsWhiteLinearization only affect the logic in this form, not the step controls already
        /// created.
        /// </summary>
        protected bool _isWhiteLinearization;

        /// <summary>
        /// Only forwarded to the settings step at construction.
        /// </summary>
        protected bool _isCaliWhite;

        /// <summary>
        /// Only forwarded to the settings step at construction.
        /// </summary>
        protected bool _isWhiteLicenceAvailable;

        /// <summary>
        /// Disposed in Dispose when not null. The empty InitializeComponent never assigns it here.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Properties

        /// <summary>
        /// Casts the inherited _caliWizard to ICaliWizard. A null stays null, which InitMainLabel,
        /// CheckSettingStepState and ChangeSelectedDevice test for, while an object of another type
        /// makes the cast throw.
        /// </summary>
        public ICaliWizard CaliWizard
        {
            get
            {
                return (ICaliWizard)_caliWizard;
            }
        }

        /// <summary>
        /// The setter only changes the field. Step controls already built keep the value they were
        /// given at construction.
        /// </summary>
        public bool IsWhiteLinearization
        {
            get
            {
                return _isWhiteLinearization;
            }
            set
            {
                _isWhiteLinearization = value;
            }
        }

        /// <summary>
        /// Lets the base class reach the measure step control.
        /// </summary>
        protected override QuarorioCaliWizardMeasureStep CaliWizardMeasureStep
        {
            get 
            {
                return ctrlCaliWizardMeasureStep;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The three flags are stored before InitVisualStepsControl runs, because that method
        /// passes them into the step control constructors and the visual steps control.
        /// </summary>
        public QuarorioCaliWizardForm(GMGCTypes.ICPSystem cpSystem, bool isWhiteLinearization, bool isCaliWhite, bool hasWhiteLicence)
        {
            _isWhiteLinearization = isWhiteLinearization;
            _isCaliWhite          = isCaliWhite;
            _isWhiteLicenceAvailable = hasWhiteLicence;

            WizardTitle = QuarorioCaliWizardResources.QuarorioCaliWizardForm_Title_Text;

            InitializeComponent();

            InitVisualStepsControl(cpSystem);

            //Deal with the Cancel button at the bottom if pressed before exiting the app
            CaliWizardStopping += (sender, args) => ctrlCaliWizardSettingsStep.Cancel();

            ControlUtilities.QATools.Namer.ApplyTo(this);

        }

        /// <summary>
        /// Forwards the last used device to the settings step, which shows the device choice.
        /// </summary>
        protected override void SetupLastMeasureDevice(MeasDeviceTagInfo lastMeasureDevice)
        {
            ctrlCaliWizardSettingsStep.LastMeasureDevice = lastMeasureDevice;
        }

        /// <summary>
        /// The settings step receives the device list before the base class processes it.
        /// </summary>
        public override void SetMeasureDevices(QUARORIOPropertyItemCollection value)
        {
            ctrlCaliWizardSettingsStep.MeasureDevices = value;
            base.SetMeasureDevices(value);
        }

        /// <summary>
        /// The markers and the wizard steps are added in index order 0 to 4. Both evaluate variants
        /// are added, and DetermineNextAction later picks one of them for index 3 at run time.
        /// </summary>
        private void InitVisualStepsControl(GMGCTypes.ICPSystem cpSystem)
        {
            // All five markers start waiting. Only settings is selected, and markers become
            // reachable as their steps complete.
            visualStepsControl.IsWhiteLinearization = _isWhiteLinearization;
            _settingVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting, QuarorioCaliWizardResources.settings_enabled,
                QuarorioCaliWizardResources.QuarorioVisualStepsControl_SettingsStep_Text);
            _settingVisualStep.Selected = true;
            AddVisualStep(_settingVisualStep);

            _printingVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting, QuarorioCaliWizardResources.print_enabled,
                QuarorioCaliWizardResources.QuarorioVisualStepsControl_PrintStep_Text);
            AddVisualStep(_printingVisualStep);

            _measureVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting, QuarorioCaliWizardResources.measure_enabled,
                QuarorioCaliWizardResources.QuarorioVisualStepsControl_MeasureStep_Text);
            AddVisualStep(_measureVisualStep);

            _evaluateVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting, QuarorioCaliWizardResources.evaluate_enabled,
                QuarorioCaliWizardResources.QuarorioVisualStepsControl_EvaluateStep_Text);
            AddVisualStep(_evaluateVisualStep);

            _saveVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting, QuarorioCaliWizardResources.finish_enabled,
                QuarorioCaliWizardResources.QuarorioVisualStepsControl_SaveStep_Text);
            AddVisualStep(_saveVisualStep);

            // Links the evaluate marker to the printing marker through AlternateStep. How this
            // link is used is decided by VisualStep.
            _evaluateVisualStep.AlternateStep = _printingVisualStep;

            // The settings step is the only control that gets all three flags. Its device,
            // condition and searching events feed ChangeSelectedDevice, CheckSettingStepState and
            // DeviceSearching.
            ctrlCaliWizardSettingsStep                        = new QuarorioCaliWizardSettingsStep(cpSystem, _isWhiteLinearization, _isCaliWhite, _isWhiteLicenceAvailable);
            ctrlCaliWizardSettingsStep.OnSelectedDeviceChanged     += new EventHandler<SelectedDeviceChangedEventArgs>(ctrlCaliWizardSettingsStep_OnSelectedDeviceChanged);
            ctrlCaliWizardSettingsStep.OnMeasurementConditionValueChanged += new EventHandler<MeasurementConditionValueChangedEventArgs>(ctrlCaliWizardSettingsStep_OnMeasurementConditionValueChanged);
            ctrlCaliWizardSettingsStep.OnSearchingInstrument += new EventHandler<DeviceSearchingEventArgs>(ctrlCaliWizardSettingsStep_OnSearchingInstrument);
            // Copies the caption string as it is at this moment. A later change to Text, such as
            // the white title from InitMainLabel, is not passed on.
            ctrlCaliWizardSettingsStep.MessageBoxCaption = this.Text;
            AddWizardStep(ctrlCaliWizardSettingsStep);

            // The printing step receives this form as well as the flag. Its start and end events
            // update the markers through PrintigStarted and the printing-ended handler.
            ctrlCaliWizardPrintingStep                        = new QuarorioCaliWizardPrintingStep(this, _isWhiteLinearization);
            ctrlCaliWizardPrintingStep.OnQuarorioCaliWizardPrintingStarted += new System.EventHandler<QuarorioCaliWizardPrintingStartedEventArgs>(ctrlCaliWizardPrintingStep_OnQuarorioCaliWizardPrintingStarted);
            ctrlCaliWizardPrintingStep.OnQuarorioCaliWizardPrintingEnded += new System.EventHandler<QuarorioCaliWizardPrintingEndedEventArgs>(ctrlCaliWizardPrintingStep_OnQuarorioCaliWizardPrintingEnded);
            AddWizardStep(ctrlCaliWizardPrintingStep);

            // Measurement start and end events call MeasurementStarted and MeasurementEnded. Only
            // the end event changes a marker, and only when the chart reports measured.
            ctrlCaliWizardMeasureStep                         = new QuarorioCaliWizardMeasureStep(_isWhiteLinearization);
            ctrlCaliWizardMeasureStep.OnMeasurementStarted    += new System.EventHandler<MeasurementStartedEventArgs>(ctrlCaliWizardMeasureStep_OnMeasurementStarted);
            ctrlCaliWizardMeasureStep.OnMeasurementEnded      += new System.EventHandler<CaliWizardMeasuredEventArgs>(ctrlCaliWizardMeasureStep_OnMeasurementEnded);
            AddWizardStep(ctrlCaliWizardMeasureStep);

            // Both evaluate variants report a change of selection and a recalibration request. The
            // handlers differ only for recalibration.
            ctrlCaliWizardEvaluateStep                        = new QuarorioCaliWizardEvaluateStep(_isWhiteLinearization);
            ctrlCaliWizardEvaluateStep.OnSelectedMeasureActionChanged += new EventHandler<SelectedMeasureActionChangedEventArgs>(ctrlCaliWizardEvaluateStep_OnSelectedMeasureActionChanged);
            ctrlCaliWizardEvaluateStep.OnRecalibrate += new EventHandler<RecalibrateEventArgs>(ctrlCaliWizardEvaluateStep_OnRecalibrate);
            AddWizardStep(ctrlCaliWizardEvaluateStep);

            ctrlCaliWizardEvaluatePreLinStep                  = new QuarorioCaliWizardEvaluatePreLinStep(_isWhiteLinearization);
            ctrlCaliWizardEvaluatePreLinStep.OnSelectedMeasureActionChanged += new EventHandler<SelectedMeasureActionChangedEventArgs>(ctrlCaliWizardEvaluatePreLinStep_OnSelectedMeasureActionChanged);
            ctrlCaliWizardEvaluatePreLinStep.OnRecalibrate += new EventHandler<RecalibrateEventArgs>(ctrlCaliWizardEvaluatePreLinStep_OnRecalibrate);
            AddWizardStep(ctrlCaliWizardEvaluatePreLinStep);

            ctrlCaliWizardSaveStep                            = new QuarorioCaliWizardSaveStep(_isWhiteLinearization);
            AddWizardStep(ctrlCaliWizardSaveStep);

            // The wizard starts on the settings control, which matches `_currentStep` 0 and the
            // settings marker that is already selected.
            _currentStepControl                               = ctrlCaliWizardSettingsStep;

            ShowActiveUserControl();
        }

        /// <summary>
        /// The base label is set first, and the white title then overrides the form text when white
        /// linearization is on. IsCustomCalibration is copied to the title only when a wizard
        /// object exists.
        /// </summary>
        protected override void InitMainLabel()
        {
            base.InitMainLabel();
            if(_isWhiteLinearization)
            {
                this.Text = QuarorioCaliWizardResources.QuarorioCaliWizardForm_Title_Text_White;
            }

            if (this.CaliWizard != null)
            {
                quarorioCaliWizardTitle.IsCustomCali = this.CaliWizard.IsCustomCalibration;
            }
        }

        /// <summary>
        /// The regular evaluate step always starts a new iteration with the action it last used.
        /// </summary>
        private void ctrlCaliWizardEvaluateStep_OnRecalibrate(object sender, RecalibrateEventArgs e)
        {
            MakeRecalibration(e.LastMeasureAction);
        }

        /// <summary>
        /// Without white linearization this does the same as the regular evaluate handler. With
        /// white linearization and a Finished pre-linearization, the index is set to the evaluate
        /// position 3 instead, so PerformNextCommand goes on to save, position 4, and no new
        /// iteration starts. Any other pre-linearization state starts a new iteration.
        /// </summary>
        private void ctrlCaliWizardEvaluatePreLinStep_OnRecalibrate(object sender, RecalibrateEventArgs e)
        {
            if (!_isWhiteLinearization)
            {
                MakeRecalibration(e.LastMeasureAction);
            }
            else
            {
                if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.Finished)
                {
                    _currentStep = 3;
                    PerformNextCommand();
                }
                else
                {
                    MakeRecalibration(e.LastMeasureAction);
                }
            }
        }

        /// <summary>
        /// Disables the whole form while a new iteration is prepared and enables it again after the
        /// wizard has moved into printing. The DoEvents calls repaint between the long-running
        /// phases. NextIteration gets the last measure action as the starting point of the next
        /// run.
        /// </summary>
        protected void MakeRecalibration(IMeasureAction lastMeasureAction)
        {
            SetEnabled(this, false);
            System.Windows.Forms.Application.DoEvents(); //force window update
            CaliWizard.NextIteration(lastMeasureAction);
            System.Windows.Forms.Application.DoEvents(); //force window update

            // The step index goes back to the settings position and every later step is set waiting
            // and reset. PerformNextCommand then moves forward from there into the new iteration's
            // printing.
            _currentStep                              = 0;
            // The settings marker is not reset, because the device and settings stay valid across
            // iterations. Only printing and the positions after it return to Waiting.
            _printingVisualStep.State                 = ControlConstants.VisualStepState.Waiting;
            _measureVisualStep.State                  = ControlConstants.VisualStepState.Waiting;
            _evaluateVisualStep.State                 = ControlConstants.VisualStepState.Waiting;
            _saveVisualStep.State                     = ControlConstants.VisualStepState.Waiting;

            // Both evaluate variants are reset, because either one may be shown at index 3 in the
            // next iteration, depending on IsPreLinStep.
            ctrlCaliWizardPrintingStep.ResetStep();
            ctrlCaliWizardMeasureStep.ResetStep();
            ctrlCaliWizardEvaluateStep.ResetStep();
            ctrlCaliWizardEvaluatePreLinStep.ResetStep();
            ctrlCaliWizardSaveStep.ResetStep();
            System.Windows.Forms.Application.DoEvents(); //force window update

            PerformNextCommand();

            SetEnabled(this, true);
            System.Windows.Forms.Application.DoEvents(); //force window update
        }

        /// <summary>
        /// Routes the regular evaluate step's selection into the shared handler.
        /// </summary>
        private void ctrlCaliWizardEvaluateStep_OnSelectedMeasureActionChanged(object sender, SelectedMeasureActionChangedEventArgs e)
        {
            ChangeMeausureAction(e.SelectedMeasureAction);
        }

        /// <summary>
        /// Routes the pre-linearization step's selection into the same handler, so both variants
        /// update Next and the save step alike.
        /// </summary>
        private void ctrlCaliWizardEvaluatePreLinStep_OnSelectedMeasureActionChanged(object sender, SelectedMeasureActionChangedEventArgs e)
        {
            ChangeMeausureAction(e.SelectedMeasureAction);
        }

        /// <summary>
        /// Next is enabled first, and the save step always receives the selection, even a null one.
        /// Which label Next then shows depends on the pre-linearization state read from the wizard.
        /// </summary>
        protected void ChangeMeausureAction(IMeasureAction selectedMeasureAction)
        {
            btnNext.Enabled = true;
            ctrlCaliWizardSaveStep.MeasureAction = selectedMeasureAction;
            
            PreLinState state = CaliWizard.MeasureStep.PreLinStatus;
            // Finished and ReleaseInstrumentError end the run without an iteration to accept. In those
            // states Next keeps its default appearance instead of offering "accept iteration".
            if (state != PreLinState.Finished &&
                state != PreLinState.ReleaseInstrumentError)
            {
                if (selectedMeasureAction != null)
                {
                    // The label shows the 1-based Index, while the wizard stores a 0-based
                    // position. For example, an action with Index 3 gives a label ending in "3"
                    // and sets SelectedCaliIterationIndex to 2.
                    ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_AcceptIteration + selectedMeasureAction.Index.ToString());
                    CaliWizard.SelectedCaliIterationIndex = selectedMeasureAction.Index - 1;
                }
                else
                {
                    // With nothing selected there is no iteration to accept, so Next is disabled
                    // again after being enabled above.
                    btnNext.Enabled = false;
                }
            }
            else
            {
                // Restores Next's default text and image. SetCurrentStep applies the close or
                // primary labels when it runs.
                ResetNextButton();
            }
        }

        /// <summary>
        /// Maps the index to the step control to show. Values outside 0 to 4, such as the save
        /// trigger 5, leave _currentStepControl as it was. At index 3 the variant is chosen by
        /// IsPreLinStep at the moment of the call, not when the iteration started.
        /// </summary>
        protected override void DetermineNextAction()
        {
            switch(_currentStep)
            {
                case 0:
                    _currentStepControl = ctrlCaliWizardSettingsStep;
                    break;

                case 1:
                    _currentStepControl = ctrlCaliWizardPrintingStep;
                    break;

                case 2:
                    _currentStepControl = ctrlCaliWizardMeasureStep;
                    break;

                case 3:
                    if (CaliWizard.MeasureStep.IsPreLinStep)
                    {
                        _currentStepControl = ctrlCaliWizardEvaluatePreLinStep;
                    }
                    else
                    {
                        _currentStepControl = ctrlCaliWizardEvaluateStep;
                    }
                    break;

                case 4:
                    _currentStepControl = ctrlCaliWizardSaveStep;
                    break;
            }
        }

        /// <summary>
        /// Handles a changed measurement condition. The settings marker becomes Finished only when
        /// both the wizard and its measure device exist; otherwise it keeps its state. Unlike
        /// ChangeSelectedDevice, later markers are only demoted from Finished to InCycle, never
        /// reset to Waiting, and Waiting markers are left as they are.
        /// </summary>
        private void CheckSettingStepState()
        {
            bool isReady = true;

            if (CaliWizard == null || (CaliWizard.MeasureDevice == null))
            {
                isReady = false;
            }

            if (isReady)
            {
                SetStepState(_settingVisualStep, ControlConstants.VisualStepState.Finished);
            }

            // A changed measurement condition invalidates results gathered under the old
            // condition. Finished later steps are therefore demoted to in cycle, so they stay
            // reachable but no longer count as done.
            if (_printingVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_printingVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_measureVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_measureVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_evaluateVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_evaluateVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_saveVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_saveVisualStep, ControlConstants.VisualStepState.InCycle);
            }
        }

        /// <summary>
        /// Adjusts buttons for the index reached and returns whether the step panel should be
        /// shown. nextButtonVisible records whether this method set up Next itself; if it did not
        /// and the panel is shown, Next is reset to its default at the end.
        /// </summary>
        protected override bool SetCurrentStep()
        {
            bool nextButtonVisible = false;
            bool showPanel = true;

            switch (_currentStep)
            {
                // On the first position there is nothing to go back to, so Back is hidden.
                case 0:
                    SetVisible(btnBack, false);
                    break;

                case 1: // settings step (PRINT required)
                    // The wizard is initialised lazily, the first time the user leaves settings,
                    // and the IsInitialised flag stops it from running again on later passes. If
                    // Init returns false the form closes without the closing warning, and false is
                    // returned so no panel is shown.
                    if (!ctrlCaliWizardSettingsStep.IsInitialised)
                    {
                        System.Windows.Forms.Application.DoEvents(); //force window update
                        if (CaliWizard.Init())
                        {
                            System.Windows.Forms.Application.DoEvents(); //force window update
                            ctrlCaliWizardSettingsStep.IsInitialised = true;
                        }
                        else
                        {
                            SupppressClosingWarning();
                            Close();
                            showPanel = false;
                            break;
                        }
                    }

                    // Records the device in use so it can be offered again as the last measure
                    // device.
                    ctrlCaliWizardSettingsStep.LastMeasureDevice = ctrlCaliWizardSettingsStep.SelectedDevice;
                    break;

                case 3:
                    // Next at this position depends on the variant shown. The pre-linearization
                    // variant uses the rules below, and the regular variant offers accepting the
                    // newest iteration, numbered by the history count.
                    if (CaliWizard.MeasureStep.IsPreLinStep)
                    {
                        // After a pre-linearization check that ended Finished or with
                        // ReleaseInstrumentError, Next is relabelled and given the cancel image,
                        // because the only way on is to leave. In any other pre-linearization
                        // state Next is hidden.
                        if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.Finished ||
                            CaliWizard.MeasureStep.PreLinStatus == PreLinState.ReleaseInstrumentError)
                        {
                            SetVisible(btnNext, true);
                            nextButtonVisible = true;
                            ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Primary);
                            btnNext.Image = QuarorioCaliWizardResources.Cancel_Enabled;
                        }
                        else
                        {
                            SetVisible(btnNext, false);
                        }
                    }
                    else
                    {
                        SetVisible(btnNext, true);
                        nextButtonVisible = true;
                        // The number is ActionHistoryStack.Count. For example, three recorded
                        // actions give the accept label ending in "3", which matches Index 3 in
                        // ChangeMeausureAction.
                        ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_AcceptIteration + CaliWizard.ActionHistoryStack.Count.ToString());
                    }
                    break;

                case 4:
                    nextButtonVisible = true;
                    // When pre-linearization ended Finished or with ReleaseInstrumentError, the
                    // save position offers closing with the cancel image instead of finishing, and
                    // nothing is saved at index 5.
                    if (CaliWizard.MeasureStep.PreLinStatus == PreLinState.Finished ||
                        CaliWizard.MeasureStep.PreLinStatus == PreLinState.ReleaseInstrumentError)
                    {
                        ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardClose);
                        btnNext.Image = QuarorioCaliWizardResources.Cancel_Enabled;
                        break;
                    }
                    else
                    {
                        ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Finish);
                    }
                    break;

                case 5:
                    // Saving only happens when pre-linearization did not end Finished or with
                    // ReleaseInstrumentError. The selected action is read from the
                    // pre-linearization evaluate step when white linearization is on, and from the
                    // regular one otherwise.
                    if (CaliWizard.MeasureStep.PreLinStatus != PreLinState.Finished &&
                        CaliWizard.MeasureStep.PreLinStatus != PreLinState.ReleaseInstrumentError)
                    {
                        if (_isWhiteLinearization)
                        {
                            CaliWizard.Save(ctrlCaliWizardEvaluatePreLinStep.SelectedMeasureAction);
                        }
                        else
                        {
                            CaliWizard.Save(ctrlCaliWizardEvaluateStep.SelectedMeasureAction);
                        }
                    }
                    else
                    {
                        // ReleaseInstrumentError closes the form without the closing warning. A
                        // Finished pre-linearization falls through, and this method does not close
                        // the form in that case.
                        if (PreLinState.ReleaseInstrumentError == CaliWizard.MeasureStep.PreLinStatus)
                        {
                            SupppressClosingWarning();
                            Close();
                        }
                    }
                    // No panel exists for index 5, so the caller must not try to show one, whether
                    // the save ran or not.
                    showPanel = false;
                    break;
            }

            // Only resets Next when a panel is shown and this method did not set Next up. For
            // example, index 2 has no case, so Next goes back to its default.
            if (showPanel && !nextButtonVisible)
            {
                ResetNextButton();
            }
            return showPanel;
        }

        /// <summary>
        /// Clears every selection, then selects the marker for the current index and marks the
        /// marker just behind it Finished. For example, index 3 marks measure Finished and selects
        /// evaluate. Index 5 matches no case, so no marker is selected.
        /// </summary>
        protected override void SetStepImage()
        {
            _settingVisualStep.Selected = false;
            _printingVisualStep.Selected = false;
            _measureVisualStep.Selected = false;
            _evaluateVisualStep.Selected = false;
            _saveVisualStep.Selected = false;

            switch (_currentStep)
            {
                case 0:
                    _settingVisualStep.Selected = true;
                    break;

                case 1:
                    _settingVisualStep.State = ControlConstants.VisualStepState.Finished;
                    _printingVisualStep.Selected = true;
                    break;

                case 2:
                    _printingVisualStep.State = ControlConstants.VisualStepState.Finished;
                    _measureVisualStep.Selected = true;
                    break;

                case 3:
                    _measureVisualStep.State = ControlConstants.VisualStepState.Finished;
                    _evaluateVisualStep.Selected = true;
                    break;

                case 4:
                    _evaluateVisualStep.State = ControlConstants.VisualStepState.Finished;
                    _saveVisualStep.Selected = true;
                    break;
            }
        }

        /// <summary>
        /// Simpler button setup keyed on the same index. Positions 0 to 2 only make Next visible.
        /// Positions 3 and 4 set the accept or finish label without the pre-linearization checks
        /// that SetCurrentStep makes.
        /// </summary>
        protected override void SetButtons()
        {
            bool _nextVisible = false;
            switch (_currentStep)
            {
                case 0:
                    SetVisible(btnBack, false);
                    SetVisible(btnNext, true);
                    break;

                case 1:
                    SetVisible(btnNext, true);
                    break;

                case 2:
                    SetVisible(btnNext, true);
                    break;

                case 3:
                    _nextVisible = true;
                    ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_AcceptIteration + CaliWizard.ActionHistoryStack.Count.ToString());
                    break;

                case 4:
                    _nextVisible = true;
                    ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Finish);
                    break;
            }

            // Any position other than 3 and 4, including 5, returns Next to its default text and
            // image.
            if (!_nextVisible)
            {
                ResetNextButton();
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// A condition change re-checks readiness and demotes finished later markers.
        /// </summary>
        private void ctrlCaliWizardSettingsStep_OnMeasurementConditionValueChanged(object sender, MeasurementConditionValueChangedEventArgs e)
        {
          CheckSettingStepState();
        }

        /// <summary>
        /// A device change resets all later markers and steps through ChangeSelectedDevice.
        /// </summary>
        private void ctrlCaliWizardSettingsStep_OnSelectedDeviceChanged(object sender, SelectedDeviceChangedEventArgs e)
        {
            ChangeSelectedDevice();    
        }

        /// <summary>
        /// Passes only the search flag from the event to the inherited DeviceSearching.
        /// </summary>
        private void ctrlCaliWizardSettingsStep_OnSearchingInstrument(object sender, DeviceSearchingEventArgs searchingDevices)
        {
            DeviceSearching(searchingDevices.search);
        }

        /// <summary>
        /// Rebuilds the instrument part of the title from the wizard's current device. A device
        /// with a software filter shows as "A (B)" for display name A and filter setting B, and no
        /// device gives an empty title. When CaliWizard is null the title is left unchanged.
        /// </summary>
        private void ChangeSelectedDevice()
        {
            MeasDeviceTagInfo measDevice = null;
            if (CaliWizard != null)
            {
                measDevice = CaliWizard.MeasureDevice;
                if (measDevice != null)
                {
                    if (measDevice.HasSWFilter)
                    {
                        WizardTitleInstrument = string.Format("{0} ({1})", measDevice.DisplayName, measDevice.SoftwareFilterSetting);
                    }
                    else
                    {
                        WizardTitleInstrument = measDevice.DisplayName;
                    }
                }
                else
                {
                    WizardTitleInstrument = string.Empty;
                }
            }

            // The settings marker is marked finished only when a device exists. Without a device it
            // keeps its previous state.
            if (measDevice != null)
            {
                SetStepState(_settingVisualStep, ControlConstants.VisualStepState.Finished);
            }
            // A new device makes every result after settings invalid. Later markers go back to
            // Waiting rather than InCycle, so they show as not yet reached, and ResetAllSteps then
            // resets the step controls.
            SetStepState(_printingVisualStep, ControlConstants.VisualStepState.Waiting);
            SetStepState(_measureVisualStep, ControlConstants.VisualStepState.Waiting);
            SetStepState(_evaluateVisualStep, ControlConstants.VisualStepState.Waiting);
            SetStepState(_saveVisualStep, ControlConstants.VisualStepState.Waiting);

            ResetAllSteps();
        }

        /// <summary>
        /// Only a successful print marks printing Finished. After a failed print the marker stays
        /// as PrintigStarted left it, and it stays InCycle if printing had been finished before.
        /// </summary>
        private void ctrlCaliWizardPrintingStep_OnQuarorioCaliWizardPrintingEnded(object sender, QuarorioCaliWizardPrintingEndedEventArgs e)
        {
            if (e.Success)
            {
                _printingVisualStep.State = ControlConstants.VisualStepState.Finished;
            }
            PrintinEnded();
        }

        private void ctrlCaliWizardPrintingStep_OnQuarorioCaliWizardPrintingStarted(object sender, QuarorioCaliWizardPrintingStartedEventArgs e)
        {
            // Demotes finished markers from printing onwards, because a new print starts.
            PrintigStarted();
        }

        /// <summary>
        /// A new print makes measurement, evaluation and saving stale. Finished markers from
        /// printing onwards drop back to in cycle.
        /// </summary>
        private void PrintigStarted()
        {
            if (_printingVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_printingVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_measureVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_measureVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_evaluateVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_evaluateVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_saveVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_saveVisualStep, ControlConstants.VisualStepState.InCycle);
            }
        }

        private void PrintinEnded()
        {

        }

        /// <summary>
        /// The event arguments are not used. MeasurementEnded reads the result from the wizard's
        /// chart instead.
        /// </summary>
        private void ctrlCaliWizardMeasureStep_OnMeasurementEnded(object sender, CaliWizardMeasuredEventArgs e)
        {
            MeasurementEnded();
        }

        private void ctrlCaliWizardMeasureStep_OnMeasurementStarted(object sender, MeasurementStartedEventArgs e)
        {
            // Calls the inherited start handling. No marker changes when measuring starts.
            MeasurementStarted();
        }

        /// <summary>
        /// The measure marker becomes Finished only when the chart reports it is measured.
        /// Otherwise it keeps its state.
        /// </summary>
        private void MeasurementEnded()
        {
            if (CaliWizard.MeasureStep.Chart.Measured)
            {
                SetStepState(_measureVisualStep, ControlConstants.VisualStepState.Finished);
            }
        }
        /// <summary>
        /// The measure marker is demoted only when the chart is no longer measured. The evaluate
        /// and save markers are always demoted from Finished to InCycle, because their results
        /// depend on the measurement.
        /// </summary>
        protected override void ResetStepState()
        {
            if (!CaliWizard.MeasureStep.Chart.Measured &&
                _measureVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_measureVisualStep, ControlConstants.VisualStepState.InCycle);
            }


            if (_evaluateVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_evaluateVisualStep, ControlConstants.VisualStepState.InCycle);
            }

            if (_saveVisualStep.State == ControlConstants.VisualStepState.Finished)
            {
                SetStepState(_saveVisualStep, ControlConstants.VisualStepState.InCycle);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// When disposing, CleanUp runs before the components container is disposed, and the base
        /// class is disposed last in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
