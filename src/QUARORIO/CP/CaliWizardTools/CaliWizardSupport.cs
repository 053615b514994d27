using QUARORIO.Dialogs.CaliWizard;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// Params for the starting of the cali wizard. Contains printer and
    /// printer cali data as well as the reference profile data.
    /// </summary>
    [Serializable]
    public class CaliWizardStartParams
    {
        /// <summary>
        /// The type of profile represented by the printer cali and therefore
        /// the cali wizard type that is used here
        /// </summary>
        public ProfileType CaliProfileType;

        /// <summary>
        /// Variable contains information if the calibration is set to custom
        /// </summary>
        public bool IsCustomCalibration;

        /// <summary>
        /// Variable contains information about the prelinearization
        /// </summary>
        public PreLinType PreLinNeeded;

        /// <summary>
        /// List of all measurement devices
        /// </summary>        
        public IList<MeasDeviceTagInfo> MeasureDevices;

        /// <summary>
        /// Last used measurement device for this particular calibration
        /// </summary>
        public MeasDeviceTagInfo LastCalibrationDevice;

        /// <summary>
        /// Should printer settings be updated?
        /// </summary>
        public bool ShouldUpdatePrinterSettings;

        /// <summary>
        /// Printer id for the specific printer for the cali
        /// </summary>
        public Guid PrinterId;

        /// <summary>
        /// Measuring condition for the calibration - threshold, softwarefilter, substrate
        /// </summary>
        public IMeasureCondition Condition;

        /// <summary>
        /// Special measure condition for the preliniarisation
        /// </summary>
        public IMeasureCondition PrelinCondition;

        /// <summary>
        /// ICalibrateState of the last calibration run
        /// </summary>
        public IMeasureCondition LastMeasureCondition;

        /// <summary>
        /// ICalibrateAction containing infos about the last cali wizard run
        /// </summary>
        public IMeasureAction LastCalibrationResults;

        /// <summary>
        /// Name of the used calibration set (from container)
        /// </summary>
        public string CalibrationSetName;

        /// <summary>
        /// Name of the used media
        /// </summary>
        public string PaperName;

        /// <summary>
        /// Name of the printer that is calibrated
        /// </summary>
        public string PrinterName;

        /// <summary>
        /// Task media
        /// </summary>
        public string Media;

        /// <summary>
        /// ID of the printer resource that is used from the printercali
        /// </summary>
        public Guid PrinterCaliID;


        /// <summary>
        /// ID of the container in which the printer cali is included
        /// </summary>
        public Guid CaliContainerID;

        /// <summary>
        /// ID of the container for the printer profile. Not used for creating.
        /// </summary>
        public Guid CaliContainerBindingID;

        /// <summary>
        /// ID of the paper type
        /// </summary>
        public Guid PaperTypeID;

        /// <summary>
        /// Printer settings PropertyObject 
        /// </summary>
        public QUARORIOPropertyPage PrinterSettingsPropertyObject;

        /// <summary>
        /// Maintenance settings PropertyObject 
        /// </summary>
        public QUARORIOPropertyPage PrinterMaintenancePropertyObject;

        /// <summary>
        /// Constructor
        /// </summary>
        public CaliWizardStartParams()
        {
            // The IDs default to empty GUIDs. Callers that leave them unset still pass them to the
            // lock lists.
            PrinterCaliID = Guid.Empty;

            CaliContainerID = Guid.Empty;
            CaliContainerBindingID = Guid.Empty;
            // Starts as an empty list, so callers can add to it or loop over it without a null
            // check.
            MeasureDevices = new List<MeasDeviceTagInfo>();
        }
    }

    /// <summary>
    /// Support class for cali wizard steps in the workflow
    /// </summary>
    public class CaliWizardSupport : CaliWizardSupportBase
    {
        /// <summary>
        /// Generic object to start the Cali config
        /// </summary>
        private CaliWizardInvoker _caliWizardInvoker;

        /// <summary>
        /// Factory for measurement device access
        /// </summary>
        private MeasureDeviceAccessFactory _deviceFactory = new MeasureDeviceAccessFactory();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpSystem">CPSystem object</param>
        public CaliWizardSupport(ICPSystem cpSystem)
            : base(cpSystem)
        {
            _caliWizardInvoker = new CaliWizardInvoker(cpSystem);
        }

        /// <summary>
        /// Returns all parameters that are needed to start the wizard.
        /// </summary>
        /// <param name="selPrinter">Selected printer</param>
        /// <param name="selCaliContainer">Profile container</param>
        /// <param name="selPrinterCali">Container printercali</param>
        /// <param name="usedDevices">Used measurement devices</param>
        /// <param name="prelinType">Prelinearization type</param>
        /// <param name="wizardStartParams">Wizard start parameter object</param>
        /// <param name="measureDevs">Measurement devices property</param>
        /// <returns>Success</returns>

        public IQuarorioResult GetLinearizationStartParameter(
            Guid selPrinter,
            Guid selCaliContainer,
            Guid selPrinterCali,
            StringCollection usedDevices,
            PreLinType prelinType,
            out CaliWizardStartParams wizardStartParams,
            out QUARORIOPropertyItemCollection measureDevs)
        {
            // A failed start parameter lookup is returned before the printer cali is read.
            IQuarorioResult result = GetStartParameter(selPrinter, selCaliContainer, selPrinterCali, usedDevices, prelinType, out wizardStartParams, out measureDevs);
            if (!result.Succeeded)
            {
                return result;
            }
            QUARORIO.CP.Printer.PrinterCali printerCali = null;

            // Try to create a printer cali
            result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(selPrinterCali, out printerCali);
            if (!result.Succeeded)
            {
                return result;
            }

            // A successful lookup can still give no calibration, so null is reported as a database
            // error.
            if (printerCali == null)
            {
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.PrinterCalibrationPool_FailedToGetCalisFromDB);
            }

            // To be sure that the case LastCalibrationDate = MinValue is handled correctly, skip that case

            if (printerCali.LastPrelinearizationDate != DateTime.MinValue)
            {
                this.SetLastCalibrationResultsInWizard(wizardStartParams, printerCali);
            }
            return result;
        }

        /// <summary>
        /// Get the startparametersobject for given situation - multilinearization
        /// </summary>
        /// <param name="selPrinter">Selected printer</param>
        /// <param name="selCaliContainer">Profile container</param>
        /// <param name="selPrinterCali">Container printercali</param>
        /// <param name="usedDevices">Used measurement devices</param>
        /// <param name="prelinType">Prelinearization type</param>
        /// <param name="wizardStartParams">The parameters object</param>
        /// <param name="measureDevs">Measurement devices property</param>
        /// <returns></returns>
        public IQuarorioResult GetStartParameter(
            Guid selPrinter,
            Guid selCaliContainer,
            Guid selPrinterCali,
            StringCollection usedDevices,
            PreLinType prelinType,
            out CaliWizardStartParams wizardStartParams,
            out QUARORIOPropertyItemCollection measureDevs)

        {
            measureDevs = null;
            wizardStartParams = null;
            // Both outputs start as null, and measureDevs stays null unless the lookup succeeds.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult ret = GetStartParameter(selPrinter, selCaliContainer, selPrinterCali, prelinType, out wizardStartParams);

            if (ret.Succeeded)
            {
                // Restricts the converted device list to the devices that were used.
                measureDevs = this.ConvertMeasurementDeviceList(wizardStartParams.MeasureDevices, usedDevices);
            }

            return ret;
        }


        /// <summary>
        /// Returns linearization last results and iterations
        /// </summary>
        /// <param name="wizard">Wizard</param>
        /// <param name="printerCali">Printer cali</param>
        private void SetLastCalibrationResultsInWizard(CaliWizardStartParams wizard, Printer.PrinterCali printerCali)
        {
            // An undefined profile type gives no last results, so the wizard shows none.
            var profileType = CaliWizardStepFactory.GetProfileType(printerCali.Calibration);
            if (profileType == ProfileType.UnknownProfile)
            {
                return;
            }

            // Set last reults for prelin - they are not show in graph, so they are needed only for spot colors
            wizard.LastCalibrationResults = new QUARORIOMeasureAction();
            // The restored action holds only summary values from the printer calibration and no
            // individual measurements.
            wizard.LastCalibrationResults.Index = printerCali.LastResultsIndex;
            wizard.LastCalibrationResults.StartDate = printerCali.LastPrelinearizationDate;
            wizard.LastCalibrationResults.MeasureState = new QUARORIOMeasureState();
            wizard.LastMeasureCondition = new QuarorioCustomCondition();
           
            // Error values and thresholds share the same keys. Each measured value is paired with
            // its target under one key.
            Dictionary<string, double> errorValues = new Dictionary<string, double>();
            Dictionary<string, double> thresholds = new Dictionary<string, double>();
            errorValues.Add("CaliWizardAverageDeltaErrorKey", printerCali.DeltaEAverageMeasured);
            errorValues.Add("CaliWizardMaxDeltaErrorKey", printerCali.DeltaEPeakMeasured);
            thresholds.Add("CaliWizardAverageDeltaErrorKey", printerCali.DeltaEAverageTarget);
            thresholds.Add("CaliWizardMaxDeltaErrorKey", printerCali.DeltaEPeakTarget);
            errorValues.Add("CaliWizardAverageLightnessWhiteDeltaErrorKey", printerCali.DeltaLWAverageMeasured);
            errorValues.Add("CaliWizardMaxLightnessWhiteDeltaErrorKey", printerCali.DeltaLWPeakMeasured);
            thresholds.Add("CaliWizardAverageLightnessWhiteDeltaErrorKey", printerCali.DeltaLWAverageTarget);
            thresholds.Add("CaliWizardMaxLightnessWhiteDeltaErrorKey", printerCali.DeltaLWPeakTarget);
            
            // MX3 profiles also carry luminance values. Other profiles use the MX4 IDs plus the
            // two white lightness keys.
            if (profileType == ProfileType.Mx3Profile)
            {
                wizard.LastCalibrationResults.MeasureState.ErrorIDs = new List<string>(MeasurementConstants.MX3SupportedErrorIDs);
                errorValues.Add("CaliWizardAverageLuminanceDeltaErrorKey", printerCali.DeltaLAverageMeasured);
                errorValues.Add("CaliWizardMaxLuminanceDeltaErrorKey", printerCali.DeltaLPeakMeasured);
                wizard.LastMeasureCondition.ThresholdIDs = new List<string>(MeasurementConstants.MX3SupportedErrorIDs);
                thresholds.Add("CaliWizardAverageLuminanceDeltaErrorKey", printerCali.DeltaLAverageTarget);
                thresholds.Add("CaliWizardMaxLuminanceDeltaErrorKey", printerCali.DeltaLPeakTarget);
            }
            else
            {
                wizard.LastCalibrationResults.MeasureState.ErrorIDs = new List<string>(MeasurementConstants.MX4SupportedErrorIDs);
                wizard.LastMeasureCondition.ThresholdIDs = new List<string>(MeasurementConstants.MX4SupportedErrorIDs);
                // The white lightness keys are added to the ID lists only for non-MX3 profiles,
                // although their values are stored for every profile.
                wizard.LastMeasureCondition.ThresholdIDs.Add("CaliWizardAverageLightnessWhiteDeltaErrorKey");
                wizard.LastMeasureCondition.ThresholdIDs.Add("CaliWizardMaxLightnessWhiteDeltaErrorKey");
                wizard.LastCalibrationResults.MeasureState.ErrorIDs.Add("CaliWizardAverageLightnessWhiteDeltaErrorKey");
                wizard.LastCalibrationResults.MeasureState.ErrorIDs.Add("CaliWizardMaxLightnessWhiteDeltaErrorKey");
            }
            wizard.LastCalibrationResults.MeasureState.ErrorValues = errorValues;
            // User-defined and default thresholds point to the same dictionary, so a change made
            // through one also shows through the other.
            wizard.LastMeasureCondition.UserDefinedThresholds = thresholds;
            wizard.LastMeasureCondition.DefaultThresholds = thresholds;
        }

        /// <summary>
        /// Creates the CC form
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private BaseCaliWizardForm CreateCaliWizard(CaliWizardThreadStartParams param)
        {
            // The cast throws if the controller is not an ICaliWizard; the white flags are read
            // from it to build the form.
            ICaliWizard wizard = (ICaliWizard)param.CaliWizard;
            // Checked each time the form is built, so the license state is current for each wizard
            // run.
            bool atLeastOnePrinterLicensePrinterLicenseWithWhiteChainAvailable = param.CpSystem.SystemPools.PrinterTypePool.SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable();
            return new QuarorioCaliWizardForm(
                param.CpSystem,
                wizard.IsWhiteLinearization,
                wizard.IsCaliWhite,
                atLeastOnePrinterLicensePrinterLicenseWithWhiteChainAvailable);
        }

        /// <summary>
        /// Starts the calibration UI in new thread.
        /// </summary>
        /// <param name="wizardStartParams">Wizard data</param>
        /// <param name="measDevices">All(?) measure devices</param>
        /// <param name="isWhiteLinearization">_iswhiteLinearization</param>
        /// <param name="isCaliWhite">indicates if white whould be calibrated</param>
        public IQuarorioResult StartCalibratePrinter(CaliWizardStartParams wizardStartParams, QUARORIOPropertyItemCollection measDevices, bool isWhiteLinearization, bool isCaliWhite)
        {
            // This one ID is used both to lock the resources and to unlock them later on the
            // wizard thread.
            Guid sessionID = Guid.NewGuid();   // Create unique id for this thread - used for locking and unlocking the needed resources
            try
            {
                IQuarorioResult ret = _caliWizardInvoker.LockCaliResources(wizardStartParams, sessionID);
                if (!ret.Succeeded)
                {
                    return ret;
                }

                // The controller is filled only after locking succeeds, so a refused lock creates
                // no wizard.
                QUARORIOCaliWizard wizard = new QUARORIOCaliWizard(_cpSystem as ICPSystem);

                wizard.SimulatorEnabled = QUARORIO.MeasureStep.Properties.Settings.Default.WizardSimulationEnabled;

                wizard.IsWhiteLinearization = isWhiteLinearization;
                wizard.IsCaliWhite = isCaliWhite;
                // The white linearization flag is given both to the controller and to its step
                // factory; the two must match.
                wizard.Factory = new CaliWizardStepFactory(
                    wizardStartParams.PrinterCaliID,
                    wizardStartParams.PrinterId,
                    _cpSystem,
                    wizardStartParams.CaliContainerID, isWhiteLinearization);

                wizard.CalibrationSetName = wizardStartParams.CalibrationSetName;
                wizard.CaliProfileType = wizardStartParams.CaliProfileType;
                wizard.Condition = wizardStartParams.Condition;
                wizard.IsCustomCalibration = wizardStartParams.IsCustomCalibration;
                wizard.LastCalibrationDevice = wizardStartParams.LastCalibrationDevice;
                wizard.LastCalibrationResults = wizardStartParams.LastCalibrationResults;
                wizard.LastMeasureCondition = wizardStartParams.LastMeasureCondition;
                wizard.Media = wizardStartParams.Media;
                wizard.PaperName = wizardStartParams.PaperName;
                wizard.PrelinCondition = wizardStartParams.PrelinCondition;
                wizard.PreLinNeeded = wizardStartParams.PreLinNeeded;
                wizard.PrinterId = wizardStartParams.PrinterId;
                wizard.PrinterName = wizardStartParams.PrinterName;
                wizard.ShouldUpdatePrinterSettings = wizardStartParams.ShouldUpdatePrinterSettings;
                wizard.PrinterSettingsPropertyObject = wizardStartParams.PrinterSettingsPropertyObject;
                wizard.PrinterMaintenancePropertyObject = wizardStartParams.PrinterMaintenancePropertyObject;
                _caliWizardInvoker.Start(wizard, measDevices, sessionID, _cpSystem, CreateCaliWizard); // Start the CCSupport in a new thread
            }
            catch (Exception e)
            {
                // Undoes the locks if setting up the controller or starting the thread fails.
                _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                Logging.LogException(e);
                return QuarorioResultFactory.GetCustomError(e.Message);
            }

            // Returned after a normal start; an exception caught above returns an error instead.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Waits for the end of the CW UI thread.
        /// </summary>
        public void Wait()
        {
            // Wakes on the end of any cali wizard thread, since the sync event is shared by all of
            // them.
            CaliWizardInvoker.CaliWizardSync.WaitOne();
        }

        public static void CloseWizards()
        {
            // Closes every open cali and creation wizard form, not only those started by this
            // object.
            CaliWizardInvoker.CloseWizards();
        }
    }
}
