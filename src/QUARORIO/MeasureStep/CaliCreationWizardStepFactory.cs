/*
 * Builds the two step objects of the calibration creation wizard from an input profile file name:
 * a visual validation step and a measure step. Both paths wrap the name in a non-temporary
 * DummyProfile, with its type derived from the file name by MxProfileFactory. They then pass it,
 * together with the CP system, the selected printer and the wizard's pending calibration
 * container, to the step's constructor. The measure path also raises started, progress and
 * finished events asynchronously and builds a measure control for the selected printer. It also
 * attaches a printer calibration XML with a single entry. GetProfileNames picks the linear
 * calibration profile path for a calibration type.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Profile;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools;
using QUARORIO.BasicTools;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Creates the measure and visual validation steps of the cali creation wizard.
    /// </summary>
    public class CaliCreationWizardStepFactory : TraceBase<CaliWizardStepFactory>, IVisualValidationStepFactory, IMeasureStepFactory
    {

        #region members

        private ICPSystem _cpSystem;
        private ICaliCreationWizardController _caliWizard;
        /// <summary>
        /// Printer ID taken from the constructor; it is used to look up the printer and is handed
        /// to every step this factory creates.
        /// </summary>
        private Guid _selPrinter;
        /// <summary>
        /// The last measure control built by CreateMeasureControl, kept so that the next call can
        /// dispose its device before replacing it.
        /// </summary>
        private IUserInterface MeasureControl;

        /// <summary>
        /// Raised by CreateMeasureStep in the order Started, Progress 33, 66 and 99, then Finished.
        /// </summary>
        public event EventHandler<LoadProgressEventArgs> OnCreateMeasureStepProgress;
        public event EventHandler<LoadFinishedEventArgs> OnCreateMeasureStepFinished;
        public event EventHandler<LoadStartedEventArgs> OnCreateMeasureStepStarted;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CaliCreationWizardStepFactory"/> class.
        /// </summary>
        /// <param name="printerCaliID">The printer cali ID.</param>
        /// <param name="printerId">The printer ID.</param>
        /// <param name="cpSystem">The cp system.</param>
        /// <param name="caliWizard">The cali wizard.</param>
        public CaliCreationWizardStepFactory(Guid printerCaliID, Guid printerId, ICPSystem cpSystem, 
            ICaliCreationWizardController caliWizard)
        {
            // The wizard controller is read later for PendingCaliContainer and IgnoreOpenColor, so
            // it must be non-null before either Create method is called.
            _caliWizard = caliWizard;
            _cpSystem = cpSystem;
            _selPrinter = printerId;
        }


        #endregion

        #region public methods

        /// <summary>
        /// Creates the visual validation step.
        /// </summary>
        /// <param name="inputProfile">The input profile.</param>
        /// <returns></returns>
        public IVisualValidationStep CreateVisualValidationStep(string inputProfile)
        {
            Trace(TraceLevels.Info, "CreateMeasureStep: " + inputProfile);

            // Null and empty names are rejected before any profile object is built.
            if (string.IsNullOrEmpty(inputProfile))
            {
                throw new ArgumentException("no input profile file name passed to MeasureStepFactory", "inputProfile");
            }

            QUARORIO.Dialogs.CaliWizard.DummyProfile profile = new QUARORIO.Dialogs.CaliWizard.DummyProfile();
            profile.FileName = inputProfile;
            profile.IsTemporary = false;
            // The profile type depends only on the file name, for example the .mx3 or .mx4 path
            // produced by GetProfileNames.
            profile.Type = MxProfileFactory.GetProfileType(inputProfile);

            GetInksToCalibrate();

            return new VisualValidationStep(profile, _cpSystem, _selPrinter, _caliWizard.PendingCaliContainer);
        }

        
        /// <summary>
        /// Creates the measure step.
        /// </summary>
        /// <param name="measDeviceTagInfo">The meas device tag info.</param>
        /// <param name="inputProfile">The input profile.</param>
        /// <param name="thresholds">The thresholds.</param>
        /// <param name="preLinType">The pre lin type.</param>
        /// <param name="prelinThresholds">The prelin thresholds.</param>
        /// <returns></returns>
        public IMeasureStep CreateMeasureStep(MeasDeviceTagInfo measDeviceTagInfo, string inputProfile, IMeasureCondition thresholds, PreLinType preLinType, IMeasureCondition prelinThresholds)
        {
            Trace(TraceLevels.Info, "CreateMeasureStep: " + inputProfile);

            // Both argument checks run before OnCreateMeasureStepStarted fires, so a caller that
            // gets one of these exceptions never sees a started event.
            if (null == measDeviceTagInfo)
            {
                throw new ArgumentNullException("measDeviceTagInfo");
            }

            if (string.IsNullOrEmpty(inputProfile))
            {
                throw new ArgumentException("no input profile file name passed to MeasureStepFactory", "inputProfile");
            }

            // Events are fired asynchronously, so handlers may still be running after this method
            // returns.
            EventsHelper.FireAsync(OnCreateMeasureStepStarted, this, new QUARORIO.Shared.Measurement.Events.LoadStartedEventArgs());

            QUARORIO.Dialogs.CaliWizard.DummyProfile profile = new QUARORIO.Dialogs.CaliWizard.DummyProfile();
            profile.FileName = inputProfile;
            profile.IsTemporary = false;
            profile.Type = MxProfileFactory.GetProfileType(inputProfile);

            EventsHelper.FireAsync(OnCreateMeasureStepProgress, this, new LoadProgressEventArgs(33));

            // create measure control
            EventsHelper.FireAsync(OnCreateMeasureStepProgress, this, new LoadProgressEventArgs(66));
            // Replaces the MeasureControl field; the previous control's device is disposed inside
            // CreateMeasureControl.
            IUserInterface measureControl = CreateMeasureControl(measDeviceTagInfo);

            EventsHelper.FireAsync(OnCreateMeasureStepProgress, this, new LoadProgressEventArgs(99));

            // now create printer caliXml
            bool conflict;
            // The result holds exactly one calibration entry, whose ID is Guid.Empty in text form,
            // and conflict comes back false.
            QUARORIO.XmlClasses.PrinterCali.PrinterCalibrations ptCaliXml = this.GetPrinterCaliXml(measDeviceTagInfo, out conflict);

            GetInksToCalibrate();
            MeasureStep measureStep = new MeasureStep(measureControl, profile,
                _cpSystem, _selPrinter, _caliWizard.PendingCaliContainer, ptCaliXml);
            // Job creation constraints are set from thresholds only once the step object exists.
            measureStep.InitCaliJobCreationConstraints(thresholds);

            // If any earlier step throws, Finished is never raised even though Started already
            // was.
            EventsHelper.FireAsync(OnCreateMeasureStepFinished, this, new LoadFinishedEventArgs());

            return measureStep;
        }

        private QUARORIO.XmlClasses.PrinterCali.PrinterCalibrations GetPrinterCaliXml(MeasDeviceTagInfo measDeviceTagInfo, out bool conflict)
        {
            conflict = false;
            QUARORIO.XmlClasses.PrinterCali.PrinterCalibrations ptCaliXml = new QUARORIO.XmlClasses.PrinterCali.PrinterCalibrations();
            // The single entry is wrapped in a one-element array, because the container exposes
            // its calibrations as an array.
            QUARORIO.XmlClasses.PrinterCaliSingle.PrinterCalibration ptCali = new QUARORIO.XmlClasses.PrinterCaliSingle.PrinterCalibration() { ID = Guid.Empty.ToString() };
            ptCaliXml.PrinterCalibration = new QUARORIO.XmlClasses.PrinterCaliSingle.PrinterCalibration[1] { ptCali };

            return ptCaliXml;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Creates the measure control.
        /// </summary>
        /// <param name="MeasureDevice">The measure device.</param>
        /// <returns></returns>
        protected IUserInterface CreateMeasureControl(MeasDeviceTagInfo MeasureDevice)
        {
            // Only the old control's device is disposed, not the control itself; on the first call
            // there is nothing to release.
            if (null != MeasureControl)
            {
                MeasureControl.Device.Dispose();
            }

            // SystemPools is cast to IPrinterPaperPools, so an InvalidCastException results if the
            // pools do not implement that interface.
            QUARORIO.CP.Printer.PrinterBase printer = ((IPrinterPaperPools)_cpSystem.SystemPools).PrinterPool.GetPrinter(_selPrinter);

            QUARORIO.Dialogs.CaliWizard.MeasureControlFactory factory = new QUARORIO.Dialogs.CaliWizard.MeasureControlFactory(_cpSystem, _cpSystem.SystemPools.CaliWizardCharts, string.Empty);
            // The control is built for the printer's type ID and the chosen device, and follows
            // the wizard's IgnoreOpenColor setting.
            MeasureControl = factory.CreateMeasureControlForCCW(printer.PrinterTypeID, MeasureDevice, _caliWizard.IgnoreOpenColor);

            return MeasureControl;
        }

        private IInkColorDomain GetInksToCalibrate()
        {
            // Builds the color domain from an empty ink name list.
            return InkColorDomainFactory.Create(new string[0]);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Gets the names of the input and output profiles.
        /// </summary>
        /// <param name="inputProfile">The input profile.</param>
        /// <param name="outputProfile">The output profile.</param>
        /// <param name="ct">The ct.</param>
        /// <param name="measDeviceTagInfo">The meas device tag info.</param>
        public void GetProfileNames(out string inputProfile, out string outputProfile, 
            QUARORIO.CP.Printer.CaliType ct, MeasDeviceTagInfo measDeviceTagInfo)
        {
            // Defaults to the .mx4 linear calibration profile under the suite's app data path. Xyz
            // switches to the .mx3 file, Combi throws, and every other type keeps the default.
            // outputProfile is always the fixed text set below.
            inputProfile = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"Profiles_Linear\CP_linear_Calibration.mx4");

            if (ct == CaliType.Xyz)
            {
                inputProfile = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"Profiles_Linear\CP_linear_Calibration.mx3");
            }
            else if (ct == CaliType.Combi)
            {
                throw new NotImplementedException("CCW not implemented for mxc");
            }

            outputProfile = "not applicable";
        }

        #endregion

    }
}
