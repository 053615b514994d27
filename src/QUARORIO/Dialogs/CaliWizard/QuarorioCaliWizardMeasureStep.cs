/*
 * Wraps a calibration measure control as one step of the calibration wizard. InitStep binds the
 * control to the wizard's chart and device and subscribes to measurement start, end and cancel.
 * From then on the step tracks whether a measurement is running and switches the wizard's Back and
 * Next buttons. A start disables both buttons and forwards the event. An end or cancel clears the
 * running flag, re-evaluates the buttons and forwards an end event.
 */
using System;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Events;
using System.Drawing;

using BasicTools.Help;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Dialogs.CaliWizard
{
    [QUARORIOContextHelp("51")]
    public class QuarorioCaliWizardMeasureStep : BaseCaliWizardStep
    {
        /// <summary>
        /// Set between a start event and its end or cancel; while set, CheckMeasuredState keeps
        /// Next disabled.
        /// </summary>
        private bool _inMeasurement;
        /// <summary>
        /// When true, Back stays disabled after a measurement ends, so the user cannot step back
        /// from this step.
        /// </summary>
        private bool _isWhiteLinearization;

        private System.ComponentModel.IContainer components;
        private QuarorioCaliMeasureControl quarorioCaliMeasureControl;

        /// <summary>
        /// Guards InitStep so the binding and subscriptions run once, until ResetStep or a wizard
        /// change clears it.
        /// </summary>
        public bool AlreadyCalibrated { get; private set; }

        [CLSCompliant(false)]
        public event EventHandler<MeasurementStartedEventArgs> OnMeasurementStarted;

        [CLSCompliant(false)]
        public event EventHandler<CaliWizardMeasuredEventArgs> OnMeasurementEnded;

        public QuarorioCaliWizardMeasureStep(bool isWhiteLinearization)
        {
            _isWhiteLinearization = isWhiteLinearization;

            InitializeComponent();

            InitData();
        }

        private void InitData()
        {
            _inMeasurement = false;

            ResetStep();

            // Subscribed here once rather than in InitStep, so each wizard change triggers exactly
            // one rebind.
            OnCaliWizardChanged += QuarorioCaliWizardMeasureStep_OnCaliWizardChanged;
        }

        public override void InitStep()
        {
            base.InitStep();

            if (!AlreadyCalibrated)
            {
                if (this.CaliWizard != null && this.CaliWizard.MeasureStep != null)
                {
                    CaliWizard.MeasureStep.Chart.Reset();

                    quarorioCaliMeasureControl.CaliWizard = CaliWizard;

                    if(quarorioCaliMeasureControl.Chart != null)
                    {
                        // Unhooks from the previously bound chart before it is replaced, so the
                        // old chart stops calling this step.
                        quarorioCaliMeasureControl.Chart.OnPageMeasured -= Chart_OnPageMeasured;
                    }

                    quarorioCaliMeasureControl.Chart = CaliWizard.MeasureStep.Chart;
                    quarorioCaliMeasureControl.Device = CaliWizard.MeasureStep.MeasureDevice;
                }

                if(quarorioCaliMeasureControl.Chart != null)
                {
                    // Removing before adding keeps a single subscription when InitStep runs again
                    // after a reset; the three event pairs below follow the same pattern.
                    quarorioCaliMeasureControl.Chart.OnPageMeasured -= Chart_OnPageMeasured;
                    quarorioCaliMeasureControl.Chart.OnPageMeasured += Chart_OnPageMeasured;
                }

                quarorioCaliMeasureControl.ResetData();

                quarorioCaliMeasureControl.OnMeasurementStarted -= quarorioCaliMeasureControl_OnMeasurementStarted;
                quarorioCaliMeasureControl.OnMeasurementStarted += quarorioCaliMeasureControl_OnMeasurementStarted;
                
                // The end notification comes from the wizard's OnMeasured, while start and cancel
                // come from the control itself.
                CaliWizard.OnMeasured -= quarorioCaliMeasureControl_OnMeasurementEnded;
                CaliWizard.OnMeasured += quarorioCaliMeasureControl_OnMeasurementEnded;

                quarorioCaliMeasureControl.OnMeasurementCanceled -= quarorioCaliMeasureControl_OnMeasurementCanceled;
                quarorioCaliMeasureControl.OnMeasurementCanceled += quarorioCaliMeasureControl_OnMeasurementCanceled;
               
                AlreadyCalibrated = true;
            }

            // Runs on every call, even when binding is skipped, so Next always reflects the
            // current measured state.
            CheckMeasuredState();
        }

        public override void ResetStep()
        {
            AlreadyCalibrated = false;
        }

        private void QuarorioCaliWizardMeasureStep_OnCaliWizardChanged(object sender, CaliWizardChangedEventArgs e)
        {
            // Clearing the flag first forces InitStep to rebind to the new wizard.
            AlreadyCalibrated = false;
            InitStep();
            // InitStep sets the flag to true; clearing it again makes the next InitStep rebind
            // once more.
            AlreadyCalibrated = false;
        }

        private void quarorioCaliMeasureControl_OnMeasurementEnded(object sender, CaliWizardMeasuredEventArgs e)
        {
            MeasurementEnded(e);
        }

        private void quarorioCaliMeasureControl_OnMeasurementStarted(object sender, MeasurementStartedEventArgs e)
        {
            MeasurementStarted(e);
        }

        private void quarorioCaliMeasureControl_OnMeasurementCanceled(object sender, MeasurementCanceledEventArgs e)
        {
            // A cancel is reported as an end with a null chart, so OnMeasurementEnded listeners
            // see both outcomes through one event.
            MeasurementEnded(new CaliWizardMeasuredEventArgs((IChart)null));
        }

        private void Chart_OnPageMeasured(object sender, ChartChangedEventArgs e)
        {
        }

        private void MeasurementEnded(CaliWizardMeasuredEventArgs e)
        {
            _inMeasurement = false;
            // With white linearization, BackEnabled(false) is called here, so Back stays off;
            // otherwise it is re-enabled.
            BackEnabled(!_isWhiteLinearization);

            CheckMeasuredState();

            if (OnMeasurementEnded != null)
            {
                OnMeasurementEnded(this, e);
            }
        }

        private void MeasurementStarted(MeasurementStartedEventArgs e)
        {
            _inMeasurement = true;
            BackEnabled(false);
            NextEnabled(false);

            if (OnMeasurementStarted != null)
            {
                OnMeasurementStarted(this, e);
            }
        }

        /// <summary>
        /// Next is enabled only if no measurement is running and the wizard's measure step chart
        /// reports Measured; a null wizard or measure step keeps it off.
        /// </summary>
        private void CheckMeasuredState()
        {
            if (_inMeasurement)
            {
                NextEnabled(false);
                return;
            }

            bool measurementDone = false;

            if (CaliWizard != null && CaliWizard.MeasureStep != null && CaliWizard.MeasureStep.Chart.Measured)
            {
                measurementDone = true;
            }

            if (measurementDone)
            {
                NextEnabled(true);
            }
            else
            {
                NextEnabled(false);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // On F1, context help is shown for this control, and returning true stops further
            // handling of the key.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardMeasureStep));
            this.quarorioCaliMeasureControl = new QuarorioCaliMeasureControl();
            this.SuspendLayout();
            // 
            // quarorioCaliMeasureControl
            // 
            resources.ApplyResources(this.quarorioCaliMeasureControl, "quarorioCaliMeasureControl");
            this.quarorioCaliMeasureControl.BackColor = Color.FromArgb(255, 255, 255);
            this.quarorioCaliMeasureControl.CaliWizard = null;
            this.quarorioCaliMeasureControl.Chart = null;
            this.quarorioCaliMeasureControl.Device = null;
            this.quarorioCaliMeasureControl.Name = "quarorioCaliMeasureControl";
            // 
            // QuarorioCaliWizardMeasureStep
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.quarorioCaliMeasureControl);
            this.Name = "QuarorioCaliWizardMeasureStep";
            this.ResumeLayout(false);
        }
    }
}
